/*
 * Runs the lobby review-request popup with the same drop-in and slide-out tweens and isTween guard
 * as the options popup. Agreeing closes the popup, records the choice through c_data.setReviewPoup
 * and opens the store page. Declining closes it and adds POPUP_HELPSHIFT to POPUP_MANAGER.
 */
using UnityEngine;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_ReviewPopUp : MonoBehaviour {

    public GameObject Switch;
    public GameObject Main; 
    public WSLobby _WSLobby;

    private bool isTween;

    public GameObject tTitle;
    public GameObject tdes1;
    public GameObject tPass;
    public GameObject tno;

    public GameObject tTitle_kr;
    public GameObject tdes1_kr;
    public GameObject tdes2_kr;
    public GameObject tPass_kr;
    public GameObject tno_kr;

	void Start () {
	
	}
	
	void Update () {
	
	}

    /// <summary>
    /// Only the Korean set has a second description object, tdes2_kr. All five _kr objects show
    /// when APP_COUNTY is "Kr", and the four default ones show otherwise.
    /// </summary>
    void initText()
    {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            tTitle.SetActive(false);
            tdes1.SetActive(false);
            tPass.SetActive(false);
            tno.SetActive(false);

            tTitle_kr.SetActive(true);
            tdes1_kr.SetActive(true);
            tdes2_kr.SetActive(true);
            tPass_kr.SetActive(true);
            tno_kr.SetActive(true);
        }
        else
        {
            tTitle.SetActive(true);
            tdes1.SetActive(true);
            tPass.SetActive(true);
            tno.SetActive(true);

            tTitle_kr.SetActive(false);
            tdes1_kr.SetActive(false);
            tdes2_kr.SetActive(false);
            tPass_kr.SetActive(false);
            tno_kr.SetActive(false);
        }
    }

    public void ShowPopup()
    {
        // This is set before the isTween check, so it becomes true even when the call returns
        // early.
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;
        if (isTween == true)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        
        _WSLobby.BlockAlpha.SetActive(true);

        initText();

        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_REVIEW;

        isTween = true;
        this.Main.transform.localPosition = new Vector3(0, 900, -30.4f);
        Switch.SetActive(true);
        // The scale squashes at 0.3 s and is restored at 0.4 s inside the 0.5 s drop; TweenComp
        // clears isTween when the drop finishes.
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
    }
    public void TweenCompClose()
    {
        // While the id queued by CloseNo is still in POPUP_MANAGER the count is non-zero, so
        // BlockAlpha stays on for that popup.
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
    /// The store page opens at once, without waiting for the 0.3 s close tween. If a slide is
    /// already running, Close returns early, but setReviewPoup and the page still run.
    /// </summary>
    public void clickReview()
    {
        Close();

        DorteRia.Data.c_data.setReviewPoup();
       
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.dorteria.watersplash");
    }

    public void CloseNo()
    {
        Close();
        // This id is added after Close starts its 0.3 s slide, so it is already in POPUP_MANAGER
        // when TweenCompClose checks the count. That keeps BlockAlpha and bShowPopup set.
        POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_HELPSHIFT);
    }
}
