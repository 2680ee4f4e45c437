/*
 * Shows the no-internet popup in the lobby with either an OK or a Reconnect button, chosen from
 * the global IsReconnectRequired flag when the popup opens. It uses the same drop-in tweens as the
 * other lobby popups and then pulses the OK button. On close it releases the lobby blocker and
 * bShowPopup only if POPUP_MANAGER is empty. If IsReconnectRequired is still set, it clears the
 * flag, sets bMoveToMain and loads MainScene through c_scenemanager.
 */
using UnityEngine;
using DorteRia.Data;
using DorteRia.Global;

using Holoville.HOTween;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_NoInternetPopUp : MonoBehaviour 
{
	public GameObject Switch;
	public GameObject Main;

	public WSLobby _WSLobby;

	public GameObject TitleText;
	public GameObject DescriptionText;
	public GameObject OKButtonText;
	public GameObject ReconnectButtonText;

	public GameObject TitleText_kr;
	public GameObject DescriptionText_kr;
	public GameObject OKButtonText_kr;
	public GameObject ReconnectButtonText_kr;

	public GameObject ButtonOK;
	public GameObject ButtonReconnect;



	private bool isTween = false;
	
	/// <summary>
	/// Only the title and description get text from s_XMLData; the button labels keep their scene
	/// text.
	/// </summary>
	private void InitText()
	{
		if(GlobalVariable.c_gv.APP_COUNTY == "Kr")
		{
			TitleText.SetActive(false);
			DescriptionText.SetActive(false);
			OKButtonText.SetActive(false);
			ReconnectButtonText.SetActive(false);
			TitleText_kr.SetActive(true);
			DescriptionText_kr.SetActive(true);
			OKButtonText_kr.SetActive(true);
			ReconnectButtonText_kr.SetActive(true);
			TitleText_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[206]["text"];
			DescriptionText_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[292]["text"];
		}
		else
		{
			TitleText.SetActive(true);
			DescriptionText.SetActive(true);
			OKButtonText.SetActive(true);
			ReconnectButtonText.SetActive(true);
			TitleText_kr.SetActive(false);
			DescriptionText_kr.SetActive(false);
			OKButtonText_kr.SetActive(false);
			ReconnectButtonText_kr.SetActive(false);
			TitleText.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[206]["text"];
			DescriptionText.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[292]["text"];
		}
	}
	private void SetButtonState()
	{
		// Exactly one of the two buttons is active: Reconnect when IsReconnectRequired is true, OK
		// otherwise.
		ButtonOK.SetActive(GlobalVariable.c_gv.IsReconnectRequired ? false : true);
		ButtonReconnect.SetActive(GlobalVariable.c_gv.IsReconnectRequired ? true : false);
	}

	public void ShowPopup()
	{
		// bShowPopup is set before the isTween guard, so it is marked even when the call returns
		// early.
		GlobalVariable.c_gv.bShowPopup = true;
		
		if(isTween == true) return;
		if(GlobalVariable.c_gv.bEff_on) AudioController.Play(SoundCommon.ONPOPUPFADEIN);
		_WSLobby.BlockAlpha.SetActive(true);
		InitText();

		SetButtonState();

		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_NOINTERNET;
		isTween = true;
		Main.transform.localPosition = new Vector3(0f,900f,-30.4f);
		Switch.SetActive(true);
		

		
		// The squash at 0.3 s and the restore at 0.4 s, each 0.05 s long, play during the 0.5 s
		// drop. isTween clears when the drop ends.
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
	
	private void TweenComp()
	{
		// Rewinding and then killing any earlier pulse returns the OK button to its base scale, so
		// the new 7% yoyo pulse does not compound. The pulse runs even when Reconnect is the
		// button shown.
		HOTween.Rewind(ButtonOK.transform);
		HOTween.Kill(ButtonOK.transform);
		HOTween.To(ButtonOK.transform,0.7f,new TweenParms()
		           .Prop("localScale",ButtonOK.transform.localScale * 1.07f)
		           .Ease(EaseType.EaseInBack)
		           .Loops(int.MaxValue , LoopType.Yoyo));
		
		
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
	
	private void TweenCompClose()
	{
		if(POPUP_DEFINE.POPUP_MANAGER.Count == 0) 
		{
			_WSLobby.BlockAlpha.SetActive(false);
			GlobalVariable.c_gv.bShowPopup = false;
		}
		
		POPUP_DEFINE.POPUP_STATE = 0;
		isTween = false;
		Switch.SetActive(false);

		// This runs after the close tween, so the popup is already off screen before the scene
		// changes. The flag is cleared first, so SetButtonState shows OK next time unless the flag
		// is set again.
		if( GlobalVariable.c_gv.IsReconnectRequired )
		{
			GlobalVariable.c_gv.IsReconnectRequired = false;
			GlobalVariable.c_gv.bMoveToMain = true;
			c_scenemanager.instance.MoveToScene("MainScene", 1);
		}
	}






}
