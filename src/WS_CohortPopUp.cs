/*
 * Shows a time-limited jewel offer read from c_xml.userCohortItemInfo and handles its purchase.
 * ShowPopup fills the offer texts and stores the offer's lid, then slides the panel in from y 900.
 * Update redraws the remaining time every frame while cohortLeftTime is positive. buyCohortItem
 * picks a store product id from jewelID by that lid and starts the purchase through
 * UnibillManager. PurchaseEvent forwards the receipt's json and signature, with the lid, to the
 * jewel purchase URL chosen by login state. Buying relies on Start having filled jewelID and
 * ShowPopup having set cohortLid.
 */
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using UnityEngine.Purchasing;
using JsonFx.Json;
using DorteRia.Networks;
using DorteRia.Define;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_CohortPopUp : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;
    public WSLobby _WSLobby;

    bool isTween = false;

    public GameObject percentText;
    public GameObject exJewelText;
    public GameObject nowJewelText;
    public GameObject leftTimeText;
    public GameObject jewelPriceText;

    public GameObject buttonBuy;

    /// <summary>
    /// One-based offer number from the "lid" field: buyCohortItem reads jewelID[cohortLid - 1], so
    /// lid 1 selects the first product id and values from 1 to 24 map to entries.
    /// </summary>
    int cohortLid;
    string[] jewelID;

    void initCohortItem()
    {
        // The texts and cohortLid are refreshed only while the offer time is positive; otherwise
        // the previous values remain.
        if (GlobalVariable.c_gv.cohortLeftTime > 0)
        {
            percentText.GetComponent<tk2dTextMesh>().text = c_xml.userCohortItemInfo["bonus_percent"] + "%";
            exJewelText.GetComponent<tk2dTextMesh>().text = c_xml.userCohortItemInfo["ori_jewel"];
            nowJewelText.GetComponent<tk2dTextMesh>().text = c_xml.userCohortItemInfo["jewel"];
            jewelPriceText.GetComponent<tk2dTextMesh>().text = "USD " + c_xml.userCohortItemInfo["dollar"];

            // int.Parse throws if "lid" is not an integer string.
            cohortLid = int.Parse(c_xml.userCohortItemInfo["lid"]);
            GlobalVariable.c_gv.cohortBonusString = c_xml.userCohortItemInfo["bonus_percent"];
        }
    }

    public void ShowPopup()
    {
        GlobalVariable.c_gv.bShowPopup = true;
        if (isTween == true) return;

        if (GlobalVariable.c_gv.bEff_on == true)
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);

        _WSLobby.BlockAlpha.SetActive(true);
        initCohortItem();
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_COHORT;
        isTween = true;

        Main.transform.localPosition = new Vector3(0, 900, -30.4f);
        Switch.SetActive(true);

        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    public void TweenComp()
    {
        HOTween.Rewind(buttonBuy.transform);
        HOTween.Kill(buttonBuy.transform);
        HOTween.To(buttonBuy.transform, 0.7f, new TweenParms().Prop("localScale", buttonBuy.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));

        isTween = false;
    }

    public void Close()
    {
        if (isTween == true) return;

        if (GlobalVariable.c_gv.bEff_on == true)
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);

        isTween = true;
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    public void TweenCompClose()
    {
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0) {_WSLobby.BlockAlpha.SetActive(false);GlobalVariable.c_gv.bShowPopup = false;}
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);
    }

    /// <summary>
    /// The store receipt is JSON whose "Payload" field is itself a JSON string. That payload's
    /// "json" and "signature" fields are sent as signed_data and signature. The casts throw if a
    /// field is missing or of another type.
    /// </summary>
    void PurchaseEvent(PurchaseEventArgs e)
    {
        Dictionary<string, string> sendParams = new Dictionary<string, string>();

        Dictionary<string, object> wrapper = (Dictionary<string, object>)JsonReader.Deserialize(e.purchasedProduct.receipt);
        Dictionary<string, object> Payload = (Dictionary<string, object>)JsonReader.Deserialize((string)wrapper["Payload"]);
        string json = (string)Payload["json"];
        string signature = (string)Payload["signature"];

        sendParams.Add("signature", signature);
        sendParams.Add("signed_data", json);
        sendParams.Add("userversion", 162.ToString());
        sendParams.Add("device", "android");
        sendParams.Add("lid", cohortLid.ToString());
        sendParams.Add("buy_type", "spo");

        // Logged-in players send their access token to BUY_JEWEL. Others send unique_id and ccid,
        // plus the guest uid to BUY_JEWEL when isFBLogin is set, or go to BUY_JEWEL_NF when it is
        // not.
        if (GlobalVariable.c_gv.bLogin == true)
        {
            sendParams.Add("access_token", c_facebook.s_userAccessToken);
            c_network.setPost(DorteRia.Define.c_url.BUY_JEWEL, sendParams, POST_TYPE.BUY_JEWEL, false);
        }
        else
        {
            sendParams.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
            sendParams.Add("ccid", GlobalVariable.c_gv.sCid);

            if (GlobalVariable.c_gv.isFBLogin == true)
            {
                sendParams.Add("uid", GlobalVariable.c_gv.sGuest_uid);
                c_network.setPost(DorteRia.Define.c_url.BUY_JEWEL, sendParams, POST_TYPE.BUY_JEWEL, false);
            }
            else
            {
                c_network.setPost(DorteRia.Define.c_url.BUY_JEWEL_NF, sendParams, POST_TYPE.BUY_JEWEL_NF, false);
            }
        }
    }

    public void buyCohortItem()
    {
        // Clears LobbyTopUI's pressedButton, then finds the UnibillInappManager object by name on
        // every call and passes PurchaseEvent as the purchase callback.
        LobbyTopUI.instance.pressedButton = null;

        GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[(cohortLid - 1)], PurchaseEvent);
    }

    void Start()
    {
        // Twelve regular product ids followed by twelve sale ids, so a lid of 13 or more selects a
        // sale product.
        jewelID = new string[24] { "ws_110_jewels_cohort", "ws_200_jewels_cohort", "ws_350_jewels_cohort", "ws_450_jewels_cohort", "ws_600_jewels_cohort", "ws_900_jewels_cohort", "ws_1200_jewels_cohort", "ws_1500_jewels_cohort", "ws_1800_jewels_cohort", "ws_2900_jewels_cohort", "ws_5000_jewels_cohort", "ws_8000_jewels_cohort",
                                   "ws_110_jewels_cohort_sale", "ws_250_jewels_cohort_sale", "ws_450_jewels_cohort_sale", "ws_600_jewels_cohort_sale", "ws_800_jewels_cohort_sale", "ws_1100_jewels_cohort_sale", "ws_1500_jewels_cohort_sale", "ws_2000_jewels_cohort_sale", "ws_2400_jewels_cohort_sale", "ws_3500_jewels_cohort_sale", "ws_6250_jewels_cohort_sale", "ws_10000_jewels_cohort_sale" };
    }

    /// <summary>
    /// Formats a count of seconds as mm:ss with two-digit zero padding: 125 gives 125 / 60 = 2 and
    /// 125 % 60 = 5, shown as 02:05. The local named second holds the minutes, and 100 or more
    /// minutes print with three digits.
    /// </summary>
    void PresentTime(int restTime)
    {
        int second = restTime / 60;
        int nSec = restTime % 60;

        string minute = string.Empty;
        string sec = string.Empty;

        if (second < 10) minute = "0" + second.ToString();
        else minute = second.ToString();

        if (nSec < 10) sec = "0" + nSec.ToString();
        else sec = nSec.ToString();

        leftTimeText.GetComponent<tk2dTextMesh>().text = minute + ":" + sec;
    }

    void Update()
    {
        // cohortLeftTime is truncated to whole seconds; once it reaches 0, the label keeps its
        // last text.
        if (GlobalVariable.c_gv.cohortLeftTime > 0)
        {
            PresentTime((int)GlobalVariable.c_gv.cohortLeftTime);
        }
    }
}
