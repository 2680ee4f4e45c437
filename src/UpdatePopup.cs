/*
 * Animates a version-update popup in and out and lets the player open the store page. ShowPopup
 * marks a popup as shown, hides the close button when force_update is "1", and drops Main in from
 * above; once it lands, TweenComp starts a looping pulse on the update button. Close slides the
 * popup back up, and TweenCompClose clears the shared popup flags. The isTween flag blocks a
 * second show or close while a slide is running.
 */
using UnityEngine;
using Holoville.HOTween;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class UpdatePopup : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;
    public GameObject BlackBg;
    public GameObject closeBtn;
    public GameObject buttonUpdate;
    private bool isTween = false;

    public tk2dTextMesh tTile;
    public tk2dTextMesh tDes;
    public tk2dTextMesh tButton;
    
    private void initText()
    {
    }
    
    public void ShowPopup()
    {
        GlobalVariable.c_gv.bShowPopup = true;
        // bShowPopup is set before this guard, so it stays true even when a call is ignored during
        // an animation.
        if (isTween)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }
        initText();
        BlackBg.SetActive(true);
        // A forced update leaves no way to dismiss the popup other than the update button.
        if (GlobalVariable.c_gv.force_update == "1")
        {
            closeBtn.SetActive(false);
        }
        else
        {
            closeBtn.SetActive(true);
        }
        
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_VERSIONUPDATE;
        isTween = true;

        // Main starts 900 units above its resting spot, and the 0.5 s EaseOutBack slide brings it
        // down to 0. Meanwhile the two scale tweens squash it to 1.05 by 0.95 after 0.3 s and
        // restore 1 by 1 after 0.4 s.
        Main.transform.localPosition = new Vector3(0, 900,-30.4f);
        this.Switch.SetActive(true);
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0,-30.4f)).Ease(EaseType.EaseOutBack).OnComplete(this.TweenComp));
    }

    public void TweenComp()
    {
        // Rewind restores the button's original scale before Kill, so the pulse target is always
        // 1.07 times the base scale. Without it, a second show would pulse from 1.07 up to about
        // 1.145.
        HOTween.Rewind(buttonUpdate.transform);
        HOTween.Kill(buttonUpdate.transform);
        HOTween.To(buttonUpdate.transform, 0.7f, new TweenParms().Prop("localScale", buttonUpdate.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));
        
        isTween = false;
    }

    public void Close()
    {
        if (isTween)
        {
            return;
        }
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }

        isTween = true;
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900,-30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    public void TweenCompClose()
    {
        BlackBg.SetActive(false);
        GlobalVariable.c_gv.bShowPopup = false;
        POPUP_DEFINE.POPUP_STATE = 0;
        
        isTween = false;
        this.Switch.SetActive(false);
    }

    public void UpdateButton()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorteria.watersplash");
    }
}
