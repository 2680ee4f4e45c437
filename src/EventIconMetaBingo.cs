/*
 * Drives the lobby icon for the meta bingo game. On Start it places the icon by login state. If
 * bingo is enabled and the login isn't offline, it subscribes to MetaGameManager's state-change
 * callback, sets the ticket badge, and picks the ready, playing or time-over look from
 * BingoMissionID and BingoEndTime; otherwise it hides the icon. The playing look runs a coroutine
 * that counts down to BingoEndTime each second. Each state change stops that coroutine before
 * choosing a new look from BingoState.
 */
using UnityEngine;
using System.Collections;

public class EventIconMetaBingo : MonoBehaviour {
	public GameObject EventIcon;
	
	public GameObject EventAnim1;
	public GameObject EventAnim2;

	public GameObject EventTimerIdleText;
	public GameObject EventTimerHurryText;

	public GameObject BadgeIconIdle;
	public GameObject BadgeIconHurry;
	
	void Start () {
		
		SetIconPosition();
		ActivateEventIcon();
	}
	
	
	void SetIconPosition() {
		if(DorteRia.Global.GlobalVariable.c_gv.bLogin) {
			transform.localPosition = new Vector3(-263.0f, 118.0f, -1.0f);
		} else {
			transform.localPosition = new Vector3(-263.0f, 228.0f, -1.0f);
		}
	}
	
	void ActivateEventIcon() {
		if(IsMetaGameIconAvailable()) {

			// Assigning null first drops any handler already attached, so after the next line
			// OnChangeMetaGameIconState is the only subscriber and is not added twice.
			MetaGameManager.instance.ChangeMetaGameIconState = null;
			MetaGameManager.instance.ChangeMetaGameIconState += OnChangeMetaGameIconState;

			CheckBingoTicketAmount();

			// A mission ID of zero or less shows the ready look with no timer. Otherwise the end
			// time decides between counting down and time over.
			if(MetaGameManager.instance.BingoMissionID <= 0) {
				MetaGameIconReadyToStart();
			} else {
				if(System.DateTime.Compare(MetaGameManager.instance.BingoEndTime, System.DateTime.UtcNow) > 0) {
					MetaGameIconInPlaying();
				} else {
					MetaGameIconTimeOver();
				}	
			}
		} else {
			EventIcon.SetActive(false);
		}
	}

	#region Event Icon States
	void MetaGameIconReadyToStart() {
		EventAnim1.SetActive(true);
		EventAnim2.SetActive(false);
		EventTimerIdleText.SetActive(false);
		EventTimerHurryText.SetActive(false);
	}

	/// <summary>
	/// Leaves the animations alone; the coroutine's first tick sets them through
	/// SwitchMetaGameIcon.
	/// </summary>
	void MetaGameIconInPlaying() {
		EventTimerIdleText.SetActive(true);
		EventTimerHurryText.SetActive(true);
		StartCoroutine(EventTimer());
	}

	void MetaGameIconTimeOver() {
		EventAnim1.SetActive(false);
		EventAnim2.SetActive(true);
		EventTimerIdleText.SetActive(true);
		EventTimerHurryText.SetActive(true);
	}

	void MetaGameIconNormal() {
		EventAnim1.SetActive(true);
		EventAnim2.SetActive(false);
		EventTimerIdleText.SetActive(true);
		EventTimerHurryText.SetActive(true);
	}

	/// <summary>
	/// More than 86400 seconds left, for example 25 hours, shows EventAnim1. Exactly 24 hours or
	/// less shows EventAnim2.
	/// </summary>
	void SwitchMetaGameIcon(System.TimeSpan LeftTimeSpan) {
		if(LeftTimeSpan.TotalSeconds > (24f * 3600.0f)) {
			EventAnim1.SetActive(true);
			EventAnim2.SetActive(false);
		} else {
			EventAnim1.SetActive(false);
			EventAnim2.SetActive(true);
		}
	}
	#endregion



	#region Functions
	bool IsMetaGameIconAvailable() {
		if(DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin) {
			return false;
		}
		
		return MetaGameManager.instance.IsMetaBingoGameEnabled ? true : false;
	}
	#endregion

	#region Coroutine
	/// <summary>
	/// The span is taken once before the loop, so an end time already past never enters it. A tick
	/// that finds the time just passed shows 00:00:00 with EventAnim2. The next check then ends the
	/// loop without hiding the icon.
	/// </summary>
	IEnumerator EventTimer() {

		System.TimeSpan LeftTimeSpan = MetaGameManager.instance.BingoEndTime - System.DateTime.UtcNow;

		string TimeString = string.Empty;

		while(LeftTimeSpan.TotalSeconds > 0) {

			LeftTimeSpan = MetaGameManager.instance.BingoEndTime - System.DateTime.UtcNow;

			if(LeftTimeSpan.TotalSeconds >= 0) {
				SwitchMetaGameIcon(LeftTimeSpan);
				TimeString = GetTimerString(LeftTimeSpan);
				EventTimerIdleText.GetComponent<EasyFontTextMesh>().Text = TimeString;
				EventTimerHurryText.GetComponent<EasyFontTextMesh>().Text = TimeString;
			} else {
				SwitchMetaGameIcon(LeftTimeSpan);
				TimeString = GetTimerString(System.TimeSpan.FromSeconds(0.0d));
				EventTimerIdleText.GetComponent<EasyFontTextMesh>().Text = TimeString;
				EventTimerHurryText.GetComponent<EasyFontTextMesh>().Text = TimeString;
			}

			yield return new WaitForSeconds(1.0f);
		}
	}
	
	/// <summary>
	/// Hours come from TotalHours, so they can pass 23: 30 h 5 m 7 s prints 30:05:07.
	/// </summary>
	string GetTimerString(System.TimeSpan LeftTimeSpan) {
		return string.Format("{0:D2}:{1:D2}:{2:D2}", (int)LeftTimeSpan.TotalHours, LeftTimeSpan.Minutes, LeftTimeSpan.Seconds);
	}

	void OnChangeMetaGameIconState() {

		CheckBingoTicketAmount();

		// Stops any running countdown, so state 0 restarts exactly one timer and the other states
		// leave none running. A BingoState outside 0 to 4 only stops the timer.
		StopAllCoroutines();

		if(MetaGameManager.instance.BingoState == 0) {
			MetaGameIconInPlaying();
		} else if(MetaGameManager.instance.BingoState == 1) {
			MetaGameIconNormal();
		} else if(MetaGameManager.instance.BingoState == 2) {
			MetaGameIconNormal();
		} else if(MetaGameManager.instance.BingoState == 3) {
			EventIcon.SetActive(false);
		} else if(MetaGameManager.instance.BingoState == 4) {
			MetaGameIconTimeOver();
		}
	}
	#endregion

	/// <summary>
	/// Both badge copies follow the ticket count and are shown only while at least one ticket is
	/// held.
	/// </summary>
	void CheckBingoTicketAmount() {
		if(MetaGameManager.instance.MetaBingoGameTicket > 0) {
			BadgeIconIdle.SetActive(true);
			BadgeIconHurry.SetActive(true);
		} else {
			BadgeIconIdle.SetActive(false);
			BadgeIconHurry.SetActive(false);
		}
	}
	
	#region BUTTONS
	public void EventButtonClicked() {
		if(!WSLobby.instance.IsLobbySequenceFinished) {
			return;
		}

		if(DorteRia.Global.GlobalVariable.c_gv.bEff_on) {
			AudioController.Play (SoundCommon.ONBUTTONCLICK);
		}

		// An offline login or a missing network gets the no-internet popup instead of the game.
		if(DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable) {
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
		} else {
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_META_BINGO_GAME);
		}
	}
	#endregion
}
