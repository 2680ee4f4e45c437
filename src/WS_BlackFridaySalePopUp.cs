/*
 * Shows a limited-time jewel sale popup. On open it reads the product from
 * c_xml.SaleEventProductObj, fills the jewel, price and bonus texts, switches between Korean and
 * other text objects, starts a once-per-second countdown, picks the buy or sold-out button, then
 * drops the panel in from above. BuyEventItem asks UnibillManager to buy ProductMobileID, and its
 * callback PurchaseEvent unpacks the store receipt and posts it with the product lid to a
 * jewel-purchase URL chosen by login state. Close slides the panel back up, and the countdown
 * coroutine ends once IsThisPopUpOpened is cleared or the event time goes negative.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Purchasing;
using DorteRia.Networks;
using System.Collections.Generic;
using JsonFx.Json;
using Holoville.HOTween;

public class WS_BlackFridaySalePopUp : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;
    public WSLobby _WSLobby;

    public GameObject TitleText;
    public GameObject SubTitleText;
    public GameObject DetailText1;
    public GameObject DetailText2;
    public GameObject BuyNowButtonText;
    public GameObject DisabledButtonText;
    public GameObject TimerText;

    public GameObject TitleText_kr;
    public GameObject SubTitleText_kr;
    public GameObject DetailText1_kr;
    public GameObject DetailText2_kr;
    public GameObject BuyNowButtonText_kr;
    public GameObject DisabledButtonText_kr;
    public GameObject TimerText_kr;

    public GameObject JewelNum1;
    public GameObject JewelNum2;
    public GameObject PriceInUSD;
    public GameObject BonusRate;

    public GameObject BuyNowButton;
    public GameObject DisabledButton;

    /// <summary>
    /// The product fields are set only by InitItem and keep their last values if
    /// SaleEventProductObj is null; ProductLID is sent as "lid" with a purchase.
    /// </summary>
    private int ProductLID;
    private int ProductJewel;
    private int ProductOriJewel;
    private int ProductPrice;
    private float ProductDollar;

    /// <summary>
    /// Copy of the global remaining seconds with negatives clamped to 0.
    /// </summary>
    private int EventLeftTime;

    /// <summary>
    /// Keeps the EventTimer loop running; cleared at the end of a close.
    /// </summary>
    private bool IsThisPopUpOpened;

    /// <summary>
    /// Blocks show and close while a position slide runs; only the position tweens' callbacks clear
    /// it.
    /// </summary>
    private bool isTween;

    private string TimerFormat1 = "EXPIRES IN ";
    /// <summary>
    /// The second format takes the day count through string.Format.
    /// </summary>
    private string TimerFormat2 = "{0} days ";

    private string TimerFormat1_kr = "남은 시간 ";
    private string TimerFormat2_kr = "{0}일 ";
    
    private string TimerString = string.Empty;
    private string TimerString1 = string.Empty;
    private string TimerString2 = string.Empty;

    private string ProductMobileID = string.Empty;    

    void InitItem()
    {
        if(c_xml.SaleEventProductObj != null)
        {
            // int.Parse throws FormatException on a non-numeric entry; the dollar value uses the
            // invariant culture so "4.99" parses the same on comma-decimal locales.
            ProductLID = int.Parse(c_xml.SaleEventProductObj["lid"]);
            ProductJewel = int.Parse(c_xml.SaleEventProductObj["jewel"]);
            ProductOriJewel = int.Parse(c_xml.SaleEventProductObj["ori_jewel"]);
            ProductMobileID = c_xml.SaleEventProductObj["mobile_id"];
            ProductPrice = int.Parse(c_xml.SaleEventProductObj["price"]);
            ProductDollar = float.Parse(c_xml.SaleEventProductObj["dollar"], System.Globalization.CultureInfo.InvariantCulture);

            // Bonus percent rounded to the nearest 10: ori 100 and jewel 150 give 50/100*10 = 5,
            // times 10 = "50%"; jewel 135 gives 3.5, which Mathf.Round takes to the even 4, so
            // "40%".
            int Per = (int)((Mathf.Round((float)(ProductJewel - ProductOriJewel) / ProductOriJewel * 10f)) * 10);

            JewelNum1.GetComponent<tk2dTextMesh>().text = ProductOriJewel.ToString();
            JewelNum2.GetComponent<tk2dTextMesh>().text = ProductJewel.ToString();
            PriceInUSD.GetComponent<tk2dTextMesh>().text = "$ " + ProductDollar.ToString();
            BonusRate.GetComponent<tk2dTextMesh>().text = Per.ToString() + "%";
        }
    }

    /// <summary>
    /// Besides switching text sets, this picks the timer prefix and day format that GetTimerString
    /// uses, so it must run before the countdown starts.
    /// </summary>
    void InitText()
    {
        if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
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
        }
        else
        {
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
    /// Under two days it shows total hours: 97445 s is 1 day 3:04:05 and prints "EXPIRES IN
    /// 27:04:05"; from two days on only days show, e.g. 200000 s gives "EXPIRES IN 2 days ".
    /// </summary>
    string GetTimerString()
    {
        EventLeftTime = DorteRia.Global.GlobalVariable.c_gv.BlackFridayEventLeftTime >= 0 ? DorteRia.Global.GlobalVariable.c_gv.BlackFridayEventLeftTime : 0;

        System.TimeSpan tTimeSpan = System.TimeSpan.FromSeconds(EventLeftTime);

        if (tTimeSpan.Days < 2)
        {
            TimerString = TimerString1 + string.Format("{0:D2}:{1:D2}:{2:D2}", (int)tTimeSpan.TotalHours, tTimeSpan.Minutes, tTimeSpan.Seconds);
        }
        else
        {
            TimerString = TimerString1 + string.Format(TimerString2, tTimeSpan.Days);
        }

        return TimerString;
    }

    void CheckSoldOut()
    {
        if (DorteRia.Global.GlobalVariable.c_gv.IsBlackFridayProductSoldOut)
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

    public void ShowPopup()
    {
        // Both flags are set before the isTween check, so they change even when the show is
        // ignored.
        IsThisPopUpOpened = true;
        DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;
        if (isTween)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        InitItem();
        InitText();        

        // A new coroutine starts on each show; the previous one stops on its own once the popup
        // closes.
        StartCoroutine(EventTimer());
               
        CheckSoldOut();

        _WSLobby.BlockAlpha.SetActive(true);
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_BLACKFRIDAY_SALE;

        isTween = true;

        // The panel starts 900 units above and drops over 0.5 s with an overshoot, while two 0.05
        // s scale tweens at 0.3 s and 0.4 s squash it to 1.05 by 0.95 and back to 1; only the
        // drop's completion clears isTween.
        Main.transform.localPosition = new Vector3(0f, 900f, -30.4f);
        Switch.SetActive(true);
        HOTween.To(Main.transform, 0.05f,
            new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f))
                .Ease(EaseType.EaseOutCirc).Delay(0.3f));

        HOTween.To(Main.transform, 0.05f,
            new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f))
                .Ease(EaseType.EaseInCirc).Delay(0.4f));

        HOTween.To(Main.transform, 0.5f,
            new TweenParms().Prop("localPosition", new Vector3(0f, 0f, -30.4f))
                .Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    public void TweenComp()
    {
        // The Buy button pulses forever from its original scale. Each completed show replaces
        // the previous loop and restarts it from that original value.
        HOTween.Rewind(BuyNowButton.transform);
        HOTween.Kill(BuyNowButton.transform);
        HOTween.To(BuyNowButton.transform, 0.7f,
            new TweenParms().Prop("localScale", BuyNowButton.transform.localScale * 1.07f)
                .Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));

        isTween = false;
    }

    public void Close()
    {
        if (isTween)
            return;

        if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        isTween = true;

        // POPUP_STATE stays set until the 0.3 s slide finishes.
        HOTween.To(Main.transform, 0.3f,
            new TweenParms().Prop("localPosition", new Vector3(0f, 900f, -30.4f))
                .Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    public void TweenCompClose()
    {
        // Blocker and bShowPopup are cleared only when POPUP_MANAGER holds no popups; POPUP_STATE
        // is reset either way.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _WSLobby.BlockAlpha.SetActive(false);
            DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;
        }

        POPUP_DEFINE.POPUP_STATE = 0;

        isTween = false;
        Switch.SetActive(false);

        // EventTimer sees this on its next tick, within one second, and exits.
        IsThisPopUpOpened = false;
    }

    void PurchaseEvent(PurchaseEventArgs e)
    {
        Dictionary<string, string> paramsDic = new Dictionary<string, string>();
        // Set before the receipt is parsed, so it is already true if a lookup below throws.
        DorteRia.Global.GlobalVariable.c_gv.IsBlackFridayProductBuying = true;

        // The receipt is JSON whose "Payload" string is itself JSON with "json" and "signature"; a
        // missing key throws KeyNotFoundException and a non-string value throws
        // InvalidCastException.
        var parsedJson = (Dictionary<string, object>)JsonReader.Deserialize(e.purchasedProduct.receipt);        
        var parsedPayLoad = (Dictionary<string, object>)JsonReader.Deserialize((string)parsedJson["Payload"]);
        var strJson = (string)parsedPayLoad["json"];
        string strSignature = (string)parsedPayLoad["signature"];

        paramsDic.Add("signature", strSignature);
        paramsDic.Add("signed_data", strJson);
        paramsDic.Add("userversion", 162.ToString());
        paramsDic.Add("device", "android");
        paramsDic.Add("lid", ProductLID.ToString());
        paramsDic.Add("buy_type", "event_sale");

        // Three routes: logged-in users send the access token to BUY_JEWEL; guests send unique_id
        // and ccid, plus uid to BUY_JEWEL when isFBLogin is set, or otherwise post to BUY_JEWEL_NF
        // with 38 instead of 12.
        if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
        {
            paramsDic.Add("access_token", c_facebook.s_userAccessToken);
            c_network.setPost(DorteRia.Define.c_url.BUY_JEWEL, paramsDic, 12, false);
        }
        else
        {
            paramsDic.Add("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
            paramsDic.Add("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);

            if (DorteRia.Global.GlobalVariable.c_gv.isFBLogin)
            {
                paramsDic.Add("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
                c_network.setPost(DorteRia.Define.c_url.BUY_JEWEL, paramsDic, 12, false);
            }
            else
            {
                c_network.setPost(DorteRia.Define.c_url.BUY_JEWEL_NF, paramsDic, 38, false);
            }
        }
    }

    public void BuyEventItem()
    {
        LobbyTopUI.instance.pressedButton = null;

        // The manager is looked up by object name on every purchase, and PurchaseEvent is passed
        // as the callback that handles the result.
        GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(ProductMobileID, PurchaseEvent);
    }

    IEnumerator EventTimer()
    {
        // The text is refreshed right away and then once a second; the remaining time is only read
        // from the global here.
        while(DorteRia.Global.GlobalVariable.c_gv.BlackFridayEventLeftTime >= 0 && IsThisPopUpOpened)
        {
            if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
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
