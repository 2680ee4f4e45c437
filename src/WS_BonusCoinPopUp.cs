/*
 * Shows a bonus-coin popup offering a reward ad. ShowPopup switches between Korean and other text
 * objects and drops the panel in from above with a short squash-and-settle, and Close slides it
 * back up. ShowAdButtonClicked hands success and failure callbacks to AdRewardManager; success
 * plays the lobby coin animation and closes the popup, while failure does nothing. Closing also
 * resets AdRewardManager's requested reward id to -1 and its success count.
 */
using UnityEngine;
using Holoville.HOTween;

public class WS_BonusCoinPopUp : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;
    public WSLobby _WSLobby;
    public GameObject tTitle;
    public GameObject tDes1;
    public GameObject tDes2;
    public GameObject tDes3;
    public GameObject tDes4;
    public GameObject tGetButton;

    public GameObject tTitle_kr;
    public GameObject tDes1_kr;
    public GameObject tGetButton_kr;

    /// <summary>
    /// Blocks show and close while a position slide runs; only the position tweens' callbacks clear
    /// it.
    /// </summary>
    private bool isTween;

    void InitText()
    {
        if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            tTitle.SetActive(false);
            tDes1.SetActive(false);
            tDes2.SetActive(false);
            tDes3.SetActive(false);
            tDes4.SetActive(false);
            tGetButton.SetActive(false);

            tTitle_kr.SetActive(true);
            tDes1_kr.SetActive(true);
            tGetButton_kr.SetActive(true);
        }
        else
        {
            tTitle.SetActive(true);
            tDes1.SetActive(true);
            tDes2.SetActive(true);
            tDes3.SetActive(true);
            tDes4.SetActive(true);
            tGetButton.SetActive(true);

            tTitle_kr.SetActive(false);
            tDes1_kr.SetActive(false);
            tGetButton_kr.SetActive(false);
        }
    }

    public void ShowPopup()
    {
        // Set before the isTween check, so it changes even when the show is ignored.
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;
        if (isTween)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        _WSLobby.BlockAlpha.SetActive(true);
        InitText();
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_BONUSCOIN;

        isTween = true;

        Main.transform.localPosition = new Vector3(0f, 900f, -30.4f);
        Switch.SetActive(true);
        HOTween.To(Main.transform, 0.05f,
            new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f))
                .Ease(EaseType.EaseOutCirc).Delay(0.3f));

        HOTween.To(Main.transform, 0.05f,
            new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))
                .Ease(EaseType.EaseInCirc).Delay(0.4f));

        // The 0.5 s drop's completion clears isTween; the two scale tweens at 0.3 s and 0.4 s have
        // no callback.
        HOTween.To(Main.transform, 0.5f,
            new TweenParms().Prop("localPosition", new Vector3(0f, 0f, -30.4f))
                .Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    public void TweenComp()
    {
        isTween = false;
    }

    public void Close()
    {
        if (isTween)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        isTween = true;

        HOTween.To(Main.transform, 0.3f,
            new TweenParms().Prop("localPosition", new Vector3(0f, 900f, -30.4f))
                .Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));

        // The ad state is reset as soon as the close starts, not when the slide ends.
        AdRewardManager.instance.RequestedAdRewardID = -1;
        AdRewardManager.instance.ResetSuccessCount();
    }

    public void TweenCompClose()
    {
        // Blocker and bShowPopup are cleared only when POPUP_MANAGER holds no popups; POPUP_STATE
        // is reset either way.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _WSLobby.BlockAlpha.SetActive(false);
            DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;
        }

        POPUP_DEFINE.POPUP_STATE = 0;

        isTween = false;
        Switch.SetActive(false);
    }

    public void ShowAdButtonClicked()
    {
        AdRewardManager.instance.ShowAd(RewardAdSuccess, RewardAdFailed);
    }

    void RewardAdSuccess()
    {
        LobbyTopUI.instance.CoinAnimation(false);

        // Close returns early if a slide is still running, so the popup then stays open after the
        // coin animation.
        Close();
    }

    /// <summary>
    /// The popup stays open after a failed ad.
    /// </summary>
    void RewardAdFailed()
    {

    }
}
