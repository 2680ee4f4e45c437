/*
 * Shows a Thanksgiving notice with a countdown to ThanksgivingStartTime, choosing Korean or
 * default text objects and matching timer wording by APP_COUNTY. ShowPopup marks the popup open,
 * sets the wording through InitText and starts the EventTimer coroutine. That coroutine rewrites
 * the visible timer label once a second until the start time passes or TweenCompClose marks the
 * popup closed. The panel uses the shared slide-in and squash animation but no button pulse, and
 * isTween makes ShowPopup and Close ignore calls while a slide runs.
 */
using UnityEngine;
using System;
using System.Collections;
using Holoville.HOTween;

/**
 *
 * @brief		땡스기빙 팝업 관련
 * @file		WS_ThanksgivingEventPopUp.cs
 * @remarks		
 *
 */ 
public class WS_ThanksgivingEventPopUp : MonoBehaviour {
	
	public GameObject Switch;
	public GameObject Main;

	public WSLobby _WSLobby = null;
	
	public GameObject TitleText;
	public GameObject DetailText1;
	public GameObject DetailText2;
	public GameObject DetailDayText;
	public GameObject TimerText;
	public GameObject OKButtonText;
	
	public GameObject TitleText_kr;
	public GameObject DetailText1_kr;
	public GameObject DetailText2_kr;
	public GameObject DetailDayText_kr;
	public GameObject TimerText_kr;
	public GameObject OKButtonText_kr;
	
	/// <summary>
	/// Seconds left until the start time, clamped at zero and recomputed on each GetStartTimeString
	/// call.
	/// </summary>
	private double EventStartTime = 0;

	/// <summary>
	/// TimerString1 and TimerString2 take the prefix and day format chosen by InitText and stay
	/// empty until it runs.
	/// </summary>
	private string TimerFormat1 = "Coming soon ";
	private string TimerFormat2 = "{0} days ";
	private string TimerFormat1_kr = "남은 시간 ";
	private string TimerFormat2_kr = "{0}일 ";
	private string TimerString1 = string.Empty;
	private string TimerString2 = string.Empty;

	/// <summary>
	/// Loop condition for EventTimer: set in ShowPopup and cleared in TweenCompClose.
	/// </summary>
	bool IsThisPopUpOpened = false;
	bool	isTween			= false;

	void InitText()
	{
		if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
		{
			TitleText.SetActive		(false);
			DetailText1.SetActive	(false);
			DetailText2.SetActive	(false);
			DetailDayText.SetActive	(false);
			TimerText.SetActive		(false);
			OKButtonText.SetActive	(false);
			
			TitleText_kr.SetActive		(true);
			DetailText1_kr.SetActive	(true);
			DetailText2_kr.SetActive	(true);
			DetailDayText_kr.SetActive	(true);
			TimerText_kr.SetActive		(true);
			OKButtonText_kr.SetActive	(true);

			// GetStartTimeString reads these, so InitText must run before the timer starts.
			TimerString1 = TimerFormat1_kr;
			TimerString2 = TimerFormat2_kr;
		}
		else
		{
			TitleText.SetActive		(true);
			DetailText1.SetActive	(true);
			DetailText2.SetActive	(true);
			DetailDayText.SetActive	(true);
			TimerText.SetActive		(true);
			OKButtonText.SetActive	(true);
			
			TitleText_kr.SetActive		(false);
			DetailText1_kr.SetActive	(false);
			DetailText2_kr.SetActive	(false);
			DetailDayText_kr.SetActive	(false);
			TimerText_kr.SetActive		(false);
			OKButtonText_kr.SetActive	(false);

			TimerString1 = TimerFormat1;
			TimerString2 = TimerFormat2;
		}	
	}

	string GetStartTimeString()
	{
		string ReturnString = string.Empty;
		TimeSpan tFinal;
		
		// A start time already past gives a negative difference, which is replaced by 0 and shown
		// as 00:00:00.
		EventStartTime = (DorteRia.Global.GlobalVariable.c_gv.ThanksgivingStartTime.Subtract(DateTime.UtcNow).TotalSeconds >= 0) ? DorteRia.Global.GlobalVariable.c_gv.ThanksgivingStartTime.Subtract(DateTime.UtcNow).TotalSeconds:0;
		tFinal = TimeSpan.FromSeconds(EventStartTime);
		
		// Under two days the hours are total hours, so 1 day 3 h 4 min 5 s shows 27:04:05. From
		// two days on only whole days appear, so 5 days 6 h shows as "Coming soon 5 days ".
		if(tFinal.Days < 2)
			ReturnString = TimerString1 + string.Format ("{0:D2}:{1:D2}:{2:D2}",(int)tFinal.TotalHours, tFinal.Minutes, tFinal.Seconds);
		else
			ReturnString = TimerString1 + string.Format (TimerString2 ,tFinal.Days);
		
		return ReturnString;	
	}
	
	public void ShowPopup()
	{
		// This is set before the isTween check, so a call during a slide still marks the popup
		// open but starts no second timer.
		IsThisPopUpOpened						= true;
		DorteRia.Global.GlobalVariable.c_gv.bShowPopup	= true;
		if(isTween == true) return;
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);
		
		InitText();
		// The coroutine starts before the panel slides in, and its first pass writes the label at
		// once.
		StartCoroutine(EventTimer());

		_WSLobby.BlockAlpha.SetActive			(true);
		
		POPUP_DEFINE.POPUP_STATE				= POPUP_DEFINE.POPUP_THANKSGIVING_EVENT;
		
		isTween								= true;
		
		Main.transform.localPosition			= new Vector3( 0f , 900f , -30.4f );
		Switch.SetActive						(true);

		HOTween.To( Main.transform , 0.05f , new TweenParms().Prop("localScale" , new Vector3(1.05f, 0.95f , 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f) );
		HOTween.To( Main.transform , 0.05f , new TweenParms().Prop("localScale" , new Vector3(1f, 1f , 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f) );
		HOTween.To (Main.transform, 0.5f, new TweenParms().Prop ("localPosition", new Vector3(0,0,-30.4f)).Ease (EaseType.EaseOutBack).OnComplete (TweenComp));
	}
	
	public void TweenComp(){
		// With no button to pulse, completion only re-enables Show and Close.
		isTween 									= false;
	}
	
	public void Close(){

		if(isTween == true) return;
			
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
			
		isTween 							= true;

		HOTween.To ( Main.transform, 0.3f, new TweenParms().Prop ("localPosition", new Vector3(0,900,-30.4f)).Ease (EaseType.EaseInBack).OnComplete (TweenCompClose));
	}
	
	public void TweenCompClose(){
		
		if( POPUP_DEFINE.POPUP_MANAGER.Count == 0 )
		{
			_WSLobby.BlockAlpha.SetActive(false);
			DorteRia.Global.GlobalVariable.c_gv.bShowPopup	= false;
		}
		
		POPUP_DEFINE.POPUP_STATE				= 0;
		
		isTween 							= false;
		Switch.SetActive(false);

		// Clearing this ends EventTimer at its next check.
		IsThisPopUpOpened = false;
	}
	
	IEnumerator EventTimer()
	{
		// The condition is checked once a second, so after closing, or once the start time passes,
		// the loop ends on its next check and the label keeps its last text.
		while(DorteRia.Global.GlobalVariable.c_gv.ThanksgivingStartTime.Ticks-DateTime.UtcNow.Ticks >= 0 && IsThisPopUpOpened)
		{
			// This picks the label matching the set that InitText activated.
			if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
				TimerText_kr.GetComponent<EasyFontTextMesh>().Text = GetStartTimeString();
			else
				TimerText.GetComponent<tk2dTextMesh>().text = GetStartTimeString();

			yield return new WaitForSeconds(1f);
		}
	}
}
