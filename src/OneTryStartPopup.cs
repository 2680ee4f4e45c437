/*
 * Popup shown before a one-try level starts, showing the selected level number. ShowPopUp puts the
 * game into the popup state, dims the background, picks the Korean or default text set and slides
 * the panel in from y 1100. ClosePopUp slides it back, and TweenCompClose clears the popup flags,
 * hides Switch and then runs ContinueGameStartProcess if one was set. The caller supplies that
 * callback so the level start can go on after the player closes the popup. isTween makes show and
 * close ignore calls while a slide is running.
 */
using DorteRia.Networks;
using Holoville.HOTween;
using System;
using UnityEngine;

public class OneTryStartPopup : MonoBehaviour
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
    /// <summary>
    /// Assigned by the caller; it runs once, on the next completed close, and is then cleared.
    /// </summary>
    public Action ContinueGameStartProcess;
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

        GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_ONETRY_START;
        _game.BlackBg.SetActive(true);
        InitText();

        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;

        isTween = true;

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
        // The background stays dimmed while other popups are queued, but the shown flag below is
        // cleared either way.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _game.BlackBg.SetActive(false);
        }
        POPUP_DEFINE.POPUP_STATE = 0;
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;

        isTween = false;
        Switch.SetActive(false);
        // Called last, after the popup state is reset and Switch is hidden.
        ProcessPendingEvent();
    }

    private void ProcessPendingEvent()
    {
        // Cleared right after it runs, so a later close does not start the game again.
        if(ContinueGameStartProcess != null)
        {
            ContinueGameStartProcess();
            ContinueGameStartProcess = null;
        }
    }
}
