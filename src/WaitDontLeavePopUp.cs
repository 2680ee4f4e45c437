/*
 * Shows a popup that offers a rewarded ad in exchange for an hour of unlimited hearts. ShowPopup
 * picks the Korean or the default text set, drops Main in from above and records the popup in the
 * shared state. ShowAdButtonClicked hands two callbacks to AdRewardManager. On success,
 * RewardAdSuccess stores the unlimited-heart start time and duration in Data.c_data and then calls
 * Close. Close slides the popup back up, and TweenCompClose resets the shared flags and hides it,
 * while isTween keeps showing and closing from overlapping.
 */
using UnityEngine;
using Holoville.HOTween;
using DorteRia;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;
using Data = DorteRia.Data;
public class WaitDontLeavePopUp : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;
    public MainTitle MainTitle;
    public GameObject BlackBg;

    public GameObject tTitle;
    public GameObject tDes1;
    public GameObject tWatchButton;
    public GameObject tTitle_kr;
    public GameObject tDes1_kr;
    public GameObject tWatchButton_kr;

    private bool isTween = false;
    /// <summary>
    /// Afterwards exactly one of the two text sets is active, chosen by whether APP_COUNTY equals
    /// "Kr".
    /// </summary>
    private void InitText()
    {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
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
        GlobalVariable.c_gv.bShowPopup = true;
        // As with the flag, the popup state is claimed before this check, so an ignored call still
        // leaves bShowPopup true.
        if (isTween)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }
        BlackBg.SetActive(true);
        InitText();

        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_WAITDONTLEAVE;
        isTween = true;

        // Main slides from 900 units above to rest at 0 on the -40 depth plane in 0.5 s, while the
        // scale tweens at 0.3 s and 0.4 s add a squash and rebound.
        Main.transform.localPosition = new Vector3(0, 900, -40f);
        this.Switch.SetActive(true);
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 0f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 0f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -40f)).Ease(EaseType.EaseOutBack).OnComplete(this.TweenComp));
    }

    public void TweenComp()
    {
        isTween = false;
    }

    public void Close()
    {
        // If the slide-in is still running, the request is dropped, and this includes the Close
        // call made from RewardAdSuccess.
        if (isTween)
        {
            return;
        }
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }

        isTween = true;
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -40f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
        // The flag is set as soon as closing starts, not when the slide ends.
        AdRewardManager.instance.IsWaitDontLeavePopUpShown = true;
    }

    void TweenCompClose()
    {
        BlackBg.SetActive(false);
        GlobalVariable.c_gv.bShowPopup = false;
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        this.Switch.SetActive(false);
    }

    public void ShowAdButtonClicked()
    {
        AdRewardManager.instance.ShowAd(RewardAdSuccess, RewardAdFailed);
    }

    void RewardAdSuccess()
    {
        // The current UTC time becomes the start of the unlimited-heart window. Combined with the
        // one-hour duration stored below, a reward earned at 12:00 UTC lasts until 13:00 UTC.
        System.DateTime defaultTime = System.DateTime.UtcNow;
        Data.c_data.SetLastUnlimitHeartTime(defaultTime);
        Data.c_data.setUnlimited(1);//무제한하트 여부를 true로 ..
        Data.c_data.SetUnlimitedHeartTimeInHour(1); //1시간 뒤까지 무제한 하트

        Close();//팝업닫기
    }

    void RewardAdFailed()
    {


    }
}
