/*
 * Shows and hides the candy collecting popup. ShowPopup sets the shared popup flags, shows
 * BlockAlpha and slides Main from y 900 to 0 with a short squash near the end, and Close slides it
 * back out. isTween blocks reopening or closing while a slide runs; TweenComp clears it and starts
 * a looping pulse on the okay button.
 */
using UnityEngine;
using Holoville.HOTween;
using DorteRia.Networks;
using DorteRia.Global;
using DorteRia.Define;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_CandyCollectingPopUp : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;
    public WSLobby _WSLobby;

    bool isTween = false;

    public GameObject tTitle;
    public GameObject tdes1;
    public GameObject tdes2;
    public GameObject tPass;

    public GameObject tTitle_kr;
    public GameObject tdes1_kr;
    public GameObject tdes2_kr;
    public GameObject tPass_kr;

    public GameObject buttonOkay;

    void initText()
    {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
        }
    }

    public void ShowPopup()
    {
        GlobalVariable.c_gv.bShowPopup = true;
        // bShowPopup is already true when this early return is taken.
        if (isTween == true) return;

        if (GlobalVariable.c_gv.bEff_on == true)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        _WSLobby.BlockAlpha.SetActive(true);
        initText();
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_CANDYCOLLECTING;
        isTween = true;

        Main.transform.localPosition = new Vector3(0, 900, -30.4f);
        Switch.SetActive(true);

        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    public void TweenComp()
    {
        // Rewind and Kill first drop any pulse left from an earlier opening, returning the button
        // to its starting scale so the 1.07 factor does not compound across openings.
        HOTween.Rewind(buttonOkay.transform);
        HOTween.Kill(buttonOkay.transform);
        HOTween.To(buttonOkay.transform, 0.7f, new TweenParms().Prop("localScale", buttonOkay.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));

        isTween = false;
    }

    public void Close()
    {
        if (isTween == true) return;

        if (GlobalVariable.c_gv.bEff_on == true)
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);

        isTween = true;
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    public void TweenCompClose()
    {
        // Unlike POPUP_STATE, bShowPopup is cleared only together with BlockAlpha, when
        // POPUP_MANAGER is empty.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0) {_WSLobby.BlockAlpha.SetActive(false);GlobalVariable.c_gv.bShowPopup = false;}
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
