using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using DorteRia.Global;
using DorteRia.Network;
using DorteRia.Networks;
using DorteRia.Network.Bridge;
using DorteRia.Define;
using DorteRia.Tool;
using ZipTool;
using Ionic.Zip;
using UnityEngine.Purchasing;
using GlobalVariable = DorteRia.Global.GlobalVariable;

#if UNITY_ANDROID
using SimpleJSON;

using BestHTTP;
#endif

public class WS_JewelShopPopUp : MonoBehaviour
{
    public GameObject Main;
    public GameObject Switch;

    public WSLobby _WSLobby;

    private bool isTween;



    public GameObject tTitle;
    public GameObject tdes1;
    public GameObject tdes2;
    public GameObject tJewel1;
    public GameObject tJewel2;
    public GameObject tJewel3;
    public GameObject tJewel4;
    
    public GameObject tTitle_kr;
    public GameObject tdes1_kr;
    public GameObject tdes2_kr;
    public GameObject tJewel1_kr;
    public GameObject tJewel2_kr;
    public GameObject tJewel3_kr;
    public GameObject tJewel4_kr;

    #region variable
    public GameObject jewelPrice1;
    public GameObject jewelPrice2;
    public GameObject jewelPrice3;
    public GameObject jewelPrice4;

    public GameObject  JewelUI1;
    public GameObject  JewelUI2;
    public GameObject  JewelUI3;
    public GameObject  JewelUI4;
    
    public GameObject  SaleJewelUI1;
    public GameObject  SaleJewelUI2;
    public GameObject  SaleJewelUI3;
    public GameObject  SaleJewelUI4;

    public GameObject saleEXjewelText1;
    public GameObject saleEXjewelText2;
    public GameObject saleEXjewelText3;
    public GameObject saleEXjewelText4;

    public GameObject saleNowjewelText1;
    public GameObject saleNowjewelText2;
    public GameObject saleNowjewelText3;
    public GameObject saleNowjewelText4;
    #endregion

    private string[] jewelID;
    private string TextJewel = string.Empty;
    private string _lid = "0";

    // Use this for initialization
    void Start()
    {
        this.jewelID = new string[] { "ws_50_jewels"      , "ws_110_jewels"     , "ws_170_jewels"      , "ws_235_jewels"      ,
                                      "ws_300_jewels"     , "ws_400_jewels"     , "ws_550_jewels"      , "ws_700_jewels"      ,
                                      "ws_1000_jewels"    , "ws_1450_jewels"    , "ws_2500_jewels"     , "ws_4000_jewels"     ,
                                      "ws_50_jewels_sale" , "ws_150_jewels_sale", "ws_250_jewels_sale" , "ws_350_jewels_sale" ,
                                      "ws_450_jewels_sale", "ws_600_jewels_sale", "ws_850_jewels_sale" , "ws_1100_jewels_sale",
                                      "ws_1600_jewels_sale","ws_2500_jewels_sale","ws_4500_jewels_sale", "ws_8000_jewels_sale"};
    }

    void initText()
    {
        if(GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            tTitle.SetActive(false);
            tdes1.SetActive(false);
            tdes2.SetActive(false);
            tJewel1.SetActive(false);
            tJewel2.SetActive(false);
            tJewel3.SetActive(false);
            tJewel4.SetActive(false);

            tTitle_kr.SetActive(true);
            tdes1_kr.SetActive(true);
            tdes2_kr.SetActive(true);
            tJewel1_kr.SetActive(true);
            tJewel2_kr.SetActive(true);
            tJewel3_kr.SetActive(true);
            tJewel4_kr.SetActive(true);


            tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[56]["text"];
            tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[57]["text"];
            
            tdes2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[58]["text"];

            if (c_xml.JewelInfoObj.Count < 4)
            {
                tJewel1_kr.GetComponent<EasyFontTextMesh>().Text = "50 쥬얼";
                tJewel2_kr.GetComponent<EasyFontTextMesh>().Text = "110 쥬얼";
                tJewel3_kr.GetComponent<EasyFontTextMesh>().Text = "235 쥬얼";
                tJewel4_kr.GetComponent<EasyFontTextMesh>().Text = "1,450 쥬얼";
            }
            else
            {

                if (c_xml.JewelInfoObj[0]["sale_event"] == "1")
                {
                    JewelUI1.SetActive(false);
                    SaleJewelUI1.SetActive(true);
                    saleEXjewelText1.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[0]["jewel"];
                    saleNowjewelText1.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[0]["sale_jewel"];
                }
                else
                {
                    JewelUI1.SetActive(true);
                    SaleJewelUI1.SetActive(false);
                    tJewel1_kr.GetComponent<EasyFontTextMesh>().Text = c_xml.JewelInfoObj[0]["jewel"] + " 쥬얼";
                }

                if (c_xml.JewelInfoObj[1]["sale_event"] == "1")
                {
                    JewelUI2.SetActive(false);
                    SaleJewelUI2.SetActive(true);                
                    saleEXjewelText2.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[1]["jewel"];
                    saleNowjewelText2.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[1]["sale_jewel"];
                }
                else
                {
                    JewelUI2.SetActive(true);
                    SaleJewelUI2.SetActive(false);
                    tJewel2_kr.GetComponent<EasyFontTextMesh>().Text = c_xml.JewelInfoObj[1]["jewel"] + " 쥬얼";
                }

                if (c_xml.JewelInfoObj[2]["sale_event"] == "1") 
                {
                    JewelUI3.SetActive(false);
                    SaleJewelUI3.SetActive(true);
                    saleEXjewelText3.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[2]["jewel"];
                    saleNowjewelText3.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[2]["sale_jewel"];
                } 
                else 
                {
                    JewelUI3.SetActive(true);
                    SaleJewelUI3.SetActive(false);
                    tJewel3_kr.GetComponent<EasyFontTextMesh>().Text = c_xml.JewelInfoObj[2]["jewel"] + " 쥬얼";
                }

                if (c_xml.JewelInfoObj[3]["sale_event"] == "1") 
                {
                    JewelUI4.SetActive(false);
                    SaleJewelUI4.SetActive(true);
                    saleEXjewelText4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["jewel"];
                    saleNowjewelText4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["sale_jewel"];
                } 
                else 
                {
                    JewelUI4.SetActive(true);
                    SaleJewelUI4.SetActive(false);
                    if (c_xml.JewelInfoObj[2]["sale_event"] == "1") {
                        tJewel4_kr.GetComponent<EasyFontTextMesh>().Text = c_xml.JewelInfoObj[3]["jewel"];
                    } else {
                        tJewel4_kr.GetComponent<EasyFontTextMesh>().Text = c_xml.JewelInfoObj[3]["jewel"] + " 쥬얼";
                    }
                }
            }

        }
        else
        {
            tTitle.SetActive(true);
            tdes1.SetActive(true);
            tdes2.SetActive(true);
            tJewel1.SetActive(true);
            tJewel2.SetActive(true);
            tJewel3.SetActive(true);
            tJewel4.SetActive(true);

            tTitle_kr.SetActive(false);
            tdes1_kr.SetActive(false);
            tdes2_kr.SetActive(false);
            tJewel1_kr.SetActive(false);
            tJewel2_kr.SetActive(false);
            tJewel3_kr.SetActive(false);
            tJewel4_kr.SetActive(false);

            tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[56]["text"];
            tdes1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[57]["text"];
            if(GlobalVariable.c_gv.APP_COUNTY == "Fr"){
                tdes1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f, 0.9f, 0.9f);
            } else if(GlobalVariable.c_gv.APP_COUNTY == "It"){
                tdes1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f, 0.9f, 0.9f);
            }

            tdes2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[58]["text"];
            if (GlobalVariable.c_gv.APP_COUNTY == "Fr"){
                TextJewel = "Gemmes";
            } else if (GlobalVariable.c_gv.APP_COUNTY == "Du") {
                TextJewel = "Juwelen";
            } else if (GlobalVariable.c_gv.APP_COUNTY == "Ge") {
                TextJewel = "Juwelen";
            } else if (GlobalVariable.c_gv.APP_COUNTY == "It") {
                TextJewel = "Gioielli";
            } else if (GlobalVariable.c_gv.APP_COUNTY == "Nr") {
                TextJewel = "Juveler";
            } else {
                TextJewel = "Jewels";
            } 
          
            
            if (c_xml.JewelInfoObj.Count < 4)
            {
                tJewel1.GetComponent<tk2dTextMesh>().text = "50 " + TextJewel;
                tJewel2.GetComponent<tk2dTextMesh>().text = "110 " + TextJewel;
                tJewel3.GetComponent<tk2dTextMesh>().text = "235 " + TextJewel;
                tJewel4.GetComponent<tk2dTextMesh>().text = "1,450 " + TextJewel;
            }
            else
            {

                if (c_xml.JewelInfoObj[0]["sale_event"] == "1")
                {
                    JewelUI1.SetActive(false);
                    SaleJewelUI1.SetActive(true);
                    saleEXjewelText1.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[0]["jewel"];
                    saleNowjewelText1.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[0]["sale_jewel"];
                }
                else
                {
                    JewelUI1.SetActive(true);
                    SaleJewelUI1.SetActive(false);
                    tJewel1.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[0]["jewel"] + " " + TextJewel;
                }

                if (c_xml.JewelInfoObj[1]["sale_event"] == "1")
                {
                    JewelUI2.SetActive(false);
                    SaleJewelUI2.SetActive(true);
                    saleEXjewelText2.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[1]["jewel"];
                    saleNowjewelText2.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[1]["sale_jewel"];
                }
                else
                {
                    JewelUI2.SetActive(true);
                    SaleJewelUI2.SetActive(false);
                    tJewel2.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[1]["jewel"] + " " + TextJewel;
                }

                if (c_xml.JewelInfoObj[2]["sale_event"] == "1")
                {
                    JewelUI3.SetActive(false);
                    SaleJewelUI3.SetActive(true);
                    saleEXjewelText3.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[2]["jewel"];
                    saleNowjewelText3.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[2]["sale_jewel"];
                }
                else
                {
                    JewelUI3.SetActive(true);
                    SaleJewelUI3.SetActive(false);
                    tJewel3.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[2]["jewel"] + " " + TextJewel;
                }

                if (c_xml.JewelInfoObj[3]["sale_event"] == "1")
                {
                    JewelUI4.SetActive(false);
                    SaleJewelUI4.SetActive(true);
                    saleEXjewelText4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["jewel"];
                    saleNowjewelText4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["sale_jewel"];
                }
                else
                {
                    JewelUI4.SetActive(true);
                    SaleJewelUI4.SetActive(false);
                    if (c_xml.JewelInfoObj[2]["sale_event"] == "1"){
                        tJewel4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["jewel"];
                    } else {
                        tJewel4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["jewel"] + " " + TextJewel;
                    }
                }
            }

        }

        if (c_xml.JewelInfoObj.Count < 4)
        {
        }
        else
        {
            jewelPrice1.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[0]["dollar"] + " USD" ;
            jewelPrice2.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[1]["dollar"] + " USD" ;
            jewelPrice3.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[2]["dollar"] + " USD" ;
            jewelPrice4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["dollar"] + " USD" ;
        }

    }

    public void ShowPopUp()
    {
        GlobalVariable.c_gv.bShowPopup = true;
        if (isTween)
        {
            return;
        }
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }
        initText();
        _WSLobby.BlockAlpha.SetActive(true);
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_JEWLESHOP;

        isTween = true;

        Main.transform.localPosition = new Vector3(0f, 900f, -30.4f);

        Switch.SetActive(true);

        HOTween.To(Main.transform, 0.05f,
               new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f,
                   new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        HOTween.To(Main.transform, 0.5f,
                   new TweenParms().Prop("localPosition", new Vector3(0f, 0f, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));

    }

    public void TweenComp()
    {
        isTween = false;
    }

    public void ClosePopUp()
    {
        if (isTween)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }
        isTween = true;
        HOTween.To(Main.transform, 0.3f,
                   new TweenParms().Prop("localPosition", new Vector3(0f, 900f, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));

    }

    public void TweenCompClose()
    {
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            GlobalVariable.c_gv.bShowPopup = false;
            _WSLobby.BlockAlpha.SetActive(false);
        }
    }

    private void PurchaseEvent(PurchaseEventArgs e)
    {
        Dictionary<string, string> paramList = new Dictionary<string, string>();

        Dictionary<string, object> Payload = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize(e.purchasedProduct.receipt);
        Dictionary<string, object> Payload_2 = (Dictionary<string, object>)JsonFx.Json.JsonReader.Deserialize((string)Payload["Payload"]);
        string GooglePlayJSON = (string)Payload_2["json"];
        string sig = (string)Payload_2["signature"];

        paramList.Add("signature", sig);
        paramList.Add("signed_data", GooglePlayJSON);
        paramList.Add("userversion", 162.ToString());
        paramList.Add("device", "android");
        paramList.Add("lid", _lid);
        paramList.Add("buy_type", "jewel");
  
        if (GlobalVariable.c_gv.bLogin)
        {
            paramList.Add("access_token", c_facebook.s_userAccessToken);
            c_network.setPost(c_url.BUY_JEWEL, paramList, 12, false);
        }
        else
        {
            paramList.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
            paramList.Add("ccid", GlobalVariable.c_gv.sCid);

            if (GlobalVariable.c_gv.isFBLogin)
            {
                paramList.Add("uid", GlobalVariable.c_gv.sGuest_uid);
                c_network.setPost(c_url.BUY_JEWEL, paramList, 12, false);
            }
            else
            {
                c_network.setPost(c_url.BUY_JEWEL_NF, paramList, 38, false);
            }
        }
    }


    public void ShopButton1()
    {

        LobbyTopUI.instance.pressedButton = JewelUI1.transform.GetChild(1);

        if (GlobalVariable.c_gv.isNetworking)
        {
            return;
        }
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }

        if (c_xml.JewelInfoObj.Count > 3)
        {
            GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[int.Parse(c_xml.JewelInfoObj[0]["lid"]) - 1], PurchaseEvent);
            _lid = c_xml.JewelInfoObj[0]["lid"];
        }
        else
        {
            GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[0], PurchaseEvent);
            _lid = "1";
        }
    }
    public void ShopButton2()
    {

        LobbyTopUI.instance.pressedButton = JewelUI2.transform.GetChild(1);
        
        
        if (GlobalVariable.c_gv.isNetworking)
        {
            return;
        }
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }

        if (c_xml.JewelInfoObj.Count > 3)
        {
            GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[int.Parse(c_xml.JewelInfoObj[1]["lid"]) - 1], PurchaseEvent);
            _lid = c_xml.JewelInfoObj[1]["lid"];
        }
        else
        {
            GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[1], PurchaseEvent);
            _lid = "2";
        }
    }
    public void ShopButton3()
    {

        LobbyTopUI.instance.pressedButton = JewelUI3.transform.GetChild(1);
        
        if (GlobalVariable.c_gv.isNetworking)
        {
            return;
        }
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }

        if (c_xml.JewelInfoObj.Count > 3)
        {
            GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[int.Parse(c_xml.JewelInfoObj[2]["lid"]) - 1], PurchaseEvent);
            _lid = c_xml.JewelInfoObj[2]["lid"];
        }
        else
        {
            GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[3], PurchaseEvent);
            _lid = "4";
        }
    }
    public void ShopButton4()
    {
        LobbyTopUI.instance.pressedButton = JewelUI4.transform.GetChild(1);
        
        if (GlobalVariable.c_gv.isNetworking)
        {
            return;
        }
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONBUTTONCLICK);
        }

        if (c_xml.JewelInfoObj.Count > 3)
        {
            GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[int.Parse(c_xml.JewelInfoObj[3]["lid"]) - 1], PurchaseEvent);
            _lid = c_xml.JewelInfoObj[3]["lid"];
        }
        else
        {
            GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[9], PurchaseEvent);
            _lid = "10";
        }
    }

}
