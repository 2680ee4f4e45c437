using UnityEngine;

namespace DorteRia.Define
{
    public class c_url : MonoBehaviour
    {
        /// <summary>
        /// Address of the game's app page, kept apart from the API base address.
        /// </summary>
        public static readonly string APP_URL = "https://apps.facebook.com/watersplash";

        /// <summary>
        /// Every endpoint below is built from this base at type initialisation, so changing it
        /// moves all of them together. The setting GAME_SERVER_URL (ending in "/"), when set, replaces it.
        /// </summary>
        public static readonly string BASE_URL = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "https://api.example/watersplash_mobile_139/";

        /// <summary>
        /// Asset bundle base address, used on its own and never joined with the API base address.
        /// </summary>
        public static readonly string BASE_ASSETBUNDLE_URL = "https://assets-cdn.example/asset/";

        /// <summary>
        /// Nothing else in this class reads this flag; the endpoints below are built from the base
        /// address whatever its value.
        /// </summary>
        public static readonly bool IsRealServer = true;

        //게임 시작
        public static readonly string GAME_PLAY = BASE_URL + "m_xml_game_start.php";
        //게임 종료
        public static readonly string GAME_END = BASE_URL + "m_xml_game_end.php";

        //게임 시작시 정보
        public static readonly string GAME_INFO = c_url.BASE_URL + "m_xml_gameinfo.php";
        //데일리 스핀
        public static readonly string DAILY_SPIN = BASE_URL + "m_xml_receipt_daily_spin.php";
        //보석 교환
        public static readonly string EXCHANGE = BASE_URL + "m_xml_exchange_jewel.php";
        //결제
        public static readonly string BUY_JEWEL = BASE_URL + "m_xml_buy_jewel.php";

        //친구 초대하기
        public static readonly string INVITE = BASE_URL + "m_invite.php";

        //아이템 사용
        public static readonly string USE_ITEM = BASE_URL + "m_xml_use_item.php";
        //비회원 시작
        public static readonly string JOIN_NF = BASE_URL + "m_xml_auth_guest.php";

        //상자 열기
        public static readonly string OPEN_GATE = BASE_URL + "m_xml_open_tbox.php";
        //무료 키 체크
        public static readonly string CHECK_FREEKEY = BASE_URL + "m_xml_check_free_key.php";


        //unlock stage key 처리
        public static readonly string UNLOCK_STAGE_KEY = BASE_URL + "m_xml_unlock_stage_key.php";
        //친구가 보낸 선물 받기
        public static readonly string ACCEPT_GIFT = BASE_URL + "m_xml_accept_gift.php";

        //아이템 send
        public static readonly string ITEM_SEND = BASE_URL + "m_action_item_send.php";
        //key send
        public static readonly string KEY_SEND = BASE_URL + "m_action_key_send.php";
        //key request send
        public static readonly string KEY_REQUEST = BASE_URL + "m_action_key_request.php";
        //booster send
        public static readonly string BOOSTER_SEND = BASE_URL + "m_action_booster_send.php";

        //아이템 보상
        public static readonly string ITEM_REWARD = BASE_URL + "m_xml_item_reward.php";

        /// <summary>
        /// Jewel Price 리프레시
        /// </summary>
        public static readonly string JEWEL_REFRESH = BASE_URL + "m_xml_jewel_price.php";

        /// <summary>
        /// 인게임 스핀룰렛
        /// </summary>
        public static readonly string INGAME_SPIN = BASE_URL + "m_xml_receipt_retry_spin.php";


        //비회원
        ///////////////////////////////////
        //게임 시작
        public static readonly string GAME_PLAY_NF = BASE_URL + "m_xml_game_start_nf.php";
        //게임 종료
        public static readonly string GAME_END_NF = BASE_URL + "m_xml_game_end_nf.php";

        //게임 시작시 정보
        public static readonly string GAME_INFO_NF = c_url.BASE_URL + "m_xml_guestinfo.php";
        //데일리 스핀
        public static readonly string DAILY_SPIN_NF = BASE_URL + "m_xml_receipt_daily_spin_nf.php";
        //보석 교환
        public static readonly string EXCHANGE_NF = BASE_URL + "m_xml_exchange_jewel_nf.php";
        //결제
        public static readonly string BUY_JEWEL_NF = BASE_URL + "m_xml_buy_jewel_nf.php";


        //아이템 사용
        public static readonly string USE_ITEM_NF = BASE_URL + "m_xml_use_item_nf.php";

        //상자 열기
        public static readonly string OPEN_GATE_NF = BASE_URL + "m_xml_open_tbox_nf.php";
        //무료 키 체크
        public static readonly string CHECK_FREEKEY_NF = BASE_URL + "m_xml_check_free_key_nf.php";


        //unlock stage key 처리
        public static readonly string UNLOCK_STAGE_KEY_NF = BASE_URL + "m_xml_unlock_stage_key_nf.php";

        //jewel price refresh
        public static readonly string JEWEL_REFRESH_NF = BASE_URL + "m_xml_jewel_price_nf.php";
        //인게임 spin
        public static readonly string INGAME_SPIN_NF = BASE_URL + "m_xml_receipt_retry_spin_nf.php";

        /////////////////////////////////

        //맵 데이터 가져오기
        public static readonly string GET_MAP_ALL = BASE_URL + "m_xml_map_info.php";

        //fb 연동 처리
        public static readonly string LOCAL_FB_SYNC = BASE_URL + "m_xml_fb_network_sync.php";

        //비회원 -> 회원
        public static readonly string LOCAL_GUEST_SYNC = BASE_URL + "m_xml_guest_network_sync.php";

        //접속 보상
        public static readonly string SORRY_REWARD = BASE_URL + "m_xml_receipt_access_reward.php";

        /// <summary>
        /// Unlike its neighbours this endpoint uses an "ajax_call" script rather than an "m_" one.
        /// </summary>
        public static readonly string RESPIN_IMPRESSION = BASE_URL + "ajax_call_check_action.php";

        //프로모션 ( welcome back )
        public static readonly string WELCOME_BACK_REWARD = BASE_URL + "m_json_welcome_reward.php";

        //광고 리워드
		public static readonly string AD_REWARD = BASE_URL + "m_json_ad_reward.php";
		/// <summary>
		/// This shares the "m_json_" form of the endpoints around it, unlike the older "m_xml_"
		/// ones.
		/// </summary>
		public static readonly string THANKSGIVING_REWARD = BASE_URL + "m_json_thanksgiving_reward.php";

		//이벤트 상품 얻어오기
		public static readonly string GET_EVENT_PRODUCT = BASE_URL + "m_json_get_ev_product.php";

		//이벤트 프로필 프레임 적용
		public static readonly string SET_PROFILE_FRAME = BASE_URL + "m_json_set_profile_frame.php";

		//빙고 이벤트
		public static readonly string EVENT_META_BINGO = BASE_URL + "m_json_ev_bingo.php";


        //게임 시작
        public static readonly string GAME_START = BASE_URL + "m_xml_gameinfo.php";
        //친구 리스트
        public static readonly string FRIENDS_LIST = c_url.BASE_URL + "m_xml_friends_list.php";

        //인게임 정보 업데이트
        public static readonly string INGAME_INFO = c_url.BASE_URL + "m_xml_ingame_info.php";

        //맵 로드하기
        public static readonly string LOAD_STAGE = c_url.BASE_URL + "m_xml_load_stage.php";

        //보너스 획득
        public static readonly string COLLECT_BONUS = BASE_URL + "m_xml_collect_bonus.php";

        //친구 보너스 획득
        public static readonly string COLLECT_FRIEND_BONUS = BASE_URL + "m_xml_collect_friend_bonus.php";

        //선물 보내기
        public static readonly string SEND_GIFT = BASE_URL + "m_send_gift.php";
        //랭크
        public static readonly string RANK = BASE_URL + "m_xml_stage_rank.php";

        //칩 구입
        public static readonly string BUY_CHIP = BASE_URL + "m_xml_buy_honey.php";

        //비회원 칩 구입
        public static readonly string BUY_CHIP_NF = BASE_URL + "m_xml_buy_honey_nf.php";

        //version check
        public static readonly string VERSION_CHECK = BASE_URL + "version.php";

        //////////////////////////////
        //로그인 리워드
        public static readonly string LOGIN_REWARD = BASE_URL + "m_connect_fb.php";

        //쿠폰 체크
        public static readonly string COUPON = BASE_URL + "m_coupon_check.php";


        //MC 체크
        public static readonly string MC_RELOAD = BASE_URL + "m_xml_mc.php";

        //publish 체크
        public static readonly string PUBLISH_CHECK = BASE_URL + "m_xml_publish_check.php";

		//상자 오픈
		public static readonly string OPEN_TBOX_NF = BASE_URL + "m_xml_starkey_nf.php";

		/// <summary>
		/// Three separate sync endpoints live here; each maps to a different script, so they are
		/// not interchangeable.
		/// </summary>
		public static readonly string SYNCHRONIZATION_ZZZ = BASE_URL + "m_xml_login_sync.php";
		public static readonly string SYNCHRONIZATION = BASE_URL + "m_game_sync.php";
		public static readonly string SYNCHRONIZATION2 = BASE_URL + "m_game_sync_login.php";
        
        //////////////////////////////
        
		//이벤트 보상
		public static readonly string EVENT_REWARD = BASE_URL + "m_xml_receipt_xmas_reward.php";
		/// <summary>
		/// The name is spelled "REFESH" as it stands; rename every user of it together if it
		/// changes.
		/// </summary>
		public static readonly string EVENT_REFESH = BASE_URL + "m_xml_xmas_refresh.php";

		//candy mash
		public static readonly string CANDY_REFRESH = BASE_URL + "m_xml_refresh_candy.php";



    }
}
