/*
 * Shows a reward popup with two choices: a plain reward, or a doubled one that first needs a
 * rewarded ad. Both paths end in RequestWelcomebackReward, which posts to the reward endpoint. The
 * network layer then fires onCompleteWelcomeBackReward, which ShowPopup subscribes to, and the
 * handler grants hearts and closes the popup. Opening and closing follow the same slide, lobby
 * block and queue rules as the other lobby popups.
 */
using UnityEngine;
using DorteRia.Global;
using DorteRia;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using DorteRia.Networks;
using DorteRia.Define;
using System.Collections.Generic;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_WelcomeBackPopUp : MonoBehaviour {

	public GameObject Switch;
	public GameObject Main;
	public WSLobby _WSLobby;
	public GameObject RewardButton;
	public GameObject ShowAdButton;

	public GameObject tTitle;					
	public GameObject tDes1;					
	public GameObject tThanks;					
	public GameObject tDoubleReward;	
	public GameObject tRewardName1;					
	public GameObject tRewardName2;					
	public GameObject tRewardName3;	

	public GameObject tTitle_kr;					
	public GameObject tDes1_kr;					
	public GameObject tThanks_kr;					
	public GameObject tDoubleReward_kr;	
	public GameObject tRewardName1_kr;					
	public GameObject tRewardName2_kr;					
	public GameObject tRewardName3_kr;	
	
	private bool isTween = false;
	private bool isDoubleSelected = false;

	void InitText() {
		if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
			tTitle.SetActive(false);
			tDes1.SetActive(false);
			tThanks.SetActive(false);
			tDoubleReward.SetActive(false);
			tRewardName1.SetActive(false);
			tRewardName2.SetActive(false);
			tRewardName3.SetActive(false);

			tTitle_kr.SetActive(true);
			tDes1_kr.SetActive(true);
			tThanks_kr.SetActive(true);
			tDoubleReward_kr.SetActive(true);
			tRewardName1_kr.SetActive(true);
			tRewardName2_kr.SetActive(true);
			tRewardName3_kr.SetActive(true);

			// Replace works on the text currently displayed, so after the first open the
			// placeholder is gone and later opens leave the name unchanged.
			tDes1_kr.GetComponent<EasyFontTextMesh>().Text = tDes1_kr.GetComponent<EasyFontTextMesh>().Text.Replace("username", " " + GlobalVariable.c_gv.myInfo.fb_fname);
		}
		else {
			tTitle.SetActive(true);
			tDes1.SetActive(true);
			tThanks.SetActive(true);
			tDoubleReward.SetActive(true);
			tRewardName1.SetActive(true);
			tRewardName2.SetActive(true);
			tRewardName3.SetActive(true);

			tTitle_kr.SetActive(false);
			tDes1_kr.SetActive(false);
			tThanks_kr.SetActive(false);
			tDoubleReward_kr.SetActive(false);
			tRewardName1_kr.SetActive(false);
			tRewardName2_kr.SetActive(false);
			tRewardName3_kr.SetActive(false);

			tDes1.GetComponent<tk2dTextMesh>().text = tDes1.GetComponent<tk2dTextMesh>().text.Replace("username", GlobalVariable.c_gv.myInfo.fb_fname);
		}
	}

	/// <summary>
	/// When no ad is loaded, this hides the ad button and centres the reward button at x 0; when an
	/// ad is loaded, both buttons keep their current state.
	/// </summary>
	void InitButtons()
	{
		if (!AdNetworkManager.instance.IsAdLoaded())
		{
			ShowAdButton.SetActive(false);
			RewardButton.transform.localPosition = new Vector3(0.0f, RewardButton.transform.localPosition.y, RewardButton.transform.localPosition.z);
		}
	}

	public void ShowPopup() {
		GlobalVariable.c_gv.bShowPopup = true;

        if (isTween)
        {
			return;
        }

		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);

		_WSLobby.BlockAlpha.SetActive(true);

		InitText();
		InitButtons();

		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_WELCOMEBACK;
		isTween = true;
		Main.transform.localPosition = new Vector3(0, 900, -30.4f);
		
		Switch.SetActive (true);
		
				
		HOTween.To (Main.transform, 0.05f, new TweenParms ().Prop ("localScale", new Vector3 (1.05f, 0.95f, 1f)).Ease (EaseType.EaseOutCirc).Delay (0.3f));
		HOTween.To (Main.transform, 0.05f, new TweenParms ().Prop ("localScale", new Vector3 (1f, 1f, 1f)).Ease (EaseType.EaseInCirc).Delay (0.4f));
		HOTween.To (Main.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (0f, 0f, -30.4f)).Ease (EaseType.EaseOutBack).OnComplete (TweenComp));
		
		// set delegate
		c_network.onCompleteWelcomeBackReward += CompleteWelcomeBackReward;
	}

	public void TweenComp() {
		isTween = false;
	}
	
	public void Close() {
		
		if (isTween)
			return;
		
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);

		isTween = true;
		
		HOTween.To (Main.transform, 0.3f, new TweenParms ().Prop ("localPosition", new Vector3 (0f, 900f, -30.4f)).Ease (EaseType.EaseInBack).OnComplete(TweenCompClose));
		
	}

	public void TweenCompClose() {

		// The lobby block and bShowPopup stay on while other popups are still queued.
		if(POPUP_DEFINE.POPUP_MANAGER.Count == 0) {
			_WSLobby.BlockAlpha.SetActive(false);
			GlobalVariable.c_gv.bShowPopup = false;
		}

		POPUP_DEFINE.POPUP_STATE = 0;
		isTween = false;
		Switch.SetActive(false);
	}

	public void ThanksButtonClicked()
	{
		isDoubleSelected = false;
		TakeReward();
	}

	public void DoubleRewardButtonClicked()
	{
		isDoubleSelected = true;
		TakeReward();
	}

	void TakeReward()
	{
		// If ShowRewardAd returns false, no ad was shown; RewardAdFailed only logs, so no reward
		// is requested in that case.
		if (isDoubleSelected)
		{
			if (!AdNetworkManager.instance.ShowRewardAd(RewardAdSuccess, RewardAdFailed))
			{
				RewardAdFailed();
			}
		}
		else
		{
			RequestWelcomebackReward();
		}
	}

	void RequestWelcomebackReward()
	{
		Dictionary<string, string> _obj = new Dictionary<string, string>();

		// Identity fields are an access token when logged in; otherwise they are the unique id and
		// ccid, plus the guest uid when isFBLogin is set.
		if (GlobalVariable.c_gv.bLogin)
			_obj.Add("access_token", c_facebook.s_userAccessToken);
		else
		{
			_obj.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
			_obj.Add("ccid", GlobalVariable.c_gv.sCid);

			if (GlobalVariable.c_gv.isFBLogin == true)
				_obj.Add("uid", GlobalVariable.c_gv.sGuest_uid);
		}

		_obj.Add("device", "android");
		_obj.Add("userversion", 162.ToString());

		// ad_show records which choice was made: Y for the ad path, N for the plain one.
		if (isDoubleSelected)
			_obj.Add("ad_show", "Y");
		else
			_obj.Add("ad_show", "N");

		// This is sent as request type 72; the popup itself closes only through
		// CompleteWelcomeBackReward or a direct Close.
		c_network.setPost(c_url.WELCOME_BACK_REWARD, _obj, 72, true);
	}

	void CompleteWelcomeBackReward()
	{
		// Unsubscribing first means each subscription made by ShowPopup handles one response.
		c_network.onCompleteWelcomeBackReward -= CompleteWelcomeBackReward;

		GlobalVariable.c_gv.IsWelcomeBackRewardable = false;
		// isDoubleSelected is read when the response arrives: 24 after the ad path, 12 otherwise.
		_WSLobby._HeartManager.SetUnlimitHeart(isDoubleSelected ? 24 : 12);
		LobbyTopUI.instance.HeartAnimation(true);
		LobbyTopUI.instance.JewelAnimation(true);
		Close();
	}

	void RewardAdSuccess()
	{
		Debug.Log("Ad Success");

		RequestWelcomebackReward();
	}

	void RewardAdFailed()
	{
		Debug.Log("Ad Failed");
	}
}
