/*
 * Shows a holiday-sale offer popup, runs its countdown, and starts the in-app purchase of the
 * offered product. ShowPopup reads the product record (InitItem) and picks the default or _kr text
 * set (InitText). It then starts the EventTimer coroutine and slides the panel in. Close slides it
 * out, and TweenCompClose resets the shared popup state and stops the timer loop. BuyEventItem
 * asks UnibillManager to buy ProductMobileID; PurchaseEvent then posts the store receipt fields to
 * the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DorteRia.Networks;
using DorteRia.Define;
using DorteRia.Global;
using Holoville.HOTween;
using JsonFx.Json;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_HolidaySaleEventPopUp : MonoBehaviour
{
    /// <summary>
    /// Switch is the root shown at open and hidden after the closing slide; Main is the panel that
    /// is moved and scaled.
    /// </summary>
    public GameObject Switch;
    public GameObject Main;
    public WSLobby _WSLobby;

    public GameObject TitleText;
    public GameObject SubTitleText;

    public GameObject DetailText1;
    public GameObject DetailText2;
    
    public GameObject BuyNowButtonText;
    public GameObject TimerText;

    //KR TEXT
    public GameObject TitleText_kr;
    public GameObject SubTitleText_kr;

    public GameObject DetailText1_kr;
    public GameObject DetailText2_kr;
    
    public GameObject BuyNowButtonText_kr;
    public GameObject TimerText_kr;
    

    public GameObject JewelNum1;
    public GameObject JewelNum2;
    public GameObject PriceInUSD;
    public GameObject BonusRate;

    public GameObject BuyNowButton;
    
    /// <summary>
    /// True while an open or close animation runs; ShowPopup and Close return early while it is
    /// set, and TweenComp or TweenCompClose clears it.
    /// </summary>
    private bool isTween;

    /// <summary>
    /// Filled by InitItem; ProductLID is sent in the purchase post, and ProductMobileID picks the
    /// store product in BuyEventItem.
    /// </summary>
    private int ProductLID;

    private int ProductJewel;
    private int ProductOriJewel;
    private int ProductPrice;

    private float ProductDollar;

    /// <summary>
    /// TimerFormat1 prefixes every countdown; TimerFormat2 takes the day count as {0} and is used
    /// only when two or more days remain. InitText copies one pair into TimerString1 and
    /// TimerString2.
    /// </summary>
    private string TimerFormat1 = "EXPIRES IN ";
    private string TimerFormat2 = "{0} days ";

    private string TimerFormat1_kr = "남은 시간 ";
    private string TimerFormat2_kr = "{0}일 ";

    private string TimerString1 = string.Empty;
    private string TimerString2 = string.Empty;

    private string ProductMobileID = string.Empty;

    /// <summary>
    /// Copy of the global remaining seconds, clamped to zero or more on each GetTimerString call.
    /// </summary>
    private int EventLeftTime;

    /// <summary>
    /// Keeps the EventTimer loop alive; TweenCompClose clears it, and the loop ends at its next
    /// one-second check.
    /// </summary>
    private bool IsThisPopUpOpened;

    /// <summary>
    /// Parses the sale product record into the fields and writes the jewel counts, dollar price and
    /// bonus percentage into the labels.
    /// </summary>
    private void InitItem()
    {
        // With no record, the fields and labels keep whatever values they already had. int.Parse
        // throws a FormatException if a field is not an integer string.
        if ( c_xml.SaleEventProductObj != null )
        {
            ProductLID = int.Parse(c_xml.SaleEventProductObj["lid"]);

            ProductJewel = int.Parse(c_xml.SaleEventProductObj["jewel"]);
            ProductOriJewel = int.Parse(c_xml.SaleEventProductObj["ori_jewel"]);

            ProductMobileID = c_xml.SaleEventProductObj["mobile_id"];

            ProductPrice = int.Parse(c_xml.SaleEventProductObj["price"]);

            // Invariant culture makes "4.99" parse the same on devices whose locale uses a decimal
            // comma.
            ProductDollar = float.Parse(c_xml.SaleEventProductObj["dollar"], System.Globalization.CultureInfo.InvariantCulture);

            // Bonus rounded to the nearest ten percent: jewel 130, ori_jewel 100 gives 30/100*10 =
            // 3, then 3*10 = 30, shown as "30%". Mathf.Round sends halves to the even number, so
            // 115 over 100 gives 1.5, which becomes 2, shown as 20%.
            int _BonusRate = (int)(Mathf.Round(((float)(ProductJewel - ProductOriJewel) / (float)ProductOriJewel) * 10) * 10); 

            JewelNum1.GetComponent<EasyFontTextMesh>().Text = ProductOriJewel.ToString();
            JewelNum2.GetComponent<EasyFontTextMesh>().Text = ProductJewel.ToString();
            PriceInUSD.GetComponent<EasyFontTextMesh>().Text = "$ " + ProductDollar.ToString();
            BonusRate.GetComponent<EasyFontTextMesh>().Text = _BonusRate.ToString() + "%";
        }
    }

    /// <summary>
    /// Shows either the _kr label set or the default set, chosen by whether APP_COUNTY is "Kr", and
    /// hides the other. It also picks the matching timer format pair.
    /// </summary>
    private void InitText()
    {
        if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {   
            if(TitleText != null)
            {
                TitleText.SetActive(false);
            }
            if(SubTitleText)
            {
                SubTitleText.SetActive(false);
            }
            if(DetailText1 != null)
            {
                DetailText1.SetActive(false);
            }
            if(DetailText2 != null)
            {
                DetailText2.SetActive(false);
            }

            BuyNowButtonText.SetActive(false);
            TimerText.SetActive(false);
            
            if(TitleText_kr != null)
            {
                TitleText_kr.SetActive(true);
            }
            if(SubTitleText_kr)
            {
                SubTitleText_kr.SetActive(true);
            }

            if(DetailText1_kr != null)
            {
                DetailText1_kr.SetActive(true);
            }
            if(DetailText2_kr != null)
            {
                DetailText2_kr.SetActive(true);
            }

            DetailText1_kr.SetActive(true);
            DetailText2_kr.SetActive(true);

            BuyNowButtonText_kr.SetActive(true);
            TimerText_kr.SetActive(true);

            // GetTimerString reads these, so InitText must run before EventTimer starts.
            TimerString1 = TimerFormat1_kr;
            TimerString2 = TimerFormat2_kr;
        }
        else
        {
            if(TitleText != null)
            {
                TitleText.SetActive(true);
            }
            if(SubTitleText)
            {
                SubTitleText.SetActive(true);
            }
            if(DetailText1 != null)
            {
                DetailText1.SetActive(true);
            }
            if(DetailText2 != null)
            {
                DetailText2.SetActive(true);
            }

            BuyNowButtonText.SetActive(true);
            TimerText.SetActive(true);
            
            if(TitleText_kr != null)
            {
                TitleText_kr.SetActive(false);
            }
            if(SubTitleText_kr)
            {
                SubTitleText_kr.SetActive(false);
            }

            if(DetailText1_kr != null)
            {
                DetailText1_kr.SetActive(false);
            }
            if(DetailText2_kr != null)
            {
                DetailText2_kr.SetActive(false);
            }

            DetailText1_kr.SetActive(false);
            DetailText2_kr.SetActive(false);

            BuyNowButtonText_kr.SetActive(false);
            TimerText_kr.SetActive(false);
            
            TimerString1 = TimerFormat1;
            TimerString2 = TimerFormat2;
        }
    }

    /// <summary>
    /// Builds the countdown text from the global seconds. 100000 s is 1 day 03:46:40; since Days is
    /// below 2, TotalHours (27) is printed, giving prefix + "27:46:40". 200000 s has Days = 2,
    /// giving prefix + "2 days ".
    /// </summary>
    private string GetTimerString()
    {
        EventLeftTime = (GlobalVariable.c_gv.HolidaySaleEventLeftTime >= 0) ? GlobalVariable.c_gv.HolidaySaleEventLeftTime : 0;

        TimeSpan _timeSpan = TimeSpan.FromSeconds(EventLeftTime);
        string _TimerStringFull = string.Empty;

        // Under two days the hours field counts the whole span, so it can exceed 24.
        if ( _timeSpan.Days < 2 )
        {
            _TimerStringFull = TimerString1 + string.Format("{0:D2}:{1:D2}:{2:D2}", (int)_timeSpan.TotalHours, _timeSpan.Minutes, _timeSpan.Seconds);
        }
        else
        {
            _TimerStringFull = TimerString1 + string.Format(TimerString2, _timeSpan.Days);
        }

        return _TimerStringFull;
    }

    /// <summary>
    /// Opens the popup. The order matters: data, then text, then timer, then the overlay and the
    /// slide-in.
    /// </summary>
    public void ShowPopup()
    {
        // These two flags are set before the isTween check, so they are set even when the call
        // returns early.
        IsThisPopUpOpened = true;

        GlobalVariable.c_gv.bShowPopup = true;

        if (isTween == true)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on == true)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }

        InitItem();
        InitText();

        // Runs after InitText so the timer strings are already chosen.
        StartCoroutine(EventTimer());

        _WSLobby.BlockAlpha.SetActive(true);

        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_HOLIDAY_SALE_EVENT;

        isTween = true;
        // The panel starts at local y 900 and slides to y 0 over 0.5 s.
        Main.transform.localPosition = new Vector3(0, 900, -30.4f);
        Switch.SetActive(true);

        // Squash to (1.05, 0.95) at 0.3 s, then back to (1, 1) at 0.4 s, during the slide.
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    public void TweenComp()
    {
        // Pulses the buy button with effectively endless yoyo loops. The pulse left from an earlier
        // call is rewound and killed first, so each call scales from the same localScale.
        HOTween.Rewind(BuyNowButton.transform);
        HOTween.Kill(BuyNowButton.transform);
        HOTween.To(BuyNowButton.transform, 0.7f, new TweenParms().Prop("localScale", BuyNowButton.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));

        // Clearing the flag here means Close has no effect until the slide-in has finished.
        isTween = false;
    }

    /// <summary>
    /// Slides the panel back to y 900; TweenCompClose finishes the teardown when the tween
    /// completes.
    /// </summary>
    public void Close()
    {
        if (isTween == true)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on == true)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }

        isTween = true;
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    public void TweenCompClose()
    {
        // The dim overlay and bShowPopup stay on while other popups wait in POPUP_MANAGER.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _WSLobby.BlockAlpha.SetActive(false);
            GlobalVariable.c_gv.bShowPopup = false;
        }

        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);

        // Stops the EventTimer loop for this opening.
        IsThisPopUpOpened = false;
    }

    /// <summary>
    /// Store callback for a finished purchase. It marks the buy as in progress, pulls the signed
    /// data and signature out of the receipt, and posts them with the product lid.
    /// </summary>
    private void PurchaseEvent(UnityEngine.Purchasing.PurchaseEventArgs e)
    {
        Dictionary<string, string> postData = new Dictionary<string, string>();

        GlobalVariable.c_gv.IsHolidaySaleEventProductBuying = true;

        // The receipt is JSON whose "Payload" value is itself a JSON string, so it is parsed
        // twice. A missing "Payload", "json" or "signature" key makes the dictionary indexer
        // throw.
        var jsonValue = JsonReader.Deserialize<Dictionary<string, object>>(e.purchasedProduct.receipt);
        var payloadValue = JsonReader.Deserialize<Dictionary<string, object>>(jsonValue["Payload"] as string);
        var jsonString = payloadValue["json"] as string;
        var details = payloadValue["signature"] as string;

        postData.Add("signature", details);
        postData.Add("signed_data", jsonString);
        postData.Add("userversion", 162.ToString());
        postData.Add("device", "android");

        postData.Add("lid", ProductLID.ToString());
        postData.Add("buy_type", "event_sale");

        // Logged-in users send an access token to BUY_JEWEL. Others send unique_id and ccid; they
        // also send uid and go to BUY_JEWEL when isFBLogin is set, and use BUY_JEWEL_NF when it is
        // not.
        if (GlobalVariable.c_gv.bLogin == true)
        {
            postData.Add("access_token", c_facebook.s_userAccessToken);
            c_network.setPost( c_url.BUY_JEWEL, postData, 12, false);
        }
        else
        {
            postData.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
            postData.Add("ccid", GlobalVariable.c_gv.sCid);
            if (GlobalVariable.c_gv.isFBLogin == true)
            {
                postData.Add("uid", GlobalVariable.c_gv.sGuest_uid);
                c_network.setPost( c_url.BUY_JEWEL, postData, 12, false);
            }
            else
            {
                c_network.setPost( c_url.BUY_JEWEL_NF, postData, 38, false);
            }
        }
    }
    
    /// <summary>
    /// Buy button handler.
    /// </summary>
    public void BuyEventItem()
    {
        // Offline: the popup closes and the no-internet popup is queued, so no purchase starts.
        if (GlobalVariable.c_gv.isOfflineLogin == true || Application.internetReachability == NetworkReachability.NotReachable)
        {
            Close();

            POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
    
            return;
        }

        LobbyTopUI.instance.pressedButton = null;
        // The UnibillManager is found by object name on every press; PurchaseEvent receives the
        // result.
        GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(ProductMobileID, PurchaseEvent);
    }

    /// <summary>
    /// Rewrites the visible timer label once per second. The loop only reads
    /// HolidaySaleEventLeftTime; nothing in this class changes that value.
    /// </summary>
    private IEnumerator EventTimer()
    {
        // Ends when the global time goes negative or the popup is closed.
        while (GlobalVariable.c_gv.HolidaySaleEventLeftTime >= 0 && IsThisPopUpOpened)
        {   
            if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                TimerText_kr.GetComponent<EasyFontTextMesh>().Text = GetTimerString();
            }
            else
            {
                TimerText.GetComponent<EasyFontTextMesh>().Text = GetTimerString();
            }

            yield return new WaitForSeconds(1f);
        }
    }
}
