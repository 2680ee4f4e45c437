/*
 * Slides an info panel in from the left and back out, switching between Korean and default text
 * objects on each open. ShowPopup places Main at x = -755, turns on Switch and BlackPanel, and
 * tweens Main to the origin. Close tweens it back to -755, and CloseTweenComplete then hides both
 * objects. While an animation runs, isTween rejects Show and Close calls, and isOpened changes
 * only when a tween completes.
 */
using UnityEngine;
using Holoville.HOTween;

public class WS_MetaBingoGameInfoPopUp : MonoBehaviour
{
	public GameObject Switch;
	public GameObject Main;
	public GameObject BlackPanel;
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

	public WS_MetaBingoGamePopUp MetaBingoGamePopUp;

	/// <summary>
	/// Becomes true when the slide-in completes and false when the slide-out completes, not when
	/// the calls are made.
	/// </summary>
	public bool isOpened;

	private bool isTween;

	/// <summary>
	/// Enables the seven _kr objects and disables their default counterparts when APP_COUNTY is
	/// "Kr", and does the reverse otherwise.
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
		if (isTween)
			return;
		
		if (DorteRia.Global.GlobalVariable.c_gv.bEff_on)
		{
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);
		}
		
		InitText();

		isTween = true;
		// Reset to the off-screen start before each slide-in; this matches the position Close
		// tweens to.
		Main.transform.localPosition = new Vector3(-755, 0, 0);
		BlackPanel.SetActive(true);
		Switch.SetActive(true);
		HOTween.To(Main.transform, 0.3f, new TweenParms()
				  .Prop("localPosition", new Vector3(0, 0, 0))
				  .Ease(EaseType.EaseOutBack)
				  .OnComplete(ShowTweenComplete));
	}

	private void ShowTweenComplete()
	{
		isTween = false;
		isOpened = true;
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
		// Hidden only after the slide-out finishes, so the backdrop stays up during the animation.
		BlackPanel.SetActive(false);
		Switch.SetActive(false);

		isTween = false;
		isOpened = false;
	}
}
