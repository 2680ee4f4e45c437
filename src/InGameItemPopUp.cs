/*
 * Shows an in-game pop-up for one purchasable item and trades the player's jewels for it through a
 * server request. showPopUp stores the item index, fills the texts, sprite and prices through
 * initItem, and slides the panel in. When that slide ends, TweenComp starts the buy button pulse
 * and re-enables input. BuyItem compares the jewel count in c_gv.myInfo with the same prices
 * initItem displays, then either posts an exchange request or closes the pop-up and queues the
 * jewel shop. CloseButton slides the panel out, and TweenCompClose restores the play state, touch
 * and shared pop-up flags that showPopUp set. showPopUp, BuyItem and CloseButton all return early
 * while the private isTween flag is set, which lasts from the start of a slide until its
 * OnComplete callback.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

/// <summary>
/// Component wired in the inspector. Switch is the root that is switched on when the pop-up opens
/// and off when it closes. Main is the panel that moves between local y 900 and 0.
/// </summary>
public class InGameItemPopUp : MonoBehaviour {

	//PopUp State Switch
	public GameObject		Switch;

	//Pop Up Main.
	public GameObject		Main;

	/// <summary>
	/// The plain and _kr title/description pairs are alternatives. When c_gv.APP_COUNTY equals
	/// "Kr", initItem activates the _kr pair and writes it through EasyFontTextMesh. Otherwise it
	/// activates the plain pair and writes it through tk2dTextMesh. Both pairs receive the same
	/// gameTextObj entries.
	/// </summary>
	public GameObject		ItemTitle;
	public GameObject		ItemDescription;
	public GameObject		ItemTitle_kr;
	public GameObject		ItemDescription_kr;

	//Item Image
	public GameObject		ItemImg;

	//Item Price
	public tk2dTextMesh		ItemPrice;

	//Buy Title
	public GameObject		tbuy;
	public GameObject		tbuy_kr;
	/// <summary>
	/// Target of the endless scale pulse started in TweenComp; its transform is also the key used
	/// to rewind and kill that pulse.
	/// </summary>
	public GameObject		buttonBuy;	
	//current item index.
	public int				ItemIndex;

	//tweenning
	private bool			isTween;


	/// <summary>
	/// _game supplies BlackBg, which is shown while the pop-up is open. _Jewel_UI is shown on open
	/// and hidden only after the closing slide finishes.
	/// </summary>
	public Game				_game;
	public Jewel_UI			_Jewel_UI;


	/// <summary>
	/// Gets isBuyItem set to true after each exchange request is posted.
	/// </summary>
	public GameManager		_gameManager;

	/// <summary>
	/// After initItem runs for index 5, 6, 7 or 19, exactly one of these four objects is active, in
	/// that order.
	/// </summary>
	public GameObject		_DartAni;
	public GameObject		_ShoverAni;
	public GameObject		_ColorAni;
	public GameObject		_DuckAni;

	//교환 1개
	public bool isOne;
	/// <summary>
	/// With isOne set, _OldJewelObj is shown, _OldJewelNum holds a higher figure beside the lower
	/// ItemPrice (7 against 6 for index 5), and the request carries onsale=1. Without isOne, the
	/// item is labelled X3 at the higher price.
	/// </summary>
	public GameObject _OldJewelObj;
	public GameObject _OldJewelNum;
	/// <summary>
	/// Quantity label, set to X1 or X3 from isOne on every open.
	/// </summary>
	public GameObject _ItemNumText;



	//for delay title assign after approving.
	private bool			isBuy;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//initialize item information.
	void initItem(int idx)
	{
		// isOne is read here on every open and again in BuyItem on click. It must be set before
		// showPopUp for the labels and prices shown to match what BuyItem charges.
		if (isOne)
		{
			_OldJewelObj.SetActive (true);
			_ItemNumText.GetComponent<tk2dTextMesh>().text = "X1";
		}
		else
		{
			_OldJewelObj.SetActive (false);
			_ItemNumText.GetComponent<tk2dTextMesh>().text = "X3";
		}

		// The index checks are separate ifs. An index other than 5, 6, 7 or 19 matches none of
		// them, so the texts, sprite, price and animations from the previous open stay in place,
		// and BuyItem posts nothing for that index.
		if(idx == 5)
		{
			_DartAni.SetActive(true);
			_ShoverAni.SetActive(false);
			_ColorAni.SetActive(false);
			_DuckAni.SetActive(false);
			// Each branch picks the language pair and reads gameTextObj entries in step: the title
			// is entry 68 + k and the description is 72 + k, where k is 0, 1, 2 and 3 for indices
			// 5, 6, 7 and 19.
			if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
			{
				ItemTitle.SetActive(false);
				ItemDescription.SetActive(false);
				ItemTitle_kr.SetActive(true);
				ItemDescription_kr.SetActive(true);
				ItemTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[68]["text"];
				ItemDescription_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[72]["text"];
			}
			else
			{
				ItemTitle.SetActive(true);
				ItemDescription.SetActive(true);
				ItemTitle_kr.SetActive(false);
				ItemDescription_kr.SetActive(false);
				ItemTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[68]["text"];
				ItemDescription.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[72]["text"];
			}
			ItemImg.GetComponent<tk2dSprite>().SetSprite("Icon_Item1");
			// These prices are the thresholds BuyItem checks for index 5: 6 jewels with isOne, 19
			// without.
			if (isOne)
			{
				// _OldJewelNum is written only in the isOne branch, the only case where
				// _OldJewelObj is made visible.
				_OldJewelNum.GetComponent<tk2dTextMesh>().text = "7";
				ItemPrice.text = "6";
			}
			else
			{
				ItemPrice.text = "19";
			}
		}

		if(idx == 6)
		{
			_DartAni.SetActive(false);
			_ShoverAni.SetActive(true);
			_ColorAni.SetActive(false);
			_DuckAni.SetActive(false);
			if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
			{
				ItemTitle.SetActive(false);
				ItemDescription.SetActive(false);
				ItemTitle_kr.SetActive(true);
				ItemDescription_kr.SetActive(true);
				ItemTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[69]["text"];
				ItemDescription_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[73]["text"];
			}
			else
			{
				ItemTitle.SetActive(true);
				ItemDescription.SetActive(true);
				ItemTitle_kr.SetActive(false);
				ItemDescription_kr.SetActive(false);
				ItemTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[69]["text"];
				ItemDescription.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[73]["text"];
			}
			ItemImg.GetComponent<tk2dSprite>().SetSprite("Icon_Item2");
			// Index 6 shows 8 with isOne and 25 without, matching BuyItem's checks. Index 7 below
			// uses the same pair.
			if (isOne)
			{
				_OldJewelNum.GetComponent<tk2dTextMesh>().text = "9";
				ItemPrice.text = "8";
			}
			else
			{
				ItemPrice.text = "25";
			}
		}

		if(idx == 7)
		{
			_DartAni.SetActive(false);
			_ShoverAni.SetActive(false);
			_ColorAni.SetActive(true);
			_DuckAni.SetActive(false);
			if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
			{
				ItemTitle.SetActive(false);
				ItemDescription.SetActive(false);
				ItemTitle_kr.SetActive(true);
				ItemDescription_kr.SetActive(true);
				ItemTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[70]["text"];
				ItemDescription_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[74]["text"];
			}
			else
			{
				ItemTitle.SetActive(true);
				ItemDescription.SetActive(true);
				ItemTitle_kr.SetActive(false);
				ItemDescription_kr.SetActive(false);
				ItemTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[70]["text"];
				ItemDescription.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[74]["text"];
			}
			ItemImg.GetComponent<tk2dSprite>().SetSprite("Icon_Item3");
			if (isOne)
			{
				_OldJewelNum.GetComponent<tk2dTextMesh>().text = "9";
				ItemPrice.text = "8";
			}
			else
			{
				ItemPrice.text = "25";
			}
		}
		// Index 19 ignores isOne for its price and shows 99 in both cases. Only the X1/X3 label
		// and _OldJewelObj set above follow the flag.
		if( idx == 19)
		{
			_DartAni.SetActive(false);
			_ShoverAni.SetActive(false);
			_ColorAni.SetActive(false);
			_DuckAni.SetActive(true);
			if(DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
			{
				ItemTitle.SetActive(false);
				ItemDescription.SetActive(false);
				ItemTitle_kr.SetActive(true);
				ItemDescription_kr.SetActive(true);
				ItemTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[71]["text"];
				ItemDescription_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[75]["text"];
			}
			else
			{
				ItemTitle.SetActive(true);
				ItemDescription.SetActive(true);
				ItemTitle_kr.SetActive(false);
				ItemDescription_kr.SetActive(false);
				ItemTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[71]["text"];
				ItemDescription.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[75]["text"];
			}
			ItemImg.GetComponent<tk2dSprite>().SetSprite("Icon_Item4");
			ItemPrice.text = "99";
		}
	}

	public void showPopUp(int idx)
	{
		// Returning here while a slide runs keeps a second open from restarting the tweens partway
		// through.
		if (isTween) {
			return;
		}
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on){AudioController.Play(SoundCommon.ONPOPUPFADEIN);}	// 팝업 창 열기
		// This is the only place isBuy is cleared. After BuyItem posts a request, further taps are
		// ignored until the pop-up is opened again.
		isBuy = false;
		GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
		_Jewel_UI.ShowUI();

		DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;
		// Touch is turned off and the shared pop-up flags are raised before the slide starts.
		// TweenCompClose undoes each of these.
		GameDefine.isTouch = false;
		GameDefine.INGAME_STATE = GameDefine.INGAME_POPUP;
		_game.BlackBg.SetActive(true);
		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_INGAMEITEM;
		isTween = true;

		// The panel is placed at y 900 and slides to y 0 over 0.5 s with EaseOutBack. The two 0.05
		// s scale tweens, delayed 0.3 s and 0.4 s, squash it to 1.05 by 0.95 and restore it to 1
		// near the end of the slide. Only the position tween has an OnComplete, so isTween clears
		// after 0.5 s.
		Main.transform.localPosition = new Vector3(0,900.0f,-30.4f);
		Switch.SetActive(true);
		HOTween.To(Main.transform, 0.05f , new TweenParms().Prop("localScale",new Vector3(1.05f,0.95f,1.0f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		HOTween.To(Main.transform, 0.05f , new TweenParms().Prop("localScale",new Vector3(1.0f,1.0f,1.0f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
		HOTween.To(Main.transform, 0.5f , new TweenParms().Prop("localPosition",new Vector3(0,0.0f,-30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));

		// BuyItem decides the price and target_id from this stored index, not from anything shown
		// on screen.
		ItemIndex = idx;
		initItem(idx);
	}
	public void TweenComp()
	{
		// Yoyo with int.MaxValue loops makes the buy button pulse for as long as the pop-up lives.
		// Each reopen replaces the previous pulse and starts again from the button's first scale.
		HOTween.Rewind(buttonBuy.transform);
		// Rewinding before killing puts the scale back first. Without it, localScale*1.07 below
		// would start from a mid-pulse scale, and the peak would grow on each reopen.
		HOTween.Kill(buttonBuy.transform);
		HOTween.To( buttonBuy.transform , 0.7f , new TweenParms().Prop( "localScale",buttonBuy.transform.localScale*1.07f).Ease(EaseType.EaseInBack ).Loops(int.MaxValue,LoopType.Yoyo ) );
		// Clearing isTween here is what lets BuyItem and CloseButton respond after the opening
		// slide.
		isTween = false;
		
	}

	public void BuyItem()
	{
		// Taps are ignored during a slide, after a request has already been posted on this open
		// (isBuy), and while c_gv.isNetworking is set.
		if (isTween || isBuy) {
			return;
		}
		if (DorteRia.Global.GlobalVariable.c_gv.isNetworking) {
			return;
		}
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on){AudioController.Play(SoundCommon.ONBUTTONCLICK);}	// 버튼

		//Item 5
		if(ItemIndex==5)
		{
			// Every item and variant branch below has the same shape with different numbers. Index
			// 5 costs 19 jewels without isOne or 6 with it, 6 and 7 cost 25 or 8, and 19 costs 99.
			// Example: with isOne and 7 jewels, 7 >= 6 posts the onsale request; with 5 jewels,
			// the else branch runs.
			if (!isOne)
			{
				if(DorteRia.Global.GlobalVariable.c_gv.myInfo.jewel>=19)
				{
					// isBuy is set before the post, so a second tap on the button cannot send a
					// duplicate request while this one is pending.
					isBuy = true;
					Dictionary<string,string> pParam = new Dictionary<string,string>();
					pParam.Add ("target_item","item");
					pParam.Add ("target_id","5");
					// gid comes from GAME_DEFINE.SELECT_LEVEL. The device and userversion values
					// are fixed in every branch.
					pParam.Add ("gid",GAME_DEFINE.SELECT_LEVEL.ToString());
					pParam.Add ("device","android");
					pParam.Add ("userversion",162.ToString());
	
					// With bLogin, the access token is added and the request goes to EXCHANGE.
					// Otherwise unique_id and ccid are added, and the request goes to EXCHANGE
					// with uid when isFBLogin is true, or to EXCHANGE_NF without uid.
					if(DorteRia.Global.GlobalVariable.c_gv.bLogin)
					{
									
						pParam.Add ("access_token", DorteRia.Networks.c_facebook.s_userAccessToken);
						DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
					}
					else
					{
						pParam.Add ("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
						pParam.Add ("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
						if(DorteRia.Global.GlobalVariable.c_gv.isFBLogin == true)
						{
							pParam.Add ("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
							DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
						}
						else
						{
							DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE_NF ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
						}
					}
					// The post is tagged with POST_DEFINE.EXCHANGE. This method neither waits for
					// nor reads a reply, and it does not change the jewel count itself.
					_gameManager.isBuyItem = true;
				}
				else
				{
					// Too few jewels. isTween was already checked as false on entry, so
					// CloseButton always starts the closing slide here. The pop-up and then the
					// jewel shop are appended to POPUP_MANAGER in that order, and Jewel_path is
					// switched to the in-game item path.
					CloseButton();
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMEITEM);
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
					DorteRia.Global.GlobalVariable.c_gv.Jewel_path = DorteRia.Global.GlobalVariable.c_gv.Jewel_path_ingameitem;
				}
			
			}
			else if (isOne)
			{
				if(DorteRia.Global.GlobalVariable.c_gv.myInfo.jewel>=6)
			   {
					isBuy = true;
					Dictionary<string,string> pParam = new Dictionary<string,string>();
					pParam.Add ("target_item","item");
					pParam.Add ("target_id","5");
					pParam.Add ("gid",GAME_DEFINE.SELECT_LEVEL.ToString());
					pParam.Add ("device","android");
					// onsale=1 is the only field that differs from the request posted without
					// isOne.
					pParam.Add ("onsale","1");
					pParam.Add ("userversion",162.ToString());
				
				
					if(DorteRia.Global.GlobalVariable.c_gv.bLogin)
					{
							
						pParam.Add ("access_token", DorteRia.Networks.c_facebook.s_userAccessToken);
						DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
					}
					else
					{
						pParam.Add ("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
						pParam.Add ("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
						if(DorteRia.Global.GlobalVariable.c_gv.isFBLogin == true)
						{
							pParam.Add ("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
							DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
						}
						else
						{
							DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE_NF ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
						}
					}
					_gameManager.isBuyItem = true;
					
				}
				else
				{
					CloseButton();
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMEITEM);
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
					DorteRia.Global.GlobalVariable.c_gv.Jewel_path = DorteRia.Global.GlobalVariable.c_gv.Jewel_path_ingameitem;
				}
			}
		}

		//item 6
		if(ItemIndex==6)
		{
			if (!isOne)
			{
				if(DorteRia.Global.GlobalVariable.c_gv.myInfo.jewel>=25)
				{
					isBuy = true;
					Dictionary<string,string> pParam = new Dictionary<string,string>();
					pParam.Add ("target_item","item");
					pParam.Add ("target_id","6");
					pParam.Add ("gid",GAME_DEFINE.SELECT_LEVEL.ToString());
					pParam.Add ("device","android");
					pParam.Add ("userversion",162.ToString());
				
					if(DorteRia.Global.GlobalVariable.c_gv.bLogin)
					{
						pParam.Add ("access_token", DorteRia.Networks.c_facebook.s_userAccessToken);
						DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
					}
					else
					{
						pParam.Add ("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
						pParam.Add ("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
						if(DorteRia.Global.GlobalVariable.c_gv.isFBLogin == true)
						{
							pParam.Add ("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
							DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
						}
						else
						{
							DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE_NF ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
						}
					}
					_gameManager.isBuyItem = true;
				}
				else
				{
					CloseButton();
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMEITEM);
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
					DorteRia.Global.GlobalVariable.c_gv.Jewel_path = DorteRia.Global.GlobalVariable.c_gv.Jewel_path_ingameitem;
				}
			
			}
			else if(isOne)
			{
				// Same rule as index 5 with isOne, but the threshold is 8; index 7 below repeats
				// it with target_id 7.
				if(DorteRia.Global.GlobalVariable.c_gv.myInfo.jewel >= 8)
				{ 
					Dictionary<string,string> pParam = new Dictionary<string,string>();
					isBuy = true;
					pParam.Add ("target_item","item");
					pParam.Add ("target_id","6");
					pParam.Add ("gid",GAME_DEFINE.SELECT_LEVEL.ToString());
					pParam.Add ("device","android");
					pParam.Add ("onsale","1");
					pParam.Add ("userversion",162.ToString());
				
					if(DorteRia.Global.GlobalVariable.c_gv.bLogin)
					{
						pParam.Add ("access_token", DorteRia.Networks.c_facebook.s_userAccessToken);
						DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
					}
					else
					{
						pParam.Add ("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
						pParam.Add ("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
						if(DorteRia.Global.GlobalVariable.c_gv.isFBLogin == true)
						{
							pParam.Add ("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
							DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
						}
						else
						{
							DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE_NF ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
						}
					}



					_gameManager.isBuyItem = true;
				}
				else
				{
					CloseButton();
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMEITEM);
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
					DorteRia.Global.GlobalVariable.c_gv.Jewel_path = DorteRia.Global.GlobalVariable.c_gv.Jewel_path_ingameitem;
				}
			}
		}

		//item 7
		if(ItemIndex==7)
		{
			if (!isOne)
			{
				if(DorteRia.Global.GlobalVariable.c_gv.myInfo.jewel >= 25)
				{
					isBuy = true;
					Dictionary<string,string> pParam = new Dictionary<string,string>();
					pParam.Add ("target_item","item");
					pParam.Add ("target_id","7");
					pParam.Add ("gid",GAME_DEFINE.SELECT_LEVEL.ToString());
					pParam.Add ("device","android");
					pParam.Add ("userversion",162.ToString());
				
					if(DorteRia.Global.GlobalVariable.c_gv.bLogin)
					{
						pParam.Add ("access_token", DorteRia.Networks.c_facebook.s_userAccessToken);
						DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
					}
					else
					{
						pParam.Add ("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
						pParam.Add ("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
						if(DorteRia.Global.GlobalVariable.c_gv.isFBLogin == true)
						{
							pParam.Add ("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
							DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
						}
						else
						{
							DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE_NF ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
						}
					}

					_gameManager.isBuyItem = true;
				}
				else
				{
					CloseButton();
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMEITEM);
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
					DorteRia.Global.GlobalVariable.c_gv.Jewel_path = DorteRia.Global.GlobalVariable.c_gv.Jewel_path_ingameitem;
				}
			
			}
			else if (isOne)
			{
				if(DorteRia.Global.GlobalVariable.c_gv.myInfo.jewel >= 8)
				{
					isBuy = true;
					Dictionary<string,string> pParam = new Dictionary<string,string>();
					pParam.Add ("target_item","item");
					pParam.Add ("target_id","7");
					pParam.Add ("gid",GAME_DEFINE.SELECT_LEVEL.ToString());
					pParam.Add ("device","android");
					pParam.Add ("onsale","1");
					pParam.Add ("userversion",162.ToString());
				
					if(DorteRia.Global.GlobalVariable.c_gv.bLogin)
					{
						pParam.Add ("access_token", DorteRia.Networks.c_facebook.s_userAccessToken);
						DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
					}
					else
					{
						pParam.Add ("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
						pParam.Add ("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
						if(DorteRia.Global.GlobalVariable.c_gv.isFBLogin == true)
						{
							pParam.Add ("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
							DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
						}
						else
						{
							DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE_NF ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
						}
					}
					_gameManager.isBuyItem = true;
				}
				else
				{
					CloseButton();
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMEITEM);
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
					DorteRia.Global.GlobalVariable.c_gv.Jewel_path = DorteRia.Global.GlobalVariable.c_gv.Jewel_path_ingameitem;
				}
			}
		}
		// Index 19 has a single price of 99 and never adds onsale, whatever isOne holds.
		if(ItemIndex==19)
		{
			if(DorteRia.Global.GlobalVariable.c_gv.myInfo.jewel>=99)
			{
				isBuy = true;
				Dictionary<string,string> pParam = new Dictionary<string,string>();
				pParam.Add ("target_item","item");
				pParam.Add ("target_id","19");
				pParam.Add ("gid",GAME_DEFINE.SELECT_LEVEL.ToString());
				pParam.Add ("device","android");
				pParam.Add ("userversion",162.ToString());
			
				if(DorteRia.Global.GlobalVariable.c_gv.bLogin)
				{
					pParam.Add ("access_token", DorteRia.Networks.c_facebook.s_userAccessToken);
					DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
				}
				else
				{
					pParam.Add ("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
					pParam.Add ("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
					if(DorteRia.Global.GlobalVariable.c_gv.isFBLogin == true)
					{
						pParam.Add ("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
						DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
					}
					else
					{
						DorteRia.Networks.c_network.setPost(DorteRia.Define.c_url.EXCHANGE_NF ,pParam,(int)DorteRia.Global.POST_DEFINE.EXCHANGE,false);
					}
				}


				_gameManager.isBuyItem = true;
			}
			else
			{
				CloseButton();
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_INGAMEITEM);
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
				DorteRia.Global.GlobalVariable.c_gv.Jewel_path = DorteRia.Global.GlobalVariable.c_gv.Jewel_path_ingameitem;
			}
		}
	}

	public void CloseButton()
	{
		// Ignored during a slide. The close is a 0.3 s EaseInBack move back to y 900, and state is
		// restored only in TweenCompClose when that move finishes.
		if (isTween) {
			return;
		}
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on){AudioController.Play(SoundCommon.ONBUTTONCLICK);}	// 버튼
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on){AudioController.Play(SoundCommon.ONPOPUPFADEOUT);}	// 팝업 창 닫기
		//item info panel close
		isTween = true;
		HOTween.To(Main.transform, 0.3f , new TweenParms().Prop("localPosition",new Vector3(0,900.0f,-30.4f)).Ease(EaseType.EaseInBack ).OnComplete(TweenCompClose));
		
	}

	/// <summary>
	/// Reverses what showPopUp set: INGAME_STATE returns to INGAME_PLAY, POPUP_STATE to 0,
	/// bShowPopup to false, and touch is turned back on. The Switch root, BlackBg and jewel UI are
	/// hidden. The buy button pulse is not killed here; the next TweenComp replaces it.
	/// </summary>
	public void TweenCompClose()
	{
		GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
		POPUP_DEFINE.POPUP_STATE = 0;
		// Clearing isTween only after the slide ends keeps a reopen from starting while the panel
		// is still moving up.
		isTween=false;
		Switch.SetActive(false);

		DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;
		_game.BlackBg.SetActive(false);
		_Jewel_UI.HideUI();
		GameDefine.INGAME_STATE = GameDefine.INGAME_PLAY;
		GameDefine.isTouch = true;
	}

}
