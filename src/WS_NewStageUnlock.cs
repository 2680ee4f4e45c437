/*
 * Shows the new-stage-unlocked popup in the lobby. It drops in from above with the same
 * squash-and-slide tweens as the other lobby popups and pulses the Facebook button once it lands.
 * Start chooses between a login button and a share button from bLogin, and ShowPopup also sends an
 * Open Graph action for levelZone - 1 when the player is logged in. Sharing either posts at once
 * or, without publish permission, hooks PostFacebookFeed onto
 * c_facebook.PostPublishPermissionProcess and requests that permission. TweenCompClose releases
 * the lobby blocker and bShowPopup only when POPUP_MANAGER is empty.
 */
using UnityEngine;
using DorteRia.Data;
using DorteRia.Networks;


using Holoville.HOTween;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_NewStageUnlock : MonoBehaviour 
{
	public GameObject Switch;
	public GameObject Main;
	public WSLobby _WSLobby;
	
	private bool isTween = false;
	
	public GameObject RewardCoin;
	public GameObject facebookBtn;
	public GameObject ShareBtn;

	public GameObject tTitle,tdes1,tdes2,tPass,tFacebook;
	public GameObject tTitle_kr,tdes1_kr,tdes2_kr,tPass_kr,tFacebook_kr;

	public GameObject buttonFacebook;

	/// <summary>
	/// Neither Facebook label is assigned text here, so both keep whatever the scene holds.
	/// </summary>
	private void initText()
	{
		if(GlobalVariable.c_gv.APP_COUNTY == "Kr")
		{
			tTitle.SetActive(false);
			tdes1.SetActive(false);
			tdes2.SetActive(false);
			tPass.SetActive(false);
			tFacebook.SetActive(false);
			tTitle_kr.SetActive(true);
			tdes1_kr.SetActive(true);
			tdes2_kr.SetActive(true);
			tPass_kr.SetActive(true);
			tFacebook_kr.SetActive(true);
			tTitle_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[48]["text"];
			tdes1_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[49]["text"];
			// tdes2 gets a trailing colon after its table text; the other branch does the same.
			tdes2_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[50]["text"]+":";
			tPass_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[203]["text"];	
		}
		else
		{
			tTitle.SetActive(true);
			tdes1.SetActive(true);
			tdes2.SetActive(true);
			tPass.SetActive(true);
			tFacebook.SetActive(true);
			tTitle_kr.SetActive(false);
			tdes1_kr.SetActive(false);
			tdes2_kr.SetActive(false);
			tPass_kr.SetActive(false);
			tFacebook_kr.SetActive(false);
			tTitle.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[48]["text"];		
			// The title scale is 0.9 for "Du", "It" and "Ge", 0.7 for "Fr", and unchanged for any
			// other value.
			if(GlobalVariable.c_gv.APP_COUNTY == "Du")
			{
				tTitle.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
			}
			if(GlobalVariable.c_gv.APP_COUNTY == "It")
			{
				tTitle.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
			}
			if(GlobalVariable.c_gv.APP_COUNTY == "Ge")
			{
				tTitle.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
			}
			if(GlobalVariable.c_gv.APP_COUNTY == "Fr")
			{
				tTitle.GetComponent<tk2dTextMesh>().scale = new Vector3(0.7f,0.7f,0.7f);
			}
			tdes1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[49]["text"];
			tdes2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[50]["text"]+":";
			tPass.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[203]["text"];		
		}
	}

	/// <summary>
	/// Runs once when the component starts, so the login/share choice is not refreshed if bLogin
	/// changes later.
	/// </summary>
	void Start () 
	{
		if(GlobalVariable.c_gv.bLogin == true)
		{
			facebookBtn.SetActive(false);
			ShareBtn.SetActive(true);
		}
		else
		{
			facebookBtn.SetActive(true);
			ShareBtn.SetActive(false);
		}
	}	
	
	public void ShowPopup()
	{
		// bShowPopup is set before the isTween guard, so a rejected call still marks a popup as
		// shown.
		GlobalVariable.c_gv.bShowPopup = true;
		if(isTween == true) return;
		if(GlobalVariable.c_gv.bEff_on) AudioController.Play(SoundCommon.ONPOPUPFADEIN);
		
		_WSLobby.BlockAlpha.SetActive(true);

		initText();

		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_NEWSTAGEUNLOCK;
		isTween = true;
		Main.transform.localPosition = new Vector3(0f,900f,-30.4f);
		Switch.SetActive(true);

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

		if(GlobalVariable.c_gv.bLogin == true)
		{
			// Reports levelZone - 1; for example, levelZone 3 reports stage 2. PostFacebookFeed
			// uses the same offset.
			c_facebook.OpenGraphForStageUnlock(GlobalVariable.c_gv.levelZone-1);
		}
	}
		
	public void TweenComp()
	{
		// Pulse the Facebook button by 7% forever in yoyo; an earlier pulse is rewound and killed
		// first, so a repeat call starts from the same scale.
		HOTween.Rewind(buttonFacebook.transform);
		HOTween.Kill(buttonFacebook.transform);
		HOTween.To(buttonFacebook.transform,0.7f,new TweenParms()
		           .Prop("localScale",buttonFacebook.transform.localScale * 1.07f)
		           .Ease(EaseType.EaseInBack)
		           .Loops(int.MaxValue , LoopType.Yoyo));


		// isTween clears only after the pulse is set up, so Close stays blocked until this point.
		isTween = false;
	}

	public void Close()
	{
		if(isTween == true) return;
		
		// The app event is sent only when levelZone equals 2.
		if(GlobalVariable.c_gv.levelZone == 2)
		{
			c_facebook.AppEvent_Launch("33. First New Stage Unlocked");
		}
		
		if(GlobalVariable.c_gv.bEff_on) AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
		isTween = true;
		
		HOTween.To(Main.transform,0.3f,new TweenParms()
						   .Prop("localPosition",new Vector3(0f,900f,-30.4f))
						   .Ease(EaseType.EaseInBack)
						   .OnComplete(TweenCompClose)
						   );
	}
	
	public void TweenCompClose()
	{
		if(POPUP_DEFINE.POPUP_MANAGER.Count == 0) 
		{
			GlobalVariable.c_gv.bShowPopup = false;
			_WSLobby.BlockAlpha.SetActive(false);
		}
		
		POPUP_DEFINE.POPUP_STATE = 0;		
		isTween = false;
		Switch.SetActive(false);
	}

	/// <summary>
	/// Close runs right after the post or the permission request starts. When the player is not
	/// logged in, closing is the only effect.
	/// </summary>
	public void ShareButton()
	{
		if(GlobalVariable.c_gv.bLogin)
		{
			if(c_facebook.isPermissionPublishAction)
			{
				PostFacebookFeed();
			}
			else
			{
				// Dropping any earlier subscriber leaves PostFacebookFeed as the only callback
				// when permission is granted.
				if(c_facebook.PostPublishPermissionProcess != null)
					c_facebook.PostPublishPermissionProcess = null;
				
				c_facebook.PostPublishPermissionProcess += PostFacebookFeed;
				c_facebook.LoginPublishPermission();		
			}
		}
		Close();
	}

	private void PostFacebookFeed()
	{
		c_facebook.PostStageUnlock((GlobalVariable.c_gv.levelZone-1).ToString());
		// Clears the permission callback after posting, so a later grant does not post again.
		c_facebook.PostPublishPermissionProcess = null;
	}

	public void loginToFacebook()
	{
		// A Facebook login starts only once c_facebook.isInit is true; before that the tap does
		// nothing.
		if(c_facebook.isInit == true) 
		{
			c_facebook.loginToFacebook();
		}
	}
}
