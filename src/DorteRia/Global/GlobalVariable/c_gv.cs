/*
 * Keeps the game's shared run-time state as public static fields: player details, currencies,
 * connection and login flags, popup and event switches, friend and item data, and timestamps. Any
 * code can read or assign any field directly. The class has no methods, so it offers no locking,
 * validation or reset of its own. Values start at the initialisers shown, or at the language
 * default where none is given, and live as long as the type does. Reference fields left at null
 * stay null until something assigns them, so readers must check before use.
 */
using UnityEngine;

using System.Collections.Generic;
using DorteRia.Data.Model; 

namespace DorteRia.Global.GlobalVariable
{
    public class c_gv
    {
        /// <summary>
        /// Null until assigned, so code reading its members must check it first.
        /// </summary>
        public static DorteRia.Data.Model.c_user myInfo = null;

        public static int iGameState = 0;

        public static int iNumOfRankinList = 0;
        public static int iNumOfMail = 0;


        public static bool bLogin = false;


        public static bool bTouch = false;

        public static int iJewelCnt = 0;
        public static int iLifeCnt = 0;
        public static int iCoinCnt = 0;

        public static bool bShowPopup = false;
        public static int iSelect_levelzone = 0;

        /// <summary>
        /// A separate field from bShowPopup above; the two names differ only in letter case, so
        /// each must be written and read by its exact spelling.
        /// </summary>
        public static bool bShowpopup = false;
        public static int iPopup_idx = 0;

        public static bool bConnectionload = false;

        public static int iPost_type = 0;

        /// <summary>
        /// Like lMission_Result and lMcSequence further down, this list starts as null rather than
        /// empty, so it must be created before anything is added or counted.
        /// </summary>
        public static List<int> lPopupSequence = null;

        public static int iShopType = 0;

        /// <summary>
        /// Starts empty, while session_key further down starts as null; the two are separate fields
        /// with different defaults, so a check for one kind of blank value does not cover the
        /// other.
        /// </summary>
        public static string sSession_key = string.Empty;

        public static bool bLoading = false;

        public static int iRewardCnt = 0;

        public static bool bGuestShow = true;

        public static int iSlotNum = 0;


        public static int levelZone = 0;

        public static bool isWaitKeyOpen = false;

        public static bool isConnetLostPopup = false;

        public static bool isIPhoneX = false;

		public static bool bCollect = false;

        public static int _moveCount = 0;

        public static bool bParsingEnd = false;

        public static bool bConnect = false;

        public static bool bConnectInit = false;

        public static bool bPurchaseInit = false;

        /// <summary>
        /// Starts true and is overwritten with the reachability result when c_chk_net wakes; until
        /// then readers see this default.
        /// </summary>
        public static bool bNetConn = true;

        public static string NETWORK_KEY_OR = null;

        public static string NETWORK_KEY = null;

        public static string session_key = null;

        /// <summary>
        /// Held as a string starting at "0", not as a number, so any arithmetic on it needs parsing
        /// first.
        /// </summary>
        public static string remainMove = "0";

        public static bool IsReconnectRequired = false;

        // 별점 보여주자
        public static string rewardStarPoint = null;

        public static string rewardCoin = null;

        //일일 미션 
        public static List<bool> lMission_Result = null;

        public static bool isClear = false;

        public static List<int> lMcSequence = null;

        public static string sMyUID = string.Empty;
        public static string sMyName = string.Empty;
        public static string sMyImg = string.Empty;

        public static bool bmcSeq = false;

        ///////////////////////////////////////
        //// 친구들에게 선물, 요청 처리
        /////////////////////////////////////
        //유저선물 정보 정리
        public static bool bSendLifeFlag = false;
        public static bool bSendKeyFlag = false;
        public static bool bRequestLifeFlag = false;
        public static bool bRequestKeyFlag = false;
        public static bool bInviteFlag = false;
        public static bool bSendMovesFlag = false;


        public static bool bRequestFlag = false;



        /// <summary>
        /// These bNetwork flags mirror the names of the flags above but are separate fields, so
        /// setting one group leaves the other unchanged.
        /// </summary>
        public static bool bNetworkSendLifeFlag = false;
        public static bool bNetworkSendKeyFlag = false;
        public static bool bNetworkRequestLifeFlag = false;
        public static bool bNetworkRequestKeyFlag = false;
        public static bool bNetworkInviteFlag = false;


        public static string sFbRequestString = string.Empty;

        //센드키
        public static string sSendKeySerialString = string.Empty;

        //////////////////////////////////
        ////////맵 데이터
        
        public static string sMapData = null;

        /////별 데이터
        public static List<int> lMstar = null;

        ////////////처음 플레이 관련 정보
        public static bool bShowIngamepopup = false;


        ////////////친구 관련 정보
        public static DorteRia.Data.Model.c_user[] friendsModel = null;
        /// <summary>
        /// Null until assigned; nothing here ties the lengths of friendsModel, fArrFriendsTime and
        /// bArrFriendsSend together, so indexing one by another's count depends on how they were
        /// filled.
        /// </summary>
        public static float[] fArrFriendsTime = null;
        public static bool[] bArrFriendsSend = null;
        public static int iInviteFriends = 0;


        ////////////아이템 관련 정보
        public static DorteRia.Data.Model.c_item[] itemModel = null;
        /// <summary>
        /// Allocated at type initialisation with four slots, all false; valid indexes are 0 to 3,
        /// and any other index throws IndexOutOfRangeException.
        /// </summary>
        public static bool[] bArrStart_item = new bool[4];

        //////////////////
        ///////////////////////
        public static bool isRequset = false;
        public static bool bFirst_play = true;

        public static string[] requestString = null;

        public static string sCid = string.Empty;

        public static string sUnique_id = string.Empty;
        public static bool IsFirstInstall = false;

        public static bool isFBLogin = false;
        public static string sGuest_uid = string.Empty;
        public static string version_check = string.Empty;

        public static string force_update = string.Empty;

        public static bool firstAppLaunch = false;

        public static bool isJoinedOnline = false;

        public static bool bBg_on = true;
        public static bool bEff_on = true;
        public static bool bQuality_high = true;
        public static bool bNoti = true;
        public static bool bSnd_load = false;

        public static string syc_str = null;

        public static bool isFirstLobby = true;
        public static bool isOfflineLogin = false;
        public static bool isReviewPopup = true;

        public static bool isSelectedCrossItem = false;
        public static bool isSelectedWildItem = false;
        public static bool isSelected5MoveItem = false;
        public static bool isSelected3MoveItem = false;
        public static bool isMoreForLevelball = false;

        public static int GameRewardCoin = 0;
        public static bool isNetworking = false;

        public static float fMapLocalX = 0f;
        public static float fMapLocalY = 0f;

        public static bool bMoveToMain = false;
        public static bool bFirst1Level = false;
        public static string sendOneRequest = string.Empty;
        public static bool isBuyKey = false;
        public static bool isMessageFirst = true;

        public static int add3MoveForApp = 0;
        public static int KeyCntForApp = 0;

        public static string Daily_Spin_TargetID = string.Empty;
        public static string Daily_Spin_Target_Amount = string.Empty;
        public static string Daily_Spin_Target_Name = string.Empty;

        public static bool ONEDAY_UNLIMITE_HEART = false;

        ///////////////////////////////////////////////////////////
        //////////////////////   미션  코드 번호
        public static int GAME_MISSION = 0;

        public static int isAccessReward = 0;

        ///////// 영어 , 한글
        public static string APP_COUNTY = "En";

        /////////
        public static bool isFirstGoogleLogin = false;

        //스타터 팩
        public static int starterPack = 0;
        public static bool isBuyStarterPack = false;

        public static string AdvertisingID = string.Empty;

        //////////
        //총 플레이 횟수
        public static int totalPlay = 0;
        public static int totalPlayClear = 0;
        public static int totalPlayFail = 0;

        //////////
        /// 보석 사용 경로별 코드
        public static int Jewel_path = 0;
        public static int Jewel_path_coin = 1;
        public static int Jewel_path_life = 2;
        public static int Jewel_path_key = 3;
        public static int Jewel_path_move = 4;
        public static int Jewel_path_dailyspin = 5;
        public static int Jewel_path_ingameitem = 6;
                      
        public static int Jewel_path_candyrefresh = 7;
        public static int Jewel_path_ingamejewel = 8;

        public static string jewelID = string.Empty;

        ////////////

        public static bool isLobbyDelay = false;

        ////////////
        /// 서버에서 뿌려주는 이벤트 정보
        /// 
        // 코호트 
        public static string cohortBonusString = string.Empty;
        public static bool isCohortPopup = false;
        public static float cohortLeftTimeforAppEvent = 0f;// for in app event. it same with cohortLeftTime but this value is local to app event.

        public static bool isEventPopup = false;
        public static bool isCombo = false;
        public static int heartRestOneTime = 0;
        public static int heartRestFullTime = 0;

        public static bool isCohort = false;
        /// <summary>
        /// A float, while the LeftTime fields of the holiday, thanksgiving, black friday and cyber
        /// monday blocks are ints, so a value copied from here into one of those loses its
        /// fraction.
        /// </summary>
        public static float cohortLeftTime = 0f;

        // 세일
        public static bool isSaleEvent = false;
        public static bool isShowSalePopUp = false;
        public static float EventLeftTime = 0f;
        public static string EventSubject = string.Empty;
        public static string EventPercent = string.Empty;

        public static bool isObstacleRun = false;


        //////////
        /// 인게임 5초 패널 공용 관련
        /// 
        public static int LinearFailCount = 0;
        public static int IngameDailySpin = 0;
        public static float IngameDailySpinLeftTime = 0f;
        public static string IngameDailySpinID = string.Empty;

        public static bool isGameClear = false;

        public static bool isDailyPopup = false;
        public static bool isInvitePopup = false;

        //// Welcome Back Reward

        public static bool IsWelcomeBackRewardable = false;
		public static bool IsAdWatched = false; 
		public static bool IsPayingUser = false; 


		//// One Try Reward

		public static bool IsOneTryLevel = false; 
		public static bool IsOneTryCleared = false; 

		/// <summary>
		/// Starts at -1 rather than 0 like its neighbours, so the initial value can be told apart
		/// from a stored 0.
		/// </summary>
		public static int ClearedOneTryLevel = -1; 
		


		//// Holiday Sale Event

		public static bool IsHolidaySaleEventEnabled = false; 
		public static int  HolidaySaleEventLeftTime = 0; 
		public static bool IsHolidaySaleProductPurchased = false; 
		public static bool IsHolidaySaleEventPopUpOpened = false; 
		public static bool IsHolidaySaleEventProductBuying = false;
		public static int HolidaySaleEventMinVersion = 0;


		//// Thanksgiving Event

		public static bool IsThanksgivingEventSaleEnabled = false; 
		public static int  ThanksgivingEventLeftTime = 0; 
		public static bool IsThanksgivingProductPurchased = false; 

		public static bool IsThanksgivingEventRewardEnabled = false; 
		public static int  ThanksgivingRewardToday = 0; 
		/// <summary>
		/// Created empty at type initialisation, unlike the null lists above, so it can be added to
		/// or counted without a null check.
		/// </summary>
		public static List<int>  ThanksgivingRewardedDays = new List<int>(); 

		public static bool IsThanksgivingEventPopUpOpened = false; 
		public static bool IsThanksgivingSalePopUpOpened = false; 
		public static bool IsThanksgivingRewardPopUpOpened = false; 
		public static bool IsThanksgivingProductBuying = false;

		//// BlackFriday Event
		public static bool IsBlackFridayEventEnabled = false; 
		public static bool IsBlackFridayProductSoldOut = false; 
		public static int  BlackFridayEventLeftTime = 0; 
		public static bool IsBlackFridayEventPopUpOpened = false; 
		public static bool IsBlackFridayProductBuying = false;
		public static bool IsBlackFridayProductRefreshed = false;

		
		//// CyberMonday Event
		public static bool IsCyberMondayEventEnabled = false; 
		public static bool IsCyberMondayProductSoldOut = false; 
		public static int  CyberMondayEventLeftTime = 0; 
		public static bool IsCyberMondayEventPopUpOpened = false; 
		public static bool IsCyberMondayProductBuying = false;
		public static bool IsCyberMondayProductRefreshed = false;



		/// <summary>
		/// DateTime fields without an initialiser hold DateTime.MinValue until set, and
		/// tRemainRequesttime holds TimeSpan.Zero. A difference taken against MinValue therefore
		/// spans thousands of years.
		/// </summary>
		public static System.DateTime tCollecttime;

		public static System.DateTime tStartRequesttime;
		public static System.TimeSpan tRemainRequesttime;

		/// <summary>
		/// Set to the device's local time when c_chk_net wakes.
		/// </summary>
		public static System.DateTime tNettime;

		public static System.DateTime time;


		public static System.DateTime HolidaySaleStartTime;
		public static System.DateTime HolidaySaleEndTime;

		public static System.DateTime ThanksgivingStartTime;
		public static System.DateTime ThanksgivingEndTime;

		public static System.DateTime BlackFridayStartTime;
		public static System.DateTime BlackFridayEndTime;

		public static System.DateTime CyberMondayStartTime;
		public static System.DateTime CyberMondayEndTime;

		//// INGAME GameData Control

		public static Dictionary<int, Dictionary<string, int> > dicLocalGameInfo;

		//// Link + POP UP EVENT

		public static string TempURL; 
		/// <summary>
		/// With TempURL, TempType and TempbZip, these hold one set of values at a time, so
		/// assigning a new set overwrites the previous one.
		/// </summary>
		public static Dictionary<string,string> Temppost; 
		public static int  TempType; 
		public static bool TempbZip; 

		//// LINK 

        public static string x_id;
        public static string x_target;


    }
}
