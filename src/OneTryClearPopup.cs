/*
 * Popup that reports a one-try clear and shows the selected level number. ShowPopUp puts the game
 * into the popup state, dims the background, picks the Korean or default text set and slides the
 * panel in from y 1100 with the usual squash and settle. ClosePopUp slides it back; TweenCompClose
 * clears the popup flags, hides Switch and then has the network layer process any pending game-end
 * event. isTween makes show and close ignore calls while a slide is running.
 */
using DorteRia.Networks;
using Holoville.HOTween;
using UnityEngine;

public class OneTryClearPopup : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;
    public Game _game;
    public GameObject Title;
    public GameObject Subtitle;
    public GameObject DescriptionText;
    public GameObject OKButtonText;
    public GameObject Title_kr;
    public GameObject Subtitle_kr;
    public GameObject DescriptionText_kr;
    public GameObject OKButtonText_kr;
    public GameObject CurrentLevelText;
    private bool isTween;

    void InitText()
    {
        if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            Title.SetActive(false);
            Subtitle.SetActive(false);
            DescriptionText.SetActive(false);
            OKButtonText.SetActive(false);
            Title_kr.SetActive(true);
            Subtitle_kr.SetActive(true);
            DescriptionText_kr.SetActive(true);
            OKButtonText_kr.SetActive(true);
        }
        else
        {
            Title.SetActive(true);
            Subtitle.SetActive(true);
            DescriptionText.SetActive(true);
            OKButtonText.SetActive(true);
            Title_kr.SetActive(false);
            Subtitle_kr.SetActive(false);
            DescriptionText_kr.SetActive(false);
            OKButtonText_kr.SetActive(false);
        }

        // Appending an empty string turns the level number into text.
        CurrentLevelText.transform.GetComponent<EasyFontTextMesh>().Text = GAME_DEFINE.SELECT_LEVEL + "";
    }

    public void ShowPopUp()
    {
        if (isTween)
        {
            return;
        }

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        // Marks the in-game state as showing a popup before anything is drawn.
        GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_ONETRY_CLEAR;
        _game.BlackBg.SetActive(true);
        InitText();

        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;

        isTween = true;

        // Starts above the screen at 1100, higher than the 900 used by the popups that start from
        // 900.
        Main.transform.localPosition = new Vector3(0, 1100, 0);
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
                    .Prop("localPosition", new Vector3(0f, 1100, 0f))
                    .Ease(EaseType.EaseOutSine).OnComplete(TweenCompClose));
    }

    public void TweenCompClose()
    {
        POPUP_DEFINE.POPUP_STATE = 0;
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;

        isTween = false;
        Switch.SetActive(false);
        // Runs only after the slide-out ends and the popup state is cleared, so the pending event
        // is handled with no popup marked active.
        ProcessPendingEvent();

    }

    private void ProcessPendingEvent()
    {
        c_network.ProcessPendingCompleteGameEndEvent();
    }
}
