/*
 * Slides an "all missions cleared" panel in from the left and back out again, showing either the
 * Korean or the default text set. ShowPopup and Close each start a 0.3 s slide and set isTween,
 * which makes overlapping calls return early until the slide's completion callback clears it. Once
 * the close slide finishes, the panel is hidden, the meta bingo game is switched off and the
 * owning bingo popup is told to close its popups.
 */
using UnityEngine;
using DorteRia;
using DorteRia.Global;
using DorteRia.Metas;
using DorteRia.Tool;
using Holoville.HOTween;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_MetaBingoGameAllClearPopUp : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;

    public GameObject BlackPanel;

    public GameObject AllMissionClearText;
    public GameObject AllMissionClearText_kr;
    public GameObject ThanksText;
    public GameObject ThanksText_kr;
    public GameObject ThanksDetailText;
    public GameObject ThanksDetailText_kr;
    public GameObject OkText;
    public GameObject OkText_kr;

    public WS_MetaBingoGamePopUp MetaBingoGamePopUp;

    /// <summary>
    /// True only from the end of the show slide to the end of the close slide; it stays false while
    /// either slide is still running.
    /// </summary>
    public bool isOpened = false;

    private bool isTween = false;

    private void InitText()
    {
        // Only "Kr" shows the _kr objects; every other country code gets the default objects, so
        // exactly one of each pair is active.
        if(GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            AllMissionClearText.SetActive(false);
            ThanksText.SetActive(false);
            ThanksDetailText.SetActive(false);
            OkText.SetActive(false);

            AllMissionClearText_kr.SetActive(true);
            ThanksText_kr.SetActive(true);
            ThanksDetailText_kr.SetActive(true);
            OkText_kr.SetActive(true);
        }
        else
        {
            AllMissionClearText.SetActive(true);
            ThanksText.SetActive(true);
            ThanksDetailText.SetActive(true);
            OkText.SetActive(true);

            AllMissionClearText_kr.SetActive(false);
            ThanksText_kr.SetActive(false);
            ThanksDetailText_kr.SetActive(false);
            OkText_kr.SetActive(false);
        }
        
    }

    public void ShowPopup()
    {
        if (isTween)
        {
            return;
        }
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }
        InitText();

        isTween = true;
        // Starts off screen at x = -755; EaseOutBack overshoots slightly before settling at the
        // origin.
        Main.transform.localPosition = new Vector3(-755f, 0, 0);
        BlackPanel.SetActive(true);
        Switch.SetActive(true);
        
        HOTween.To(Main.transform, 0.3f, 
            new TweenParms().Prop("localPosition", new Vector3(0, 0, 0)).Ease(EaseType.EaseOutBack).OnComplete(ShowTweenComplete));
    }

    private void ShowTweenComplete()
    {
        isTween = false;
        isOpened = true;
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

        HOTween.To(Main.transform, 0.3f, 
            new TweenParms().Prop("localPosition", new Vector3(-755f, 0, 0)).Ease(EaseType.EaseInBack).OnComplete(CloseTweenComplete));
    }

    /// <summary>
    /// Runs only once the slide-out ends, so the panel stays visible while it moves.
    /// </summary>
    private void CloseTweenComplete()
    {
        BlackPanel.SetActive(false);
        Switch.SetActive(false);

        isTween = false;
        isOpened = false;
        
        MetaGameManager.instance.IsMetaBingoGameEnabled = false;
        MetaBingoGamePopUp.ClosePopUps();
    }

    public void OKButtonClicked()
    {
        // Goes through Close, so a click during a slide is ignored.
        Close();
    }

}
