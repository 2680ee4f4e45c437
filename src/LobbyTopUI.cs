/*
 * Drives the lobby's top bar. It shows coin and jewel totals with thousands separators and
 * refreshes the cohort and event countdowns every frame from GlobalVariable.c_gv. Shop, message,
 * help and cohort buttons share the same offline and reachability checks, and an options panel
 * slides in and out with HOTween. Opening the panel chains ClickOptionButton, OptionComplete1,
 * showButton and the five per-button completion callbacks, and only OptionCompleteQuit marks it
 * open; closing ends in OptionComplete. The isTween flag is shared by that panel sequence and the
 * pooled coin, jewel and heart fly-to-counter effects, so option sub-buttons and non-forced reward
 * animations are ignored while either runs.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using DorteRia.Global;
using GlobalVariable = DorteRia.Global.GlobalVariable;
using Define = DorteRia.Global.Define;

public class LobbyTopUI : MonoBehaviour {
	public WS_MoreLifePopUp mPopUp_HeartShop;
	public WS_CoinShopPopUp mPopUp_CoinShop;
	public WS_JewelShopPopUp mPopUp_JewelShop;
	public WS_MessageCenterPopUp mPopUp_MessageCenter;
	public GameObject _MessageObj;
	public GameObject _NewObj;
	public GameObject _facebookObj;
	
	public GameObject _ObtionObj;
	public GameObject BgmObj;
	public GameObject BgmOffObj;
	public GameObject EffectObj;
	public GameObject EffectOffObj;
	public GameObject HeartCount;
	public GameObject CoinCount;
	public GameObject JewelCount;
	
	public GameObject BGMMotionObj;
	public GameObject EffectMotionObj;
	public GameObject QuitMotionObj;
	public GameObject HelpMotionObj;
	public GameObject NoticeMotionObj;

	public GameObject _newIconMessage;

	public GameObject optionMain;

	public GameObject CohortUI;
	public GameObject CohortText;

	public GameObject saleMarkObj;
	public GameObject EventTimeText;
	
	public WSLobby _WSLobby;


	public GameObject TopUI;
	public GameObject BottomUI;
	public GameObject BadgeBookUI;
	public GameObject CrossPromotionButton;
	public GameObject FacebookButton;
	public GameObject CohortSaleButton;
	
	/// <summary>
	/// When set, the next reward effect starts at this transform's world position; each
	/// effect-complete handler clears it back to null.
	/// </summary>
	[HideInInspector] public Transform pressedButton;
	/// <summary>
	/// Becomes true only when the opening sequence finishes in OptionCompleteQuit;
	/// ClickOptionButton reads it to choose between opening and closing.
	/// </summary>
	private bool isOption = false;

	/// <summary>
	/// Set at the start of the options tween or a reward effect. Cleared by OptionCompleteQuit,
	/// OptionComplete or an effect-complete handler. While set, BGM, effect, quit, help and notice
	/// clicks return immediately.
	/// </summary>
	bool isTween = false;
	static LobbyTopUI _instance;
	/// <summary>
	/// Looked up in the scene on first access and cached; stays null if no LobbyTopUI exists.
	/// </summary>
	public static LobbyTopUI instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = GameObject.FindObjectOfType<LobbyTopUI>();
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Logged-in users lose the Facebook object and see the mail badge only when iNumOfMail is
	/// above zero, while guests have the new-item object hidden instead.
	/// </summary>
	void Start () 
	{
		if(GlobalVariable.c_gv.bLogin == true)
		{
			_facebookObj.SetActive(false);
			
			if(GlobalVariable.c_gv.iNumOfMail > 0)
			{
				_newIconMessage.SetActive(true);
			}
			else
			{
				_newIconMessage.SetActive(false);
			}
		}
		else
		{
			_NewObj.SetActive(false);
		}
	
		// The starting sale marker state comes from isSaleEvent, but Update re-evaluates both
		// objects every frame from EventLeftTime.
		if(GlobalVariable.c_gv.isSaleEvent == true)
		{
			saleMarkObj.SetActive(true);
			EventTimeText.SetActive(true);
		}
		else
		{
			saleMarkObj.SetActive(false);
			EventTimeText.SetActive(false);
		}
		
		// The panel always starts closed, matching isOption false and the closed position set just
		// below, which is the same spot the closing tween returns to.
		_ObtionObj.SetActive(false);
		isOption = false;

		SetCoinText((int)GlobalVariable.c_gv.myInfo.coin);
		SetJewelText(GlobalVariable.c_gv.myInfo.jewel);	
		
		// optionDialog
		optionMain.transform.localPosition = new Vector3(-320f, -473f, -0.01009583f);
		
		// Sub-buttons stay hidden until showButton pops them in after the panel has slid open.
		QuitMotionObj.SetActive(false);
		HelpMotionObj.SetActive(false);
		BGMMotionObj.SetActive(false);
		EffectMotionObj.SetActive(false);
		NoticeMotionObj.SetActive(false);

		// On iPhone X layouts the anchored groups get IPHONEX_TOP_OFFSET or IPHONEX_BOTTOM_OFFSET
		// added to their anchor pixel offset. The Facebook and cohort sale buttons are moved by
		// local position instead, with the bottom offset subtracted from y.
		if (GlobalVariable.c_gv.isIPhoneX)
		{
			TopUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(TopUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x,
				TopUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + Define.c_define.IPHONEX_TOP_OFFSET);
			
			BottomUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(BottomUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x,
				BottomUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + Define.c_define.IPHONEX_BOTTOM_OFFSET);
				
			BadgeBookUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(BadgeBookUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x,
				BadgeBookUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + Define.c_define.IPHONEX_TOP_OFFSET);
				
			CrossPromotionButton.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(CrossPromotionButton.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x,
				CrossPromotionButton.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + Define.c_define.IPHONEX_TOP_OFFSET);
						
			FacebookButton.transform.localPosition = new Vector3(FacebookButton.transform.localPosition.x,
				FacebookButton.transform.localPosition.y - Define.c_define.IPHONEX_BOTTOM_OFFSET,FacebookButton.transform.localPosition.z);
			
			CohortSaleButton.transform.localPosition = new Vector3(CohortSaleButton.transform.localPosition.x,
				CohortSaleButton.transform.localPosition.y - Define.c_define.IPHONEX_BOTTOM_OFFSET,CohortSaleButton.transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Both timers are truncated to whole seconds. While a timer is above zero its UI is shown and
	/// its text rewritten; at zero or below it is hidden. activeSelf checks avoid calling SetActive
	/// on every frame.
	/// </summary>
	void Update ()
	{
		if(GlobalVariable.c_gv.cohortLeftTime > 0)
		{
            PresentTime((int)GlobalVariable.c_gv.cohortLeftTime);

			if (CohortUI.activeSelf == false)
				CohortUI.SetActive(true);
        }
        else
		{
			if (CohortUI.activeSelf)
				CohortUI.SetActive(false);
        }

		if(GlobalVariable.c_gv.EventLeftTime > 0)
		{
			if(saleMarkObj.activeSelf == false)
			{
				saleMarkObj.SetActive(true);
			}

			if(EventTimeText.activeSelf == false)
			{
				EventTimeText.SetActive(true);
			}

			EventTime((int)GlobalVariable.c_gv.EventLeftTime);
		}
		else
		{
			if(saleMarkObj.activeSelf == true)
			{
				saleMarkObj.SetActive(false);
			}

			if(EventTimeText.activeSelf == true)
			{
				EventTimeText.SetActive(false);
			}
		}
    }

    /// <summary>
    /// Formats seconds as zero-padded HH:MM:SS. For example 3725 gives h = 1, m = 62 % 60 = 2 and s
    /// = 5, shown as 01:02:05. Hours are not wrapped, so 360000 seconds shows 100 hours.
    /// </summary>
    void EventTime(int restTime)
    {
        int h = restTime / (60 * 60);
        int m = (restTime / 60) % 60;
        int s = (restTime) % 60;

        string _h = string.Empty;
        string _m = string.Empty;
        string _s = string.Empty;

        if (h < 10)
        {
            _h = "0" + h.ToString();
        }
        else
        {
            _h = h.ToString();
        }
        if (m < 10)
        {
            _m = "0" + m.ToString();
        }
        else
        {
            _m = m.ToString();
        }
        if (s < 10)
        {
            _s = "0" + s.ToString();
        }
        else
        {
            _s = s.ToString();
        }
        EventTimeText.GetComponent<tk2dTextMesh>().text = _h + ":" + _m + ":" + _s;
    }
	
    /// <summary>
    /// Formats seconds as MM:SS with no hours field, so minutes keep growing past 59: 125 gives
    /// 02:05, while 3725 gives 62:05.
    /// </summary>
    void PresentTime(int restTime)
    {
        int m = restTime / 60;
        int s = restTime % 60;
        string _m = string.Empty;
        string _s = string.Empty;
        if (m < 10)
        {
            _m = "0" + m.ToString();
        }
        else
        {
            _m = m.ToString();
        }
        if (s < 10)
        {
            _s = "0" + s.ToString();
        }
        else
        {
            _s = s.ToString();
        }

        CohortText.GetComponent<tk2dTextMesh>().text = _m + ":" + _s;
    }
	
	/// <summary>
	/// Plays the click sound only when effects are on. It shows the no-internet popup instead of
	/// acting when the login was offline or the device has no network. On success it queues the
	/// cohort popup and clears both popup flags.
	/// </summary>
	public void CohortButton()
	{
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);

		if (GlobalVariable.c_gv.isOfflineLogin)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COHORT);
		GlobalVariable.c_gv.isEventPopup = false;
		GlobalVariable.c_gv.isCohortPopup = false;
	}

	/// <summary>
	/// Opens the heart shop after the same offline and reachability checks as the other shop
	/// buttons.
	/// </summary>
	public void ClickHeart()
	{
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);

		if (GlobalVariable.c_gv.isOfflineLogin)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		mPopUp_HeartShop.ShowPopup();
	}

	public void ClickCoin()
	{
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);

		if (GlobalVariable.c_gv.isOfflineLogin)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		mPopUp_CoinShop.ShowPopUp();
	}

	public void ClickJewel()
	{
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		
		if (GlobalVariable.c_gv.isOfflineLogin)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		// Unlike the coin and heart shops, this path resets Jewel_path to 0 and clears
		// isEventPopup before showing the shop.
		GlobalVariable.c_gv.Jewel_path = 0;
		GlobalVariable.c_gv.isEventPopup = false;
		mPopUp_JewelShop.ShowPopUp();
	}

	public void ClickMessageButton()
	{
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);

		if (GlobalVariable.c_gv.isOfflineLogin)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		// Logged-in users get the message center; guests instead trigger a Facebook login, and
		// nothing happens if the Facebook layer is not initialised.
		if(GlobalVariable.c_gv.bLogin == true)
		{
			mPopUp_MessageCenter.ShowPopUp();
		}
		else
		{
			if (DorteRia.Networks.c_facebook.isInit)
				DorteRia.Networks.c_facebook.loginToFacebook ();
		}
	}
	
	/// <summary>
	/// Toggles the options panel and sets isTween, but does not check isTween itself. Opening first
	/// syncs the BGM and effect sprites with the global flags, then tweens to y 0 with an overshoot
	/// ease; closing tweens back to the starting position. Option data is saved on every click.
	/// </summary>
	public void ClickOptionButton()
	{
		isTween = true;

		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);


		if(isOption == false)
		{
			_ObtionObj.SetActive(true);
			// Set as soon as opening begins and cleared only in OptionComplete after the panel has
			// fully closed.
			GameDefine.isOptionButton = true;
			if(GlobalVariable.c_gv.bBg_on == true)
			{
				BgmObj.GetComponent<tk2dSprite>().SetSprite("Bt_option3");
				BgmOffObj.SetActive(false);
			}
			else
			{
				BgmObj.GetComponent<tk2dSprite>().SetSprite("Bt_option3_off");
				BgmOffObj.SetActive(true);
			}
			
			if(GlobalVariable.c_gv.bEff_on == true)
			{
				EffectObj.GetComponent<tk2dSprite>().SetSprite("Bt_option2");
				EffectOffObj.SetActive(false);
			}
			else
			{
				EffectObj.GetComponent<tk2dSprite>().SetSprite("Bt_option2_off");
				EffectOffObj.SetActive(true);
			}
			
			HOTween.To( optionMain.transform, 0.15f, new TweenParms().Prop("localPosition",new Vector3(-320f, 0f, -0.01009583f)).Ease(EaseType.EaseOutBack).OnComplete(OptionComplete1));
		}
		else
		{
			HOTween.To( optionMain.transform, 0.15f, new TweenParms().Prop("localPosition",new Vector3(-320f, -473f, -0.01009583f)).Ease(EaseType.EaseInBack).OnComplete(OptionComplete));			
		}
		
		DorteRia.Data.c_data.saveOptionData();
	}
	
	/// <summary>
	/// Runs when the slide-in tween ends and starts the pop-in coroutine by name.
	/// </summary>
	void OptionComplete1()
	{
		StartCoroutine("showButton");
	}
	
	/// <summary>
	/// Pops in the notice, BGM, effect, help and quit buttons in that order, 0.05 s apart. Each is
	/// shown at scale 0.8 and tweened to 1.2 in 0.1 s, and its callback settles it back to 1. The
	/// quit button starts last and its callback finishes the opening sequence.
	/// </summary>
	IEnumerator showButton()
	{
		NoticeMotionObj.SetActive(true);
		NoticeMotionObj.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		HOTween.To(NoticeMotionObj.transform, 0.1f, new TweenParms().Prop("localScale",new Vector3(1.2f,1.2f,1.2f)).Ease(EaseType.Linear).OnComplete(OptionCompleteNotice));
		
		yield return new  WaitForSeconds(0.05f);
		
		BGMMotionObj.SetActive(true);
		BGMMotionObj.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		HOTween.To(BGMMotionObj.transform, 0.1f, new TweenParms().Prop("localScale",new Vector3(1.2f,1.2f,1.2f)).Ease(EaseType.Linear).OnComplete(OptionCompleteBGM));;
		
		yield return new  WaitForSeconds(0.05f);
		
		EffectMotionObj.SetActive(true);
		EffectMotionObj.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		HOTween.To(EffectMotionObj.transform, 0.1f, new TweenParms().Prop("localScale",new Vector3(1.2f,1.2f,1.2f)).Ease(EaseType.Linear).OnComplete(OptionCompleteEffect));;
		
		yield return new  WaitForSeconds(0.05f);
		
		HelpMotionObj.SetActive(true);
		HelpMotionObj.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		HOTween.To(HelpMotionObj.transform, 0.1f, new TweenParms().Prop("localScale",new Vector3(1.2f,1.2f,1.2f)).Ease(EaseType.Linear).OnComplete(OptionCompleteHelp));;
		
		yield return new  WaitForSeconds(0.05f);
		
		QuitMotionObj.SetActive(true);
		QuitMotionObj.transform.localScale = new Vector3(0.8f,0.8f,0.8f);
		HOTween.To(QuitMotionObj.transform, 0.1f, new TweenParms().Prop("localScale",new Vector3(1.2f,1.2f,1.2f)).Ease(EaseType.Linear).OnComplete(OptionCompleteQuit));;
	}
	
	/// <summary>
	/// Second half of the pop: eases the notice button from 1.2 back to normal scale in 0.1 s.
	/// </summary>
	void OptionCompleteNotice()
	{
		HOTween.To(NoticeMotionObj.transform, 0.1f, new TweenParms().Prop("localScale",new Vector3(1f,1f,1f)).Ease(EaseType.Linear));
	}
	
	void OptionCompleteBGM()
	{
		HOTween.To(BGMMotionObj.transform, 0.1f, new TweenParms().Prop("localScale",new Vector3(1f,1f,1f)).Ease(EaseType.Linear));
	}
	
	void OptionCompleteEffect()
	{
		HOTween.To(EffectMotionObj.transform, 0.1f, new TweenParms().Prop("localScale",new Vector3(1f,1f,1f)).Ease(EaseType.Linear));
	}
	
	void OptionCompleteHelp()
	{
		HOTween.To(HelpMotionObj.transform, 0.1f, new TweenParms().Prop("localScale",new Vector3(1f,1f,1f)).Ease(EaseType.Linear));
	}
	
	/// <summary>
	/// Besides settling the quit button, this marks the panel open and releases isTween,
	/// re-enabling the sub-buttons; it is the only place isOption becomes true.
	/// </summary>
	void OptionCompleteQuit()
	{
		HOTween.To(QuitMotionObj.transform, 0.1f, new TweenParms().Prop("localScale",new Vector3(1f,1f,1f)).Ease(EaseType.Linear));

		isOption = true;
		
		isTween = false;
	}
	
	/// <summary>
	/// Runs when the slide-out tween ends. It clears the option flags and isTween, and hides all
	/// five sub-buttons so the next opening can pop them in again.
	/// </summary>
	void OptionComplete()
	{
		GameDefine.isOptionButton = false;
		isOption = false;
		
		isTween = false;
		
		BGMMotionObj.SetActive(false);
		EffectMotionObj.SetActive(false);
		HelpMotionObj.SetActive(false);
		QuitMotionObj.SetActive(false);
		NoticeMotionObj.SetActive(false);
	}
	
	/// <summary>
	/// Turning music off calls StopAll, which stops every playing sound, not only the music.
	/// Turning it on sets bBg_on first so the lobby music plays. The sprite and off overlay then
	/// follow the new state and the setting is saved.
	/// </summary>
	public void ClickBGMButton()
	{
		if(isTween)
			return;
		
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
	
		if(GlobalVariable.c_gv.bBg_on == true)
		{
			AudioController.StopAll();
			GlobalVariable.c_gv.bBg_on = false;
			
			BgmObj.GetComponent<tk2dSprite>().SetSprite("Bt_option3_off");
			BgmOffObj.SetActive(true);
		}
		else
		{
			GlobalVariable.c_gv.bBg_on = true;			
			if(GlobalVariable.c_gv.bBg_on == true) AudioController.Play(SoundCommon.LOBBYBGM);
			BgmObj.GetComponent<tk2dSprite>().SetSprite("Bt_option3");
			BgmOffObj.SetActive(false);
		}
		
		DorteRia.Data.c_data.saveOptionData();
	}
	
	/// <summary>
	/// The click sound plays before bEff_on flips, so it reflects the old state: switching effects
	/// off still plays one last click, switching them on plays none.
	/// </summary>
	public void ClickEffectButton()
	{
		if(isTween)
			return;
		
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		
		if(GlobalVariable.c_gv.bEff_on == true)
		{
			GlobalVariable.c_gv.bEff_on = false;
			EffectObj.GetComponent<tk2dSprite>().SetSprite("Bt_option2_off");
			EffectOffObj.SetActive(true);
		}
		else
		{
			GlobalVariable.c_gv.bEff_on = true;
			EffectObj.GetComponent<tk2dSprite>().SetSprite("Bt_option2");
			EffectOffObj.SetActive(false);
		}
		
		DorteRia.Data.c_data.saveOptionData();
	}
	
	/// <summary>
	/// Sets bMoveToMain before loading MainScene through the scene manager; unlike the shop buttons
	/// it has no network checks.
	/// </summary>
	public void ClickQuitButton()
	{
		if(isTween)
			return;
		
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);

		GlobalVariable.c_gv.bMoveToMain = true;
		c_scenemanager.instance.MoveToScene("MainScene", 1);		
	}
	
	/// <summary>
	/// Opens the help page in the external browser, after the offline and reachability checks.
	/// </summary>
	public void ClickHelpButton()
	{
		if(isTween)
			return;
		
		if(GlobalVariable.c_gv.bEff_on)
			AudioController.Play(SoundCommon.ONBUTTONCLICK);
		
		if (GlobalVariable.c_gv.isOfflineLogin)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}
		
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add (POPUP_DEFINE.POPUP_NOINTERNET);
			return;
		}

		Application.OpenURL("https://helpdesk.example/hc/en-us/categories/204616048-Water-Splash");
		Application.OpenURL(string.Empty);
	}
	
	/// <summary>
	/// Closes the options panel through ClickOptionButton, since isOption is true once fully open,
	/// and queues the notice popup. Because it returns while isTween is set, it only acts after the
	/// opening sequence has finished.
	/// </summary>
	public void ClickNoticeButton()
	{
		if(isTween)
			return;
		
		ClickOptionButton();
		POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOTICE);
	}
	
	/// <summary>
	/// Walks the digits from the right and prepends each to the builder, adding a comma before
	/// every third one. For example 1234567 builds 7, 67, 567, then ',' before 4, giving 1,234,567.
	/// Values under 1000 get no comma.
	/// </summary>
	public void SetCoinText(int _num)
    {
        string num = _num.ToString();
        char[] chars = num.ToCharArray();
        int count = 0;
        System.Text.StringBuilder SB = new System.Text.StringBuilder();
        for (int inum = chars.Length - 1; inum >= 0; inum--)
        {
            if(count>0 && count%3==0)
                SB.Insert(0,',');
            SB.Insert(0,chars[inum]);
            count++;
        }
        CoinCount.GetComponent<tk2dTextMesh>().text = SB.ToString();
    }
	
	/// <summary>
	/// The most recently spawned fly effect of each kind. The matching effect-complete handler
	/// reads its position and returns it to the pool.
	/// </summary>
	GameObject tmpCoinAni;
	GameObject tmpJewelAni;
	GameObject tmpHeartAni;
	/// <summary>
	/// Spawns a pooled coin effect under the Depth_3 object and starts it at pressedButton when one
	/// is set. It then flies it to Target_Coin over 0.8 s, ending in CoinEffectComp. Without
	/// IsMultiAnim a call is ignored while isTween is set; with it a new effect starts anyway and
	/// tmpCoinAni is reassigned to it.
	/// </summary>
	public void CoinAnimation(bool IsMultiAnim = false)
	{
		if(IsMultiAnim == false && isTween == true)
			return;
		
		isTween = true;
		tmpCoinAni = s_util.LoadPooledEffect("Eff_Get_Coin", -1f);
		tmpCoinAni.transform.SetParent(GameObject.Find("Depth_3").transform);
		tmpCoinAni.transform.localPosition = new Vector3(0f,0f,-100f);
		
		if(pressedButton != null )
		{
			tmpCoinAni.transform.position = pressedButton.transform.position;
		}
		HOTween.To(tmpCoinAni.transform, 0.8f,new TweenParms().Ease(EaseType.EaseInOutCirc).Prop("position",GameObject.Find("Target_Coin").transform.position).OnComplete(CoinEffectComp));
	}
	
	/// <summary>
	/// Tween callback that destroys the GameObject passed as the event's first parameter.
	/// </summary>
	void duckComplete(TweenEvent __data) 
	{
		GameObject tmp = __data.parms[0] as GameObject;
		s_util.destroyGameObject(tmp);
	}
	
	/// <summary>
	/// Same flow as CoinAnimation, using the jewel effect, Target_Jewel and JewelEffectComp.
	/// </summary>
	public void JewelAnimation(bool IsMultiAnim = false)
	{
		if(IsMultiAnim == false && isTween == true)
			return;
		
		isTween = true;
		tmpJewelAni = s_util.LoadPooledEffect("Eff_Get_Jewel", -1f);
		tmpJewelAni.transform.SetParent(GameObject.Find("Depth_3").transform);
		tmpJewelAni.transform.localPosition = new Vector3(0f,0f,-100f);
		
		if(pressedButton != null )
		{
			tmpJewelAni.transform.position = pressedButton.transform.position;
		}
		HOTween.To(tmpJewelAni.transform, 0.8f,new TweenParms().Ease(EaseType.EaseInOutCirc).Prop("position",GameObject.Find("Target_Jewel").transform.position).OnComplete(JewelEffectComp));
	}
	
	/// <summary>
	/// Same flow as CoinAnimation, using the heart effect, Target_Heart and HeartEffectComp.
	/// </summary>
	public void HeartAnimation(bool IsMultiAnim = false)
	{
		if(IsMultiAnim == false && isTween == true)
			return;
		
		isTween = true;
		tmpHeartAni = s_util.LoadPooledEffect("Eff_Get_Heart", -1f);
		tmpHeartAni.transform.SetParent(GameObject.Find("Depth_3").transform);
		tmpHeartAni.transform.localPosition = new Vector3(0f,0f,-100f);
		
		if(pressedButton != null )
		{
			tmpHeartAni.transform.position = pressedButton.transform.position;
		}
		HOTween.To(tmpHeartAni.transform, 0.8f,new TweenParms().Ease(EaseType.EaseInOutCirc).Prop("position",GameObject.Find("Target_Heart").transform.position).OnComplete(HeartEffectComp));
	}
	
    /// <summary>
    /// Same comma grouping as SetCoinText, written to the jewel counter text.
    /// </summary>
    public void SetJewelText(int _num)
    {
        string num = _num.ToString();
        char[] chars = num.ToCharArray();
        int count = 0;
        System.Text.StringBuilder SB = new System.Text.StringBuilder();
        for (int inum = chars.Length - 1; inum >= 0; inum--)
        {
            if (count > 0 && count % 3 == 0)
                SB.Insert(0, ',');
            SB.Insert(0, chars[inum]);
            count++;
        }
        JewelCount.GetComponent<tk2dTextMesh>().text = SB.ToString();
    }
	
	// 보석 획득 이펙트
	public void JewelEffectComp()
	{
		// Spawns the follow-up jewel effect where the flyer ended and returns the flyer to the
		// pool. It then clears pressedButton and isTween so the next animation or option click can
		// run.
		GameObject tmp = s_util.LoadPooledEffect("Eff_Get_Jewel2", 0.9f);
		
		tmp.transform.position = tmpJewelAni.transform.position;
		
		s_util.DespawnPooledEffect(tmpJewelAni.transform);
		
		pressedButton = null;
		isTween = false;
	}
	
	/// <summary>
	/// Same finish as JewelEffectComp, for the heart flyer.
	/// </summary>
	public void HeartEffectComp()
	{
		GameObject tmp = s_util.LoadPooledEffect("Eff_Get_Heart2", 0.9f);
		
		tmp.transform.position = tmpHeartAni.transform.position;
		
		s_util.DespawnPooledEffect(tmpHeartAni.transform);
		
		pressedButton = null;
		isTween = false;
	}
	
	// 코인 획득 이펙트
	public void CoinEffectComp()
	{
		// Same finish as JewelEffectComp, for the coin flyer.
		GameObject tmp = s_util.LoadPooledEffect("Eff_Get_Coin2", 0.9f);
		
		tmp.transform.position = tmpCoinAni.transform.position;
		
		s_util.DespawnPooledEffect(tmpCoinAni.transform);
		
		pressedButton = null;
		isTween = false;
	}
}
