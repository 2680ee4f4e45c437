/*
 * Slides a help panel in from above and back out, setting the shared popup state while it is
 * shown. isTween blocks ShowPopup, Close and OKButton while a slide runs, and only the slides'
 * completion callbacks clear it. OK closes the panel and then either queues the no-internet popup
 * or opens the help page.
 */
using UnityEngine;
using Holoville.HOTween;
using GlobalVariable = DorteRia.Global.GlobalVariable;

/// <summary>
/// Help prompt shown after the player declines the review; OK opens the help desk page, as the
/// lobby's help button does.
/// </summary>
public class WS_HelpShifhtPopUp : MonoBehaviour
{
	public GameObject Switch;
	public GameObject Main;
	public WSLobby _WSLobby;

	private bool isTween;

	public void ShowPopup()
	{
		// Set before the isTween check, so a call made during a slide still marks a popup as
		// showing.
		GlobalVariable.c_gv.bShowPopup = true;
		if (isTween)
			return;

		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);

		_WSLobby.BlockAlpha.SetActive(true);
		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_HELPSHIFT;

		isTween = true;
		Main.transform.localPosition = new Vector3(0, 900, -30.4f);
		Switch.SetActive(true);
		HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
		HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)).Ease(EaseType.EaseInCirc).Delay(0.4f));
		HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0, 0, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
	}

	public void TweenComp()
	{
		isTween = false;
	}

	public void Close()
	{
		if (isTween)
			return;

		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);

		isTween = true;
		HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0, 900, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
	}

	public void TweenCompClose()
	{
		// BlockAlpha and bShowPopup stay on while ids wait in POPUP_MANAGER, so the next queued
		// popup opens over the same overlay.
		if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
		{
			_WSLobby.BlockAlpha.SetActive(false);
			GlobalVariable.c_gv.bShowPopup = false;
		}
		POPUP_DEFINE.POPUP_STATE = 0;
		isTween = false;
		Switch.SetActive(false);
	}

	public void OKButton()
	{
		if (isTween)
			return;

		if (GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);

		// Close runs first, so its slide out is already under way when the no-internet id is
		// queued; that popup opens only after TweenCompClose resets POPUP_STATE to 0.
		Close();
		if (GlobalVariable.c_gv.isOfflineLogin || Application.internetReachability == NetworkReachability.NotReachable)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		Application.OpenURL("https://helpdesk.example/hc/en-us/categories/204616048-Water-Splash");
	}
}
