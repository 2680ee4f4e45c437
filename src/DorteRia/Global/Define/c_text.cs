/*
 * Holds the fixed English text pieces and image addresses used to build share posts, grouped by
 * occasion into a link name, description fragments, a picture and an action label. Fragments that
 * begin or end with a space or with punctuation are meant to be joined with run-time values such
 * as a name, a score or a level. The spacing therefore lives in these constants, and the joining
 * code should add none. Every member is a static readonly string set at type initialisation.
 */
using UnityEngine;
using DorteRia.Define;
using DorteRia.Global.GlobalVariable;

namespace DorteRia.Global.Define
{
    public class c_text : MonoBehaviour
    {
        // 데일리 보너스 공유
        public static readonly string DAILY_BONUS_LINK_NAME = " got a daily card reward!";
        /// <summary>
        /// DESCRIPTION1 ends with "(" and DESCRIPTION2 starts with ")", so a value goes between
        /// them: DESCRIPTION1 + "500" + DESCRIPTION2 reads " has completed daily card and
        /// reward(500). Celebrate together with some free coins."
        /// </summary>
        public static readonly string DAILY_BONUS_LINK_DESCRIPTION1 = " has completed daily card and reward(";
        public static readonly string DAILY_BONUS_LINK_DESCRIPTION2 = "). Celebrate together with some free coins.";
        public static readonly string DAILY_BONUS_PICTURE = "https://images-cdn.example/image/publish/dailyspin.jpg";
        public static readonly string DAILY_BONUS_ACTION_NAME = "GET Free Coin!";

        // 점수 추월 공유
        public static readonly string GAME_PASS_LINK_NAME = " challenged you";
        /// <summary>
        /// Three fragments wrap two values: DESCRIPTION1 + "1200" + DESCRIPTION2 + "7" +
        /// DESCRIPTION3 gives " just beat your score with a new record of 1200 points on level 7.
        /// Click on the Link..." The leading space expects other text placed before it.
        /// </summary>
        public static readonly string GAME_PASS_LINK_DESCRIPTION1 = " just beat your score with a new record of ";
        public static readonly string GAME_PASS_LINK_DESCRIPTION2 = " points on level ";
        public static readonly string GAME_PASS_LINK_DESCRIPTION3 = ". Click on the Link to get some free coins to challenge them back.";
        public static readonly string GAME_PASS_PICTURE = "https://media-cdn.example/image/publish/rankup.jpg";
        public static readonly string GAME_PASS_ACTION_NAME = "Catch Up!";

        // 레벨 클리어 공유
        public static readonly string GAME_CLEAR_LINK_NAME = "Free coins for Water Splash";
        public static readonly string GAME_CLEAR_LINK_DESCRIPTION1_1 = "I cleared level ";
        public static readonly string GAME_CLEAR_LINK_DESCRIPTION1_2 = ". Let`s play water splash!";
        public static readonly string GAME_CLEAR_PICTURE1 = "https://assets-cdn.example/imgs/publish/200/levelcomplete1_re.png";
        public static readonly string GAME_CLEAR_LINK_DESCRIPTION2_1 = "I cleared level ";
        public static readonly string GAME_CLEAR_LINK_DESCRIPTION2_2 = ". Let`s play water splash!";
        public static readonly string GAME_CLEAR_PICTURE2 = "https://assets-cdn.example/imgs/publish/200/levelcomplete2_re.png";
        public static readonly string GAME_CLEAR_LINK_DESCRIPTION3_1 = "I cleared level ";
        public static readonly string GAME_CLEAR_LINK_DESCRIPTION3_2 = ". Let`s play water splash!";
        public static readonly string GAME_CLEAR_PICTURE3 = "https://assets-cdn.example/imgs/publish/200/levelcomplete3_re.png";
        public static readonly string GAME_CLEAR_ACTION_NAME = "GET FREE coins!";

        // 스테이지 해제 공유
        public static readonly string STAGE_UNLOCK_LINK_NAME = "New Stage Unlocked";
        public static readonly string STAGE_UNLOCK_LINK_DESCRIPTION = "I have splashed all the levels!";
        /// <summary>
        /// Ends without a file extension, unlike the other picture addresses in this class.
        /// </summary>
        public static readonly string STAGE_UNLOCK_PICTURE = "https://assets-cdn.example/imgs/publish/stageunlock_150917/stageunlock";
        public static readonly string STAGE_UNLOCK_ACTION_NAME = "Get FREE coins!";

        // 아이템 해제 공유
        public static readonly string ITEM_UNLOCK_LINK_NAME = "New Booster Unlocked";
        public static readonly string ITEM_UNLOCK_LINK_DESCRIPTION1 = "You unlocked ";
        /// <summary>
        /// Begins with a space, so a value placed between DESCRIPTION1 and this fragment sits
        /// between two spaces, as in DESCRIPTION1 + value + DESCRIPTION2.
        /// </summary>
        public static readonly string ITEM_UNLOCK_LINK_DESCRIPTION2 = " Congraturations!";
        public static readonly string ITEM_UNLOCK_PICTURE_CROSS = "https://assets-cdn.example/imgs/publish/200/1_gold_item_cross.png";
        public static readonly string ITEM_UNLOCK_PICTURE_WILD = "https://assets-cdn.example/imgs/publish/200/2_gold_item_wild.png";
        public static readonly string ITEM_UNLOCK_PICTURE_5MOVE = "https://assets-cdn.example/imgs/publish/200/3_gold_item_5moves.png";
        public static readonly string ITEM_UNLOCK_ACTION_NAME = "Catch up!";

        // 키 획득 공유
        public static readonly string GET_KEY_LINK_NAME = "Got a gate key!";
        /// <summary>
        /// Starts with a space, as GET_COIN_LINK_DESCRIPTION does, so it reads as the tail of a
        /// sentence whose subject is placed in front of it.
        /// </summary>
        public static readonly string GET_KEY_LINK_DESCRIPTION = " got a gate key and want to give you some free coins to celebrate.";
        public static readonly string GET_KEY_PICTURE = "https://web-cdn.example/web/newpublish/Get_Key.png";
        public static readonly string GET_KEY_ACTION_NAME = "GET Free Coin!";

        // 코인 획득 공유
        public static readonly string GET_COIN_LINK_NAME = "Free coin!";
        public static readonly string GET_COIN_LINK_DESCRIPTION = " got a reward and want to give you some free coins to celebrate.";
        public static readonly string GET_COIN_PICTURE = "https://media-cdn.example/image/publish/Money_Publish.jpg";
        public static readonly string GET_COIN_ACTION_NAME = "GET Free Coin!";
	}
}
