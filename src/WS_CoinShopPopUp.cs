/*
 * Shows a three-tier coin shop panel that spends jewels for coins. ShowPopUp fills and localizes
 * the labels, marks the popup as open in c_gv and POPUP_DEFINE, and slides Main in; ClosePopUp
 * slides it out, and TweenCompClose releases the lobby blocker or jewel bar only when
 * POPUP_MANAGER is empty. The private isTween flag is set whenever either animation starts and
 * cleared when it finishes, and while it is set ShowPopUp and ClosePopUp skip their animation
 * work. Each ShopButton method either posts an exchange request for its tier or, when jewels fall
 * short, closes the panel and queues the jewel shop.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using DorteRia.Network;
using DorteRia.Network.Info;
using DorteRia.Network.Event;
using DorteRia.Network.Net;
using DorteRia.Networks;
using DorteRia.Determine;
using DorteRia.Util;
using DorteRia.Global;
using DorteRia.Global.GlobalVariable;
using DorteRia.Define;

public class WS_CoinShopPopUp : MonoBehaviour {
	
	/// <summary>
	/// Panel root moved by the tweens: it rests at local (0, 0, -30.4) and is hidden at (0, 900,
	/// -30.4).
	/// </summary>
	public GameObject Main;		
	public GameObject Switch;			// Switch On/Off
	public WSLobby _WSLobby;
	
	/// <summary>
	/// True while an open or close tween runs. While it is set, ShowPopUp still refreshes the
	/// labels and c_gv.bShowPopup but skips the rest, and ClosePopUp does nothing.
	/// </summary>
	private bool isTween = false;
	
	public Jewel_UI _Jewel_UI;

	// Textmesh
	public GameObject Coin1Text;
	public GameObject Coin2Text;
	public GameObject Coin3Text;
	public GameObject Coin1Jewel;
	public GameObject Coin2Jewel;
	public GameObject Coin3Jewel;
	public GameObject tTitle;
	public GameObject tdes1;
	public GameObject tdes2;
	public GameObject tCoin1;
	public GameObject tCoin2;
	public GameObject tCoin3;
	public GameObject tTitle_kr;
	public GameObject tdes1_kr;
	public GameObject tdes2_kr;
	public GameObject tCoin1_kr;
	public GameObject tCoin2_kr;
	public GameObject tCoin3_kr;
	/// <summary>
	/// "Kr" activates the EasyFontTextMesh label set and hides the tk2d set; any other code does
	/// the reverse. Title and description text come from s_XMLData.gameTextObj entries 61 to 63.
	/// The tier labels are literal strings chosen by country code, with "Coins" for any code not
	/// listed.
	/// </summary>
	private void initText()
	{
		if(c_gv.APP_COUNTY=="Kr")
		{
			tTitle.SetActive(false);
			tdes1.SetActive(false);
			tdes2.SetActive(false);
			tCoin1.SetActive(false);
			tCoin2.SetActive(false);
			tCoin3.SetActive(false);
			
			tTitle_kr.SetActive(true);
			tdes1_kr.SetActive(true);
			tdes2_kr.SetActive(true);
			tCoin1_kr.SetActive(true);
			tCoin2_kr.SetActive(true);
			tCoin3_kr.SetActive(true);

			tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[61]["text"];																		
			tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[62]["text"];																		
			tdes2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[63]["text"];																						
		}
		else
		{
			tTitle.SetActive(true);
			tdes1.SetActive(true);
			tdes2.SetActive(true);
			tCoin1.SetActive(true);
			tCoin2.SetActive(true);
			tCoin3.SetActive(true);
			
			tTitle_kr.SetActive(false);
			tdes1_kr.SetActive(false);
			tdes2_kr.SetActive(false);
			tCoin1_kr.SetActive(false);
			tCoin2_kr.SetActive(false);
			tCoin3_kr.SetActive(false);
		}
		// The tk2d labels are written for every country, including "Kr", where they were just
		// hidden.
		tTitle.GetComponent<tk2dTextMesh>().text =s_XMLData.gameTextObj[61]["text"];																		
		tdes1.GetComponent<tk2dTextMesh>().text =s_XMLData.gameTextObj[62]["text"];						
		if(c_gv.APP_COUNTY=="It")
		{
			tdes1.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f, 0.8f, 0.8f);
		}
		tdes2.GetComponent<tk2dTextMesh>().text =s_XMLData.gameTextObj[63]["text"];																						
		if(c_gv.APP_COUNTY=="Fr")
		{
			// These amounts are fixed text and do not follow c_xml.CoinInfoObj, which feeds the
			// numeric labels in ShowPopUp.
			tCoin1.GetComponent<tk2dTextMesh>().text ="10,500 Pièces";
			tCoin2.GetComponent<tk2dTextMesh>().text ="80,000 Pièces";
			tCoin3.GetComponent<tk2dTextMesh>().text ="665,000 Pièces";												
		}
		else if(c_gv.APP_COUNTY=="Du")
		{
			tCoin1.GetComponent<tk2dTextMesh>().text ="10,500 Munten";
			tCoin2.GetComponent<tk2dTextMesh>().text ="80,000 Munten";
			tCoin3.GetComponent<tk2dTextMesh>().text ="665,000 Munten";		
		}
		else if(c_gv.APP_COUNTY=="Ge")
		{
			tCoin1.GetComponent<tk2dTextMesh>().text ="10,500 Münzen";
			tCoin2.GetComponent<tk2dTextMesh>().text ="80,000 Münzen";
			tCoin3.GetComponent<tk2dTextMesh>().text ="665,000 Münzen";
		}
		else if(c_gv.APP_COUNTY=="It")
		{
			tCoin1.GetComponent<tk2dTextMesh>().text ="10,500 Monete";
			tCoin2.GetComponent<tk2dTextMesh>().text ="80,000 Monete";
			tCoin3.GetComponent<tk2dTextMesh>().text ="665,000 Monete";
		}	
		else if(c_gv.APP_COUNTY=="Nr")
		{
			tCoin1.GetComponent<tk2dTextMesh>().text ="10,500 Mynter";
			tCoin2.GetComponent<tk2dTextMesh>().text ="80,000 Mynter";
			tCoin3.GetComponent<tk2dTextMesh>().text ="665,000 Mynter";
		}	
		else
		{
			tCoin1.GetComponent<tk2dTextMesh>().text ="10,500 Coins";
			tCoin2.GetComponent<tk2dTextMesh>().text ="80,000 Coins";
			tCoin3.GetComponent<tk2dTextMesh>().text ="665,000 Coins";				
		}							
		
	}
	/// <summary>
	/// Labels and c_gv.bShowPopup are set before the isTween check, so a repeated call during a
	/// tween only refreshes them. Otherwise the method plays the fade-in sound, raises the blocker
	/// in game state 2 or shows the jewel bar in other states, localizes the text, records
	/// POPUP_COINSHOP and starts the tweens.
	/// </summary>
	public void ShowPopUp()
	{									
		// Rows 0 to 2 of c_xml.CoinInfoObj feed tiers 1 to 3. int.Parse throws if a "coin" field
		// is not an integer, and it does so before any popup state is changed; the price text is
		// shown unparsed.
		Coin1Text.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(int.Parse(c_xml.CoinInfoObj[0]["coin"])) + " Coins";
		Coin1Jewel.GetComponent<tk2dTextMesh>().text = c_xml.CoinInfoObj[0]["price"];
		
		Coin2Text.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(int.Parse(c_xml.CoinInfoObj[1]["coin"])) + " Coins";
		Coin2Jewel.GetComponent<tk2dTextMesh>().text = c_xml.CoinInfoObj[1]["price"];
		
		Coin3Text.GetComponent<tk2dTextMesh>().text = c_util.SetCommaText(int.Parse(c_xml.CoinInfoObj[2]["coin"])) + " Coins";
		Coin3Jewel.GetComponent<tk2dTextMesh>().text = c_xml.CoinInfoObj[2]["price"];
									
		c_gv.bShowPopup = true;
		if(isTween){
			return;
		}	
		
		if(c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);		
		
		if(c_gv.iGameState==2){
			_WSLobby.BlockAlpha.SetActive(true);	
		}else{
			_Jewel_UI.ShowUI();
		}

		initText();
		
		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_COINSHOP;
		
		isTween = true;				
		
		// Three tweens run at once. The panel drops from y 900 to 0 over 0.5 s. At 0.3 s it
		// squashes to 1.05 by 0.95, and at 0.4 s it returns to full scale, each step lasting 0.05
		// s. Only the position tween calls TweenComp, so isTween clears after 0.5 s.
		Main.transform.localPosition = new Vector3(0, 900, -30.4f);
		Switch.SetActive(true);
		HOTween.To(Main.transform,0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1.00f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		HOTween.To(Main.transform,0.05f, new TweenParms().Prop("localScale", new Vector3(1.00f, 1.00f, 1.00f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
		HOTween.To(Main.transform,0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
				
	}		
	
	public void TweenComp()
	{												
		isTween = false;
	}	
	
	/// <summary>
	/// A close requested during the opening tween is dropped, not queued.
	/// </summary>
	public void ClosePopUp()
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
	/// If no popup is queued, the blocker or jewel bar and c_gv.bShowPopup are released. Outside
	/// game state 2 the jewel bar is hidden at the end either way, so there the ShowUI from the
	/// empty-queue branch is followed by HideUI.
	/// </summary>
	public void TweenCompClose()
	{
		if(POPUP_DEFINE.POPUP_MANAGER.Count==0)
		{
			if(c_gv.iGameState==2){
				_WSLobby.BlockAlpha.SetActive(false);		
			}else{
				_Jewel_UI.ShowUI();			
			}		
			c_gv.bShowPopup = false;
		}	
		if(c_gv.iGameState!=2){
			_Jewel_UI.HideUI();
		}	
		POPUP_DEFINE.POPUP_STATE = 0;
		isTween = false;
		Switch.SetActive(false);		
	}
	
	/// <summary>
	/// In game state 2 the pressed button is recorded before the c_gv.isNetworking check, so it is
	/// set even when the click is dropped because a request is already in flight.
	/// </summary>
	public void ShopButton1()
	{
		if(c_gv.iGameState==2){
			LobbyTopUI.instance.pressedButton = tCoin1.transform.parent;
		}
		if(c_gv.isNetworking == true)
			return;					
		if(c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);		
	
		// Requires at least 9 jewels. With c_gv.bLogin set, the request sends access_token to
		// EXCHANGE. Otherwise it sends unique_id and ccid, adds uid and uses EXCHANGE when
		// c_gv.isFBLogin is set, or uses EXCHANGE_NF when it is not. target_id "1" picks the tier.
		if(c_gv.myInfo.jewel >= 9)
		{
			Dictionary<string, string> argDict = new Dictionary<string, string>();
			argDict.Add("target_item", "coin");
			argDict.Add("target_id", "1");			
			argDict.Add("gid", "0");
			argDict.Add("device", "android");
			argDict.Add("userversion", 162.ToString());	
			if(c_gv.bLogin == true)
			{
				argDict.Add("access_token", c_facebook.s_userAccessToken);
				c_network.setPost(c_url.EXCHANGE, argDict, (int)NetGlobals.NetType.t_exchange, false);								
			}
			else
			{
				argDict.Add("unique_id", c_gv.sUnique_id);
				argDict.Add("ccid", c_gv.sCid);
				if(c_gv.isFBLogin==true)
				{
					argDict.Add("uid", c_gv.sGuest_uid);
					c_network.setPost(c_url.EXCHANGE, argDict, (int)NetGlobals.NetType.t_exchange, false);								
				}
				else
				{
					c_network.setPost(c_url.EXCHANGE_NF, argDict, (int)NetGlobals.NetType.t_exchange_nf, false);								
				}
			}	
				
		}
		else
		{					
			// ClosePopUp only starts a 0.3 s tween, so both entries are already in POPUP_MANAGER
			// when TweenCompClose checks its count; this keeps c_gv.bShowPopup set. The entries
			// are added even if ClosePopUp returned early during a tween.
			ClosePopUp();															
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);				
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);				
			c_gv.Jewel_path = c_gv.Jewel_path_coin;		
		}			
	}

	/// <summary>
	/// Same flow as ShopButton1, with target_id "2" and a 59-jewel threshold.
	/// </summary>
	public void ShopButton2()
	{
		if(c_gv.iGameState==2){
			LobbyTopUI.instance.pressedButton = tCoin2.transform.parent;
		}
		if(c_gv.isNetworking == true)
			return;							

		if(c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);		
		
		if(c_gv.myInfo.jewel >= 59)
		{
			Debug.Log ("success purchase coin");			
			Dictionary<string, string> argDict = new Dictionary<string, string>();
			argDict.Add("target_item", "coin");
			argDict.Add("target_id", "2");
			argDict.Add("gid", "0");
			argDict.Add("device", "android");
			argDict.Add("userversion", 162.ToString());					
			if(c_gv.bLogin == true)
			{
				argDict.Add("access_token", c_facebook.s_userAccessToken);
				c_network.setPost(c_url.EXCHANGE, argDict, (int)NetGlobals.NetType.t_exchange, false);								
			}
			else
			{
				argDict.Add("unique_id", c_gv.sUnique_id);
				argDict.Add("ccid", c_gv.sCid);
				if(c_gv.isFBLogin==true)
				{
					argDict.Add("uid", c_gv.sGuest_uid);
					c_network.setPost(c_url.EXCHANGE, argDict, (int)NetGlobals.NetType.t_exchange, false);								
				}
				else
				{
					c_network.setPost(c_url.EXCHANGE_NF, argDict, (int)NetGlobals.NetType.t_exchange_nf, false);								
				}
			}							
		}
		else
		{				
			ClosePopUp();															
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);				
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);				
			c_gv.Jewel_path = c_gv.Jewel_path_coin;			
		}	
	}

	/// <summary>
	/// Same flow as ShopButton1, with target_id "3" and a 399-jewel threshold.
	/// </summary>
	public void ShopButton3()
	{	
		if(c_gv.iGameState==2){
			LobbyTopUI.instance.pressedButton = tCoin3.transform.parent;
		}
		if(c_gv.isNetworking == true)
			return;							

		if(c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);		

		if(c_gv.myInfo.jewel >= 399)
		{
			Debug.Log ("success purchase coin");
			Dictionary<string, string> argDict = new Dictionary<string, string>();
			argDict.Add("target_item", "coin");
			argDict.Add("target_id", "3");
			argDict.Add("gid", "0");
			argDict.Add("device", "android");
			argDict.Add("userversion", 162.ToString());					
			if(c_gv.bLogin == true)
			{
				argDict.Add("access_token", c_facebook.s_userAccessToken);
				c_network.setPost(c_url.EXCHANGE, argDict, (int)NetGlobals.NetType.t_exchange, false);								
			}
			else
			{
				argDict.Add("unique_id", c_gv.sUnique_id);
				argDict.Add("ccid", c_gv.sCid);
				if(c_gv.isFBLogin==true)
				{
					argDict.Add("uid", c_gv.sGuest_uid);
					c_network.setPost(c_url.EXCHANGE, argDict, (int)NetGlobals.NetType.t_exchange, false);								
				}
				else
				{
					c_network.setPost(c_url.EXCHANGE_NF, argDict, (int)NetGlobals.NetType.t_exchange_nf, false);								
				}
			}			
		
		}
		else
		{				
			ClosePopUp();															
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COINSHOP);				
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);				
			c_gv.Jewel_path = c_gv.Jewel_path_coin;		
		}
				
	}	
	
}
