/*
 * Shows a timed sale popup for one jewel product: it slides the panel in from above, updates a
 * countdown every second, and sends a completed store purchase to the game server. ShowPopup loads
 * the product fields and the text for the player's language, starts the timer coroutine and tweens
 * the panel in. TweenComp finishes the opening and starts the buy-button pulse. Close tweens the
 * panel out, and TweenCompClose hides it and clears the shared popup state. BuyHalloweenItem
 * passes the product id to the purchase manager, which calls PurchaseEvent with the receipt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DorteRia.PlayX;
using DorteRia.Networks;

using Holoville.HOTween;
using UnityEngine.Purchasing;
using JsonFx.Json;
using DorteRia.Global;
using DorteRia.Define;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_HalloweenEventPopUp : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;
    public WSLobby _WSLobby;
    /// <summary>
    /// Set to true when an open or close tween starts and cleared in that tween's completion
    /// callback. While it is true, ShowPopup and Close return early.
    /// </summary>
    bool isTween = false;

    public GameObject TitleText;
    public GameObject TimerText;
    public GameObject BuyNowButtonText;
	
    public GameObject TitleText_kr;
    public GameObject TimerText_kr;
    public GameObject BuyNowButtonText_kr;

    public GameObject BuyNowButton;
   
    /// <summary>
    /// Filled by InitHalloweenItem. ProductLID goes into the server request, and ProductMobileID
    /// goes to the store purchase.
    /// </summary>
    private int ProductLID;
    private int ProductJewel;
    private int ProductOriJewel;
    private int ProductPrice;
    private float ProductDollar;
    private int EventLeftTime;

    /// <summary>
    /// Countdown prefixes and day formats, with the day count as {0}. InitText copies either the
    /// English pair or the Korean pair into TimerString1 and TimerString2.
    /// </summary>
    string HalloweenTimerFormat1 = "EXPIRES IN ";
    string HalloweenTimerFormat2 = "{0} days ";
    string HalloweenTimerFormat1_kr = "남은 시간 ";
    string HalloweenTimerFormat2_kr = "{0}일 ";
    string HalloweenTimerString = string.Empty;
    string TimerString1 = string.Empty;
    string TimerString2 = string.Empty;

    /// <summary>
    /// Used as the store id when no sale product object has been loaded.
    /// </summary>
    string ProductMobileID = "ws_50_jewel_halloween"; 
    private bool IsThisPopUpOpened = false;


    private void InitHalloweenItem()
    {
        // When the sale object is null, every product field keeps its previous value.
        if(c_xml.SaleEventProductObj != null)
        {
            // int.Parse throws if a key holds a missing or non-numeric value. The dollar value
            // uses the invariant culture, so "0.99" parses the same way on devices whose locale
            // uses a decimal comma.
            ProductLID = int.Parse(c_xml.SaleEventProductObj["lid"]);
            ProductJewel = int.Parse(c_xml.SaleEventProductObj["jewel"]);
            ProductOriJewel =int.Parse(c_xml.SaleEventProductObj["ori_jewel"]);
            ProductMobileID = c_xml.SaleEventProductObj["mobile_id"];
            ProductPrice = int.Parse(c_xml.SaleEventProductObj["price"]);
            ProductDollar = float.Parse(c_xml.SaleEventProductObj["dollar"], System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    private void InitText()
    {
        // Only one of the two text sets is active. The timer coroutine makes the same check and
        // writes to the matching text component.
        if(GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            TitleText.SetActive(false);
            TimerText.SetActive(false);
            BuyNowButtonText.SetActive(false);

            TitleText_kr.SetActive(true);
            TimerText_kr.SetActive(true);
            BuyNowButtonText_kr.SetActive(true);

            TimerString1 = HalloweenTimerFormat1_kr;
            TimerString2 = HalloweenTimerFormat2_kr;
        }
        else
        {
            TitleText.SetActive(true);
            TimerText.SetActive(true);
            BuyNowButtonText.SetActive(true);

            TitleText_kr.SetActive(false);
            TimerText_kr.SetActive(false);
            BuyNowButtonText_kr.SetActive(false);

            TimerString1 = HalloweenTimerFormat1;
            TimerString2 = HalloweenTimerFormat2;
        }
        
    }
    private String GetHalloweenTimerString()
    {
        // A negative remaining time is clamped to 0, so the display reads 00:00:00.
        EventLeftTime = GlobalVariable.c_gv.HolidaySaleEventLeftTime >= 0 ? GlobalVariable.c_gv.HolidaySaleEventLeftTime : 0;

        TimeSpan HalloweenTimeSpan = TimeSpan.FromSeconds(EventLeftTime);
        // Under two days, the total hours are shown, so the hours can pass 24: 129600 s gives
        // "EXPIRES IN 36:00:00". From two days on, only whole days are shown: 200000 s gives
        // "EXPIRES IN 2 days ".
        if (HalloweenTimeSpan.Days < 2)
        {
            HalloweenTimerString = TimerString1 + string.Format("{0:D2}:{1:D2}:{2:D2}", (int)HalloweenTimeSpan.TotalHours, HalloweenTimeSpan.Minutes, HalloweenTimeSpan.Seconds);
        }
        else
        {
            HalloweenTimerString = TimerString1 + string.Format(TimerString2, HalloweenTimeSpan.Days);
        }

        return HalloweenTimerString;
    }

    public void ShowPopup()
    {
        IsThisPopUpOpened = true;

        GlobalVariable.c_gv.bShowPopup = true;
        // If ShowPopup is called again during a tween, it stops here, so no second coroutine or
        // tween starts.
        if (isTween == true)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }

        // The product and text must be set before the coroutine starts, because its first tick
        // runs at once and reads TimerString1 and TimerString2.
        InitHalloweenItem();
        InitText();

        StartCoroutine(HalloweenEventTimer());
 
        _WSLobby.BlockAlpha.SetActive(true);

        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_HOLIDAY_SALE_EVENT;

        isTween = true;
        // The panel starts 900 units above center. The three tweens run together: the position
        // drops over 0.5 s with an overshoot, while the scale squashes at 0.3 s and is restored at
        // 0.4 s. Only the position tween calls TweenComp.
        Main.transform.localPosition = new Vector3(0f, 900f, -30.4f);
        Switch.SetActive(true);
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f, 0f, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    public void TweenComp()
    {
        // The Yoyo loop never ends by itself; the one left from an earlier open is rewound to its
        // starting scale and killed first, so each reopen pulses from the same base.
        HOTween.Rewind(BuyNowButton.transform);
        HOTween.Kill(BuyNowButton.transform);
        // Pulses between the current scale and 7% larger, back and forth without end.
        HOTween.To(BuyNowButton.transform, 0.7f, new TweenParms().Prop("localScale", BuyNowButton.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));
        // Cleared only after the slide-in ends, so Close is ignored until then.
        isTween = false;
    }

    public void Close()
    {
        if (isTween == true)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }

        isTween = true;

        // Slides the panel back to 900 units above center. The panel is hidden only in
        // TweenCompClose.
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, 900f, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    public void TweenCompClose()
    {
        // The dim overlay and the shared popup flag are cleared only when POPUP_MANAGER holds no
        // other popup. Otherwise both stay on.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _WSLobby.BlockAlpha.SetActive(false);
            GlobalVariable.c_gv.bShowPopup = false;
        }
        POPUP_DEFINE.POPUP_STATE = 0;

        isTween = false;


        Switch.SetActive(false);

        // Clearing this ends the timer loop at its next check, within one second.
        IsThisPopUpOpened = false;

    }


    private void PurchaseEvent(PurchaseEventArgs e)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        GlobalVariable.c_gv.IsHolidaySaleEventProductBuying = true;

        // The receipt is JSON whose "Payload" value is itself a JSON string that holds "json" and
        // "signature". If a key is missing, the code throws before any request is sent.
        var receiptDic = (Dictionary<string, object>)JsonReader.Deserialize(e.purchasedProduct.receipt);
        var payload = (Dictionary<string, object>)JsonReader.Deserialize((string)receiptDic["Payload"]);                
        var recepit = (string)payload["json"];
        var receiptSign = (string)payload["signature"];

        param.Add("signature", receiptSign);
        param.Add("signed_data", recepit);

        param.Add("userversion", 162.ToString());
        param.Add("device", "android");
        param.Add("lid", ProductLID.ToString());
        param.Add("buy_type", "event_sale");
        // There are three routes. A logged-in player sends the access token. Otherwise the device
        // ids are sent: with isFBLogin to the same endpoint plus the guest uid, and without it to
        // the _NF endpoint with a different numeric argument.
        if (GlobalVariable.c_gv.bLogin)
        {
            param.Add("access_token", c_facebook.s_userAccessToken);
            c_network.setPost(c_url.BUY_JEWEL, param, 12, false);
        }
        else
        {
            param.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
            param.Add("ccid", GlobalVariable.c_gv.sCid);
            if (GlobalVariable.c_gv.isFBLogin)
            {
                param.Add("uid", GlobalVariable.c_gv.sGuest_uid);
                c_network.setPost(c_url.BUY_JEWEL, param, 12, false);
            }
            else
            {
                c_network.setPost(c_url.BUY_JEWEL_NF, param, 38, false);
            }
        }
    }

    public void BuyHalloweenItem()
    {
        LobbyTopUI.instance.pressedButton = null;
        // The purchase manager is found by object name on every call. PurchaseEvent is passed as
        // its callback.
        GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(ProductMobileID, PurchaseEvent);
    }

    IEnumerator HalloweenEventTimer()
    {
        // The loop stops when the global remaining time goes negative or the popup closes. It only
        // reads the global counter and never decrements it.
        while(GlobalVariable.c_gv.HolidaySaleEventLeftTime >= 0 && IsThisPopUpOpened == true)
        {
            if(GlobalVariable.c_gv.APP_COUNTY == "Kr")
            {
                TimerText_kr.GetComponent<EasyFontTextMesh>().Text = GetHalloweenTimerString();
            }
            else
            {
                TimerText.GetComponent<tk2dTextMesh>().text = GetHalloweenTimerString();
            }
            
            yield return new WaitForSeconds(1.0f);
        }

    }
}
