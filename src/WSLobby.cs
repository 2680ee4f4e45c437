/*
 * Runs the lobby (world map) scene: it sets up its buttons, chooses which popups to offer on
 * entry, shows them one at a time, and starts a level. Awake resets the shared popup list
 * POPUP_DEFINE.POPUP_MANAGER, then takes one of three paths. At game level 2 it shows the lobby
 * tutorial and stops. On the first visit at level 1 it goes straight into level 1 through goGame.
 * Otherwise it starts the StartLobbySequence coroutine, which pushes popup ids onto the list.
 * Update takes the last id whenever POPUP_STATE is 0, so the popup queued last is shown first;
 * Escape closes the popup named by POPUP_STATE. Most decisions read and write flags on
 * GlobalVariable.c_gv and GAME_DEFINE.SELECT_LEVEL, which other scenes share.
 */
using DorteRia.Global;
using DorteRia.Networks;
using DorteRia.Define;
using DorteRia.Data;
using DorteRia.Encrypt;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UI3D;
using UnityEngine;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WSLobby : MonoBehaviour
{
	public GameObject Panel_Stage;

	public LockedManager _lockedManager;

	public KeyBoxManager _keyBoxManager;

	public StartingPointChecker _StartingPointChecker;

	public WorldMap_StartPoint _WorldMap_StartPoint;

	public BoostsBuyManager _BoostsBuyManager;

	public UI_Coin _UI_Coin;

	public Ui_Jewel _Ui_Jewel;

	public GameStartManager _GameStartManager;

	public WorldMapLoader _WorldMapLoader;

	public PanelStageAnchor _PanelStageAnchor;

	public HeartManager _HeartManager;

	public WS_CoinShopPopUp _WS_CoinShopPopUp;

	public WS_GameStartPopUp _WS_GameStartPopUp;

	/// <summary>
	/// Used for the heart shop id (POPUP_HEARTSHOP). It has the same type as _WS_MoreLifePopUp,
	/// which Update uses for POPUP_MORELIFE, so the two ids can point at different scene objects.
	/// </summary>
	public WS_MoreLifePopUp _WS_HeartShopPopUp;

	public WS_JewelShopPopUp _WS_JewelShopPopUp;

	public WS_MessageCenterPopUp _WS_MessageCenterPopUp;

	public WS_InviteFriendPopUp _WS_InviteFriendPopUp;

	public WS_MoreLifePopUp _WS_MoreLifePopUp;

	public WS_StageContinuePopUp _WS_StageContinuePopUp;

	public WS_NewStageUnlock _WS_NewStageUnlock;

	public WS_UnlockPopUp _WS_UnlockPopUp;

	public WS_OpenNewStageUnlock _WS_OpenNewStageUnlock;

	public WS_UIStarGauge _WS_UIStarGauge;

	public WS_BoostItemUnlockPopUp _WS_BoostItemUnlockPopUp;

	public WS_DailySpinPopUp _WS_DailySpinPopUp;

	public WS_ReviewPopUp _WS_ReviewPopUp;

	public WS_BadgeBookPopUp _WS_BadgeBookPopUp;

	public WS_NoInternetPopUp _WS_NoInternetPopUp;

	public WS_SorryPopUp _WS_SorryPopUp;

	public WS_XmotionPopUp _WS_XmotionPopUp;

	public WS_StarterPackPopUp _WS_StarterPackPopUp;

	public WS_SaleEventPopUp _WS_SaleEventPopUp;

	public WS_CohortPopUp _WS_CohortPopUp;

	public WS_HelpShifhtPopUp _WS_HelpShifhtPopUp;

	public WS_VungleHeartPopup _WS_VungleHeartPopUp;

	public WS_NoticePopUp _WS_NoticePopUp;

	public WS_WelcomeBackPopUp _WS_WelcomeBackPopUp;

	public WS_BonusCoinPopUp _WS_BonusCoinPopUp;

	public WS_PrettyPleasePopUp _WS_PrettyPleasePopUp;

	public WS_HolidaySaleEventPopUp _WS_HolidaySaleEventPopUp;

	public WS_ThanksgivingEventPopUp _WS_ThanksgivingEventPopUp;

	public WS_ThanksgivingRewardPopUp _WS_ThanksgivingRewardPopUp;

	public WS_ThanksgivingSalePopUp _WS_ThanksgivingSalePopUp;

	public WS_BlackFridaySalePopUp _WS_BlackFridaySalePopUp;

	public WS_CyberMondaySalePopUp _WS_CyberMondaySalePopUp;

	public WS_MetaBingoGamePopUp _WS_MetaBingoGamePopUp;

	public WS_MetaBingoGameInfoPopUpInLobby _WS_MetaBingoGameInfoPopUpInLobby;

	public LobbyTopUI _LobbyTopUI;

	public GameObject BlockAlpha;

	/// <summary>
	/// Shown only during the four-second wait that StartLobbySequence makes when IsOneTryCleared is
	/// set, then hidden again.
	/// </summary>
	public GameObject TransparentBackground;

	public GameObject LobbyTuto0;

	/// <summary>
	/// Shown by ForceStart_B and hidden by skipTutorial; while it is active, Update ignores the
	/// Escape key entirely.
	/// </summary>
	public GameObject _TutorialSkipButton;

	/// <summary>
	/// The daily spin button: Awake turns it on and hides it again for an offline login.
	/// </summary>
	public GameObject _BTNDAILY;

	public GameObject _BtnXmotion;

	/// <summary>
	/// Parent for the sprite that Awake builds from the CM_main small icon texture.
	/// </summary>
	public GameObject _BtnXmotion_Img;

	public GameObject _FBReward;

	public GameObject _FBLogin;

	/// <summary>
	/// Set to true at the end of StartLobbySequence, or right away in Awake at game level 2 where
	/// the sequence never runs; it is never set back to false here.
	/// </summary>
	public bool IsLobbySequenceFinished;

	/// <summary>
	/// Cached by the instance getter below so that the scene search runs only until a component has
	/// been found or created.
	/// </summary>
	private static WSLobby _instance;

	/// <summary>
	/// Lazy scene lookup: it returns the cached component, else the first WSLobby found in the
	/// scene. If there is none, it creates a GameObject named "WorldMap" with a new WSLobby on it.
	/// That new component's inspector fields are unassigned, and Unity will also run its Awake.
	/// </summary>
	public static WSLobby instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (UnityEngine.Object.FindObjectOfType(typeof(WSLobby)) as WSLobby);
				if (_instance == null)
				{
					GameObject obj = new GameObject("WorldMap");
					_instance = obj.AddComponent<WSLobby>();
				}
			}
			return _instance;
		}
	}

	public void ClickXmotionButton()
	{
		// It needs both a non-offline login and some reachability, so an offline login queues the
		// no-internet popup even when the device has a network. Either id is only queued here;
		// Update shows it on a later frame once no popup is open.
		if (!GlobalVariable.c_gv.isOfflineLogin && Application.internetReachability != NetworkReachability.NotReachable)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_XMOTION);
		}
		else
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOINTERNET);
		}
	}

	private void checkSorryPopup()
	{
		// The && order guards each step: null list, then the "Kr" country check, then an empty
		// list before indexing [0], then a missing key before reading it. The popup is queued only
		// when the first entry's sorry_rewardable is exactly "1".
		if (c_xml.SorryInfoObj != null && GlobalVariable.c_gv.APP_COUNTY != "Kr" && c_xml.SorryInfoObj.Count > 0 && c_xml.SorryInfoObj[0].ContainsKey("sorry_rewardable") && c_xml.SorryInfoObj[0]["sorry_rewardable"] == "1")
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_SORRY);
		}
	}

	/// <summary>
	/// Starts a level. Online it sends a game-play post whose fields depend on the login kind, and
	/// this method does not load a scene on that path. Offline it records a sync entry and loads
	/// the GamePlay scene directly. SELECT_LEVEL is set and a heart is used before either path.
	/// </summary>
	private void goGame(int _level)
	{
		GAME_DEFINE.SELECT_LEVEL = _level;
		_HeartManager.UseHeart();
		if (GlobalVariable.c_gv.bNetConn)
		{
			// Request fields: the four special_ball values are always "0" here, and gid is the
			// chosen level (level 7 gives "7").
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("special_ball_1", "0");
			dictionary.Add("special_ball_2", "0");
			dictionary.Add("special_ball_3", "0");
			dictionary.Add("special_ball_4", "0");
			dictionary.Add("gid", GAME_DEFINE.SELECT_LEVEL.ToString());
			// The same fields are turned into JSON and encrypted with NETWORK_KEY into
			// decrypt_param. They are also added unencrypted to the second dictionary below, so
			// the post carries both forms.
			string value = GameObject.Find("SyncManager").GetComponent<c_synchronize>().MakeJson(dictionary);
			Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
			dictionary2.Add("decrypt_param", c_Encrypted_3DES.EncryptString(value, false, GlobalVariable.c_gv.NETWORK_KEY));
			dictionary2.Add("signed_key", GlobalVariable.c_gv.NETWORK_KEY_OR);
			dictionary2.Add("special_ball_1", "0");
			dictionary2.Add("special_ball_2", "0");
			dictionary2.Add("special_ball_3", "0");
			dictionary2.Add("special_ball_4", "0");
			dictionary2.Add("gid", GAME_DEFINE.SELECT_LEVEL.ToString());
			dictionary2.Add("device", "android");
			dictionary2.Add("userversion", 162.ToString());
			if (GlobalVariable.c_gv.bLogin)
			{
				// With isSelected3MoveItem set, each itemModel entry whose index is 1 loses one
				// leftCount before the request is sent. The count is changed locally whatever the
				// server later answers.
				if (GlobalVariable.c_gv.isSelected3MoveItem)
				{
					for (int i = 0; i < GlobalVariable.c_gv.itemModel.Length; i++)
					{
						if (GlobalVariable.c_gv.itemModel[i].index == 1)
						{
							GlobalVariable.c_gv.itemModel[i].leftCount--;
						}
					}
				}
				dictionary2.Add("access_token", c_facebook.s_userAccessToken);
				// A logged-in user posts to GAME_PLAY with the access token and request id 45.
				c_network.setPost(c_url.GAME_PLAY, dictionary2, 45, false);
			}
			else
			{
				// Not logged in: the post identifies the device by unique_id and ccid. Only when
				// isFBLogin is set does it also carry the guest uid and use GAME_PLAY (45).
				// Otherwise it goes to GAME_PLAY_NF with id 44.
				dictionary2.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
				dictionary2.Add("ccid", GlobalVariable.c_gv.sCid);
				if (GlobalVariable.c_gv.isFBLogin)
				{
					dictionary2.Add("uid", GlobalVariable.c_gv.sGuest_uid);
					c_network.setPost(c_url.GAME_PLAY, dictionary2, 45, false);
				}
				else
				{
					c_network.setPost(c_url.GAME_PLAY_NF, dictionary2, 44, false);
				}
			}
		}
		else
		{
			// The offline sync entry mirrors the online fields in order: four zero special balls,
			// then the level, so level 7 records {0,0,0,0,7}.
			int[] seq = new int[5]
			{
				0,
				0,
				0,
				0,
				GAME_DEFINE.SELECT_LEVEL
			};
			GameObject.Find("SyncManager").GetComponent<c_synchronize>().AddSync(0, seq);
			c_scenemanager.instance.MoveToScene("GamePlay", 3);
		}
	}

	/// <summary>
	/// Asks the server for map data, sending the map version saved locally, and waits until
	/// bParsingEnd turns true. Awake starts this alongside StartLobbySequence, and neither one
	/// waits for the other.
	/// </summary>
	private IEnumerator waitDownloadMapData()
	{
		// The flag is cleared before the request so that a value left over from an earlier parse
		// cannot end the wait at once.
		GlobalVariable.c_gv.bParsingEnd = false;
		// Sent as is when no map XML has been saved locally.
		string mapVersion = "100";
		string mapXML = c_xml.LocalSaveObj.GetMapXMLString();
		if (!string.IsNullOrEmpty(mapXML))
		{
			XmlDocument xmlDoc = new XmlDocument();
			// With the resolver set to null, LoadXml does not fetch any external DTDs or entities
			// that the stored XML refers to.
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(mapXML);
			XmlNodeList mapList = xmlDoc.GetElementsByTagName("MAPINFO");
			if (mapList != null)
			{
				// The version comes from the map_version attribute of the first MAPINFO element.
				mapVersion = mapList.Item(0).Attributes["map_version"].Value;
			}
		}
		Dictionary<string, string> obj = new Dictionary<string, string>();
		obj.Add("map_version", mapVersion);
		obj.Add("device", "android");
		obj.Add("userversion", 162.ToString());
		c_network.setPost(c_url.GET_MAP_ALL, obj, 54, false);
		// Polls once per frame. The flag is set outside this class, and if it never turns true the
		// coroutine keeps waiting for as long as this object lives.
		while (!GlobalVariable.c_gv.bParsingEnd)
		{
			yield return null;
		}
		// Reset after the wait so that the next request starts from false.
		GlobalVariable.c_gv.bParsingEnd = false;
	}

	/// <summary>
	/// Scene entry. It does one-time UI setup, clears popup state left by the previous scene, and
	/// then takes one of three paths: the level-2 tutorial, a direct jump into level 1, or the
	/// normal lobby sequence.
	/// </summary>
	private void Awake()
	{
		if (GlobalVariable.c_gv.bLogin && c_xml.inviteObj == null)
		{
			c_facebook.CallInvitavleFriend();
		}
		Loading.instance.HideLoadingImage();
		// When CM_main holds a small icon texture, it is wrapped in a tk2dSprite and placed on the
		// Xmotion button image.
		if (GameObject.Find("CallBannerInfo").GetComponent<CM_main>().CM_SmallIcon != null)
		{
			Texture2D texture = GameObject.Find("CallBannerInfo").GetComponent<CM_main>().CM_SmallIcon;
			texture.anisoLevel = 0;
			texture.wrapMode = TextureWrapMode.Clamp;
			tk2dSpriteCollectionSize collectionSizeforTk2dCamera = tk2dSpriteCollectionSize.ForTk2dCamera();
			Rect rect = new Rect(0f, 0f, texture.width, texture.height);
			// The anchor is the centre of the whole texture: a 128x128 icon spans a rect of 0..128
			// and gets the anchor (64, 64).
			Vector2 anchor = new Vector2(rect.width / 2f, rect.height / 2f);
			GameObject gameObject = tk2dSprite.CreateFromTexture(texture, collectionSizeforTk2dCamera, rect, anchor);
			// The sprite collection's transform is also reparented under the button image, so it
			// stays in the same hierarchy branch as the sprite.
			gameObject.GetComponent<tk2dSprite>().Collection.transform.parent = _BtnXmotion_Img.transform;
			gameObject.transform.parent = _BtnXmotion_Img.transform;
			gameObject.transform.localPosition = _BtnXmotion_Img.transform.localPosition;
			gameObject.transform.localScale = new Vector3(0.92f, 0.92f, 0.92f);
			gameObject.layer = LayerMask.NameToLayer("UI");
		}
		if (GlobalVariable.c_gv.myInfo.dailyspin == 1)
		{
			_BTNDAILY.SetActive(true);
		}
		else
		{
			_BTNDAILY.SetActive(true);
		}
		// An offline login always hides the daily spin button, whatever dailyspin holds.
		if (GlobalVariable.c_gv.isOfflineLogin)
		{
			_BTNDAILY.SetActive(false);
		}
		// When bLogin is set, both the login and reward buttons are hidden. A guest sees the login
		// button, and sees the reward button only when isFBLogin is false.
		if (GlobalVariable.c_gv.bLogin)
		{
			_FBLogin.SetActive(false);
			_FBReward.SetActive(false);
		}
		else
		{
			_FBLogin.SetActive(true);
			if (GlobalVariable.c_gv.isFBLogin)
			{
				_FBReward.SetActive(false);
			}
			else
			{
				_FBReward.SetActive(true);
			}
		}
		// The popup list is static. It is either created here or emptied, with POPUP_STATE reset
		// to 0, so nothing queued or open in the last scene is shown in this one.
		if (POPUP_DEFINE.POPUP_MANAGER == null)
		{
			POPUP_DEFINE.POPUP_MANAGER = new List<int>();
		}
		else
		{
			POPUP_DEFINE.POPUP_MANAGER.Clear();
			POPUP_DEFINE.POPUP_STATE = 0;
		}
		// A pending clear grants one heart. The flag is reset first, so it is granted once per
		// clear.
		if (GlobalVariable.c_gv.isClear)
		{
			GlobalVariable.c_gv.isClear = false;
			_HeartManager.AddHeart_1();
		}
		GlobalVariable.c_gv.bShowPopup = false;
		if (GlobalVariable.c_gv.bBg_on)
		{
			AudioController.Play(SoundCommon.LOBBYBGM);
		}
		// isLobbyDelay stays true until the normal path below sets it to false just before the
		// sequence starts. StartLobbySequence sets it to true again after its delay.
		GlobalVariable.c_gv.isLobbyDelay = true;
		ForceStart_B();
		// At level 2 the lobby tutorial, turned on by ForceStart_B just above, takes over: no
		// popups are queued and the sequence counts as finished.
		if (GlobalVariable.c_gv.myInfo.game_level == 2)
		{
			IsLobbySequenceFinished = true;
			return;
		}
		// On the first lobby entry at level 1 the player goes straight into level 1. bFirst1Level
		// makes this happen once, and no lobby popups are queued.
		if (GlobalVariable.c_gv.myInfo.game_level == 1 && !GlobalVariable.c_gv.bFirst1Level)
		{
			c_facebook.AppEvent_Launch("05. Loading Resources Finished", 0, 0);
			GlobalVariable.c_gv.bFirst1Level = true;
			// Stops any coroutine already started on this component before it leaves for the game
			// scene.
			StopAllCoroutines();
			// The loading overlay is chosen by APP_COUNTY: "Kr" uses _Loading_k, any other value
			// uses _Loading.
			if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
			{
				Loading.instance._Loading_k.SetActive(true);
			}
			else
			{
				Loading.instance._Loading.SetActive(true);
			}
			// An offline sign-in has the level list only in the local map file.
			if (GlobalVariable.c_gv.isOfflineLogin && c_xml.gameInfoObj == null)
			{
				c_xml.LoadLocalMapAll();
			}
			// goGame uses a heart and, for an offline login, loads the GamePlay scene directly;
			// online it only sends the play request.
			goGame(1);
			return;
		}
		// The map download runs only on the first lobby visit of a session. isFirstLobby is
		// cleared later inside StartLobbySequence.
		if (GlobalVariable.c_gv.isFirstLobby)
		{
			StartCoroutine(waitDownloadMapData());
		}
		GlobalVariable.c_gv.isLobbyDelay = false;
		StartCoroutine(StartLobbySequence());
	}

	/// <summary>
	/// Waits, then decides which popups to queue for this visit. Because Update shows the last id
	/// first, the ids queued near the end (notice, bonus coin, welcome back) appear before those
	/// queued near the start (bingo info, holiday sale).
	/// </summary>
	private IEnumerator StartLobbySequence()
	{
		// After IsOneTryCleared the wait is 4 seconds with the transparent background shown;
		// otherwise it is 0.7 seconds.
		if (GlobalVariable.c_gv.IsOneTryCleared)
		{
			TransparentBackground.SetActive(true);
			yield return new WaitForSeconds(4f);
			TransparentBackground.SetActive(false);
		}
		else
		{
			yield return new WaitForSeconds(0.7f);
		}
		GlobalVariable.c_gv.isLobbyDelay = true;
		// The retention event is sent once per session, online only, using the wdate value from
		// userInfo converted to a DateTime.
		if (!GlobalVariable.c_gv.isOfflineLogin && GlobalVariable.c_gv.isFirstLobby)
		{
			AppsFlyerManager.instance.SendAppsFlyerEventRetention(Convert.ToDateTime(c_xml.userInfo["wdate"]));
		}
		// The bingo info popup needs level 11 or higher, no current bingo mission (id 0), and no
		// return from a just-played level. IsBingoGameInfoPopUpOpened keeps it to one showing.
		if (!MetaGameManager.instance.IsBingoGameInfoPopUpOpened && MetaGameManager.instance.BingoMissionID == 0 && GlobalVariable.c_gv.myInfo.game_level >= 11 && !GAME_DEFINE.isNextLevel)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_META_BINGO_GAME_INFO);
			MetaGameManager.instance.IsBingoGameInfoPopUpOpened = true;
		}
		// Among other checks, HolidaySaleEventMinVersion must equal 162, the same number this
		// class sends as userversion.
		if (!GlobalVariable.c_gv.IsHolidaySaleEventPopUpOpened && GlobalVariable.c_gv.IsHolidaySaleEventEnabled && !GlobalVariable.c_gv.IsHolidaySaleProductPurchased && !GAME_DEFINE.isNextLevel && GlobalVariable.c_gv.HolidaySaleEventMinVersion == 162)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_HOLIDAY_SALE_EVENT);
			GlobalVariable.c_gv.IsHolidaySaleEventPopUpOpened = true;
		}
		// The starter pack offer is consumed by setting starterPack to 0, so it is queued only
		// once.
		if (GlobalVariable.c_gv.starterPack == 1 && !GlobalVariable.c_gv.isOfflineLogin)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_STARTERPACK);
			GlobalVariable.c_gv.starterPack = 0;
		}
		// The sale popup needs level 20 or higher; isShowSalePopUp then stops it from being queued
		// again.
		if (GlobalVariable.c_gv.myInfo.game_level >= 20 && !GlobalVariable.c_gv.isShowSalePopUp && GlobalVariable.c_gv.isSaleEvent)
		{
			GlobalVariable.c_gv.isShowSalePopUp = true;
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_SALEEVENT);
		}
		if (GlobalVariable.c_gv.myInfo.game_level <= GAME_DEFINE.MaxLevel)
		{
			// Zone 2: at level 11, if the first treasure box entry is still "false", the new-stage
			// popup is shown at once, without going through the queue. Otherwise, on return from a
			// level, the next level's info popup may be queued.
			if (GlobalVariable.c_gv.levelZone == 2)
			{
				if (GlobalVariable.c_gv.myInfo.game_level == 11 && c_xml.tBoxInfoObj[0]["opened"] == "false")
				{
					_WS_OpenNewStageUnlock.setUserPhoto(GlobalVariable.c_gv.levelZone);
					_WS_OpenNewStageUnlock.ShowPopup();
				}
				else if (GAME_DEFINE.isNextLevel)
				{
					GAME_DEFINE.isNextLevel = false;
					// The next level is offered only when the level just played is the one right
					// before current progress, and only below MaxLevel. For example, playing 9
					// with game_level 10 moves SELECT_LEVEL to 10 and queues its info. Replaying
					// level 5 at game_level 10 offers nothing.
					if (GAME_DEFINE.SELECT_LEVEL < GAME_DEFINE.MaxLevel && GAME_DEFINE.SELECT_LEVEL == GlobalVariable.c_gv.myInfo.game_level - 1)
					{
						GAME_DEFINE.SELECT_LEVEL++;
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
					}
				}
			}
			else if (GlobalVariable.c_gv.levelZone == 3)
			{
				// Zone 3 works like zone 2, but the gate is level 26 and the box entry is
				// tBoxInfoObj[1].
				if (GlobalVariable.c_gv.myInfo.game_level == 26 && c_xml.tBoxInfoObj[1]["opened"] == "false")
				{
					_WS_OpenNewStageUnlock.setUserPhoto(GlobalVariable.c_gv.levelZone);
					_WS_OpenNewStageUnlock.ShowPopup();
				}
				else if (GAME_DEFINE.isNextLevel)
				{
					GAME_DEFINE.isNextLevel = false;
					if (GAME_DEFINE.SELECT_LEVEL < GAME_DEFINE.MaxLevel && GAME_DEFINE.SELECT_LEVEL == GlobalVariable.c_gv.myInfo.game_level - 1)
					{
						GAME_DEFINE.SELECT_LEVEL++;
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
					}
				}
			}
			else if (GlobalVariable.c_gv.levelZone == 1 && GlobalVariable.c_gv.myInfo.game_level <= 10 && GAME_DEFINE.isNextLevel)
			{
				GAME_DEFINE.isNextLevel = false;
				if (GAME_DEFINE.SELECT_LEVEL < GAME_DEFINE.MaxLevel && GAME_DEFINE.SELECT_LEVEL == GlobalVariable.c_gv.myInfo.game_level - 1)
				{
					GAME_DEFINE.SELECT_LEVEL++;
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
				}
			}
			// Zones 3 and up past level 26. In zone 3, when isNextLevel was set, the branch above
			// has already cleared it, so the next-level step here does not run a second time.
			if (GlobalVariable.c_gv.levelZone >= 3 && GlobalVariable.c_gv.myInfo.game_level > 26 && GlobalVariable.c_gv.myInfo.game_level < GAME_DEFINE.MaxLevel)
			{
				// The gate level is (levelZone - 2) * 15 + 11: zone 4 gives 41 and checks
				// tBoxInfoObj[2], zone 5 gives 56 and checks tBoxInfoObj[3].
				if (GlobalVariable.c_gv.myInfo.game_level == (GlobalVariable.c_gv.levelZone - 2) * 15 + 11 && c_xml.tBoxInfoObj[GlobalVariable.c_gv.levelZone - 2]["opened"] == "false")
				{
					// Fewer than 3 key senders for that zone queues the unlock popup (keys still
					// needed); 3 or more queues the open-new-stage popup.
					if (c_xml.keySenderInfoObj[GlobalVariable.c_gv.levelZone - 2].Count < 3)
					{
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_UNLOCK);
					}
					else
					{
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_OPENNEWSTAGE);
					}
				}
				else if (GAME_DEFINE.isNextLevel)
				{
					GAME_DEFINE.isNextLevel = false;
					if (GAME_DEFINE.SELECT_LEVEL < GAME_DEFINE.MaxLevel && GAME_DEFINE.SELECT_LEVEL == GlobalVariable.c_gv.myInfo.game_level - 1)
					{
						GAME_DEFINE.SELECT_LEVEL++;
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_LEVELINFO);
					}
				}
			}
			if (GlobalVariable.c_gv.myInfo.game_level > GAME_DEFINE.MaxLevel)
			{
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_STAGECONTINUE);
			}
		}
		// The logged-in and guest paths match except that only the logged-in one checks the sorry
		// popup and the message-center popup.
		if (GlobalVariable.c_gv.bLogin)
		{
			// The first lobby visit clears isFirstLobby, so on later visits in the session the
			// else branch runs instead.
			if (GlobalVariable.c_gv.isFirstLobby)
			{
				GlobalVariable.c_gv.isFirstLobby = false;
				c_facebook.AppEvent_Launch("05. Loading Resources Finished", 0, 0);
				if (GlobalVariable.c_gv.myInfo.game_level >= GAME_DEFINE.MaxLevel && GAME_DEFINE.SELECT_LEVEL >= GAME_DEFINE.MaxLevel)
				{
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_STAGECONTINUE);
				}
				checkSorryPopup();
				// A cohort popup is queued whenever isCohort is set; this code clears
				// isCohortPopup, not isCohort.
				if (GlobalVariable.c_gv.isCohort)
				{
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COHORT);
					GlobalVariable.c_gv.isCohortPopup = false;
				}
			}
			else
			{
				// The review prompt fires at levels ending in 8 from 28 on (28, 38, 48, …). It
				// also needs the stored review value to be 0 and both isReviewPopup and
				// isGameClear, and it clears those two flags so the prompt is offered once.
				if (GlobalVariable.c_gv.myInfo.game_level >= 28 && GlobalVariable.c_gv.myInfo.game_level % 10 == 8 && c_data.getReviewPoup() == 0 && GlobalVariable.c_gv.isReviewPopup && GlobalVariable.c_gv.isGameClear)
				{
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_REVIEW);
					GlobalVariable.c_gv.isGameClear = false;
					GlobalVariable.c_gv.isReviewPopup = false;
				}
				// The stage-continue popup is queued when both progress and the selected level
				// have reached MaxLevel.
				if (GlobalVariable.c_gv.myInfo.game_level >= GAME_DEFINE.MaxLevel && GAME_DEFINE.SELECT_LEVEL >= GAME_DEFINE.MaxLevel)
				{
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_STAGECONTINUE);
				}
			}
			// The message center opens once per isInvitePopup lifetime, after level 15.
			if (GlobalVariable.c_gv.myInfo.game_level > 15 && !GlobalVariable.c_gv.isInvitePopup)
			{
				GlobalVariable.c_gv.isInvitePopup = true;
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_MESSAGECENTER);
			}
			// isDailyPopup is set even for an offline login, where nothing is queued, so that
			// session loses its daily spin prompt.
			if (GlobalVariable.c_gv.myInfo.dailyspin == 1 && GlobalVariable.c_gv.myInfo.game_level > 11 && !GlobalVariable.c_gv.isDailyPopup)
			{
				GlobalVariable.c_gv.isDailyPopup = true;
				if (!GlobalVariable.c_gv.isOfflineLogin)
				{
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_DAILYSPIN);
				}
			}
		}
		else
		{
			// Guest first visit: only the launch event and the cohort popup; the stage-continue
			// and sorry checks of the logged-in path are not made.
			if (GlobalVariable.c_gv.isFirstLobby)
			{
				c_facebook.AppEvent_Launch("05. Loading Resources Finished", 0, 0);
				GlobalVariable.c_gv.isFirstLobby = false;
				if (GlobalVariable.c_gv.isCohort)
				{
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COHORT);
					GlobalVariable.c_gv.isCohortPopup = false;
				}
			}
			else
			{
				if (GlobalVariable.c_gv.myInfo.game_level >= 28 && GlobalVariable.c_gv.myInfo.game_level % 10 == 8 && c_data.getReviewPoup() == 0 && GlobalVariable.c_gv.isReviewPopup && GlobalVariable.c_gv.isGameClear)
				{
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_REVIEW);
					GlobalVariable.c_gv.isGameClear = false;
					GlobalVariable.c_gv.isReviewPopup = false;
				}
				if (GlobalVariable.c_gv.myInfo.game_level >= GAME_DEFINE.MaxLevel && GAME_DEFINE.SELECT_LEVEL >= GAME_DEFINE.MaxLevel)
				{
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_STAGECONTINUE);
				}
			}
			if (GlobalVariable.c_gv.myInfo.dailyspin == 1 && GlobalVariable.c_gv.myInfo.game_level > 11 && !GlobalVariable.c_gv.isDailyPopup)
			{
				GlobalVariable.c_gv.isDailyPopup = true;
				if (!GlobalVariable.c_gv.isOfflineLogin)
				{
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_DAILYSPIN);
				}
			}
		}
		if (GlobalVariable.c_gv.IsWelcomeBackRewardable && !GlobalVariable.c_gv.isOfflineLogin)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_WELCOMEBACK);
		}
		// IsAdRewardAvailable returns -1 when no reward is available. The bonus coin popup is
		// tried first, and the pretty-please popup only when there is no bonus coin reward, so at
		// most one of the two is queued.
		int AdRewardID = AdRewardManager.instance.IsAdRewardAvailable(6, -1);
		if (AdRewardID != -1)
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_BONUSCOIN);
		}
		else
		{
			AdRewardID = AdRewardManager.instance.IsAdRewardAvailable(8, -1);
			if (AdRewardID != -1)
			{
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_PRETTYPLEASE);
			}
		}
		if (!GlobalVariable.c_gv.isFirstLobby)
		{
			// The boost item unlock popup belongs to levels 5, 8 and 13, and each needs its
			// tutorial value to be 0. Logged-in users and guests are tracked through separate
			// getters.
			if (GlobalVariable.c_gv.bLogin)
			{
				if ((GlobalVariable.c_gv.myInfo.game_level == 5 && c_data.getTuto5() == 0) || (GlobalVariable.c_gv.myInfo.game_level == 8 && c_data.getTuto8() == 0) || (GlobalVariable.c_gv.myInfo.game_level == 13 && c_data.getTuto13() == 0))
				{
					POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_BOOSTITEMUNLOCK);
				}
			}
			else if ((GlobalVariable.c_gv.myInfo.game_level == 5 && c_data.getTuto5_guest() == 0) || (GlobalVariable.c_gv.myInfo.game_level == 8 && c_data.getTuto8_guest() == 0) || (GlobalVariable.c_gv.myInfo.game_level == 13 && c_data.getTuto13_guest() == 0))
			{
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_BOOSTITEMUNLOCK);
			}
		}
		// The notice popup needs a non-empty notice list, must not be open already, and must not
		// have been dismissed for today.
		if (c_xml.NoticeObj != null && c_xml.NoticeObj.Count > 0 && !NoticeManager.instance.IsNoticePopupOpened && !NoticeManager.instance.IsDontShowNoticeTodayChecked())
		{
			POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_NOTICE);
		}
		IsLobbySequenceFinished = true;
	}

	/// <summary>
	/// Each frame it shows at most one queued popup and then handles Escape. A popup is taken only
	/// while POPUP_STATE is 0.
	/// </summary>
	private void Update()
	{
		// The list is used as a stack: the last entry is removed before its popup is shown. An id
		// with no branch below is left in place, and while it stays last nothing beneath it is
		// shown.
		if (POPUP_DEFINE.POPUP_STATE == 0 && POPUP_DEFINE.POPUP_MANAGER.Count > 0)
		{
			if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_JEWLESHOP)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_JewelShopPopUp.ShowPopUp();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_HEARTSHOP)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_HeartShopPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_COINSHOP)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_CoinShopPopUp.ShowPopUp();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_MESSAGECENTER)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_MessageCenterPopUp.ShowPopUp();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_LEVELINFO)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				// The level info popup reads GAME_DEFINE.SELECT_LEVEL when it is taken from the
				// list, not when it was queued.
				_WS_GameStartPopUp.ShowPopup(GAME_DEFINE.SELECT_LEVEL);
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_INVITEFRIEND)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				// Invite friends, ask for lives, ask for moves and ask for flags all share
				// _WS_InviteFriendPopUp, told apart by the popup id passed in.
				_WS_InviteFriendPopUp.ShowPopup(POPUP_DEFINE.POPUP_INVITEFRIEND);
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_MORELIFE)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_MoreLifePopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_ASKFORLIVES)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_InviteFriendPopUp.ShowPopup(POPUP_DEFINE.POPUP_ASKFORLIVES);
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_ASKFORMOVES)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_InviteFriendPopUp.ShowPopup(POPUP_DEFINE.POPUP_ASKFORMOVES);
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_STAGECONTINUE)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_StageContinuePopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_UNLOCK)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				// The unlock popup gets levelZone - 1, one less than the zone number used by the
				// new-stage popups.
				_WS_UnlockPopUp.ShowPopup(GlobalVariable.c_gv.levelZone - 1);
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_NEWSTAGEUNLOCK)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_NewStageUnlock.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_ASKFORFLAGS)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_InviteFriendPopUp.ShowPopup(POPUP_DEFINE.POPUP_ASKFORFLAGS);
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_OPENNEWSTAGE)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_OpenNewStageUnlock.setUserPhoto(GlobalVariable.c_gv.levelZone);
				_WS_OpenNewStageUnlock.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_BOOSTITEMUNLOCK)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_BoostItemUnlockPopUp.ShowPopUp();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_DAILYSPIN)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_DailySpinPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_REVIEW)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_ReviewPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_NOINTERNET)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_NoInternetPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_SORRY)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_SorryPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_XMOTION)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_XmotionPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_STARTERPACK)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_StarterPackPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_SALEEVENT)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_SaleEventPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_COHORT)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_CohortPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_HELPSHIFT)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_HelpShifhtPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_VUNGLEHEART)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_VungleHeartPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_NOTICE)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_NoticePopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_WELCOMEBACK)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_WelcomeBackPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_BONUSCOIN)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_BonusCoinPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_PRETTYPLEASE)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_PrettyPleasePopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_HOLIDAY_SALE_EVENT)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_HolidaySaleEventPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_THANKSGIVING_EVENT)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_ThanksgivingEventPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_THANKSGIVING_REWARD)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_ThanksgivingRewardPopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_THANKSGIVING_SALE)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_ThanksgivingSalePopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_BLACKFRIDAY_SALE)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_BlackFridaySalePopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_CYBERMONDAY_SALE)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_CyberMondaySalePopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_META_BINGO_GAME)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_MetaBingoGamePopUp.ShowPopup();
			}
			else if (POPUP_DEFINE.POPUP_MANAGER[POPUP_DEFINE.POPUP_MANAGER.Count - 1] == POPUP_DEFINE.POPUP_META_BINGO_GAME_INFO)
			{
				POPUP_DEFINE.POPUP_MANAGER.RemoveAt(POPUP_DEFINE.POPUP_MANAGER.Count - 1);
				_WS_MetaBingoGameInfoPopUpInLobby.ShowPopup();
			}
		}
		// The rest of Update runs only on the frame Escape is pressed.
		if (!Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		// Escape does nothing while the tutorial skip button is visible, a connection-lost popup
		// is up, or a request is in progress.
		if (_TutorialSkipButton.activeSelf || GlobalVariable.c_gv.isConnetLostPopup || GlobalVariable.c_gv.isNetworking)
		{
			return;
		}
		// With no popup open, none queued and bShowPopup false, Escape leaves the lobby for
		// MainScene with bMoveToMain set.
		if (POPUP_DEFINE.POPUP_STATE == 0 && POPUP_DEFINE.POPUP_MANAGER.Count == 0 && !GlobalVariable.c_gv.bShowPopup)
		{
			GlobalVariable.c_gv.bMoveToMain = true;
			c_scenemanager.instance.MoveToScene("MainScene", 1);
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_JEWLESHOP)
		{
			_WS_JewelShopPopUp.ClosePopUp();
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_HEARTSHOP)
		{
			_WS_HeartShopPopUp.Close();
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_COINSHOP)
		{
			_WS_CoinShopPopUp.ClosePopUp();
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_MESSAGECENTER)
		{
			_WS_MessageCenterPopUp.ClosePopUp();
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_LEVELINFO)
		{
			_WS_GameStartPopUp.CloseButton();
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_INVITEFRIEND)
		{
			_WS_InviteFriendPopUp.Close();
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_MORELIFE)
		{
			_WS_MoreLifePopUp.Close();
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_ASKFORLIVES)
		{
			_WS_InviteFriendPopUp.Close();
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_ASKFORMOVES)
		{
			_WS_InviteFriendPopUp.Close();
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_STAGECONTINUE)
		{
			_WS_StageContinuePopUp.Close();
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_UNLOCK)
		{
			_WS_UnlockPopUp.Close();
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_NEWSTAGEUNLOCK)
		{
			_WS_NewStageUnlock.Close();
		}
		else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_ASKFORFLAGS)
		{
			_WS_InviteFriendPopUp.Close();
		}
		else
		{
			// The open-new-stage popup cannot be dismissed with Escape.
			if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_OPENNEWSTAGE)
			{
				return;
			}
			if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_BOOSTITEMUNLOCK)
			{
				_WS_BoostItemUnlockPopUp.ClosePopUp();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_DAILYSPIN)
			{
				_WS_DailySpinPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_REVIEW)
			{
				_WS_ReviewPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_BADGEBOOK)
			{
				// For the badge book, Escape calls CloseTabContents rather than a plain close.
				_WS_BadgeBookPopUp.CloseTabContents();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_NOINTERNET)
			{
				_WS_NoInternetPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_SORRY)
			{
				_WS_SorryPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_XMOTION)
			{
				_WS_XmotionPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_STARTERPACK)
			{
				_WS_StarterPackPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_SALEEVENT)
			{
				_WS_SaleEventPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_COHORT)
			{
				_WS_CohortPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_HELPSHIFT)
			{
				_WS_HelpShifhtPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_VUNGLEHEART)
			{
				_WS_VungleHeartPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_NOTICE)
			{
				_WS_NoticePopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_WELCOMEBACK)
			{
				_WS_WelcomeBackPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_BONUSCOIN)
			{
				_WS_BonusCoinPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_PRETTYPLEASE)
			{
				_WS_PrettyPleasePopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_HOLIDAY_SALE_EVENT)
			{
				_WS_HolidaySaleEventPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_THANKSGIVING_EVENT)
			{
				_WS_ThanksgivingEventPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_THANKSGIVING_REWARD)
			{
				_WS_ThanksgivingRewardPopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_THANKSGIVING_SALE)
			{
				_WS_ThanksgivingSalePopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_BLACKFRIDAY_SALE)
			{
				_WS_BlackFridaySalePopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_CYBERMONDAY_SALE)
			{
				_WS_CyberMondaySalePopUp.Close();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_META_BINGO_GAME)
			{
				_WS_MetaBingoGamePopUp.ClosePopUps();
			}
			else if (POPUP_DEFINE.POPUP_STATE == POPUP_DEFINE.POPUP_META_BINGO_GAME_INFO)
			{
				_WS_MetaBingoGameInfoPopUpInLobby.Close();
			}
		}
	}

	/// <summary>
	/// Turns on the lobby tutorial and its skip button at level 2 unless the game start popup has
	/// been marked as skipped.
	/// </summary>
	private void ForceStart_B()
	{
		if (GlobalVariable.c_gv.myInfo.game_level == 2 && !_WS_GameStartPopUp.isSkip)
		{
			LobbyTuto0.SetActive(true);
			_TutorialSkipButton.SetActive(true);
		}
	}

	/// <summary>
	/// The activeSelf values of the three level tutorials are read before anything is hidden,
	/// because after SetActive(false) they would all read false and no booster event would be sent.
	/// </summary>
	public void skipTutorial()
	{
		bool wasLevel5Tuto = _WS_GameStartPopUp.Level5Tuto.activeSelf;
		bool wasLevel8Tuto = _WS_GameStartPopUp.Level8Tuto.activeSelf;
		bool wasLevel13Tuto = _WS_GameStartPopUp.Level13Tuto.activeSelf;
		_TutorialSkipButton.SetActive(false);
		LobbyTuto0.SetActive(false);
		// isSkip stops ForceStart_B from showing the lobby tutorial again on later lobby entries
		// while this popup object exists.
		_WS_GameStartPopUp.isSkip = true;
		_WS_GameStartPopUp.StartTuto.SetActive(false);
		_WS_GameStartPopUp.Level5Tuto.SetActive(false);
		_WS_GameStartPopUp.Level8Tuto.SetActive(false);
		_WS_GameStartPopUp.Level13Tuto.SetActive(false);
		// At level 2, skipping sends both lobby tutorial events, so skipping counts the same as
		// finishing the two lobby steps.
		if (GlobalVariable.c_gv.myInfo.game_level == 2)
		{
			c_facebook.AppEvent_Launch("20. Tutorial : Lobby 1 Finished", 1, 0);
			c_facebook.AppEvent_Launch("20. Tutorial : Lobby 2 Finished", 1, 0);
		}
		if (wasLevel5Tuto)
		{
			c_facebook.AppEvent_Launch("25. Tutorial : Booster 1 Finished", 1, 0);
		}
		if (wasLevel8Tuto)
		{
			c_facebook.AppEvent_Launch("29. Tutorial : Booster 2 Finished", 1, 0);
		}
		if (wasLevel13Tuto)
		{
			c_facebook.AppEvent_Launch("39. Tutorial : Booster 3 Finished", 1, 0);
		}
	}
}
