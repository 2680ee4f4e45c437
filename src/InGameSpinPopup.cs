/*
 * Runs an in-game spin-wheel popup that offers one of three spins at a time: free, rewarded ad, or
 * jewel. ShowPopup slides the panel in and starts a one-second EventTimer loop, which refreshes
 * the cooldown text and picks the one visible spin button. A click either posts a spin request
 * through c_network or shows an ad. The success path then runs a two-stage wheel tween that lands
 * on the slot for GlobalVariable.c_gv.IngameDailySpinID, shows the reward and plays fireworks. The
 * shared flags IsInSpin and IsTween block closing and re-entry while a spin or a slide is running.
 */
using UnityEngine;
using System.Collections;
using System;
using DorteRia.Global;
using DorteRia.Networks;
using Prime31;
using DorteRia.Define;
using System.Collections.Generic;
using BestHTTP;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class InGameSpinPopup : MonoBehaviour {
	public GameObject Main;
	public GameObject Switch;
	public Game _Game;

	/// <summary>
	/// Keeps the EventTimer coroutine looping. ShowPopup sets it and TweenCompClose clears it,
	/// which ends the loop on its next check.
	/// </summary>
	private bool IsThisPopupShowing = false;
	/// <summary>
	/// Set when a spin starts and cleared only when the spin fails or after the reward effect
	/// finishes. While it is set, Close, CloseWithAdditionalMoves, repeat clicks and button-state
	/// refreshes are all ignored.
	/// </summary>
	private bool IsInSpin = false;
	/// <summary>
	/// Marks that the current spin was paid for by an ad, so a successful result must not consume
	/// the free spin or restart its cooldown.
	/// </summary>
	private bool IsADSpin = false;
	/// <summary>
	/// Drives the flipper ping-pong between MoveFlipper and MoveFlipper2. Clearing it makes the
	/// next step ease the flipper back to 0 and stop.
	/// </summary>
	private bool IsFlipperMoving = false;

	// func btns
	public GameObject FreeSpinButton;
	public GameObject ADSpinButton;
	public GameObject JewelSpinButton;

	// Spin Item
	public GameObject Wheel;
	public GameObject Lights;
	public GameObject LightEffect;
	public GameObject Flipper;
	public GameObject FlipperEffect;
	public GameObject ResultItem;
	public GameObject ResultRewardImage;
	public GameObject NameItem;
	public GameObject NameItem_kr;
	public GameObject FireWorkEffect;

	// text objs
	public GameObject LuckySpinTitle;
	public GameObject LuckySpinTitle_kr;
	public GameObject FreeSpinEnabled;
	public GameObject FreeSpinEnabledDescText;
	public GameObject FreeSpinEnabledDescText_kr;
	public GameObject FreeSpinInCoolTime;
	public GameObject FreeSpinInCoolTimeDescText;
	public GameObject FreeSpinInCoolTimeDescText_kr;
	public GameObject FreeSpinInCoolTimer;
	/// <summary>
	/// Reward names for the "Kr" country setting, in slot order: index = IngameDailySpinID - 1. It
	/// must stay parallel to SpinRewardName_En.
	/// </summary>
	private List<string> SpinRewardName_Kr = new List<string> {"+5 이동 횟수","+15 이동 횟수","다트","장난감 삽","컬러 풍선","오리 망치"};
	private List<string> SpinRewardName_En = new List<string> {"+5 Moves","+15 Moves","Dart", "Toy Shovel", "Color Ballon", "Duck Hammer"};

	/// <summary>
	/// Last button state shown (0 free, 1 ad, 2 jewel). -1 means none, so the next
	/// SetLuckySpinState call always applies its state.
	/// </summary>
	private int PrevSpinStateIndex = -1;
	/// <summary>
	/// Half-period in seconds of the LightsBlinking loop. Any value of 0 or less ends that
	/// coroutine, 0.5 is the idle rate, and 0.1 is the faster rate used during a jewel spin.
	/// </summary>
	private float LightsBlinkingInterval = 0.5f;

	/// <summary>
	/// True while the open or close slide is running. ShowPopup uses it to skip restarting the
	/// slide, and both close methods use it to ignore repeated clicks.
	/// </summary>
	private bool IsTween = false;

	/// <summary>
	/// Shows either the "_kr" text objects or the plain ones, depending on APP_COUNTY, and hides
	/// the other set, including the "Text"/"Text_kr" children of all three buttons. The title
	/// string is written to LuckySpinTitle in both branches.
	/// </summary>
	void InitText() {
		if(GlobalVariable.c_gv.APP_COUNTY == "Kr") {
			LuckySpinTitle.SetActive(false);
			FreeSpinEnabledDescText.SetActive(false);
			FreeSpinInCoolTimeDescText.SetActive(false);

			LuckySpinTitle_kr.SetActive(true);
			FreeSpinEnabledDescText_kr.SetActive(true);
			FreeSpinInCoolTimeDescText_kr.SetActive(true);

			FreeSpinButton.transform.Find("Text").gameObject.SetActive(false);
			ADSpinButton.transform.Find("Text").gameObject.SetActive(false);
			JewelSpinButton.transform.Find("Text").gameObject.SetActive(false);

			FreeSpinButton.transform.Find("Text_kr").gameObject.SetActive(true);
			ADSpinButton.transform.Find("Text_kr").gameObject.SetActive(true);
			JewelSpinButton.transform.Find("Text_kr").gameObject.SetActive(true);

			LuckySpinTitle.GetComponent<EasyFontTextMesh>().Text = "데일리 스핀";
		}
		else {
			LuckySpinTitle.SetActive(true);
			FreeSpinEnabledDescText.SetActive(true);
			FreeSpinInCoolTimeDescText.SetActive(true);

			LuckySpinTitle_kr.SetActive(false);
			FreeSpinEnabledDescText_kr.SetActive(false);
			FreeSpinInCoolTimeDescText_kr.SetActive(false);

			FreeSpinButton.transform.Find("Text").gameObject.SetActive(true);
			ADSpinButton.transform.Find("Text").gameObject.SetActive(true);
			JewelSpinButton.transform.Find("Text").gameObject.SetActive(true);

			FreeSpinButton.transform.Find("Text_kr").gameObject.SetActive(false);
			ADSpinButton.transform.Find("Text_kr").gameObject.SetActive(false);
			JewelSpinButton.transform.Find("Text_kr").gameObject.SetActive(false);

			LuckySpinTitle.GetComponent<EasyFontTextMesh>().Text = "LUCKY SPIN";
		}
	}

	/// <summary>
	/// Sends a fire-and-forget form POST to the respin impression URL. Entries with a null value
	/// are logged and left out, so a missing user id still sends the action and device fields.
	/// </summary>
	private void CallforRespinImpression(Dictionary<string, string> _obj)
	{
		HTTPRequest request = new HTTPRequest (new System.Uri(DorteRia.Define.c_url.RESPIN_IMPRESSION), OnRequestFinished);
		foreach (KeyValuePair<string, string> pair in _obj) {
			if (pair.Value == null) {
				Debug.LogWarning(pair.Key + " value is null");
			} else {
				request.AddField (pair.Key, pair.Value);
			}
		}
		
		request.Send ();
	}
	
	/// <summary>
	/// Reduces the request outcome to a code: 0 for a successful response, -1 for a failed response
	/// or an error, and 1 for either timeout. Any other state leaves 0. Only a non-zero code is
	/// acted on, and that is just a log line.
	/// </summary>
	private void OnRequestFinished(HTTPRequest _request, HTTPResponse response)
	{
		int error = 0;

		switch (_request.State) {
		case BestHTTP.HTTPRequestStates.Finished:
			if (_request.Response.IsSuccess) {
				error = 0;
			} else {
				error = -1;
			}
			break;
			
		case BestHTTP.HTTPRequestStates.Error:
			error = -1;
			break;
			
		case BestHTTP.HTTPRequestStates.ConnectionTimedOut:
			error = 1;
			break;
			
		case BestHTTP.HTTPRequestStates.TimedOut:
			error = 1;
			break;
		}
		
		if (error == 0) {
		}
		else {
			
			Debug.Log ("error");
		}
	}

	/// <summary>
	/// The user id comes from myInfo.uid when logged in, else the guest uid when isFBLogin is set,
	/// else sCid. Close builds the same user field.
	/// </summary>
	public void ShowPopup()
	{
		Dictionary<string,string> _obj = new Dictionary<string, string>();
		if(GlobalVariable.c_gv.bLogin){
			_obj.Add("user", GlobalVariable.c_gv.myInfo.uid);
		}else if(GlobalVariable.c_gv.isFBLogin){
			_obj.Add("user", GlobalVariable.c_gv.sGuest_uid);
		}else{
			_obj.Add("user", GlobalVariable.c_gv.sCid);
		}
		_obj.Add("action", "respin_popup");
		_obj.Add ("device", "android");
		CallforRespinImpression (_obj);

		// Resetting to -1 makes the first EventTimer tick apply the button state again, even if it
		// matches the state from the last time the popup was open.
		PrevSpinStateIndex = -1;
		IsThisPopupShowing = true;
		IsFlipperMoving = false;
		IsInSpin = false;
		IsADSpin = false;
		InitText();
		// The timer starts on every ShowPopup call, and the early return below does not skip it.
		StartCoroutine(EventTimer());
		FlipperEffect.SetActive(false);
		ResultItem.SetActive(false);

		GlobalVariable.c_gv.bShowPopup = true;
		
		// If a slide is already running, the popup state above is still reset, but the fade-in
		// sound, the background and the slide are not restarted.
		if(IsTween == true) {
			return;
		}
		
		if(GlobalVariable.c_gv.bEff_on == true) {
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);
		}

		_Game.BlackBg.SetActive(true);
		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_INGAMESPIN;
		GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
		IsTween = true;
		
		// Places the panel 900 units above its resting point, so the tween below can slide it down
		// to y = 0.
		Main.transform.localPosition = new Vector3(0, 900, -30.4f);
		Switch.SetActive(true);
		
		// Short squash to (1.05, 0.95) at 0.3 s, then a return to unit scale at 0.4 s. Both are
		// timed to play while the 0.5 s slide settles.
		Holoville.HOTween.HOTween.To(Main.transform, 0.05f, new Holoville.HOTween.TweenParms()
		                             .Prop("localScale", new Vector3(1.05f, 0.95f, 1.0f))
		                             .Ease(Holoville.HOTween.EaseType.EaseOutCirc).Delay(0.3f));
		Holoville.HOTween.HOTween.To(Main.transform, 0.05f, new Holoville.HOTween.TweenParms()
		                             .Prop("localScale", new Vector3(1,1,1))
		                             .Ease(Holoville.HOTween.EaseType.EaseInCirc).Delay(0.4f));
		Holoville.HOTween.HOTween.To(Main.transform, 0.5f, new Holoville.HOTween.TweenParms()
		                             .Prop("localPosition", new Vector3(0, 0, -30.4f))
		                             .Ease(Holoville.HOTween.EaseType.EaseOutBack)
		                             .OnComplete(TweenComp));
	}
	
	/// <summary>
	/// Called when the slide-in finishes. It starts an endless yoyo pulse on all three buttons,
	/// whether visible or not, and only then releases IsTween so Close can run. TweenCompClose
	/// kills these pulses.
	/// </summary>
	public void TweenComp() {
		Holoville.HOTween.HOTween.To(FreeSpinButton.transform, 0.5f, new Holoville.HOTween.TweenParms()
		                             .Prop("localScale", new Vector3(1.06f, 1.06f, 1f))
		                             .Ease(Holoville.HOTween.EaseType.EaseOutCubic).Loops(int.MaxValue, Holoville.HOTween.LoopType.Yoyo));
		Holoville.HOTween.HOTween.To(ADSpinButton.transform, 0.5f, new Holoville.HOTween.TweenParms()
		                             .Prop("localScale", new Vector3(1.06f, 1.06f, 1f))
		                             .Ease(Holoville.HOTween.EaseType.EaseOutCubic).Loops(int.MaxValue, Holoville.HOTween.LoopType.Yoyo));
		Holoville.HOTween.HOTween.To(JewelSpinButton.transform, 0.5f, new Holoville.HOTween.TweenParms()
		                             .Prop("localScale", new Vector3(1.06f, 1.06f, 1f))
		                             .Ease(Holoville.HOTween.EaseType.EaseOutCubic).Loops(int.MaxValue, Holoville.HOTween.LoopType.Yoyo));
		IsTween = false;
	}

	/// <summary>
	/// Refreshes the timer text and the button state at once, then once per second for as long as
	/// the popup is showing.
	/// </summary>
	private IEnumerator EventTimer()
	{
		while(IsThisPopupShowing)
		{
			SetLuckySpinTimer();
			SetLuckySpinState();

			yield return new WaitForSeconds (1.0f);
		}
	}

	/// <summary>
	/// When the free spin is used up (IngameDailySpin == 0), shows the cooldown block with the
	/// remaining seconds formatted as hours:minutes:seconds. Total hours are used, so 3725 s reads
	/// "01:02:05" and 172800 s reads "48:00:00".
	/// </summary>
	private void SetLuckySpinTimer()
	{
		if (GlobalVariable.c_gv.IngameDailySpin == 0) {
			FreeSpinEnabled.SetActive(false);
			FreeSpinInCoolTime.SetActive(true);

			TimeSpan _time = TimeSpan.FromSeconds((int)GlobalVariable.c_gv.IngameDailySpinLeftTime);
			string tempTimeStr = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)_time.TotalHours, _time.Minutes, _time.Seconds);

			FreeSpinInCoolTimer.GetComponent<EasyFontTextMesh>().Text = tempTimeStr;
		}
		else {
			FreeSpinEnabled.SetActive(true);
			FreeSpinInCoolTime.SetActive(false);
		}
	}

	/// <summary>
	/// Chooses the state: 0 if the free spin is available, else 1 if an ad reward is available,
	/// else 2 (jewel). It touches objects only when the state changes, and never during a spin, so
	/// the visible button cannot switch under a running spin.
	/// </summary>
	private void SetLuckySpinState()
	{
		if (IsInSpin) {
			return;
		}
		int SpinStateIndex = -1;

		if (GlobalVariable.c_gv.IngameDailySpin == 1) {
			SpinStateIndex = 0;
		}
		else {
			// A return of -1 means no ad reward is available. LuckyADSpinButtonClicked reads the
			// same call.
			int temp = AdRewardManager.instance.IsAdRewardAvailable(11, -1);
			if (temp != -1) {
				SpinStateIndex = 1;
			}
			else {
				SpinStateIndex = 2;
			}
		}
		
		if (SpinStateIndex != PrevSpinStateIndex) {
			if (SpinStateIndex == 0) {
				FreeSpinButton.SetActive(true);
				ADSpinButton.SetActive(false);
				JewelSpinButton.SetActive(false);

				FreeSpinButton.GetComponent<BoxCollider>().enabled = true;
				ADSpinButton.GetComponent<BoxCollider>().enabled = false;
				JewelSpinButton.GetComponent<BoxCollider>().enabled = false;

				Lights.SetActive(false);
				// A negative interval ends any running LightsBlinking loop at its next check.
				LightsBlinkingInterval = -1;
			}
			else if (SpinStateIndex == 1) {
				FreeSpinButton.SetActive(false);
				ADSpinButton.SetActive(true);
				JewelSpinButton.SetActive(false);

				FreeSpinButton.GetComponent<BoxCollider>().enabled = false;
				ADSpinButton.GetComponent<BoxCollider>().enabled = true;
				JewelSpinButton.GetComponent<BoxCollider>().enabled = false;
				
				Lights.SetActive(false);
				LightsBlinkingInterval = -1;
			}
			else if (SpinStateIndex == 2) {
				FreeSpinButton.SetActive(false);
				ADSpinButton.SetActive(false);
				JewelSpinButton.SetActive(true);
				
				FreeSpinButton.GetComponent<BoxCollider>().enabled = false;
				ADSpinButton.GetComponent<BoxCollider>().enabled = false;
				JewelSpinButton.GetComponent<BoxCollider>().enabled = true;
				
				Lights.SetActive(true);
				LightsBlinkingInterval = 0.5f;

				// Started by name. It runs until a later state change sets LightsBlinkingInterval
				// to 0 or less.
				StartCoroutine("LightsBlinking");
			}

			PrevSpinStateIndex = SpinStateIndex;
		}
	}

	/// <summary>
	/// Refused during a slide or a spin. Unlike CloseWithAdditionalMoves, it also reports a
	/// "respin_popup_none_close" impression before sliding the panel back up.
	/// </summary>
	public void Close() {
		if(IsTween == true || IsInSpin == true) {
			return;
		}
		
		if(GlobalVariable.c_gv.bEff_on == true) {
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
		}

		Dictionary<string,string> _obj = new Dictionary<string, string>();
		if(GlobalVariable.c_gv.bLogin){
			_obj.Add("user", GlobalVariable.c_gv.myInfo.uid);
		}else if(GlobalVariable.c_gv.isFBLogin){
			_obj.Add("user", GlobalVariable.c_gv.sGuest_uid);
		}else{
			_obj.Add("user", GlobalVariable.c_gv.sCid);
		}
		_obj.Add("action", "respin_popup_none_close");
		_obj.Add ("device", "android");
		CallforRespinImpression (_obj);
		
		IsTween = true;
		Holoville.HOTween.HOTween.To(Main.transform, 0.3f, new Holoville.HOTween.TweenParms()
		                             .Prop("localPosition", new Vector3(0, 900, -30.4f))
		                             .Ease(Holoville.HOTween.EaseType.EaseInBack)
		                             .OnComplete(TweenCompClose));
	}

	/// <summary>
	/// Same slide-out as Close but without the impression call. StartRewardEffect uses it after a
	/// move reward, and it clears IsInSpin first so this guard does not refuse the close.
	/// </summary>
	public void CloseWithAdditionalMoves() {
		if(IsTween == true || IsInSpin == true) {
			return;
		}
		
		if(GlobalVariable.c_gv.bEff_on == true) {
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
		}
		
		IsTween = true;
		Holoville.HOTween.HOTween.To(Main.transform, 0.3f, new Holoville.HOTween.TweenParms()
		                             .Prop("localPosition", new Vector3(0, 900, -30.4f))
		                             .Ease(Holoville.HOTween.EaseType.EaseInBack)
		                             .OnComplete(TweenCompClose));
	}
	
	/// <summary>
	/// Runs after the slide-out. The shared background and bShowPopup are cleared only when no
	/// other popup is queued in POPUP_MANAGER. Clearing IsThisPopupShowing ends EventTimer, and the
	/// button pulses from TweenComp are killed here.
	/// </summary>
	public void TweenCompClose() {
		if(POPUP_DEFINE.POPUP_MANAGER.Count == 0) {
			GlobalVariable.c_gv.bShowPopup = false;
			
			_Game.BlackBg.SetActive(false);
		}
		
		POPUP_DEFINE.POPUP_STATE = 0;
		IsTween = false;
		Switch.SetActive(false);
		IsThisPopupShowing = false;

		Holoville.HOTween.HOTween.Kill(FreeSpinButton.transform);
		Holoville.HOTween.HOTween.Kill(ADSpinButton.transform);
		Holoville.HOTween.HOTween.Kill(JewelSpinButton.transform);
	}

	/// <summary>
	/// The offline check comes after the spin guard, so Close, which also refuses during a spin, is
	/// only reached when no spin is running.
	/// </summary>
	public void LuckyFreeSpinButtonClicked() 
	{
		if (IsInSpin) {
			return;
		}

		if (GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
		{
			Close ();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}

		// Set before the request, so double taps while the response is pending are ignored.
		IsInSpin = true;

		Dictionary<string, string> _obj = new Dictionary<string, string>();
		// "type" is "0" here and "1" in LuckyJewelSpinButtonClicked. Apart from that the two
		// requests are built the same way.
		_obj.Add("type", "0");
		_obj.Add("device", "android");
		_obj.Add("userversion", "162");
		
		// Logged-in users send the access token. Others send device ids, plus the guest uid and
		// the INGAME_SPIN URL when isFBLogin is set, or the INGAME_SPIN_NF URL otherwise.
		if(GlobalVariable.c_gv.bLogin)
		{
			_obj.Add("access_token", c_facebook.s_userAccessToken);
			c_network.setPost(c_url.INGAME_SPIN, _obj, 68, false);
		}
		else {
			_obj.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
			_obj.Add("ccid", GlobalVariable.c_gv.sCid);
			if(GlobalVariable.c_gv.isFBLogin) {
				_obj.Add("uid", GlobalVariable.c_gv.sGuest_uid);
				c_network.setPost(c_url.INGAME_SPIN, _obj, 68, false);
			}
			else {
				c_network.setPost(c_url.INGAME_SPIN_NF, _obj, 68, false);
			}
		}

		// Removing before adding keeps exactly one subscription, even if earlier clicks left one
		// behind.
		c_network.onCompleteIngameSpin -= CompleteLuckyFreeSpin;
		c_network.onCompleteIngameSpin += CompleteLuckyFreeSpin;
	}

	/// <summary>
	/// The handler unsubscribes itself first, so each request drives at most one completion. With
	/// no result data, it only clears the spin flags so the player can try again.
	/// </summary>
	private void CompleteLuckyFreeSpin(bool IsResultDataExisted) {
		c_network.onCompleteIngameSpin -= CompleteLuckyFreeSpin;

		Loading.instance.setObject(false);
		Loading.instance.setObject_K(false);

		if (IsResultDataExisted == true) {
			// Only a real free spin marks the spin as used and starts the cooldown. 172800 seconds
			// shows as 48:00:00 in SetLuckySpinTimer.
			if (IsADSpin == false) {
				GlobalVariable.c_gv.IngameDailySpin = 0;
				GlobalVariable.c_gv.IngameDailySpinLeftTime = 172800;
			}

			IsFlipperMoving = true;
			MoveFlipper();
			FlipperEffect.SetActive(true);
			if (GlobalVariable.c_gv.bEff_on == true) {
				AudioController.Play(SoundCommon.DAILY_PRESENT);
			}

			// First stage: ten full turns (-3600 degrees, relative) at constant speed while the
			// flipper rattles. The landing angle is chosen only in the next stage.
			Holoville.HOTween.HOTween.To(Wheel.transform, 2.0f, new Holoville.HOTween.TweenParms()
			                             .Prop("eulerAngles", new Vector3(0, 0, -3600), true)
			                             .Ease(Holoville.HOTween.EaseType.Linear)
			                             .OnComplete(CompleteLuckyFreeSpinTween1));
		}
		else {
			IsInSpin = false;

			if (IsADSpin == true) {
				IsADSpin = false;
			}
		}
	}

	/// <summary>
	/// Computes how far the wheel is from the target slot angle for IngameDailySpinID, then turns
	/// it by -2880 - relative_z. The end angle is therefore z - 2880 - (z - target) = target -
	/// 2880, the same as the target modulo 360 (2880 is eight turns). For example, with z = 0 and
	/// ID "2", relative_z = -22.5, the turn is -2857.5 and the wheel stops at 22.5.
	/// </summary>
	private void CompleteLuckyFreeSpinTween1() {
		float relative_z = 0.0f;

		if (GlobalVariable.c_gv.IngameDailySpinID == "1") {
			relative_z = Wheel.transform.localEulerAngles.z - 202.5f;
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "2") {
			relative_z = Wheel.transform.localEulerAngles.z - 22.5f;
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "3") {
			relative_z = Wheel.transform.localEulerAngles.z - 337.5f;
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "4") {
			relative_z = Wheel.transform.localEulerAngles.z - 157.5f;
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "5") {
			relative_z = Wheel.transform.localEulerAngles.z - 67.5f;
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "6") {
			relative_z = Wheel.transform.localEulerAngles.z - 247.5f;
		}

		Holoville.HOTween.HOTween.To(Wheel.transform, 2.0f, new Holoville.HOTween.TweenParms()
		                             .Prop("eulerAngles", new Vector3(0, 0, -2880-relative_z), true)
		                             .Ease(Holoville.HOTween.EaseType.EaseOutCirc)
		                             .OnComplete(CompleteLuckyFreeSpinTween2));
	}

	/// <summary>
	/// Runs when the wheel stops. It stops the flipper loop, shows the localized reward name and
	/// the icon for the slot, then starts the reward effect. FireWorkEffect is turned off first so
	/// that activating it again in StartRewardEffect restarts it.
	/// </summary>
	private void CompleteLuckyFreeSpinTween2() {
		IsFlipperMoving = false;

		ResultItem.SetActive(true);
		if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
			NameItem.SetActive(false);
			NameItem_kr.SetActive(true);
			NameItem_kr.GetComponent<EasyFontTextMesh>().Text = GetDailySpinRewardName();
		}
		else {
			NameItem.SetActive(true);
			NameItem_kr.SetActive(false);
			NameItem.GetComponent<tk2dTextMesh>().text = GetDailySpinRewardName();
		}

		if (GlobalVariable.c_gv.IngameDailySpinID == "1") {
			ResultRewardImage.GetComponent<tk2dSprite>().SetSprite("Icon_Item5");
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "2") {
			ResultRewardImage.GetComponent<tk2dSprite>().SetSprite("icon_15move");
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "3") {
			ResultRewardImage.GetComponent<tk2dSprite>().SetSprite("Icon_Item1");
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "4") {
			ResultRewardImage.GetComponent<tk2dSprite>().SetSprite("Icon_Item2");
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "5") {
			ResultRewardImage.GetComponent<tk2dSprite>().SetSprite("Icon_Item3");
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "6") {
			ResultRewardImage.GetComponent<tk2dSprite>().SetSprite("Icon_Item4");
		}

		FireWorkEffect.SetActive(false);
		StartCoroutine("StartRewardEffect");
	}

	/// <summary>
	/// The jewel check comes before the spin guard, so a player with fewer than 6 jewels is always
	/// redirected. This popup's id and then the jewel shop's id are added to POPUP_MANAGER, and the
	/// jewel path is set to the daily-spin path before closing.
	/// </summary>
	public void LuckyJewelSpinButtonClicked() 
	{
		if (GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
		{
			Close ();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}

		if (GlobalVariable.c_gv.myInfo.jewel < 6) {
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMESPIN);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
			GlobalVariable.c_gv.Jewel_path = GlobalVariable.c_gv.Jewel_path_dailyspin;

			Close();
			return;
		}

		if (IsInSpin) {
			return;
		}

		IsInSpin = true;
				
		Dictionary<string, string> _obj = new Dictionary<string, string>();
		_obj.Add("type", "1");
		_obj.Add("device", "android");
		_obj.Add("userversion", "162");
		
		if(GlobalVariable.c_gv.bLogin)
		{
			_obj.Add("access_token", c_facebook.s_userAccessToken);
			c_network.setPost(c_url.INGAME_SPIN, _obj, 68, false);
		}
		else {
			_obj.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
			_obj.Add("ccid", GlobalVariable.c_gv.sCid);
			if(GlobalVariable.c_gv.isFBLogin) {
				_obj.Add("uid", GlobalVariable.c_gv.sGuest_uid);
				c_network.setPost(c_url.INGAME_SPIN, _obj, 68, false);
			}
			else {
				c_network.setPost(c_url.INGAME_SPIN_NF, _obj, 68, false);
			}
		}

		c_network.onCompleteIngameSpin -= CompleteLuckyJewelSpin;
		c_network.onCompleteIngameSpin += CompleteLuckyJewelSpin;
	}

	/// <summary>
	/// Same flow as CompleteLuckyFreeSpin, but it never touches the free-spin cooldown. It speeds
	/// the light blinking up to 0.1 s for the length of the spin.
	/// </summary>
	private void CompleteLuckyJewelSpin(bool IsResultDataExisted) {
		c_network.onCompleteIngameSpin -= CompleteLuckyJewelSpin;

		Loading.instance.setObject(false);
		Loading.instance.setObject_K(false);
		
		if (IsResultDataExisted == true) {
			IsFlipperMoving = true;
			MoveFlipper();
			FlipperEffect.SetActive(true);
			if (GlobalVariable.c_gv.bEff_on == true) {
				AudioController.Play(SoundCommon.DAILY_PRESENT);
			}

			LightsBlinkingInterval = 0.1f;

			Holoville.HOTween.HOTween.To(Wheel.transform, 2.0f, new Holoville.HOTween.TweenParms()
			                             .Prop("eulerAngles", new Vector3(0, 0, -3600), true)
			                             .Ease(Holoville.HOTween.EaseType.Linear)
			                             .OnComplete(CompleteLuckyJewelSpinTween1));
		}
		else {
			IsInSpin = false;
		}
	}

	/// <summary>
	/// Identical landing math to CompleteLuckyFreeSpinTween1: the wheel ends at the slot angle
	/// minus eight full turns.
	/// </summary>
	private void CompleteLuckyJewelSpinTween1() {
		float relative_z = 0.0f;

		if (GlobalVariable.c_gv.IngameDailySpinID == "1") {
			relative_z = Wheel.transform.localEulerAngles.z - 202.5f;
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "2") {
			relative_z = Wheel.transform.localEulerAngles.z - 22.5f;
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "3") {
			relative_z = Wheel.transform.localEulerAngles.z - 337.5f;
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "4") {
			relative_z = Wheel.transform.localEulerAngles.z - 157.5f;
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "5") {
			relative_z = Wheel.transform.localEulerAngles.z - 67.5f;
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "6") {
			relative_z = Wheel.transform.localEulerAngles.z - 247.5f;
		}

		Holoville.HOTween.HOTween.To(Wheel.transform, 2.0f, new Holoville.HOTween.TweenParms()
		                             .Prop("eulerAngles", new Vector3(0, 0, -2880-relative_z), true)
		                             .Ease(Holoville.HOTween.EaseType.EaseOutCirc)
		                             .OnComplete(CompleteLuckyJewelSpinTween2));
	}

	/// <summary>
	/// Returns the lights to the idle 0.5 s blink before showing the reward the same way as the
	/// free spin.
	/// </summary>
	private void CompleteLuckyJewelSpinTween2() {
		IsFlipperMoving = false;

		LightsBlinkingInterval = 0.5f;

		ResultItem.SetActive(true);
		if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
			NameItem.SetActive(false);
			NameItem_kr.SetActive(true);
			NameItem_kr.GetComponent<EasyFontTextMesh>().Text = GetDailySpinRewardName();
		}
		else {
			NameItem.SetActive(true);
			NameItem_kr.SetActive(false);
			NameItem.GetComponent<tk2dTextMesh>().text = GetDailySpinRewardName();
		}

		if (GlobalVariable.c_gv.IngameDailySpinID == "1") {
			ResultRewardImage.GetComponent<tk2dSprite>().SetSprite("Icon_Item5");
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "2") {
			ResultRewardImage.GetComponent<tk2dSprite>().SetSprite("icon_15move");
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "3") {
			ResultRewardImage.GetComponent<tk2dSprite>().SetSprite("Icon_Item1");
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "4") {
			ResultRewardImage.GetComponent<tk2dSprite>().SetSprite("Icon_Item2");
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "5") {
			ResultRewardImage.GetComponent<tk2dSprite>().SetSprite("Icon_Item3");
		}
		if (GlobalVariable.c_gv.IngameDailySpinID == "6") {
			ResultRewardImage.GetComponent<tk2dSprite>().SetSprite("Icon_Item4");
		}

		FireWorkEffect.SetActive(false);
		StartCoroutine("StartRewardEffect");
	}

	/// <summary>
	/// A return of -1 means no ad reward, and the spin is refused. Otherwise the spin flags are set
	/// before the ad is shown, so further taps are blocked until RewardAdSuccess or RewardAdFailed.
	/// </summary>
	public void LuckyADSpinButtonClicked() {
		if (IsInSpin) {
			return;
		}
				
		if (GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
		{
			Close ();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}

		int temp = AdRewardManager.instance.IsAdRewardAvailable(11, -1);
		if (temp == -1) {
			IsInSpin = false;
			IsADSpin = false;
			return;
		}

		IsInSpin = true;
		IsADSpin = true;
		if (temp == 11) {
			AdRewardManager.instance.ShowAd(RewardAdSuccess, RewardAdFailed);
		}
	}

	/// <summary>
	/// No spin request is posted on this path. It reuses the free-spin tween chain, so the landing
	/// slot and the reward come from IngameDailySpinID as it stands, and IsADSpin keeps the free
	/// spin unspent.
	/// </summary>
	private void RewardAdSuccess() {
		Loading.instance.setObject(false);
		Loading.instance.setObject_K(false);
		
		IsFlipperMoving = true;
		MoveFlipper();
		FlipperEffect.SetActive(true);
		if (GlobalVariable.c_gv.bEff_on == true) {
			AudioController.Play(SoundCommon.DAILY_PRESENT);
		}
		
		Holoville.HOTween.HOTween.To(Wheel.transform, 2.0f, new Holoville.HOTween.TweenParms()
		                             .Prop("eulerAngles", new Vector3(0, 0, -3600), true)
		                             .Ease(Holoville.HOTween.EaseType.Linear)
		                             .OnComplete(CompleteLuckyFreeSpinTween1));
	}
	
	/// <summary>
	/// Releases every spin flag, so the popup can be closed or spun again after the ad did not
	/// complete.
	/// </summary>
	private void RewardAdFailed() {
		IsInSpin = false;
		IsADSpin = false;
		IsFlipperMoving = false;
	}

	/// <summary>
	/// Plays fireworks for 4.4 s, then releases the spin. Slot IDs "1" and "2" grant 5 or 15 moves:
	/// the popup queue is cleared, the popup closes and play resumes. Other slots leave the popup
	/// open and only hide the result.
	/// </summary>
	IEnumerator StartRewardEffect() {
		IsFlipperMoving = false;

		FireWorkEffect.SetActive(true);
		if (GlobalVariable.c_gv.bEff_on == true) {
			AudioController.Play(SoundCommon.FIRE_WORKS);
		}

		yield return new WaitForSeconds(4.4f);

		// Must be cleared before CloseWithAdditionalMoves below, or its guard would refuse to
		// close.
		IsInSpin = false;

		if (IsADSpin == true) {
			IsADSpin = false;
		}

		if (GlobalVariable.c_gv.IngameDailySpinID == "1") {
			_Game.JewelUI.GetComponent<Jewel_UI>().HideUI();
			POPUP_DEFINE.POPUP_MANAGER.Clear();
			
			CloseWithAdditionalMoves();
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			GameDefine.isTouch = true;
			
			_Game.AddMovesBy(5);
			// Reset to "0" so the second check below cannot also match.
			GlobalVariable.c_gv.IngameDailySpinID = "0";
			GlobalVariable.c_gv.bShowPopup = false;
			POPUP_DEFINE.POPUP_STATE = 0;
		}
		
		if (GlobalVariable.c_gv.IngameDailySpinID == "2") {
			_Game.JewelUI.GetComponent<Jewel_UI>().HideUI();
			POPUP_DEFINE.POPUP_MANAGER.Clear();
			
			CloseWithAdditionalMoves();
			GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
			GameDefine.isTouch = true;
			
			_Game.AddMovesBy(15);
			GlobalVariable.c_gv.IngameDailySpinID = "0";
			GlobalVariable.c_gv.bShowPopup = false;
			POPUP_DEFINE.POPUP_STATE = 0;
		}

		ResultItem.SetActive(false);

		// Snaps the flipper back to rest for the next spin.
		Flipper.transform.eulerAngles = Vector3.zero;
	}

	/// <summary>
	/// Each step tilts the flipper to 15 degrees in 0.1 s, and MoveFlipper2 brings it back to 0 in
	/// 0.05 s, a 0.15 s cycle. It repeats until IsFlipperMoving is false, then eases to 0 and hides
	/// the flipper effect.
	/// </summary>
	private void MoveFlipper() {
		if (IsFlipperMoving == false) {
			Holoville.HOTween.HOTween.To(Flipper.transform, 0.5f, new Holoville.HOTween.TweenParms()
			                             .Prop("eulerAngles", new Vector3(0, 0, 0))
			                             .Ease(Holoville.HOTween.EaseType.EaseOutElastic));
			FlipperEffect.SetActive(false);
			return;
		}

		Holoville.HOTween.HOTween.To(Flipper.transform, 0.1f, new Holoville.HOTween.TweenParms()
		                             .Ease(Holoville.HOTween.EaseType.EaseOutCirc)
		                             .Prop("eulerAngles", new Vector3(0, 0, 15))
		                             .OnComplete(MoveFlipper2));
	}

	private void MoveFlipper2() {
		if (IsFlipperMoving == false) {
			Holoville.HOTween.HOTween.To(Flipper.transform, 0.5f, new Holoville.HOTween.TweenParms()
			                             .Prop("eulerAngles", new Vector3(0, 0, 0))
			                             .Ease(Holoville.HOTween.EaseType.EaseOutElastic));
			FlipperEffect.SetActive(false);
			return;
		}
		Holoville.HOTween.HOTween.To(Flipper.transform, 0.05f, new Holoville.HOTween.TweenParms()
		                             .Ease(Holoville.HOTween.EaseType.EaseOutCirc)
		                             .Prop("eulerAngles", new Vector3(0, 0, 0))
		                             .OnComplete(MoveFlipper));
	}

	/// <summary>
	/// Toggles the light effect with the current interval. The interval is read again on each wait,
	/// so the speed can change while the loop runs. It exits after a full on/off cycle once the
	/// interval is 0 or less.
	/// </summary>
	IEnumerator LightsBlinking() {
		while (LightsBlinkingInterval > 0) {
			LightEffect.SetActive(true);
			yield return new WaitForSeconds(LightsBlinkingInterval);
			LightEffect.SetActive(false);
			yield return new WaitForSeconds(LightsBlinkingInterval);
		}
	}

	/// <summary>
	/// IngameDailySpinID must be "1" to "6". IDs 1 and 2 are plain move names. The others add " X"
	/// and the qty from the entry at the same index in c_xml.DailyJewelSpinInfoObj, so ID "4" in
	/// the English list gives "Toy Shovel X" followed by that qty.
	/// </summary>
	private string GetDailySpinRewardName() {
		string res = string.Empty;
		if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
			if (GlobalVariable.c_gv.IngameDailySpinID == "1" || GlobalVariable.c_gv.IngameDailySpinID == "2") {
				res = SpinRewardName_Kr[int.Parse(GlobalVariable.c_gv.IngameDailySpinID)-1];
			}
			else {
				res = SpinRewardName_Kr[int.Parse(GlobalVariable.c_gv.IngameDailySpinID)-1] + " X" + c_xml.DailyJewelSpinInfoObj[int.Parse(GlobalVariable.c_gv.IngameDailySpinID)-1]["qty"];
			}
		}
		else {
			if (GlobalVariable.c_gv.IngameDailySpinID == "1" || GlobalVariable.c_gv.IngameDailySpinID == "2") {
				res = SpinRewardName_En[int.Parse(GlobalVariable.c_gv.IngameDailySpinID)-1];
			}
			else {
				res = SpinRewardName_En[int.Parse(GlobalVariable.c_gv.IngameDailySpinID)-1] + " X" + c_xml.DailyJewelSpinInfoObj[int.Parse(GlobalVariable.c_gv.IngameDailySpinID)-1]["qty"];
			}
		}

		return res;
	}
}
