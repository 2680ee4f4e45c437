/*
 * Popup telling the player there is no connection. ShowPopup picks the Korean or default text set,
 * fills the title and description from the game text data, and shows either the OK button or the
 * reconnect button depending on IsReconnectRequired. The panel then slides in from y 900 with the
 * same squash, settle and button pulse used by the other popups. When the slide-out finishes and a
 * reconnect was required, TweenCompClose clears that flag, sets bMoveToMain and loads MainScene.
 * isTween makes Show and Close ignore calls while a slide is running.
 */
using DorteRia.Global;
using DorteRia.Networks;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class NoInternetPopup : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;
    public Game _game;
    public GameObject TitleText;
    public GameObject DescriptionText;
    public GameObject OKButtonText;
    public GameObject ReconnectButtonText;
    public GameObject TitleText_kr;
    public GameObject DescriptionText_kr;
    public GameObject OKButtonText_kr;
    public GameObject ReconnectButtonText_kr;
    public GameObject ButtonOK;
    public GameObject ButtonReconnect;
    private bool isTween;
    
    private void InitText()
    {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            TitleText.SetActive(false);
            DescriptionText.SetActive(false);
            OKButtonText.SetActive(false);
            ReconnectButtonText.SetActive(false);
            TitleText_kr.SetActive(true);
            DescriptionText_kr.SetActive(true);
            OKButtonText_kr.SetActive(true);
            ReconnectButtonText_kr.SetActive(true);
            // The Korean labels use EasyFontTextMesh and the default labels use tk2dTextMesh, but
            // both read the same two game text entries.
            TitleText_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[206]["text"];
            DescriptionText_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[292]["text"];
        }
        else
        {
            TitleText.SetActive(true);
            DescriptionText.SetActive(true);
            OKButtonText.SetActive(true);
            ReconnectButtonText.SetActive(true);
            TitleText_kr.SetActive(false);
            DescriptionText_kr.SetActive(false);
            OKButtonText_kr.SetActive(false);
            ReconnectButtonText_kr.SetActive(false);
            TitleText.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[206]["text"];
            DescriptionText.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[292]["text"];
        }
    }

    private void SetButtonState()
    {
        // Exactly one of the two buttons is visible, chosen by the reconnect flag.
        ButtonOK.SetActive(GlobalVariable.c_gv.IsReconnectRequired ? false : true);
        ButtonReconnect.SetActive(GlobalVariable.c_gv.IsReconnectRequired ? true : false);
    }

    public void ShowPopup()
    {
        // Set before the isTween check, so even an ignored call marks a popup as shown.
        GlobalVariable.c_gv.bShowPopup = true;
        if (isTween)
        {
            return;
        }
        if (GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        _game.BlackBg.SetActive(true);
        InitText();
        SetButtonState();
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_NOINTERNET;
        isTween = true;
        Main.transform.localPosition = new Vector3(0.0f, 900.0f, -30.4f);
        Switch.SetActive(true);
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.Linear).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInBounce).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, -30.4f))
                    .Ease(EaseType.EaseOutExpo).OnComplete(TweenComp));
    }

    private void TweenComp()
    {
        // Only ButtonOK is pulsed, even when the reconnect button is the one shown.
        HOTween.Rewind(ButtonOK.transform);
        HOTween.Kill(ButtonOK.transform);
        HOTween.To(ButtonOK.transform, 0.7f, new TweenParms().Prop("localScale", ButtonOK.transform.localScale * 1.07f)
                    .Ease(EaseType.EaseOutSine).Loops(int.MaxValue, LoopType.Yoyo));
        isTween = false;
    }

    public void Close()
    {
        if (isTween)
        {
            return;
        }
        if (GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        isTween = true;
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, 900f, -30.4f))
                    .Ease(EaseType.EaseOutSine).OnComplete(TweenCompClose));
    }

    private void TweenCompClose()
    {
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _game.BlackBg.SetActive(false);
            GlobalVariable.c_gv.bShowPopup = false;
        }
        // The popup state is cleared before any scene change below.
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);
        if (GlobalVariable.c_gv.IsReconnectRequired)
        {
            // Cleared before the scene move, so the next show offers the OK button again unless
            // the flag is set anew.
            GlobalVariable.c_gv.IsReconnectRequired = false;
            GlobalVariable.c_gv.bMoveToMain = true;
            c_scenemanager.instance.MoveToScene("MainScene", 1);
        }
    }
}
