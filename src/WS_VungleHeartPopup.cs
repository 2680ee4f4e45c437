/*
 * Opens and closes a popup with a bounce-in slide. While it is shown, it registers itself in
 * POPUP_DEFINE.POPUP_STATE and blocks the lobby behind WSLobby.BlockAlpha. After the open
 * animation, TweenComp starts an endless pulse on the okay button. After closing, the lobby block
 * and bShowPopup are released only when no other popup is queued.
 */
using UnityEngine;
using DorteRia.Global;
using DorteRia;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_VungleHeartPopup : MonoBehaviour {
	
	public GameObject Switch;
	public GameObject Main;
	public WSLobby _WSLobby;
	private bool isTween = false;

	public GameObject tTitle;					// 팝업 제목
	public GameObject tDes;
	public GameObject tLife;
	public GameObject tPass;
	public GameObject tTitle_kr;				// 팝업 제목
	public GameObject tDes_kr;
	public GameObject tLife_kr;
	public GameObject tPass_kr;
	public GameObject buttonOkay;

	void initText() {
		if (GlobalVariable.c_gv.APP_COUNTY == "Kr") {
			tTitle.SetActive(false);
			tDes.SetActive(false);
			tLife.SetActive(false);
			tPass.SetActive(false);

			tTitle_kr.SetActive(true);
			tDes_kr.SetActive(true);    
			tLife_kr.SetActive(true);
			tPass_kr.SetActive(true);
		}
		else {
			tTitle.SetActive(true);
			tDes.SetActive(true);
			tLife.SetActive(true);
			tPass.SetActive(true);

			tTitle_kr.SetActive(false);
			tDes_kr.SetActive(false);
			tLife_kr.SetActive(false);
			tPass_kr.SetActive(false);
		}
	}
	public void ShowPopup() {
		GlobalVariable.c_gv.bShowPopup = true;

        if (isTween)
        {
			return;
        }

		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);

		_WSLobby.BlockAlpha.SetActive(true);

		initText ();

		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_VUNGLEHEART;
		isTween = true;
		Main.transform.localPosition = new Vector3(0, 900, -30.4f);
		
		Switch.SetActive (true);
		
				
		// The squash runs from 0.30 to 0.35 s and the restore from 0.40 to 0.45 s, both inside the
		// 0.5 s slide from y 900 to 0, so the squash plays before the panel settles.
		HOTween.To (Main.transform, 0.05f, new TweenParms ().Prop ("localScale", new Vector3 (1.05f, 0.95f, 1f)).Ease (EaseType.EaseOutCirc).Delay (0.3f));
		HOTween.To (Main.transform, 0.05f, new TweenParms ().Prop ("localScale", new Vector3 (1f, 1f, 1f)).Ease (EaseType.EaseInCirc).Delay (0.4f));
		HOTween.To (Main.transform, 0.5f, new TweenParms ().Prop ("localPosition", new Vector3 (0f, 0f, -30.4f)).Ease (EaseType.EaseOutBack).OnComplete (TweenComp));
	}
	public void TweenComp() {
		// Yoyo with int.MaxValue loops pulses the button 7% larger for as long as it exists; each
		// open replaces the previous pulse and starts again from the original size.
		HOTween.Rewind (buttonOkay.transform);
		// Rewind must come before Kill. Killing alone leaves the scale mid-pulse, and the new
		// target is taken from the current scale, so a scale caught at 1.05 would aim at about
		// 1.12 instead of 1.07.
		HOTween.Kill (buttonOkay.transform);
		HOTween.To (buttonOkay.transform, 0.7f, new TweenParms ().Prop ("localScale", buttonOkay.transform.localScale * 1.07f).Ease (EaseType.EaseInBack).Loops (int.MaxValue, LoopType.Yoyo));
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
		// While other popups are queued, the block and bShowPopup stay on for them; POPUP_STATE is
		// cleared either way.
		if(POPUP_DEFINE.POPUP_MANAGER.Count == 0) {
			_WSLobby.BlockAlpha.SetActive(false);
			GlobalVariable.c_gv.bShowPopup = false;
		}

		POPUP_DEFINE.POPUP_STATE = 0;
		isTween = false;
		Switch.SetActive(false);
	}
	

}
