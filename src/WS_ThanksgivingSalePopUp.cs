/*
 * Shows a timed jewel sale popup: it reads a keyed sale product record, fills the jewel, price and
 * bonus labels, and updates a countdown once a second while the popup stays open. Buying passes
 * the product's mobile ID to an in-app manager component. That component's callback turns the
 * store receipt into a server post chosen by login state. Opening and closing use slide tweens
 * guarded by isTween, and the close callback clears IsThisPopUpOpened, which ends the countdown
 * loop.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using DorteRia.Networks;
using DorteRia.Global;
using DorteRia.Define;
using Holoville.HOTween;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_ThanksgivingSalePopUp : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;
    public WSLobby _WSLobby;

	public GameObject TitleText;
	public GameObject SubTitleText;
	public GameObject DetailText1;
	public GameObject BuyNowButtonText;
	public GameObject TimerText;
	public GameObject TitleText_kr;
	public GameObject SubTitleText_kr;
	public GameObject DetailText1_kr;
	public GameObject BuyNowButtonText_kr;
	public GameObject TimerText_kr;

	public GameObject JewelNum1;
	public GameObject JewelNum2;
	public GameObject PriceInUSD;
	public GameObject BonusRate;
	public GameObject BuyNowButton;

    /// <summary>
    /// Filled by InitItem from the sale record; if the record is null they keep their last values,
    /// 0 on the first open.
    /// </summary>
    int ProductLID;
    int ProductJewel;
    int ProductOriJewel;
    int ProductPrice;
    float ProductDollar;
    int EventLeftTime;
    /// <summary>
    /// Cleared by TweenCompClose; EventTimer keeps looping only while it is true.
    /// </summary>
    bool IsThisPopUpOpened = false;

    bool isTween = false;

	string TimerFormat1 = "EXPIRES IN ";
	string TimerFormat2 = "{0} days ";
	string TimerFormat1_kr = "남은 시간 ";
	string TimerFormat2_kr = "{0}일 ";

	string TimerString = string.Empty;
	string TimerString1 = string.Empty;
	string TimerString2 = string.Empty;
    string ProductMobileID = string.Empty;

    #region Init StartPack
    private void InitItem()
    {
        // int.Parse throws on a missing key or a non-numeric value; dollar is parsed with the
        // invariant culture, so a dot decimal separator is expected.
        if (c_xml.SaleEventProductObj != null)
        {
            ProductLID = int.Parse(c_xml.SaleEventProductObj["lid"]);
            ProductJewel = int.Parse(c_xml.SaleEventProductObj["jewel"]);
            ProductOriJewel = int.Parse(c_xml.SaleEventProductObj["ori_jewel"]);
            ProductMobileID = c_xml.SaleEventProductObj["mobile_id"];
            ProductPrice = int.Parse(c_xml.SaleEventProductObj["price"]);
            ProductDollar = float.Parse(c_xml.SaleEventProductObj["dollar"], System.Globalization.CultureInfo.InvariantCulture);

            // Bonus over the original count, rounded to the nearest ten percent. Example: 130
            // against 100 gives 0.3, then 3, then 30%; 125 against 100 gives 2.5, which
            // Mathf.Round rounds to the even 2, so 20%. ori_jewel must be nonzero.
            float BonusJewelRate = (ProductJewel - ProductOriJewel) / (float)ProductOriJewel;
            int BonusPercent = (int)(Mathf.Round(BonusJewelRate * 10f) * 10f);

            JewelNum1.GetComponent<tk2dTextMesh>().text = ProductOriJewel.ToString();
            JewelNum2.GetComponent<tk2dTextMesh>().text = ProductJewel.ToString();
            PriceInUSD.GetComponent<tk2dTextMesh>().text = "$ " + ProductDollar.ToString();
            BonusRate.GetComponent<tk2dTextMesh>().text = BonusPercent.ToString() + "%";
        }
    }

	private void InitText()
	{
		if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
		{
			TitleText.SetActive(false);
			SubTitleText.SetActive(false);
			DetailText1.SetActive(false);
			BuyNowButtonText.SetActive(false);
			TimerText.SetActive(false);
			TitleText_kr.SetActive(true);
			SubTitleText_kr.SetActive(true);
			DetailText1_kr.SetActive(true);
			BuyNowButtonText_kr.SetActive(true);
			TimerText_kr.SetActive(true);

			TimerString1 = TimerFormat1_kr;
			TimerString2 = TimerFormat2_kr;
		}
		else
		{
			TitleText.SetActive(true);
			SubTitleText.SetActive(true);
			DetailText1.SetActive(true);
			BuyNowButtonText.SetActive(true);
			TimerText.SetActive(true);
			TitleText_kr.SetActive(false);
			SubTitleText_kr.SetActive(false);
			DetailText1_kr.SetActive(false);
			BuyNowButtonText_kr.SetActive(false);
			TimerText_kr.SetActive(false);

			TimerString1 = TimerFormat1;
			TimerString2 = TimerFormat2;
		}
	}

    /// <summary>
    /// Clamps negative time to 0 and uses hh:mm:ss while at most one whole day remains, so up to
    /// 47:59:59 reads in hours. Example: 100000 s is 1 day and shows as 27:46:40; 200000 s is 2
    /// days and goes through TimerString2 instead.
    /// </summary>
    string GetTimerString()
    {
		EventLeftTime = (GlobalVariable.c_gv.ThanksgivingEventLeftTime >= 0) ? GlobalVariable.c_gv.ThanksgivingEventLeftTime : 0;
        TimeSpan t = TimeSpan.FromSeconds(EventLeftTime);
        // 1 Day
        if (t.Days <= 1)
        {
			TimerString = TimerString1 + string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalHours, t.Minutes, t.Seconds);
        }
        // More than 1 Day 
        else
        {
			TimerString = TimerString1 + string.Format(TimerString2, t.Days);
        }
        return TimerString;
    }

    #endregion

    #region PopUp Methods
    public void ShowPopup()
    {
        // Set before the isTween check; if the call then returns early no timer starts, but the
        // flag stays set.
        IsThisPopUpOpened = true;
        GlobalVariable.c_gv.bShowPopup = true;
        if (isTween)    return;

        // Play Sound
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }
        InitItem();
		InitText();
        // InitText must run before this, because the first timer tick runs at once and reads
        // TimerString1 and TimerString2.
        StartCoroutine(EventTimer());

        _WSLobby.BlockAlpha.SetActive(true);
		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_THANKSGIVING_SALE;
        isTween = true;
        Main.transform.localPosition = new Vector3(0.0f, 900.0f, -30.4f);

        Switch.SetActive (true);
		HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
		HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.0f, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    /// <summary>
    /// Rewind and Kill remove the pulse left from an earlier open and restore its starting scale.
    /// As a result, the 1.07 target is taken from the base scale rather than growing with each
    /// open.
    /// </summary>
    public void TweenComp()
    {
		// Tween BuyNowButton
		HOTween.Rewind(BuyNowButton.transform);
		HOTween.Kill(BuyNowButton.transform);
		// Yoyo loops between the current scale and 1.07 times it for int.MaxValue loops, so the
		// pulse keeps running while the popup is shown.
		HOTween.To(BuyNowButton.transform, 0.7f, new TweenParms().Prop("localScale", BuyNowButton.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));
        isTween = false;
    }

	public void Close()
    {
        if (isTween)    return;

        // Play Sound
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }

        isTween = true;
		HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0.0f, 900.0f, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    public void TweenCompClose()
    {
        // The overlay and bShowPopup are cleared only when no other popup is held in
        // POPUP_MANAGER.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _WSLobby.BlockAlpha.SetActive(false);
            GlobalVariable.c_gv.bShowPopup = false;
        }
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive (false);
        // Ends EventTimer at its next check, up to one second later.
        IsThisPopUpOpened = false;
    }
    #endregion

    #region Requests
    /// <summary>
    /// Purchase callback: the receipt JSON holds a Payload string, which is itself JSON with json
    /// and signature fields; a missing key or a different type throws.
    /// </summary>
    private void PurchaseEvent(PurchaseEventArgs e)
    {
        Dictionary<string, string> appcall_Check = new Dictionary<string, string>();
		GlobalVariable.c_gv.IsThanksgivingProductBuying = true;

        var jsonData = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(e.purchasedProduct.receipt);
        var payload = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize((string)jsonData["Payload"]);
        string json = (string)payload["json"];
        string signature = (string)payload["signature"];

        appcall_Check.Add("signature", signature);
        appcall_Check.Add("signed_data", json);
        appcall_Check.Add("userversion", 162.ToString());
        appcall_Check.Add("device", "android");
        appcall_Check.Add("lid", ProductLID.ToString());
        appcall_Check.Add("buy_type", "event_sale");

        // Logged-in players, and guests with isFBLogin set, post to BUY_JEWEL; other guests post
        // to BUY_JEWEL_NF with only unique_id and ccid.
        if (GlobalVariable.c_gv.bLogin)
        {
            appcall_Check.Add("access_token", c_facebook.s_userAccessToken);
            c_network.setPost(c_url.BUY_JEWEL, appcall_Check, 12, false);
        }
        else
        {
            appcall_Check.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
            appcall_Check.Add("ccid", GlobalVariable.c_gv.sCid);
            if (GlobalVariable.c_gv.isFBLogin)
            {
                appcall_Check.Add("uid", GlobalVariable.c_gv.sGuest_uid);
                c_network.setPost(c_url.BUY_JEWEL, appcall_Check, 12, false);
            }
            else
            {
                c_network.setPost(c_url.BUY_JEWEL_NF, appcall_Check, 38, false);
            }
        }
    }

    /// <summary>
    /// Clears pressedButton, then asks the in-app manager object found by name to buy
    /// ProductMobileID, with PurchaseEvent as the callback. GameObject.Find returns null when no
    /// such active object exists, and the next line then throws.
    /// </summary>
    public void BuyEventItem()
    {
        LobbyTopUI.instance.pressedButton = null;

        GameObject InappManager = GameObject.Find("UnibillInappManager");
        InappManager.GetComponent<UnibillManager>().PurchaseItem(ProductMobileID, PurchaseEvent);
    }
    #endregion

    /// <summary>
    /// Refreshes the current country's timer label once a second; it stops when the global time
    /// goes negative or the popup closes.
    /// </summary>
    IEnumerator EventTimer()
    {
		while(GlobalVariable.c_gv.ThanksgivingEventLeftTime >= 0 && IsThisPopUpOpened)
        {
			if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
				TimerText_kr.GetComponent<EasyFontTextMesh>().Text = GetTimerString();
            }
            else
            {
                TimerText.GetComponent<tk2dTextMesh>().text = GetTimerString();
            }

            yield return new WaitForSeconds(1.0f);
        }
    }
}
