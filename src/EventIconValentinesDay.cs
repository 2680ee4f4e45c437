/*
 * Drives a sale event icon from the holiday sale globals. On Start it hides the icon, or activates
 * the Kr or default label pair and starts a once-a-second coroutine. Each tick stores the clamped
 * remaining seconds in HolidaySaleEventLeftTime and writes the label, which also switches between
 * EventAnim1 and EventAnim2. The icon moves once to a fixed position while meta bingo is off, and
 * is hidden once the sale is no longer available.
 */
using UnityEngine;
using System.Collections;

public class EventIconValentinesDay : MonoBehaviour {
	public GameObject EventIcon;
	
	public GameObject EventAnim1;
	public GameObject EventAnim2;
	
	public GameObject EventTimerIdleText;
	public GameObject EventTimerIdleText_kr;
	
	public GameObject EventTimerHurryText;
	public GameObject EventTimerHurryText_kr;
	
	int EventLeftTime;
	/// <summary>
	/// Keeps the position change to a single time per instance.
	/// </summary>
	bool PositionChanged = false;
	
	void Start () {
		ActivateEventIcon();
	}
	
	void ActivateEventIcon() {
		
		if(IsSaleEventIconAvailable()) {
			
			if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr") {
				EventTimerIdleText.SetActive(false);
				EventTimerIdleText_kr.SetActive(true);

				EventTimerHurryText.SetActive(false);
				EventTimerHurryText_kr.SetActive(true);
			} else {
				EventTimerIdleText.SetActive(true);
				EventTimerIdleText_kr.SetActive(false);

				EventTimerHurryText.SetActive(true);
				EventTimerHurryText_kr.SetActive(false);
			}
			
			StartCoroutine(EventTimer());
		} else {
			EventIcon.SetActive(false);
		}
	}
	
	#region Functions
	/// <summary>
	/// Needs the holiday sale enabled, more than zero whole seconds before HolidaySaleEndTime, and
	/// the product unpurchased. Login mode is not checked here.
	/// </summary>
	bool IsSaleEventIconAvailable() {
		
		bool result;
		int LeftTime = (int)(DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEndTime - System.DateTime.UtcNow).TotalSeconds;
		
		if(DorteRia.Global.GlobalVariable.c_gv.IsHolidaySaleEventEnabled && LeftTime > 0 
			&& !DorteRia.Global.GlobalVariable.c_gv.IsHolidaySaleProductPurchased) {
			result = true;
		} else {
			result = false;
		}
		
		return result;
	}
	#endregion
	
	
	
	#region Coroutine
	IEnumerator EventTimer() {
		
		while(IsSaleEventIconAvailable()) {
			// The target position here does not depend on login state.
			if(!MetaGameManager.instance.IsMetaBingoGameEnabled && !PositionChanged) {
				transform.localPosition = new Vector3(-263.0f, 228.0f, -1.0f);
				PositionChanged = true;
			}
			
			DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEventLeftTime = (int)(DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEndTime - System.DateTime.UtcNow).TotalSeconds;
			
			// Clamp so an end time already past shows zero, not a negative count.
			if(DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEventLeftTime < 0) {
				DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEventLeftTime = 0;
			}
			
			if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr") {
				EventTimerIdleText_kr.GetComponent<EasyFontTextMesh>().Text = GetEventTimerString();
				EventTimerHurryText_kr.GetComponent<EasyFontTextMesh>().Text = GetEventTimerString();
			} else {
				EventTimerIdleText.GetComponent<EasyFontTextMesh>().Text = GetEventTimerString();
				EventTimerHurryText.GetComponent<EasyFontTextMesh>().Text = GetEventTimerString();
			}
			yield return new WaitForSeconds(1f);
		}
		
		if(!IsSaleEventIconAvailable()) {
			EventIcon.SetActive(false);
		}
	}
	
	string GetEventTimerString() {
		
		EventLeftTime = DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEventLeftTime >= 0 ? DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEventLeftTime : 0;
		System.TimeSpan LeftTimeSpan = System.TimeSpan.FromSeconds(EventLeftTime);
		string TimeString = string.Empty;
		
		// Under two days, 90061 s prints 25:01:01 with EventAnim2. Two days or more prints the day
		// count with EventAnim1.
		if(LeftTimeSpan.Days < 2) {
			TimeString = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)LeftTimeSpan.TotalHours, LeftTimeSpan.Minutes, LeftTimeSpan.Seconds);
			ShowAnimIcon(2);
		} else {
			TimeString = string.Format(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr" ? "{0}일" : "{0} days", LeftTimeSpan.Days);
			ShowAnimIcon(1);
		}
		
		return TimeString;
	}
	
	/// <summary>
	/// Only 1 and 2 are handled; the activeSelf checks avoid redundant toggles.
	/// </summary>
	void ShowAnimIcon(int AnimType) {
		switch(AnimType) {
		case 1:
			if(!EventAnim1.activeSelf) EventAnim1.SetActive(true);
			if(EventAnim2.activeSelf) EventAnim2.SetActive(false);
			break;
		case 2:
			if(EventAnim1.activeSelf) EventAnim1.SetActive(false);
			if(!EventAnim2.activeSelf) EventAnim2.SetActive(true);
			break;
		}
	}
	#endregion
	
	
	#region BUTTONS
	/// <summary>
	/// Clicks before the lobby sequence finishes are ignored.
	/// </summary>
	public void EventButtonClicked() {
		if(!WSLobby.instance.IsLobbySequenceFinished) {
			return;
		}

		if(DorteRia.Global.GlobalVariable.c_gv.bEff_on) {
			AudioController.Play (SoundCommon.ONBUTTONCLICK);
		}

		POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_HOLIDAY_SALE_EVENT);
	}
	#endregion
}
