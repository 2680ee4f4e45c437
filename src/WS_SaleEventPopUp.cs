/*
 * Shows a sale-event popup whose title and percent come from the global event data. ShowPopup
 * slides the Main panel down from y=900 to y=0 with a short squash of its scale, then TweenComp
 * pulses the OK button. ShowPopup and Close each start a tween and set isTween, and their
 * completion callbacks clear it, so either call is ignored while an animation runs. Update writes
 * the remaining event time as HH:MM:SS. OKButton queues the jewel shop in POPUP_MANAGER before
 * closing, which keeps the background blocker up for the next popup.
 */
using UnityEngine;
using Holoville.HOTween;

/**
 *
 * @brief		이벤트2^2 팝업 관련
 * @file		WS_SaleEventPopUp.cs
 * @remarks		
 *
 */ 
public class WS_SaleEventPopUp : MonoBehaviour {
	
	public GameObject Switch;
	public GameObject Main;
	
	public WSLobby			_WSLobby		= null;
	
	/// <summary>
	/// True from the start of a slide-in or slide-out until its completion callback, and ShowPopup
	/// and Close return early while it is set.
	/// </summary>
	bool	isTween			= false;
	
	public GameObject		tTitle;
	public GameObject		tPercent;
	
	public GameObject		tdes1;
	public GameObject		tdes2;
	
	public GameObject		tPass;
	
	public GameObject		tTitle_kr;
	public GameObject		tdes1_kr;
	public GameObject		tdes2_kr;
	public GameObject		tPass_kr;
	
	public GameObject		TimeText;
	
	public GameObject		buttonOkay;

	void initText()
	{
			tTitle.GetComponent<tk2dTextMesh>().text		= DorteRia.Global.GlobalVariable.c_gv.EventSubject;
			tPercent.GetComponent<tk2dTextMesh>().text		= DorteRia.Global.GlobalVariable.c_gv.EventPercent;
				
	}


	public void ShowPopup()
	{
		// The shared popup flag is raised even when the call is then ignored because an animation
		// is running.
		DorteRia.Global.GlobalVariable.c_gv.bShowPopup	= true;
		
		if(isTween == true) return;
		
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONPOPUPFADEIN);
		
		_WSLobby.BlockAlpha.SetActive(true);
		
		initText();
		
		POPUP_DEFINE.POPUP_STATE	= POPUP_DEFINE.POPUP_SALEEVENT;
		
		isTween			= true;
		
		// The panel starts off-screen above so the 0.5 s EaseOutBack tween to y=0 slides it down,
		// and the z of -30.4 is the same in both positions.
		Main.transform.localPosition	= new Vector3( 0f , 900f , -30.4f );
		Switch.SetActive(true);
		
		// The scale squashes to (1.05, 0.95) at 0.3 s and returns to 1 at 0.4 s, each step lasting
		// 0.05 s, so the bounce lands partway through the slide.
		HOTween.To( Main.transform , 0.05f , new TweenParms().Prop("localScale" , new Vector3(1.05f, 0.95f , 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f) );
		HOTween.To( Main.transform , 0.05f , new TweenParms().Prop("localScale" , new Vector3(1f, 1f , 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f) );
		HOTween.To (Main.transform, 0.5f, new TweenParms().Prop ("localPosition", new Vector3(0,0,-30.4f)).Ease (EaseType.EaseOutBack).OnComplete (TweenComp));
	}


	public void TweenComp(){

		// Rewinding first restores the button's starting scale before its tweens are killed, so a
		// reopen multiplies the base scale by 1.07 rather than a scale left mid-pulse.
		HOTween.Rewind(buttonOkay.transform);
		HOTween.Kill(buttonOkay.transform);
		// A yoyo loop of int.MaxValue cycles keeps the button growing and shrinking for as long as
		// it exists.
		HOTween.To( buttonOkay.transform, 0.7f, new TweenParms().Prop("localScale", buttonOkay.transform.localScale * 1.07f).Ease(EaseType.EaseInBack).Loops(int.MaxValue, LoopType.Yoyo) );
	
		isTween 		= false;
	}

	
	public void Close(){

		if(isTween == true) return;
			
		if( DorteRia.Global.GlobalVariable.c_gv.bEff_on )
			AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
			
		isTween			= true;
		
	
		HOTween.To (Main.transform, 0.3f, new TweenParms().Prop ("localPosition", new Vector3(0,900,-30.4f)).Ease (EaseType.EaseInBack).OnComplete (TweenCompClose));
		

	}

	public void TweenCompClose(){
		
		// A non-empty POPUP_MANAGER means another popup is queued, so the blocker and bShowPopup
		// stay on for it.
		if( POPUP_DEFINE.POPUP_MANAGER.Count == 0 )
		{
			_WSLobby.BlockAlpha.SetActive(false);
			DorteRia.Global.GlobalVariable.c_gv.bShowPopup	= false;
		}
		
		POPUP_DEFINE.POPUP_STATE		= 0;
		
		isTween 			= false;
		Switch.SetActive(false);

	}

	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
		// Nothing is written once the time is zero or less, so the label keeps its last value, and
		// the cast drops any fraction of a second.
		if( DorteRia.Global.GlobalVariable.c_gv.EventLeftTime > 0 )
		{
			EventTime((int)DorteRia.Global.GlobalVariable.c_gv.EventLeftTime);
		}
		
	}

	
	private void EventTime(int restTime) {
		// Hours are not wrapped at 24: 90061 seconds gives 25, 1 and 1, shown as 25:01:01.
		int hour = restTime / 3600;
		int min = restTime / 60 % 60;
		int sec = restTime % 60;
		
		string hourstr = string.Empty;
		string minstr = string.Empty;
		string secstr = string.Empty;
		
		if (hour < 10)
			hourstr = "0" + hour.ToString();
		else
			hourstr = hour.ToString();
			
		if (min < 10) 
			minstr = "0" + min.ToString();
		else
			minstr = min.ToString();
			
		if (sec < 10)
			secstr = "0" + sec.ToString();
		else
			secstr = sec.ToString();
		
		TimeText.GetComponent<tk2dTextMesh>().text = hourstr + ":" + minstr + ":" + secstr;
	}
	
	// 버튼 누를시
	public void OKButton(){
		
		DorteRia.Global.GlobalVariable.c_gv.isEventPopup = true;
		
		// Adding to the queue before Close makes POPUP_MANAGER non-empty when TweenCompClose runs,
		// so the blocker stays active.
		POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_JEWLESHOP);
			
		Close();
	}
	
}
