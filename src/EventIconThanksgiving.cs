/*
 * Holds the parts of a Thanksgiving event lobby icon. It has an availability test against
 * ThanksgivingEndTime and a coroutine that, once a second, stores the clamped remaining seconds in
 * ThanksgivingEventLeftTime and writes the label. A click handler queues popups. Building the
 * label text also picks which of the two animations is active.
 */
using UnityEngine;
using System.Collections;

public class EventIconThanksgiving : MonoBehaviour {
	
	public GameObject EventIcon;

	public GameObject EventAnim1;
	public GameObject EventAnim2;
	
	public GameObject EventTimerIdleText;
	public GameObject EventTimerIdleText_kr;
	
	public GameObject EventTimerHurryText;
	public GameObject EventTimerHurryText_kr;
	
	int EventLeftTime;
	/// <summary>
	/// Last text built by GetEventTimerString, kept between calls.
	/// </summary>
	string EventTimerString = string.Empty;

	void Start () {
		ActivateEventIcon();
	}

	void ActivateEventIcon() {
	}

	#region Functions
	bool IsThanksgivingIconAvailable() {
		// True while more than zero whole seconds remain; truncation makes 0.9 s count as none.
		return (int)(DorteRia.Global.GlobalVariable.c_gv.ThanksgivingEndTime - System.DateTime.UtcNow).TotalSeconds > 0 ? true : false;
	}
	#endregion

	#region Coroutine
	IEnumerator EventTimer() {
		while(IsThanksgivingIconAvailable()) {
			DorteRia.Global.GlobalVariable.c_gv.ThanksgivingEventLeftTime = (int)(DorteRia.Global.GlobalVariable.c_gv.ThanksgivingEndTime - System.DateTime.UtcNow).TotalSeconds;

			if(DorteRia.Global.GlobalVariable.c_gv.ThanksgivingEventLeftTime < 0) {
				DorteRia.Global.GlobalVariable.c_gv.ThanksgivingEventLeftTime = 0;
			}

			// Kr labels use EasyFontTextMesh and the others tk2dTextMesh, so each label object
			// must carry the matching component.
			if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr") {
				EventTimerIdleText_kr.GetComponent<EasyFontTextMesh>().Text = GetEventTimerString();
				EventTimerHurryText_kr.GetComponent<EasyFontTextMesh>().Text = GetEventTimerString();
			} else {
				EventTimerIdleText.GetComponent<tk2dTextMesh>().text = GetEventTimerString();
				EventTimerHurryText.GetComponent<tk2dTextMesh>().text = GetEventTimerString();
			}
			yield return new WaitForSeconds(1f);
		}

		if(!IsThanksgivingIconAvailable()) {
			EventIcon.SetActive(false);
		}
	}

	string GetEventTimerString() {

		EventLeftTime = DorteRia.Global.GlobalVariable.c_gv.ThanksgivingEventLeftTime >= 0 ? DorteRia.Global.GlobalVariable.c_gv.ThanksgivingEventLeftTime : 0;
		System.TimeSpan LeftTimeSpan = System.TimeSpan.FromSeconds(EventLeftTime);

		// Below two days the label prints total hours, so 1 day 2 h gives 26:00:00 with
		// EventAnim2. From two days on it prints whole days with EventAnim1.
		if(LeftTimeSpan.Days < 2) {
			EventTimerString = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)LeftTimeSpan.TotalHours, LeftTimeSpan.Minutes, LeftTimeSpan.Seconds);
			ShowAnimIcon(2);
		} else {
			EventTimerString = string.Format(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr" ? "{0}일" : "{0} days", LeftTimeSpan.Days);
			ShowAnimIcon(1);
		}

		return EventTimerString;
	}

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
	/// Has no lobby-sequence check. It queues the reward popup when rewards are enabled, else the
	/// event popup. It also queues the sale popup while the product is unpurchased, so one click
	/// can queue two popups.
	/// </summary>
	public void EventButtonClicked() {
		if(DorteRia.Global.GlobalVariable.c_gv.bEff_on) {
			AudioController.Play (SoundCommon.ONBUTTONCLICK);
		}

		if(DorteRia.Global.GlobalVariable.c_gv.IsThanksgivingEventRewardEnabled) {
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_THANKSGIVING_REWARD);
		} else {
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_THANKSGIVING_EVENT);
		}

		if(!DorteRia.Global.GlobalVariable.c_gv.IsThanksgivingProductPurchased) {
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_THANKSGIVING_SALE);
		}
	}
	#endregion
}
