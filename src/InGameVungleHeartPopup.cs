/*
 * Popup that slides a panel in from above, shows either the Korean or the default text set, and
 * pulses its okay button while open. ShowPopup marks a popup as shown, dims the background, sets
 * POPUP_STATE and drops Main from y 900 to 0 with a short squash and settle; TweenComp runs on
 * arrival to start the button pulse and clear isTween. Close slides the panel back up, and
 * TweenCompClose resets the popup state, stops the pulse and hides Switch. isTween makes Show and
 * Close ignore calls while a slide is running.
 */
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class InGameVungleHeartPopup : UnityEngine.MonoBehaviour {
    public UnityEngine.GameObject Switch;
    public UnityEngine.GameObject Main;
    public Game _game;
    /// <summary>
    /// True from the start of a slide until its completion callback runs.
    /// </summary>
    private bool isTween;
    public UnityEngine.GameObject tTitle;
    public UnityEngine.GameObject tDes;
    public UnityEngine.GameObject tLife;
    public UnityEngine.GameObject tPass;
    public UnityEngine.GameObject tTitle_kr;
    public UnityEngine.GameObject tDes_kr;
    public UnityEngine.GameObject tLife_kr;
    public UnityEngine.GameObject tPass_kr;
    public UnityEngine.GameObject buttonOkay;

    /// <summary>
    /// Exactly one of the two text sets is active afterwards; only the exact country string "Kr"
    /// picks the Korean set.
    /// </summary>
    void InitText() {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
            tTitle.SetActive(false);
            tDes.SetActive(false);
            tLife.SetActive(false);
            tPass.SetActive(false);
            tTitle_kr.SetActive(true);
            tDes_kr.SetActive(true);
            tLife_kr.SetActive(true);
            tPass_kr.SetActive(true);
        } else {
            tTitle.SetActive(true);
            tDes.SetActive(true);
            tLife.SetActive(true);
            tPass.SetActive(true);
            tTitle_kr.SetActive(false);
            tDes_kr.SetActive(false);
            tLife_kr.SetActive(false);
            tPass_kr.SetActive(false);
        }
    }

    public void ShowPopup() {
        // Set before the isTween check, so even an ignored call marks a popup as shown.
        GlobalVariable.c_gv.bShowPopup = true;
        if (isTween) {
            return;
        }
        if (GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        _game.BlackBg.SetActive(true);
        InitText();
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_VUNGLEHEART;
        isTween = true;
        // Reset on each show so the slide always starts off-screen.
        Main.transform.localPosition = new UnityEngine.Vector3(0.0f, 900.0f, -30.4f);
        Switch.SetActive(true);
        // The squash starts at 0.3 s and the settle at 0.4 s, each lasting 0.05 s, while the 0.5 s
        // slide is running.
        Holoville.HOTween.HOTween.To(Main.transform, 0.05f, new Holoville.HOTween.TweenParms().Prop("localScale", new UnityEngine.Vector3(1.05f, 0.95f, 1f)).Ease(Holoville.HOTween.EaseType.Linear).Delay(0.3f));
        Holoville.HOTween.HOTween.To(Main.transform, 0.05f, new Holoville.HOTween.TweenParms().Prop("localScale", new UnityEngine.Vector3(1f, 1f, 1f)).Ease(Holoville.HOTween.EaseType.EaseInBounce).Delay(0.4f));
        Holoville.HOTween.HOTween.To(Main.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new UnityEngine.Vector3(0.0f, 0.0f, -30.4f)).Ease(Holoville.HOTween.EaseType.EaseOutExpo).OnComplete(TweenComp));
    }

    public void TweenComp() {
        // The pulse target is 1.07 times the current scale, and the loop is endless yoyo. Any
        // earlier pulse is rewound to its starting scale and killed first, so the target stays.
        Holoville.HOTween.HOTween.Rewind(buttonOkay.transform);
        Holoville.HOTween.HOTween.Kill(buttonOkay.transform);
        Holoville.HOTween.HOTween.To(buttonOkay.transform, 0.7f, new Holoville.HOTween.TweenParms().Prop("localScale", buttonOkay.transform.localScale * 1.07f).Ease(Holoville.HOTween.EaseType.EaseOutSine).Loops(int.MaxValue, Holoville.HOTween.LoopType.Yoyo));
        isTween = false;
    }

    public void Close() {
        if (isTween) {
            return;
        }
        if (GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        isTween = true;
        Holoville.HOTween.HOTween.To(Main.transform, 0.3f, new Holoville.HOTween.TweenParms().Prop("localPosition", new UnityEngine.Vector3(0.0f, 900.0f, -30.4f)).Ease(Holoville.HOTween.EaseType.EaseOutSine).OnComplete(TweenCompClose));
    }

    public void TweenCompClose() {
        // The dimmed background and the shown flag stay on while other popups are still queued.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0) {
            _game.BlackBg.SetActive(false);
            GlobalVariable.c_gv.bShowPopup = false;
        }
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        // Once the panel is gone the endless pulse is stopped, and the button is left at its base
        // scale.
        Holoville.HOTween.HOTween.Rewind(buttonOkay.transform);
        Holoville.HOTween.HOTween.Kill(buttonOkay.transform);
        Switch.SetActive(false);
    }
}
