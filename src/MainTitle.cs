/*
 * Drives the title screen: it picks language-specific labels, gates the Korean build behind two
 * consent toggles, and shows either login/guest or play/logout buttons depending on the stored
 * login flag and network state. Requests go out through c_network, and WaitLocalPacketProcess can
 * first flush a saved local packet file. Update polls shared flags in GlobalVariable.c_gv: a
 * detected Facebook login triggers a game-info request, and once bParsingEnd becomes true it
 * builds myInfo from c_xml.userInfo, computes levelZone and loads the lobby. Start runs initText
 * and initButton before the offline override, so the offline button layout wins.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DorteRia.Data;
using DorteRia.Data.Model;
using DorteRia.Global;
using DorteRia.Networks;
using DorteRia.Util;
using DorteRia.Global.Define;
using DorteRia.Define;

using System.Timers;
using GlobalVariable = DorteRia.Global.GlobalVariable;



public class MainTitle : MonoBehaviour 
{
	public GameObject g_LoginBtn;
	public GameObject g_PlayBtn;
	public GameObject g_GuestBtn;
	public GameObject g_LogouyBtn;
	public GameObject _verText;
	public GameObject _uidText;
	public GameObject _deviceText;
	/// <summary>
	/// Set in Update when the SDK reports a login, so the game-info request is posted only once;
	/// initButton clears it only outside the consent gate.
	/// </summary>
	public bool bLogin;
	private bool bAutoLoginInit = false;
	private bool bDoingDownloadMap;

	public string CurrentPopUp = string.Empty;

	public GameObject tPlay_1;
	public GameObject tPlay_2;
	public GameObject tLogout;
	public GameObject tGuest;
	public GameObject tPlay_1_kr;
	public GameObject tPlay_2_kr;
	public GameObject tLogout_kr;
	public GameObject tGuest_kr;
	public WS_GameOutPopUp _WS_GameOutPopUp;
	public WaitDontLeavePopUp _WaitDontLeavePopUp;
	public UpdatePopup _UpdatePopup;

	/// <summary>
	/// Latch so the update popup opens at most once per instance, even though Update checks
	/// version_check every frame.
	/// </summary>
	private bool isUpdate = false;
	/// <summary>
	/// Latch so the offline button layout in Update is applied only the first time isOfflineLogin
	/// is seen true.
	/// </summary>
	private bool isChangedToNetOffline = false;
	
	public GameObject _mainTitle_En;
	public GameObject _mainTitle_Kr;
	
	public GameObject _gameAgreeObj;
	public GameObject _gameAgreeObj1;
	public GameObject _gameAgreeObj2;
	public GameObject _gameAgreeCheck1;
	public GameObject _gameAgreeCheck2;
	
	
	public GameObject _guageUI;
	public GameObject _guageUIImage;
	public GameObject _guageUIText;
	public GameObject _guageUINumText;
	
	public GameObject _CLickAni; 


	public GameObject VersionTextUI;
	public GameObject UIDTextUI;

	DateTime aTime;
	DateTime bTime;

	/// <summary>
	/// Toggles the first consent value stored through c_data. When checking it completes both
	/// consents, the consent panel hides and the buttons are laid out from isFirstBtnLogin, the
	/// same way initButton does. Unchecking only clears the value and the check mark, leaving the
	/// panel open.
	/// </summary>
	public void clickAgree1()
	{
		if( c_data.getAgree1() == 0) {
			c_data.setAgree1(1);
			_gameAgreeCheck1.SetActive(true);
			if( c_data.getAgree2() == 1) {
				_gameAgreeObj.SetActive(false);
				if( c_data.isFirstBtnLogin() == 0) {
					g_LoginBtn.SetActive(true);
					g_PlayBtn.SetActive(false);
					g_GuestBtn.SetActive(true);
					g_LogouyBtn.SetActive(false);
					_CLickAni.SetActive(false);
				}
				else {
					g_LoginBtn.SetActive(false);
					g_PlayBtn.SetActive(true);
					g_GuestBtn.SetActive(false);
					g_LogouyBtn.SetActive(true);
					_CLickAni.SetActive(false);
				}
			}
		}
		else {
			c_data.setAgree1(0);
			_gameAgreeCheck1.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Mirror of clickAgree1 for the second consent; the panel closes on whichever click makes both
	/// values 1, regardless of which box was checked first.
	/// </summary>
	public void clickAgree2()
	{
		if( c_data.getAgree2() == 0) {
			c_data.setAgree2(1);
			_gameAgreeCheck2.SetActive(true);
			if( c_data.getAgree1() == 1) {
				_gameAgreeObj.SetActive(false);
				if( c_data.isFirstBtnLogin() == 0) {
					g_LoginBtn.SetActive(true);
					g_PlayBtn.SetActive(false);
					g_GuestBtn.SetActive(true);
					g_LogouyBtn.SetActive(false);
					_CLickAni.SetActive(false);
				}
				else {
					g_LoginBtn.SetActive(false);
					g_PlayBtn.SetActive(true);
					g_GuestBtn.SetActive(false);
					g_LogouyBtn.SetActive(true);
					_CLickAni.SetActive(false);
				}
			}
		}
		else {
			c_data.setAgree2(0);
			_gameAgreeCheck2.SetActive(false);
		}
		
	}
	
	/// <summary>
	/// Opens the terms page in the external browser; consent is recorded only by the toggle
	/// methods, never by viewing the page.
	/// </summary>
	public void showAgree1()
	{
		Application.OpenURL("http://docs.example/ts_kr.html");
	}
	
	public void showAgree2()
	{
		Application.OpenURL("http://docs.example/pp_kr.html");
	}
	
	/// <summary>
	/// Korean builds show the separate Korean label objects and title. Every other country shows
	/// the shared labels, fills them from s_XMLData.gameTextObj and then shrinks some labels by
	/// country code.
	/// </summary>
	void initText()
	{
		if( GlobalVariable.c_gv.APP_COUNTY == "Kr") {
			tPlay_1.SetActive(false);
			tPlay_2.SetActive(false);
			tLogout.SetActive(false);
			tGuest.SetActive(false);
			_mainTitle_En.SetActive(false);
			tPlay_1_kr.SetActive(true);
			tPlay_2_kr.SetActive(true);
			tLogout_kr.SetActive(true);
			tGuest_kr.SetActive(true);
			_mainTitle_Kr.SetActive(true);
		}
		else {
			tPlay_1.SetActive(true);
			tPlay_2.SetActive(true);
			tLogout.SetActive(true);
			tGuest.SetActive(true);
			_mainTitle_En.SetActive(true);
			tPlay_1_kr.SetActive(false);
			tPlay_2_kr.SetActive(false);
			tLogout_kr.SetActive(false);
			tGuest_kr.SetActive(false);
			_mainTitle_Kr.SetActive(false);
			
			
			// Both play labels read the same text entry, so they display identical text.
			tPlay_1.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[199]["text"];
			tPlay_2.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[199]["text"];
			tLogout.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[200]["text"];
			tGuest.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[201]["text"];
			// Scale overrides come after the text is assigned; countries not matched here keep the
			// label's scene scale.
			if(GlobalVariable.c_gv.APP_COUNTY == "Fr")
			{
				tGuest.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f,0.8f,0.8f);
				tLogout.GetComponent<tk2dTextMesh>().scale = new Vector3(0.78f,0.78f,0.78f);
			}
			
			if(GlobalVariable.c_gv.APP_COUNTY == "Du")
			{
				tGuest.GetComponent<tk2dTextMesh>().scale = new Vector3(0.7f,0.7f,0.7f);
				tLogout.GetComponent<tk2dTextMesh>().scale = new Vector3(0.9f,0.9f,0.9f);
			}

			if(GlobalVariable.c_gv.APP_COUNTY == "It")
			{
				tGuest.GetComponent<tk2dTextMesh>().scale = new Vector3(0.8f,0.8f,0.8f);
			}

			if(GlobalVariable.c_gv.APP_COUNTY == "En")
			{
				tGuest.GetComponent<tk2dTextMesh>().scale = new Vector3(0.7f,0.7f,0.7f);
			}

			if(GlobalVariable.c_gv.APP_COUNTY == "Nr")
			{
				tGuest.GetComponent<tk2dTextMesh>().scale = new Vector3(0.7f,0.7f,0.7f);
			}


		}
	}
	
	/// <summary>
	/// Resets the login flags and lays out buttons for the current state; while the Korean consent
	/// is incomplete, every button is hidden and only the consent panel remains. Returning from
	/// another scene (bMoveToMain) uses the session's bLogin instead of the stored flag and returns
	/// early, so the JoinNF call at the end runs only on the other paths.
	/// </summary>
	public void initButton() 
	{
		_guageUI.SetActive(false);
		if( isinitKoreanAgree() == false) {
			bLogin = false;
			GlobalVariable.c_gv.bParsingEnd = false;
			GlobalVariable.c_gv.bLoading = false;
			// A stored value of 0 means no earlier button login: offer login and guest; otherwise
			// offer play and logout.
			if(c_data.isFirstBtnLogin() == 0)
			{
				g_LoginBtn.SetActive(true);
				g_PlayBtn.SetActive(false);
				g_GuestBtn.SetActive(true);
				g_LogouyBtn.SetActive(false);
				_CLickAni.SetActive(false);
			}
			else
			{
				g_LoginBtn.SetActive(false);
				g_PlayBtn.SetActive(true);
				g_GuestBtn.SetActive(false);
				g_LogouyBtn.SetActive(true);
				_CLickAni.SetActive(false);
			}
			if(GlobalVariable.c_gv.bMoveToMain == true)
			{
				if(GlobalVariable.c_gv.bLogin == true)
				{
					g_LoginBtn.SetActive(false);
					g_PlayBtn.SetActive(true);
					g_GuestBtn.SetActive(false);
					g_LogouyBtn.SetActive(true);
					_CLickAni.SetActive(false);
				}
				else
				{
					g_LoginBtn.SetActive(true);
					g_PlayBtn.SetActive(false);
					g_GuestBtn.SetActive(true);
					g_LogouyBtn.SetActive(false);
					_CLickAni.SetActive(false);
					// When returning logged out and online without having joined, the join request
					// waits for SDK initialisation so its launch event is sent after init.
					if (!GlobalVariable.c_gv.isJoinedOnline && Application.internetReachability != NetworkReachability.NotReachable)
					{
						StartCoroutine(JoinNFAfterFBInit());
					}
				}
				return;
			}
		}
		else
		{
			g_LoginBtn.SetActive(false);
			g_PlayBtn.SetActive(false);
			g_GuestBtn.SetActive(false);
			g_LogouyBtn.SetActive(false);
		}
		// JoinNF sets firstAppLaunch itself, so this call sends the join request at most once per
		// app run, even while the consent panel is still showing.
		if(!GlobalVariable.c_gv.firstAppLaunch)
			JoinNF();
	} //end initButton

	/// <summary>
	/// Polls once per frame until IsInitialized returns true, then sends the join request.
	/// </summary>
	IEnumerator JoinNFAfterFBInit()
	{
		yield return new WaitUntil(() => {
			bool isFbInit = true;
			return c_facebook.IsInitialized() == isFbInit;
		});
		JoinNF();
	}

	/// <summary>
	/// Logs a launch event, marks firstAppLaunch and posts device identifiers to JOIN_NF through
	/// the short setPost overload; unlike the login paths it does not go through
	/// WaitLocalPacketProcess.
	/// </summary>
	void JoinNF()
	{
		c_facebook.AppEvent_Launch("02. Title Screen is Displayed", 0);
		GlobalVariable.c_gv.firstAppLaunch = true;
		
		c_util.F_LOG("start nf login");
		Dictionary<string,string> post = new Dictionary<string,string>();
		post.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
		post.Add("ad_id", GlobalVariable.c_gv.AdvertisingID);
		post.Add("zip","1");
		post.Add("device","android");
		// The same userversion literal is sent by all three request builders in this class.
		post.Add("userversion", 162.ToString());
		c_network.setPost(c_url.JOIN_NF,post);
	}
	
	/// <summary>
	/// Returns true only for the Korean build when at least one consent is missing, after showing
	/// the panel with each check mark matching its stored value. Every other build hides the panel
	/// and returns false.
	/// </summary>
	private bool isinitKoreanAgree()
	{
		
		bool flag = false;
		if( GlobalVariable.c_gv.APP_COUNTY == "Kr") {
			if( c_data.getAgree1() == 1 && c_data.getAgree2() == 1) {
				_gameAgreeObj.SetActive(false);
				flag = false;
			}
			else {
				_gameAgreeObj.SetActive(true);
				if( c_data.getAgree1() == 1) {
					_gameAgreeCheck1.SetActive(true);
				}
				else {
					_gameAgreeCheck1.SetActive(false);
				}
				if( c_data.getAgree2() == 1) {
					_gameAgreeCheck2.SetActive(true);
				}
				else {
					_gameAgreeCheck2.SetActive(false);
				}
				
				flag = true;
			}
			
		}
		else {
			flag = false;
			_gameAgreeObj.SetActive(false);
		}
		
		return flag;
		
	}

	/// <summary>
	/// SDK initialisation starts before Start and only when a network is reachable; an offline
	/// launch skips it, so the isInit check keeps blocking login.
	/// </summary>
	void Awake()
	{
		if(Application.internetReachability != NetworkReachability.NotReachable)
			c_facebook.InitSDKRetry();
	}
	
	// Use this for initialization
	void Start () 
	{
		// On the first launch (isFirstLogin returns 0) five lives are seeded both in memory and in
		// storage, then the launch is marked done; later launches load the saved lives.
		if(c_data.isFirstLogin() == 0)
		{
			c_data.IsFirstPlay = true;

			GlobalVariable.c_gv.iLifeCnt = 5;

			c_data.saveLifeData ( 5 );
			c_data.setFirstLogin();
		}
		else
		{
			c_data.IsFirstPlay = false;
			c_data.loadLifeData();
		}

		initText();

		// Cleared before initButton and set again below when there is no connection, so a value
		// from an earlier scene does not carry over.
		GlobalVariable.c_gv.isOfflineLogin = false;
		c_local.LocalUserKey = c_data.getLocalUserKey();
		_verText.GetComponent<tk2dTextMesh>().text = "1.6.2";
		c_data.loadOptionData();
		// -1 is Unity's SleepTimeout.NeverSleep, keeping the screen awake on the title.
		Screen.sleepTimeout = (int)-1;
		GAME_DEFINE.SELECT_LEVEL = 0;

		initButton();

		// The user id label is shown only when a local id has been saved.
		if(c_data.getLocaluserID() != null)
		{
			_uidText.SetActive(true);
			_uidText.GetComponent<tk2dTextMesh>().text = c_data.getLocaluserID();
		}
		else
		{
			_uidText.SetActive(false);
		}
		_deviceText.GetComponent<tk2dTextMesh>().text = GlobalVariable.c_gv.sUnique_id;

		// 오프라인 로그인을 한 경우
		if(Application.internetReachability == NetworkReachability.NotReachable)		
		{
			// This no-network layout runs after initButton and overrides it: only Play is offered,
			// and the session is marked as an offline login.
			g_PlayBtn.SetActive(true);
			g_LoginBtn.SetActive(false);
			_CLickAni.SetActive(false);
			g_GuestBtn.SetActive(false);
			g_LogouyBtn.SetActive(false);
			GlobalVariable.c_gv.isOfflineLogin = true;
		}
		
		AudioController.Play(SoundCommon.INTROBGM);

		// The version and id labels are shifted vertically by IPHONEX_BOTTOM_OFFSET pixels,
		// keeping their horizontal offset.
		if (GlobalVariable.c_gv.isIPhoneX)
		{
			VersionTextUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(VersionTextUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x, VersionTextUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + c_define.IPHONEX_BOTTOM_OFFSET);
			UIDTextUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels = new Vector2(UIDTextUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.x, UIDTextUI.transform.GetComponent<tk2dCameraAnchor>().AnchorOffsetPixels.y + c_define.IPHONEX_BOTTOM_OFFSET);
		}

		// The ad, attribution and cross-promotion managers are started last, after the title UI is
		// set up.
		InitalizeAppsFlyer();
		InitializeIronSource();
		CrossPromotionInitialize();
	}

	void InitializeIronSource()
	{
		AdNetworkManager.instance.Initialize();
	}

	void InitalizeAppsFlyer()
	{
		AppsFlyerManager.instance.InitializeAppsFlyer();
	}

	void CrossPromotionInitialize()
	{
		CM_main.instance.Initialize();
	}
	
	/// <summary>
	/// Logs out of the SDK, restores the login and guest buttons and stores 0 for the button-login
	/// flag, so the next launch also opens on the login layout.
	/// </summary>
	public void touchLogOutBtn()
	{
		c_facebook.Logout();
		
		g_LoginBtn.SetActive(true);
		g_PlayBtn.SetActive(false);
		g_GuestBtn.SetActive(true);
		g_LogouyBtn.SetActive(false);


		c_data.setFirstBtnLogin(0);
	}
	
	/// <summary>
	/// Starts a session without the SDK login and serves as the fallback for offline login; taps
	/// are ignored while bLoading is true.
	/// </summary>
	public void touchBtnGeust()
	{
		if(GlobalVariable.c_gv.bLoading == true) 
			return;

		if(Application.internetReachability == NetworkReachability.NotReachable)		
			GlobalVariable.c_gv.isOfflineLogin = true;

		GlobalVariable.c_gv.bMoveToMain = false;
		GlobalVariable.c_gv.bLoading = true;
		g_PlayBtn.SetActive(false);
		g_LoginBtn.SetActive(false);
		GlobalVariable.c_gv.bParsingEnd = false;
		c_facebook.AppEvent_Launch("03. Start Button Clicked", 3);
		c_util.F_LOG("start nf login");
		Dictionary<string,string> post = new Dictionary<string,string>();
		post.Add("unique_id",GlobalVariable.c_gv.sUnique_id);
		post.Add("zip","1");
		post.Add("device","android");
		post.Add("userversion", 162.ToString());
		post.Add("country_code", GlobalVariable.c_gv.APP_COUNTY);

		// With isFBLogin already set, the guest uid is sent to GAME_INFO with type 0; otherwise
		// GAME_INFO_NF is used with type 31, both through WaitLocalPacketProcess.
		if(GlobalVariable.c_gv.isFBLogin == true)
		{
			post.Add("uid",GlobalVariable.c_gv.sGuest_uid);
			StartCoroutine(WaitLocalPacketProcess(c_url.GAME_INFO, post, 0, true));
		}
		else
		{
			StartCoroutine(WaitLocalPacketProcess(c_url.GAME_INFO_NF, post, 31, true));
		}
	}

	/// <summary>
	/// When online and a local packet file exists, types 31 and 0 first sync that file, then the
	/// coroutine yields each frame until c_network clears waitLocalPacketSending, and only then
	/// posts the request. For any other type the sync is skipped, the wait flag is set false and
	/// the request is posted at once.
	/// </summary>
	IEnumerator WaitLocalPacketProcess(string url, Dictionary<string,string> post, int type, bool _bZip)
	{
		if(!GlobalVariable.c_gv.isOfflineLogin && c_xml.LocalSaveObj.IsExistLocalPacketFile())
		{
			bool isError = false;
			if(type == 31 || type == 0)
			{
				c_xml.SyncLocalPacket();
			}
			else
				isError = true;

			c_network.waitLocalPacketSending = !isError;

			if (!isError)
			{
				while(c_network.waitLocalPacketSending)	
				{
					// If the session turns offline during the wait, the coroutine ends without
					// posting the request.
					if(GlobalVariable.c_gv.isOfflineLogin == true) 
						yield break;
					
					yield return null;
				}
			}
		}
		c_network.setPost(url, post, type, _bZip);
	}
	
	/// <summary>
	/// Offline states divert to the guest flow before the SDK check, so a login tap still starts a
	/// session without a connection.
	/// </summary>
	public void touchBtnLogin()
	{
		if(GlobalVariable.c_gv.bLoading == true) 
			return;
		if( GlobalVariable.c_gv.isOfflineLogin == true) {
			touchBtnGeust();
			return;
		}
		
		if(Application.internetReachability == NetworkReachability.NotReachable)		
		{
			GlobalVariable.c_gv.isOfflineLogin = true;
			touchBtnGeust();
			return;
		}
		// As elsewhere, a login can start only once the SDK has been initialised.
		if(c_facebook.isInit == false)
			return;
		
		// Only the UI and the SDK login start here; the game-info request itself is posted later
		// from Update when CheckFacebookLogin reports success.
		GlobalVariable.c_gv.bMoveToMain = false;
		GlobalVariable.c_gv.bLoading = true;
		g_PlayBtn.SetActive(false);
		g_LoginBtn.SetActive(false);
		_CLickAni.SetActive(true);
		g_GuestBtn.SetActive(false);
		g_LogouyBtn.SetActive(false);
		if(c_facebook.isInit == true)
			c_facebook.loginToFacebook();
		
		// Started by name as a coroutine; it hides the click animation after half a second.
		StartCoroutine("initButton2");
	}
	
	
	
	IEnumerator initButton2()
	{
		yield return new WaitForSeconds(0.5f);
		_CLickAni.SetActive(false);
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Applied once per instance, whether Start or a button set the offline flag; both branches
		// give the same layout, leaving only Play visible.
		if(GlobalVariable.c_gv.isOfflineLogin == true && isChangedToNetOffline == false)
		{
			isChangedToNetOffline = true;

			if(c_data.isFirstBtnLogin() == 0)
			{
				g_LoginBtn.SetActive(false);
				g_PlayBtn.SetActive(true);
				g_GuestBtn.SetActive(false);
				g_LogouyBtn.SetActive(false);
				_CLickAni.SetActive(false);
			}
			else
			{
				g_LoginBtn.SetActive(false);
				g_PlayBtn.SetActive(true);
				g_GuestBtn.SetActive(false);
				g_LogouyBtn.SetActive(false);
				_CLickAni.SetActive(false);
			}
		}

		// The version check waits until no request is in flight, so version_check is read only
		// while networking is idle.
		if (GlobalVariable.c_gv.isNetworking == false)
		{
			if (GlobalVariable.c_gv.version_check == "1" && isUpdate == false)
			{
				_UpdatePopup.ShowPopup();
				isUpdate = true;
			}
		}


		// The back key is ignored while loading or networking; with a popup open it closes the
		// game-out or wait popup chosen by POPUP_STATE, otherwise it opens the game-out popup.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(GlobalVariable.c_gv.bLoading == true || GlobalVariable.c_gv.isNetworking == true) 
				return;

			if(GlobalVariable.c_gv.bShowPopup == true)
			{
				if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_GAMEOUT)
					_WS_GameOutPopUp.Close();
				else if(POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_WAITDONTLEAVE)
					_WaitDontLeavePopUp.Close();
			}
			else
			{
				_WS_GameOutPopUp.ShowPopup();
			}
		}
		// A successful SDK login is acted on once (bLogin latches) and not when returning from
		// another scene; it stores the button-login flag and posts the access token and current
		// max stage to GAME_INFO.
		if(c_facebook.CheckFacebookLogin() == true && bLogin == false && GlobalVariable.c_gv.bMoveToMain == false)
		{
			bLogin = true;
			
			bAutoLoginInit = true;
			GlobalVariable.c_gv.bParsingEnd = false;
			c_facebook.AppEvent_Launch("03. Start Button Clicked", 2);
			c_data.setFirstBtnLogin(1);
			c_util.F_LOG("success fb login");
			Dictionary<string,string> post = new Dictionary<string,string>();
			post.Add("access_token",c_facebook.s_userAccessToken);
			post.Add("unique_id",GlobalVariable.c_gv.sUnique_id);
			post.Add("zip","1");
			post.Add("device","android");
			post.Add("max_stage",GAME_DEFINE.MaxStage.ToString());
			post.Add("userversion", 162.ToString());
			post.Add("country_code", GlobalVariable.c_gv.APP_COUNTY);

			StartCoroutine(WaitLocalPacketProcess(c_url.GAME_INFO, post, 0, true));
		}
		
		if(GlobalVariable.c_gv.bParsingEnd == true)
		{
			// Cleared first so the lobby transition happens once per completed parse.
			GlobalVariable.c_gv.bParsingEnd = false;
			
			GlobalVariable.c_gv.myInfo = null;
			bool isFbLogin = false;

			// An offline session counts as a Facebook login only when the saved local user type is
			// FBUser; online, the session's bLogin decides.
			if (GlobalVariable.c_gv.isOfflineLogin && c_data.getLocalUserType() == LocalUserType.FBUser)
				isFbLogin = true;
			else if (!GlobalVariable.c_gv.isOfflineLogin)
				isFbLogin = GlobalVariable.c_gv.bLogin;

			if(isFbLogin == true)
			{
				// Built from the parsed c_xml.userInfo fields with a leading 0; the last guest
				// branch passes 2 and nulls for the social fields.
				GlobalVariable.c_gv.myInfo = new c_user
					(	 0,
					 c_xml.userInfo["mid"],
					 c_xml.userInfo["uid"],
					 c_xml.userInfo["game_level"],
					 c_xml.userInfo["experience"],
					 c_xml.userInfo["star_point"],
					 c_xml.userInfo["wdate"],
					 c_xml.userInfo["coin"],
					 c_xml.userInfo["jewel"],
					 c_xml.userInfo["max_life"],
					 c_xml.userInfo["fb_credit"],
					 c_xml.userInfo["fb_fname"],
					 c_xml.userInfo["fb_name"],
					 c_xml.userInfo["fb_imgsrc"],
					 c_xml.userInfo["total_spend"],
					 c_xml.userInfo["neighbor_count"],
					 c_xml.userInfo["life_reward_date"],
					 c_xml.userInfo["start_unix_time"],
					 c_xml.userInfo["level_zone"],
					 c_xml.userInfo["life_process_time"],
					 c_xml.userInfo["unix_life_reward_date"],
					 c_xml.userInfo["signed_key"],
					 c_xml.userInfo["dailyspin"],
					 c_xml.userInfo["days"],
					 c_xml.userInfo["dailyspin_leftTime"],
					 null, null,
					 c_xml.userInfo["life"]
					);
				
				
				
				GlobalVariable.c_gv.bConnectInit = false;
				
				c_data.setFirstLogin(); 
				
				// Levels up to 10 form zone 1; above that every 15 levels form a zone, for example
				// level 25 gives (25-11)/15+2 = 2 and level 26 gives 3.
				if(GlobalVariable.c_gv.myInfo.game_level <= 10)
				{
					GlobalVariable.c_gv.levelZone = 1;
				}else
				{
					GlobalVariable.c_gv.levelZone = (GlobalVariable.c_gv.myInfo.game_level -10 -1)/15 + 2;
				}
			}
			else
			{
				c_util.F_LOG("success nf login");
				// Without a session login, isFBLogin still selects the full field set; otherwise
				// the user is built from unique_id with the social fields left null.
				if(GlobalVariable.c_gv.isFBLogin == true)
				{
					GlobalVariable.c_gv.myInfo = new c_user
						(	 0,
						 c_xml.userInfo["mid"],
						 c_xml.userInfo["uid"],
						 c_xml.userInfo["game_level"],
						 c_xml.userInfo["experience"],
						 c_xml.userInfo["star_point"],
						 c_xml.userInfo["wdate"],
						 c_xml.userInfo["coin"],
						 c_xml.userInfo["jewel"],
						 c_xml.userInfo["max_life"],
						 c_xml.userInfo["fb_credit"],
						 c_xml.userInfo["fb_fname"],
						 c_xml.userInfo["fb_name"],
						 c_xml.userInfo["fb_imgsrc"],
						 c_xml.userInfo["total_spend"],
						 c_xml.userInfo["neighbor_count"],
						 c_xml.userInfo["life_reward_date"],
						 c_xml.userInfo["start_unix_time"],
						 c_xml.userInfo["level_zone"],
						 c_xml.userInfo["life_process_time"],
						 c_xml.userInfo["unix_life_reward_date"],
						 c_xml.userInfo["signed_key"],
						 c_xml.userInfo["dailyspin"],
						 c_xml.userInfo["days"],
						 c_xml.userInfo["dailyspin_leftTime"],
						 null,
						 null,
						 c_xml.userInfo["life"]
						);
				}
				else
				{
					GlobalVariable.c_gv.myInfo = new c_user
						(	 2,
						 c_xml.userInfo["unique_id"],

						 c_xml.userInfo["uid"],
						 c_xml.userInfo["game_level"],
						 c_xml.userInfo["experience"],
						 c_xml.userInfo["star_point"],
						 c_xml.userInfo["wdate"],
						 c_xml.userInfo["coin"],
						 c_xml.userInfo["jewel"],
						 c_xml.userInfo["max_life"],
						 null,
						 null,
						 null,
						 null,
						 c_xml.userInfo["total_spend"],
						 null,
						 null,
						 c_xml.userInfo["start_unix_time"],
						 c_xml.userInfo["level_zone"],
						 c_xml.userInfo["life_process_time"],
						 c_xml.userInfo["unix_life_reward_date"],
						 c_xml.userInfo["signed_key"],
						 c_xml.userInfo["dailyspin"],
						 null,
						 c_xml.userInfo["dailyspin_leftTime"],
						 null, null,
						 c_xml.userInfo["life"]
						);
				}				
				
				GlobalVariable.c_gv.bConnectInit = false;
				if(GlobalVariable.c_gv.myInfo.game_level <= 10)
				{
					GlobalVariable.c_gv.levelZone = 1;
				}else
				{
					GlobalVariable.c_gv.levelZone = (GlobalVariable.c_gv.myInfo.game_level -10 -1)/15 + 2;
				}
				c_data.setFirstLogin();
				
				
				
			}

			// Both branches end here, loading the lobby marked as entered from the main title.
			c_scenemanager.instance.MoveToScene("LobbyScene", SCENE_TYPE.FROM_MAIN);
		}
		
	}

	/// <summary>
	/// Only shows the wait popup; closing it is handled by the back key in Update.
	/// </summary>
	public void OpenWaitDontLeavePopUp()
	{
		_WaitDontLeavePopUp.ShowPopup();

	}
}
