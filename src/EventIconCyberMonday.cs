/*
 * Runs the Cyber Monday sale icon. The icon counts as available while the global event flag is on,
 * CyberMondayEndTime is still ahead and the product is not sold out. The EventTimer coroutine
 * refreshes the global CyberMondayEventLeftTime and both labels for the current country once per
 * second, and it hides the icon when availability ends. A click either opens the Cyber Monday
 * popup right away or, before product data is refreshed, requests the data from the server and
 * opens the popup in the completion handler.
 */
using UnityEngine;
using System.Collections;
using System;
using DorteRia.Global;
using DorteRia.Define;
using DorteRia.Networks;
using static POPUP_DEFINE;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class EventIconCyberMonday : MonoBehaviour {

	public GameObject EventIcon;
	public GameObject EventAnim1;
	public GameObject EventAnim2;
	public GameObject EventTimerIdleText;
	public GameObject EventTimerIdleText_kr;
	public GameObject EventTimerHurryText;
	public GameObject EventTimerHurryText_kr;
	
	
	
	
	private int EventLeftTime;
	private string EventTimerString = String.Empty;
	
	// Use this for initialization
	void Start () {
		ActivateEventIcon();
	}
	
	private void ActivateEventIcon(){
	}
	private bool IsCyberMondayIconAvailable(){
		if(GlobalVariable.c_gv.IsCyberMondayEventEnabled && 
		   (int)(GlobalVariable.c_gv.CyberMondayEndTime - DateTime.UtcNow).TotalSeconds > 0 && !GlobalVariable.c_gv.IsCyberMondayProductSoldOut)
		{
			return true;
		}else{
			return false;
		}
	}
	
	private IEnumerator EventTimer(){
		
		
		while(IsCyberMondayIconAvailable()){
			// The value is clamped at zero and written to the global first, because
			// GetEventTimerString formats that global value rather than the end time.
			GlobalVariable.c_gv.CyberMondayEventLeftTime = (int)(GlobalVariable.c_gv.CyberMondayEndTime - DateTime.UtcNow).TotalSeconds;
			if(GlobalVariable.c_gv.CyberMondayEventLeftTime < 0){
				GlobalVariable.c_gv.CyberMondayEventLeftTime = 0;
			}
			if(GlobalVariable.c_gv.APP_COUNTY == "Kr"){
				EventTimerIdleText_kr.GetComponent<EasyFontTextMesh>().Text = GetEventTimerString();
				EventTimerHurryText_kr.GetComponent<EasyFontTextMesh>().Text = GetEventTimerString();
			}else{
				EventTimerIdleText.GetComponent<tk2dTextMesh>().text = GetEventTimerString();
				EventTimerHurryText.GetComponent<tk2dTextMesh>().text = GetEventTimerString();
			}
			yield return new WaitForSeconds(1.0f);
		}
		if(!IsCyberMondayIconAvailable()){
			EventIcon.SetActive(false);
		}
	}
	private string GetEventTimerString(){
		EventLeftTime = GlobalVariable.c_gv.CyberMondayEventLeftTime >= 0 ? GlobalVariable.c_gv.CyberMondayEventLeftTime : 0;
		TimeSpan t = TimeSpan.FromSeconds(EventLeftTime);
		// Short countdowns show hours:minutes:seconds, so 3725 s gives 01:02:05 with the second
		// animation. From 172800 s (two days) the text switches to a day count with the first
		// animation.
		if(t.Days < 2 ){
			EventTimerString = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalHours, t.Minutes, t.Seconds);
			ShowAnimIcon(2);
		}else{
			EventTimerString = string.Format(GlobalVariable.c_gv.APP_COUNTY == "Kr" ? "{0}일" : "{0} days", 
			                                 t.Days);
			ShowAnimIcon(1);
		}
		return EventTimerString;
	}
	
	/// <summary>
	/// Keeps exactly one of the two animations active, calling SetActive only where the state
	/// differs. Any other AnimType changes nothing.
	/// </summary>
	private void ShowAnimIcon(int AnimType){
		switch(AnimType){
		case 1:
			if(!EventAnim1.activeSelf){
				EventAnim1.SetActive(true);
			}				
			if(EventAnim2.activeSelf){
				EventAnim2.SetActive(false);
			}
			break;
		case 2:
			if(EventAnim1.activeSelf){
				EventAnim1.SetActive(false);
			}				
			if(!EventAnim2.activeSelf){
				EventAnim2.SetActive(true);
			}
			break;
		}
	}
	
	public void EventButtonClicked(){
		// Without refreshed product data this click plays no sound itself; the sound and the popup
		// come from onCompleteGetEventProduct.
		if(GlobalVariable.c_gv.IsCyberMondayProductRefreshed){
			if(GlobalVariable.c_gv.bEff_on){
				AudioController.Play(SoundCommon.ONBUTTONCLICK);
			}
			POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_CYBERMONDAY_SALE);
		}else{
			RequestProductInfo();
		}
	}
	
	private void RequestProductInfo(){
		// The handler is attached before setPost so the reply reaches it. Identification depends
		// on login: the access token when logged in, otherwise unique_id and ccid, plus the guest
		// uid when isFBLogin is set. event_type is 4 for this event.
		c_network.onCompleteGetEventProduct += onCompleteGetEventProduct;
		System.Collections.Generic.Dictionary<string, string> dicParms = new System.Collections.Generic.Dictionary<string, string>();
		if(GlobalVariable.c_gv.bLogin == true){
			dicParms.Add("access_token", c_facebook.s_userAccessToken);
		}else{
			dicParms.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
			dicParms.Add("ccid", GlobalVariable.c_gv.sCid);
			if(GlobalVariable.c_gv.isFBLogin == true)
				dicParms.Add("uid", GlobalVariable.c_gv.sGuest_uid);
		}
		dicParms.Add("device", "android");
		dicParms.Add("userversion", 162.ToString());
		dicParms.Add("event_type", "4");
		c_network.setPost(c_url.GET_EVENT_PRODUCT, dicParms, 75, true);
	}
	
	private void onCompleteGetEventProduct(){
		c_network.onCompleteGetEventProduct -= onCompleteGetEventProduct;
		GlobalVariable.c_gv.IsCyberMondayProductRefreshed = true;
		if(GlobalVariable.c_gv.bEff_on){
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		}
		POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_CYBERMONDAY_SALE);
	}
}
