/*
 * Offers a starter pack: the panel slides in with the shared squash animation and the buy button
 * pulses. buyStarterPack starts an in-app purchase through the UnibillManager on the
 * UnibillInappManager object. When the store calls PurchaseEvent, the receipt's JSON payload is
 * unpacked into its signed data and signature, which are posted to the server on an endpoint
 * chosen by the login state. Close and TweenCompClose slide the panel away and clear the popup
 * state as the other lobby popups do.
 */
using UnityEngine;
using Holoville.HOTween;

/**
 *
 * @brief		스타터팩 팝업 관련
 * @file		WS_StarterPackPopUp.cs
 * @remarks		
 *
 */ 
public class WS_StarterPackPopUp : MonoBehaviour {
	
	public GameObject Switch;
	public GameObject Main;
	
	public WSLobby			_WSLobby		= null;

	public GameObject buttonBuy;

	bool	isTween			= false;

	public void ShowPopup()
	{
		DorteRia.Global.GlobalVariable.c_gv.bShowPopup	= true;
		
		if(isTween == true) return;
		
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);
		
		_WSLobby.BlockAlpha.SetActive(true);
		
		POPUP_DEFINE.POPUP_STATE	= POPUP_DEFINE.POPUP_STARTERPACK;
		
		isTween			= true;
		
		Main.transform.localPosition	= new Vector3( 0f , 900f , -30.4f );
		Switch.SetActive(true);
		
		HOTween.To( Main.transform , 0.05f , new TweenParms().Prop("localScale" , new Vector3(1.05f, 0.95f , 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f) );
		HOTween.To( Main.transform , 0.05f , new TweenParms().Prop("localScale" , new Vector3(1f, 1f , 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f) );
		HOTween.To (Main.transform, 0.5f, new TweenParms().Prop ("localPosition", new Vector3(0,0,-30.4f)).Ease (EaseType.EaseOutBack).OnComplete (TweenComp));
	}


	public void TweenComp(){
		
		// Rewinding restores the base scale before the old pulse is killed, so repeated opens do
		// not compound the 1.07 factor.
		HOTween.Rewind(buttonBuy.transform);
		HOTween.Kill(buttonBuy.transform);
		HOTween.To( buttonBuy.transform, 0.7f, new TweenParms().Prop("localScale", buttonBuy.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo) );
		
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


	void PurchaseEvent(UnityEngine.Purchasing.PurchaseEventArgs e)
	{

		System.Collections.Generic.Dictionary<string, string> postbody = new System.Collections.Generic.Dictionary<string, string>();
		// The flag is set before the receipt is parsed or any request is sent.
		DorteRia.Global.GlobalVariable.c_gv.isBuyStarterPack = true;
		
		
		// The receipt is a JSON object whose Payload field is itself a JSON string, so it is
		// parsed twice. A missing key or a non-string value makes the lookup or cast throw, and
		// nothing is posted.
		System.Collections.Generic.Dictionary<string,object> outerJson = (System.Collections.Generic.Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(e.purchasedProduct.receipt);
			
		System.Collections.Generic.Dictionary<string,object> dataDic = (System.Collections.Generic.Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize((string)outerJson["Payload"]);
		
		string json													= (string)dataDic["json"];//구매완료바디
		string signature 											= (string)dataDic["signature"];//구매완료바디
		
		
		
		// The purchase's json and signature from the payload are sent unchanged as signed_data and
		// signature.
		postbody.Add("signature" , signature );					// 서명
		postbody.Add("signed_data" , json );					// 상품의 내용
		
		postbody.Add("userversion" , 162.ToString() );	// 클라이언트 버전
		postbody.Add("device" , "android" );	// OS 구분 ( 아이폰 ios , 아이패드 ipad , 안드로이드 android )

		
		postbody.Add("buy_type" , "starterpack" );

		
		// A logged-in user is identified by the access token. Otherwise unique_id and ccid are
		// sent: with isFBLogin the guest uid is added and BUY_JEWEL is used, and without it the
		// request goes to BUY_JEWEL_NF.
		if(DorteRia.Global.GlobalVariable.c_gv.bLogin == true) {
			postbody.Add("access_token" , DorteRia.Networks.c_facebook.s_userAccessToken );
			DorteRia.Networks.c_network.setPost( DorteRia.Define.c_url.BUY_JEWEL , postbody , 12 , false );
		}
		else
		{
			postbody.Add("unique_id" , DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
			postbody.Add("ccid" , DorteRia.Global.GlobalVariable.c_gv.sCid );
			if(DorteRia.Global.GlobalVariable.c_gv.isFBLogin == true)
			{
				postbody.Add("uid" , DorteRia.Global.GlobalVariable.c_gv.sGuest_uid );
				DorteRia.Networks.c_network.setPost( DorteRia.Define.c_url.BUY_JEWEL , postbody , 12 , false );
			}
			else
			{
				DorteRia.Networks.c_network.setPost( DorteRia.Define.c_url.BUY_JEWEL_NF , postbody , 38 , false );
			}
		}
	
	}	


	/// <summary>
	/// A press is dropped while isNetworking is set. Otherwise the purchase manager is asked for
	/// the ws_starterpack product, with PurchaseEvent as the result callback.
	/// </summary>
	public void buyStarterPack()
	{	
		// 버튼을 체크하도록한다.
		if(DorteRia.Global.GlobalVariable.c_gv.isNetworking == true) return;
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONBUTTONCLICK);

		// GameObject.Find looks the manager up by name on every press, so an object named
		// UnibillInappManager holding a UnibillManager must be in the scene.
		GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem("ws_starterpack", PurchaseEvent);		

	}

	
}
