/*
 * Shows a popup with a title, description and two choices, and shows either the _kr or the default
 * text objects. It uses the same slide-in, slide-out flow as the other popups: ShowPopup animates
 * the panel down from y 900, Close sends it back up, and the completion callbacks clear isTween.
 * When no other popups are queued, they also clear the shared overlay.
 */
using UnityEngine;

using Holoville.HOTween;
using DorteRia.Networks;

using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_IOSPushPopUp : MonoBehaviour {

	public GameObject Switch;
	public GameObject Main;
	public WSLobby _WSLobby;

	private bool isTween = false;
    public GameObject tTitle;
    public GameObject tdes1;
    public GameObject tdes2;
    public GameObject tPass;
    public GameObject tno;

    //kr text
    public GameObject tTitle_kr;
    public GameObject tdes1_kr;
    public GameObject tdes2_kr;
    public GameObject tPass_kr;
    public GameObject tno_kr;


    /// <summary>
    /// Switches between the _kr objects and the default ones, based on whether APP_COUNTY is "Kr".
    /// </summary>
    void initText(){
        if(GlobalVariable.c_gv.APP_COUNTY == "Kr"){

            tTitle.SetActive(false);
            tdes1.SetActive(false);
            tPass.SetActive(false);
            tno.SetActive(false);

            tTitle_kr.SetActive(true);
            tdes1_kr.SetActive(true);
            tdes2_kr.SetActive(true);
            tPass_kr.SetActive(true);
            tno_kr.SetActive(true);

        }else{
            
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

    /// <summary>
    /// Sets bShowPopup even when an animation is running and the call returns early.
    /// </summary>
    public void ShowPopup()
	{
        GlobalVariable.c_gv.bShowPopup = true;

        if (isTween == true)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on == true)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }

		_WSLobby.BlockAlpha.SetActive(true);

        initText();

        isTween = true;
        Main.transform.localPosition = new Vector3(0, 900, -30.4f);
        Switch.SetActive(true);

        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
	}

    /// <summary>
    /// Ends the open animation so Close can run.
    /// </summary>
    public void TweenComp()
    {
        isTween = false;
    }

    public void Close()
    {
        if (isTween == true)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on == true)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }

        isTween = true;
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    /// <summary>
    /// The overlay and bShowPopup are cleared only when POPUP_MANAGER holds no queued popups;
    /// POPUP_STATE is reset every time.
    /// </summary>
    public void TweenCompClose()
    {
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _WSLobby.BlockAlpha.SetActive(false);
            GlobalVariable.c_gv.bShowPopup = false;
        }

        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);
    }

    public void clickOK()
    {
    }
    public void clickNo()
    {
    }

    // Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
