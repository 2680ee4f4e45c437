/*
 * Shows the out-of-lives popup, which drops in from above and lets the player spend jewels on 5
 * extra lives or ask friends. ShowPopup sets the global bShowPopup flag and
 * POPUP_DEFINE.POPUP_STATE, and TweenCompClose resets them, clearing bShowPopup only when
 * POPUP_MANAGER is empty. Behaviour splits on iGameState: when it is 2 the lobby's BlockAlpha and
 * heart manager are used; otherwise the jewel UI is shown and hidden and lives are saved through
 * c_data. A purchase posts a request through c_network and finishes in BuyDelegate when
 * onCompleteMoreLifeEvent fires.
 */
using UnityEngine;
using DorteRia.Data;
using DorteRia.Define;
using DorteRia.Networks;
using System.Collections.Generic;

using Holoville.HOTween;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;


public class WS_MoreLifePopUp : MonoBehaviour 
{
	public GameObject Switch;
	public GameObject Main;

	public WSLobby _WSLobby;

	private bool isTween = false;
	public Jewel_UI _Jewel_UI;

	public GameObject tTitle,tdes1,tdes2,tbuy,tAsk;
	public GameObject tTitle_kr,tdes1_kr,tdes2_kr,tbuy_kr,tAsk_kr;

	public GameObject buttonStart;

	/// <summary>
	/// Fills whichever text set is shown from s_XMLData.gameTextObj entries. The _kr objects are
	/// set through EasyFontTextMesh.Text and the others through tk2dTextMesh.text, so each branch
	/// needs its own assignments.
	/// </summary>
	private void initText()
	{
		if(GlobalVariable.c_gv.APP_COUNTY == "Kr")
		{
			tTitle.SetActive(false);
			tdes1.SetActive(false);
			tdes2.SetActive(false);
			tbuy.SetActive(false);
			tAsk.SetActive(false);
			tTitle_kr.SetActive(true);
			tdes1_kr.SetActive(true);
			tdes2_kr.SetActive(true);
			tbuy_kr.SetActive(true);
			tAsk_kr.SetActive(true);
			tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[283]["text"];
			tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[284]["text"];
			tdes2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[285]["text"];
			tbuy_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[76]["text"];
			// When the player is not logged in, the ask label gets a fixed literal instead of a
			// table entry.
			if(GlobalVariable.c_gv.bLogin)
			{
				tAsk_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[67]["text"];
			}
			else
			{
				tAsk_kr.GetComponent<EasyFontTextMesh>().Text = "페이스북"; 
			}
		}
		else
		{
			tTitle.SetActive(true);
			tdes1.SetActive(true);
			tdes2.SetActive(true);
			tbuy.SetActive(true);
			tAsk.SetActive(true);
			tTitle_kr.SetActive(false);
			tdes1_kr.SetActive(false);
			tdes2_kr.SetActive(false);
			tbuy_kr.SetActive(false);
			tAsk_kr.SetActive(false);
			tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[283]["text"];
			tdes1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[284]["text"];
			tdes2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[285]["text"];
			tbuy.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[76]["text"];
			if(GlobalVariable.c_gv.bLogin)
			{
				tAsk.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[67]["text"];

				// Only in the logged-in branch, the ask label is shrunk to 0.7 scale for "It",
				// "Du" and "Ge".
				if(GlobalVariable.c_gv.APP_COUNTY == "It")
				{
					tAsk.GetComponent<tk2dTextMesh>().scale = new Vector3(0.7f,0.7f,0.7f);
				}
				if(GlobalVariable.c_gv.APP_COUNTY == "Du")
				{
					tAsk.GetComponent<tk2dTextMesh>().scale = new Vector3(0.7f,0.7f,0.7f);
				}
				if(GlobalVariable.c_gv.APP_COUNTY == "Ge")
				{
					tAsk.GetComponent<tk2dTextMesh>().scale = new Vector3(0.7f,0.7f,0.7f);
				}			
			}
			else
			{
				tAsk.GetComponent<tk2dTextMesh>().text = "FaceBook"; 
			}
		}	
	}

	public void ShowPopup()
	{
		// bShowPopup is set before the isTween guard, so a call rejected mid-tween still marks a
		// popup as shown.
		GlobalVariable.c_gv.bShowPopup = true;
		if(isTween == true) return;
		if(GlobalVariable.c_gv.bEff_on) AudioController.Play(SoundCommon.ONPOPUPFADEIN);	
		initText();
		// In state 2 the lobby blocker covers the scene; in any other state the jewel counter is
		// shown instead. TweenCompClose undoes whichever of the two was done.
		if(GlobalVariable.c_gv.iGameState == 2)
		{
			_WSLobby.BlockAlpha.SetActive(true);
		}
		else
		{
			_Jewel_UI.ShowUI();
		}

		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_MORELIFE;
		isTween = true;
		Main.transform.localPosition = new Vector3(0f,900f,-30.4f);
		Switch.SetActive(true);

		// Three tweens overlap. A 0.05 s squash to (1.05, 0.95) starts at 0.3 s, a 0.05 s return
		// to (1, 1) starts at 0.4 s, and the 0.5 s drop runs from y = 900 to 0. Only the drop's
		// completion clears isTween, at 0.5 s.
		HOTween.To(Main.transform,0.05f,new TweenParms()
		      .Prop("localScale",new Vector3(1.05f,0.95f,1f))
		      .Ease(EaseType.EaseOutCirc)
		      .Delay(0.3f));

		HOTween.To(Main.transform,0.05f,new TweenParms()
						   .Prop("localScale",new Vector3(1f,1f,1f))
						   .Ease(EaseType.EaseInCirc)
						   .Delay(0.4f));
		
		HOTween.To(Main.transform,0.5f,new TweenParms()
						   .Prop("localPosition",new Vector3(0f,0f,-30.4f))
						   .Ease(EaseType.EaseOutBack)
						   .OnComplete(TweenComp));
	}

	public void TweenComp()
	{
		isTween = false;
	}
	
	public void Close()
	{
		if(isTween == true) return;
		if(GlobalVariable.c_gv.bEff_on) AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
		isTween = true;
		
		HOTween.To(Main.transform,0.3f,new TweenParms()
						   .Prop("localPosition",new Vector3(0f,900f,-30.4f))
						   .Ease(EaseType.EaseInBack)
						   .OnComplete(TweenCompClose)
						   );
	}

	/// <summary>
	/// Plays the same slide-out as Close. In state 2 it also adds POPUP_XMOTION to POPUP_MANAGER,
	/// unless that entry is already there, the login is offline, or the device reports no network.
	/// </summary>
	public void Close2()
	{
		if(isTween == true) return;
		if(GlobalVariable.c_gv.bEff_on) AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
		isTween = true;
		
		HOTween.To(Main.transform,0.3f,new TweenParms()
		           .Prop("localPosition",new Vector3(0f,900f,-30.4f))
		           .Ease(EaseType.EaseInBack)
		           .OnComplete(TweenCompClose)
		           );

		if(GlobalVariable.c_gv.iGameState == 2)
		{
			bool isXMotion = false;
			if(POPUP_DEFINE.POPUP_MANAGER.IndexOf( POPUP_DEFINE.POPUP_XMOTION ) != -1) isXMotion = true;
			if(isXMotion	== false && GlobalVariable.c_gv.isOfflineLogin == false && Application.internetReachability != NetworkReachability.NotReachable)
			{
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_XMOTION);
			}
		}
		               
	}

	public void TweenCompClose()
	{
		// Only the last popup to close releases the blocker and bShowPopup; while other popups are
		// queued, both stay set.
		if(POPUP_DEFINE.POPUP_MANAGER.Count == 0)
		{
			if(GlobalVariable.c_gv.iGameState == 2)
			{
				_WSLobby.BlockAlpha.SetActive(false);
			}
			GlobalVariable.c_gv.bShowPopup = false;
		}

		if(GlobalVariable.c_gv.iGameState == 2)
		{

		}
		else
		{
			// Outside state 2, hides the jewel counter that ShowPopup showed.
			_Jewel_UI.HideUI();
		}

		POPUP_DEFINE.POPUP_STATE = 0;
		isTween = false;
		Switch.SetActive(false);
	}

	public void BuyLifeButton()
	{
		// Taps are ignored while isNetworking is true.
		if(GlobalVariable.c_gv.isNetworking) return;
		if(GlobalVariable.c_gv.bEff_on) AudioController.Play(SoundCommon.ONBUTTONCLICK);
		
		// Needs at least 9 jewels. The new total is checked against 127 before anything is sent.
		// With 123 lives, 123 + 5 = 128 and the tap does nothing; with 122 lives the total is 127
		// and the request goes out.
		if(GlobalVariable.c_gv.myInfo.jewel >= 9)
		{
			int tLife = GlobalVariable.c_gv.iLifeCnt;
			tLife += 5;
			if(tLife > 127) return;

			Debug.Log("success purchase heart");

			Dictionary<string,string> tPost = new Dictionary<string, string>();
			tPost.Add("target_item","life");
			tPost.Add("target_id","1");
			tPost.Add("gid","0");
			tPost.Add("device","android");
			tPost.Add("userversion","162");
					
			// Picks the endpoint and identity fields. A logged-in player sends the access token to
			// EXCHANGE. Otherwise unique_id and ccid are sent, together with uid to EXCHANGE when
			// isFBLogin is true, or without uid to EXCHANGE_NF.
			if(GlobalVariable.c_gv.bLogin)
			{
				tPost.Add("access_token",DorteRia.Networks.c_facebook.s_userAccessToken);
				c_network.setPost(c_url.EXCHANGE,tPost,49);
			}
			else
			{
				tPost.Add("unique_id",GlobalVariable.c_gv.sUnique_id);
				tPost.Add("ccid",GlobalVariable.c_gv.sCid);
				if(GlobalVariable.c_gv.isFBLogin)
				{
					tPost.Add("uid",GlobalVariable.c_gv.sGuest_uid);
					c_network.setPost(c_url.EXCHANGE,tPost,49);
				}
				else
				{
					c_network.setPost(c_url.EXCHANGE_NF,tPost,49);
				}
			}
			// Removing before adding leaves a single BuyDelegate subscription even after repeated
			// taps; BuyDelegate also unsubscribes itself when it runs.
			c_network.onCompleteMoreLifeEvent -= BuyDelegate;
			c_network.onCompleteMoreLifeEvent += BuyDelegate;
		}
		else
		{
			// Without enough jewels the popup closes and adds itself and the jewel shop to
			// POPUP_MANAGER, with Jewel_path set to the life path.
			Close();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_MORELIFE);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
			GlobalVariable.c_gv.Jewel_path = GlobalVariable.c_gv.Jewel_path_life;
		}
	}
	
	private void BuyDelegate()
	{
		c_network.onCompleteMoreLifeEvent -= BuyDelegate;
		
		// The 5 lives are granted locally only after the network call completes. In state 2 they
		// go through the lobby's heart manager; otherwise the stored count is read, increased by 5
		// and saved.
		if(GlobalVariable.c_gv.iGameState == 2)
		{
			_WSLobby._HeartManager.AddHeart_5();
		}
		else
		{
			int tLife = c_data.GetHeartCount();
			tLife += 5;
			c_data.saveLifeData(tLife);
		}
		Close();
	}
	
	/// <summary>
	/// When logged in, the popup closes and queues itself and the ask-for-lives popup. When logged
	/// out, a Facebook login starts only if c_facebook.isInit is true, and the popup stays open.
	/// </summary>
	public void AskFriendButton()
	{
		if(GlobalVariable.c_gv.bEff_on) AudioController.Play(SoundCommon.ONBUTTONCLICK);
		if(GlobalVariable.c_gv.bLogin)
		{
			Close();
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_MORELIFE);
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_ASKFORLIVES);

		}
		else
		{
			if(c_facebook.isInit == true) 
			{
				c_facebook.loginToFacebook();
			}
		}
	}
}
