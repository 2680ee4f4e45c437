/*
 * Shows a holiday sale icon while the sale is enabled, has time left and its product has not been
 * bought. Start checks this once. If the sale is available, it turns on the Kr or non-Kr countdown
 * labels and starts a coroutine that writes the remaining seconds into the global
 * HolidaySaleEventLeftTime and refreshes both labels once per second; otherwise it hides the icon.
 * The coroutine hides the icon when the sale ends. Clicks open the holiday sale popup only after
 * the lobby sequence has finished.
 */
using UnityEngine;
using System.Collections;
using System;
using DorteRia.Global;
using static POPUP_DEFINE;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class EventIconChristmas : MonoBehaviour {

	public GameObject EventIcon;
	public GameObject EventAnim1;
	public GameObject EventAnim2;
	public GameObject EventTimerIdleText;
	public GameObject EventTimerIdleText_kr;
	public GameObject EventTimerHurryText;
	public GameObject EventTimerHurryText_kr;
	
	
	
	
	private int EventLeftTime;
	
	private bool PositionChanged = false;
	
	void Start () {
		ActivateEventIcon();
	}
	
	private void ActivateEventIcon(){
		if(IsSaleEventIconAvailable()){
			// Only the label pair for the current country is active. The coroutine writes to that
			// same pair, through EasyFontTextMesh for Kr and tk2dTextMesh otherwise.
			if(GlobalVariable.c_gv.APP_COUNTY == "Kr"){
				EventTimerIdleText.SetActive(false);				
				EventTimerIdleText_kr.SetActive(true);				
				EventTimerHurryText.SetActive(false);
				EventTimerHurryText_kr.SetActive(true);
			}else{
				EventTimerIdleText.SetActive(true);				
				EventTimerIdleText_kr.SetActive(false);				
				EventTimerHurryText.SetActive(true);
				EventTimerHurryText_kr.SetActive(false);
			}
			StartCoroutine(EventTimer());
		}else{
			EventIcon.SetActive(false);
		}	
		
	}
	
	private bool IsSaleEventIconAvailable(){
		if(GlobalVariable.c_gv.IsHolidaySaleEventEnabled && 
		   (int)(GlobalVariable.c_gv.HolidaySaleEndTime - DateTime.UtcNow).TotalSeconds > 0 && !GlobalVariable.c_gv.IsHolidaySaleProductPurchased)
		{
			return true;
		}else{
			return false;
		}
	}
	
	private IEnumerator EventTimer(){
		
		
		while(IsSaleEventIconAvailable()){
			// Moves the icon to a fixed local position once, on the first tick where the meta
			// bingo game is off. PositionChanged stops the move from repeating every second.
			if(MetaGameManager.instance.IsMetaBingoGameEnabled == false && PositionChanged == false){
				transform.localPosition = new Vector3(-263.0f, 228.0f, -1.0f);
				PositionChanged = true;
			}
			GlobalVariable.c_gv.HolidaySaleEventLeftTime = (int)(GlobalVariable.c_gv.HolidaySaleEndTime - DateTime.UtcNow).TotalSeconds;
			if(GlobalVariable.c_gv.HolidaySaleEventLeftTime < 0){
				GlobalVariable.c_gv.HolidaySaleEventLeftTime = 0;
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
		if(!IsSaleEventIconAvailable()){
			EventIcon.SetActive(false);
		}
	}
	private string GetEventTimerString(){
		// A negative left time is read as zero. Under two days the text shows total hours, so
		// 90061 s gives 25:01:01 with the second animation; two days or more shows whole days with
		// the first.
		EventLeftTime = GlobalVariable.c_gv.HolidaySaleEventLeftTime >= 0 ? GlobalVariable.c_gv.HolidaySaleEventLeftTime : 0;
		TimeSpan t = TimeSpan.FromSeconds(EventLeftTime);
		string EventTimerString = string.Empty;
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
		// Clicks before the lobby sequence finishes are ignored, with no sound and no popup.
		if(!WSLobby.instance.IsLobbySequenceFinished){
			return;
		}
		if(GlobalVariable.c_gv.bEff_on){
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		}
		POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_HOLIDAY_SALE_EVENT);
	}
}
