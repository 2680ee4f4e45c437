/*
 * Popup that offers a free gift in exchange for watching a rewarded ad. ShowPopUp puts the game
 * into the popup state, dims the background, picks the Korean or default text set and slides the
 * panel in from y 900. GetButtonClicked asks AdRewardManager to show an ad; on success it sets the
 * boost reward flag, adds a heart and closes the popup, and on failure nothing happens. Closing
 * records that the popup was shown, and once the slide-out ends TweenCompClose returns the game to
 * the play state and processes any pending game-end event. isTween makes show and close ignore
 * calls while a slide is running.
 */
using DorteRia.Global;
using Holoville.HOTween;
using UnityEngine;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class SurpriseFreeGiftPopUp : MonoBehaviour
{
    public GameObject Main;
    public GameObject Switch;
    public Game _game;
    public GameObject tTitle;
    public GameObject tDes1;
    public GameObject tRewardName1;
    public GameObject tRewardName2;
    public GameObject tRewardName3;
    public GameObject tGetButton;
    public GameObject tTitle_kr;
    public GameObject tDes1_kr;
    public GameObject tRewardName1_kr;
    public GameObject tRewardName2_kr;
    public GameObject tRewardName3_kr;
    public GameObject tGetButton_kr;
    private bool isTween;
    
    void InitText()
    {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            tTitle.SetActive(false);
            tDes1.SetActive(false);
            tRewardName1.SetActive(false);
            tRewardName2.SetActive(false);
            tRewardName3.SetActive(false);
            tTitle_kr.SetActive(true);
            tDes1_kr.SetActive(true);
            tRewardName1_kr.SetActive(true);
            tRewardName2_kr.SetActive(true);
            tRewardName3_kr.SetActive(true);
        }
        else
        {
            tTitle.SetActive(true);
            tDes1.SetActive(true);
            tRewardName1.SetActive(true);
            tRewardName2.SetActive(true);
            tRewardName3.SetActive(true);
            tTitle_kr.SetActive(false);
            tDes1_kr.SetActive(false);
            tRewardName1_kr.SetActive(false);
            tRewardName2_kr.SetActive(false);
            tRewardName3_kr.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike some other popups, an ignored call here does not set the shown flag, because the
    /// isTween check comes first.
    /// </summary>
    public void ShowPopUp()
    {
        if (isTween)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
        _game.BlackBg.SetActive(true);

        InitText();

        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_SURPRISEFREEGIFT;
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;

        isTween = true;

        // Reset on each show so the slide always starts off-screen.
        Main.transform.localPosition = new Vector3(0, 900, 0);
        Switch.SetActive(true);

        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1)).Ease(EaseType.Linear).Delay(0.3f));

        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseInBounce).Delay(0.4f));

        HOTween.To(Main.transform, 0.5f, new TweenParms()
                    .Prop("localPosition", new Vector3(0, 0, 0))
                    .Ease(EaseType.EaseOutExpo).OnComplete(TweenComp));
    }

    public void TweenComp()
    {
        isTween = false;
    }

    public void ClosePopUp()
    {
        if (isTween)
        {
            return;
        }

        isTween = true;
        HOTween.To(Main.transform, 0.3f, new TweenParms()
                    .Prop("localPosition", new Vector3(0f, 900, 0f))
                    .Ease(EaseType.EaseOutSine).OnComplete(TweenCompClose));
        // Set as soon as the close starts, not when it finishes, and only when the close was not
        // ignored by isTween.
        AdRewardManager.instance.IsSurpriseFreeGiftPopUpShown = true;
    }

    public void TweenCompClose()
    {
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _game.BlackBg.SetActive(false);
        }
        // The close puts the game back into the play state, undoing the popup state set by
        // ShowPopUp.
        GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
        POPUP_DEFINE.POPUP_STATE = 0;
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;

        isTween = false;
        Switch.SetActive(false);
        // Runs after all popup state is reset, so the pending event is handled with no popup
        // marked active.
        ProcessPendingEvent();
    }

    private void ProcessPendingEvent()
    {
        DorteRia.Networks.c_network.ProcessPendingCompleteGameEndEvent();
    }

    public void GetButtonClicked()
    {
        AdRewardManager.instance.ShowAd(RewardAdSuccess, RewardAdFailed);
    }

    /// <summary>
    /// The reward is given before ClosePopUp is called; if a slide is still running, the close is
    /// ignored but the reward stays.
    /// </summary>
    private void RewardAdSuccess()
    {
        AdRewardManager.instance.IsBoost3Rewarded = true;
        HeartManager.instance.AddHeart_2();
        ClosePopUp();
    }

    /// <summary>
    /// A failed or skipped ad grants nothing and leaves the popup open.
    /// </summary>
    private void RewardAdFailed()
    {

    }
}
