/*
 * Presents a timed sale offer for one jewel product and sends the completed store purchase to the
 * game server. ShowPopup reads the product from c_xml.SaleEventProductObj, localizes the labels,
 * starts a once-per-second countdown coroutine, swaps in a disabled button when the product is
 * sold out, and slides the panel in; Close and TweenCompClose reverse this. The isTween flag locks
 * the two animations, and IsThisPopUpOpened keeps the countdown alive only while the panel is
 * open. BuyEventItem hands ProductMobileID to the in-app manager, whose callback PurchaseEvent
 * forwards the receipt and ProductLID to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using DorteRia.Network;
using DorteRia.Network.Net;
using DorteRia.Network.Event;
using DorteRia.Network.Info;
using DorteRia.Networks;
using DorteRia.Global;
using DorteRia.Global.GlobalVariable;
using DorteRia.Define;
using DorteRia.Util;
using UnityEngine.Purchasing;

public class WS_CyberMondaySalePopUp : MonoBehaviour {
	
	public GameObject Switch;
	public GameObject Main;
	public WSLobby _WSLobby;
	
	public GameObject TitleText;
	public GameObject SubTitleText;
	public GameObject DetailText1;
	public GameObject DetailText2;
	public GameObject BuyNowButtonText;
	public GameObject DisabledButtonText;
	/// <summary>
	/// Timer prefix and whole-day format for text outside "Kr"; InitText copies one of the two
	/// pairs into TimerString1 and TimerString2.
	/// </summary>
	private string TimerFormat1 = "EXPIRES IN ";
	private string TimerFormat2 = "{0} days ";
	public GameObject TimerText;
	
	public GameObject TitleText_kr;
	public GameObject SubTitleText_kr;
	public GameObject DetailText1_kr;
	public GameObject DetailText2_kr;
	public GameObject BuyNowButtonText_kr;
	public GameObject DisabledButtonText_kr;
	private string TimerFormat1_kr = "남은 시간 ";
	private string TimerFormat2_kr = "{0}일 ";
	public GameObject TimerText_kr;
	
	public GameObject JewelNum1;
	public GameObject JewelNum2;
	public GameObject PriceInUSD;
	public GameObject BonusRate;
	
	public GameObject BuyNowButton;
	public GameObject DisabledButton;
	
	private string TimerString = string.Empty;
	private string TimerString1 = string.Empty;
	private string TimerString2 = string.Empty;
	
	/// <summary>
	/// Set only by InitItem, which ShowPopup calls. BuyEventItem and PurchaseEvent read these
	/// values later.
	/// </summary>
	private int ProductLID;
	private int ProductJewel;
	private int ProductOriJewel;
	private string ProductMobileID = string.Empty;
	private int ProductPrice;
	private float ProductDollar;
	
	private int EventLeftTime;
		
	/// <summary>
	/// When SaleEventProductObj is null, nothing changes and the previous values and labels stay.
	/// </summary>
	private void InitItem()
	{
		if(c_xml.SaleEventProductObj != null)
		{
			ProductLID = int.Parse(c_xml.SaleEventProductObj["lid"]);
			ProductJewel = int.Parse(c_xml.SaleEventProductObj["jewel"]);
			ProductOriJewel = int.Parse(c_xml.SaleEventProductObj["ori_jewel"]);
			ProductMobileID = c_xml.SaleEventProductObj["mobile_id"];
			ProductPrice = int.Parse(c_xml.SaleEventProductObj["price"]);
			// Parsed with the invariant culture, so "4.99" reads the same under any device locale.
			ProductDollar = float.Parse(c_xml.SaleEventProductObj["dollar"], System.Globalization.CultureInfo.InvariantCulture);			
			// Bonus over the original jewel count, rounded to the nearest ten percent. For
			// example, 150 against 100 gives 0.5, times 10 is 5, times 10 is "50%"; 133 against
			// 100 gives 3.3, which rounds to 3 and shows "30%".
			int rate = (int)(Mathf.Round((float)(ProductJewel - ProductOriJewel) / (float)ProductOriJewel * 10f) * 10);
			JewelNum1.GetComponent<tk2dTextMesh>().text = ProductOriJewel.ToString();
			JewelNum2.GetComponent<tk2dTextMesh>().text = ProductJewel.ToString();
			PriceInUSD.GetComponent<tk2dTextMesh>().text = "$ " + ProductDollar.ToString();
			BonusRate.GetComponent<tk2dTextMesh>().text = rate.ToString() + "%";
		}
	}
	
	private void InitText()
	{
		if(c_gv.APP_COUNTY == "Kr"){			
			TitleText.SetActive(false);
			SubTitleText.SetActive(false);
			DetailText1.SetActive(false);
			DetailText2.SetActive(false);
			BuyNowButtonText.SetActive(false);
			DisabledButtonText.SetActive(false);
			TimerText.SetActive(false);			
			TitleText_kr.SetActive(true);
			SubTitleText_kr.SetActive(true);
			DetailText1_kr.SetActive(true);
			DetailText2_kr.SetActive(true);
			BuyNowButtonText_kr.SetActive(true);
			DisabledButtonText_kr.SetActive(true);
			TimerText_kr.SetActive(true);
			TimerString1 = TimerFormat1_kr;
			TimerString2 = TimerFormat2_kr;
		}else{
			TitleText.SetActive(true);
			SubTitleText.SetActive(true);
			DetailText1.SetActive(true);
			DetailText2.SetActive(true);
			BuyNowButtonText.SetActive(true);
			DisabledButtonText.SetActive(true);
			TimerText.SetActive(true);			
			TitleText_kr.SetActive(false);
			SubTitleText_kr.SetActive(false);
			DetailText1_kr.SetActive(false);
			DetailText2_kr.SetActive(false);
			BuyNowButtonText_kr.SetActive(false);
			DisabledButtonText_kr.SetActive(false);
			TimerText_kr.SetActive(false);
			TimerString1 = TimerFormat1;
			TimerString2 = TimerFormat2;
		}
	}
	
	/// <summary>
	/// Negative time is clamped to 0. Under two days the text shows hours, minutes and seconds,
	/// with TotalHours carrying the day: 100000 s is 1 day 3:46:40 and shows as 27:46:40. From two
	/// days on only whole days appear, so 200000 s shows "2 days".
	/// </summary>
	private string GetTimerString()
	{		
		EventLeftTime = c_gv.CyberMondayEventLeftTime >= 0 ? c_gv.CyberMondayEventLeftTime : 0;
		System.TimeSpan ts = System.TimeSpan.FromSeconds((double)EventLeftTime);			
		if(ts.Days < 2)			
			TimerString = TimerString1 + string.Format("{0:D2}:{1:D2}:{2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
		else
			TimerString = TimerString1 + string.Format(TimerString2, ts.Days);
										 		
		return TimerString;
	}
	
	private void CheckSoldOut()
	{
		if(c_gv.IsCyberMondayProductSoldOut)
		{
			DisabledButton.SetActive(true);
			BuyNowButton.SetActive(false);
		}
		else
		{
			DisabledButton.SetActive(false);
			BuyNowButton.SetActive(true);
		}
	}
	
	/// <summary>
	/// InitText must run before StartCoroutine, because the coroutine's first pass runs at once and
	/// builds the timer text from TimerString1 and TimerString2.
	/// </summary>
	public void ShowPopup()
	{		
		IsThisPopUpOpened = true;
		c_gv.bShowPopup = true;

		if(isTween){
			return;
		}	
		
		if(c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);				
		
		InitItem();
		
		InitText();
		
		StartCoroutine(EventTimer());
		
		CheckSoldOut();
		
		_WSLobby.BlockAlpha.SetActive(true);
		
		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_CYBERMONDAY_SALE;
		
		isTween = true;				
		
		Main.transform.localPosition = new Vector3(0, 900, -30.4f);
		Switch.SetActive(true);
		// Same entrance as the coin shop: a squash at 0.3 s, a restore at 0.4 s, and a 0.5 s drop
		// that ends in TweenComp.
		HOTween.To(Main.transform,0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1.00f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		HOTween.To(Main.transform,0.05f, new TweenParms().Prop("localScale", new Vector3(1.00f, 1.00f, 1.00f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
		HOTween.To(Main.transform,0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
				
	}
	
	/// <summary>
	/// Rewinding and killing earlier tweens first returns the button to its resting scale. The 1.07
	/// target is then taken from that scale instead of a mid-pulse one, and pulses do not stack
	/// over repeated opens.
	/// </summary>
	public void TweenComp()
	{												
		// The Buy Now pulse loops without end, to 107% of the button's resting scale and back.
		HOTween.Rewind(BuyNowButton.transform);
		HOTween.Kill(BuyNowButton.transform);
		HOTween.To(BuyNowButton.transform, 0.7f, new TweenParms().Prop("localScale", BuyNowButton.transform.localScale*1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo) );
		isTween = false;
	}
	
	public void Close()
	{
		if(isTween){
			return;
		}
		
		if(c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);		
		
		isTween = true;		
		
		HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));			
	}
	
	/// <summary>
	/// Clearing IsThisPopUpOpened lets EventTimer leave its loop at its next check, within a
	/// second. The blocker and bShowPopup are released only when POPUP_MANAGER is empty.
	/// </summary>
	public void TweenCompClose()
	{
		if(POPUP_DEFINE.POPUP_MANAGER.Count==0){
			_WSLobby.BlockAlpha.SetActive(false);		
			c_gv.bShowPopup = false;
		}		
						
		POPUP_DEFINE.POPUP_STATE = 0;
		isTween = false;
		Switch.SetActive(false);
		
		IsThisPopUpOpened = false;
	}
	
		
	/// <summary>
	/// The receipt is JSON whose "Payload" string is itself JSON holding "json" and "signature".
	/// Those go to the server as signed_data and signature, along with the lid and buy_type
	/// "event_sale". A missing key makes the lookup or cast throw. c_gv.bLogin and c_gv.isFBLogin
	/// choose BUY_JEWEL or BUY_JEWEL_NF.
	/// </summary>
	private void PurchaseEvent(PurchaseEventArgs e) {
		
		Dictionary<string, string> argDict = new Dictionary<string, string>();
		c_gv.IsCyberMondayProductBuying = true;
						
		Dictionary<string, object> boughtItemDict = (Dictionary<string, object>)JsonReader.Deserialize(e.purchasedProduct.receipt);
		Dictionary<string, object> payloadDict = (Dictionary<string, object>)JsonReader.Deserialize((string)boughtItemDict["Payload"]);
		string signed_data = (string)payloadDict["json"];
		string signature = (string)payloadDict["signature"];
		
		argDict.Add("signature", signature);
		argDict.Add("signed_data", signed_data);
		argDict.Add("userversion", 162.ToString());					
		argDict.Add("device", "android");
		argDict.Add("lid", ProductLID.ToString());				
		argDict.Add("buy_type", "event_sale");	
		
		if(c_gv.bLogin == true)
		{
			argDict.Add("access_token", c_facebook.s_userAccessToken);
			c_network.setPost(c_url.BUY_JEWEL, argDict, (int)NetGlobals.NetType.t_buyJewel, false);								
		}
		else
		{
			argDict.Add("unique_id", c_gv.sUnique_id);
			argDict.Add("ccid", c_gv.sCid);
			if(c_gv.isFBLogin==true)
			{
				argDict.Add("uid", c_gv.sGuest_uid);
				c_network.setPost(c_url.BUY_JEWEL, argDict, (int)NetGlobals.NetType.t_buyJewel, false);								
			}
			else
			{
				c_network.setPost(c_url.BUY_JEWEL_NF, argDict, (int)NetGlobals.NetType.t_buyJewel_nf, false);								
			}
		}		
		
	}
	
	/// <summary>
	/// Clears the recorded lobby button, finds the in-app manager by object name on each call, and
	/// passes PurchaseEvent as the completion callback.
	/// </summary>
	public void BuyEventItem()
	{
		LobbyTopUI.instance.pressedButton = null;
		GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(ProductMobileID, PurchaseEvent);
	}
	
	private bool IsThisPopUpOpened;	
	
	private bool isTween = false;	
	/// <summary>
	/// Re-reads c_gv.CyberMondayEventLeftTime on every pass and stops once it is negative or the
	/// popup closes. The label it writes follows the same "Kr" check as InitText.
	/// </summary>
	private IEnumerator EventTimer()
	{
		while(c_gv.CyberMondayEventLeftTime >= 0 && IsThisPopUpOpened)
		{
			if(c_gv.APP_COUNTY == "Kr")
				TimerText_kr.GetComponent<EasyFontTextMesh>().Text = GetTimerString();
			else
				TimerText.GetComponent<tk2dTextMesh>().text = GetTimerString();
						
			yield return new WaitForSeconds(1f);
		}
		
	}
}
