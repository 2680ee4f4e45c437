/*
 * A Unity popup for buying jewel packs. It fills four pack slots from the server's jewel info,
 * slides in and out with HOTween, and starts an in-app purchase whose receipt it posts to the
 * server. ShowPopUp calls initText to refresh every label, then tweens Main down from y=900;
 * TweenComp ends the opening. ClosePopUp and TweenCompClose run the same steps in reverse. Each
 * ShopButton picks a store product id from jewelID and stores the slot's lid in _lid, which
 * PurchaseEvent sends along with the receipt. The shared isTween flag blocks a second open or
 * close while a slide is still running.
 */
using System;
using DorteRia;
using DorteRia.Global;
using DorteRia.Define;
using Facebook;
using UnityEngine;
using System.Collections.Generic;
using JsonFx.Json;
using Holoville.HOTween;
using UnityEngine.Purchasing;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_MetaBingoGameJewelShopPopUp : MonoBehaviour {
    /// <summary>
    /// Root object that is turned on when the popup opens and off once the close tween finishes.
    /// </summary>
    public GameObject Switch;
    /// <summary>
    /// The panel whose position and scale are tweened; the popup content moves with it.
    /// </summary>
    public GameObject Main;
    /// <summary>
    /// Dim backdrop, switched on and off only for non-modal opens.
    /// </summary>
    public GameObject BlackPanel;

    /// <summary>
    /// English/other-language labels; each has a _kr twin, and initText keeps exactly one of each
    /// pair active, depending on whether APP_COUNTY is "Kr".
    /// </summary>
    public GameObject tTitle;
    public GameObject tTitle_kr;
    public GameObject tdes1;
    public GameObject tdes2;


    public GameObject tdes1_kr;
    public GameObject tdes2_kr;
    public GameObject tJewel1;
    public GameObject tJewel2;
    public GameObject tJewel3;
    public GameObject tJewel4;
    public GameObject tJewel1_kr;
    public GameObject tJewel2_kr;
    public GameObject tJewel3_kr;
    public GameObject tJewel4_kr;

    /// <summary>
    /// Price labels, filled with the "dollar" value plus " USD" only when at least four jewel info
    /// entries exist.
    /// </summary>
    public GameObject jewelPrice1;
    public GameObject jewelPrice2;
    public GameObject jewelPrice3;
    public GameObject jewelPrice4;

    /// <summary>
    /// Per slot, the normal display and the sale display; when jewel info has four or more entries,
    /// initText activates one and hides the other based on that entry's sale_event.
    /// </summary>
    public GameObject JewelUI1;
    public GameObject JewelUI2;
    public GameObject JewelUI3;
    public GameObject JewelUI4;
    public GameObject SaleJewelUI1;
    public GameObject SaleJewelUI2;
    public GameObject SaleJewelUI3;
    public GameObject SaleJewelUI4;

    /// <summary>
    /// Sale labels: the EX text gets the entry's "jewel" amount and the Now text gets its
    /// "sale_jewel" amount.
    /// </summary>
    public GameObject saleEXjewelText1;
    public GameObject saleEXjewelText2;
    public GameObject saleEXjewelText3;
    public GameObject saleEXjewelText4;
    public GameObject saleNowjewelText1;
    public GameObject saleNowjewelText2;
    public GameObject saleNowjewelText3;
    public GameObject saleNowjewelText4;
    
    /// <summary>
    /// True only between the end of the open tween and the end of the close tween.
    /// </summary>
    public bool isOpened = false;
    /// <summary>
    /// Store product ids, indexed by lid - 1: lids 1–12 map to regular packs and 13–24 to sale
    /// packs, e.g. lid "13" gives "ws_50_jewels_sale".
    /// </summary>
    private string[] jewelID;
    /// <summary>
    /// Localized word appended to jewel counts in the non-Korean labels.
    /// </summary>
    private string TextJewel =string.Empty;
    /// <summary>
    /// Lid of the pack last chosen by a ShopButton; PurchaseEvent sends whatever value it holds
    /// when it runs, "0" if no button was pressed.
    /// </summary>
    private string _lid = "0";
	/// <summary>
	/// Fills jewelID when the component starts; the ShopButtons index into it, so they rely on
	/// Start having run.
	/// </summary>
	void Start(){
        jewelID = new string[] {
            "ws_50_jewels", "ws_110_jewels", "ws_170_jewels", "ws_235_jewels", "ws_300_jewels", "ws_400_jewels", "ws_550_jewels", "ws_700_jewels", "ws_1000_jewels", "ws_1450_jewels", "ws_2500_jewels", "ws_4000_jewels",
            "ws_50_jewels_sale", "ws_150_jewels_sale", "ws_250_jewels_sale", "ws_350_jewels_sale", "ws_450_jewels_sale", "ws_600_jewels_sale", "ws_850_jewels_sale", "ws_1100_jewels_sale", "ws_1600_jewels_sale", "ws_2500_jewels_sale", "ws_4500_jewels_sale", "ws_8000_jewels_sale"
        };
	}

	/// <summary>
	/// Sets every label for the current country. With fewer than four JewelInfoObj entries it
	/// writes fixed pack amounts; otherwise it reads each slot's amount and sale state from entries
	/// 0–3.
	/// </summary>
	private void initText(){
		if(GlobalVariable.c_gv.APP_COUNTY =="Kr"){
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

			// Entries 56, 57 and 58 of gameTextObj supply the title and the two description lines
			// for both language branches.
			tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[56]["text"];
			tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[57]["text"];
			tdes2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[58]["text"];
			// Fallback amounts (50, 110, 235, 1,450) match the products the ShopButtons buy in the
			// same case; the normal and sale displays keep their current visibility.
			if(Networks.c_xml.JewelInfoObj.Count <4){
				tJewel1_kr.GetComponent<EasyFontTextMesh>().Text = "50 쥬얼";
				tJewel2_kr.GetComponent<EasyFontTextMesh>().Text = "110 쥬얼";
				tJewel3_kr.GetComponent<EasyFontTextMesh>().Text = "235 쥬얼";
				tJewel4_kr.GetComponent<EasyFontTextMesh>().Text = "1,450 쥬얼";
			}
			else{
                // A sale_event of "1" swaps the slot to its sale display, showing the regular and
                // sale amounts without a suffix; otherwise the normal label gets the amount plus "
                // 쥬얼".
                if(Networks.c_xml.JewelInfoObj[0]["sale_event"] == "1"){
                    JewelUI1.SetActive(false);
                    SaleJewelUI1.SetActive(true);
                    saleEXjewelText1.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[0]["jewel"];
                    saleNowjewelText1.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[0]["sale_jewel"];
                }else{
                    JewelUI1.SetActive(true);
                    SaleJewelUI1.SetActive(false);
                    tJewel1_kr.GetComponent<EasyFontTextMesh>().Text = Networks.c_xml.JewelInfoObj[0]["jewel"] +" 쥬얼";
                }
                if(Networks.c_xml.JewelInfoObj[1]["sale_event"] == "1"){
                    JewelUI2.SetActive(false);
                    SaleJewelUI2.SetActive(true);
                    saleEXjewelText2.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[1]["jewel"];
                    saleNowjewelText2.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[1]["sale_jewel"];
                }else{
                    JewelUI2.SetActive(true);
                    SaleJewelUI2.SetActive(false);
                    tJewel2_kr.GetComponent<EasyFontTextMesh>().Text = Networks.c_xml.JewelInfoObj[1]["jewel"] +" 쥬얼";
                }
                if(Networks.c_xml.JewelInfoObj[2]["sale_event"] == "1"){
                    JewelUI3.SetActive(false);
                    SaleJewelUI3.SetActive(true);
                    saleEXjewelText3.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[2]["jewel"];
                    saleNowjewelText3.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[2]["sale_jewel"];
                }else{
                    JewelUI3.SetActive(true);
                    SaleJewelUI3.SetActive(false);
                    tJewel3_kr.GetComponent<EasyFontTextMesh>().Text = Networks.c_xml.JewelInfoObj[2]["jewel"] +" 쥬얼";
                }
                if(Networks.c_xml.JewelInfoObj[3]["sale_event"] == "1"){
                    JewelUI4.SetActive(false);
                    SaleJewelUI4.SetActive(true);
                    saleEXjewelText4.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[3]["jewel"];
                    saleNowjewelText4.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[3]["sale_jewel"];
                }else{
                    JewelUI4.SetActive(true);
                    SaleJewelUI4.SetActive(false);
                    if(Networks.c_xml.JewelInfoObj[2]["sale_event"] =="1"){
                        tJewel4_kr.GetComponent<EasyFontTextMesh>().Text = Networks.c_xml.JewelInfoObj[3]["jewel"];
                    }else{
                        tJewel4_kr.GetComponent<EasyFontTextMesh>().Text = Networks.c_xml.JewelInfoObj[3]["jewel"] +" 쥬얼";
                    }
                }
			}	
		}
		else{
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
			
			// French and Italian shrink the first description to 0.9 scale; every other non-Korean
			// country keeps the existing scale.
			if(GlobalVariable.c_gv.APP_COUNTY =="Fr"){
				tdes1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
			}
			if(GlobalVariable.c_gv.APP_COUNTY =="It"){
				tdes1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
			}
				
			tdes2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[58]["text"];
			
			// Picks the jewel word from the country code; any code not listed here, including
			// English, gets "Jewels".
			if(GlobalVariable.c_gv.APP_COUNTY =="Fr"){
				TextJewel = "Gemmes";
			}else if(GlobalVariable.c_gv.APP_COUNTY =="Du"){
				TextJewel = "Juwelen";
			}else if(GlobalVariable.c_gv.APP_COUNTY =="Ge"){
				TextJewel = "Juwelen";
			}else if(GlobalVariable.c_gv.APP_COUNTY =="It"){
				TextJewel = "Gioielli";
			}else if(GlobalVariable.c_gv.APP_COUNTY =="Nr"){
				TextJewel = "Juveler";
			}else{
				TextJewel = "Jewels";
			}
			
			// Same fallback amounts as the Korean branch, followed by the localized word, e.g.
			// "110 Juwelen" for "Ge".
			if(Networks.c_xml.JewelInfoObj.Count <4){
				tJewel1.GetComponent<tk2dTextMesh>().text = "50 "+TextJewel;
				tJewel2.GetComponent<tk2dTextMesh>().text = "110 "+TextJewel;
				tJewel3.GetComponent<tk2dTextMesh>().text = "235 "+TextJewel;
				tJewel4.GetComponent<tk2dTextMesh>().text = "1,450 "+TextJewel;
			}
			else{
                // Same per-slot sale handling as the Korean branch, but through tk2dTextMesh
                // labels and with a space plus TextJewel as the suffix.
                if(Networks.c_xml.JewelInfoObj[0]["sale_event"] == "1"){
                    JewelUI1.SetActive(false);
                    SaleJewelUI1.SetActive(true);
                    saleEXjewelText1.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[0]["jewel"];
                    saleNowjewelText1.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[0]["sale_jewel"];
                }else{
                    JewelUI1.SetActive(true);
                    SaleJewelUI1.SetActive(false);
                    tJewel1.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[0]["jewel"] +" "+TextJewel;
                }
                if(Networks.c_xml.JewelInfoObj[1]["sale_event"] == "1"){
                    JewelUI2.SetActive(false);
                    SaleJewelUI2.SetActive(true);
                    saleEXjewelText2.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[1]["jewel"];
                    saleNowjewelText2.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[1]["sale_jewel"];
                }else{
                    JewelUI2.SetActive(true);
                    SaleJewelUI2.SetActive(false);
                    tJewel2.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[1]["jewel"] +" "+TextJewel;
                }
                if(Networks.c_xml.JewelInfoObj[2]["sale_event"] == "1"){
                    JewelUI3.SetActive(false);
                    SaleJewelUI3.SetActive(true);
                    saleEXjewelText3.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[2]["jewel"];
                    saleNowjewelText3.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[2]["sale_jewel"];
                }else{
                    JewelUI3.SetActive(true);
                    SaleJewelUI3.SetActive(false);
                    tJewel3.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[2]["jewel"] +" "+TextJewel;
                }
                if(Networks.c_xml.JewelInfoObj[3]["sale_event"] == "1"){
                    JewelUI4.SetActive(false);
                    SaleJewelUI4.SetActive(true);
                    saleEXjewelText4.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[3]["jewel"];
                    saleNowjewelText4.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[3]["sale_jewel"];
                }else{
                    JewelUI4.SetActive(true);
                    SaleJewelUI4.SetActive(false);
                    if(Networks.c_xml.JewelInfoObj[2]["sale_event"] =="1"){
                        tJewel4.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[3]["jewel"];
                    }else{
                        tJewel4.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[3]["jewel"] +" "+TextJewel;
                    }
                }
			}	
		}	
		// With fewer than four entries the price labels are not touched and keep whatever text
		// they had.
		if(Networks.c_xml.JewelInfoObj.Count <4){
			
		}else{
			jewelPrice1.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[0]["dollar"]+" USD";
        	jewelPrice2.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[1]["dollar"]+" USD";
        	jewelPrice3.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[2]["dollar"]+" USD";
        	jewelPrice4.GetComponent<tk2dTextMesh>().text = Networks.c_xml.JewelInfoObj[3]["dollar"]+" USD";
		}
	}
    /// <summary>
    /// Set while an open or close slide is running; ShowPopUp and ClosePopUp return at once while
    /// it is true, and the tween completion callbacks clear it.
    /// </summary>
    private bool isTween = false;
	/// <summary>
	/// Records whether the current open was modal, so TweenCompClose knows whether this popup
	/// turned on BlackPanel.
	/// </summary>
	private bool isModal = false;
    /// <summary>
    /// Refreshes labels on every open, so server changes to jewel info appear the next time the
    /// popup is shown.
    /// </summary>
    public void ShowPopUp(bool IsModalPopUp)
    {
        if (isTween)
        {
            return;
        }

        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }
		initText();

		// A modal open leaves BlackPanel untouched; a non-modal one turns it on, and
		// TweenCompClose later turns it off.
		if (!IsModalPopUp) {
            BlackPanel.SetActive(true);
            isModal = false;
        } else {
            isModal = true;
        }
        isTween = true;
        
        // The panel starts 900 units above its rest position and is enabled before the tweens
        // begin.
        Main.transform.localPosition = new Vector3(0f, 900f, 0f);
        Switch.SetActive(true);
        // Two 0.05 s scale tweens run during the 0.5 s slide: at 0.3 s the panel squashes to
        // 1.05×0.95, and at 0.4 s it returns to 1×1.
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));

        HOTween.To(Main.transform, 0.5f, new TweenParms()
            .Prop("localPosition", new Vector3(0f, 0f, 0f))
            .Ease(EaseType.EaseOutBack)
            .OnComplete(TweenComp));
    }
    /// <summary>
    /// Completion callback of the open slide; only here does isOpened become true.
    /// </summary>
    public void TweenComp()
    {
        isTween = false;
        isOpened = true;
    }

    /// <summary>
    /// Plays the fade-out sound and slides the panel back up to y=900 over 0.3 s; the popup is
    /// hidden only when the tween finishes.
    /// </summary>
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
       
        HOTween.To(Main.transform, 0.3f, new TweenParms()
            .Prop("localPosition", new Vector3(0f, 900f, 0f))
            .Ease(EaseType.EaseInBack)
            .OnComplete(TweenCompClose));
    }
    /// <summary>
    /// Completion callback of the close slide. It hides the backdrop only for a non-modal open,
    /// resets isModal, and disables Switch before clearing the flags.
    /// </summary>
    public void TweenCompClose()
    {
		if (!isModal) {
            BlackPanel.SetActive(false);
        }
        isModal = false;

        Switch.SetActive(false);
		
        isTween = false;
        isOpened = false;
    }


	/// <summary>
	/// Callback for a finished store purchase. The receipt is JSON whose "Payload" string is itself
	/// JSON; its "json" and "signature" fields are posted as signed_data and signature, together
	/// with the stored lid.
	/// </summary>
	private void PurchaseEvent(PurchaseEventArgs e)
	{
		Dictionary<string, string> pDic = new Dictionary<string, string>();
		var str = (Dictionary<string,object>)JsonReader.Deserialize(e.purchasedProduct.receipt);
		var payload = (Dictionary<string,object>)JsonReader.Deserialize((string)str["Payload"]);
		string data = (string)payload["json"];
		string sign = (string)payload["signature"];
		pDic.Add("signature",sign); 
		pDic.Add("signed_data",data);

		// Fixed client values: userversion 162 and device "android".
		pDic.Add("userversion",162.ToString());
		pDic.Add("device","android");
		pDic.Add("lid", _lid);
		pDic.Add("buy_type","jewel");
        // Picks the request: a logged-in user sends an access token to BUY_JEWEL; otherwise
        // unique_id and ccid are sent, plus the guest uid to BUY_JEWEL when isFBLogin is set, or
        // to BUY_JEWEL_NF when it is not.
        if (DorteRia.Global.GlobalVariable.c_gv.bLogin)
        {
            pDic.Add("access_token", Networks.c_facebook.s_userAccessToken);
            Networks.c_network.setPost(c_url.BUY_JEWEL, pDic, FLAG_NETWORK.BUY_JEWEL);
        }
        else
        {
            pDic.Add("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
            pDic.Add("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);

            if (DorteRia.Global.GlobalVariable.c_gv.isFBLogin == true)
            {
                pDic.Add("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
                Networks.c_network.setPost(c_url.BUY_JEWEL, pDic, FLAG_NETWORK.BUY_JEWEL);
            }
            else
            {
                Networks.c_network.setPost(c_url.BUY_JEWEL_NF, pDic, FLAG_NETWORK.BUY_JEWEL_NF);
            }
        }
	}

    /// <summary>
    /// Records the slot's second child as the pressed button even when the press is then ignored
    /// because a network request is in progress.
    /// </summary>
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
		// With at least four entries, the slot's server lid chooses the product, e.g. lid "3"
		// gives jewelID[2] = "ws_170_jewels"; otherwise it buys jewelID[0] ("ws_50_jewels") with
		// lid "1", matching the fallback label "50".
		if(Networks.c_xml.JewelInfoObj.Count >3){
			GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[int.Parse(Networks.c_xml.JewelInfoObj[0]["lid"])-1], new Action<PurchaseEventArgs>(PurchaseEvent));
			_lid = Networks.c_xml.JewelInfoObj[0]["lid"];
		}else{
			GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[0], new Action<PurchaseEventArgs>(PurchaseEvent));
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
		if(Networks.c_xml.JewelInfoObj.Count >3){
			GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[int.Parse(Networks.c_xml.JewelInfoObj[1]["lid"])-1], new Action<PurchaseEventArgs>(PurchaseEvent));
			_lid = Networks.c_xml.JewelInfoObj[1]["lid"];
		}else{
			// Fallback buys "ws_110_jewels" with lid "2", matching the fallback label "110".
			GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[1], new Action<PurchaseEventArgs>(PurchaseEvent));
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
		if(Networks.c_xml.JewelInfoObj.Count >3){
			GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[int.Parse(Networks.c_xml.JewelInfoObj[2]["lid"])-1], new Action<PurchaseEventArgs>(PurchaseEvent));
			_lid = Networks.c_xml.JewelInfoObj[2]["lid"];

		}else{
			// Fallback buys jewelID[3] = "ws_235_jewels" with lid "4", keeping lid = index + 1 and
			// matching the fallback label "235".
			GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[3], new Action<PurchaseEventArgs>(PurchaseEvent));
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
		if(Networks.c_xml.JewelInfoObj.Count >3){
			GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[int.Parse(Networks.c_xml.JewelInfoObj[3]["lid"])-1], new Action<PurchaseEventArgs>(PurchaseEvent));
			_lid = Networks.c_xml.JewelInfoObj[3]["lid"];
		}else{
			// Fallback buys jewelID[9] = "ws_1450_jewels" with lid "10", matching the fallback
			// label "1,450".
			GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[9], new Action<PurchaseEventArgs>(PurchaseEvent));
			_lid = "10";
		}
    }
    
}
