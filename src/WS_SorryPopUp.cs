/*
 * Shows an apology popup filled from the first entry of SorryInfoObj, using the same slide-in,
 * squash and button-pulse animation as the other lobby popups. Pressing the button posts a reward
 * request and subscribes compleReward to the network's completion event. compleReward unsubscribes
 * itself and slides the panel out, and TweenCompClose hides the blocker only when no other popup
 * is queued. isTween blocks showing, closing and requesting while an animation runs.
 */
using UnityEngine;
using Holoville.HOTween;

/**
 *
 * @brief		사과 팝업 관련
 * @file		WS_SorryPopUp.cs
 * @remarks		
 *
 */ 
public class WS_SorryPopUp : MonoBehaviour {
	
	public GameObject Switch;
	public GameObject Main;
	
	public WSLobby			_WSLobby		= null;
	
	bool	isTween			= false;
	
	public GameObject		tTitle;
	
	public GameObject		tdes1;
	public GameObject		tNum;

	public GameObject		buttonRefresh;

	void initText()
	{
		// Both labels come from index 0 of SorryInfoObj: the description and the reward text.
		tdes1.GetComponent<tk2dTextMesh>().text		= DorteRia.Networks.c_xml.SorryInfoObj[0]["sorry_description"];
		tNum.GetComponent<tk2dTextMesh>().text		= DorteRia.Networks.c_xml.SorryInfoObj[0]["sorry_reward"];
	
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {}

	public void ShowPopup()
	{
		DorteRia.Global.GlobalVariable.c_gv.bShowPopup	= true;
			
		if(isTween == true) return;
		
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);
		
		_WSLobby.BlockAlpha.SetActive(true);
		
		
		initText();
		
		POPUP_DEFINE.POPUP_STATE	= POPUP_DEFINE.POPUP_SORRY;
		
		isTween			= true;
		
		Main.transform.localPosition	= new Vector3( 0f , 900f , -30.4f );
		Switch.SetActive(true);
		
		HOTween.To( Main.transform , 0.05f , new TweenParms().Prop("localScale" , new Vector3(1.05f, 0.95f , 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f) );
		HOTween.To( Main.transform , 0.05f , new TweenParms().Prop("localScale" , new Vector3(1f, 1f , 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f) );
		HOTween.To (Main.transform, 0.5f, new TweenParms().Prop ("localPosition", new Vector3(0,0,-30.4f)).Ease (EaseType.EaseOutBack).OnComplete (TweenComp));

	}


	public void TweenComp(){
		// Rewind before Kill returns the button to its base scale, so each open pulses between the
		// base and 1.07 times it.
		HOTween.Rewind(buttonRefresh.transform);
		HOTween.Kill(buttonRefresh.transform);
		HOTween.To( buttonRefresh.transform, 0.7f, new TweenParms().Prop("localScale", buttonRefresh.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo) );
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
		Switch.SetActive(false);

	}


	public void OKButton()
	{
		// A press during a slide sends no request.
		if(isTween == true) return;

		System.Collections.Generic.Dictionary<string,string> postbody = new System.Collections.Generic.Dictionary<string, string>();
		
		postbody.Add("access_token" , DorteRia.Networks.c_facebook.s_userAccessToken );	// 사용자 토큰
				
		postbody.Add("device" , "android" );	// OS 구분 ( 아이폰 ios , 아이패드 ipad , 안드로이드 android )
		postbody.Add("userversion" , 162.ToString() );	// 클라이언트 버전
		
		DorteRia.Networks.c_network.setPost( DorteRia.Define.c_url.SORRY_REWARD , postbody , 60 , false );
		
		// The handler is attached after the request is sent and removed again inside compleReward,
		// so one completion closes the popup once.
		DorteRia.Networks.c_network.onCompleteSorryReward 		+= this.compleReward;
	}

	private void compleReward()
	{
		// Unsubscribing first means a later firing of the same event does not run this again for
		// this request.
		DorteRia.Networks.c_network.onCompleteSorryReward 		-= this.compleReward;
		
		if(isTween == true) return;
			
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
			
		isTween			= true;
		
	
		// These are the same steps as Close: the fade-out sound, setting isTween, and a 0.3 s
		// EaseInBack slide back to y=900 ending in TweenCompClose.
		HOTween.To (Main.transform, 0.3f, new TweenParms().Prop ("localPosition", new Vector3(0,900,-30.4f)).Ease (EaseType.EaseInBack).OnComplete (TweenCompClose));
	}
}
