/*
 * Runs a time-over popup for the bingo mini-game. It slides in from the left, offers a give-up or
 * an extend-time choice, and slides back out. Two private flags gate the entry points: isTween
 * rejects ShowPopup and Close while a slide is running, and isWaiting rejects them and both
 * buttons once a request has gone out through MetaBingoGamePopUp. RequestCompleted is the only
 * place that clears isWaiting, so the popup stays locked until something calls it.
 */
using UnityEngine;
using DorteRia.Data;
using DorteRia.Global;
using DorteRia.Networks;

using Holoville.HOTween;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_MetaBingoGameTimeOverPopUp : MonoBehaviour
{
	public GameObject Switch;
	public GameObject Main;

	public GameObject BlackPanel;

	public GameObject SorryText;
	public GameObject SorryText_kr;
	public GameObject TimeOverText;
	public GameObject TimeOverText_kr;
	public GameObject TimeOverDetailText;
	public GameObject TimeOverDetailText_kr;
	public GameObject GiveUpText;
	public GameObject GiveUpText_kr;

	public WS_MetaBingoGamePopUp MetaBingoGamePopUp;

	public bool isOpened;
	private bool isTween = false;
	private bool isWaiting = false;

	/// <summary>
	/// Shows exactly one text set: the _kr objects when APP_COUNTY equals "Kr", and the other
	/// objects for any other value.
	/// </summary>
	private void InitText()
	{
		if(GlobalVariable.c_gv.APP_COUNTY == "Kr")
		{
			SorryText.SetActive(false);
			TimeOverText.SetActive(false);
			TimeOverDetailText.SetActive(false);
			GiveUpText.SetActive(false);
			SorryText_kr.SetActive(true);
			TimeOverText_kr.SetActive(true);
			TimeOverDetailText_kr.SetActive(true);
			GiveUpText_kr.SetActive(true);
		}
		else
		{
			SorryText.SetActive(true);
			TimeOverText.SetActive(true);
			TimeOverDetailText.SetActive(true);
			GiveUpText.SetActive(true);
			SorryText_kr.SetActive(false);
			TimeOverText_kr.SetActive(false);
			TimeOverDetailText_kr.SetActive(false);
			GiveUpText_kr.SetActive(false);
		}
	}

	public void ShowPopup()
	{
		if(isTween == true) return;
		if(isWaiting == true) return;

		if(GlobalVariable.c_gv.bEff_on) AudioController.Play(SoundCommon.ONPOPUPFADEIN);

		InitText();

		isTween = true;

		// Main is reset to the off-screen start at x = -755 so that every opening slide starts
		// from the same point.
		Main.transform.localPosition = new Vector3(-755f,0f,0f);
		BlackPanel.SetActive(true);
		Switch.SetActive(true);
		
		HOTween.To(Main.transform,0.3f,new TweenParms()
		                    .Prop("localPosition",new Vector3(0f,0f,0f))
		                    .Ease(EaseType.EaseOutBack)
		                    .OnComplete(ShowTweenComplete)
		                    );
	}
	
	private void ShowTweenComplete()
	{
		isTween = false;
		isOpened = true;
	}
	
	/// <summary>
	/// Reverses the opening slide back to x = -755. BlackPanel and Switch stay active until
	/// CloseTweenComplete hides them at the end of the 0.3 s tween.
	/// </summary>
	public void Close()
	{
		if(isTween == true) return;
		if(isWaiting == true) return;
		
		if(GlobalVariable.c_gv.bEff_on) AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
		
		isTween = true;
		
		HOTween.To(Main.transform,0.3f,new TweenParms()
		                    .Prop("localPosition",new Vector3(-755f,0f,0f))
		                    .Ease(EaseType.EaseInBack)
		                    .OnComplete(CloseTweenComplete)
		                    );
	}
	
	private void CloseTweenComplete()
	{
		BlackPanel.SetActive(false);
		Switch.SetActive(false);

		isTween = false;
		isOpened = false;
	}

	/// <summary>
	/// Sends the give-up request and then locks the popup, so Close and both buttons do nothing
	/// until RequestCompleted.
	/// </summary>
	public void GiveUpButtonClicked()
	{
		if(isWaiting == true) return;
		MetaBingoGamePopUp.RequestBingoGame("giveup");		

		isWaiting = true;
	}

	public void ExtendTimeButtonClicked()
	{
		if(isWaiting == true) return;
		// Extending costs at least 10 jewels. With 10 the request is sent and the popup locks.
		// With 9 the jewel shop opens instead and isWaiting stays false, so the popup can still be
		// closed.
		if(GlobalVariable.c_gv.myInfo.jewel >= 10)
		{
			MetaBingoGamePopUp.RequestBingoGame("ext");		
			isWaiting = true;
		}
		else
		{
			MetaBingoGamePopUp.ShowJewelShopPopUp(true);
		}
	}

	/// <summary>
	/// The lock is cleared first because Close returns early while isWaiting is true.
	/// </summary>
	public void RequestCompleted()
	{
		isWaiting = false;
		Close();
	}
}
