/*
 * Shows a stage-continue notice, picking Korean or default text objects by APP_COUNTY. It then
 * runs the shared slide-in from y=900 with a squash and a looping pulse on the OK button. Close
 * slides the panel back up, and TweenCompClose resets POPUP_STATE, hiding the blocker only when
 * POPUP_MANAGER is empty. isTween makes ShowPopup and Close ignore calls while a slide runs.
 */
using UnityEngine;
using Holoville.HOTween;

/**
 *
 * @brief		스테이지 이어짐 팝업 관련
 * @file		WS_StageContinuePopUp.cs
 * @remarks		
 *
 */ 
public class WS_StageContinuePopUp : MonoBehaviour {
	
	public GameObject Switch;
	public GameObject Main;
	
	public WSLobby			_WSLobby		= null;
	
	bool	isTween			= false;
	
	public GameObject		tTitle;
	public GameObject		tdes1;
	
	public GameObject		tTitle_kr;
	public GameObject		tdes1_kr;
	
	public GameObject		buttonOkay;

	void initText()
	{
		// Only the exact string "Kr" picks the Korean set, which uses EasyFontTextMesh, and any
		// other value uses tk2dTextMesh. Both sets show entries 281 and 282 of gameTextObj, and
		// the unused set is deactivated so only one title and description render.
		if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
		{
			tTitle.SetActive(false);
			tdes1.SetActive(false);
			
			tTitle_kr.SetActive(true);
			tdes1_kr.SetActive(true);
			
			tTitle_kr.GetComponent<EasyFontTextMesh>().Text	= s_XMLData.gameTextObj[ 281 ]["text"];
			tdes1_kr.GetComponent<EasyFontTextMesh>().Text		= s_XMLData.gameTextObj[ 282 ]["text"];

		}
		else
		{
			tTitle.SetActive(true);
			tdes1.SetActive(true);
			
			tTitle_kr.SetActive(false);
			tdes1_kr.SetActive(false);
			
			tTitle.GetComponent<tk2dTextMesh>().text		= s_XMLData.gameTextObj[ 281 ]["text"];
			tdes1.GetComponent<tk2dTextMesh>().text		= s_XMLData.gameTextObj[ 282 ]["text"];
			
		}
	}

	public void ShowPopup()
	{
		
		DorteRia.Global.GlobalVariable.c_gv.bShowPopup	= true;
			
		if(isTween == true) return;
		
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);
			
		initText();
		
		_WSLobby.BlockAlpha.SetActive(true);
		
		POPUP_DEFINE.POPUP_STATE	= POPUP_DEFINE.POPUP_STAGECONTINUE;
		
		isTween			= true;
		
		Main.transform.localPosition	= new Vector3( 0f , 900f , -30.4f );
		Switch.SetActive(true);
		
		// The squash to (1.05, 0.95) and back runs at 0.3 s and 0.4 s, inside the 0.5 s slide down
		// to y=0.
		HOTween.To( Main.transform , 0.05f , new TweenParms().Prop("localScale" , new Vector3(1.05f, 0.95f , 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f) );
		HOTween.To( Main.transform , 0.05f , new TweenParms().Prop("localScale" , new Vector3(1f, 1f , 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f) );
		HOTween.To (Main.transform, 0.5f, new TweenParms().Prop ("localPosition", new Vector3(0,0,-30.4f)).Ease (EaseType.EaseOutBack).OnComplete (TweenComp));
	}

	public void TweenComp(){

		// Rewind before Kill returns the button to its base scale, so each open pulses between the
		// base and 1.07 times it.
		HOTween.Rewind(buttonOkay.transform);
		HOTween.Kill(buttonOkay.transform);
		HOTween.To( buttonOkay.transform, 0.7f, new TweenParms().Prop("localScale", buttonOkay.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo) );

		isTween 		= false;
	}

	
	public void Close(){

		if(isTween == true) return;
			
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
			
		isTween			= true;
		
	
		HOTween.To (Main.transform, 0.3f, new TweenParms().Prop ("localPosition", new Vector3(0,900,-30.4f)).Ease (EaseType.EaseInBack).OnComplete (TweenCompClose));
		

	}

	public void TweenCompClose(){
		
		// Another queued popup keeps the blocker and bShowPopup on.
		if( POPUP_DEFINE.POPUP_MANAGER.Count == 0 )
		{
			_WSLobby.BlockAlpha.SetActive(false);
			DorteRia.Global.GlobalVariable.c_gv.bShowPopup	= false;
		}
		
		POPUP_DEFINE.POPUP_STATE		= 0;
		
		isTween 			= false;
		// The panel is hidden only after the slide-out has finished.
		Switch.SetActive(false);

	}
	
}
