/*
 * Shows a popup that links to another app and reports install, impression and hit events to a
 * logging server through BestHTTP. Start logs an install on first install and replaces the
 * background sprite when CM_main.instance.CM_LageIconIcon holds a texture. ShowPopup logs an
 * impression, and Clicktouch logs a hit before opening CM_main.instance.TargetAppUrl. Responses
 * are only classified and logged, and nothing is retried.
 */
using UnityEngine;
using DorteRia.Global;
using DorteRia;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections.Generic;
using System;
using BestHTTP;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_XmotionPopUp : MonoBehaviour {
	
	public GameObject Switch;
	public GameObject Main;
	public WSLobby _WSLobby;
	public GameObject _mainBg;
	
	public GameObject DownloadNowText;
	public GameObject DownloadNowText_kr;
	
	private bool isTween = false;

	//set x-motion server url
	private string xmotionUrl = "https://banner2.xpromo.example/mobile_xpromo/log.php";

	void Start(){
		if(GlobalVariable.c_gv.IsFirstInstall)
			ServerCall(0);
		if (CM_main.instance.CM_LageIconIcon != null) {
			Texture2D bt = CM_main.instance.CM_LageIconIcon;
			// The sprite uses the whole texture, a centre pivot and 1 pixel per unit.
			Rect rectimage = new Rect(0, 0, bt.width, bt.height);
			this._mainBg.GetComponent<SpriteRenderer>().sprite = Sprite.Create(bt, rectimage, new Vector2(0.5f, 0.5f), 1f);
		}
	}

	/// <summary>
	/// _type 0 logs an install with target WS. Type 1 logs an impression, and any other value logs
	/// a hit; both of these send origin WS plus the stored x_target and x_id. device_key is sent
	/// only for types 0 and 1. Example: type 2 sends origin, target, id, platform, action hit and
	/// action_source.
	/// </summary>
	private void ServerCall(int _type) {
		Dictionary<string, string> _obj = new Dictionary<string, string>();
		
		if(_type==1 || _type==2){
			_obj.Add ("origin", "WS");
		}
		if(_type==0){
			_obj.Add ("target", "WS");
		}else{
			_obj.Add ("target", GlobalVariable.c_gv.x_target);
			_obj.Add ("id", GlobalVariable.c_gv.x_id);
		}
		_obj.Add ("platform", "android");
		if(_type==0){
			_obj.Add ("action", "install");
		}else if(_type==1){
			_obj.Add ("action", "impression");
		}else{
			_obj.Add ("action", "hit");
		}
		if(_type==0 || _type==1){
			_obj.Add ("device_key", GlobalVariable.c_gv.sUnique_id);
		}
		_obj.Add ("action_source", "lobby");
		serverLog (_obj);
	}

	void serverLog(Dictionary<string, string> _obj) {
		HTTPRequest _request = new HTTPRequest(new Uri(xmotionUrl), OnRequestFinished);
		
		foreach (KeyValuePair<string, string> _entry in _obj) {
			// Null values are skipped with a warning instead of being added as form fields.
			if(_entry.Value == null) {
				Debug.LogWarning(_entry.Key + " value is null");
				continue;
			}
			_request.AddField(_entry.Key, _entry.Value);
		}
		_request.Send();
	}

	void OnRequestFinished(HTTPRequest _request, HTTPResponse response) {
		int _noError = 0;
		// A finished request with success gives 0, and a finished request without success or an
		// Error gives -1. Either timeout gives 1. Any other state, such as Aborted, leaves 0 and
		// is not logged.
		switch (_request.State) {
			case HTTPRequestStates.Finished:
				if (_request.Response.IsSuccess)
				{
					_noError = 0;
				}
				else
				{
					_noError = -1;
				}
				break;

			case HTTPRequestStates.Error:
				_noError = -1;

				break;

			case HTTPRequestStates.ConnectionTimedOut:
				_noError = 1;

				break;

			case HTTPRequestStates.TimedOut:
				_noError = 1;

				break;
		}

		if(_noError == 0)
		{
		}
		else
		{
			Debug.Log("error");
		}
	}

	void InitText() {
		if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
			DownloadNowText.SetActive(false);
			DownloadNowText_kr.SetActive(true);
		}
		else {
			DownloadNowText.SetActive(true);
			DownloadNowText_kr.SetActive(false);
		}
	}
	public void ShowPopup() {
		GlobalVariable.c_gv.bShowPopup = true;

        if (isTween)
        {
			return;
        }
		InitText ();
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);

		_WSLobby.BlockAlpha.SetActive(true);

		// An impression is logged on every open that passes the tween guard.
		ServerCall (1);

		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_XMOTION;
		isTween = true;
		Main.transform.localPosition = new Vector3(0, 900, -30.4f);
		
		Switch.SetActive (true);
		
				
		HOTween.To (Main.transform, 0.05f, new TweenParms ().Prop ("localScale", new Vector3 (1.05f, 0.95f, 1f)).Ease (EaseType.EaseOutCirc).Delay (0.3f));
		HOTween.To (Main.transform, 0.05f, new TweenParms ().Prop ("localScale", new Vector3 (1f, 1f, 1f)).Ease (EaseType.EaseInCirc).Delay (0.4f));
		HOTween.To (Main.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (0f, 0f, -30.4f)).Ease (EaseType.EaseOutBack).OnComplete (TweenComp));
	}
	public void TweenComp() {
		isTween = false;
	}
	
	public void Close() {
		
		if (isTween)
			return;

		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);

		isTween = true;
		
		HOTween.To (Main.transform, 0.3f, new TweenParms ().Prop ("localPosition", new Vector3 (0f, 900f, -30.4f)).Ease (EaseType.EaseInBack).OnComplete(TweenCompClose));
		
	}
	public void TweenCompClose() {
		if(POPUP_DEFINE.POPUP_MANAGER.Count == 0) {
			_WSLobby.BlockAlpha.SetActive(false);
			GlobalVariable.c_gv.bShowPopup = false;
		}

		POPUP_DEFINE.POPUP_STATE = 0;
		isTween = false;
		Switch.SetActive(false);
	}

	public void Clicktouch(){

		// The hit request is sent asynchronously, and OpenURL does not wait for it.
		ServerCall (2);
		Application.OpenURL (CM_main.instance.TargetAppUrl);
	}

}
