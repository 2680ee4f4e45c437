/*
 * Shows a time-limited jewel offer popup, fills it from the server's cohort item data, runs the
 * in-app purchase of the offered pack and reports the receipt to the game server. ShowPopup loads
 * the offer into the text meshes and slides the panel in, and Close slides it out. buyCohortItem
 * maps the offer's lid to a store product ID and passes PurchaseEvent to the purchase manager as
 * its callback. Update redraws the countdown every frame while time remains. isTween blocks open
 * and close calls until the running tween's completion callback clears it.
 */
using System.Collections.Generic;
using DorteRia.Global;
using Holoville.HOTween;
using UnityEngine;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class CohortPopUp : MonoBehaviour
{
    public GameObject Switch;
    public GameObject Main;

    public Game _game;

    private bool isTween = false;

    //크리스탈 UI
    public Jewel_UI _Jewel_UI;

    //텍스트
    public GameObject percentText;
    public GameObject exJewelText;
    public GameObject nowJewelText;
    public GameObject leftTimeText;
    public GameObject jewelPriceText;

    //버튼
    public GameObject buttonBuy;

    //결제 id
    private int cohortLid;

    //조합 id
    private string[] jewelID;

    private void Start()
    {
        // Product IDs are indexed by lid minus one: the first twelve are regular packs and the
        // last twelve their sale variants, so lid 1 selects ws_110_jewels_cohort and lid 13
        // selects ws_110_jewels_cohort_sale.
        jewelID = new string[24] { "ws_110_jewels_cohort", 
                                   "ws_200_jewels_cohort", 
                                   "ws_350_jewels_cohort", 
                                   "ws_450_jewels_cohort",
                                   "ws_600_jewels_cohort", 
                                   "ws_900_jewels_cohort", 
                                   "ws_1200_jewels_cohort", 
                                   "ws_1500_jewels_cohort",
                                   "ws_1800_jewels_cohort", 
                                   "ws_2900_jewels_cohort", 
                                   "ws_5000_jewels_cohort", 
                                   "ws_8000_jewels_cohort",
                                   "ws_110_jewels_cohort_sale", 
                                   "ws_250_jewels_cohort_sale", 
                                   "ws_450_jewels_cohort_sale", 
                                   "ws_600_jewels_cohort_sale",
                                   "ws_800_jewels_cohort_sale", 
                                   "ws_1100_jewels_cohort_sale",
                                   "ws_1500_jewels_cohort_sale", 
                                   "ws_2000_jewels_cohort_sale", 
                                   "ws_2400_jewels_cohort_sale",
                                   "ws_3500_jewels_cohort_sale", 
                                   "ws_6250_jewels_cohort_sale", 
                                   "ws_10000_jewels_cohort_sale" };
    }

    //조합 아이템
    void initCohortItem()
    {
        // With no time left, the texts and cohortLid keep the values they had before.
        if(GlobalVariable.c_gv.cohortLeftTime > 0)
        {
            percentText.GetComponent<tk2dTextMesh>().text = DorteRia.Networks.c_xml.userCohortItemInfo["bonus_percent"] + "%";
            exJewelText.GetComponent<tk2dTextMesh>().text = DorteRia.Networks.c_xml.userCohortItemInfo["ori_jewel"];
            nowJewelText.GetComponent<tk2dTextMesh>().text = DorteRia.Networks.c_xml.userCohortItemInfo["jewel"];
            jewelPriceText.GetComponent<tk2dTextMesh>().text = "USD " + DorteRia.Networks.c_xml.userCohortItemInfo["dollar"];
            // cohortLid picks the product in buyCohortItem and is sent as the lid parameter in
            // PurchaseEvent; int.Parse throws if the value is not an integer.
            cohortLid = int.Parse(DorteRia.Networks.c_xml.userCohortItemInfo["lid"]);
        }
    }

    public void ShowPopup()
    {
        // bShowPopup is set before the isTween check, so it becomes true even when the call
        // returns early.
        GlobalVariable.c_gv.bShowPopup = true;
        if (isTween)
            return;

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }

        //크리스탈 UI
        _Jewel_UI.ShowUI();

        //블랙
        _game.BlackBg.SetActive(true);

        //아이템
        initCohortItem();

        //상태 팝업으로 갱신 ( 보석팝업)
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_COHORT;

        isTween = true;
     
		// The panel starts 900 units up and drops to the origin in 0.5s; the scale tweens at 0.3s
		// and 0.4s give a brief squash as it lands.
		Main.transform.localPosition = new Vector3(0, 900, -30.4f);
		
        Switch.SetActive(true);


        HOTween.To(Main.transform, 0.05f, new TweenParms()
                        .Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));

        HOTween.To(Main.transform, 0.05f, new TweenParms()
                        .Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));


        HOTween.To(Main.transform, 0.5f, new TweenParms()
                        .Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    public void TweenComp()
    {
        // Rewind then Kill returns the buy button to its base scale before the new endless yoyo
        // pulse, so repeated openings don't compound the 1.07 factor.
        HOTween.Rewind(buttonBuy.transform);
        HOTween.Kill(buttonBuy.transform);
        HOTween.To(buttonBuy.transform, 0.7f, new TweenParms()
                        .Prop("localScale", buttonBuy.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo));

        isTween = false;
    }

    //버튼
    public void Close()
    {
        if (isTween)
            return;

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }

        isTween = true;

        HOTween.To(Main.transform, 0.3f, new TweenParms()
					    .Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    public void TweenCompClose()
    {
      
      	//블랙
        _game.BlackBg.SetActive(false);

        GlobalVariable.c_gv.bShowPopup = false;

        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;

        Switch.SetActive(false);
    }

    void PurchaseEvent(UnityEngine.Purchasing.PurchaseEventArgs e)
    {
        Dictionary<string, string> param = new Dictionary<string, string>();
        // The store receipt is JSON whose Payload field is itself a JSON string; that inner object
        // supplies the signed purchase data and its signature, both forwarded to the server below.
        Dictionary<string, object> dicRecipt = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(e.purchasedProduct.receipt);
        Dictionary<string, object> dicPayload = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize((string)dicRecipt["Payload"]);

        string payload = (string)dicPayload["json"];
        string signature = (string)dicPayload["signature"];

        param.Add("signature", signature);
        param.Add("signed_data", payload);
        param.Add("userversion", 162.ToString());
        param.Add("device", "android");
        param.Add("lid", cohortLid + "");
        param.Add("buy_type", "spo");

        // Logged-in users send their access token. Other users send the unique_id and ccid values;
        // when isFBLogin is set they also send the guest uid and use BUY_JEWEL, and otherwise the
        // request goes to BUY_JEWEL_NF.
        if (GlobalVariable.c_gv.bLogin)
        {
            param.Add("access_token", DorteRia.Networks.c_facebook.s_userAccessToken);
            DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.BUY_JEWEL, param, 12, false);
        }
        else
        {
            //Unique_id, Cid
            param.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
            param.Add("ccid", GlobalVariable.c_gv.sCid);

            if (GlobalVariable.c_gv.isFBLogin)
            {
                param.Add("uid", GlobalVariable.c_gv.sGuest_uid);
                DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.BUY_JEWEL, param, 12, false);
            }
            else
            {
                DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.BUY_JEWEL_NF, param, 38, false);
            }
        }

    }


	//구매 버튼
	public void buyCohortItem()
	{
        // The purchase manager is looked up by object name on each call; lid 1 maps to jewelID[0],
        // and PurchaseEvent runs as the purchase callback.
        UnityEngine.GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[cohortLid - 1], PurchaseEvent);
    }


    //시간 포멧
    void PresentTime(int restTime)
    {
        // Splits the seconds into minutes and seconds and zero-pads each to two digits, so 125
        // gives 02:05 and 59 gives 00:59. Minutes are not capped, so 6000 gives 100:00.
        int min = restTime / 60;
        int sec = restTime % 60;

        string minStr = string.Empty;
        string secStr = string.Empty;

        if (min < 10)
        {
            minStr = "0" + min;
        }
        else
        {
            minStr = min + "";
        }

        if (sec < 10)
        {
            secStr = "0" + sec;
        }
        else
        {
            secStr = sec + "";
        }

        leftTimeText.GetComponent<tk2dTextMesh>().text = (minStr + ":" + secStr);
    }

    void Update()
    {     
        // The cast drops the fraction, so 59.9 seconds left shows 00:59. Once the time reaches
        // zero the label stops updating and keeps its last text.
        if (GlobalVariable.c_gv.cohortLeftTime > 0)
        {
            PresentTime((int)GlobalVariable.c_gv.cohortLeftTime);
        }
    }
}
