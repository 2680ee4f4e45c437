/*
 * Runs a daily prize wheel popup that offers one of three ways to spin: a free spin, an ad spin,
 * or a paid jewel spin. ShowPopup slides the panel in and starts EventTimer, which once a second
 * refreshes the free-spin countdown and picks which spin button to show. A spin button click sends
 * a request through c_network or shows an ad, and the completion callback starts a chain of wheel
 * tweens. That chain ends at the sector named by c_gv.Daily_Spin_TargetID, shows the result,
 * applies heart rewards and releases the spin lock after the firework delay. The IsInSpin and
 * IsTween flags are shared across these steps so that clicks and Close are ignored while a spin or
 * slide is running.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DorteRia;
using DorteRia.Global;
using DorteRia.Global.GlobalVariable;
using DorteRia.Define;
using DorteRia.Networks;
using Holoville.HOTween;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_DailySpinPopUp : MonoBehaviour
{
	public GameObject Main;
	public GameObject Switch;
	public WSLobby _WSLobby;
	public GameObject FreeSpinButton;
	public GameObject ADSpinButton;
	public GameObject JewelSpinButton;
	public GameObject Wheel;
	public GameObject Lights;
	public GameObject LightEffect;
	public GameObject Flipper;
	public GameObject FlipperEffect;
	public GameObject RewardAmount1;
	public GameObject RewardAmount2;
	public GameObject RewardAmount3;
	public GameObject RewardAmount4;
	public GameObject RewardAmount5;
	public GameObject RewardAmount6;
	public GameObject RewardAmount7;
	public GameObject RewardAmount8;
	public GameObject ResultItem;
	public GameObject Result1;
	public GameObject Result2;
	public GameObject Result3;
	public GameObject Result4;
	public GameObject Result5;
	public GameObject Result6;
	public GameObject Result7;
	public GameObject Result8;
	public GameObject NameItem;
	public GameObject NameItem_kr;
	public GameObject FireWorkEffect;
	public GameObject DailySpinTitle;
	public GameObject DailySpinTitle_kr;
	public GameObject FreeSpinEnabled;
	public GameObject FreeSpinEnabledDescText;
	public GameObject FreeSpinEnabledDescText_kr;
	public GameObject FreeSpinInCoolTime;
	public GameObject FreeSpinInCoolTimeDescText;
	public GameObject FreeSpinInCoolTimeDescText_kr;
	public GameObject FreeSpinInCoolTimer;

	/// <summary>
	/// Both name lists are indexed by the numeric target ID minus one, so their order must match
	/// IDs "1" to "8".
	/// </summary>
	private List<string> SpinRewardName_Kr = new List<string>() {"코인", "라이프", "다트", "장난감 삽", "컬러 풍선", "오리 망치", "무제한 라이프", "쥬얼"};
	private List<string> SpinRewardName_En = new List<string>() {"Coin", "Life", "Dart", "Toy Shovel", "Color Balloon", "Duck Hammer", "Unlimited Life", "Jewel"};

	/// <summary>
	/// Keeps EventTimer looping; it is cleared only when the close tween finishes.
	/// </summary>
	private bool IsThisPopupShowing = false;
	/// <summary>
	/// Set from the moment a spin is accepted until StartRewardEffect ends, and used to block
	/// Close, other spin clicks and button swaps.
	/// </summary>
	private bool IsInSpin = false;
	/// <summary>
	/// Marks a spin that came from an ad, so the completion path leaves the free-spin cooldown flag
	/// alone.
	/// </summary>
	private bool IsADSpin = false;
	private bool IsFlipperMoving = false;
	/// <summary>
	/// True while the open or close slide is running, so ShowPopup and Close don't start
	/// overlapping slides.
	/// </summary>
	private bool IsTween = false;
	/// <summary>
	/// Last applied button state (0 free, 1 ad, 2 jewel); -1 means none, which forces the next
	/// refresh to apply a state.
	/// </summary>
	private int PrevSpinStateIndex = -1;
	/// <summary>
	/// Seconds per on or off phase of the light blink; any value of zero or below ends the
	/// LightsBlinking loop.
	/// </summary>
	private float LightsBlinkingInterval = 0.5f;

	/// <summary>
	/// Chooses the language by c_gv.APP_COUNTY: "Kr" switches on the _kr text objects and switches
	/// off the default ones, while any other code does the reverse and sets the title text, with
	/// "DAILY SPIN" for codes not listed.
	/// </summary>
	void InitText()
	{
		if(c_gv.APP_COUNTY == "Kr") // KO
		{
			DailySpinTitle.SetActive(false);
			FreeSpinEnabledDescText.SetActive(false);
			FreeSpinInCoolTimeDescText.SetActive(false);

			DailySpinTitle_kr.SetActive(true);
			FreeSpinEnabledDescText_kr.SetActive(true);
			FreeSpinInCoolTimeDescText_kr.SetActive(true);

			FreeSpinButton.transform.Find("Text").gameObject.SetActive(false);
			ADSpinButton.transform.Find("Text").gameObject.SetActive(false);
			JewelSpinButton.transform.Find("Text").gameObject.SetActive(false);

			FreeSpinButton.transform.Find("Text_kr").gameObject.SetActive(true);
			ADSpinButton.transform.Find("Text_kr").gameObject.SetActive(true);
			JewelSpinButton.transform.Find("Text_kr").gameObject.SetActive(true);

			DailySpinTitle.GetComponent<EasyFontTextMesh>().Text = "데일리 스핀";
		}
		else
		{
			DailySpinTitle.SetActive(true);
			FreeSpinEnabledDescText.SetActive(true);
			FreeSpinInCoolTimeDescText.SetActive(true);

			DailySpinTitle_kr.SetActive(false);
			FreeSpinEnabledDescText_kr.SetActive(false);
			FreeSpinInCoolTimeDescText_kr.SetActive(false);

			FreeSpinButton.transform.Find("Text").gameObject.SetActive(true);
			ADSpinButton.transform.Find("Text").gameObject.SetActive(true);
			JewelSpinButton.transform.Find("Text").gameObject.SetActive(true);

			FreeSpinButton.transform.Find("Text_kr").gameObject.SetActive(false);
			ADSpinButton.transform.Find("Text_kr").gameObject.SetActive(false);
			JewelSpinButton.transform.Find("Text_kr").gameObject.SetActive(false);

			if(c_gv.APP_COUNTY == "Fr") // FR
			{
				DailySpinTitle.GetComponent<EasyFontTextMesh>().Text = "LANCER DU JOUR";
			}
			else if(c_gv.APP_COUNTY == "Du") // NL
			{
				DailySpinTitle.GetComponent<EasyFontTextMesh>().Text = "DAGELIJKSE SPIN";
			}
			else if(c_gv.APP_COUNTY == "Ge") // DE
			{
				DailySpinTitle.GetComponent<EasyFontTextMesh>().Text = "GLÜCKSRAD";
			}
			else if(c_gv.APP_COUNTY == "It") // IT
			{
				DailySpinTitle.GetComponent<EasyFontTextMesh>().Text = "GIRO DEL GIORNO";
			}
			else if(c_gv.APP_COUNTY == "Nr") // NO
			{
				DailySpinTitle.GetComponent<EasyFontTextMesh>().Text = "DAGLIG RUNDE";
			}
			else // OTHER
			{
				DailySpinTitle.GetComponent<EasyFontTextMesh>().Text = "DAILY SPIN";
			}
		}
	}

	#region ShowPopup Methods
	public void ShowPopup()
	{
		// Resetting to -1 makes the first SetDailySpinState tick set the buttons again even if the
		// state is the same as last time.
		PrevSpinStateIndex = -1;
		IsThisPopupShowing = true;
		IsFlipperMoving = false;
		IsInSpin = false;
		IsADSpin = false;

		// 다국어 관련 세팅
		InitText();

		// Started on every call; the loop stops only after TweenCompClose clears
		// IsThisPopupShowing.
		StartCoroutine( EventTimer() );

		FlipperEffect.SetActive(false);
		ResultItem.SetActive(false);

		GlobalVariable.c_gv.bShowPopup = true;
		// The state reset and the timer above still run on a repeated call, but a second slide is
		// not started while one is running.
		if(IsTween)
			return;
		if(GlobalVariable.c_gv.bEff_on == true)
			AudioController.Play( SoundCommon.ONPOPUPFADEIN );

		_WSLobby.BlockAlpha.SetActive(true);
		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_DAILYSPIN;

		IsTween = true;
		// The panel starts 900 units above centre and slides down over 0.5 s; the two scale tweens
		// give a short squash at 0.3 s and restore it at 0.4 s.
		Main.transform.localPosition = new Vector3(0,900,-30.4f);
		Switch.SetActive(true);
		HOTween.To(Main.transform, .05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		HOTween.To(Main.transform, .05f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseInCirc).Delay(0.4f));
		HOTween.To(Main.transform, .5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
	}

	/// <summary>
	/// Runs when the slide-in ends: it starts an endless yoyo pulse on all three spin buttons,
	/// which TweenCompClose kills, and then allows Close.
	/// </summary>
	void TweenComp()
	{
		// Btn effect
		HOTween.To(FreeSpinButton.transform, .5f, new TweenParms().Prop("localScale", new Vector3(1.06f, 1.06f, 1)).Ease(EaseType.EaseOutCubic).Loops(int.MaxValue, LoopType.Yoyo));
		HOTween.To(ADSpinButton.transform, .5f, new TweenParms().Prop("localScale", new Vector3(1.06f, 1.06f, 1)).Ease(EaseType.EaseOutCubic).Loops(int.MaxValue, LoopType.Yoyo));
		HOTween.To(JewelSpinButton.transform, .5f, new TweenParms().Prop("localScale", new Vector3(1.06f, 1.06f, 1)).Ease(EaseType.EaseOutCubic).Loops(int.MaxValue, LoopType.Yoyo));
		IsTween = false;
	}

	/// <summary>
	/// Ticks once a second while the popup is showing, so the countdown and the visible button
	/// follow the cooldown and ad availability without any other trigger.
	/// </summary>
	IEnumerator EventTimer()
	{
		while (IsThisPopupShowing)
		{
			SetDailySpinTimer();
			SetDailySpinState();
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>
	/// When dailyspin is 0 the free spin is on cooldown and a countdown is shown; any other value
	/// shows the free-spin-ready panel.
	/// </summary>
	void SetDailySpinTimer()
	{
		if (c_gv.myInfo.dailyspin == 0)
		{
			FreeSpinEnabled.SetActive(false);
			FreeSpinInCoolTime.SetActive(true);

			// Time left until 00:05 UTC of the next day. For example, at 22:30:00 UTC it is 1 h 35
			// min, shown as "01:35:00".
			TimeSpan diff = DateTime.UtcNow.AddDays(1).Date.AddMinutes(5) - DateTime.UtcNow;
			// TotalHours is cast to int so the hour part is whole hours and does not wrap at a
			// day.
			string formatResult = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)diff.TotalHours, diff.Minutes, diff.Seconds);
			FreeSpinInCoolTimer.GetComponent<EasyFontTextMesh>().Text = formatResult;

			if (diff.TotalSeconds <= 0)
				GlobalVariable.c_gv.myInfo.dailyspin = 1;
		}
		else
		{
			FreeSpinEnabled.SetActive(true);
			FreeSpinInCoolTime.SetActive(false);
		}		
	}

	/// <summary>
	/// Works out the state from the cooldown flag and ad availability, and redraws only when the
	/// state changes, so the blink coroutine is started once per entry into the jewel state.
	/// </summary>
	void SetDailySpinState()
	{
		// The buttons are not swapped during a spin, even if the cooldown flag changes mid-spin.
		if (IsInSpin)
			return;

		int CurrentSpinStateIndex = -1;

		if (c_gv.myInfo.dailyspin == 1)
			CurrentSpinStateIndex = 0; //무료 스핀

		else
		{
			// Returns -1 when no ad reward is available; any other value leads to the ad-spin
			// state.
			int CheckCanADSpin = AdRewardManager.instance.IsAdRewardAvailable(10, -1);
			if (CheckCanADSpin != -1)
				CurrentSpinStateIndex = 1; //광고스핀
			else
				CurrentSpinStateIndex = 2; //보석스핀
		}

		if (CurrentSpinStateIndex != PrevSpinStateIndex)
		{
			if (CurrentSpinStateIndex == 0)
			{
				FreeSpinButton.SetActive(true);
				ADSpinButton.SetActive(false);
				JewelSpinButton.SetActive(false);
				FreeSpinButton.GetComponent<BoxCollider>().enabled = true;
				ADSpinButton.GetComponent<BoxCollider>().enabled = false;
				JewelSpinButton.GetComponent<BoxCollider>().enabled = false;	
				Lights.SetActive(false);
				// A negative interval ends any running LightsBlinking loop after its current wait.
				LightsBlinkingInterval = -1f;

				SetDailyFreeSpinRewardAmount();
			}
			else if (CurrentSpinStateIndex == 1)
			{
				FreeSpinButton.SetActive(false);
				ADSpinButton.SetActive(true);
				JewelSpinButton.SetActive(false);
				FreeSpinButton.GetComponent<BoxCollider>().enabled = false;
				ADSpinButton.GetComponent<BoxCollider>().enabled = true;
				JewelSpinButton.GetComponent<BoxCollider>().enabled = false;	
				Lights.SetActive(false);
				LightsBlinkingInterval = -1f;

				// The ad state shows the same prize amounts as the free state; only the jewel
				// state uses the jewel table.
				SetDailyFreeSpinRewardAmount();
			}
			else if (CurrentSpinStateIndex == 2)
			{
				FreeSpinButton.SetActive(false);
				ADSpinButton.SetActive(false);
				JewelSpinButton.SetActive(true);
				FreeSpinButton.GetComponent<BoxCollider>().enabled = false;
				ADSpinButton.GetComponent<BoxCollider>().enabled = false;
				JewelSpinButton.GetComponent<BoxCollider>().enabled = true;	
				Lights.SetActive(true);
				LightsBlinkingInterval = 0.5f;
				// Started by name, so StopCoroutine("LightsBlinking") could stop it.
				StartCoroutine("LightsBlinking");

				SetDailyJewelSpinRewardAmount();
			}

			PrevSpinStateIndex = CurrentSpinStateIndex;
		}
	}

	/// <summary>
	/// Writes each prize label from the free-spin table by matching the "idx" text; entries with
	/// other idx values are skipped, and a missing idx leaves that label as it was.
	/// </summary>
	void SetDailyFreeSpinRewardAmount()
	{
		for (int i = 0; i < c_xml.DailyFreeSpinInfoObj.Count; i++)
		{
			if (c_xml.DailyFreeSpinInfoObj[i]["idx"] == "1")
				RewardAmount1.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyFreeSpinInfoObj[i]["qty"];

			if (c_xml.DailyFreeSpinInfoObj[i]["idx"] == "2")
				RewardAmount2.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyFreeSpinInfoObj[i]["qty"];

			if (c_xml.DailyFreeSpinInfoObj[i]["idx"] == "3")
				RewardAmount3.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyFreeSpinInfoObj[i]["qty"];

			if (c_xml.DailyFreeSpinInfoObj[i]["idx"] == "4")
				RewardAmount4.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyFreeSpinInfoObj[i]["qty"];

			if (c_xml.DailyFreeSpinInfoObj[i]["idx"] == "5")
				RewardAmount5.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyFreeSpinInfoObj[i]["qty"];

			if (c_xml.DailyFreeSpinInfoObj[i]["idx"] == "6")
				RewardAmount6.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyFreeSpinInfoObj[i]["qty"];

			// Slot 7 shows hours instead of a multiplier: qty "2" gives "2Hrs", while slot 1 with
			// qty "100" gives "X100".
			if (c_xml.DailyFreeSpinInfoObj[i]["idx"] == "7")
				RewardAmount7.GetComponent<EasyFontTextMesh>().Text = c_xml.DailyFreeSpinInfoObj[i]["qty"] + "Hrs";	//x 대신 '시간'으로 표시

			if (c_xml.DailyFreeSpinInfoObj[i]["idx"] == "8")
				RewardAmount8.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyFreeSpinInfoObj[i]["qty"];
		}
	}

	/// <summary>
	/// Same as the free-spin labels but reads the jewel-spin table, so both tables must use idx "1"
	/// to "8".
	/// </summary>
	void SetDailyJewelSpinRewardAmount()
	{
		for (int i = 0; i < c_xml.DailyJewelSpinInfoObj.Count; i++)
		{
			if (c_xml.DailyJewelSpinInfoObj[i]["idx"] == "1")
				RewardAmount1.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyJewelSpinInfoObj[i]["qty"];

			if (c_xml.DailyJewelSpinInfoObj[i]["idx"] == "2")
				RewardAmount2.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyJewelSpinInfoObj[i]["qty"];

			if (c_xml.DailyJewelSpinInfoObj[i]["idx"] == "3")
				RewardAmount3.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyJewelSpinInfoObj[i]["qty"];

			if (c_xml.DailyJewelSpinInfoObj[i]["idx"] == "4")
				RewardAmount4.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyJewelSpinInfoObj[i]["qty"];

			if (c_xml.DailyJewelSpinInfoObj[i]["idx"] == "5")
				RewardAmount5.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyJewelSpinInfoObj[i]["qty"];

			if (c_xml.DailyJewelSpinInfoObj[i]["idx"] == "6")
				RewardAmount6.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyJewelSpinInfoObj[i]["qty"];

			if (c_xml.DailyJewelSpinInfoObj[i]["idx"] == "7")
				RewardAmount7.GetComponent<EasyFontTextMesh>().Text = c_xml.DailyJewelSpinInfoObj[i]["qty"] + "Hrs";	//x 대신 '시간'으로 표시

			if (c_xml.DailyJewelSpinInfoObj[i]["idx"] == "8")
				RewardAmount8.GetComponent<EasyFontTextMesh>().Text = "X" + c_xml.DailyJewelSpinInfoObj[i]["qty"];
		}
	}
	#endregion

	#region Close Methods
	/// <summary>
	/// Ignored while the panel is still sliding or a spin is in progress, so the popup can't close
	/// mid-spin.
	/// </summary>
	public void Close()
	{
		if(IsTween || IsInSpin)
			return;
		if(GlobalVariable.c_gv.bEff_on == true)
			AudioController.Play( SoundCommon.ONPOPUPFADEOUT );

		IsTween = true;
		HOTween.To(Main.transform, .3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
	}

	/// <summary>
	/// Runs when the slide-out ends and clears the shared popup state.
	/// </summary>
	void TweenCompClose()
	{
		// The input blocker and the global popup flag stay on if other popups are queued, such as
		// the no-internet popup added by the spin handlers.
		if(POPUP_DEFINE.POPUP_MANAGER.Count == 0)
		{
			GlobalVariable.c_gv.bShowPopup = false;
			_WSLobby.BlockAlpha.SetActive(false);
		}
	
		POPUP_DEFINE.POPUP_STATE = 0;
		IsTween = false;
		Switch.SetActive(false);
		// Ends the EventTimer loop at its next tick.
		IsThisPopupShowing = false;

		HOTween.Kill(FreeSpinButton.transform);
		HOTween.Kill(ADSpinButton.transform);
		HOTween.Kill(JewelSpinButton.transform);	
	}
	#endregion

	#region Spin Methods
	/// <summary>
	/// Requests a free spin from the server with type "0"; the wheel starts only when the reply
	/// arrives.
	/// </summary>
	public void DailyFreeSpinButtonClicked()
	{
		if (IsInSpin)
			return;
		
		// With no connection the popup closes and a no-internet popup is queued; IsInSpin is still
		// false here, so Close is not blocked.
		if(c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
		{
			Close();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}	

		// Set before the request so that repeated clicks are ignored while it is pending.
		IsInSpin = true;

		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("type", "0");
		param.Add("device", "android");
		param.Add("userversion", "162");

		// Picks the endpoint and credentials from the login state: an access token with
		// DAILY_SPIN, or unique_id and ccid plus uid with DAILY_SPIN, or DAILY_SPIN_NF when
		// neither login flag is set.
		if(c_gv.bLogin)
		{
			param.Add("access_token", c_facebook.s_userAccessToken);
			c_network.setPost( c_url.DAILY_SPIN, param, 6, false );
		}
		else
		{
			param.Add("unique_id", c_gv.sUnique_id );
			param.Add("ccid", c_gv.sCid );

			if(c_gv.isFBLogin)
			{
				param.Add("uid", c_gv.sGuest_uid );
				c_network.setPost( c_url.DAILY_SPIN, param, 6, false );
			}
			else
				c_network.setPost( c_url.DAILY_SPIN_NF, param, 6, false );
		}

		// Removing before adding keeps one subscription even if this method runs more than once.
		c_network.onCompleteDailySpin -= CompleteDailyFreeSpin;
		c_network.onCompleteDailySpin += CompleteDailyFreeSpin;
	}

	/// <summary>
	/// Handles the server reply for a free spin; with no result data it only releases the spin
	/// lock.
	/// </summary>
	void CompleteDailyFreeSpin(bool IsResultDataExisted)
	{
		// Unsubscribes at once so that a later reply for a jewel spin doesn't run this handler
		// too.
		c_network.onCompleteDailySpin -= CompleteDailyFreeSpin;

		Loading.instance.setObject(false);
		Loading.instance.setObject_K(false);			

		if (IsResultDataExisted)
		{
			// Only a plain free spin starts the cooldown; an ad spin leaves dailyspin unchanged.
			if (IsADSpin == false)
				GlobalVariable.c_gv.myInfo.dailyspin = 0;	//일반 무료 스핀으로 돌린 경우에만 쿨타임 값 변경

			IsFlipperMoving = true;
			MoveFlipper();

			FlipperEffect.SetActive(true);
			if (GlobalVariable.c_gv.bEff_on == true)
				AudioController.Play(SoundCommon.DAILY_PRESENT);

			// The first stage is a relative turn of -3600 degrees, ten full turns at constant
			// speed over 2 s, before the easing stop on the target.
			HOTween.To(Wheel.transform, 2f, new TweenParms().Prop("eulerAngles", new Vector3(0, 0, -3600), true).Ease(EaseType.Linear).OnComplete(CompleteDailyFreeSpinTween1));
		}
		else
		{
			IsInSpin = false;

			if (IsADSpin == true)
				IsADSpin = false;
		}
	}

	/// <summary>
	/// Computes a relative turn that ends on the target sector no matter where the wheel is. The
	/// final angle is start + (-2880 - (start - offset)), which is offset minus 8 turns; for
	/// example, ID "3" always stops at 157.5 degrees.
	/// </summary>
	void CompleteDailyFreeSpinTween1()
	{
		float TargetAngle = 0;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "1")
			TargetAngle = Wheel.transform.localEulerAngles.z - 22.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "2")
			TargetAngle = Wheel.transform.localEulerAngles.z - 67.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "3")
			TargetAngle = Wheel.transform.localEulerAngles.z - 157.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "4")
			TargetAngle = Wheel.transform.localEulerAngles.z - 202.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "5")
			TargetAngle = Wheel.transform.localEulerAngles.z - 112.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "6")
			TargetAngle = Wheel.transform.localEulerAngles.z - 247.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "7")
			TargetAngle = Wheel.transform.localEulerAngles.z - 292.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "8")
			TargetAngle = Wheel.transform.localEulerAngles.z - 337.5f;

		// The sectors are 45 degrees apart with centres at 22.5 + 45k, and the IDs are not in
		// wheel order (for example "5" is at 112.5 and "3" at 157.5).
		HOTween.To (Wheel.transform, 2f, new TweenParms ().Prop ("eulerAngles", new Vector3 (0, 0, -2880 - TargetAngle), true).Ease (EaseType.EaseOutCirc).OnComplete (CompleteDailyFreeSpinTween2));
	}

	/// <summary>
	/// Runs when the wheel stops: it stops the flipper, shows the reward name and icon, applies
	/// heart rewards, then starts the fireworks that end the spin.
	/// </summary>
	void CompleteDailyFreeSpinTween2()
	{
		IsFlipperMoving = false;
		ResultItem.SetActive(true);

		if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
		{
			NameItem.SetActive(false);
			NameItem_kr.SetActive(true);
			NameItem_kr.GetComponent<EasyFontTextMesh>().Text = GetDailySpinRewardName();
		}
		else
		{
			NameItem.SetActive(true);
			NameItem_kr.SetActive(false);
			NameItem.GetComponent<tk2dTextMesh>().text = GetDailySpinRewardName();
		}

		// All icons are hidden first so that only the current target's icon stays visible.
		Result1.SetActive(false);
		Result2.SetActive(false);
		Result3.SetActive(false);
		Result4.SetActive(false);
		Result5.SetActive(false);
		Result6.SetActive(false);
		Result7.SetActive(false);
		Result8.SetActive(false);
		
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "1")
			Result1.SetActive(true);
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "2")
		{
			Result2.SetActive(true);
			// Only IDs "2" and "7" change state here, through the heart manager; the other IDs
			// only change what is shown. Daily_Spin_Target_Amount must parse as an int, or
			// int.Parse throws.
			_WSLobby._HeartManager.AddHearts(int.Parse(GlobalVariable.c_gv.Daily_Spin_Target_Amount));
		}
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "3")
			Result3.SetActive (true);
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "4")
			Result4.SetActive (true);
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "5")
			Result5.SetActive (true);
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "6")
			Result6.SetActive (true);
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "7")
		{
			Result7.SetActive(true);
			_WSLobby._HeartManager.SetUnlimitHeart(int.Parse(GlobalVariable.c_gv.Daily_Spin_Target_Amount));
		}
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "8")
			Result8.SetActive (true);
		
		FireWorkEffect.SetActive(false);

		// Started by name; IsInSpin is released only when this coroutine finishes.
		StartCoroutine("StartRewardEffect");
	}

	/// <summary>
	/// Requests a jewel spin (type "1"); the connection and jewel checks come before the IsInSpin
	/// guard.
	/// </summary>
	public void DailyJewelSpinButtonClicked()
	{
		if(c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
		{
			Close();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}

		// With fewer than 3 jewels this popup and then the jewel shop are queued, the jewel path
		// is marked as coming from the daily spin, and the popup closes.
		if (c_gv.myInfo.jewel < 3)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_DAILYSPIN);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
			c_gv.Jewel_path = c_gv.Jewel_path_dailyspin;
			Close();
			return;
		}

		if (IsInSpin)
			return;
		
		IsInSpin = true;

		// The parameters and routing match the free spin except for type "1".
		Dictionary<string, string> param = new Dictionary<string, string>();
		param.Add("type", "1");
		param.Add("device", "android");
		param.Add("userversion", "162");

		if(c_gv.bLogin)
		{
			param.Add("access_token", c_facebook.s_userAccessToken);
			c_network.setPost( c_url.DAILY_SPIN, param, 6, false );
		}
		else
		{
			param.Add("unique_id", c_gv.sUnique_id );
			param.Add("ccid", c_gv.sCid );

			if(c_gv.isFBLogin)
			{
				param.Add("uid", c_gv.sGuest_uid );
				c_network.setPost( c_url.DAILY_SPIN, param, 6, false );
			}
			else
				c_network.setPost( c_url.DAILY_SPIN_NF, param, 6, false );
		}

		c_network.onCompleteDailySpin -= CompleteDailyJewelSpin;
		c_network.onCompleteDailySpin += CompleteDailyJewelSpin;
	}

	/// <summary>
	/// Handles the server reply for a jewel spin; unlike the free path it never touches the
	/// cooldown flag.
	/// </summary>
	void CompleteDailyJewelSpin(bool IsResultDataExisted)
	{
		c_network.onCompleteDailySpin -= CompleteDailyJewelSpin;

		Loading.instance.setObject(false);
		Loading.instance.setObject_K(false);			

		if (IsResultDataExisted)
		{
			IsFlipperMoving = true;
			MoveFlipper();

			FlipperEffect.SetActive(true);
			if (GlobalVariable.c_gv.bEff_on == true)
				AudioController.Play(SoundCommon.DAILY_PRESENT);

			// Makes the lights blink faster while the wheel turns; CompleteDailyJewelSpinTween2
			// sets it back to 0.5.
			LightsBlinkingInterval = 0.1f;

			HOTween.To(Wheel.transform, 2f, new TweenParms().Prop("eulerAngles", new Vector3(0, 0, -3600), true).Ease(EaseType.Linear).OnComplete(CompleteDailyJewelSpinTween1));

		}
		else
		{
			IsInSpin = false;
		}
	}

	/// <summary>
	/// Same target-sector maths as CompleteDailyFreeSpinTween1, with a slightly shorter 1.8 s stop.
	/// </summary>
	void CompleteDailyJewelSpinTween1()
	{
		float TargetAngle = 0;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "1")
			TargetAngle = Wheel.transform.eulerAngles.z - 22.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "2")
			TargetAngle = Wheel.transform.eulerAngles.z - 67.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "3")
			TargetAngle = Wheel.transform.eulerAngles.z - 157.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "4")
			TargetAngle = Wheel.transform.eulerAngles.z - 202.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "5")
			TargetAngle = Wheel.transform.eulerAngles.z - 112.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "6")
			TargetAngle = Wheel.transform.eulerAngles.z - 247.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "7")
			TargetAngle = Wheel.transform.eulerAngles.z - 292.5f;
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "8")
			TargetAngle = Wheel.transform.eulerAngles.z - 337.5f;

		HOTween.To(Wheel.transform, 1.8f, new TweenParms().Prop("eulerAngles", new Vector3(0, 0, -2880 - TargetAngle), true).Ease(EaseType.EaseOutCirc).OnComplete(CompleteDailyJewelSpinTween2));
	}

	/// <summary>
	/// Same result display and heart rewards as the free-spin finish, and it also sets the blink
	/// back to its normal speed.
	/// </summary>
	void CompleteDailyJewelSpinTween2()
	{
		IsFlipperMoving = false;
		LightsBlinkingInterval = 0.5f;
		ResultItem.SetActive(true);

		if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
		{
			NameItem.SetActive(false);
			NameItem_kr.SetActive(true);
			NameItem_kr.GetComponent<EasyFontTextMesh>().Text = GetDailySpinRewardName();
		}
		else
		{
			NameItem.SetActive(true);
			NameItem_kr.SetActive(false);
			NameItem.GetComponent<tk2dTextMesh>().text = GetDailySpinRewardName();
		}

		Result1.SetActive(false);
		Result2.SetActive(false);
		Result3.SetActive(false);
		Result4.SetActive(false);
		Result5.SetActive(false);
		Result6.SetActive(false);
		Result7.SetActive(false);
		Result8.SetActive(false);
		
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "1")
			Result1.SetActive(true);
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "2")
		{
			Result2.SetActive(true);
			_WSLobby._HeartManager.AddHearts(int.Parse(GlobalVariable.c_gv.Daily_Spin_Target_Amount));
		}
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "3")
			Result3.SetActive(true);
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "4")
			Result4.SetActive(true);
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "5")
			Result5.SetActive(true);
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "6")
			Result6.SetActive(true);
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "7")
		{
			Result7.SetActive(true);
			_WSLobby._HeartManager.SetUnlimitHeart(int.Parse(GlobalVariable.c_gv.Daily_Spin_Target_Amount));
		}
		if (GlobalVariable.c_gv.Daily_Spin_TargetID == "8")
			Result8.SetActive(true);
		
		FireWorkEffect.SetActive(false);

		StartCoroutine("StartRewardEffect");
	}

	/// <summary>
	/// Checks ad availability again at click time and shows an ad only when the check returns 10;
	/// any other value that is not -1 locks the spin without showing an ad.
	/// </summary>
	public void DailyADSpinButtonClicked()
	{
		if (IsInSpin)
			return;

		if(c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
		{
			Close();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}

		int CheckCanADSpin = AdRewardManager.instance.IsAdRewardAvailable(10, -1);
		if (CheckCanADSpin == -1)
		{
			IsInSpin = false;
			IsADSpin = false;
			return;
		}

		IsInSpin = true;
		IsADSpin = true;
		
		// In that case IsInSpin stays true with no callback pending to release it.
		if(CheckCanADSpin == 10)
			AdRewardManager.instance.ShowAd(RewardAdSuccess, RewardAdFailed);
	}

	/// <summary>
	/// Called after a rewarded ad; no server request is sent here, and the wheel stops on whatever
	/// Daily_Spin_TargetID already holds.
	/// </summary>
	private void RewardAdSuccess()
	{
		Loading.instance.setObject(false);
		Loading.instance.setObject_K(false);			

		IsFlipperMoving = true;
		MoveFlipper();

		FlipperEffect.SetActive(true);
		if (GlobalVariable.c_gv.bEff_on == true)
			AudioController.Play(SoundCommon.DAILY_PRESENT);

		// Reuses the free-spin tween chain, so the same sector maths and reward handling apply.
		HOTween.To(Wheel.transform, 2f, new TweenParms().Prop("eulerAngles", new Vector3(0, 0, -3600), true).Ease(EaseType.Linear).OnComplete(CompleteDailyFreeSpinTween1));
	}

	/// <summary>
	/// Clears all spin flags so that the buttons and Close work again.
	/// </summary>
	private void RewardAdFailed()
	{
		IsInSpin = false;
		IsADSpin = false;
		IsFlipperMoving = false;	
	}

	/// <summary>
	/// Plays the fireworks, then after 4.4 s releases the spin lock, hides the result and resets
	/// the flipper.
	/// </summary>
	IEnumerator StartRewardEffect()
	{
		IsFlipperMoving = false;
		FireWorkEffect.SetActive(true);
		if (GlobalVariable.c_gv.bEff_on == true)
			AudioController.Play(SoundCommon.FIRE_WORKS);

		// Close and all spin buttons stay blocked for this whole wait because IsInSpin is still
		// true.
		yield return new WaitForSeconds(4.4f);

		IsInSpin = false;

		if (IsADSpin == true)
			IsADSpin = false;

		ResultItem.SetActive(false);
		Flipper.transform.eulerAngles = Vector3.zero;
	}
	#endregion

	/// <summary>
	/// MoveFlipper and MoveFlipper2 call each other through OnComplete, moving between 15 and 0
	/// degrees, until IsFlipperMoving is false; the next call then eases back to 0 and hides the
	/// effect.
	/// </summary>
	void MoveFlipper()
	{
		if (!IsFlipperMoving)
		{
			HOTween.To (Flipper.transform, 0.5f, new TweenParms ().Prop ("eulerAngles", new Vector3 (0, 0, 0)).Ease (EaseType.EaseOutElastic));
			FlipperEffect.SetActive(false);
			return;
		}

		// Each tick takes 0.1 s out to 15 degrees and 0.05 s back, so a cycle is about 0.15 s.
		HOTween.To (Flipper.transform, 0.1f, new TweenParms ().Ease (EaseType.EaseOutCirc).Prop ("eulerAngles", new Vector3 (0, 0, 15)).OnComplete (MoveFlipper2));
	}
		
	void MoveFlipper2()
	{
		if (!IsFlipperMoving)
		{
			HOTween.To (Flipper.transform, 0.5f, new TweenParms ().Prop ("eulerAngles", new Vector3 (0, 0, 0)).Ease (EaseType.EaseOutElastic));
			FlipperEffect.SetActive(false);
			return;
		}

		HOTween.To (Flipper.transform, 0.05f, new TweenParms ().Ease (EaseType.EaseOutCirc).Prop ("eulerAngles", new Vector3 (0, 0, 0)).OnComplete (MoveFlipper));
	}

	/// <summary>
	/// Each cycle shows the light for one interval and hides it for one; the interval is read again
	/// every wait, so changes apply at once.
	/// </summary>
	IEnumerator LightsBlinking()
	{
		while(LightsBlinkingInterval > 0)
		{
			LightEffect.SetActive(true);
			yield return new WaitForSeconds(LightsBlinkingInterval);
			LightEffect.SetActive(false);
			yield return new WaitForSeconds(LightsBlinkingInterval);
		}
	}

	#region Custom Methods
	/// <summary>
	/// Builds the reward label from the target ID and amount. For example, ID "1" with amount "500"
	/// gives "Coin X500", and ID "7" with amount "3" gives "3Hrs Unlimited Life". An ID that is not
	/// numeric, or is outside 1 to 8, throws.
	/// </summary>
	string GetDailySpinRewardName()
	{
		string RewardName = string.Empty;

		if(c_gv.APP_COUNTY == "Kr")
		{
			if(c_gv.Daily_Spin_TargetID == "7")
				RewardName = c_gv.Daily_Spin_Target_Amount + "시간 " + SpinRewardName_Kr[int.Parse(c_gv.Daily_Spin_TargetID) - 1];
			else
				RewardName = SpinRewardName_Kr[int.Parse(c_gv.Daily_Spin_TargetID) - 1] + " X" + c_gv.Daily_Spin_Target_Amount;
		}
		else
		{
			if(c_gv.Daily_Spin_TargetID == "7")
				RewardName = c_gv.Daily_Spin_Target_Amount + "Hrs " + SpinRewardName_En[int.Parse(c_gv.Daily_Spin_TargetID) - 1];
			else
				RewardName = SpinRewardName_En[int.Parse(c_gv.Daily_Spin_TargetID) - 1] + " X" + c_gv.Daily_Spin_Target_Amount;
		}

		return RewardName;
	}
	#endregion
}
