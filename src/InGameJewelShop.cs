/*
 * Runs an in-game popup shop for jewel packs. ShowPopUp slides the panel in with HOTween, sets the
 * game and popup state flags, and fills the labels from c_xml.JewelInfoObj through initText, using
 * either the Korean EasyFontTextMesh label set or the tk2dTextMesh set depending on
 * GlobalVariable.c_gv.APP_COUNTY. Each of the four shop buttons starts a UnibillManager purchase
 * with a product ID taken from jewelID and records the matching lid in _lid. PurchaseEvent unpacks
 * the store receipt and posts its signed data, together with _lid, to a server URL chosen by login
 * state. ClosePopUp slides the panel out, TweenCompClose restores the play state, and isTween
 * keeps opens and closes from overlapping.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DorteRia.Global;
using DorteRia.Networks;
using DorteRia.Define;
using Holoville.HOTween;
using UnityEngine.Purchasing;
using JsonFx.Json;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class InGameJewelShop : MonoBehaviour {
	public GameObject Main;
	public GameObject Switch;
	public Game _game;
	public Jewel_UI _Jewel_UI;
	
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
	
	public GameObject jewelPrice1;
	public GameObject jewelPrice2;
	public GameObject jewelPrice3;
	public GameObject jewelPrice4;
	
	public GameObject JewelUI1; 
	public GameObject JewelUI2;
	public GameObject JewelUI3;
	public GameObject JewelUI4;
	public GameObject SaleJewelUI1;
	public GameObject SaleJewelUI2;
	public GameObject SaleJewelUI3;
	public GameObject SaleJewelUI4;
	public GameObject saleEXjewelText1;
	public GameObject saleEXjewelText2;
	public GameObject saleEXjewelText3;
	public GameObject saleEXjewelText4;
	public GameObject saleNowjewelText1;
	public GameObject saleNowjewelText2;
	public GameObject saleNowjewelText3;
	public GameObject saleNowjewelText4;


    /// <summary>
    /// Product IDs filled in Start. A lid value from JewelInfoObj is a 1-based position in this
    /// array, so lid "1" buys jewelID[0].
    /// </summary>
    private string[] jewelID;

	/// <summary>
	/// Set when a slide tween starts and cleared by TweenComp or TweenCompClose. While it is true,
	/// ShowPopUp and ClosePopUp return at once.
	/// </summary>
	private bool isTween = false;
	
	/// <summary>
	/// Unit word appended to jewel counts for non-Korean locales; initText sets it before any label
	/// uses it.
	/// </summary>
	private string TextJewel = string.Empty;
	
	/// <summary>
	/// Holds the lid of the pack from the last shop button pressed; PurchaseEvent sends it to the
	/// server as "lid".
	/// </summary>
	string _lid = "0";

    /// <summary>
    /// Shows one of the two label sets and hides the other, then fills them. With fewer than four
    /// JewelInfoObj entries it writes fixed counts and leaves the price labels as they are.
    /// Otherwise each of the first four entries chooses between the normal UI, which shows the
    /// count plus a unit word, and the sale UI, which shows "jewel" and "sale_jewel".
    /// </summary>
    private void initText() {
		if(GlobalVariable.c_gv.APP_COUNTY == "Kr"){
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
			
			// Both locale branches read the same gameTextObj entries, 56 to 58, so only the target
			// label type differs.
			tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[56]["text"];
			tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[57]["text"];
			tdes2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[58]["text"];
			
			// The fixed counts match the products the ShopButton fallbacks buy: 50, 110, 235 and
			// 1,450 correspond to jewelID[0], [1], [3] and [9].
			if(c_xml.JewelInfoObj.Count < 4){
				tJewel1_kr.GetComponent<EasyFontTextMesh>().Text = "50 쥬얼";
				tJewel2_kr.GetComponent<EasyFontTextMesh>().Text = "110 쥬얼";
				tJewel3_kr.GetComponent<EasyFontTextMesh>().Text = "235 쥬얼";
				tJewel4_kr.GetComponent<EasyFontTextMesh>().Text = "1,450 쥬얼";
			}
			else{
				// sale_event is compared with the string "1". Any other value, including "0" or an
				// empty string, selects the normal UI.
				if(c_xml.JewelInfoObj[0]["sale_event"] == "1"){
					JewelUI1.SetActive(false);
					SaleJewelUI1.SetActive(true);
					saleEXjewelText1.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[0]["jewel"];
					saleNowjewelText1.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[0]["sale_jewel"];
				}
				else{
					JewelUI1.SetActive(true);
					SaleJewelUI1.SetActive(false);
					tJewel1_kr.GetComponent<EasyFontTextMesh>().Text = c_xml.JewelInfoObj[0]["jewel"]+" 쥬얼";
				}
				
				if(c_xml.JewelInfoObj[1]["sale_event"] == "1"){
					JewelUI2.SetActive(false);
					SaleJewelUI2.SetActive(true);
					saleEXjewelText2.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[1]["jewel"];
					saleNowjewelText2.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[1]["sale_jewel"];
				}
				else{
					JewelUI2.SetActive(true);
					SaleJewelUI2.SetActive(false);
					tJewel2_kr.GetComponent<EasyFontTextMesh>().Text = c_xml.JewelInfoObj[1]["jewel"]+" 쥬얼";
				}
				
				if(c_xml.JewelInfoObj[2]["sale_event"] == "1"){
					JewelUI3.SetActive(false);
					SaleJewelUI3.SetActive(true);
					saleEXjewelText3.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[2]["jewel"];
					saleNowjewelText3.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[2]["sale_jewel"];
				}
				else{
					JewelUI3.SetActive(true);
					SaleJewelUI3.SetActive(false);
					tJewel3_kr.GetComponent<EasyFontTextMesh>().Text = c_xml.JewelInfoObj[2]["jewel"]+" 쥬얼";
				}
				
				if(c_xml.JewelInfoObj[3]["sale_event"] == "1"){
					JewelUI4.SetActive(false);
					SaleJewelUI4.SetActive(true);
					saleEXjewelText4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["jewel"];
					saleNowjewelText4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["sale_jewel"];
				}
				else{
					JewelUI4.SetActive(true);
					SaleJewelUI4.SetActive(false);
					if(c_xml.JewelInfoObj[2]["sale_event"] == "1"){
						tJewel4_kr.GetComponent<EasyFontTextMesh>().Text = c_xml.JewelInfoObj[3]["jewel"];
					}
					else{
						tJewel4_kr.GetComponent<EasyFontTextMesh>().Text = c_xml.JewelInfoObj[3]["jewel"]+" 쥬얼";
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
			// Only French and Italian shrink this description to 0.9 scale; other locales keep the
			// label's existing scale.
			if(GlobalVariable.c_gv.APP_COUNTY == "Fr")
				tdes1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f, 0.9f, 0.9f);
			if(GlobalVariable.c_gv.APP_COUNTY == "It")
				tdes1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f, 0.9f, 0.9f);
			tdes2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[58]["text"];
			
			// Picks the unit word by locale code. "Du" and "Ge" share a word, and any code not
			// listed falls back to "Jewels".
			if(GlobalVariable.c_gv.APP_COUNTY == "Fr"){
				TextJewel = "Gemmes";
			}
			else if(GlobalVariable.c_gv.APP_COUNTY == "Du"){
				TextJewel = "Juwelen";
			}
			else if(GlobalVariable.c_gv.APP_COUNTY == "Ge"){
				TextJewel = "Juwelen";
			}
			else if(GlobalVariable.c_gv.APP_COUNTY == "It"){
				TextJewel = "Gioielli";
			}
			else if(GlobalVariable.c_gv.APP_COUNTY == "Nr"){
				TextJewel = "Juveler";
			}
			else{
				TextJewel = "Jewels";
			}
			
			if(c_xml.JewelInfoObj.Count < 4){
				tJewel1.GetComponent<tk2dTextMesh>().text = "50 "+TextJewel;
				tJewel2.GetComponent<tk2dTextMesh>().text = "110 "+TextJewel;
				tJewel3.GetComponent<tk2dTextMesh>().text = "235 "+TextJewel;
				tJewel4.GetComponent<tk2dTextMesh>().text = "1,450 "+TextJewel;
			}
			else{
				if(c_xml.JewelInfoObj[0]["sale_event"] == "1"){
					JewelUI1.SetActive(false);
					SaleJewelUI1.SetActive(true);
					saleEXjewelText1.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[0]["jewel"];
					saleNowjewelText1.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[0]["sale_jewel"];
				}
				else{
					JewelUI1.SetActive(true);
					SaleJewelUI1.SetActive(false);
					tJewel1.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[0]["jewel"]+" "+TextJewel;
				}
				
				if(c_xml.JewelInfoObj[1]["sale_event"] == "1"){
					JewelUI2.SetActive(false);
					SaleJewelUI2.SetActive(true);
					saleEXjewelText2.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[1]["jewel"];
					saleNowjewelText2.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[1]["sale_jewel"];
				}
				else{
					JewelUI2.SetActive(true);
					SaleJewelUI2.SetActive(false);
					tJewel2.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[1]["jewel"]+" "+TextJewel;
				}
				
				if(c_xml.JewelInfoObj[2]["sale_event"] == "1"){
					JewelUI3.SetActive(false);
					SaleJewelUI3.SetActive(true);
					saleEXjewelText3.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[2]["jewel"];
					saleNowjewelText3.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[2]["sale_jewel"];
				}
				else{
					JewelUI3.SetActive(true);
					SaleJewelUI3.SetActive(false);
					tJewel3.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[2]["jewel"]+" "+TextJewel;
				}
				
				if(c_xml.JewelInfoObj[3]["sale_event"] == "1"){
					JewelUI4.SetActive(false);
					SaleJewelUI4.SetActive(true);
					saleEXjewelText4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["jewel"];
					saleNowjewelText4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["sale_jewel"];
				}
				else{
					JewelUI4.SetActive(true);
					SaleJewelUI4.SetActive(false);
					if(c_xml.JewelInfoObj[2]["sale_event"] == "1"){
						tJewel4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["jewel"];
					}
					else{
						tJewel4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["jewel"]+" "+TextJewel;
					}
				}
			}
		}
		// Prices get " USD" appended only when four or more entries exist. With fewer, the price
		// labels keep whatever text they already had.
		if(c_xml.JewelInfoObj.Count < 4){
			
		}
		else{
			jewelPrice1.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[0]["dollar"] +" USD";
			jewelPrice2.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[1]["dollar"] +" USD";
			jewelPrice3.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[2]["dollar"] +" USD";
			jewelPrice4.GetComponent<tk2dTextMesh>().text = c_xml.JewelInfoObj[3]["dollar"] +" USD";
		}
	}
	
	/// <summary>
	/// Fills 24 IDs: indexes 0 to 11 are plain packs and 12 to 23 end in "_sale". A server lid of N
	/// selects jewelID[N-1], so lid "13" buys "ws_50_jewels_sale".
	/// </summary>
	void Start () {
		jewelID = new string[24];
		jewelID[0] = "ws_50_jewels";
		jewelID[1] = "ws_110_jewels";
		jewelID[2] = "ws_170_jewels";
		jewelID[3] = "ws_235_jewels";
		jewelID[4] = "ws_300_jewels";
		jewelID[5] = "ws_400_jewels";
		jewelID[6] = "ws_550_jewels";
		jewelID[7] = "ws_700_jewels";
		jewelID[8] = "ws_1000_jewels";
		jewelID[9] = "ws_1450_jewels";
		jewelID[10] = "ws_2500_jewels";
		jewelID[11] = "ws_4000_jewels";
		jewelID[12] = "ws_50_jewels_sale";
		jewelID[13] = "ws_150_jewels_sale";
		jewelID[14] = "ws_250_jewels_sale";
		jewelID[15] = "ws_350_jewels_sale";
		jewelID[16] = "ws_450_jewels_sale";
		jewelID[17] = "ws_600_jewels_sale";
		jewelID[18] = "ws_850_jewels_sale";
		jewelID[19] = "ws_1100_jewels_sale";
		jewelID[20] = "ws_1600_jewels_sale";
		jewelID[21] = "ws_2500_jewels_sale";
		jewelID[22] = "ws_4500_jewels_sale";
		jewelID[23] = "ws_8000_jewels_sale";
	}
	
	/// <summary>
	/// Order matters: the jewel UI and labels are set up before the panel moves, and isTween is
	/// raised before any tween starts. Only TweenComp, run when the position tween ends, lowers it
	/// again.
	/// </summary>
	public void ShowPopUp(){
		if(isTween) return;
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);
		
		GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
		_game.BlackBg.SetActive(true);
		_Jewel_UI.ShowUI();
		initText();
		
		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_JEWLESHOP;
		GlobalVariable.c_gv.bShowPopup = true;
		
		isTween = true;
		
		// Places the panel at y 900, the same point ClosePopUp slides it back to, so every open
		// starts from the same spot.
		Main.transform.localPosition = new Vector3(0f, 900f, -30.4f);
		Switch.SetActive(true);
		
			// Squashes the panel to 1.05 by 0.95 at 0.30 s, then restores scale 1 at 0.40 s. Each
			// step lasts 0.05 s, so both finish inside the 0.5 s position tween that clears
			// isTween.
			HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f,1f)).Ease(EaseType.EaseOutCirc).Delay(0.30f));
			HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
			HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0f,0f, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
	}
	
	public void TweenComp(){
		isTween = false;
	}
	
	/// <summary>
	/// Slides the panel back to y 900 over 0.3 s. All state is restored only in TweenCompClose,
	/// after the slide ends.
	/// </summary>
	public void ClosePopUp(){
		if(isTween) return;
		isTween = true;
		
		HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0f, 900f, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
	}
	
	public void TweenCompClose(){
		// While POPUP_MANAGER still has entries, BlackBg and the jewel UI stay shown. The in-game
		// and popup state flags below are reset either way.
		if(POPUP_DEFINE.POPUP_MANAGER.Count == 0){
			_Jewel_UI.HideUI();
			_game.BlackBg.SetActive(false);	
		}
		
		GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
		POPUP_DEFINE.POPUP_STATE = 0;
		GlobalVariable.c_gv.bShowPopup = false;
		isTween = false;
		Switch.SetActive(false);
	}
	
	/// <summary>
	/// The receipt is JSON whose "Payload" value is a JSON string holding "json" and "signature".
	/// If a key is missing, the dictionary lookup throws KeyNotFoundException before anything is
	/// posted.
	/// </summary>
	void PurchaseEvent(PurchaseEventArgs e){
		Dictionary<string, string> query = new Dictionary<string, string>();

		Dictionary<string, object> reseceipt = (Dictionary<string, object>)JsonReader.Deserialize(e.purchasedProduct.receipt);
		Dictionary<string, object> Payload = (Dictionary<string, object>)JsonReader.Deserialize((string)reseceipt["Payload"]);
		string json = (string)Payload["json"];
		string signature = (string)Payload["signature"];
		
		query.Add("signature",signature);
		query.Add("signed_data",json);
		// userversion is always sent as "162" and device as "android", whatever platform is
		// running.
		query.Add("userversion",162.ToString());
		query.Add("device","android");
		query.Add("lid",_lid);
		query.Add("buy_type", "jewel");
		
		// There are three routes. A logged-in user sends the Facebook access token to BUY_JEWEL.
		// Otherwise unique_id and ccid are sent: with isFBLogin the guest uid is added and the
		// request goes to BUY_JEWEL, and without it the request goes to BUY_JEWEL_NF with no uid.
		if(GlobalVariable.c_gv.bLogin){
			query.Add("access_token", c_facebook.s_userAccessToken);
			c_network.setPost(c_url.BUY_JEWEL, query, 12, false);
		}else{
			
			query.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
			query.Add("ccid", GlobalVariable.c_gv.sCid);
			
			if(GlobalVariable.c_gv.isFBLogin){
				query.Add("uid", GlobalVariable.c_gv.sGuest_uid);
				c_network.setPost(c_url.BUY_JEWEL, query, 12, false);
			}else{
				c_network.setPost(c_url.BUY_JEWEL_NF, query, 38, false);
			}
		}
		
	}
	
	/// <summary>
	/// Ignored while isNetworking is set. With more than three entries, entry 0's lid picks
	/// jewelID[lid-1]; for example lid "2" buys "ws_110_jewels". A non-numeric lid makes int.Parse
	/// throw, and a lid outside 1 to 24 throws IndexOutOfRangeException. With fewer entries it buys
	/// jewelID[0] and records lid "1".
	/// </summary>
	public void ShopButton1(){
		if(GlobalVariable.c_gv.isNetworking) return;
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		
		if(c_xml.JewelInfoObj.Count > 3){
				GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[int.Parse(c_xml.JewelInfoObj[0]["lid"])-1], PurchaseEvent);
				_lid = c_xml.JewelInfoObj[0]["lid"];
		}
		else{
			GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[0], PurchaseEvent);
			_lid = "1";
		}
	}
	
	/// <summary>
	/// Same flow for entry 1. The fallback buys jewelID[1] with lid "2", matching the fixed "110"
	/// label.
	/// </summary>
	public void ShopButton2(){
		if(GlobalVariable.c_gv.isNetworking) return;
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		
		if(c_xml.JewelInfoObj.Count > 3){
				GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[int.Parse(c_xml.JewelInfoObj[1]["lid"])-1], PurchaseEvent);
				_lid = c_xml.JewelInfoObj[1]["lid"];
		}
		else{
			GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[1], PurchaseEvent);
			_lid = "2";
		}
	}
	
	/// <summary>
	/// Same flow for entry 2. The fallback skips to jewelID[3] with lid "4", matching the fixed
	/// "235" label rather than "ws_170_jewels".
	/// </summary>
	public void ShopButton3(){
		if(GlobalVariable.c_gv.isNetworking) return;
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		
		if(c_xml.JewelInfoObj.Count > 3){
				GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[int.Parse(c_xml.JewelInfoObj[2]["lid"])-1], PurchaseEvent);
				_lid = c_xml.JewelInfoObj[2]["lid"];
		}
		else{
			GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[3], PurchaseEvent);
			_lid = "4";
		}
	}
	
	/// <summary>
	/// Same flow for entry 3. The fallback buys jewelID[9] with lid "10", matching the fixed
	/// "1,450" label.
	/// </summary>
	public void ShopButton4(){
		if(GlobalVariable.c_gv.isNetworking) return;
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		
		if(c_xml.JewelInfoObj.Count > 3){
				GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[int.Parse(c_xml.JewelInfoObj[3]["lid"])-1], PurchaseEvent);
				_lid = c_xml.JewelInfoObj[3]["lid"];
		}
		else{
			GameObject.Find("UnibillInappManager").GetComponent<UnibillManager>().PurchaseItem(jewelID[9], PurchaseEvent);
			_lid = "10";
		}
	}
}
