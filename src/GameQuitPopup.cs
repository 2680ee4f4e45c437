/*
 * Shows and hides an in-game quit confirmation panel, and reports a failed level to the server
 * when the player quits. ShowPopup sets the global popup and in-game state, localizes the labels
 * and slides the panel in. It shows either a friend ranking bar or a login bar depending on the
 * login flag. CloseButton slides the panel out and TweenCompClose restores play if no other popup
 * is queued. QuitButton closes through CloseButton1, counts a failure and posts a "fail" result,
 * with GotoLobby run once the game-end request completes. The isTween flag makes the show, close
 * and quit methods ignore calls while an animation is running.
 */
using Holoville.HOTween;
using System.Collections.Generic;
using DorteRia.Facebook.UnityWrapper;
using DorteRia.Networks;
using UnityEngine;
using DorteRia.Define;

public class GameQuitPopup : MonoBehaviour
{
    public GameObject Main;
    public GameObject FriendsBar;
    public GameObject LoginBar;
    public GameObject FriendObj;
    public GameObject ObjFBLogin;
    public GameObject reWardObj;
    public GameObject Switch;
    public Game _game;
    public WS_RankingFriend _WS_RankingFriend;
    /// <summary>
    /// Set to true when a show or close animation starts and cleared only in that animation's
    /// OnComplete callback, so overlapping animations cannot start.
    /// </summary>
    private bool isTween;
    public BottomUI _BottomUI;
    public GameObject FacebookBtn;
    public GameManager _gameManager;
    public GameEndPopup _GameEndPopup;
    /// <summary>
    /// Kept from ShowPopup so that closing can reopen the options menu through
    /// _BottomUI.ClickOptionButton when the popup came from there.
    /// </summary>
    private bool _isClick;

    public GameObject tTitle;
    public GameObject tdes;
    public GameObject tquit;
    public GameObject tcancel;
    public GameObject tTitle_kr;
    public GameObject tdes_kr;
    public GameObject tquit_kr;
    public GameObject tcancel_kr;

    public GameObject buttonCancel;

    /// <summary>
    /// Captured in ShowPopup; QuitButton uses it to add game_type "bingo" and to clear the
    /// manager's flag after posting.
    /// </summary>
    private bool IsMetaBingoLevel; 

    /// <summary>
    /// Country "Kr" shows the EasyFontTextMesh labels and hides the tk2dTextMesh ones; any other
    /// value does the reverse. Both sets are filled from the same four text keys, so only the
    /// component type differs.
    /// </summary>
    void initText()
    {
        if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            tTitle.SetActive(false);
            tdes.SetActive(false);
            tquit.SetActive(false);
            tcancel.SetActive(false);
            tTitle_kr.SetActive(true);
            tdes_kr.SetActive(true);
            tquit_kr.SetActive(true);
            tcancel_kr.SetActive(true);
            tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[(int)TEXT.POPUP_CAUTIONTITLE]["text"];
            tdes_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[(int)TEXT.POPUP_CAUTIONQUITINFO]["text"];
            tquit_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[(int)TEXT.COMPLETE_QUIT]["text"];
            tcancel_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[(int)TEXT.COMPLETE_CONTINUE]["text"];
        }
        else
        {
            tTitle.SetActive(true);
            tdes.SetActive(true);
            tquit.SetActive(true);
            tcancel.SetActive(true);
            tTitle_kr.SetActive(false);
            tdes_kr.SetActive(false);
            tquit_kr.SetActive(false);
            tcancel_kr.SetActive(false);
            tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[(int)TEXT.POPUP_CAUTIONTITLE]["text"];
            tdes.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[(int)TEXT.POPUP_CAUTIONQUITINFO]["text"];
            tquit.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[(int)TEXT.COMPLETE_QUIT]["text"];
            tcancel.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[(int)TEXT.COMPLETE_CONTINUE]["text"];
        }
    }

    public void ShowPopup(bool isClick)
    {
        // Ignores a second show request while the panel is still moving in or out.
        if (isTween)
        {
            return;
        }

        // Captures the flag at open time, because QuitButton later needs the value as it was when
        // the popup appeared.
        if (MetaGameManager.instance.IsMetaBingoLevelPlaying)
        {
            IsMetaBingoLevel = true;
        }
        else
        {
            IsMetaBingoLevel = false;
        }

        initText();

        _isClick = isClick;
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;
        _game.BlackBg.SetActive(true);
        Switch.SetActive(true);
        isTween = true;
        // The panel starts off-screen at y=900 and is tweened down to y=0.
        Main.transform.localPosition = new Vector3(0, 900, -50.4f);
        GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_INGAMEQUIT;
        // A logged-in player sees the friend ranking for the selected level. Otherwise the login
        // prompt appears, and reWardObj is shown only when isFBLogin is false.
        if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
        {
            FriendObj.SetActive(true);
            ObjFBLogin.SetActive(false);
            _WS_RankingFriend.SetFriendsList(GAME_DEFINE.SELECT_LEVEL);
            FacebookBtn.SetActive(false);
            FriendsBar.transform.localPosition = new Vector3(320, -900, -50.4f);
        }
        else
        {
            FriendObj.SetActive(false);
            ObjFBLogin.SetActive(true);  
            FacebookBtn.SetActive(true);
            LoginBar.transform.localPosition = new Vector3(0, -900, -50.4f);
			if(DorteRia.Global.GlobalVariable.c_gv.isFBLogin)
			{
                reWardObj.SetActive(false);
			}
			else
			{
				reWardObj.SetActive(true);
			}
			
        }

        // The 0.5 s slide ends in TweenComp, which clears isTween; until then every button press
        // is dropped.
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -50.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
        if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
        {
            // The bar waits 0.5 s, so it starts moving only after the panel has arrived and
            // settles at about 1.0 s.
            HOTween.To(FriendsBar.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(320, 0, -50.4f)).Ease(EaseType.EaseOutCirc).Delay(0.5f));
        }
        else
        {
            HOTween.To(LoginBar.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -50.4f)).Ease(EaseType.EaseOutCirc).Delay(0.5f));
        }
        // A 0.05 s squash at 0.3 s to (1.05, 0.95), then a restore at 0.4 s, adds a bounce on top
        // of the EaseOutBack overshoot of the slide.
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
        {
            // The bar squashes at 0.8 s and returns to unit scale at 0.9 s, partway through its
            // 0.5 s slide.
            HOTween.To(FriendsBar.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1.05f, 1)).Ease(EaseType.EaseOutCirc).Delay(0.8f));
            HOTween.To(FriendsBar.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1)).Ease(EaseType.EaseInBack).Delay(0.9f));
        }
        else
        {
            HOTween.To(LoginBar.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1.05f, 1)).Ease(EaseType.EaseOutCirc).Delay(0.8f));
            HOTween.To(LoginBar.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1)).Ease(EaseType.EaseInBack).Delay(0.9f));
        }
    }

    public void TweenComp()
    {
        // Rewinding and killing first stops earlier pulse tweens from stacking on each reopen. It
        // also resets the scale, so the 1.07x target is taken from the base size rather than an
        // enlarged one.
        HOTween.Rewind(buttonCancel.transform);
        HOTween.Kill(buttonCancel.transform);
        // int.MaxValue yoyo loops keep the cancel button pulsing for as long as the popup stays
        // open.
        HOTween.To(buttonCancel.transform, 0.7f, new TweenParms().Prop("localScale", buttonCancel.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));
        isTween = false;
    }

    public void CloseButton()
    {
        if (isTween)
        {
            return;
        }
        isTween = true;
        // The 0.3 s slide back up to y=900 ends in TweenCompClose, which clears isTween and
        // restores the game state.
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -50.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));

        if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
        {
            HOTween.To(FriendsBar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(320, -900, -50.4f)).Ease(EaseType.EaseInCirc));
            // With a 0.8 s delay, these scale tweens run after the 0.3 s slide has already moved
            // the bar off-screen.
            HOTween.To(FriendsBar.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1.05f, 1)).Ease(EaseType.EaseOutCirc).Delay(0.8f));
            HOTween.To(FriendsBar.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1)).Ease(EaseType.EaseInBack).Delay(0.9f));
        }
        else
        {
            HOTween.To(LoginBar.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, -900, -50.4f)).Ease(EaseType.EaseInCirc));
            HOTween.To(LoginBar.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1.05f, 1)).Ease(EaseType.EaseOutCirc).Delay(0.8f));
            HOTween.To(LoginBar.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1)).Ease(EaseType.EaseInBack).Delay(0.9f));
        }
    }

    public void TweenCompClose()
    {
        // Play state, the popup flag and the black background are restored only when POPUP_MANAGER
        // holds no other popup. POPUP_STATE, isTween and Switch are reset in every case.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
            DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;
            _game.BlackBg.SetActive(false);
            // Reopens the options menu when the popup was opened with isClick true.
            if (_isClick)
            {
                _BottomUI.ClickOptionButton();
            }
        }
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);
    }

    public void CloseButton1()
    {
        if (isTween)
        {
            return;
        }
        isTween = true;
        // This close path, used by QuitButton, completes with TweenCompClose1 instead of
        // TweenCompClose.
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -50.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose1));
        if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
        {
            HOTween.To(FriendsBar.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(320, 0, -50.4f)).Ease(EaseType.EaseOutCirc).Delay(0.5f));
        }
        else
        {
            HOTween.To(LoginBar.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -50.4f)).Ease(EaseType.EaseOutCirc).Delay(0.5f));
        }
    }

    public void TweenCompClose1()
    {
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);

        if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_GAMEFAIL)
            return;

        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
            DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;
            _game.BlackBg.SetActive(false);
            if (_isClick)
            {
                _BottomUI.ClickOptionButton();
            }
        }

        // An offline login never subscribes GotoLobby to the network event, so it goes to the
        // lobby directly. With no connection, GotoLobby runs here and also removes the handler
        // that QuitButton subscribed.
        if (DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin)
        {
            GotoLobby();
            return;
        }
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GotoLobby();
            return;
        }
    }

    public void QuitButton()
    {
        if (isTween)
        {
            return;
        }
        // CloseButton1 sets isTween right away, so further presses of Quit are ignored until the
        // close finishes.
        CloseButton1();
        DorteRia.Global.GlobalVariable.c_gv.totalPlayFail++;
        DorteRia.Global.GlobalVariable.c_gv.LinearFailCount++;
        // Records the failure against both the level being played and the player's own level.
        AdRewardManager.instance.AddFailedCount(_gameManager._gameModel.game_level, DorteRia.Global.GlobalVariable.c_gv.myInfo.game_level);

        var postData = new Dictionary<string, string>();
        // The result fields are serialized to JSON, 3DES-encrypted with NETWORK_KEY into
        // decrypt_param, and also sent again as plain fields in postData.
        var myInfoObj = new Dictionary<string, string>();
        myInfoObj.Add("gid", _gameManager._gameModel.game_level.ToString());
        myInfoObj.Add("score", _gameManager.ws_score.ToString());
        myInfoObj.Add("addmove", "0");
        myInfoObj.Add("remainmoves", DorteRia.Global.GlobalVariable.c_gv._moveCount.ToString());
        myInfoObj.Add("ingameitem1", "0");
        myInfoObj.Add("ingameitem2", "0");
        myInfoObj.Add("ingameitem3", "0");
        myInfoObj.Add("ingameitem4", "0");
        myInfoObj.Add("result_reason", "0");
        myInfoObj.Add("result", "fail");

        // Requires a scene object named "SyncManager" with a c_synchronize component, used only to
        // build the JSON.
        GameObject SyncManager_Obj = GameObject.Find("SyncManager");
        c_synchronize sc_synchronize = SyncManager_Obj.GetComponent<c_synchronize>();

        string myInfo = sc_synchronize.MakeJson(myInfoObj);
        postData.Add("decrypt_param", DorteRia.Encrypt.c_Encrypted_3DES.EncryptString(myInfo, false, DorteRia.Global.GlobalVariable.c_gv.NETWORK_KEY));
        postData.Add("session_key", DorteRia.Global.GlobalVariable.c_gv.session_key);
        postData.Add("gid", _gameManager._gameModel.game_level.ToString());
        postData.Add("result", "fail");

        c_facebook.AppEvent_Launch("91. Level Failed", 5, GAME_DEFINE.SELECT_LEVEL);

        postData.Add("score", _gameManager.ws_score.ToString());
        postData.Add("signed_key", DorteRia.Global.GlobalVariable.c_gv.NETWORK_KEY_OR);
        postData.Add("addmove", "0");
        postData.Add("remainmoves", DorteRia.Global.GlobalVariable.c_gv._moveCount.ToString());
        postData.Add("ingameitem1", "0");
        postData.Add("ingameitem2", "0");
        postData.Add("ingameitem3", "0");
        postData.Add("ingameitem4", "0");
        postData.Add("result_reason", "0");
        postData.Add("device", "android");
        postData.Add("userversion", 162.ToString());

        if (IsMetaBingoLevel)
        {
            postData.Add("game_type", "bingo");
        }

        // GotoLobby runs when the game-end request completes and unsubscribes itself, so the
        // handler fires once per quit.
        if (!DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin)
        {
            c_network.onCompleteGameEndEvent += GotoLobby;
        }

        // A logged-in player posts to GAME_END with an access token. A guest posts to GAME_END
        // with a uid when isFBLogin is set, and to GAME_END_NF otherwise.
        if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
        {
            postData.Add("access_token", c_facebook.s_userAccessToken);
            c_network.setPost(c_url.GAME_END, postData, 1, false);
        }
        else
        {
            postData.Add("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
            postData.Add("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
            if (DorteRia.Global.GlobalVariable.c_gv.isFBLogin)
            {
                postData.Add("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
                c_network.setPost(c_url.GAME_END, postData, 1, false);
            }
            else
            {
                c_network.setPost(c_url.GAME_END_NF, postData, 33, false);
            }
        }

        // The bingo flag is cleared only after the request has been queued, so the post above
        // still carries game_type.
        if (IsMetaBingoLevel)
        {
            MetaGameManager.instance.IsMetaBingoLevelPlaying = false;
        }
    }

    /// <summary>
    /// Keeps the black background on and hands the exit to GameEndPopup.CloseClearPopUp1. The
    /// unsubscribe matches the condition used when QuitButton added the handler.
    /// </summary>
    private void GotoLobby()
    {
        _game.BlackBg.SetActive(true);
        _GameEndPopup.CloseClearPopUp1();
        if (!DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin)
        {
            c_network.onCompleteGameEndEvent -= GotoLobby;
        }
    }


    public void FacebookLogin()
    {
    }
}
