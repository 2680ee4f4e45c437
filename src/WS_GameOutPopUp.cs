/*
 * Drives a quit-game confirmation popup. ShowPopup picks Korean or general text and slides the
 * panel down from y 900 with a brief squash, then marks the popup as shown in shared global state.
 * Close and CloseAndOpen slide it back up, and their tween callbacks clear that state and hide the
 * root. OutButton either reroutes to the main title's wait popup or quits the application.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;


public class WS_GameOutPopUp : MonoBehaviour {

	public GameObject Switch;
	public GameObject Main;
	public GameObject BlackBg;

	//general
	public GameObject tTitle;
	public GameObject tdes1;
	public GameObject tcancel;
	public GameObject tquit;

    // kr
    public GameObject tTitle_kr;
    public GameObject tdes1_kr;
    public GameObject tcancel_kr;
    public GameObject tquit_kr;

    public GameObject buttonCancel;

	public MainTitle MainTitle;

	/// <summary>
	/// True from the start of an open or close slide until its OnComplete callback. ShowPopup,
	/// Close and CloseAndOpen return early while it is set.
	/// </summary>
	bool isTween = false;



	public void ShowPopup()
	{
		// Set before the isTween check, so a repeated call during a slide still marks the popup as
		// shown.
		GlobalVariable.c_gv.bShowPopup = true;

		if ( isTween)
			return;

        if (GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        initText();

        BlackBg.SetActive(true);
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_GAMEOUT;
		isTween = true;

		// Starts 900 units above the rest position, the same offset Close and CloseAndOpen slide
		// back to.
		Main.transform.localPosition = new Vector3( 0f, 900f, -30.4f);

		Switch.SetActive(true);


		// The squash at 0.3s and the restore at 0.4s run while the 0.5s slide is still moving,
		// which gives a bounce near its end.
		HOTween.To( Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3( 1.05f,0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		HOTween.To( Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3( 1f,1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));

		HOTween.To( Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3( 0f,0f, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
	}
	public void TweenComp()
	{
		// Yoyo loop with int.MaxValue loops pulses the cancel button for as long as the popup is
		// up. The previous pulse is rewound to its starting scale and killed first, so every open
		// pulses to the same 1.07 target.
		HOTween.Rewind(buttonCancel.transform);
		HOTween.Kill(buttonCancel.transform);
		HOTween.To( buttonCancel.transform, 0.7f, new TweenParms().Prop("localScale", buttonCancel.transform.localScale*1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));

		isTween = false;
	}

	public void Close()
	{
		if ( isTween)
			return;

		if( GlobalVariable.c_gv.bEff_on)
			AudioController.Play( SoundCommon.ONPOPUPFADEOUT);
		
		isTween = true;

		HOTween.To( Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3( 0f,900f, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
	}

	//창닫기 


	public void TweenCompClose()
	{
		BlackBg.SetActive(false);
		
		GlobalVariable.c_gv.bShowPopup = false;
		POPUP_DEFINE.POPUP_STATE = 0;
		
		isTween = false;

		Switch.SetActive(false);
	}	

	public void OutButton()
	{
        int reward = AdRewardManager.instance.IsAdRewardAvailable(9, -1);

        // A result of -1 quits the application; any other value closes this popup and opens the
        // wait popup instead.
        if (reward != -1)
        {
            CloseAndOpen();
        }
        else
        {
            Debug.Log("==========> Application Quit");

            Application.Quit();
        }    
	}

	//창닫기 ... 후 메인팝업 오픈
	public void CloseAndOpen()
	{
		if ( isTween)
			return;

		if( GlobalVariable.c_gv.bEff_on)
			AudioController.Play( SoundCommon.ONPOPUPFADEOUT);

		isTween = true;

		HOTween.To( Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3( 0f,900f, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompCloseAndOpen));

	}
	//창닫기 ... 후 메인팝업 오픈
	public void TweenCompCloseAndOpen()
	{
		// Unlike TweenCompClose, this leaves BlackBg active, so the backdrop stays up for the
		// popup MainTitle opens next.
		GlobalVariable.c_gv.bShowPopup = false;
		POPUP_DEFINE.POPUP_STATE = 0;
		
		isTween = false;

		Switch.SetActive(false);
		MainTitle.OpenWaitDontLeavePopUp();
	}

    void initText()
    {
        // Only one of the two text sets ends up active. "Kr" uses EasyFontTextMesh objects and any
        // other value uses tk2dTextMesh, and both are filled from the same gameTextObj entries.
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            tTitle.SetActive(false);
            tdes1.SetActive(false);
            tcancel.SetActive(false);
            tquit.SetActive(false);

            tTitle_kr.SetActive(true);
            tdes1_kr.SetActive(true);
            tcancel_kr.SetActive(true);
            tquit_kr.SetActive(true);

            tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[279]["text"];
            tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[280]["text"];

            tcancel_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[32]["text"];
            tquit_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[33]["text"];

        }
        else
        {
            tTitle.SetActive(true);
            tdes1.SetActive(true);
            tcancel.SetActive(true);
            tquit.SetActive(true);

            tTitle_kr.SetActive(false);
            tdes1_kr.SetActive(false);
            tcancel_kr.SetActive(false);
            tquit_kr.SetActive(false);

            tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[279]["text"];
            tdes1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[280]["text"];

            tcancel.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[32]["text"];
            tquit.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[33]["text"];

        }
        
    }
}
