/*
 * Drives a lobby icon for the holiday sale. On Start it places the icon by login state, then
 * either hides it or activates the Kr or default label pair and starts a coroutine. Once a second
 * that coroutine checks availability, stores the remaining seconds in the global
 * HolidaySaleEventLeftTime, and writes the formatted label. Formatting the label also switches
 * between the idle and hurry animations. When the sale is no longer available the loop ends and
 * the icon is hidden.
 */
using UnityEngine;
using System.Collections;

public class EventIconHoliday : MonoBehaviour {

	public GameObject EventIcon;

	public GameObject EventAnimIdle;
	public GameObject EventAnimHurry;

	public GameObject EventTimerIdleText;
	public GameObject EventTimerIdleText_kr;

	public GameObject EventTimerHurryText;
	public GameObject EventTimerHurryText_kr;

	/// <summary>
	/// Clamped copy of the global remaining seconds, rewritten by each GetEventTimerString call.
	/// </summary>
	int EventLeftTime;
	/// <summary>
	/// Set once the coroutine has moved the icon, so the move happens at most once per component
	/// instance.
	/// </summary>
	bool PositionChanged = false;
	
	void Start () {
		
		SetIconPosition();
		ActivateEventIcon();
	}
	
	
	void SetIconPosition() {
		if(DorteRia.Global.GlobalVariable.c_gv.bLogin) {
			transform.localPosition = new Vector3(-263.0f, -13.0f, -1.0f);
		} else {
			transform.localPosition = new Vector3(-263.0f, 118.0f, -1.0f);
		}
	}
	
	void ActivateEventIcon() {

		// Only one language's label pair stays active, and the coroutine later writes only to that
		// pair.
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
	/// All of these must hold: not an offline login, more than zero whole seconds left, sale
	/// enabled, product not yet purchased, and HolidaySaleEventMinVersion equal to 162. The cast
	/// truncates, so 0.9 s left counts as none.
	/// </summary>
	bool IsSaleEventIconAvailable() {
		if(DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin) {
			return false;
		}
		
		bool result;
		int LeftTime = (int)(DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEndTime - System.DateTime.UtcNow).TotalSeconds;
		
		if(DorteRia.Global.GlobalVariable.c_gv.IsHolidaySaleEventEnabled && LeftTime > 0 
            && !DorteRia.Global.GlobalVariable.c_gv.IsHolidaySaleProductPurchased && DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEventMinVersion == 162) {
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
			// While meta bingo is off, the icon takes the coordinates EventIconMetaBingo uses for
			// the same login state.
			if(!MetaGameManager.instance.IsMetaBingoGameEnabled && !PositionChanged) {
				if(DorteRia.Global.GlobalVariable.c_gv.bLogin) {
					transform.localPosition = new Vector3(-263.0f, 118.0f, -1.0f);
				} else {
					transform.localPosition = new Vector3(-263.0f, 228.0f, -1.0f);
				}
				
				PositionChanged = true;
			}
			
			DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEventLeftTime = (int)(DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEndTime - System.DateTime.UtcNow).TotalSeconds;

			// Clamp so the label never shows a negative time.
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

		// Under two days the label shows total hours: 97445 s is 1 day 3:04:05 and prints 27:04:05
		// with the hurry animation. From two days on it prints only whole days, so 200000 s gives
		// 2, with the idle animation. It is called twice per tick, and both calls produce the same
		// text.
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
	/// Type 1 shows idle and type 2 shows hurry. The activeSelf checks skip redundant SetActive
	/// calls, and any other value changes nothing.
	/// </summary>
	void ShowAnimIcon(int AnimType) {
		switch(AnimType) {
		case 1:
			if(!EventAnimIdle.activeSelf) EventAnimIdle.SetActive(true);
			if(EventAnimHurry.activeSelf) EventAnimHurry.SetActive(false);
			break;
		case 2:
			if(EventAnimIdle.activeSelf) EventAnimIdle.SetActive(false);
			if(!EventAnimHurry.activeSelf) EventAnimHurry.SetActive(true);
			break;
		}
	}
	#endregion
	
	
	#region BUTTONS
	/// <summary>
	/// Ignored until the lobby sequence has finished. It plays the click sound only when effects
	/// are on, then queues the holiday sale popup.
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
