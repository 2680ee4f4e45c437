/*
 * Shows a slide-in popup for the upcoming or newly assigned bingo mission: pattern grid, title,
 * ball range and rewards, all read from MetaGameManager. The isNew flag chooses between the
 * current fields and the _Next fields. ShowPopup fills the content first, then tweens Main in from
 * x = -755. Close tweens it back out, and CloseTweenComplete clears the spawned rewards and hides
 * the panels. isTween rejects overlapping show or close calls, and isWaiting blocks closing while
 * a "next" game request is pending until RequestCompleted releases it.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using DorteRia.PopOver;
using DorteRia.Global;
using SimpleJSON;
using JsonFx.Json;
using Holoville.HOTween;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_MetaBingoGameNextPopUp : MonoBehaviour
{
    /// <summary>
    /// Turned on when the popup is shown and off only after the close tween finishes.
    /// </summary>
    public GameObject Switch;
    public GameObject Main;
    public GameObject BlackPanel;

    // en
    public GameObject NextBingoText;
    public GameObject MissionText;
    public GameObject RewardText;
    public GameObject StartButtonText;
    // kr
    public GameObject NextBingoText_kr;
    public GameObject MissionText_kr;
    public GameObject RewardText_kr;
    public GameObject StartButtonText_kr;

    /// <summary>
    /// Indexed in step with the mission pattern array, so it needs at least as many entries as the
    /// pattern has values.
    /// </summary>
    public GameObject[] MissionGrid;
    public GameObject MissionNameText;
    public GameObject MissionBallRange;
    public GameObject RewardContainer;

    public WS_MetaBingoGamePopUp MetaBingoGamePopUp;
    /// <summary>
    /// True only from the end of the show tween until the end of the close tween.
    /// </summary>
    public bool isOpened = false;

    /// <summary>
    /// Holds the photo renderer of the most recently spawned profile frame, which SetUserPhoto
    /// writes into when the image arrives.
    /// </summary>
    private SpriteRenderer _targetPhotoRenderer;
    private bool isTween = false;
    private bool isWaiting = false;
    /// <summary>
    /// Picks current or _Next data in SetRewards and SetMissionGrid, and makes the start button
    /// just close the popup.
    /// </summary>
    private bool isNewMission = false;

    /// <summary>
    /// Only APP_COUNTY "Kr" gets the Korean text set; every other value gets English. The header
    /// wording depends on isNewMission.
    /// </summary>
    private void InitText()
    {
        if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            NextBingoText.SetActive(false);
            MissionText.SetActive(false);
            RewardText.SetActive(false);
            StartButtonText.SetActive(false);

            NextBingoText_kr.SetActive(true);
            MissionText_kr.SetActive(true);
            RewardText_kr.SetActive(true);
            StartButtonText_kr.SetActive(true);

            if (isNewMission)
            {
                NextBingoText_kr.GetComponent<EasyFontTextMesh>().Text = "새로운 빙고";
            }
            else
            {
                NextBingoText_kr.GetComponent<EasyFontTextMesh>().Text = "다음 빙고";
            }
        }
        else
        {
            NextBingoText.SetActive(true);
            MissionText.SetActive(true);
            RewardText.SetActive(true);
            StartButtonText.SetActive(true);

            NextBingoText_kr.SetActive(false);
            MissionText_kr.SetActive(false);
            RewardText_kr.SetActive(false);
            StartButtonText_kr.SetActive(false);

            if (isNewMission)
            {
                NextBingoText.GetComponent<EasyFontTextMesh>().Text = "NEW BINGO";
            }
            else
            {
                NextBingoText.GetComponent<EasyFontTextMesh>().Text = "NEXT BINGO";
            }
        }
    }

    private void SetRewards()
    {
        Dictionary<int, int> bingoRewardsDictionary;

        if (isNewMission)
        {
            bingoRewardsDictionary = MetaGameManager.instance.BingoRewards;
        }
        else
        {
            bingoRewardsDictionary = MetaGameManager.instance.BingoRewards_Next;
        }

        // Lays rewards out two per row, 85 units apart. For example, order 0 goes to (0,0), 1 to
        // (85,0), 2 to (0,-85) and 3 to (85,-85).
        int cntPerRow = 2;
        int rewardPosXOffset = 85;
        int rewardPosYOffset = -85;
        int rewardOrderNumber = 0;

        foreach (var item in bingoRewardsDictionary)
        {
            int rewardID = item.Key;
            int rewardAmount = item.Value;
            Vector3 rewardPos = new Vector3(rewardOrderNumber % cntPerRow * rewardPosXOffset, rewardOrderNumber / cntPerRow * rewardPosYOffset, -1f);

            // Reward ID 12 is handled as a profile frame, and its amount is used as the frame ID.
            if (rewardID == 12)
            {
                if (ProfileFrameManager.instance.IsUserProfileFrame(rewardAmount) == true)
                {
                    // An already-owned frame is skipped before rewardOrderNumber advances, so it
                    // leaves no gap in the layout.
                    continue;
                }

                string frameName = ProfileFrameManager.instance.GetProfileFrameByFrameID(rewardAmount);
                                
                Transform t = PoolManager.Pools["ProfileFramePool"].Spawn(frameName, RewardContainer.transform);

                _targetPhotoRenderer = t.GetComponent<UserPhoto>().UserPhotoSpriteRenderer;

                // The photo is only requested when logged in. Otherwise the frame keeps its
                // renderer as spawned.
                if (DorteRia.Global.GlobalVariable.c_gv.bLogin == true)
                {
                    WS_BufferManager.instance.GetImage(DorteRia.Global.GlobalVariable.c_gv.myInfo.uid, SetUserPhoto);
                    _targetPhotoRenderer.transform.localPosition = new Vector3(0f, 0f, -0.5f);
                }

                t.transform.localScale = new Vector3(1f, 1f, 1f);
                t.transform.localPosition = rewardPos;
                t.GetComponent<UserPhoto>().SetParticleScale(1f);
                t.gameObject.SetActive(true);

                rewardOrderNumber++;
            }
            else
            {
                // Any other reward is instantiated from the reward prefab, which must have a child
                // named "Amount" for the count text.
                Transform t = GameObject.Instantiate(RewardManager.instance.GetRewardObjectByRewardID(rewardID)) as Transform;
                t.SetParent(RewardContainer.transform);
                t.localPosition = rewardPos;
                t.Find("Amount").GetComponent<EasyFontTextMesh>().Text = "X" + rewardAmount.ToString();
                t.gameObject.SetActive(true);

                rewardOrderNumber++;
            }
        }
    }

    /// <summary>
    /// Walks children backwards because Despawn reparents a child at once, which would shift the
    /// indices of those not yet visited.
    /// </summary>
    private void RemoveRewards()
    {
        for (int i = RewardContainer.transform.childCount - 1; i >= 0; i--)
        {
            Transform child = RewardContainer.transform.GetChild(i);
            // Pooled frames are recognised by the "UserPhoto" name prefix. Their position and
            // scale are reset before they go back to the pool, and everything else is destroyed.
            if (child.transform.name.StartsWith("UserPhoto"))
            {
                child.transform.localPosition = new Vector3(0f, 0f, 0f);
                child.transform.localScale = new Vector3(1f, 1f, 1f);
                PoolManager.Pools["ProfileFramePool"].Despawn(child.transform, PoolManager.Pools["ProfileFramePool"].transform);
            }
            else
            {
                Destroy(child.gameObject);
            }
        }
    }
    
    /// <summary>
    /// Called back by WS_BufferManager.GetImage. A null texture leaves the sprite unchanged.
    /// </summary>
    private void SetUserPhoto(Texture2D img2D)
    {
        Sprite photoSprite = null;

        if (img2D != null)
        {
            // Drops the image if the game state no longer matches the buffer manager's target,
            // meaning the screen changed while it loaded.
            if (DorteRia.Global.GlobalVariable.c_gv.iGameState != WS_BufferManager.instance.tmpTarget)
            {
                return;
            }

            // photoRenderer 가 파괴된 시점에서 바로 로드가 될 경우 texture에 null이 발생 하고 있을 수 있음.
            if (_targetPhotoRenderer == null)
            {
                return;
            }

            // Uses the whole texture with a centred pivot at 0.6 pixels per unit.
            photoSprite = Sprite.Create(img2D,
                new Rect(0, 0,
                img2D.width, img2D.height),
                new Vector2(0.5f, 0.5f),
                0.6f);

            _targetPhotoRenderer.sprite = photoSprite;
        }
    }

    private void SetMissionGrid()
    {
        int[] pattern;

        if (isNewMission)
        {
            pattern = MetaGameManager.instance.BingoMissionPattern;
        }
        else
        {
            pattern = MetaGameManager.instance.BingoMissionPattern_Next;
        }
        
        for (int i = 0; i < pattern.Length; i++)
        {
            // A value of 1 shows the cell; any other value hides it.
            if (pattern[i] == 1)
            {
                MissionGrid[i].SetActive(true);
            }
            else
            {
                MissionGrid[i].SetActive(false);
            }
        }

        if (isNewMission)
        {
            MissionNameText.GetComponent<EasyFontTextMesh>().Text = MetaGameManager.instance.BingoMissionTitle;
            // Shows the ball range as "(1~N)", with N taken from the manager.
            MissionBallRange.GetComponent<EasyFontTextMesh>().Text = "(1~" + MetaGameManager.instance.BingoMissionBallRange.ToString() + ")";
        }
        else
        {
            MissionNameText.GetComponent<EasyFontTextMesh>().Text = MetaGameManager.instance.BingoMissionTitle_Next;
            MissionBallRange.GetComponent<EasyFontTextMesh>().Text = "(1~" + MetaGameManager.instance.BingoMissionBallRange_Next.ToString() + ")";
        }
    }

    /// <summary>
    /// Ignored while a tween runs. Content is built before the slide so it is already in place when
    /// it appears.
    /// </summary>
    public void ShowPopup(bool isNew = false)
    {
        if (isTween)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }

        isNewMission = isNew;

        // 팝업 내용 갱신
        InitText();
        SetRewards();
        SetMissionGrid();

        // 팝업 출력
        isTween = true;
        // Resets Main to the off-screen x = -755 so every show starts from the same spot, then
        // eases to 0 over 0.3 seconds with overshoot.
        Main.transform.localPosition = new Vector3(-755f, 0f, 0f);
        BlackPanel.SetActive(true);

        Switch.SetActive(true);
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, 0f)).Ease(EaseType.EaseOutBack).OnComplete(ShowTweenComplete));
    }

    private void ShowTweenComplete()
    {
        isTween = false;
        isOpened = true;
    }

    /// <summary>
    /// Ignored during a tween or while a server reply is pending. Rewards are removed only in
    /// CloseTweenComplete, so they stay visible while sliding out.
    /// </summary>
    public void Close()
    {
        if (isTween)
        {
            return;
        }

        if (isWaiting)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }

        isTween = true;
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(-755f, 0f, 0f)).Ease(EaseType.EaseInBack).OnComplete(CloseTweenComplete));
    }

    private void CloseTweenComplete()
    {
        RemoveRewards();

        BlackPanel.SetActive(false);
        Switch.SetActive(false);
        isTween = false;
        isOpened = false;
    }

    // start next game button clicked
    public void StartButtonClicked()
    {
        if (isWaiting)
        {
            return;
        }

        if (isNewMission)
        {
            Close();
        }
        else
        {
            MetaBingoGamePopUp.RequestBingoGame("next");
            isWaiting = true;
        }
    }

    public void RequestCompleted()
    {
        // Must be cleared before Close, because Close returns early while isWaiting is true.
        isWaiting = false;
        Close();
    }
}
