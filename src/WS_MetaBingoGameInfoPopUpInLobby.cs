/*
 * Lobby version of the bingo info panel: it slides Main in from x = -755 and out again and reports
 * its state to the shared popup globals. ShowPopup sets bShowPopup, sets POPUP_STATE to the
 * bingo-info value and raises the lobby's BlockAlpha before tweening. CloseTweenComplete resets
 * POPUP_STATE to 0, but it lowers BlockAlpha and clears bShowPopup only when POPUP_MANAGER is
 * empty. While a tween runs, isTween makes ShowPopup and Close ignore calls.
 */
using UnityEngine;
using Holoville.HOTween;

public class WS_MetaBingoGameInfoPopUpInLobby : MonoBehaviour
{
	public GameObject Switch;
	public GameObject Main;
	public WSLobby _WSLobby;

	public GameObject TitleText;
	public GameObject DescriptionText1;
	public GameObject DescriptionText2;
	public GameObject DescriptionText3;
	public GameObject DescriptionText4;
	public GameObject DescriptionText5;
	public GameObject OkButtonText;

	public GameObject TitleText_kr;
	public GameObject DescriptionText1_kr;
	public GameObject DescriptionText2_kr;
	public GameObject DescriptionText3_kr;
	public GameObject DescriptionText4_kr;
	public GameObject DescriptionText5_kr;
	public GameObject OkButtonText_kr;

	/// <summary>
	/// True between starting a tween and its completion callback; this panel keeps no open flag.
	/// </summary>
	private bool isTween;

	/// <summary>
	/// Same language switch as the other bingo info panel: the _kr objects for APP_COUNTY "Kr", the
	/// default ones otherwise.
	/// </summary>
	private void InitText()
	{
		if (DorteRia.Global.GlobalVariable.c_gv.APP_COUNTY == "Kr")
		{
			TitleText.SetActive(false);
			DescriptionText1.SetActive(false);
			DescriptionText2.SetActive(false);
			DescriptionText3.SetActive(false);
			DescriptionText4.SetActive(false);
			DescriptionText5.SetActive(false);
			OkButtonText.SetActive(false);

			TitleText_kr.SetActive(true);
			DescriptionText1_kr.SetActive(true);
			DescriptionText2_kr.SetActive(true);
			DescriptionText3_kr.SetActive(true);
			DescriptionText4_kr.SetActive(true);
			DescriptionText5_kr.SetActive(true);
			OkButtonText_kr.SetActive(true);
		}
		else
		{
			TitleText.SetActive(true);
			DescriptionText1.SetActive(true);
			DescriptionText2.SetActive(true);
			DescriptionText3.SetActive(true);
			DescriptionText4.SetActive(true);
			DescriptionText5.SetActive(true);
			OkButtonText.SetActive(true);

			TitleText_kr.SetActive(false);
			DescriptionText1_kr.SetActive(false);
			DescriptionText2_kr.SetActive(false);
			DescriptionText3_kr.SetActive(false);
			DescriptionText4_kr.SetActive(false);
			DescriptionText5_kr.SetActive(false);
			OkButtonText_kr.SetActive(false);
		}
	}

	public void ShowPopup()
	{
		// 팝업이 떳다면, 팝업 정보 보여주는 중
		DorteRia.Global.GlobalVariable.c_gv.bShowPopup = true;

		// The bShowPopup flag above is set before this guard, so it is raised even when a call is
		// ignored mid-tween.
		if (isTween)
			return;

		if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
		{
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);
		}

		InitText();

		POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_META_BINGO_GAME_INFO;

		isTween = true;
		Main.transform.localPosition = new Vector3(-755, 0, 0);
		// BlockAlpha belongs to the lobby rather than this panel; CloseTweenComplete lowers it
		// only when POPUP_MANAGER is empty.
		_WSLobby.BlockAlpha.SetActive(true);
		Switch.SetActive(true);
		HOTween.To(Main.transform, 0.3f, new TweenParms()
				  .Prop("localPosition", new Vector3(0, 0, 0))
				  .Ease(EaseType.EaseOutBack)
				  .OnComplete(ShowTweenComplete));
	}

	private void ShowTweenComplete()
	{
		isTween = false;
	}

	public void Close()
	{
		if (isTween)
			return;

		if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
		{
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
		}

		isTween = true;			
		HOTween.To(Main.transform, 0.3f, new TweenParms()
				  .Prop("localPosition", new Vector3(-755, 0, 0))
				  .Ease(EaseType.EaseInBack)
				  .OnComplete(CloseTweenComplete));		
	}

	private void CloseTweenComplete()
	{
		// While POPUP_MANAGER still has entries, BlockAlpha and bShowPopup stay on; POPUP_STATE is
		// reset either way.
		if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
		{
			_WSLobby.BlockAlpha.SetActive(false);

			// 팝업이 없다면, 팝업 정보 끝
			DorteRia.Global.GlobalVariable.c_gv.bShowPopup = false;
		}

		POPUP_DEFINE.POPUP_STATE = 0;
		Switch.SetActive(false);
		
		isTween = false;
	}
}
