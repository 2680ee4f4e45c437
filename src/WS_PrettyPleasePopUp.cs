/*
 * Runs a lobby popup that offers a rewarded ad, using the same drop-in and slide-out tweens and
 * isTween guard as the options popup. ShowPopup picks Korean or default text, raises BlockAlpha
 * and sets POPUP_STATE. The watch button asks AdRewardManager to play an ad and closes the popup
 * only on success. Every Close that starts a slide also resets the requested reward id to -1 and
 * marks the popup as shown on AdRewardManager.
 */
using UnityEngine;

public class WS_PrettyPleasePopUp : MonoBehaviour {

    public GameObject Switch;
    public GameObject Main;
    public WSLobby _WSLobby;

    public GameObject tTitle;
    public GameObject tDes1;
    public GameObject tWatchButton;

    public GameObject tTitle_kr;
    public GameObject tDes1_kr;
    public GameObject tWatchButton_kr;

    private bool isTween;

    /// <summary>
    /// There are three text objects per language. With APP_COUNTY "Kr" the _kr set is shown and the
    /// default set hidden; otherwise it is the reverse.
    /// </summary>
    void InitText()
    {
        if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            tTitle.SetActive(false);
            tDes1.SetActive(false);
            tWatchButton.SetActive(false);

            tTitle_kr.SetActive(true);
            tDes1_kr.SetActive(true);
            tWatchButton_kr.SetActive(true);
        }
        else
        {
            tTitle.SetActive(true);
            tDes1.SetActive(true);
            tWatchButton.SetActive(true);

            tTitle_kr.SetActive(false);
            tDes1_kr.SetActive(false);
            tWatchButton_kr.SetActive(false);
        }
    }

    public void ShowPopup()
    {
        // This is set before the isTween check, so it becomes true even when the call returns
        // early.
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;
        if (isTween == true)
        {
            return;
        }

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }

        _WSLobby.BlockAlpha.SetActive(true);

        InitText();
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_PRETTYPLEASE;

        isTween = true;
        this.Main.transform.localPosition = new Vector3(0, 900, -30.4f);
        Switch.SetActive(true);
        // Same timing as the options popup: the scale squashes at 0.3 s and is restored at 0.4 s
        // inside the 0.5 s drop, and isTween clears when the drop completes.
        Holoville.HOTween.HOTween.To(this.Main.transform, 0.05f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1)).Ease(Holoville.HOTween.EaseType.EaseOutCirc).Delay(0.3f));
        Holoville.HOTween.HOTween.To(this.Main.transform, 0.05f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(Holoville.HOTween.EaseType.EaseInCirc).Delay(0.4f));
        Holoville.HOTween.HOTween.To(this.Main.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(Holoville.HOTween.EaseType.EaseOutBack).OnComplete(TweenComp));
    }
    public void TweenComp()
    {
        isTween = false;
    }

    public void Close()
    {
        if (isTween == true)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);

        isTween = true;
        Holoville.HOTween.HOTween.To(this.Main.transform, 0.3f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(Holoville.HOTween.EaseType.EaseInBack).OnComplete(TweenCompClose));
        
        // These writes happen when the slide starts, not when it ends. They are skipped if Close
        // returns early because a slide is already running.
        AdRewardManager.instance.RequestedAdRewardID = -1;
        
        AdRewardManager.instance.IsPrettyPleasePopUpShown = true;
    }
    public void TweenCompClose()
    {
        // The lobby stays blocked while any popup id is still queued in POPUP_MANAGER.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _WSLobby.BlockAlpha.SetActive(false);
            DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;
        }
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);
    }


    /// <summary>
    /// There is no isTween guard here. RewardAdSuccess closes the popup, while RewardAdFailed
    /// leaves it open.
    /// </summary>
    public void ShowAdButtonClicked()
    {
        AdRewardManager.instance.ShowAd(RewardAdSuccess, RewardAdFailed);
    }

    private void RewardAdSuccess()
    {
        Close();
    }

    private void RewardAdFailed()
    {

    }
}
