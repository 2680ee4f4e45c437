/*
 * Runs the in-game heart shop popup. It offers one free life through a rewarded ad, plus packs of
 * 5, 10 and 20 lives that are gated on the jewel balance and requested from the server. ShowPopup
 * localizes the labels, dims the game, lays out the ad row from the life count and stored ad
 * count, and slides Main in from y 900. The close methods slide it back out and clear the popup
 * state. The isTween flag is shared by all of these and blocks a second open or close while a
 * tween runs. Each purchase subscribes a one-shot handler to c_network.onCompleteBuyItemEvent,
 * which grants the lives and closes the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using DorteRia.Define;
using DorteRia.Networks;
using DorteRia.Global;
using DorteRia.Data;
using System.Xml.XPath;
using GlobalVariable = DorteRia.Global.GlobalVariable;
using Data = DorteRia.Data;

public class InGameHeartShopPopup : MonoBehaviour {
	
	public GameObject Main;
	public GameObject Switch;
	
	
	public Game _game;
	/// <summary>
	/// Set when a show or close tween starts and cleared only in its completion callback. While it
	/// is true, ShowPopup, ClosePopUp and ClosePopUp_shop return immediately.
	/// </summary>
	private bool isTween = false;
	
	public GameObject ButtonText;
	
	public GameObject tTitle;
	public GameObject tdes1;
	public GameObject tdes2;
	public GameObject tAskButton;
	public GameObject tLive0;
	public GameObject tLive1;
	public GameObject tLive2;
	public GameObject tLive3;
	
	public GameObject tTitle_kr;
	public GameObject tdes1_kr;
	public GameObject tdes2_kr;
	public GameObject tAskButton_kr;
	public GameObject tLive0_kr;
	public GameObject tLive1_kr;
	public GameObject tLive2_kr;
	public GameObject tLive3_kr;
	
	public GameObject imgFBReward;

	public GameObject backgroundExpanded;

	/// <summary>
	/// Cached from GetAdCount in ShowPopup and read only there.
	/// </summary>
	private int adCount;
	
	/// <summary>
	/// Chooses between two parallel label sets. When APP_COUNTY is "Kr", the _kr objects using
	/// EasyFontTextMesh are shown and the plain ones hidden; otherwise the reverse, with
	/// tk2dTextMesh. Title, both descriptions and the ask button come from gameTextObj entries 64
	/// to 67 in both branches. The life counts are literal strings per country code, and any
	/// unmatched code falls through to English.
	/// </summary>
	void initText () {
		if(GlobalVariable.c_gv.APP_COUNTY == "Kr") {
			tTitle.SetActive(false);
			tdes1.SetActive(false);
			tdes2.SetActive(false);
			tAskButton.SetActive(false);
			tLive0.SetActive(false);
			tLive1.SetActive(false);
			tLive2.SetActive(false);
			tLive3.SetActive(false);
			
			tTitle_kr.SetActive(true);
			tdes1_kr.SetActive(true);
			tdes2_kr.SetActive(true);
			tAskButton_kr.SetActive(true);
			tLive0_kr.SetActive(true);
			tLive1_kr.SetActive(true);
			tLive2_kr.SetActive(true);
			tLive3_kr.SetActive(true);
			
			tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[64]["text"];
			tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[65]["text"];
			tdes2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[66]["text"];
			tAskButton_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[67]["text"];
			tLive0_kr.GetComponent<EasyFontTextMesh>().Text = "1 라이프";
			tLive1_kr.GetComponent<EasyFontTextMesh>().Text = "5 라이프";
			tLive2_kr.GetComponent<EasyFontTextMesh>().Text = "10 라이프";
			tLive3_kr.GetComponent<EasyFontTextMesh>().Text = "20 라이프";
		}
		else {
			tTitle.SetActive(true);
			tdes1.SetActive(true);
			tdes2.SetActive(true);
			tAskButton.SetActive(true);
			tLive0.SetActive(true);
			tLive1.SetActive(true);
			tLive2.SetActive(true);
			tLive3.SetActive(true);
			
			tTitle_kr.SetActive(false);
			tdes1_kr.SetActive(false);
			tdes2_kr.SetActive(false);
			tAskButton_kr.SetActive(false);
			tLive0_kr.SetActive(false);
			tLive1_kr.SetActive(false);
			tLive2_kr.SetActive(false);
			tLive3_kr.SetActive(false);
			
			tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[64]["text"];
			tdes1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[65]["text"];
			// The first description is shrunk to 0.9 in every non-Korean language.
			tdes1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
			tdes2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[66]["text"];
			tAskButton.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[67]["text"];
			if(GlobalVariable.c_gv.APP_COUNTY == "Fr") {
				tLive0.GetComponent<tk2dTextMesh>().text = "1 Vie";
				tLive1.GetComponent<tk2dTextMesh>().text = "5 Vies";
				tLive2.GetComponent<tk2dTextMesh>().text = "10 Vies";
				tLive3.GetComponent<tk2dTextMesh>().text = "20 Vies";
			}
			else if(GlobalVariable.c_gv.APP_COUNTY == "Du") {
				tLive0.GetComponent<tk2dTextMesh>().text = "1 Levens";
				tLive1.GetComponent<tk2dTextMesh>().text = "5 Levens";
				tLive2.GetComponent<tk2dTextMesh>().text = "10 Levens";
				tLive3.GetComponent<tk2dTextMesh>().text = "20 Levens";
			}
			else if(GlobalVariable.c_gv.APP_COUNTY == "Ge") {
				tLive0.GetComponent<tk2dTextMesh>().text = "1 Leben";
				tLive1.GetComponent<tk2dTextMesh>().text = "5 Leben";
				tLive2.GetComponent<tk2dTextMesh>().text = "10 Leben";
				tLive3.GetComponent<tk2dTextMesh>().text = "20 Leben";
			}
			else if(GlobalVariable.c_gv.APP_COUNTY == "It") {
				tLive0.GetComponent<tk2dTextMesh>().text = "1 Vita";
				tLive1.GetComponent<tk2dTextMesh>().text = "5 Vite";
				tLive2.GetComponent<tk2dTextMesh>().text = "10 Vite";
				tLive3.GetComponent<tk2dTextMesh>().text = "20 Vite";
			}
			else if(GlobalVariable.c_gv.APP_COUNTY == "Nr") {
				// Only the "Nr" branch and the English fallback shrink the ask button label.
				tAskButton.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
				tLive0.GetComponent<tk2dTextMesh>().text = "1 Liv";
				tLive1.GetComponent<tk2dTextMesh>().text = "5 Liv";
				tLive2.GetComponent<tk2dTextMesh>().text = "10 Liv";
				tLive3.GetComponent<tk2dTextMesh>().text = "20 Liv";
			}
			else {
				tAskButton.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
				tLive0.GetComponent<tk2dTextMesh>().text = "1 Life";
				tLive1.GetComponent<tk2dTextMesh>().text = "5 Lives";
				tLive2.GetComponent<tk2dTextMesh>().text = "10 Lives";
				tLive3.GetComponent<tk2dTextMesh>().text = "20 Lives";
			}
		}
	}
	/// <summary>
	/// bShowPopup is set before the isTween guard, so even a call that returns early marks a popup
	/// as showing.
	/// </summary>
	public void ShowPopup () {
		GlobalVariable.c_gv.bShowPopup = true;
		
		if(isTween) return;
		
		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play (SoundCommon.ONPOPUPFADEIN);
		
		initText();
		
		_game.BlackBg.SetActive(true);
		
		// When logged in, the reward badge is hidden and the button shows text 67, shrunk to 0.67
		// for It, Du and Ge. Otherwise the button reads "FaceBook", and the badge shows only when
		// isFBLogin is false.
		if(GlobalVariable.c_gv.bLogin){
			imgFBReward.SetActive(false);
			ButtonText.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[67]["text"];
			
			if(GlobalVariable.c_gv.APP_COUNTY == "It") ButtonText.GetComponent<tk2dTextMesh>().scale = new Vector3(0.67f,0.67f,0.67f);
			if(GlobalVariable.c_gv.APP_COUNTY == "Du") ButtonText.GetComponent<tk2dTextMesh>().scale = new Vector3(0.67f,0.67f,0.67f);
			if(GlobalVariable.c_gv.APP_COUNTY == "Ge") ButtonText.GetComponent<tk2dTextMesh>().scale = new Vector3(0.67f,0.67f,0.67f);
		}
		else {
			if(GlobalVariable.c_gv.isFBLogin) {
				imgFBReward.SetActive(false);
			}
			else {
				imgFBReward.SetActive(true);
			}
			ButtonText.GetComponent<tk2dTextMesh>().text = "FaceBook";
		}

		// The ad row appears only with no lives and no unlimited-heart day. For example, iLifeCnt
		// 0 with GetAdCount 0 shows the row greyed out, while GetAdCount 2 shows it clickable.
		if(GlobalVariable.c_gv.iLifeCnt > 0 || GlobalVariable.c_gv.ONEDAY_UNLIMITE_HEART) {
			SetAdButtonPosition(false);
		}
		else {
			adCount = Data.c_data.GetAdCount();

			if (adCount < 1) {
				SetAdButtonPosition(true);
				SetAdButtonClickable(false);
			}
			else {
				// show ad button
				SetAdButtonPosition(true);
				SetAdButtonClickable(true);
			}
		}
		
		
		// The popup state and the off-screen start position are set before the tweens, so the
		// slide always begins from y 900.
		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_HEARTSHOP;
		isTween = true;
		Main.transform.localPosition = new Vector3(0, 900, -30.4f);
		Switch.SetActive(true);
		
		// The squash at 0.3 s and the restore at 0.4 s overlap the end of the 0.5 s slide. Only
		// the slide carries a callback, so isTween clears at 0.5 s.
		HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f,0.95f,1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
		HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
	}

	public void TweenComp() {
		isTween = false;
	}
	
	/// <summary>
	/// Used when handing over to another popup. It plays the fade-out sound and ends in
	/// TweenCompClose1, which never sends the player to the lobby.
	/// </summary>
	public void ClosePopUp_shop() {
		if(isTween) return;
		
		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play (SoundCommon.ONPOPUPFADEOUT);
		
		isTween = true;
		HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose1));
	}
	
	/// <summary>
	/// The dim background and bShowPopup are cleared only when POPUP_MANAGER is empty, so a queued
	/// popup keeps the game dimmed.
	/// </summary>
	public void TweenCompClose1() {
		POPUP_DEFINE.POPUP_STATE = 0;
		isTween = false;
		Switch.SetActive(false);
		
		if(POPUP_DEFINE.POPUP_MANAGER.Count == 0){
			GlobalVariable.c_gv.bShowPopup = false;
			_game.BlackBg.SetActive(false);
		}
	}
	
	/// <summary>
	/// Silent close, because the bEff_on block is empty. It ends in TweenCompClose, which adds the
	/// lobby check.
	/// </summary>
	public void ClosePopUp () {
		
		if(isTween) return;
		
		if (GlobalVariable.c_gv.bEff_on){
		}
		isTween = true;
		HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
	}
	
	public void TweenCompClose() {
		POPUP_DEFINE.POPUP_STATE = 0;
		isTween = false;
		Switch.SetActive(false);
		
		if(POPUP_DEFINE.POPUP_MANAGER.Count == 0){
			GlobalVariable.c_gv.bShowPopup = false;
			_game.BlackBg.SetActive(false);
		}

		// If lives are still below 1 once the slide-out ends, the player is moved to LobbyScene.
		// The purchase handlers call HeartManager before ClosePopUp, so this depends on that call
		// having raised iLifeCnt.
		if(GlobalVariable.c_gv.iLifeCnt < 1)
			c_scenemanager.instance.MoveToScene("LobbyScene", 2);
	}
	
	/// <summary>
	/// Ignored while a request is in flight. Only a result of 1 from IsAdRewardAvailable(1, -1)
	/// shows the ad; any other value goes straight to the failure path and greys the button.
	/// </summary>
	public void ShopButton0 () {
		if(GlobalVariable.c_gv.isNetworking) return;
		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play (SoundCommon.ONBUTTONCLICK);

		int result = AdRewardManager.instance.IsAdRewardAvailable(1, -1);
		if (result == 1) {
			AdRewardManager.instance.ShowAd(RewardAdSuccess, RewardAdFailed);
		} else {
			RewardAdFailed();
		}
	}

	/// <summary>
	/// Grants the life and stamps the completion time. SetAdCount receives the same value
	/// GetAdCount has just returned.
	/// </summary>
	private void RewardAdSuccess () {
		add1Heart();
		
		int _adCount = Data.c_data.GetAdCount();
		
		Data.c_data.SetLastAdCompletedTime();
		Data.c_data.SetAdCount(_adCount);
	}

	private void RewardAdFailed () {
		SetAdButtonClickable(false);
	}

	/// <summary>
	/// ClosePopUp starts a 0.3 s tween, and VUNGLEHEART is queued before it ends. POPUP_MANAGER is
	/// therefore non-empty in TweenCompClose, and the background stays dimmed.
	/// </summary>
	public void add1Heart()
	{
		HeartManager.instance.AddHeart_1();
		ClosePopUp();
		
		POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_VUNGLEHEART);
	}
	
	
	/// <summary>
	/// Needs at least 9 jewels for 5 lives. The isNetworking check is repeated inside this branch.
	/// </summary>
	public void ShopButton1 () {
		if(GlobalVariable.c_gv.isNetworking) return;
		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play (SoundCommon.ONBUTTONCLICK);
		
		if(GlobalVariable.c_gv.myInfo.jewel >= 9){
			if(GlobalVariable.c_gv.isNetworking) return;
			
			int nLifeCnt = GlobalVariable.c_gv.iLifeCnt;
			nLifeCnt += 5;
			// Lives are capped at 127. For example, 123 + 5 = 128, so the tap returns silently
			// with no request or message.
			if(nLifeCnt > 127) {
				return;
			}
			
			Debug.Log("success purchase heart");
			
			// target_id "1" selects the 5-life pack; ShopButton2 and ShopButton3 send "2" and "3".
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("target_item", "life");
			param.Add("target_id", "1");
			param.Add("gid", "0");
			param.Add("device", "android");
			param.Add("userversion", 162.ToString());
			
			// There are three request routes. Logged-in players send the access token to EXCHANGE
			// with code 7. Guests with isFBLogin add uid and also use EXCHANGE with code 7. All
			// other guests go to EXCHANGE_NF with code 37.
			if(GlobalVariable.c_gv.bLogin){
				param.Add("access_token", c_facebook.s_userAccessToken );
				c_network.setPost(c_url.EXCHANGE, param, 7, false);
			}
			else {
				param.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
				param.Add("ccid", GlobalVariable.c_gv.sCid);
				if(GlobalVariable.c_gv.isFBLogin){
					param.Add("uid", GlobalVariable.c_gv.sGuest_uid);
					c_network.setPost(c_url.EXCHANGE, param, 7, false);
				}
				else {
					c_network.setPost(c_url.EXCHANGE_NF, param, 37, false);
				}
			}
			
			// Removing before adding keeps at most one subscription, even after repeated taps.
			c_network.onCompleteBuyItemEvent -= add5Heart;
			c_network.onCompleteBuyItemEvent += add5Heart;
		}
		else {
			// Without enough jewels, the shop closes without the lobby check. HEARTSHOP and then
			// JEWLESHOP are queued, and the jewel purchase path is pointed at lives.
			ClosePopUp_shop();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_HEARTSHOP);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
			GlobalVariable.c_gv.Jewel_path = GlobalVariable.c_gv.Jewel_path_life;
		}
	}
	/// <summary>
	/// Unsubscribes first, so one completed purchase grants lives only once.
	/// </summary>
	void add5Heart(){
		c_network.onCompleteBuyItemEvent -= add5Heart;
		HeartManager.instance.AddHeart_5();
		ClosePopUp();
	}
	
	/// <summary>
	/// Same flow as ShopButton1, but 16 jewels buy 10 lives. For example, 118 + 10 = 128 exceeds
	/// the cap.
	/// </summary>
	public void ShopButton2 () {
		if(GlobalVariable.c_gv.isNetworking) return;
		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play (SoundCommon.ONBUTTONCLICK);
		
		if(GlobalVariable.c_gv.myInfo.jewel >= 16){
			if(GlobalVariable.c_gv.isNetworking) return;
			
			int nLifeCnt = GlobalVariable.c_gv.iLifeCnt;
			nLifeCnt += 10;
			if(nLifeCnt > 127) {
				return;
			}
			
			Debug.Log("success purchase heart");
			
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("target_item", "life");
			param.Add("target_id", "2");
			param.Add("gid", "0");
			param.Add("device", "android");
			param.Add("userversion", 162.ToString());
			
			if(GlobalVariable.c_gv.bLogin){
				param.Add("access_token", c_facebook.s_userAccessToken );
				c_network.setPost(c_url.EXCHANGE, param, 7, false);
			}
			else {
				param.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
				param.Add("ccid", GlobalVariable.c_gv.sCid);
				if(GlobalVariable.c_gv.isFBLogin){
					param.Add("uid", GlobalVariable.c_gv.sGuest_uid);
					c_network.setPost(c_url.EXCHANGE, param, 7, false);
				}
				else {
					c_network.setPost(c_url.EXCHANGE_NF, param, 37, false);
				}
			}
			
			c_network.onCompleteBuyItemEvent -= add10Heart;
			c_network.onCompleteBuyItemEvent += add10Heart;
		}
		else {
			ClosePopUp_shop();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_HEARTSHOP);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
			GlobalVariable.c_gv.Jewel_path = GlobalVariable.c_gv.Jewel_path_life;
		}
	}
	/// <summary>
	/// One-shot grant of ten lives, then the closing tween with the lobby check.
	/// </summary>
	void add10Heart(){
		c_network.onCompleteBuyItemEvent -= add10Heart;
		HeartManager.instance.AddHeart_10();
		ClosePopUp();
	}
	
	/// <summary>
	/// Same flow, but 28 jewels buy 20 lives. Any count above 107 is refused, since 108 + 20 = 128.
	/// </summary>
	public void ShopButton3 () {
		if(GlobalVariable.c_gv.isNetworking) return;
		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play (SoundCommon.ONBUTTONCLICK);
		
		if(GlobalVariable.c_gv.myInfo.jewel >= 28){
			if(GlobalVariable.c_gv.isNetworking) return;
			
			int nLifeCnt = GlobalVariable.c_gv.iLifeCnt;
			nLifeCnt += 20;
			if(nLifeCnt > 127) {
				return;
			}
			
			Debug.Log("success purchase heart");
			
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add("target_item", "life");
			param.Add("target_id", "3");
			param.Add("gid", "0");
			param.Add("device", "android");
			param.Add("userversion", 162.ToString());
			
			if(GlobalVariable.c_gv.bLogin){
				param.Add("access_token", c_facebook.s_userAccessToken );
				c_network.setPost(c_url.EXCHANGE, param, 7, false);
			}
			else {
				param.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
				param.Add("ccid", GlobalVariable.c_gv.sCid);
				if(GlobalVariable.c_gv.isFBLogin){
					param.Add("uid", GlobalVariable.c_gv.sGuest_uid);
					c_network.setPost(c_url.EXCHANGE, param, 7, false);
				}
				else {
					c_network.setPost(c_url.EXCHANGE_NF, param, 37, false);
				}
			}
			
			c_network.onCompleteBuyItemEvent -= add20Heart;
			c_network.onCompleteBuyItemEvent += add20Heart;
		}
		else {
			ClosePopUp_shop();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_HEARTSHOP);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
			GlobalVariable.c_gv.Jewel_path = GlobalVariable.c_gv.Jewel_path_life;
		}
	}
	/// <summary>
	/// One-shot grant of twenty lives, then the closing tween with the lobby check.
	/// </summary>
	void add20Heart(){
		c_network.onCompleteBuyItemEvent -= add20Heart;
		HeartManager.instance.AddHeart_20();
		ClosePopUp();
	}
	
	/// <summary>
	/// Has no isNetworking guard. Logged-in players hand over to ASKFORLIVES, queued after
	/// HEARTSHOP so the shop can return; others start a Facebook login, but only once
	/// c_facebook.isInit is set.
	/// </summary>
	public void ClickAskForFriends () {
		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play (SoundCommon.ONBUTTONCLICK);
		
		if(GlobalVariable.c_gv.bLogin){
			ClosePopUp_shop();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_HEARTSHOP);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_ASKFORLIVES);
		}
		else{
			if(!c_facebook.isInit)
				return;
			
			c_facebook.loginToFacebook ();
		}
	}

	/// <summary>
	/// Each row is the grandparent of a non-Korean tLive label, whatever language is shown. Enabled
	/// shows the expanded background and the free row at y 0, with the paid rows at -83.2. Disabled
	/// hides both and lifts the paid rows to 0.
	/// </summary>
	public void SetAdButtonPosition(bool enabled) {
		Transform freeLifeTransform = tLive0.transform.parent.parent;
		Transform infiniteLifeTransform_1 = tLive1.transform.parent.parent;
		Transform infiniteLifeTransform_2 = tLive2.transform.parent.parent;
		Transform infiniteLifeTransform_3 = tLive3.transform.parent.parent;

		if (enabled) {
			backgroundExpanded.SetActive(true);

			freeLifeTransform.gameObject.SetActive(true);
			freeLifeTransform.localPosition = new Vector3(0f, 0f, 22.4f);
			infiniteLifeTransform_1.localPosition = new Vector3(0f, -83.2f, 22.4f);
			infiniteLifeTransform_2.localPosition = new Vector3(0f, -83.2f, 22.4f);
			infiniteLifeTransform_3.localPosition = new Vector3(0f, -83.2f, 22.4f);
		}
		else {
			backgroundExpanded.SetActive(false);

			freeLifeTransform.gameObject.SetActive(false);
			infiniteLifeTransform_1.localPosition = new Vector3(0f, 0f, 22.4f);
			infiniteLifeTransform_2.localPosition = new Vector3(0f, 0f, 22.4f);
			infiniteLifeTransform_3.localPosition = new Vector3(0f, 0f, 22.4f);
		}
	}

	/// <summary>
	/// The free-life button is child index 2 of that row. Toggling its tk2dUIItem switches clicks
	/// on or off, and the sprite swaps between Bt_Green_N and bt_default to match.
	/// </summary>
	public void SetAdButtonClickable(bool clickable) {
		Transform FreeLife_Sprite10000 = tLive0.transform.parent.parent.GetChild(2);
		tk2dUIItem FreeLife_Sprite10000_Item = FreeLife_Sprite10000.GetComponent<tk2dUIItem>();
		tk2dSlicedSprite FreeLife_Sprite10000_Sprite = FreeLife_Sprite10000.GetComponent<tk2dSlicedSprite>();

		if (clickable) {
			FreeLife_Sprite10000_Item.enabled = true;
			FreeLife_Sprite10000_Sprite.SetSprite("Bt_Green_N");
		}
		else {
			FreeLife_Sprite10000_Item.enabled = false;
			FreeLife_Sprite10000_Sprite.SetSprite("bt_default");
		}
	}
}
