/*
 * Runs a 5x5 bingo mini-game popup: it opens and closes with a scale tween, sends game requests
 * through MetaGameManager, and redraws counters, buttons, the balloon board, rewards and a
 * countdown when each reply arrives. A button handler calls RequestBingoGame, which subscribes
 * OnCompleteReguestBingoGame and sends the request; the handler unsubscribes itself and branches
 * on the parameter string to the matching Bingo* step and its animation coroutine. isTween blocks
 * input during open and close tweens, and isWaiting blocks it from the moment a request is sent
 * until its animation finishes. CheckCurrentBingoState turns MetaGameManager.BingoState into one
 * of the child result popups.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Inspector-wired view for the bingo popup; every GameObject field below must be assigned, because
/// the methods use them without null checks.
/// </summary>
public class WS_MetaBingoGamePopUp : MonoBehaviour
{
    // Immutable UI
    public GameObject Switch;
    /// <summary>
    /// Root whose localScale the open tween grows from 0.1 to 1 and the close tween shrinks to 0.
    /// </summary>
    public GameObject Main;
    /// <summary>
    /// Lobby that supplies the shared BlockAlpha input blocker and the _HeartManager used when
    /// rewards are collected.
    /// </summary>
    public WSLobby _WSLobby;


    public GameObject BlackPanel;
    /// <summary>
    /// Six coloured balloon prefabs, chosen by ball number % 6, so numbers 3, 9 and 15 all use
    /// Ballons[3].
    /// </summary>
    public GameObject[] Ballons = new GameObject[6];
    /// <summary>
    /// Pop effects that use the same % 6 colour index as Ballons, so a popped balloon keeps its
    /// colour.
    /// </summary>
    public GameObject[] BallonEffects = new GameObject[6];
    /// <summary>
    /// Board cells, whose index matches the position in MetaGameManager.BingoBallTable; index 12 is
    /// the centre, whose balloon is hidden and which RemoveAllBallons skips.
    /// </summary>
    public GameObject[] BingoSlots = new GameObject[25];
    /// <summary>
    /// Highlights, indexed like BingoSlots, for cells hit by the current draw.
    /// </summary>
    public GameObject[] BingoWinLights = new GameObject[25];
    /// <summary>
    /// Per-draw-order visuals: element i shows the i-th drawn ball, so a draw may hold at most five
    /// balls.
    /// </summary>
    public GameObject[] DroppingBalls = new GameObject[5];
    public GameObject[] NormalBalls = new GameObject[5];
    /// <summary>
    /// Targets the drawn balls fly into; the Effects, Numbers and Checks arrays below share this
    /// 0..4 index.
    /// </summary>
    public GameObject[] ResultSlots = new GameObject[5];
    public GameObject[] ResultSlotEffects = new GameObject[5];
    public GameObject[] ResultSlotNumbers = new GameObject[5];
    public GameObject[] ResultSlotChecks = new GameObject[5];
    /// <summary>
    /// One dart per drawn ball, moved onto the cell that the ball hit.
    /// </summary>
    public GameObject[] Darts = new GameObject[5];
    public GameObject UserTicketNum;
    public GameObject UserJewelNum;
    public GameObject RewardText;
    public GameObject RewardText_kr;
    public GameObject RewardContainer;
    public GameObject DrawButton;
    public GameObject DrawTicketNum;
    public GameObject DrawButtonText;
    public GameObject DrawButtonText_kr;
    public GameObject DrawButtonDisabled;
    public GameObject DrawJewelNumDisabled;
    public GameObject DrawButtonDisabledText;
    public GameObject DrawButtonDisabledText_kr;
    public GameObject RedrawButton;
    public GameObject RedrawJewelNum;
    public GameObject RerawButtonText;
    public GameObject RerawButtonText_kr;
    public GameObject RedrawButtonDisabled;
    public GameObject RedrawJewelNumDisabled;
    public GameObject RerawButtonDisabledText;
    public GameObject RerawButtonDisabledText_kr;
    /// <summary>
    /// Mission pattern overlay, shown cell by cell where BingoMissionPattern holds 1.
    /// </summary>
    public GameObject[] MissionGrid = new GameObject[25];
    public GameObject TimerText;
    public GameObject TimerText_kr;

    /// <summary>
    /// Prefab placed in a cell whose balloon has already been popped or collected.
    /// </summary>
    public GameObject BallonIdleEffect;

    public GameObject BingoMachine;

    public GameObject ContentsUI;
    public GameObject ResultUI;
    public GameObject TipButtonUI;
    public GameObject ButtonsUI;
    public GameObject TopBG;
    public GameObject BottomBG;

    // Internal logics
    public WS_MetaBingoGameInfoPopUp _WS_MetaBingoGameInfoPopUp = null;
    public WS_MetaBingoGameClearPopUp _WS_MetaBingoGameClearPopUp = null;
    public WS_MetaBingoGameNextPopUp _WS_MetaBingoGameNextPopUp = null;
    public WS_MetaBingoGameAllClearPopUp _WS_MetaBingoGameAllClearPopUp = null;
    public WS_MetaBingoGameTimeOverPopUp _WS_MetaBingoGameTimeOverPopUp = null;
    public WS_MetaBingoGameJewelShopPopUp _WS_MetaBingoGameJewelShopPopUp = null;
    
    // Start values
    List<int> WinningBingoBallNumberList= new List<int>();
    /// <summary>
    /// Photo renderer of the profile frame reward that SetRewards spawned; SetUserPhoto fills it
    /// when the image arrives.
    /// </summary>
    private SpriteRenderer _targetPhotoRenderer;

    /// <summary>
    /// Mission ID captured by ShowPopup; CheckCurrentBingoState compares it with the current ID and
    /// resets it to -1 once it has shown the next popup.
    /// </summary>
    private int InitialBingoMissionID = -1;

    private string TimerFormat = "EXPIRES IN ";
    private string TimerFormat_kr = "남은 시간 ";
    /// <summary>
    /// Holds the last formatted countdown that GetTimerString built.
    /// </summary>
    private string TimerString = string.Empty;

    /// <summary>
    /// When false, DrawAnimation skips the machine, falling balls and result slots and goes
    /// straight to marking the board.
    /// </summary>
    private bool IsBingoMachineActivated = true;

    /// <summary>
    /// Set after the first "init" reply, so later ShowPopup calls reuse the board they already
    /// built instead of requesting it again.
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// True from RequestBingoGame until the reply's animation ends; while it is set, Close and the
    /// button handlers do nothing.
    /// </summary>
    private bool isWaiting = false;
    /// <summary>
    /// True while the open or close scale tween is running; it keeps a second open or close from
    /// starting over it.
    /// </summary>
    private bool isTween = false;

    private static Dictionary<string, int> pv = null;

    // Designated position of falling balls
    Dictionary<int, List<Vector3>> BingoBallPosionList = new Dictionary<int, List<Vector3>>();

    // Use this for initialization
    void Start()
    {
        // On iPhone X layouts the content moves up by the top inset; anchored UI takes away the
        // top inset and adds the bottom one, so it stays in the safe area.
        if (DorteRia.Global.GlobalVariable.c_gv.isIPhoneX == true)
        {
            ContentsUI.transform.localPosition = new Vector3(ContentsUI.transform.localPosition.x, ContentsUI.transform.localPosition.y + DorteRia.Global.Define.c_define.IPHONEX_TOP_OFFSET, ContentsUI.transform.localPosition.z);
            ResultUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(ResultUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x, ResultUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y - DorteRia.Global.Define.c_define.IPHONEX_TOP_OFFSET + DorteRia.Global.Define.c_define.IPHONEX_BOTTOM_OFFSET);
            TipButtonUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(TipButtonUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x, TipButtonUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y - DorteRia.Global.Define.c_define.IPHONEX_TOP_OFFSET + DorteRia.Global.Define.c_define.IPHONEX_BOTTOM_OFFSET);
            ButtonsUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(ButtonsUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x, ButtonsUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y - DorteRia.Global.Define.c_define.IPHONEX_TOP_OFFSET + DorteRia.Global.Define.c_define.IPHONEX_BOTTOM_OFFSET);
            // The backgrounds move outward by the insets, so they still cover the areas above and
            // below the safe area.
            TopBG.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(TopBG.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x, TopBG.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + DorteRia.Global.Define.c_define.IPHONEX_TOP_OFFSET);
            BottomBG.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(BottomBG.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x, BottomBG.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + DorteRia.Global.Define.c_define.IPHONEX_BOTTOM_OFFSET);
        }

        // Builds the falling-ball layout table once; calling it again would throw, because
        // Dictionary.Add rejects keys that already exist.
        InitBingoBallPosition();
    }

    #region COMMONFUNC

    /// <summary>
    /// Keeps exactly one text of each English/Korean pair active, chosen by whether APP_COUNTY
    /// equals "Kr".
    /// </summary>
    void InitText()
    {
        if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            RewardText.SetActive(false);
            DrawButtonText.SetActive(false);
            DrawButtonDisabledText.SetActive(false);
            RerawButtonText.SetActive(false);
            RerawButtonDisabledText.SetActive(false);
            TimerText.SetActive(false);

            RewardText_kr.SetActive(true);
            DrawButtonText_kr.SetActive(true);
            DrawButtonDisabledText_kr.SetActive(true);
            RerawButtonText_kr.SetActive(true);
            RerawButtonDisabledText_kr.SetActive(true);
            TimerText_kr.SetActive(true);
        }
        else
        {
            RewardText.SetActive(true);
            DrawButtonText.SetActive(true);
            DrawButtonDisabledText.SetActive(true);
            RerawButtonText.SetActive(true);
            RerawButtonDisabledText.SetActive(true);
            TimerText.SetActive(true);

            RewardText_kr.SetActive(false);
            DrawButtonText_kr.SetActive(false);
            DrawButtonDisabledText_kr.SetActive(false);
            RerawButtonText_kr.SetActive(false);
            RerawButtonDisabledText_kr.SetActive(false);
            TimerText_kr.SetActive(false);
        }
    }

    /// <summary>
    /// Entry point for opening. It clears the previous draw, which keeps Redraw disabled until a
    /// new draw arrives, because SetButtonState checks BingoDrawBalls.Count.
    /// </summary>
    public void ShowPopup()
    {
        MetaGameManager.instance.BingoDrawBalls.Clear();

        // Captured before any request, so CheckCurrentBingoState can tell whether the mission
        // changed while the popup was closed.
        InitialBingoMissionID = MetaGameManager.instance.BingoMissionID;

        // The first open waits for the server, and the "init" reply builds the board and then
        // calls ContinueShowingPopup; later opens only refresh counters and clear the last draw's
        // highlights.
        if (isInit == false)
        {
            RequestBingoGame("init");
        }
        else
        {
            SetNumbers();
            SetButtonState();
            ResetAllResultSlots();
            ResetBingoWinLights();
            ContinueShowingPopup();
        }
    }

    /// <summary>
    /// Marks a popup as shown, blocks the lobby, picks the language texts and plays the grow-in
    /// tween; ShowTweenComplete runs when the tween ends.
    /// </summary>
    void ContinueShowingPopup()
    {
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;

        // bShowPopup is already set above even when a running tween makes this call return early.
        if (isTween == true)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on == true)     AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        _WSLobby.BlockAlpha.SetActive(true);

        InitText();

        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_META_BINGO_GAME;

        isTween = true;

        // Starts from one tenth of full size, and EaseOutBack over 0.3 s overshoots slightly
        // before settling at 1.
        Main.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        Switch.SetActive(true);
        Holoville.HOTween.HOTween.To(Main.transform, 0.3f,
           new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))
           .Ease(Holoville.HOTween.EaseType.EaseOutBack)
           .OnComplete(ShowTweenComplete)
           );
    }

    /// <summary>
    /// Runs when the popup has fully opened: it switches to the bingo music, starts the button
    /// pulses, shows any pending result popup and frees input.
    /// </summary>
    void ShowTweenComplete()
    {
        if (DorteRia.Global.GlobalVariable.c_gv.bBg_on == true)
        {
            AudioController.StopAll();
            AudioController.Play(SoundCommon.META_BINGO_BGM, 1f, 0.3f);
        }

        // Endless yoyo pulse to 1.07 times the current scale; the "DrawButton" Id lets
        // CloseTweenComplete kill it by name.
        Holoville.HOTween.HOTween.To(DrawButton.transform,
            0.7f,
            new Holoville.HOTween.TweenParms()
                .Id("DrawButton")
                .Prop("localScale", DrawButton.transform.localScale * 1.07f)
                .Ease(Holoville.HOTween.EaseType.EaseInBack)
                .Loops(int.MaxValue, Holoville.HOTween.LoopType.Yoyo)
            );

        Holoville.HOTween.HOTween.To(RedrawButton.transform,
            0.7f,
            new Holoville.HOTween.TweenParms()
                .Id("RedrawButton")
                .Prop("localScale", RedrawButton.transform.localScale * 1.07f)
                .Ease(Holoville.HOTween.EaseType.EaseInBack)
                .Loops(int.MaxValue, Holoville.HOTween.LoopType.Yoyo)
            );

        // A popup opened in a finished, failed or timed-out state shows the matching child popup
        // right away.
        CheckCurrentBingoState();

        isTween = false;
        // Also clears the isWaiting set by the "init" request, because that reply path ends here
        // rather than in an animation coroutine.
        isWaiting = false;
    }

    /// <summary>
    /// Back-button handler that closes only the topmost layer: the info or jewel shop popup if
    /// either is open, otherwise the main popup, unless a result popup is open, which must be
    /// answered through its own buttons.
    /// </summary>
    public void ClosePopUps()
    {
        if (_WS_MetaBingoGameInfoPopUp.isOpened == true)
        {
            _WS_MetaBingoGameInfoPopUp.Close();
        }
        else if (_WS_MetaBingoGameJewelShopPopUp.isOpened == true)
        {
            // Refreshes the jewel count before the shop closes, so a purchase shows at once.
            SetNumbers();
            _WS_MetaBingoGameJewelShopPopUp.ClosePopUp();
        }
        else if (_WS_MetaBingoGameClearPopUp.isOpened == true)
        {
            //Do nothing
        }
        else if (_WS_MetaBingoGameNextPopUp.isOpened == true)
        {
            //Do nothing
        }
        else if (_WS_MetaBingoGameAllClearPopUp.isOpened == true)
        {
            //Do nothing
        }
        else if (_WS_MetaBingoGameTimeOverPopUp.isOpened == true)
        {
            //Do nothing
        }
        else
        {
            Close();
        }
    }

    /// <summary>
    /// Shrinks the popup to zero over 0.3 s; CloseTweenComplete then does the cleanup.
    /// </summary>
    public void Close()
    {
        if (isTween == true)
            return;

        // Closing in the middle of a request is ignored, so reply handling never runs against a
        // hidden popup.
        if(isWaiting == true)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on == true)     AudioController.Play(SoundCommon.ONPOPUPFADEOUT);

        isTween = true;

        Holoville.HOTween.HOTween.To(Main.transform, 0.3f,
            new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(0f, 0f, 0f))
            .Ease(Holoville.HOTween.EaseType.EaseInCubic)
            .OnComplete(CloseTweenComplete)
            );
    }

    /// <summary>
    /// Cleanup after the close tween: it stops the button pulses, restores the lobby music and
    /// releases the shared popup state.
    /// </summary>
    void CloseTweenComplete()
    {
        // Rewind puts the button back at its original scale before Kill; without it the next open
        // would pulse from an already enlarged scale and grow each time.
        Holoville.HOTween.HOTween.Rewind(DrawButton.transform);
        Holoville.HOTween.HOTween.Kill("DrawButton");
        Holoville.HOTween.HOTween.Rewind(RedrawButton.transform);
        Holoville.HOTween.HOTween.Kill("RedrawButton");

        StopCoroutine(StartMissionTimer());

        if (DorteRia.Global.GlobalVariable.c_gv.bBg_on == true)
        {
            AudioController.StopAll();
            AudioController.Play(SoundCommon.LOBBYBGM, 1f, 0.3f);
        }

        // The lobby blocker and bShowPopup stay active while other popups are still queued in
        // POPUP_MANAGER.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _WSLobby.BlockAlpha.SetActive(false);
            DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;
        }

        POPUP_DEFINE.POPUP_STATE = 0;
        Switch.SetActive(false);

        isTween = false;
    }

    public void ShowJewelShopPopUp(bool IsModalPopUp)
    {
        _WS_MetaBingoGameJewelShopPopUp.ShowPopUp(IsModalPopUp);
    }

    #endregion

    #region REQUEST

    /// <summary>
    /// Sends one game action; the parameter is "init", "next", "draw", "redraw", "ext", "collect"
    /// or "giveup", and the same string comes back to OnCompleteReguestBingoGame.
    /// </summary>
    public void RequestBingoGame(string Parameter)
    {
        isWaiting = true;

        // Subscribes before sending, so the reply is caught even if it arrives during
        // RequestMetaBingoGame; the handler unsubscribes itself, which keeps each request to one
        // subscription.
        MetaGameManager.instance.CompleteRequestBingoGame += OnCompleteReguestBingoGame;

        MetaGameManager.instance.RequestMetaBingoGame(Parameter);
    }

    /// <summary>
    /// Handles a finished request by action: each branch refreshes counters and buttons from
    /// MetaGameManager and then runs that action's board update or animation. A parameter that
    /// matches no case does nothing after unsubscribing.
    /// </summary>
    void OnCompleteReguestBingoGame(string Parameter)
    {
        MetaGameManager.instance.CompleteRequestBingoGame -= OnCompleteReguestBingoGame;

        switch (Parameter)
        {
            // The first load builds rewards, mission grid and balloons, then starts the open tween
            // and the countdown.
            case "init":
                SetNumbers(true);
                SetButtonState();
                SetRewards();
                SetMissionGrid();
                BingoInitialize();
                ContinueShowingPopup();
                SetTimer();
                isInit = true;
                break;
            // A new round: the old draw, rewards and balloons are cleared before the new ones are
            // built, because both SetRewards and BingoInitialize add children to containers that
            // still hold the previous round.
            case "next":
                MetaGameManager.instance.BingoDrawBalls.Clear();
                SetNumbers(true);
                SetButtonState();
                RemoveRewards();
                SetRewards();
                SetMissionGrid();
                RemoveAllBallons();
                BingoInitialize();
                BingoNext();
                SetTimer();
                break;
            case "draw":
                SetNumbers();
                SetButtonState();
                BingoDraw();
                break;
            case "redraw":
                SetNumbers();
                SetButtonState();
                BingoRedraw();
                break;
            case "ext":
                SetNumbers();
                SetButtonState();
                BingoExtend();
                SetTimer();
                break;
            case "collect":
                SetNumbers();
                SetButtonState();
                BingoCollect();
                break;
            case "giveup":
                BingoGiveUp();
                break;

        }
    }

    /// <summary>
    /// Writes ticket and jewel counts; at most five tickets are used per draw, so the draw cost
    /// shown is the ticket count capped at 5.
    /// </summary>
    void SetNumbers(bool IsInit = false)
    {
        UserTicketNum.GetComponent<EasyFontTextMesh>().Text = MetaGameManager.instance.MetaBingoGameTicket.ToString();
        UserJewelNum.GetComponent<EasyFontTextMesh>().Text = DorteRia.Global.GlobalVariable.c_gv.myInfo.jewel.ToString();

        // Example: 7 tickets give a usage of 5 and "X5"; 3 tickets give "X3".
        int TicketUsageCount = (MetaGameManager.instance.MetaBingoGameTicket >= 5) ? 5 : MetaGameManager.instance.MetaBingoGameTicket;
        
        DrawTicketNum.GetComponent<EasyFontTextMesh>().Text = "X" + TicketUsageCount.ToString();
        DrawJewelNumDisabled.GetComponent<EasyFontTextMesh>().Text = "X" + TicketUsageCount.ToString();

        // On init the redraw price is BingoRedrawJewel times the ticket usage (10 jewels with 5
        // tickets shows "X50"); otherwise BingoRedrawJewel is shown as it stands.
        if (IsInit == true)
            RedrawJewelNum.GetComponent<EasyFontTextMesh>().Text = "X" + (MetaGameManager.instance.BingoRedrawJewel * TicketUsageCount).ToString();
        else
            RedrawJewelNum.GetComponent<EasyFontTextMesh>().Text = "X" + (MetaGameManager.instance.BingoRedrawJewel).ToString();

        if (IsInit == true)
            RedrawJewelNumDisabled.GetComponent<EasyFontTextMesh>().Text = "X" + (MetaGameManager.instance.BingoRedrawJewel * TicketUsageCount).ToString();
        else
            RedrawJewelNumDisabled.GetComponent<EasyFontTextMesh>().Text = "X" + (MetaGameManager.instance.BingoRedrawJewel).ToString();
    }

    /// <summary>
    /// Swaps each button with its disabled twin, so only one of each pair is visible.
    /// </summary>
    void SetButtonState()
    {
        // Drawing needs at least one ticket and an unfinished round (BingoState 0).
        if (MetaGameManager.instance.MetaBingoGameTicket <= 0 || MetaGameManager.instance.BingoState != 0)
        {
            DrawButton.SetActive(false);
            DrawButtonDisabled.SetActive(true);
        }
        else
        {
            DrawButton.SetActive(true);
            DrawButtonDisabled.SetActive(false);
        }

        // Redraw needs an existing draw to replace, as well as BingoState 0.
        if (MetaGameManager.instance.BingoDrawBalls.Count <= 0 || MetaGameManager.instance.BingoState != 0)
        {
            RedrawButton.SetActive(false);
            RedrawButtonDisabled.SetActive(true);
        }
        else
        {
            RedrawButton.SetActive(true);
            RedrawButtonDisabled.SetActive(false);
        }
    }

    /// <summary>
    /// Clears every board cell so BingoInitialize can fill it again; Destroy removes the objects at
    /// the end of the frame, not at once.
    /// </summary>
    void RemoveAllBallons()
    {
        for (int i = 0; i < BingoSlots.Length; i++)
        {
            // The centre cell 12 is left as it is.
            if (i != 12)
            {
                foreach (Transform n in BingoSlots[i].transform)
                {
                    Destroy(n.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Fills cell i from BingoBallTable entry i: an idle effect if the entry is already collected,
    /// otherwise a balloon coloured by Number % 6 and labelled with its number. The table must have
    /// no more than 25 entries.
    /// </summary>
    void BingoInitialize()
    {
        List<BingoBall> BingoBallTable = MetaGameManager.instance.BingoBallTable;

        for (int i = 0; i < BingoBallTable.Count; i++)
        {
            GameObject CurrentBallon;

            //Already Jewel Collected
            if (BingoBallTable[i].Collected == true)
            {
                // Collected entries get no number label, because the idle effect has no
                // BingoBallon component.
                CurrentBallon = Instantiate(BallonIdleEffect) as GameObject;
                CurrentBallon.transform.SetParent(BingoSlots[i].transform);
                CurrentBallon.transform.localScale = new Vector3(1, 1, 1);
                CurrentBallon.transform.localPosition = new Vector3(0, 0, -1f);
            }
            //Need to Collect Jewel
            else
            {
                // Example: ball 14 gives 14 % 6 = 2, so it uses Ballons[2].
                int ColorIndex = BingoBallTable[i].Number % 6;

                CurrentBallon = Instantiate(Ballons[ColorIndex]) as GameObject;
                CurrentBallon.transform.SetParent(BingoSlots[i].transform);
                CurrentBallon.transform.localScale = new Vector3(1, 1, 1);
                CurrentBallon.transform.localPosition = new Vector3(0, 0, -1f);

                CurrentBallon.GetComponent<BingoBallon>().BingoBallonNumber.GetComponent<EasyFontTextMesh>().Text = BingoBallTable[i].Number.ToString();
            }
            
            // The centre cell keeps its object but hides it.
            if(i == 12)
            {
                CurrentBallon.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Finishes a "next" reply: it clears the last draw's highlights, tells the next popup that its
    /// request is done, and frees input.
    /// </summary>
    void BingoNext()
    {
        ResetAllResultSlots();
        ResetBingoWinLights();

        _WS_MetaBingoGameNextPopUp.RequestCompleted();

        isWaiting = false;
    }

    void BingoDraw()
    {
        StartCoroutine(DrawAnimation());
    }

    /// <summary>
    /// Draw sequence: the machine rolls for 3.5 s, balls drop and fly into the result slots, and
    /// then each drawn number found on the board is darted, popped and later turned idle. The drawn
    /// balls are recorded for redraw, the state is checked, and input is freed last.
    /// </summary>
    IEnumerator DrawAnimation()
    {
        ResetAllResultSlots();
        ResetBingoWinLights();

        List<int> BingoDrawBalls = MetaGameManager.instance.BingoDrawBalls;

        // With the machine off, the code below this block still marks the board, so no hit is
        // skipped.
        if (IsBingoMachineActivated == true)
        {
            BlackPanel.SetActive(true);
            BingoMachine.SetActive(true);

            if (DorteRia.Global.GlobalVariable.c_gv.bEff_on == true)   AudioController.Play(SoundCommon.META_BINGO_LOBBY_BINGOMACHINE_ROLLING);

            yield return new WaitForSeconds(3.5f);

            // Balls drop 0.25 s apart; the drop sound plays after each wait.
            for (int i = 0; i < BingoDrawBalls.Count; i++)
            {
                // Positions depend on how many balls were drawn: with 3 balls, ball 1 lands at (0,
                // 69, -4).
                DroppingBalls[i].transform.localPosition = GetBingoBallPosition(BingoDrawBalls.Count, i);
                NormalBalls[i].transform.localPosition = new Vector3(DroppingBalls[i].transform.localPosition.x, DroppingBalls[i].transform.localPosition.y, NormalBalls[i].transform.localPosition.z);
                NormalBalls[i].transform.localScale = new Vector3(1.5f, 1.5f, 1f);
                DroppingBalls[i].SetActive(true);

                yield return new WaitForSeconds(0.25f);

                if (DorteRia.Global.GlobalVariable.c_gv.bEff_on == true)    AudioController.Play(SoundCommon.META_BINGO_LOBBY_BINGOBALL_DROPPING);
            }

            yield return new WaitForSeconds(0.75f);

            // After 0.75 s every dropped ball is swapped for its static copy, and the dark panel
            // and machine are hidden.
            for (int i = 0; i < BingoDrawBalls.Count; i++)
            {
                NormalBalls[i].SetActive(true);
                DroppingBalls[i].SetActive(false);
            }

            BlackPanel.SetActive(false);
            BingoMachine.SetActive(false);

            for (int i = 0; i < BingoDrawBalls.Count; i++)
            {
                // Each ball flies and shrinks to 0.5 over 0.15 s toward a point offset by +2/-2
                // from its result slot, then is hidden while the slot's effect and number appear.
                Holoville.HOTween.HOTween.To(NormalBalls[i].transform,
                    0.15f,
                    new Holoville.HOTween.TweenParms()
                        .Prop("localPosition", new Vector3(ResultSlots[i].transform.position.x + 2f, ResultSlots[i].transform.position.y - 2f, NormalBalls[i].transform.localPosition.z))
                        .Ease(Holoville.HOTween.EaseType.EaseInBack)
                    );

                Holoville.HOTween.HOTween.To(NormalBalls[i].transform,
                    0.15f,
                    new Holoville.HOTween.TweenParms()
                        .Prop("localScale", new Vector3(0.5f, 0.5f, 0.5f))
                        .Ease(Holoville.HOTween.EaseType.Linear)
                    );

                yield return new WaitForSeconds(0.15f);

                if (DorteRia.Global.GlobalVariable.c_gv.bEff_on == true)    AudioController.Play(SoundCommon.META_BINGO_LOBBY_BINGOBALL_INTOSLOT);

                NormalBalls[i].SetActive(false);
                ResultSlotEffects[i].SetActive(true);
                ResultSlotNumbers[i].transform.GetComponent<EasyFontTextMesh>().Text = BingoDrawBalls[i].ToString();
                ResultSlotNumbers[i].SetActive(true);
            }

            yield return new WaitForSeconds(0.1f);
        }

        List<GameObject> Ballonffects = new List<GameObject>();

        // Drawn numbers that have no board cell (index -1) are skipped, so they get no light,
        // check or dart.
        for (int i = 0; i < BingoDrawBalls.Count; i++)
        {
            int BallIndex = MetaGameManager.instance.GetBingoBallIndexByBallNumber(BingoDrawBalls[i]);

            if (BallIndex != -1)
            {
                // The board light uses the cell index, while the check and dart use the draw-order
                // index i.
                BingoWinLights[BallIndex].SetActive(true);
                ResultSlotChecks[i].SetActive(true);

                // The dart is placed 2 right of and 1 below the hit cell and stays for 0.75 s.
                Darts[i].transform.localPosition = new Vector3(BingoSlots[BallIndex].transform.localPosition.x + 2f, BingoSlots[BallIndex].transform.localPosition.y - 1f, BingoSlots[BallIndex].transform.localPosition.z);
                Darts[i].SetActive(true);
                
                if (DorteRia.Global.GlobalVariable.c_gv.bEff_on == true)    AudioController.Play(SoundCommon.DART_ONHIT);

                yield return new WaitForSeconds(0.75f);

                Darts[i].SetActive(false);

                // The balloon is replaced by a pop effect of the same colour, which ShowIdleBallon
                // swaps for the idle effect after 1.4 s.
                foreach (Transform n in BingoSlots[BallIndex].transform)
                {
                    Destroy(n.gameObject);
                }
                
                int ColorIndex = BingoDrawBalls[i] % 6;

                GameObject NewBallonEffect = Instantiate(BallonEffects[ColorIndex]) as GameObject;
                NewBallonEffect.transform.SetParent(BingoSlots[BallIndex].transform);
                NewBallonEffect.transform.localScale = new Vector3(1, 1, 1);
                NewBallonEffect.transform.localPosition = new Vector3(0, 0, -1);
                Ballonffects.Add(NewBallonEffect);

                if (DorteRia.Global.GlobalVariable.c_gv.bEff_on == true)    AudioController.Play(SoundCommon.META_BINGO_LOBBY_BINGOBALLON_POP);

                StartCoroutine(ShowIdleBallon(BallIndex));
            }
        }

        // Records the hits of this draw; a later redraw uses this list to restore those balloons.
        WinningBingoBallNumberList.Clear();
        for (int i = 0; i < BingoDrawBalls.Count; i++)
        {
            int BallIndex = MetaGameManager.instance.GetBingoBallIndexByBallNumber(BingoDrawBalls[i]);

            if (BallIndex != -1)
            {
                WinningBingoBallNumberList.Add(BingoDrawBalls[i]);
            }
        }

        CheckCurrentBingoState();

        // Waits 1.5 s only when something was hit, which is longer than ShowIdleBallon's 1.4 s, so
        // the pops finish before input is freed.
        if (WinningBingoBallNumberList.Count > 0)
        {
            yield return new WaitForSeconds(1.5f);
        }

        isWaiting = false;
    }

    /// <summary>
    /// After a 1.4 s delay it clears the hit cell and places the idle effect; it runs alongside
    /// DrawAnimation.
    /// </summary>
    IEnumerator ShowIdleBallon(int BallIndex)
    {
        yield return new WaitForSeconds(1.4f);

        // A -1 index means no cell, so nothing is changed.
        if (BallIndex != -1)
        {
            foreach (Transform n in BingoSlots[BallIndex].transform)
            {
                Destroy(n.gameObject);
            }

            GameObject CurrentBallon = Instantiate(BallonIdleEffect) as GameObject;
            CurrentBallon.transform.SetParent(BingoSlots[BallIndex].transform);
            CurrentBallon.transform.localScale = new Vector3(1, 1, 1);
            CurrentBallon.transform.localPosition = new Vector3(0, 0, -1f);
        }
    }

    /// <summary>
    /// A redraw first restores the balloons that the last draw popped, then plays the full draw
    /// sequence again.
    /// </summary>
    void BingoRedraw()
    {
        RollBackBingoSlots();
        StartCoroutine(DrawAnimation());
    }

    /// <summary>
    /// Rebuilds a numbered balloon, coloured by number % 6, for each ball that the previous draw
    /// hit; each cell is found with GetBingoBallOldIndexByBallNumber.
    /// </summary>
    void RollBackBingoSlots()
    {
        for (int i = 0; i < WinningBingoBallNumberList.Count; i++)
        {
            int BallIndex = MetaGameManager.instance.GetBingoBallOldIndexByBallNumber(WinningBingoBallNumberList[i]);

            foreach (Transform n in BingoSlots[BallIndex].transform)
            {
                Destroy(n.gameObject);
            }

            int ColorIndex = WinningBingoBallNumberList[i] % 6;

            GameObject NewBallon = Instantiate(Ballons[ColorIndex]) as GameObject;
            NewBallon.transform.SetParent(BingoSlots[BallIndex].transform);
            NewBallon.transform.localScale = new Vector3(1, 1, 1);
            NewBallon.transform.localPosition = new Vector3(0, 0, -1);

            NewBallon.GetComponent<BingoBallon>().BingoBallonNumber.GetComponent<EasyFontTextMesh>().Text = WinningBingoBallNumberList[i].ToString();
        }
    }

    /// <summary>
    /// Applies collected rewards on the client: key 1 adds hearts and key 2 sets unlimited hearts
    /// for the given value. Other keys and values of zero or less are ignored here.
    /// </summary>
    void BingoCollect()
    {
        Dictionary<int, int> RewardData = MetaGameManager.instance.BingoRewards;

        foreach (KeyValuePair<int, int> pair in RewardData)
        {
            int Key = pair.Key;
            int Value = pair.Value;

            if (Key == 1)
            {
                if (Value > 0)
                {
                    _WSLobby._HeartManager.AddHearts(Value);
                }
            }
            else if (Key == 2)
            {
                if (Value > 0)
                {
                    _WSLobby._HeartManager.SetUnlimitHeart(Value);
                }
            }
        }

        StartCoroutine(CollectAnimation());
    }

    /// <summary>
    /// Tells the clear popup that its request is done and frees input; after 0.3 s it checks the
    /// state again, which may open the next result popup.
    /// </summary>
    IEnumerator CollectAnimation()
    {
        _WS_MetaBingoGameClearPopUp.RequestCompleted();

        isWaiting = false;

        yield return new WaitForSeconds(0.3f);

        CheckCurrentBingoState();
    }

    void BingoGiveUp()
    {
        StartCoroutine(GiveUpOrExtendAnimation());
    }

    void BingoExtend()
    {
        StartCoroutine(GiveUpOrExtendAnimation());
    }

    /// <summary>
    /// Shared reply step for "ext" and "giveup": it tells the time-over popup that its request is
    /// done, frees input, and after 0.3 s checks the state again.
    /// </summary>
    IEnumerator GiveUpOrExtendAnimation()
    {
        _WS_MetaBingoGameTimeOverPopUp.RequestCompleted();

        isWaiting = false;

        yield return new WaitForSeconds(0.3f);

        CheckCurrentBingoState();
    }

    #endregion

    #region CONTROLLER

    /// <summary>
    /// Shows the child popup for MetaGameManager.BingoState: 0 in progress, 1 clear, 2 failed, 3
    /// all clear, 4 end. Any other value shows nothing.
    /// </summary>
    void CheckCurrentBingoState()
    {
        int BingoState = MetaGameManager.instance.BingoState;

        if (BingoState == 0)    //Before
        {
            // A round still in progress whose end time has passed is treated as timed out.
            if (DateTime.Compare(MetaGameManager.instance.BingoEndTime, DateTime.UtcNow) <= 0)
            {
                _WS_MetaBingoGameTimeOverPopUp.ShowPopup();
            }

            // If the popup was opened with mission ID 0 and the ID has changed since, the next
            // popup is shown with true once.
            if (InitialBingoMissionID == 0 && InitialBingoMissionID != MetaGameManager.instance.BingoMissionID)
            {
                _WS_MetaBingoGameNextPopUp.ShowPopup(true);

                // Resetting the ID to -1 keeps this check from firing again until the next
                // ShowPopup.
                InitialBingoMissionID = -1;
            }
        }
        else if (BingoState == 1)   //Clear
        {
            _WS_MetaBingoGameClearPopUp.ShowPopup();
        }
        else if (BingoState == 2)   //Failed
        {
            _WS_MetaBingoGameNextPopUp.ShowPopup(false);
        }
        else if (BingoState == 3)   //All Clear
        {
            _WS_MetaBingoGameAllClearPopUp.ShowPopup();
        }
        else if (BingoState == 4)   //End
        {
            _WS_MetaBingoGameTimeOverPopUp.ShowPopup();
        }
    }

    /// <summary>
    /// Places one icon per reward 76 units apart in RewardContainer and then centres the row; key
    /// 12 is a profile frame and is shown only if the user does not already own that frame.
    /// </summary>
    void SetRewards()
    {
        Dictionary<int, int> RewardData = MetaGameManager.instance.BingoRewards;

        int RewardWidth = 76;
        int AppendCount = 0;

        foreach (KeyValuePair<int, int> pair in RewardData)
        {
            int Key = pair.Key;
            int Value = pair.Value;

            // Non-frame rewards are copies of the prefab from RewardManager, labelled "X" plus the
            // amount.
            if (Key != 12)
            {
                var RewardInstance = Instantiate(RewardManager.instance.GetRewardObjectByRewardID(Key)) as Transform;

                RewardInstance.SetParent(RewardContainer.transform);
                RewardInstance.localPosition = new Vector3(RewardWidth * AppendCount, 0f, -10f);

                RewardInstance.Find("Amount").GetComponent<EasyFontTextMesh>().Text = "X" + Value;
                RewardInstance.gameObject.SetActive(true);

                AppendCount++;
            }
            else
            {
                if (Key == 12 && ProfileFrameManager.instance.IsUserProfileFrame(Value) == false)
                {
                    string ProfileFrameName = ProfileFrameManager.instance.GetProfileFrameByFrameID(Value);
                    // Frames come from the "ProfileFramePool" pool rather than Instantiate, which
                    // is why RemoveRewards despawns them.
                    Transform ProfileFrameBufferInstance = PathologicalGames.PoolManager.Pools["ProfileFramePool"].Spawn(ProfileFrameName, RewardContainer.transform) as Transform;

                    _targetPhotoRenderer = ProfileFrameBufferInstance.GetComponent<UserPhoto>().UserPhotoSpriteRenderer;

                    // Only logged-in users have their photo requested; SetUserPhoto fills the
                    // frame when the image arrives.
                    if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
                    {
                        WS_BufferManager.instance.GetImage(DorteRia.Global.GlobalVariable.c_gv.myInfo.uid, new WS_BufferManager.ResponseImgDelegate(SetUserPhoto));
                        _targetPhotoRenderer.transform.localPosition = new Vector3(0f, 0f, -0.5f);
                    }

                    ProfileFrameBufferInstance.localPosition = new Vector3(RewardWidth * AppendCount, 0f, -10f);
                    ProfileFrameBufferInstance.localScale = new Vector3(1f, 1f, 1f);
                    ProfileFrameBufferInstance.GetComponent<UserPhoto>().SetParticleScale(1f);
                    
                    ProfileFrameBufferInstance.gameObject.SetActive(true);

                    AppendCount++;
                }
            }
        }

        // Centring runs over every child of the container, so old rewards must be removed first.
        // Example: 3 icons at x 0, 76 and 152 shift by 76*(3-1)/2 = 76 to -76, 0 and 76; with 2
        // icons the shift is 38, giving -38 and 38.
        for (int i = 0; i < RewardContainer.transform.childCount; i++)
        {
            Transform RewardInstance = RewardContainer.transform.GetChild(i).transform;

            RewardInstance.localPosition = new Vector3(RewardInstance.localPosition.x - (RewardWidth * (AppendCount - 1) / 2), RewardInstance.localPosition.y, RewardInstance.localPosition.z);
        }
    }

    /// <summary>
    /// Empties RewardContainer, returning pooled profile frames to their pool and destroying
    /// everything else.
    /// </summary>
    void RemoveRewards()
    {
        // Walks backward because Despawn reparents the child at once, which would shift the
        // indices of the children after it.
        for (int i = RewardContainer.transform.childCount - 1; i >= 0; i--)
        {
            Transform n = RewardContainer.transform.GetChild(i);
            // Pooled frames are recognised by a name starting with "UserPhoto" and reset to the
            // default position and scale before they go back to the pool.
            if (n.transform.name.StartsWith("UserPhoto"))
            {
                n.transform.localPosition = new Vector3(0, 0, 0);
                n.transform.localScale = new Vector3(1, 1, 1);
                PathologicalGames.PoolManager.Pools["ProfileFramePool"].Despawn(n.transform, PathologicalGames.PoolManager.Pools["ProfileFramePool"].transform);
            }
            else
            {
                Destroy(n.gameObject);
            }
        }
    }

    #region CALLBACK

    /// <summary>
    /// Image callback from WS_BufferManager; a null image leaves the frame's current sprite
    /// unchanged.
    /// </summary>
    void SetUserPhoto(Texture2D img2D)
    {
        Sprite newSprite = null;

        if (img2D != null)
        {
            // The reply is dropped if the game state no longer matches the buffer manager's
            // target, or if no frame renderer was set.
            if (DorteRia.Global.GlobalVariable.c_gv.iGameState != WS_BufferManager.instance.tmpTarget)
                return;

            if (_targetPhotoRenderer == null)
                return;

            // Builds a sprite from the whole texture with a centred pivot at 0.6 pixels per unit.
            newSprite = Sprite.Create(img2D, new Rect(0, 0, img2D.width, img2D.height), new Vector2(0.5f, 0.5f), 0.6f);
            _targetPhotoRenderer.sprite = newSprite;
        }
    }

    #endregion

    #endregion

    #region GUI

    /// <summary>
    /// Hides the effect, number and check of all five result slots.
    /// </summary>
    void ResetAllResultSlots()
    {
        for (int i = 0; i < 5; i++)
        {
            ResultSlotEffects[i].SetActive(false);
            ResultSlotNumbers[i].SetActive(false);
            ResultSlotChecks[i].SetActive(false);
        }
    }

    /// <summary>
    /// Turns off every board highlight.
    /// </summary>
    void ResetBingoWinLights()
    {
        for (int i = 0; i < BingoWinLights.Length; i++)
        {
            BingoWinLights[i].SetActive(false);
        }
    }

    /// <summary>
    /// Shows mission-grid cells where the pattern holds 1 and hides all others; the pattern must
    /// have no more than 25 entries.
    /// </summary>
    void SetMissionGrid()
    {
        int[] BingoMissionPattern = MetaGameManager.instance.BingoMissionPattern;

        for (int i = 0; i < BingoMissionPattern.Length; i++)
        {
            if (BingoMissionPattern[i] == 1)
            {
                MissionGrid[i].SetActive(true);
            }
            else
            {
                MissionGrid[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Each call starts another countdown coroutine.
    /// </summary>
    void SetTimer()
    {
        StartCoroutine(StartMissionTimer());
    }

    #endregion

    /// <summary>
    /// Rewrites the countdown text once per second while the end time lies ahead and the round is
    /// in progress, then stops and leaves the last text on screen.
    /// </summary>
    IEnumerator StartMissionTimer()
    {
        // The loop condition is checked before each update, so a finished or expired round stops
        // the countdown within a second.
        while (DateTime.Compare(MetaGameManager.instance.BingoEndTime, DateTime.UtcNow) > 0 && MetaGameManager.instance.BingoState == 0)
        {
            if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                TimerText_kr.GetComponent<EasyFontTextMesh>().Text = TimerFormat_kr + GetTimerString();
            }
            else
            {
                TimerText.GetComponent<EasyFontTextMesh>().Text = TimerFormat + GetTimerString();
            }
            yield return new WaitForSeconds(1.0f);
        }
    }

    /// <summary>
    /// Formats the time left as hours:minutes:seconds and gives 00:00:00 once the end time has
    /// passed.
    /// </summary>
    string GetTimerString()
    {
        TimeSpan RemainTime;

        if (System.DateTime.Compare(MetaGameManager.instance.BingoEndTime, System.DateTime.UtcNow) > 0)
            RemainTime = MetaGameManager.instance.BingoEndTime - System.DateTime.UtcNow;
        else
            RemainTime = TimeSpan.FromSeconds(0);

        // Hours are the total, not limited to 24: 1 day, 2 h, 3 m and 4 s shows 26:03:04.
        TimerString = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)RemainTime.TotalHours, (int)RemainTime.Minutes, (int)RemainTime.Seconds);
        return TimerString;
    }

    // Button Events
    public void DrawButtonClicked()
    {
        // Ignored while a tween runs or a request is pending.
        if (isTween == true)
            return;

        if (isWaiting == true)
            return;

        // When offline, the popup closes and a no-internet popup is queued instead of sending a
        // request.
        if (DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
        {
            Close();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
        }
        else
        {
            // Without tickets the click does nothing; the button is normally disabled in that case
            // anyway.
            if (MetaGameManager.instance.MetaBingoGameTicket > 0)
                RequestBingoGame("draw");
        }
    }

    /// <summary>
    /// Redraw handler: the same guards as drawing, plus a local jewel check before any request.
    /// </summary>
    public void RedrawButtonClicked()
    {
        if (isTween == true)
            return;

        if (isWaiting == true)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
        {
            Close();
            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
        }
        else
        {
            // With too few jewels the jewel shop opens non-modally instead of sending a request.
            if (DorteRia.Global.GlobalVariable.c_gv.myInfo.jewel >= MetaGameManager.instance.BingoRedrawJewel)
                RequestBingoGame("redraw");
            else
                ShowJewelShopPopUp(false);
        }
    }

    /// <summary>
    /// Opens the info popup, except during a tween or a pending request.
    /// </summary>
    public void ClickInfoPopUpButton()
    {
        if (isTween == true)
            return;

        if (isWaiting == true)
            return;

        _WS_MetaBingoGameInfoPopUp.ShowPopup();
    }

    // Module Function
    void InitBingoBallPosition()
    {
        // Fills the falling-ball layout for draws of 1 to 5 balls; z decreases with each ball so
        // that later balls are drawn in front of earlier ones.
        for (int Count = 1; Count <= 5; Count++)
        {
            List<Vector3> Positions = new List<Vector3>();

            if (Count == 1)     //One Ball
            {
                Positions.Add(new Vector3(0, 69, -2.0f));
            }
            else if (Count == 2)    //Two Balls
            {
                Positions.Add(new Vector3(-110, 69, -2.0f));
                Positions.Add(new Vector3(110, 69, -4.0f));
            }
            else if (Count == 3)    //Three Balls
            {
                Positions.Add(new Vector3(-200, 69, -2.0f));
                Positions.Add(new Vector3(0, 69, -4.0f));
                Positions.Add(new Vector3(200, 69, -6.0f));
            }
            else if (Count == 4)    //Four Balls
            {
                // Four and five balls use two rows, at y 120 and y -85.
                Positions.Add(new Vector3(-110, 120, -2.0f));
                Positions.Add(new Vector3(110, 120, -4.0f));
                Positions.Add(new Vector3(-110, -85, -6.0f));
                Positions.Add(new Vector3(110, -85, -8.0f));
            }
            else if (Count == 5)    //Five Balls
            {
                Positions.Add(new Vector3(-200, 120, -2.0f));
                Positions.Add(new Vector3(0, 120, -4.0f));
                Positions.Add(new Vector3(200, 120, -6.0f));
                Positions.Add(new Vector3(-110, -85, -8.0f));
                Positions.Add(new Vector3(110, -85, -10.0f));
            }

            // Key is the ball count and each list holds exactly that many positions.
            BingoBallPosionList.Add(Count, Positions);
        }
    }

    /// <summary>
    /// Looks up the landing spot of a ball; a count outside 1..5 or an index at or above the count
    /// throws.
    /// </summary>
    Vector3 GetBingoBallPosition(int TotalCount, int BallIndex)
    {
        return BingoBallPosionList[TotalCount][BallIndex];
    }
}
