/*
 * Turns the game server's XML and JSON replies into static string-to-string tables, and copies
 * selected values into GlobalVariable.c_gv, GAME_DEFINE, the c_local save object and a few manager
 * singletons. LoadMyInfo_nf handles an XML login reply and LoadMyInfo a JSON one. Each runs the
 * section loaders over the reply, saves the results through LocalSaveObj and sets bParsingEnd
 * last. loadLocalDataForNetOffline rebuilds the same state from XML documents c_local saved
 * earlier. Most of the smaller public methods parse one reply and return a few values as an int or
 * string array. Most section loaders need userInfo filled first, because they read its uid,
 * MOBILE_MAX_LEVEL or tbox_ entries.
 */
using System;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using JsonFx.Json;

using System.Security.Policy;
using System.Collections.Generic;
using System.Net.Security;
using DorteRia.Data;
using System.Xml;
using DorteRia.Util;
using DorteRia.Global;
using DorteRia.Networks;
using GlobalVariable = DorteRia.Global.GlobalVariable;

namespace DorteRia.Networks
{
	/// <summary>
	/// Every member is static, so the parsed tables below persist from one reply to the next. Each
	/// loader replaces only the fields it fills and leaves the rest as an earlier reply set them.
	/// </summary>
	public class c_xml
	{
        /// <summary>
        /// Friend rows keyed by their position 0..n-1 in the reply, each mapping attribute or field
        /// names to text. Rebuilt by loadXMLFriendsList and LoadFriendInfoByJSON and then turned
        /// into c_gv.friendsModel.
        /// </summary>
        public static Dictionary<int, Dictionary<string, string>> friendsInfo = null;
		/// <summary>
		/// The player's own fields as name-to-text pairs. Filled by LoadXMLUserInfo or LoadMyInfo
		/// before the other loaders, since the game info, friends, TBOX and map code reads its uid,
		/// MOBILE_MAX_LEVEL and tbox_ entries. Dictionary.Add throws if a reply repeats a name.
		/// </summary>
		public static Dictionary<string, string> userInfo;
        /// <summary>
        /// Fields of the SPOJEWELPRICEINFO section; its left_time decides whether
        /// userCohortItemInfo is rebuilt and whether c_gv.isCohort is on.
        /// </summary>
        public static Dictionary<string, string> userCohortInfo;
        public static Dictionary<string, string> userCohortItemInfo;
        public static Dictionary<int, Dictionary<string, string>> inviteObj = null;
        /// <summary>
        /// Per-level rows keyed by level position. The game info loaders build it, and during
        /// offline login LoadMapAll rebuilds it from MAPINFO.
        /// </summary>
        public static Dictionary<int, Dictionary<string, string>> gameInfoObj = null;
        /// <summary>
        /// Attributes of the single level row that getGameStartXML copies from a game start reply.
        /// </summary>
        public static Dictionary<string, string> gameInfoObj_st = null;
        /// <summary>
        /// Keyed by level position, then by rank entry position, then by field name. LoadMapAll
        /// reads a null value as no rank data loaded and then builds one entry per level from local
        /// scores.
        /// </summary>
        public static Dictionary<int, Dictionary<int, Dictionary<string, string>>> rankInfoObj = null;
        /// <summary>
        /// TBOX rows by position. LoadXMLTBOXInfoList and LocalSaveOpenGateComplete edit their
        /// opened text in place.
        /// </summary>
        public static Dictionary<int, Dictionary<string, string>> tBoxInfoObj = null;
        /// <summary>
        /// For each TBOX row, the entries from its first child node (XML) or its STARKEYINFO array
        /// (JSON).
        /// </summary>
        public static Dictionary<int, Dictionary<int, Dictionary<string, string>>> starKeyInfoObj = null;
        public static Dictionary<int, Dictionary<string, string>> ItemInfoObj = null;
        public static Dictionary<int, Dictionary<string, string>> CoinInfoObj = null;
        public static Dictionary<int, Dictionary<string, string>> JewelInfoObj = null;
        public static Dictionary<int, Dictionary<string, string>> SorryInfoObj = null;
        public static Dictionary<string, string> ReSpinInfoObj = null;
        /// <summary>
        /// For each TBOX row, the key sender entries; GetKeySenderCount counts those that carry a
        /// uid.
        /// </summary>
        public static Dictionary<int, Dictionary<int, Dictionary<string, string>>> keySenderInfoObj = null;
        public static Dictionary<int, Dictionary<string, string>> AdRewardInfoObj = null;
        /// <summary>
        /// Shared by every sale event parser and by LoadEventProductInfo, so the product block
        /// parsed last wins.
        /// </summary>
        public static Dictionary<string, string> SaleEventProductObj = null;
        /// <summary>
        /// Null while notices are off; otherwise notice rows by position, which are handed to
        /// NoticeManager.
        /// </summary>
        public static Dictionary<int, Dictionary<string, string>> NoticeObj = null;
        public static Dictionary<int, Dictionary<string, string>> ProfileFrameInfoObj = null;
        public static Dictionary<string, string> UserProfileFrameInfoObj = null;
        public static Dictionary<string, string> FriendProfileFrameInfo = null;
        public static Dictionary<int, Dictionary<string, string>> DailyFreeSpinInfoObj = null;
        public static Dictionary<int, Dictionary<string, string>> DailyJewelSpinInfoObj = null;
        public static Dictionary<int, Dictionary<string, string>> RetrySpinInfoObj = null;
        /// <summary>
        /// Message rows in reply order. The JSON loader sets c_gv.iNumOfMail from its Count, and
        /// the XML loader sets it from the child count.
        /// </summary>
        public static List<Dictionary<string, string>> MCObj = null;
        /// <summary>
        /// True only when the last reply passed to LoadMessageResult had a result of "success".
        /// </summary>
        public static bool MCSuccess = false;
        /// <summary>
        /// The c_local instance this class uses to save and load scores, user info, items, coins,
        /// TBOX data, map data and the local packet stream.
        /// </summary>
        public static c_local LocalSaveObj = new c_local ();
        /// <summary>
        /// Set true by LoadMapAll when the map document holds no MAPINFO node; nothing in this
        /// class resets it.
        /// </summary>
        public static bool needNetowrk = false;
        /// <summary>
        /// Zero-based TBOX row chosen by the last LocalSaveOpenGate call and read by
        /// LocalSaveOpenGateComplete. The two calls must therefore run in that order for the same
        /// gate.
        /// </summary>
        private static int localTBoxInfoIndex = 0;

        /// <summary>
        /// Levels are 1-based while listScoreInfo is 0-based: level 1 reads index 0 and level 12
        /// reads index 11. Level 0, or a level above the list's Count, throws
        /// ArgumentOutOfRangeException, so callers must stay within the list that CreateScoreInfo
        /// built.
        /// </summary>
        public static int getUserLevelScore(int level)
        {
            return LocalSaveObj.listScoreInfo[level - 1].score;
        }

        /// <summary>
        /// Same indexing rule as getUserLevelScore, but it returns the stored star points instead
        /// of the score.
        /// </summary>
        public static int getUserLevelStarPoint(int level)
        {
            return LocalSaveObj.listScoreInfo[level - 1].starPoint;
        }

        /// <summary>
        /// Records a level result only when it beats the stored score. Replaying a level with a
        /// lower or equal score changes nothing, not even the star points. Levels past the end of
        /// listScoreInfo are ignored rather than throwing.
        /// </summary>
        public static void updateUserLevelInfo(int level, int score, int starPoint)
        {
            if (level <= LocalSaveObj.listScoreInfo.Count)
            {
                if (score > getUserLevelScore(level))
                {
                    // The score list is saved on every improvement, whether or not the unlocked
                    // level changes below.
                    LocalSaveObj.UpdateScoreInfo(level, score, starPoint);
                    LocalSaveObj.SaveScoreInfo();
                    // Clearing the highest unlocked level unlocks the next one. With game_level
                    // "7", clearing level 7 stores "8", while clearing level 5 leaves it at "7".
                    // int.Parse throws if game_level is missing or not an integer.
                    if (level >= int.Parse(userInfo["game_level"]))
                    {
                        userInfo["game_level"] = (level + 1).ToString();
                        LocalSaveObj.SaveUserInfo();
                    }
                }
            }
        }

        /// <summary>
        /// Reads collect_reward from the WATERSPLASH elements, and with several elements the last
        /// one wins. With no WATERSPLASH element the text stays null and int.Parse throws
        /// ArgumentNullException. A WATERSPLASH element without collect_reward throws
        /// NullReferenceException.
        /// </summary>
        public static int getCollectCoin(string strXMLData)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // A null XmlResolver stops LoadXml from fetching external DTDs or entities that the
            // reply refers to. Each method here that builds its own XmlDocument sets it the same
            // way before loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(strXMLData);

            XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");

            String tempValue = null;

            foreach (XmlNode tempXmlNode in xmlList)
            {
                tempValue = tempXmlNode.Attributes["collect_reward"].Value;
            }

            return int.Parse(tempValue);
        }

        /// <summary>
        /// Same parsing and the same failure cases as getCollectCoin, so both return the same
        /// number for the same reply.
        /// </summary>
        public static int getCollectCoin2(string strXMLData)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(strXMLData);

            XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");

            String tempValue = null;

            foreach (XmlNode tempXmlNode in xmlList)
            {
                tempValue = tempXmlNode.Attributes["collect_reward"].Value;
            }

            return int.Parse(tempValue);
        }

        /// <summary>
        /// Handles the join reply. It copies every attribute of every WATERSPLASH element into one
        /// dictionary, then sets c_gv.sCid, first play, Facebook login, guest uid and the update
        /// fields from it. An attribute name repeated across two WATERSPLASH elements makes Add
        /// throw ArgumentException.
        /// </summary>
        public static void loadJoin(string strXMLData)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(strXMLData);

            XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");

            Dictionary<string, string> loadObj = new Dictionary<string, string>();

            foreach (XmlNode tempXmlNode in xmlList)
            {
                for (int i = 0; i < tempXmlNode.Attributes.Count; i++)
                {
                    loadObj.Add(tempXmlNode.Attributes.Item(i).Name, tempXmlNode.Attributes.Item(i).InnerText);
                }
            }

            // A missing key sets the global to null instead of keeping it, so a value from an
            // earlier reply does not survive a join that omits it.
            if (loadObj.ContainsKey("ccid"))
            {
                GlobalVariable.c_gv.sCid = loadObj["ccid"];
            }
            else
            {
                GlobalVariable.c_gv.sCid = null;
            }

            if (loadObj.ContainsKey("state"))
            {
                // state "1" marks first play and also sets IsFirstInstall, which this method only
                // ever sets to true. Any other number clears bFirst_play, and non-numeric text
                // throws FormatException from int.Parse.
                GlobalVariable.c_gv.bFirst_play = int.Parse(loadObj["state"]) == 1 ? true : false;
                if (GlobalVariable.c_gv.bFirst_play)
                {
                    GlobalVariable.c_gv.IsFirstInstall = true;
                }

                // state "3" switches to Facebook login and, when uid is present, stores it in
                // sGuest_uid. For other states sGuest_uid keeps its previous value.
                if (loadObj["state"] == "3")
                {
                    GlobalVariable.c_gv.isFBLogin = true;
                    if (loadObj.ContainsKey("uid"))
                    {
                        GlobalVariable.c_gv.sGuest_uid = loadObj["uid"];
                    }
                }
            }

            if (loadObj.ContainsKey("version_check"))
            {
                GlobalVariable.c_gv.version_check = loadObj["version_check"];
            }
            else
            {
                GlobalVariable.c_gv.version_check = null;
            }


            if (loadObj.ContainsKey("force_update"))
            {
                GlobalVariable.c_gv.force_update = loadObj["force_update"];
            }
            else
            {
                GlobalVariable.c_gv.force_update = null;
            }
        }

        /// <summary>
        /// Rebuilds ItemInfoObj and c_gv.itemModel from the ITEMINFO children of a reply, with
        /// child i becoming row i. Each row must hold item_name, price, price_type, unlock_level,
        /// item_index and leftCount, or building the c_item throws KeyNotFoundException. Unlike
        /// LoadXMLItemInfoList, an empty reply still replaces the old tables and leaves an empty
        /// itemModel array.
        /// </summary>
        public static void useItem(string strXMLData)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(strXMLData);

            XmlNodeList xmlList = xmlDocument.GetElementsByTagName("ITEMINFO");

            ItemInfoObj = null;
            ItemInfoObj = new Dictionary<int, Dictionary<string, string>>();
            int i_count = 0;
            foreach (XmlNode tempXmlNode in xmlList)
            {
                // With several ITEMINFO elements, their rows overwrite each other by index, and
                // the child count of the last element sizes the model array.
                i_count = tempXmlNode.ChildNodes.Count;
                for (int i = 0; i < tempXmlNode.ChildNodes.Count; i++)
                {
                    ItemInfoObj[i] = new Dictionary<string, string>();

                    for (int j = 0; j < tempXmlNode.ChildNodes[i].Attributes.Count; j++)
                    {
                        ItemInfoObj[i].Add(tempXmlNode.ChildNodes[i].Attributes.Item(j).Name, tempXmlNode.ChildNodes[i].Attributes.Item(j).InnerText);
                    }
                }
            }

            GlobalVariable.c_gv.itemModel = null;
            {
                GlobalVariable.c_gv.itemModel = new DorteRia.Data.Model.c_item[i_count];
                for (int i = 0; i < i_count; i++)
                {
                    GlobalVariable.c_gv.itemModel[i] = new DorteRia.Data.Model.c_item(
                        ItemInfoObj[i]["item_name"],
                        ItemInfoObj[i]["price"],
                        ItemInfoObj[i]["price_type"],
                        ItemInfoObj[i]["unlock_level"],
                        ItemInfoObj[i]["item_index"],
                        ItemInfoObj[i]["leftCount"]);
                }
            }
        }

        // SM loadMyInfo
		private static void LoadXMLUserInfo (XmlDocument xmlDoc)
		{
			// network key
            XmlNodeList xmlList_c = xmlDoc.GetElementsByTagName("WATERSPLASH");

            // Discards the previous userInfo, so the dictionary holds only this reply's
            // WATERSPLASH attributes. With more than one WATERSPLASH element, a repeated attribute
            // name throws.
            userInfo = null;
            userInfo = new Dictionary<string, string>();

            foreach (XmlNode tempXmlNode in xmlList_c)
            {
                for (int i = 0; i < tempXmlNode.Attributes.Count; i++)
                {
                    userInfo.Add(tempXmlNode.Attributes.Item(i).Name, tempXmlNode.Attributes.Item(i).InnerText);
                }
            }

            // The raw signed_key is kept in NETWORK_KEY_OR and its 3DES-decrypted form in
            // NETWORK_KEY, using the same fixed key argument as the other DecryptString calls in
            // this class. Without signed_key, both keep their previous values.
            if (userInfo.ContainsKey("signed_key"))
            {
                GlobalVariable.c_gv.NETWORK_KEY_OR = userInfo["signed_key"];
                GlobalVariable.c_gv.NETWORK_KEY = DorteRia.Encrypt.c_Encrypted_3DES.DecryptString(GlobalVariable.c_gv.NETWORK_KEY_OR, false, "NETWORK_KEY_SECRET_PLACEHOLDER");
            }


            // Each event field below is copied only when present, so a reply that omits one leaves
            // the earlier value in c_gv.
            if (userInfo.ContainsKey("valentine_event_left_time"))
            {
                GlobalVariable.c_gv.EventLeftTime = float.Parse(userInfo["valentine_event_left_time"]);
            }

            if (userInfo.ContainsKey("evt_sale_subject"))
            {
                GlobalVariable.c_gv.EventSubject = userInfo["evt_sale_subject"];
            }

            if (userInfo.ContainsKey("evt_sale_percentage"))
            {
                GlobalVariable.c_gv.EventPercent = userInfo["evt_sale_percentage"];
            }

            // starterPack is 1 only for the exact text "1"; any other value, or a missing
            // attribute, resets it to 0.
            if (userInfo.ContainsKey("starterpack"))
            {
                if (userInfo["starterpack"] == "1")
                {
                    GlobalVariable.c_gv.starterPack = 1;
                }
                else
                {
                    GlobalVariable.c_gv.starterPack = 0;
                }
            }
            else
            {
                GlobalVariable.c_gv.starterPack = 0;
            }

            // Unlike loadJoin, this path sets only bFirst_play and leaves IsFirstInstall alone.
            if (userInfo.ContainsKey("state"))
            {
                GlobalVariable.c_gv.bFirst_play = int.Parse(userInfo["state"]) == 1 ? true : false;
            }

            // This method reads cid while loadJoin reads ccid; both end up in c_gv.sCid.
            if (userInfo.ContainsKey("cid"))
            {
                GlobalVariable.c_gv.sCid = userInfo["cid"];
            }

            // MOBILE_MAX_LEVEL is stored minus one, and MaxStage is derived from that value by
            // integer division. MOBILE_MAX_LEVEL 101 gives MaxLevel 100 and MaxStage (100 - 10) /
            // 15 + 1 = 7. A value of 96 gives MaxLevel 95 and MaxStage 6.
            if (userInfo.ContainsKey("MOBILE_MAX_LEVEL"))
            {
                GAME_DEFINE.MaxLevel = int.Parse(userInfo["MOBILE_MAX_LEVEL"]) - 1;
                GAME_DEFINE.MaxStage = (GAME_DEFINE.MaxLevel - 10) / 15 + 1;
            }

            // The three flags below are only switched on here. A value other than "1", or a
            // missing attribute, leaves whatever an earlier reply set.
            if (userInfo.ContainsKey("WELCOME_REWARDABLE"))
            {
                if (userInfo["WELCOME_REWARDABLE"] == "1")
                {
                    GlobalVariable.c_gv.IsWelcomeBackRewardable = true;
                }
            }

            if (userInfo.ContainsKey("AD_WATCHED"))
            {
                if (userInfo["AD_WATCHED"].ToString() == "1")
                {
                    GlobalVariable.c_gv.IsAdWatched = true;
                }
            }
            if (userInfo.ContainsKey("PAYING_USER"))
            {
                if (userInfo["PAYING_USER"].ToString() == "1")
                {
                    GlobalVariable.c_gv.IsPayingUser = true;
                }
            }
        }

        // SM loadGameInfo
		private static void LoadXMLGameInfoList (XmlDocument xmlDoc)
		{
            // Builds gameInfoObj and rankInfoObj from the first GAMEINFO element. Each child is
            // one level row, and that row's first child, when present, holds its rank entries. It
            // also recreates the local score list and copies rank entries into it, so userInfo
            // must already hold uid.
            XmlNodeList xmlList_c_gameInfo = xmlDoc.GetElementsByTagName("GAMEINFO");

            rankInfoObj = null;
            rankInfoObj = new Dictionary<int, Dictionary<int, Dictionary<string, string>>>();

            {
                if (xmlList_c_gameInfo != null)
                {
                    XmlNodeList x1 = xmlList_c_gameInfo[0].ChildNodes;

                    // Score slots are sized from MOBILE_MAX_LEVEL itself, one more than the
                    // GAME_DEFINE.MaxLevel that LoadXMLUserInfo set. A value of 101 creates 101
                    // slots while MaxLevel is 100. Without the key, the current MaxLevel is used.
                    int maxLevelCount = 0;

                    if (userInfo.ContainsKey("MOBILE_MAX_LEVEL"))
                    {
                        maxLevelCount = int.Parse(userInfo["MOBILE_MAX_LEVEL"]);
                    }
                    else
                    {
                        maxLevelCount = GAME_DEFINE.MaxLevel;
                    }

                    String tempValue_uid = userInfo["uid"];

                    // CreateScoreInfo runs before the rank loop so that the UpdateScoreInfo calls
                    // below write into a list of the intended length.
                    LocalSaveObj.CreateScoreInfo(maxLevelCount);

                    gameInfoObj = null;
                    gameInfoObj = new Dictionary<int, Dictionary<string, string>>();

                    for (int i = 0; i < x1.Count; i++)
                    {
                        XmlNode x2 = x1[i].FirstChild;
                        rankInfoObj[i] = new Dictionary<int, Dictionary<string, string>>();
                        gameInfoObj[i] = new Dictionary<string, string>();

                        // These fifteen attributes are required on every level row, since a
                        // missing one makes .Value throw NullReferenceException. Any other
                        // attributes on the row are ignored.
                        gameInfoObj[i].Add("gid", x1[i].Attributes["gid"].Value);
                        gameInfoObj[i].Add("game_level", x1[i].Attributes["game_level"].Value);
                        gameInfoObj[i].Add("area_id", x1[i].Attributes["area_id"].Value);
                        gameInfoObj[i].Add("star_point_1", x1[i].Attributes["star_point_1"].Value);
                        gameInfoObj[i].Add("star_point_2", x1[i].Attributes["star_point_2"].Value);
                        gameInfoObj[i].Add("star_point_3", x1[i].Attributes["star_point_3"].Value);
                        gameInfoObj[i].Add("star_reward_1", x1[i].Attributes["star_reward_1"].Value);
                        gameInfoObj[i].Add("star_reward_2", x1[i].Attributes["star_reward_2"].Value);
                        gameInfoObj[i].Add("star_reward_3", x1[i].Attributes["star_reward_3"].Value);
                        gameInfoObj[i].Add("moves", x1[i].Attributes["moves"].Value);
                        gameInfoObj[i].Add("mission", x1[i].Attributes["mission"].Value);
                        gameInfoObj[i].Add("mission_count", x1[i].Attributes["mission_count"].Value);
                        gameInfoObj[i].Add("map_x", x1[i].Attributes["map_x"].Value);
                        gameInfoObj[i].Add("map_y", x1[i].Attributes["map_y"].Value);
                        gameInfoObj[i].Add("boss2_data", x1[i].Attributes["boss2_data"].Value);

                        if (x2 != null)
                        {
                            for (int j = 0; j < x2.ChildNodes.Count; j++)
                            {
                                rankInfoObj[i][j] = new Dictionary<string, string>();

                                for (int k = 0; k < x2.ChildNodes[j].Attributes.Count; k++)
                                {
                                    rankInfoObj[i][j].Add(x2.ChildNodes[j].Attributes.Item(k).Name, x2.ChildNodes[j].Attributes.Item(k).InnerText);
                                }

                                // A rank entry updates the local score when its uid equals the
                                // player's uid or, failing that, when it carries a ccid attribute.
                                // Each such entry must also hold gid, best_score and star_point.
                                if (rankInfoObj[i][j].ContainsKey("uid") && string.Compare(tempValue_uid, rankInfoObj[i][j]["uid"]) == 0)
                                {
                                    LocalSaveObj.UpdateScoreInfo(rankInfoObj[i][j]["gid"], rankInfoObj[i][j]["best_score"], rankInfoObj[i][j]["star_point"]);
                                }
                                else if (rankInfoObj[i][j].ContainsKey("ccid"))
                                {
                                    LocalSaveObj.UpdateScoreInfo(rankInfoObj[i][j]["gid"], rankInfoObj[i][j]["best_score"], rankInfoObj[i][j]["star_point"]);
                                }
                            } // end x2 childNode count
                        }
                    } // end xml node count

                    // The score list is saved once, after all levels have been read.
                    LocalSaveObj.SaveScoreInfo();

                } // end if null
            }
		} // end LoadXMLGameInfoList

        // SM loadFriendsList
        private static void loadXMLFriendsList(XmlDocument xmlDoc)
		{
            // Rebuilds friendsInfo from the FRIENDSINFO children, then builds c_gv.friendsModel
            // from every row except the player's own.
            XmlNodeList xmlList = xmlDoc.GetElementsByTagName("FRIENDSINFO");

            friendsInfo = null;
            friendsInfo = new Dictionary<int, Dictionary<string, string>>();

            foreach (XmlNode tempXmlNode in xmlList)
            {
                // iNumOfRankinList counts the rows including the player's. With several
                // FRIENDSINFO elements, the last element's count wins.
                GlobalVariable.c_gv.iNumOfRankinList = tempXmlNode.ChildNodes.Count;
                for (int i = 0; i < GlobalVariable.c_gv.iNumOfRankinList; i++)
                {
                    friendsInfo[i] = new Dictionary<string, string>();

                    for (int j = 0; j < tempXmlNode.ChildNodes[i].Attributes.Count; j++)
                    {
                        friendsInfo[i].Add(tempXmlNode.ChildNodes[i].Attributes.Item(j).Name, tempXmlNode.ChildNodes[i].Attributes.Item(j).InnerText);
                    }
                }
            }

            if (GlobalVariable.c_gv.iNumOfRankinList > 0)
            {
                // The array has one slot fewer than the row count because the row whose uid equals
                // userInfo["uid"] is skipped; this relies on that row appearing exactly once. With
                // three rows and the player second, rows 0 and 2 fill slots 0 and 1.
                GlobalVariable.c_gv.friendsModel = new DorteRia.Data.Model.c_user[GlobalVariable.c_gv.iNumOfRankinList - 1];
                int itemIndex = 0;
                for (int i = 0; i < GlobalVariable.c_gv.iNumOfRankinList; i++)
                {
                    // string != on C# strings compares text, so the uid match is by value, not by
                    // reference.
                    if (userInfo["uid"] != friendsInfo[i]["uid"])
                    {
                        GlobalVariable.c_gv.friendsModel[itemIndex] = new DorteRia.Data.Model.c_user(1,
                           friendsInfo[i]["mid"],
                           friendsInfo[i]["uid"],
                           friendsInfo[i]["game_level"],
                           friendsInfo[i]["experience"],
                           friendsInfo[i]["star_point"],
                           friendsInfo[i]["wdate"],
                           friendsInfo[i]["coin"],
                           friendsInfo[i]["jewel"],
                           friendsInfo[i]["max_life"],
                           friendsInfo[i]["fb_credit"],
                           friendsInfo[i]["fb_fname"],
                           friendsInfo[i]["fb_name"],
                           friendsInfo[i]["fb_imgsrc"],
                           friendsInfo[i]["total_spend"],
                           friendsInfo[i]["neighbor_count"],
                           friendsInfo[i]["life_reward_date"],
                           friendsInfo[i]["start_unix_time"],
                           friendsInfo[i]["level_zone"],
                           null,
                           null,
                           null,
                           null,
                           null,
                           null,
                           friendsInfo[i]["sendable"],
                           friendsInfo[i]["waiting"],
                           friendsInfo[i]["life"]);

                        itemIndex++;
                    }
                }
            }

        }

        // SM loadItemInfo

        private static bool LoadXMLItemInfoList(XmlDocument xmlDoc)
		{
            // Returns false and keeps the previous ItemInfoObj and itemModel when the document has
            // no ITEMINFO element. loadLocalDataForNetOffline treats that result as a failed
            // offline load.
            XmlNodeList xmlList = xmlDoc.GetElementsByTagName("ITEMINFO");

            if (xmlList == null || xmlList.Count == 0)
            {
                return false;
            }

            // Clear empties the old dictionary itself, so any other reference to it also sees it
            // empty, not just this field.
            if (ItemInfoObj != null)
            {
                ItemInfoObj.Clear();
                ItemInfoObj = null;
            }
            ItemInfoObj = new Dictionary<int, Dictionary<string, string>>();
            int i_count = 0;

            foreach (XmlNode tempXmlNode in xmlList)
            {
                i_count = tempXmlNode.ChildNodes.Count;
                for (int i = 0; i < tempXmlNode.ChildNodes.Count; i++)
                {
                    ItemInfoObj[i] = new Dictionary<string, string>();

                    for (int j = 0; j < tempXmlNode.ChildNodes[i].Attributes.Count; j++)
                    {
                        ItemInfoObj[i].Add(tempXmlNode.ChildNodes[i].Attributes.Item(j).Name, tempXmlNode.ChildNodes[i].Attributes.Item(j).InnerText);
                    }
                }
            }

            GlobalVariable.c_gv.itemModel = null;
            // itemModel stays null when ITEMINFO has no children, unlike useItem, which leaves an
            // empty array.
            if (i_count > 0)
            {
                GlobalVariable.c_gv.itemModel = new DorteRia.Data.Model.c_item[i_count];
                for (int i = 0; i < i_count; i++)
                {
                    GlobalVariable.c_gv.itemModel[i] = new DorteRia.Data.Model.c_item(
                        ItemInfoObj[i]["item_name"],
                        ItemInfoObj[i]["price"],
                        ItemInfoObj[i]["price_type"],
                        ItemInfoObj[i]["unlock_level"],
                        ItemInfoObj[i]["item_index"],
                        ItemInfoObj[i]["leftCount"]);
                }
            }

            return true;
        }

        // SM loadMessageList
        private static void loadXMLMessageList(XmlDocument xmlDoc)
        {
            // Replaces MCObj with the MESSAGEINFO children in reply order. The log line reports
            // the count before the rows are read.
            XmlNodeList xmlList = xmlDoc.GetElementsByTagName("MESSAGEINFO");

            MCObj = new List<Dictionary<string, string>>();

            foreach (XmlNode tempXmlNode in xmlList)
            {
                GlobalVariable.c_gv.iNumOfMail = tempXmlNode.ChildNodes.Count;
                c_util.N_LOG("GLOBAL_SM.iNumOfMail=" + GlobalVariable.c_gv.iNumOfMail);

                for (int i = 0; i < tempXmlNode.ChildNodes.Count; i++)
                {
                    MCObj.Add(new Dictionary<string, string>());

                    for (int j = 0; j < tempXmlNode.ChildNodes[i].Attributes.Count; j++)
                    {
                        MCObj[i].Add(tempXmlNode.ChildNodes[i].Attributes.Item(j).Name, tempXmlNode.ChildNodes[i].Attributes.Item(j).InnerText);
                    }
                }
            }
        }

        // SM loadJewelInfo
        private static void LoadXMLJewelList(XmlDocument xmlDoc)
        {
            // Rebuilds JewelInfoObj from the JEWELPRICEINFO children, then turns c_gv.isSaleEvent
            // on when any row has sale_event "1". The flag is not switched off here, and every row
            // must carry sale_event or the check throws KeyNotFoundException.
            XmlNodeList xmlList = xmlDoc.GetElementsByTagName("JEWELPRICEINFO");

            JewelInfoObj = new Dictionary<int, Dictionary<string, string>>();

            foreach (XmlNode tempXmlNode in xmlList)
            {
                for (int i = 0; i < tempXmlNode.ChildNodes.Count; i++)
                {
                    JewelInfoObj[i] = new Dictionary<string, string>();

                    for (int j = 0; j < tempXmlNode.ChildNodes[i].Attributes.Count; j++)
                    {
                        JewelInfoObj[i].Add(tempXmlNode.ChildNodes[i].Attributes.Item(j).Name, tempXmlNode.ChildNodes[i].Attributes.Item(j).InnerText);
                    }
                }
            }

            for (int i = 0; i < JewelInfoObj.Count; i++)
            {
                if (JewelInfoObj[i]["sale_event"] == "1")
                {
                    GlobalVariable.c_gv.isSaleEvent = true;
                }
            }
        }

        // SM loadInviteList
        private static void loadXMLInviteList(XmlDocument xmlDoc)
        {
            // Replaces inviteObj with the INVITEINFO children and records their count in
            // c_gv.iInviteFriends.
            XmlNodeList xmlList = xmlDoc.GetElementsByTagName("INVITEINFO");

            inviteObj = null;

            inviteObj = new Dictionary<int, Dictionary<string, string>>();


            foreach (XmlNode tempXmlNode in xmlList)
            {
                GlobalVariable.c_gv.iInviteFriends = tempXmlNode.ChildNodes.Count;
                c_util.N_LOG("c_gv.iInviteFriends=" + GlobalVariable.c_gv.iInviteFriends);
                for (int i = 0; i < tempXmlNode.ChildNodes.Count; i++)
                {
                    inviteObj[i] = new Dictionary<string, string>();

                    for (int j = 0; j < tempXmlNode.ChildNodes[i].Attributes.Count; j++)
                    {
                        inviteObj[i].Add(tempXmlNode.ChildNodes[i].Attributes.Item(j).Name, tempXmlNode.ChildNodes[i].Attributes.Item(j).InnerText);
                    }
                }
            }
        }

        // SM loadTBoxInfo

        private static bool LoadXMLTBOXInfoList(XmlDocument xmlDoc)
        {
            // Rebuilds tBoxInfoObj, starKeyInfoObj and keySenderInfoObj from the TBOXINFO
            // children, and returns false, keeping the old tables, when the element is absent.
            // Each TBOX node must have a first child, whose children are star key entries. A
            // second child, if present, holds key sender entries.
            XmlNodeList xmlList_c = xmlDoc.GetElementsByTagName("TBOXINFO");

            if (xmlList_c == null || xmlList_c.Count == 0)
            {
                return false;
            }

            starKeyInfoObj = new Dictionary<int, Dictionary<int, Dictionary<string, string>>>();
            keySenderInfoObj = new Dictionary<int, Dictionary<int, Dictionary<string, string>>>();
            tBoxInfoObj = new Dictionary<int, Dictionary<string, string>>();
            foreach (XmlNode tempXmlNode in xmlList_c)
            {
                for (int i = 0; i < tempXmlNode.ChildNodes.Count; i++)
                {
                    starKeyInfoObj[i] = new Dictionary<int, Dictionary<string, string>>();
                    tBoxInfoObj[i] = new Dictionary<string, string>();
                    keySenderInfoObj[i] = new Dictionary<int, Dictionary<string, string>>();

                    XmlNode x1 = tempXmlNode.ChildNodes[i].FirstChild;

                    for (int j = 0; j < tempXmlNode.ChildNodes[i].Attributes.Count; j++)
                    {
                        tBoxInfoObj[i].Add(tempXmlNode.ChildNodes[i].Attributes.Item(j).Name, tempXmlNode.ChildNodes[i].Attributes.Item(j).InnerText);
                    }

                    // During offline login, each TBOX row's opened text is reconciled with
                    // userInfo's tbox_<level_zone> entry. With level_zone "3", opened "false" and
                    // tbox_3 "1", opened becomes "true". With no tbox_3 key, one is added as "0"
                    // for closed or "1" for open. An entry of "0" does not close an open box.
                    if (GlobalVariable.c_gv.isOfflineLogin)
                    {
                        if (tBoxInfoObj[i].ContainsKey("level_zone"))
                        {
                            String keyZoneLevelValue = "tbox_" + tBoxInfoObj[i]["level_zone"];

                            if (userInfo.ContainsKey(keyZoneLevelValue))
                            {
                                if (userInfo[keyZoneLevelValue] == "1")
                                {
                                    if (tBoxInfoObj[i]["opened"] == "false")
                                    {
                                        tBoxInfoObj[i]["opened"] = "true";
                                    }
                                }
                            }
                            else
                            {
                                userInfo.Add(keyZoneLevelValue, tBoxInfoObj[i]["opened"] == "false" ? "0" : "1");
                            }
                        }
                    }

                    for (int j = 0; j < x1.ChildNodes.Count; j++)
                    {
                        starKeyInfoObj[i][j] = new Dictionary<string, string>();

                        for (int k = 0; k < x1.ChildNodes[j].Attributes.Count; k++)
                        {
                            starKeyInfoObj[i][j].Add(x1.ChildNodes[j].Attributes.Item(k).Name, x1.ChildNodes[j].Attributes.Item(k).InnerText);
                        }
                    }

                    // 키센더 정보를 받아옴
                    if (tempXmlNode.ChildNodes[i].ChildNodes[1] != null)
                    {
                        // XmlNodeList's indexer returns null past the end, so a TBOX node without
                        // a second child skips this block and keeps an empty key sender table.
                        for (int j = 0; j < tempXmlNode.ChildNodes[i].ChildNodes[1].ChildNodes.Count; j++)
                        {
                            keySenderInfoObj[i][j] = new Dictionary<string, string>();

                            for (int k = 0; k < tempXmlNode.ChildNodes[i].ChildNodes[1].ChildNodes[j].Attributes.Count; k++)
                            {
                                keySenderInfoObj[i][j].Add(tempXmlNode.ChildNodes[i].ChildNodes[1].ChildNodes[j].Attributes.Item(k).Name, tempXmlNode.ChildNodes[i].ChildNodes[1].ChildNodes[j].Attributes.Item(k).InnerText);
                            }
                        }
                    }
                }
            }

            return true;
        }

        // SM loadCoinInfo

        private static bool LoadXMLCoinInfoList(XmlDocument xmlDoc)
        {
            // Replaces CoinInfoObj with the COINPRICEINFO children, and returns false, keeping the
            // old table, when the element is missing.
            XmlNodeList xmlList = xmlDoc.GetElementsByTagName("COINPRICEINFO");

            if (xmlList == null || xmlList.Count == 0)
            {
                return false;
            }


            CoinInfoObj = new Dictionary<int, Dictionary<string, string>>();

            foreach (XmlNode tempXmlNode in xmlList)
            {
                for (int i = 0; i < tempXmlNode.ChildNodes.Count; i++)
                {
                    CoinInfoObj[i] = new Dictionary<string, string>();

                    for (int j = 0; j < tempXmlNode.ChildNodes[i].Attributes.Count; j++)
                    {
                        CoinInfoObj[i].Add(tempXmlNode.ChildNodes[i].Attributes.Item(j).Name, tempXmlNode.ChildNodes[i].Attributes.Item(j).InnerText);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Same pattern for SORRY_POPUP: one row per child, and false with the old table kept when
        /// the element is absent.
        /// </summary>
        private static bool loadXMLSorryInfo(XmlDocument xmlDoc)
        {
            XmlNodeList xmlNodeLIst = xmlDoc.GetElementsByTagName("SORRY_POPUP");

            if (xmlNodeLIst == null || xmlNodeLIst.Count == 0)
            {
                return false;
            }

            SorryInfoObj = new Dictionary<int, Dictionary<string, string>>();

            foreach (XmlNode tempXmlNode in xmlNodeLIst)
            {
                for (int i = 0; i < tempXmlNode.ChildNodes.Count; i++)
                {
                    SorryInfoObj[i] = new Dictionary<string, string>();

                    for (int j = 0; j < tempXmlNode.ChildNodes[i].Attributes.Count; j++)
                    {
                        SorryInfoObj[i].Add(tempXmlNode.ChildNodes[i].Attributes.Item(j).Name, tempXmlNode.ChildNodes[i].Attributes.Item(j).InnerText);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Copies the attributes of the RESPIN element itself, not its children, into
        /// ReSpinInfoObj. It then updates the in-game daily spin count and its remaining time when
        /// those attributes exist. With no RESPIN element it returns false and changes nothing.
        /// </summary>
        private static bool LoadXMLReSpinInfo(XmlDocument xmlDoc)
        {
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("RESPIN");

            if (xmlNodeList == null || xmlNodeList.Count == 0)
            {
                return false;
            }
            if (ReSpinInfoObj != null)
            {
                ReSpinInfoObj.Clear();
                ReSpinInfoObj = null;
            }

            ReSpinInfoObj = new Dictionary<string, string>();

            foreach (XmlNode onXmlNode in xmlNodeList)
            {
                for (int j = 0; j < onXmlNode.Attributes.Count; j++)
                {
                    ReSpinInfoObj.Add(onXmlNode.Attributes.Item(j).Name, onXmlNode.Attributes.Item(j).InnerText);
                }
            }

            if (ReSpinInfoObj.ContainsKey("spin"))
            {
                GlobalVariable.c_gv.IngameDailySpin = int.Parse(ReSpinInfoObj["spin"]);
            }

            if (ReSpinInfoObj.ContainsKey("leftTime"))
            {
                GlobalVariable.c_gv.IngameDailySpinLeftTime = float.Parse(ReSpinInfoObj["leftTime"]);
            }

            return true;
        }

        /// <summary>
        /// Fills userCohortInfo from the SPOJEWELPRICEINFO attributes and sets cohort state from
        /// left_time, which must be present and an integer or this throws. A positive left_time
        /// such as "3600" sets isCohort true and cohortLeftTime 3600, and rebuilds
        /// userCohortItemInfo from the SPOJEWELPRICE attributes. Zero or less sets isCohort false
        /// and leaves userCohortItemInfo as it was.
        /// </summary>
        private static void LoadXMLCohortInfo(XmlDocument xmlDoc)
        {
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("SPOJEWELPRICEINFO");
            XmlNodeList xmlNodeList2 = xmlDoc.GetElementsByTagName("SPOJEWELPRICE");

            if (userCohortInfo != null)
            {
                userCohortInfo.Clear();
                userCohortInfo = null;
            }

            userCohortInfo = new Dictionary<string, string>();

            foreach (XmlNode onXmlNode in xmlNodeList)
            {
                for (int j = 0; j < onXmlNode.Attributes.Count; j++)
                {
                    userCohortInfo.Add(onXmlNode.Attributes.Item(j).Name, onXmlNode.Attributes.Item(j).InnerText);
                }
            }

            if (int.Parse(userCohortInfo["left_time"]) > 0)
            {
                GlobalVariable.c_gv.isCohort = true;
                GlobalVariable.c_gv.cohortLeftTime = float.Parse(userCohortInfo["left_time"]);
                if (userCohortItemInfo != null)
                {
                    userCohortItemInfo.Clear();
                    userCohortItemInfo = null;

                }
                userCohortItemInfo = new Dictionary<string, string>();

                foreach (XmlNode onXmlNode in xmlNodeList2)
                {
                    for (int j = 0; j < onXmlNode.Attributes.Count; j++)
                    {
                        userCohortItemInfo.Add(onXmlNode.Attributes.Item(j).Name, onXmlNode.Attributes.Item(j).InnerText);
                    }
                }
            }
            else
            {
                GlobalVariable.c_gv.isCohort = false;
                GlobalVariable.c_gv.cohortLeftTime = float.Parse(userCohortInfo["left_time"]);
            }
        }

        /// <summary>
        /// Rebuilds AdRewardInfoObj from the AD_REWARD children and hands the table to
        /// AdRewardManager.instance, which must exist by then. With no AD_REWARD element it returns
        /// false without touching the manager.
        /// </summary>
        private static bool LoadXMLAdRewardInfo(XmlDocument xmlDoc)
        {
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("AD_REWARD");

            if (xmlNodeList == null || xmlNodeList.Count == 0)
            {
                return false;
            }

            AdRewardInfoObj = new Dictionary<int, Dictionary<string, string>>();

            foreach (XmlNode onXmlNode in xmlNodeList)
            {
                for (int j = 0; j < onXmlNode.ChildNodes.Count; j++)
                {
                    AdRewardInfoObj[j] = new Dictionary<string, string>();

                    for (int k = 0; k < onXmlNode.ChildNodes[j].Attributes.Count; k++)
                    {
                        AdRewardInfoObj[j].Add(onXmlNode.ChildNodes[j].Attributes.Item(k).Name.ToString(), onXmlNode.ChildNodes[j].Attributes.Item(k).InnerText.ToString());
                    }
                }
            }

            AdRewardManager.instance.SetAdRewardInfo(AdRewardInfoObj);

            return true;
        }

        /// <summary>
        /// The table is replaced before the empty check, so a reply without SPEC_PROFILE_FRAME
        /// leaves it empty rather than keeping the previous rows.
        /// </summary>
        private static void LoadXMLSpecProfileFrameInfo(XmlDocument xmlDoc)
        {
            ProfileFrameInfoObj = new Dictionary<int, Dictionary<string, string>>();
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("SPEC_PROFILE_FRAME");

            if (xmlNodeList == null || xmlNodeList.Count == 0)
            {
                return;
            }

            foreach (XmlNode onXmlNode in xmlNodeList)
            {
                for (int j = 0; j < onXmlNode.ChildNodes.Count; j++)
                {
                    ProfileFrameInfoObj[j] = new Dictionary<string, string>();
                    for (int k = 0; k < onXmlNode.ChildNodes[j].Attributes.Count; k++)
                    {
                        ProfileFrameInfoObj[j].Add(onXmlNode.ChildNodes[j].Attributes.Item(k).Name.ToString(), onXmlNode.ChildNodes[j].Attributes.Item(k).InnerText.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Maps each USER_PROFILE_FRAME child's profile_frame_id to its selected value. Both
        /// attributes are required, and a repeated frame id throws ArgumentException. As above, a
        /// missing element still clears the table.
        /// </summary>
        private static void LoadXMLUserProfileFrameInfo(XmlDocument xmlDoc)
        {
            UserProfileFrameInfoObj = new Dictionary<string, string>();
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("USER_PROFILE_FRAME");

            if (xmlNodeList == null || xmlNodeList.Count == 0)
            {
                return;
            }


            foreach (XmlNode onXmlNode in xmlNodeList)
            {
                for (int j = 0; j < onXmlNode.ChildNodes.Count; j++)
                {
                    UserProfileFrameInfoObj.Add(onXmlNode.ChildNodes[j].Attributes["profile_frame_id"].Value.ToString(), onXmlNode.ChildNodes[j].Attributes["selected"].Value.ToString());
                }
            }
        }

        /// <summary>
        /// Dispatches each child of every EVENT element by name: SALE goes to the holiday sale
        /// parser and BINGO to the bingo parser, and other names are skipped. A reply without EVENT
        /// gives an empty node list, so no loop runs.
        /// </summary>
        private static void LoadXMLEventsInfo(XmlDocument xmlDoc)
        {
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("EVENT");

            if (xmlNodeList == null)
            {
                return;
            }

            foreach (XmlNode onXmlNode in xmlNodeList)
            {
                for (int i = 0; i < onXmlNode.ChildNodes.Count; i++)
                {
                    if (onXmlNode.ChildNodes[i].Name == "SALE")
                    {
                        ParseXMLHolidaySaleEvent(onXmlNode.ChildNodes[i]);
                    }
                    if (onXmlNode.ChildNodes[i].Name == "BINGO")
                    {
                        ParseXMLMetaGameBingoEvent(onXmlNode.ChildNodes[i]);
                    }
                }
            }
        }

        /// <summary>
        /// Each child element sets one holiday sale field by name. LEFT_TIME sets the end time to
        /// now plus that many seconds, while END_TIME sets an absolute time, so whichever comes
        /// later in the reply decides HolidaySaleEndTime. LEFT_TIME 3600 parsed at 12:00 UTC gives
        /// 13:00 UTC.
        /// </summary>
        private static void ParseXMLHolidaySaleEvent(XmlNode xmlNode)
        {
            for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
            {
                XmlNode xn = xmlNode.ChildNodes[i];
                if (xn.Name == "ENABLED")
                {
                    if (xn.InnerText.ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsHolidaySaleEventEnabled = true;
                    }
                    else
                    {
                        GlobalVariable.c_gv.IsHolidaySaleEventEnabled = false;
                    }
                }
                // An empty PRODUCT_INFO keeps the earlier SaleEventProductObj. A filled one
                // replaces it, mapping each child element name to its text, and a repeated name
                // throws.
                if (xn.Name == "PRODUCT_INFO" && xn.ChildNodes.Count > 0)
                {
                    SaleEventProductObj = new Dictionary<string, string>();
                    for (int j = 0; j < xn.ChildNodes.Count; j++)
                    {
                        SaleEventProductObj.Add(xn.ChildNodes[j].Name, xn.ChildNodes[j].InnerText);
                    }
                }
                if (xn.Name == "LEFT_TIME")
                {
                    GlobalVariable.c_gv.HolidaySaleEventLeftTime = int.Parse(xn.InnerText.ToString());
                    GlobalVariable.c_gv.HolidaySaleEndTime = DateTime.UtcNow.AddSeconds(GlobalVariable.c_gv.HolidaySaleEventLeftTime);
                }
                if (xn.Name == "START_TIME")
                {
                    double startTime = 0;

                    startTime = double.Parse(xn.InnerText.ToString());

                    // Seconds since the Unix epoch, so 86400 gives 1970-01-02 00:00. This DateTime
                    // has Kind Unspecified, while the LEFT_TIME branch builds its value from
                    // DateTime.UtcNow.
                    GlobalVariable.c_gv.HolidaySaleStartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(startTime);
                }
                if (xn.Name == "END_TIME")
                {
                    double endTime = 0;

                    endTime = double.Parse(xn.InnerText.ToString());

                    GlobalVariable.c_gv.HolidaySaleEndTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(endTime);
                }
                // Only "1" sets the purchased flag; this method never clears it.
                if (xn.Name == "EV_PAYING_USER")
                {
                    if (xn.InnerText.ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsHolidaySaleProductPurchased = true;
                    }
                }
                if (xn.Name == "MIN_VERSION")
                {
                    // int.Parse throws FormatException on non-integer text, which stops the
                    // remaining children and every loader after this one in LoadMyInfo_nf.
                    GlobalVariable.c_gv.HolidaySaleEventMinVersion = int.Parse(xn.InnerText.ToString());
                }
            }
        }

        /// <summary>
        /// Same pattern as the holiday sale parser, applied to the Thanksgiving globals.
        /// REWARD_START_TIME and REWARD_END_TIME are epoch seconds. Whichever of LEFT_TIME and
        /// REWARD_END_TIME comes later sets ThanksgivingEndTime. SALE_ENABLED is the only flag here
        /// that can be switched off.
        /// </summary>
        private static void ParseXMLThanksgivingEvent(XmlNode xmlNode)
        {
            for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
            {
                XmlNode xn = xmlNode.ChildNodes[i];
                if (xn.Name == "SALE_ENABLED")
                {
                    if (xn.InnerText.ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsThanksgivingEventSaleEnabled = true;
                    }
                    else
                    {
                        GlobalVariable.c_gv.IsThanksgivingEventSaleEnabled = false;
                    }
                }
                if (xn.Name == "SALE_PRODUCT_INFO" && xn.ChildNodes.Count > 0)
                {
                    SaleEventProductObj = new Dictionary<string, string>();
                    for (int j = 0; j < xn.ChildNodes.Count; j++)
                    {
                        SaleEventProductObj.Add(xn.ChildNodes[j].Name, xn.ChildNodes[j].InnerText);
                    }
                }
                if (xn.Name == "LEFT_TIME")
                {
                    GlobalVariable.c_gv.ThanksgivingEventLeftTime = int.Parse(xn.InnerText.ToString());
                    GlobalVariable.c_gv.ThanksgivingEndTime = DateTime.UtcNow.AddSeconds(GlobalVariable.c_gv.ThanksgivingEventLeftTime);
                }
                if (xn.Name == "REWARD_START_TIME")
                {
                    double startTime = 0;

                    startTime = double.Parse(xn.InnerText.ToString());

                    GlobalVariable.c_gv.ThanksgivingStartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(startTime);
                }
                if (xn.Name == "REWARD_END_TIME")
                {
                    double endTime = 0;

                    endTime = double.Parse(xn.InnerText.ToString());

                    GlobalVariable.c_gv.ThanksgivingEndTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(endTime);
                }
                if (xn.Name == "EV_PAYING_USER")
                {
                    if (xn.InnerText.ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsThanksgivingProductPurchased = true;
                    }
                }
                if (xn.Name == "REWARD_ENABLED")
                {
                    if (xn.InnerText.ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsThanksgivingEventRewardEnabled = true;
                    }
                }
                if (xn.Name == "REWARD_TODAY")
                {
                    GlobalVariable.c_gv.ThanksgivingRewardToday = int.Parse(xn.InnerText.ToString());
                }
                // REWARD_DAYS is a '|'-separated list, so "1|3|4" appends 1, 3 and 4 to
                // ThanksgivingRewardedDays. The list is appended to rather than cleared, so
                // parsing the same reply twice adds each day twice. An empty piece, as in "1||3",
                // makes int.Parse throw.
                if (xn.Name == "REWARD_DAYS" && xn.InnerText.ToString() != string.Empty && xn.InnerText != null)
                {
                    string[] tempDays = xn.InnerText.ToString().Split(new char[] { '|' });
                    for (int j = 0; j < tempDays.Length; j++)
                    {
                        GlobalVariable.c_gv.ThanksgivingRewardedDays.Add(int.Parse(tempDays[j]));
                    }
                }
            }
        }

        /// <summary>
        /// Sets the Black Friday flags and times from child elements. SOLD_OUT and a filled
        /// SALE_PRODUCT_INFO only switch their flags on. LEFT_TIME stores the raw seconds without
        /// computing an end time, unlike the holiday sale parser.
        /// </summary>
        private static void ParseXMLBlackFridayEvent(XmlNode xmlNode)
        {
            for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
            {
                XmlNode xn = xmlNode.ChildNodes[i];
                if (xn.Name == "ENABLED")
                {
                    if (xn.InnerText.ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsBlackFridayEventEnabled = true;
                    }
                    else
                    {
                        GlobalVariable.c_gv.IsBlackFridayEventEnabled = false;
                    }
                }
                if (xn.Name == "SOLD_OUT")
                {
                    if (xn.InnerText.ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsBlackFridayProductSoldOut = true;
                    }
                }
                if (xn.Name == "SALE_PRODUCT_INFO" && xn.ChildNodes.Count > 0)
                {
                    SaleEventProductObj = new Dictionary<string, string>();
                    for (int j = 0; j < xn.ChildNodes.Count; j++)
                    {
                        SaleEventProductObj.Add(xn.ChildNodes[j].Name, xn.ChildNodes[j].InnerText);
                    }
                    GlobalVariable.c_gv.IsBlackFridayProductRefreshed = true;
                }
                if (xn.Name == "START_TIME")
                {
                    double startTime = 0;

                    startTime = double.Parse(xn.InnerText.ToString());

                    GlobalVariable.c_gv.BlackFridayStartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(startTime);
                }
                if (xn.Name == "END_TIME")
                {
                    double endTime = 0;

                    endTime = double.Parse(xn.InnerText.ToString());

                    GlobalVariable.c_gv.BlackFridayEndTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(endTime);
                }
                if (xn.Name == "LEFT_TIME")
                {
                    GlobalVariable.c_gv.BlackFridayEventLeftTime = int.Parse(xn.InnerText.ToString());
                }
            }
        }

        /// <summary>
        /// Mirrors the Black Friday parser field for field, writing the Cyber Monday globals
        /// instead.
        /// </summary>
        private static void ParseXMLCyberMondayEvent(XmlNode xmlNode)
        {
            for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
            {
                XmlNode xn = xmlNode.ChildNodes[i];
                if (xn.Name == "ENABLED")
                {
                    if (xn.InnerText.ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsCyberMondayEventEnabled = true;
                    }
                    else
                    {
                        GlobalVariable.c_gv.IsCyberMondayEventEnabled = false;
                    }
                }
                if (xn.Name == "SOLD_OUT")
                {
                    if (xn.InnerText.ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsCyberMondayProductSoldOut = true;
                    }
                }
                if (xn.Name == "SALE_PRODUCT_INFO" && xn.ChildNodes.Count > 0)
                {
                    SaleEventProductObj = new Dictionary<string, string>();
                    for (int j = 0; j < xn.ChildNodes.Count; j++)
                    {
                        SaleEventProductObj.Add(xn.ChildNodes[j].Name, xn.ChildNodes[j].InnerText);
                    }
                    GlobalVariable.c_gv.IsCyberMondayProductRefreshed = true;
                }
                if (xn.Name == "START_TIME")
                {
                    double startTime = 0;

                    startTime = double.Parse(xn.InnerText.ToString());

                    GlobalVariable.c_gv.CyberMondayStartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(startTime);
                }
                if (xn.Name == "END_TIME")
                {
                    double endTime = 0;

                    endTime = double.Parse(xn.InnerText.ToString());

                    GlobalVariable.c_gv.CyberMondayEndTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(endTime);
                }
                if (xn.Name == "LEFT_TIME")
                {
                    GlobalVariable.c_gv.CyberMondayEventLeftTime = int.Parse(xn.InnerText.ToString());
                }
            }
        }

        /// <summary>
        /// Notices depend on child order. ENABLED "1" creates NoticeObj; any other ENABLED value
        /// returns at once without calling NoticeManager. LIST rows are then added by position, so
        /// LIST has to follow an ENABLED "1" in the reply, because NoticeObj is null until then.
        /// </summary>
        private static void LoadXMLNoticeInfo(XmlDocument xmlDoc)
        {
            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("NOTICE");

            NoticeObj = null;

            if (xmlNodeList != null)
            {
                foreach (XmlNode onXmlNode in xmlNodeList)
                {
                    for (int i = 0; i < onXmlNode.ChildNodes.Count; i++)
                    {
                        XmlNode xn = onXmlNode.ChildNodes[i];
                        if (xn.Name == "ENABLED")
                        {
                            if (xn.InnerText.ToString() == "1")
                            {
                                NoticeObj = new Dictionary<int, Dictionary<string, string>>();
                            }
                            else
                            {
                                return;
                            }
                        }
                        if (xn.Name == "LIST" && xn.ChildNodes.Count > 0)
                        {
                            for (int j = 0; j < xn.ChildNodes.Count; j++)
                            {
                                Dictionary<string, string> tempObj = new Dictionary<string, string>();
                                for (int k = 0; k < xn.ChildNodes[j].Attributes.Count; k++)
                                {
                                    tempObj.Add(xn.ChildNodes[j].Attributes.Item(k).Name, xn.ChildNodes[j].Attributes.Item(k).InnerText);
                                }
                                NoticeObj.Add(j, tempObj);
                            }
                        }
                    }
                }
                // With no ENABLED child at all, NoticeObj stays null and the manager receives
                // null.
                NoticeManager.instance.SetNoticeItemList(NoticeObj);
            }
        }

        #region specification For Freespin
        /// <summary>
        /// The three spec loaders in this region share one shape. The table is replaced first, so a
        /// missing element leaves it empty, and each child becomes a row of attribute names to
        /// text, keyed by position.
        /// </summary>
        private static void LoadXMLDailyFreeSpinSpecInfo(XmlDocument xmlDoc)
        {
            DailyFreeSpinInfoObj = new Dictionary<int, Dictionary<string, string>>();

            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("SPEC_DAILY_FREE_SPIN");

            if (xmlNodeList == null || xmlNodeList.Count == 0)
            {
                return;
            }

            foreach (XmlNode onXmlNode in xmlNodeList)
            {
                for (int j = 0; j < onXmlNode.ChildNodes.Count; j++)
                {
                    DailyFreeSpinInfoObj[j] = new Dictionary<string, string>();

                    for (int k = 0; k < onXmlNode.ChildNodes[j].Attributes.Count; k++)
                    {
                        DailyFreeSpinInfoObj[j].Add(onXmlNode.ChildNodes[j].Attributes.Item(k).Name.ToString(), onXmlNode.ChildNodes[j].Attributes.Item(k).InnerText.ToString());
                    }
                }
            }
        }

        private static void LoadXMLDailyJewelSpinSpecInfo(XmlDocument xmlDoc)
        {
            DailyJewelSpinInfoObj = new Dictionary<int, Dictionary<string, string>>();

            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("SPEC_DAILY_JEWEL_SPIN");

            if (xmlNodeList == null || xmlNodeList.Count == 0)
            {
                return;
            }

            foreach (XmlNode onXmlNode in xmlNodeList)
            {
                for (int j = 0; j < onXmlNode.ChildNodes.Count; j++)
                {
                    DailyJewelSpinInfoObj[j] = new Dictionary<string, string>();

                    for (int k = 0; k < onXmlNode.ChildNodes[j].Attributes.Count; k++)
                    {
                        DailyJewelSpinInfoObj[j].Add(onXmlNode.ChildNodes[j].Attributes.Item(k).Name.ToString(), onXmlNode.ChildNodes[j].Attributes.Item(k).InnerText.ToString());
                    }
                }
            }
        }

        private static void LoadXMLRespinSpecInfo(XmlDocument xmlDoc)
        {
            RetrySpinInfoObj = new Dictionary<int, Dictionary<string, string>>();

            XmlNodeList xmlNodeList = xmlDoc.GetElementsByTagName("SPEC_RETRY_SPIN");

            if (xmlNodeList == null || xmlNodeList.Count == 0)
            {
                return;
            }

            foreach (XmlNode onXmlNode in xmlNodeList)
            {
                for (int j = 0; j < onXmlNode.ChildNodes.Count; j++)
                {
                    RetrySpinInfoObj[j] = new Dictionary<string, string>();

                    for (int k = 0; k < onXmlNode.ChildNodes[j].Attributes.Count; k++)
                    {
                        RetrySpinInfoObj[j].Add(onXmlNode.ChildNodes[j].Attributes.Item(k).Name.ToString(), onXmlNode.ChildNodes[j].Attributes.Item(k).InnerText.ToString());
                    }
                }
            }
        }
        #endregion 

        /// <summary>
        /// Rebuilds the session from documents c_local saved during an earlier online load. User
        /// info is parsed first because the TBOX loader's offline branch reads tbox_ entries from
        /// userInfo. A missing document or empty section returns false and leaves whatever was
        /// already parsed in place. Only a full success loads the score list and sets bParsingEnd.
        /// </summary>
        public static bool loadLocalDataForNetOffline()
        {
            LocalSaveObj.InitLocalPacketStream();

            XmlDocument userInfoXmlDoc = LocalSaveObj.GetUserInfoXML();

            if (userInfoXmlDoc == null)
            {
                return false;
            }
            else
            {
                LoadXMLUserInfo(userInfoXmlDoc);
            }

            XmlDocument itemInfoXmlDoc = LocalSaveObj.GetItemInfoXML();
            XmlDocument coinInfoXmlDoc = LocalSaveObj.GetCoinInfoXML();
            XmlDocument tboxInfoXmlDoc = LocalSaveObj.GetTboxInfoXML();

            if (itemInfoXmlDoc == null || coinInfoXmlDoc == null || tboxInfoXmlDoc == null)
            {
                return false;
            }

            // All three loaders run even if an earlier one fails, so a later failure still leaves
            // the earlier sections replaced.
            bool itemLoadSucc = LoadXMLItemInfoList(itemInfoXmlDoc);
            bool coinLoadSucc = LoadXMLCoinInfoList(coinInfoXmlDoc);
            bool tboxLoadSucc = LoadXMLTBOXInfoList(tboxInfoXmlDoc);

            if (itemLoadSucc == false || coinLoadSucc == false || tboxLoadSucc == false)
            {
                return false;
            }

            LocalSaveObj.LoadScoreInfo();

            GlobalVariable.c_gv.bParsingEnd = true;

            return true;
        }

        public static void UpdateLocalUserInfo()
        {
            if (userInfo == null)
            {
                Debug.LogWarning("UpdateLocalUserInfo : userInfo is null");
                return;
            }
        }

        /// <summary>
        /// Posts the locally stored packet stream once a local packet file exists. A guest
        /// identifies itself by ccid and unique id, and a Facebook user by uid and access token.
        /// Both send the fixed userversion and device strings plus the packet JSON, and pass the
        /// integers 56 and 55 to setPost as given. Any other user type sends nothing.
        /// </summary>
        public static void SyncLocalPacket()
        {
            if (!LocalSaveObj.IsExistLocalPacketFile())
            {
                return;
            }

            LocalUserType userType = c_data.getLocalUserType();
            String userID = c_data.getLocaluserID();

            Dictionary<string, string> sendObj = new Dictionary<string, string>();

            if (userType == LocalUserType.GUser)
            {
                sendObj.Add("ccid", userID);
                sendObj.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
                sendObj.Add("userversion", "162");
                sendObj.Add("device", "android");
                sendObj.Add("game_data", LocalSaveObj.GetLocalPacketJsonString());

                c_network.setPost(DorteRia.Define.c_url.LOCAL_GUEST_SYNC, sendObj, 56, false);
            }
            else if (userType == LocalUserType.FBUser)
            {
                sendObj.Add("uid", userID);
                sendObj.Add("access_token", c_facebook.s_userAccessToken);
                sendObj.Add("userversion", "162");
                sendObj.Add("device", "android");
                sendObj.Add("game_data", LocalSaveObj.GetLocalPacketJsonString());

                c_network.setPost(DorteRia.Define.c_url.LOCAL_FB_SYNC, sendObj, 55, false);
            }
        }

        /// <summary>
        /// Queues an open-gate packet for later sync and remembers the gate. tid is 1-based, so tid
        /// 4 stores localTBoxInfoIndex 3. The (ushort) cast keeps only the low 16 bits, so a tid
        /// above 65535 wraps.
        /// </summary>
        public static void LocalSaveOpenGate(int tid)
        {
            localPacketOpenGate tempPacket = new localPacketOpenGate();

            tempPacket.ver = 162;
            tempPacket.tid = (ushort)tid;
            localTBoxInfoIndex = tid - 1;

            LocalSaveObj.ReservationLocalPacketData(tempPacket);
        }

        /// <summary>
        /// Marks the gate chosen by LocalSaveOpenGate as opened in userInfo and saves userInfo.
        /// With localTBoxInfoIndex 3 and level_zone "5", tbox_5 becomes "1". The row's opened text
        /// flips to "true" only when tbox_5 already existed; a first-time key is added without
        /// touching the row.
        /// </summary>
        public static void LocalSaveOpenGateComplete()
        {
            String keyZoneLevelValue = "tbox_" + tBoxInfoObj[localTBoxInfoIndex]["level_zone"];

            if (userInfo.ContainsKey(keyZoneLevelValue))
            {
                userInfo[keyZoneLevelValue] = "1";

                if (tBoxInfoObj[localTBoxInfoIndex]["opened"] == "false")
                {
                    tBoxInfoObj[localTBoxInfoIndex]["opened"] = "true";
                }
            }
            else
            {
                userInfo.Add(keyZoneLevelValue, "1");
            }

            LocalSaveObj.SaveUserInfo();
        }

        /// <summary>
        /// Entry point for an XML login reply. It runs every section loader over the same document,
        /// then saves items, coins, TBOX data and user info locally and finally sets bParsingEnd.
        /// LoadXMLUserInfo must run first, because the local user key needs userInfo's ccid and the
        /// game info loader reads its uid. The Boolean results of the section loaders are ignored
        /// here.
        /// </summary>
        public static void LoadMyInfo_nf(String strXMLData)
		{
			
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			c_util.N_LOG ("loadMyInfo_nf");

			LoadXMLUserInfo (xmlDocument);

            // Sets the local save key from the guest ccid before any section is saved; a reply
            // without ccid throws KeyNotFoundException here.
            DorteRia.Data.c_local.LocalUserKey = c_data.setLocalUserKey(LocalUserType.GUser, userInfo["ccid"]);
            LoadXMLGameInfoList (xmlDocument);
			LoadXMLItemInfoList (xmlDocument);
			LoadXMLCoinInfoList (xmlDocument);
			LoadXMLTBOXInfoList (xmlDocument);
			LoadXMLJewelList (xmlDocument);
			LoadXMLCohortInfo (xmlDocument);
			LoadXMLReSpinInfo (xmlDocument);
            LoadXMLAdRewardInfo(xmlDocument);
            LoadXMLSpecProfileFrameInfo(xmlDocument);
            LoadXMLUserProfileFrameInfo(xmlDocument);
            LoadXMLEventsInfo(xmlDocument);
            LoadXMLNoticeInfo(xmlDocument);
            LoadXMLDailyFreeSpinSpecInfo(xmlDocument);
            LoadXMLDailyJewelSpinSpecInfo(xmlDocument);
            LoadXMLRespinSpecInfo(xmlDocument);

            LocalSaveObj.SaveLocalItemInfo();
			LocalSaveObj.SaveLocalCoinInfo();
			LocalSaveObj.SaveLocalTBOXInfo();
			LocalSaveObj.SaveUserInfo();

			// Set last, after the saves, so it marks a login that was both fully parsed and saved.
			GlobalVariable.c_gv.bParsingEnd = true;
		}



		private static void accessData(JSONObject obj) 
		{
			switch (obj.type) 
			{
			case JSONObject.Type.OBJECT:
				for (int i = 0; i < obj.list.Count; i++) 
				{
					string key = (string)obj.keys [i];
                    JSONObject j = (JSONObject)obj.list [i];
					accessData (j);
				}
				break;
			case JSONObject.Type.ARRAY:
                foreach (JSONObject j in obj.list)
				{
					accessData(j);
				}
				break;
			case JSONObject.Type.STRING:
				break;
			case JSONObject.Type.NUMBER:
				break;
			case JSONObject.Type.BOOL:
				break;
			case JSONObject.Type.NULL:
				break;
			}
		}
		
		/// <summary>
		/// Adds the number and string fields of each object inside MYINFO to the userInfo that
		/// LoadMyInfo has just created. Booleans, nulls and nested values are skipped, and numbers
		/// become float text through n.ToString(). A field name already added from the top level of
		/// the reply makes Add throw ArgumentException.
		/// </summary>
		private static void LoadUserInfoByJSON(JSONObject _obj)
		{
			foreach (JSONObject _data in _obj.list)
			{
				for(int idx=0; idx<_data.list.Count; ++idx)
				{
					if(_data.list[idx].IsNumber == true)
					{
						userInfo.Add(_data.keys[idx], _data.list[idx].n.ToString());
                    }
					else if(_data.list[idx].IsString == true)
					{
						userInfo.Add(_data.keys[idx], _data.list[idx].str);
                    }
				}
			}
			
			// Applies the signed_key, event, starter pack, state and cid rules of LoadXMLUserInfo.
			// MOBILE_MAX_LEVEL and the three flags are handled by LoadMyInfo at the top level
			// instead.
			if(userInfo.ContainsKey("signed_key") == true)
			{
				DorteRia.Global.GlobalVariable.c_gv.NETWORK_KEY_OR = userInfo["signed_key"];
				GlobalVariable.c_gv.NETWORK_KEY = DorteRia.Encrypt.c_Encrypted_3DES.DecryptString (GlobalVariable.c_gv.NETWORK_KEY_OR, false, "NETWORK_KEY_SECRET_PLACEHOLDER");
			}
			
			if(userInfo.ContainsKey("valentine_event_left_time") == true)
			{
				DorteRia.Global.GlobalVariable.c_gv.EventLeftTime = float.Parse(userInfo["valentine_event_left_time"]);
			}
			
			if(userInfo.ContainsKey("evt_sale_subject") == true)
			{
				DorteRia.Global.GlobalVariable.c_gv.EventSubject = userInfo["evt_sale_subject"];
			}
			
			if(userInfo.ContainsKey("evt_sale_percentage") == true)
			{
				DorteRia.Global.GlobalVariable.c_gv.EventPercent = userInfo["evt_sale_percentage"];
			}
			
			if(userInfo.ContainsKey("starterpack") == true)
			{
				if(userInfo["starterpack"] == "1")
				{
					DorteRia.Global.GlobalVariable.c_gv.starterPack = 1;
				}else
				{
					DorteRia.Global.GlobalVariable.c_gv.starterPack = 0;
				}
			}else
			{
				DorteRia.Global.GlobalVariable.c_gv.starterPack = 0;
			}

            if (userInfo.ContainsKey("state"))
            {
				DorteRia.Global.GlobalVariable.c_gv.bFirst_play = int.Parse(userInfo["state"]) == 1 ? true : false;
            }

            if (userInfo.ContainsKey("cid"))
            {
                DorteRia.Global.GlobalVariable.c_gv.sCid = userInfo["cid"];
            }
        }
		
		/// <summary>
		/// Rebuilds friendsInfo with one row per FRIENDSINFO array entry, keeping only number and
		/// string fields. It then builds friendsModel the same way loadXMLFriendsList does,
		/// skipping the row whose uid matches the player's. Each row needs every field the c_user
		/// call reads, or building it throws KeyNotFoundException.
		/// </summary>
		private static void LoadFriendInfoByJSON(JSONObject _obj)
		{
            friendsInfo = null;
            friendsInfo = new Dictionary<int, Dictionary<string, string>>();
			
			for(int idx=0; idx<_obj.list.Count; ++idx)
			{
				JSONObject _data = _obj.list[idx];

                friendsInfo[idx] = new Dictionary<string, string>();

				if(_data.type == JSONObject.Type.OBJECT)
				{
					for(int idx2=0; idx2<_data.list.Count; ++idx2)
					{
						if(_data.list[idx2].IsNumber == true)
						{
							friendsInfo[idx].Add(_data.keys[idx2], _data.list[idx2].n.ToString());
						}
						else if(_data.list[idx2].IsString == true)
						{
							friendsInfo[idx].Add(_data.keys[idx2], _data.list[idx2].str);
						}
					}
				}
			}
			
			DorteRia.Global.GlobalVariable.c_gv.iNumOfRankinList = _obj.list.Count;
			
			if(DorteRia.Global.GlobalVariable.c_gv.iNumOfRankinList > 0)
			{
				DorteRia.Global.GlobalVariable.c_gv.friendsModel = null;
				DorteRia.Global.GlobalVariable.c_gv.friendsModel = new DorteRia.Data.Model.c_user[DorteRia.Global.GlobalVariable.c_gv.iNumOfRankinList - 1];
				
				int itemIndex = 0;
				
				for(int idx=0; idx<DorteRia.Global.GlobalVariable.c_gv.iNumOfRankinList; ++idx)
				{
					if(userInfo["uid"] != friendsInfo[idx]["uid"])
					{
						DorteRia.Global.GlobalVariable.c_gv.friendsModel[itemIndex] = new DorteRia.Data.Model.c_user(
                           1,
                           friendsInfo[idx]["mid"],
						   friendsInfo[idx]["uid"],
						   friendsInfo[idx]["game_level"],
						   friendsInfo[idx]["experience"],
						   friendsInfo[idx]["star_point"],
						   friendsInfo[idx]["wdate"],
						   friendsInfo[idx]["coin"],
						   friendsInfo[idx]["jewel"],
						   friendsInfo[idx]["max_life"],
						   friendsInfo[idx]["fb_credit"],
						   friendsInfo[idx]["fb_fname"],
						   friendsInfo[idx]["fb_name"],
						   friendsInfo[idx]["fb_imgsrc"],
						   friendsInfo[idx]["total_spend"],
						   friendsInfo[idx]["neighbor_count"],
						   friendsInfo[idx]["life_reward_date"],
						   friendsInfo[idx]["start_unix_time"],
						   friendsInfo[idx]["level_zone"],
						   null,
						   null,
						   null,
						   null,
						   null,
						   null,
						   friendsInfo[idx]["sendable"],
						   friendsInfo[idx]["waiting"],
						   friendsInfo[idx]["life"]);
							   
						itemIndex ++;
					}
				}
			}
		}
		
		/// <summary>
		/// Rebuilds gameInfoObj and rankInfoObj from the GAMEINFO array. The number and string
		/// fields of each level become the level row, and a RANKINFO array inside a nested object
		/// becomes that level's rank entries. Rank entries for the player's uid, or carrying ccid,
		/// are copied into the local score list, which is recreated first and saved once at the
		/// end.
		/// </summary>
		private static void LoadGameInfoByJSON(JSONObject _obj)
		{
            int maxLevelCount = 0;
            if (userInfo.ContainsKey("MOBILE_MAX_LEVEL"))
            {
                maxLevelCount = int.Parse(userInfo["MOBILE_MAX_LEVEL"]);
            }
            else
            {
                maxLevelCount = GAME_DEFINE.MaxLevel;
            }
            string tempValue_uid = userInfo["uid"];

            LocalSaveObj.CreateScoreInfo(maxLevelCount);

            gameInfoObj = null;
            gameInfoObj = new Dictionary<int, Dictionary<string, string>>();
            rankInfoObj = new Dictionary<int, Dictionary<int, Dictionary<string, string>>>();

			for(int idx=0; idx<_obj.list.Count; ++idx)
			{
                gameInfoObj[idx] = new Dictionary<string, string>();
                rankInfoObj[idx] = new Dictionary<int, Dictionary<string, string>>();

                JSONObject _data = _obj.list[idx];

				if(_data.type == JSONObject.Type.OBJECT)
				{
					for(int idx2=0; idx2<_data.list.Count; ++idx2)
					{
						JSONObject _data2 = _data.list[idx2];
						
						if(_data2.type == JSONObject.Type.STRING)
						{
							gameInfoObj[idx].Add(_data.keys[idx2], _data2.str);
						}
						if(_data2.type == JSONObject.Type.NUMBER)
						{
							gameInfoObj[idx].Add(_data.keys[idx2], _data2.n.ToString());
						}
						
						if(_data2.type == JSONObject.Type.OBJECT)
						{
							for(int idx3=0; idx3<_data2.list.Count; ++idx3)
							{
								JSONObject _data3 = _data2.list[idx3];
								
								// Only arrays keyed RANKINFO inside a nested object are read;
								// other nested keys are ignored.
								if(_data3.type == JSONObject.Type.ARRAY && _data2.keys[idx3] == "RANKINFO")
								{
                                    for (int idx4 = 0; idx4 < _data3.list.Count; ++idx4)
                                    {
                                        JSONObject _data4 = _data3.list[idx4];

                                        rankInfoObj[idx][idx4] = new Dictionary<string, string>();

										if(_data4.type == JSONObject.Type.OBJECT)
										{
											for(int idx5=0; idx5<_data4.list.Count; ++idx5)
											{
												JSONObject _data5 = _data4.list[idx5];
												
												if(_data5.type == JSONObject.Type.STRING)
												{
                                                    rankInfoObj[idx][idx4].Add(_data4.keys[idx5], _data5.str);
												}
												if(_data5.type == JSONObject.Type.NUMBER)
												{
                                                    rankInfoObj[idx][idx4].Add(_data4.keys[idx5], _data5.n.ToString());
												}
											}
                                            if (rankInfoObj[idx][idx4].ContainsKey("uid") && string.Compare(tempValue_uid, rankInfoObj[idx][idx4]["uid"]) == 0)
                                            {
                                                LocalSaveObj.UpdateScoreInfo(rankInfoObj[idx][idx4]["gid"], rankInfoObj[idx][idx4]["best_score"], rankInfoObj[idx][idx4]["star_point"]);
                                            }
                                            else if (rankInfoObj[idx][idx4].ContainsKey("ccid"))
                                            {
                                                LocalSaveObj.UpdateScoreInfo(rankInfoObj[idx][idx4]["gid"], rankInfoObj[idx][idx4]["best_score"], rankInfoObj[idx][idx4]["star_point"]);
                                            }
                                        
                                        }
									}
								}
							}
						}
					}
				}
			}

            LocalSaveObj.SaveScoreInfo();
		}
		
		/// <summary>
		/// Builds MCObj from the object values nested in each MESSAGEINFO entry. messageCount
		/// tracks the row index apart from the loops because only object values add a row: two
		/// entries holding one object each give rows 0 and 1 and an iNumOfMail of 2.
		/// </summary>
		private static void LoadMessageInfoByJSON(JSONObject _obj)
		{
            MCObj = null;
            MCObj = new List<Dictionary<string, string>>();
			int messageCount = 0;

            for (int idx=0; idx < _obj.list.Count; ++idx)
			{
				JSONObject _data = _obj.list[idx];
			
				if(_data.type == JSONObject.Type.OBJECT)
				{
					for(int idx2=0; idx2<_data.list.Count; ++idx2)
					{
						JSONObject _data2 = _data.list[idx2];
						
						if(_data2.type == JSONObject.Type.OBJECT)
						{

                            MCObj.Add(new Dictionary<string, string>());

							for(int idx3=0; idx3<_data2.list.Count; ++idx3)
							{
                                JSONObject _data3 = _data2.list[idx3];

                                if (_data3.type == JSONObject.Type.STRING)
                                {
                                    MCObj[messageCount].Add(_data2.keys[idx3], _data3.str);
                                }
                                if (_data3.type == JSONObject.Type.NUMBER)
                                {
                                    MCObj[messageCount].Add(_data2.keys[idx3], _data3.n.ToString());
                                }
							}
							
							messageCount++;
						}
					}
				}
			}
			
			DorteRia.Global.GlobalVariable.c_gv.iNumOfMail = MCObj.Count;
		}
		
		/// <summary>
		/// Rebuilds the three TBOX tables from the TBOXINFO array. Scalar fields become the TBOX
		/// row, and the STARKEYINFO and KEYSENDER arrays inside a nested object become its star key
		/// and key sender entries. Unlike the XML loader, this one does no offline reconciliation
		/// with userInfo.
		/// </summary>
		private static void LoadTBoxInfoByJSON(JSONObject _obj)
		{
            starKeyInfoObj = new Dictionary<int, Dictionary<int, Dictionary<string, string>>>();
            keySenderInfoObj = new Dictionary<int, Dictionary<int, Dictionary<string, string>>>();
            tBoxInfoObj = new Dictionary<int, Dictionary<string, string>>();

            for (int idx=0; idx < _obj.list.Count; ++idx)
			{
                starKeyInfoObj[idx] = new Dictionary<int, Dictionary<string, string>>();
                keySenderInfoObj[idx] = new Dictionary<int, Dictionary<string, string>>();
                tBoxInfoObj[idx] = new Dictionary<string, string>();

                JSONObject _data = _obj.list[idx];

                for (int idx2=0; idx2 < _data.list.Count; ++idx2)
                {
                    JSONObject _data2 = _data.list[idx2];
					
					if(_data2.type == JSONObject.Type.STRING)
					{
						tBoxInfoObj[idx].Add(_data.keys[idx2], _data2.str);
					}
					if(_data2.type == JSONObject.Type.NUMBER)
					{
						tBoxInfoObj[idx].Add(_data.keys[idx2], _data2.n.ToString());
                    }

                    if (_data2.type == JSONObject.Type.OBJECT)
                    {
                        for (int idx3 = 0; idx3 < _data2.list.Count; ++idx3)
                        {
                            JSONObject _data3 = _data2.list[idx3];
                            String keykeykey = _data2.keys[idx3];

                            // Both arrays are matched by key name inside any nested object of the
                            // entry, so their order in the reply does not matter.
                            if (_data2.keys[idx3] == "STARKEYINFO")
                            {
                                for (int idx4 = 0; idx4<_data3.list.Count; ++idx4)
                                {
                                    JSONObject _data4 = _data3.list[idx4];

                                    starKeyInfoObj[idx][idx4] = new Dictionary<string, string>();

                                    for (int idx5 = 0; idx5<_data4.list.Count; ++idx5)
									{
										JSONObject _data5 = _data4.list[idx5];
																				
										if(_data5.type == JSONObject.Type.STRING)
										{
                                            starKeyInfoObj[idx][idx4].Add(_data4.keys[idx5], _data5.str);
										}
										if(_data5.type == JSONObject.Type.NUMBER)
										{
                                            starKeyInfoObj[idx][idx4].Add(_data4.keys[idx5], _data5.n.ToString());
										}
									}
								}
							}
							
							if(_data2.keys[idx3] == "KEYSENDER")
							{
                                for (int idx4 = 0; idx4<_data3.list.Count; ++idx4)
                                {
                                    JSONObject _data4 = _data3.list[idx4];

                                    keySenderInfoObj[idx][idx4] = new Dictionary<string, string>();

                                    for (int idx5 = 0; idx5 < _data4.list.Count; ++idx5)
									{
										JSONObject _data5 = _data4.list[idx5];
																				
										if(_data5.type == JSONObject.Type.STRING)
										{
                                            keySenderInfoObj[idx][idx4].Add(_data4.keys[idx5], _data5.str);
										}
										if(_data5.type == JSONObject.Type.NUMBER)
										{
                                            keySenderInfoObj[idx][idx4].Add(_data4.keys[idx5], _data5.n.ToString());
										}
									}
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Public because the welcome back, ad reward and Thanksgiving reward parsers reload items
		/// through it too. Rows follow array order, itemModel stays null when the array is empty,
		/// and each row must hold the six fields the c_item call reads.
		/// </summary>
		public static void LoadItemInfoByJSON(JSONObject _obj)
		{
            if (ItemInfoObj != null)
            {
                ItemInfoObj.Clear();
                ItemInfoObj = null;
            }
            ItemInfoObj = new Dictionary<int, Dictionary<string, string>>();
            
			int t_i = 0;
			foreach(JSONObject _data in _obj.list)
			{
                ItemInfoObj[t_i] = new Dictionary<string, string>();

				for(int t_i2=0; t_i2<_data.list.Count; ++t_i2)
				{
					if(_data.list[t_i2].IsNumber == true)
					{
						ItemInfoObj[t_i].Add(_data.keys[t_i2], _data.list[t_i2].n.ToString());
					}
					else if(_data.list[t_i2].IsString == true)
					{
						ItemInfoObj[t_i].Add(_data.keys[t_i2], _data.list[t_i2].str);
					}
				}
				t_i++;
			}
			
			GlobalVariable.c_gv.itemModel = null;
			if(t_i > 0)
			{
				GlobalVariable.c_gv.itemModel = new DorteRia.Data.Model.c_item[t_i];
				
				for(int idx=0; idx<t_i; ++idx)
				{
					GlobalVariable.c_gv.itemModel[idx] = new DorteRia.Data.Model.c_item(
						ItemInfoObj[idx]["item_name"],
						ItemInfoObj[idx]["price"],
						ItemInfoObj[idx]["price_type"],
						ItemInfoObj[idx]["unlock_level"],
						ItemInfoObj[idx]["item_index"],
						ItemInfoObj[idx]["leftCount"]);
				}
			}
		}
		
		/// <summary>
		/// JSON counterpart of LoadXMLJewelList, with the same sale_event rule: any row with "1"
		/// turns isSaleEvent on, and every row must carry the field.
		/// </summary>
		private static void LoadJewelInfoByJSON(JSONObject _obj)
		{
            JewelInfoObj = new Dictionary<int, Dictionary<string, string>>();
            int t_i = 0;
            foreach(JSONObject _data in _obj.list)
            {
                JewelInfoObj[t_i] = new Dictionary<string, string>();
				for(int t_i2=0; t_i2<_data.list.Count; ++t_i2)
				{
					if(_data.list[t_i2].IsNumber == true)
					{
						JewelInfoObj[t_i].Add(_data.keys[t_i2], _data.list[t_i2].n.ToString());
					}
					else if(_data.list[t_i2].IsString == true)
					{
						JewelInfoObj[t_i].Add(_data.keys[t_i2], _data.list[t_i2].str);
					}
				}
				
				t_i++;
			}
			
			for(int t_i2=0; t_i2<JewelInfoObj.Count; ++t_i2)
			{
				if(JewelInfoObj[t_i2]["sale_event"] == "1")
				{
					DorteRia.Global.GlobalVariable.c_gv.isSaleEvent = true;
				}
			}
		}
        
		/// <summary>
		/// The SPOJEWELPRICEINFO array is read by position. Entry 0 fills userCohortInfo and first
		/// sets isCohort false. Each later entry, while left_time is positive, sets isCohort true
		/// and replaces userCohortItemInfo. [{left_time: 600}, {item fields}] ends with isCohort
		/// true and cohortLeftTime 600, while a one-entry array leaves isCohort false. left_time
		/// must parse as an integer or int.Parse throws.
		/// </summary>
		private static void LoadCohortInfoByJSON(JSONObject _obj)
		{
            if (userCohortInfo != null)
            {
                userCohortInfo.Clear();
                userCohortInfo = null;
            }

            userCohortInfo = new Dictionary<string, string>();
            int t_i = 0;
            foreach (JSONObject _data in _obj.list)
            {
                if (t_i == 0)
                {
                    for (int t_i2 = 0; t_i2 < _data.list.Count; ++t_i2)
                    {
                        if (_data.list[t_i2].IsNumber == true)
                        {
                            userCohortInfo.Add(_data.keys[t_i2], _data.list[t_i2].n.ToString());
                        }
                        else if (_data.list[t_i2].IsString == true)
                        {
                            userCohortInfo.Add(_data.keys[t_i2], _data.list[t_i2].str);
                        }
                    }


                    GlobalVariable.c_gv.isCohort = false;
                    GlobalVariable.c_gv.cohortLeftTime = float.Parse(userCohortInfo["left_time"]);
                }
                else
                {
                    if (int.Parse(userCohortInfo["left_time"]) > 0)
                    {
                        GlobalVariable.c_gv.isCohort = true;
                        GlobalVariable.c_gv.cohortLeftTime = float.Parse(userCohortInfo["left_time"]);
                        if (userCohortItemInfo != null)
                        {
                            userCohortItemInfo.Clear();
                            userCohortItemInfo = null;

                        }
                        userCohortItemInfo = new Dictionary<string, string>();

                        for (int t_i2 = 0; t_i2 < _data.list.Count; ++t_i2)
                        {
                            if (_data.list[t_i2].IsNumber == true)
                            {
                                userCohortItemInfo.Add(_data.keys[t_i2], _data.list[t_i2].n.ToString());
                            }
                            else if (_data.list[t_i2].IsString == true)
                            {
                                userCohortItemInfo.Add(_data.keys[t_i2], _data.list[t_i2].str);
                            }
                        }
                    }
                    else
                    {
                        GlobalVariable.c_gv.isCohort = false;
                        GlobalVariable.c_gv.cohortLeftTime = float.Parse(userCohortInfo["left_time"]);
                    }
                }
                t_i++;
            }
		}
		
		/// <summary>
		/// JSON counterpart of LoadXMLCoinInfoList; an empty array leaves an empty table instead of
		/// keeping the old one.
		/// </summary>
		private static void LoadCoinInfoByJSON(JSONObject _obj)
		{
            CoinInfoObj = new Dictionary<int, Dictionary<string, string>>();
            int t_i = 0;

            foreach(JSONObject _data in _obj.list)
            {
                CoinInfoObj[t_i] = new Dictionary<string, string>();
				for(int t_i2=0; t_i2<_data.list.Count; ++t_i2)
				{
					if(_data.list[t_i2].IsNumber == true)
					{
						CoinInfoObj[t_i].Add(_data.keys[t_i2], _data.list[t_i2].n.ToString());
					}
					else if(_data.list[t_i2].IsString == true)
					{
						CoinInfoObj[t_i].Add(_data.keys[t_i2], _data.list[t_i2].str);
					}
				}
				t_i++;
			}
		}

        /// <summary>
        /// RESPIN is read as one flat object, unlike the array sections, and then sets the same
        /// spin globals as the XML loader.
        /// </summary>
        private static void LoadRespinByJSON(JSONObject _obj)
        {
            

            if (ReSpinInfoObj != null)
            {
                ReSpinInfoObj.Clear();
                ReSpinInfoObj = null;
            }

            ReSpinInfoObj = new Dictionary<string, string>();

            for (int t_i = 0; t_i < _obj.list.Count; ++t_i)
            {
                JSONObject _data = _obj.list[t_i];

                if (_obj.list[t_i].type == JSONObject.Type.NUMBER)
                {
                    ReSpinInfoObj.Add(_obj.keys[t_i], _obj.list[t_i].n.ToString());
                }
                if (_obj.list[t_i].type == JSONObject.Type.STRING)
                {
                    ReSpinInfoObj.Add(_obj.keys[t_i], _obj.list[t_i].str);
                }
            }

            if (ReSpinInfoObj.ContainsKey("spin"))
            {
                GlobalVariable.c_gv.IngameDailySpin = int.Parse(ReSpinInfoObj["spin"]);
            }
            if (ReSpinInfoObj.ContainsKey("leftTime"))
            {
                GlobalVariable.c_gv.IngameDailySpinLeftTime = float.Parse(ReSpinInfoObj["leftTime"]);
            }
        }

        /// <summary>
        /// SORRY_POPUP is a flat object stored as row 0, the same key the first child gets in the
        /// XML loader.
        /// </summary>
        private static void LoadSorryByJSON(JSONObject _obj)
        {

            SorryInfoObj = new Dictionary<int, Dictionary<string, string>>();
            SorryInfoObj[0] = new Dictionary<string, string>();

            for (int t_i = 0; t_i < _obj.list.Count; ++t_i)
            {
                JSONObject _data = _obj.list[t_i];
                if (_obj.list[t_i].type == JSONObject.Type.NUMBER)
                {
                    SorryInfoObj[0].Add(_obj.keys[t_i], _obj.list[t_i].n.ToString());
                }
                if (_obj.list[t_i].type == JSONObject.Type.STRING)
                {
                    SorryInfoObj[0].Add(_obj.keys[t_i], _obj.list[t_i].str);
                }
            }
        }

        /// <summary>
        /// The manager is updated even for an empty array, in which case it receives an empty
        /// table.
        /// </summary>
        private static void LoadAdRewardByJSON(JSONObject _obj)
        {
            AdRewardInfoObj = new Dictionary<int, Dictionary<string, string>>();

            if (_obj.list.Count > 0)
            {
                for (int idx = 0; idx < _obj.list.Count; ++idx)
                {
                    JSONObject _data = _obj.list[idx];
                    AdRewardInfoObj[idx] = new Dictionary<string, string>();

                    for (int idx2 = 0; idx2 < _data.list.Count; ++idx2)
                    {
                        if (_data.list[idx2].IsNumber == true)
                        {
                            AdRewardInfoObj[idx].Add(_data.keys[idx2].ToString(), _data.list[idx2].n.ToString());
                        }
                        else if (_data.list[idx2].IsString == true)
                        {
                            AdRewardInfoObj[idx].Add(_data.keys[idx2].ToString(), _data.list[idx2].str);
                        }
                    }
                }
            }
            AdRewardManager.instance.SetAdRewardInfo(AdRewardInfoObj);
        }

        /// <summary>
        /// A row is created for every entry, so a non-object entry leaves an empty row at its
        /// position.
        /// </summary>
        private static void LoadSpecProfileFrameByJSON(JSONObject _obj)
        {
            ProfileFrameInfoObj = new Dictionary<int, Dictionary<string, string>>();

            for (int i = 0; i < _obj.list.Count; ++i)
            {
                JSONObject _data = _obj.list[i];
                ProfileFrameInfoObj[i] = new Dictionary<string, string>();

                if (_data.type == JSONObject.Type.OBJECT)
                {
                    for (int j = 0; j < _data.list.Count; ++j)
                    {
                        if (_data.list[j].IsNumber == true)
                        {
                            ProfileFrameInfoObj[i].Add(_data.keys[j], _data.list[j].n.ToString());
                        }
                        else if (_data.list[j].IsString == true)
                        {
                            ProfileFrameInfoObj[i].Add(_data.keys[j], _data.list[j].str);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each entry's profile_frame_id to its selected value, using each value's serialized
        /// text with double quotes removed, so numbers and strings give the same key. An entry
        /// without selected maps to "N", and one without profile_frame_id uses an empty key. A
        /// repeated key throws ArgumentException.
        /// </summary>
        private static void LoadUserProfileFrameByJSON(JSONObject _obj)
        {
            UserProfileFrameInfoObj = new Dictionary<string, string>();

            for (int i = 0; i < _obj.list.Count; ++i)
            {
                JSONObject _data = _obj.list[i];
                string keyString = string.Empty;
                string valueString = "N";
                if (_data.type == JSONObject.Type.OBJECT)
                {
                    for (int j = 0; j < _data.list.Count; ++j)
                    {
                        if (_data.keys[j] == "profile_frame_id")
                        {
                            keyString = _data.list[j].ToString().Replace("\"", string.Empty);
                        }
                        if (_data.keys[j] == "selected")
                        {
                            valueString = _data.list[j].ToString().Replace("\"", string.Empty);
                        }
                    }
                    UserProfileFrameInfoObj.Add(keyString, valueString);
                }
            }
        }

        /// <summary>
        /// Takes only the first field of each entry: its name becomes the key and its serialized
        /// value, quotes removed, becomes the value.
        /// </summary>
        private static void LoadFriendProfileFrameByJSON(JSONObject _obj)
        {
            FriendProfileFrameInfo = new Dictionary<string, string>();

            for (int i = 0; i < _obj.list.Count; ++i)
            {
                JSONObject _data = _obj.list[i];

                string keyString = _data.keys[0].ToString().Replace("\"", string.Empty);
                string valueString = _data.list[0].ToString().Replace("\"", string.Empty);

                FriendProfileFrameInfo.Add(keyString, valueString);
            }
        }

        /// <summary>
        /// Handles the profile frame change reply. Fields are read in reply order and resultData
        /// starts true, so the result gate only affects fields after result. With result 0 first, a
        /// later USER_PROFILE_FRAME is skipped, and without a result field nothing is read at all.
        /// </summary>
        public static void LoadUserProfileFrameInfo(string JSONData)
        {
            JSONObject ojsonObject = new JSONObject(JSONData, -2, false, false);

            bool resultData = true;

            if (ojsonObject.HasField("result") == true)
            {
                for (int i = 0; i < ojsonObject.list.Count; ++i)
                {
                    string key = ojsonObject.keys[i];
                    JSONObject _data = ojsonObject.list[i];

                    if (key == "result")
                    {
                        resultData = _data.n.ToString() == "1" ? true : false;
                    }
                    if (resultData)
                    {
                        if (key == "message")
                        {
                        }

                        if (key == "USER_PROFILE_FRAME")
                        {
                            LoadUserProfileFrameByJSON(_data);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only SALE and BINGO are dispatched; other event keys are ignored.
        /// </summary>
        private static void LoadEventsByJSON(JSONObject _obj)
        {
            for (int i = 0; i < _obj.list.Count; ++i)
            {
                string key = _obj.keys[i];

                if (key == "SALE")
                {
                    ParseHolidaySaleEvent(_obj.list[i]);
                }

                if (key == "BINGO")
                {
                    ParseMetaGameBingoEvent(_obj.list[i]);
                }
            }
        }

        /// <summary>
        /// JSON version of the holiday sale parser. ENABLED and EV_PAYING_USER compare the value's
        /// serialized text with "1", which an unquoted number 1 matches. Time fields accept a
        /// number or a numeric string, and the int cast truncates a fractional LEFT_TIME.
        /// </summary>
        private static void ParseHolidaySaleEvent(JSONObject _obj)
        {
            for (int i = 0; i < _obj.list.Count; ++i)
            {
                string key = _obj.keys[i];
                if (key == "ENABLED")
                {
                    if (_obj.list[i].ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsHolidaySaleEventEnabled = true;
                    }
                    else
                    {
                        GlobalVariable.c_gv.IsHolidaySaleEventEnabled = false;
                    }
                }

                // An empty string serializes as two quote characters, which is how an absent
                // product is recognised.
                if (key == "PRODUCT_INFO" && _obj.list[i].ToString() != "\"\"")
                {
                    SaleEventProductObj = new Dictionary<string, string>();
                    JSONObject _data3 = _obj.list[i];
                    for (int j = 0; j < _data3.list.Count; ++j)
                    {
                        if (_data3.list[j].IsNumber == true)
                        {
                            SaleEventProductObj.Add(_data3.keys[j].ToString(), _data3.list[j].n.ToString());
                        }
                        else if (_data3.list[j].IsString == true)
                        {
                            SaleEventProductObj.Add(_data3.keys[j].ToString(), _data3.list[j].str);
                        }
                    }
                }
                if (key == "LEFT_TIME")
                {
                    if (_obj.list[i].IsNumber == true)
                    {
                        GlobalVariable.c_gv.HolidaySaleEventLeftTime = (int)_obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        GlobalVariable.c_gv.HolidaySaleEventLeftTime = int.Parse(_obj.list[i].str);
                    }
                    // The end time becomes now plus the remaining seconds; an END_TIME later in
                    // the object overwrites it.
                    GlobalVariable.c_gv.HolidaySaleEndTime = DateTime.UtcNow.AddSeconds(GlobalVariable.c_gv.HolidaySaleEventLeftTime);
                }

                if (key == "START_TIME")
                {
                    double startTime = 0;

                    if (_obj.list[i].IsNumber == true)
                    {
                        startTime = _obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        startTime = double.Parse(_obj.list[i].str);
                    }

                    GlobalVariable.c_gv.HolidaySaleStartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(startTime);
                }
                if (key == "END_TIME")
                {
                    double endTime = 0;

                    if (_obj.list[i].IsNumber == true)
                    {
                        endTime = _obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        endTime = double.Parse(_obj.list[i].str);
                    }

                    GlobalVariable.c_gv.HolidaySaleEndTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(endTime);
                }
                if (key == "EV_PAYING_USER")
                {
                    if (_obj.list[i].ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsHolidaySaleProductPurchased = true;
                    }
                }
                if (key == "MIN_VERSION")
                {
                    if (_obj.list[i].IsNumber == true)
                    {
                        GlobalVariable.c_gv.HolidaySaleEventMinVersion = (int)_obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        GlobalVariable.c_gv.HolidaySaleEventMinVersion = int.Parse(_obj.list[i].str);
                    }
                }
            }
        }

        /// <summary>
        /// JSON version of the Thanksgiving parser, with the same fields and the same rule that the
        /// later end time field wins.
        /// </summary>
        private static void ParseThanksGivingEvent(JSONObject _obj)
        {
            for (int i = 0; i < _obj.list.Count; ++i)
            {
                string key = _obj.keys[i];

                if (key == "SALE_ENABLED")
                {
                    if (_obj.list[i].ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsThanksgivingEventSaleEnabled = true;
                    }
                    else
                    {
                        GlobalVariable.c_gv.IsThanksgivingEventSaleEnabled = false;
                    }
                }

                if (key == "SALE_PRODUCT_INFO" && _obj.list[i].ToString() != "\"\"")
                {
                    SaleEventProductObj = new Dictionary<string, string>();
                    JSONObject jsonData = _obj.list[i];
                    for (int j = 0; j < jsonData.list.Count; ++j)
                    {
                        if (jsonData.list[j].IsNumber == true)
                        {
                            SaleEventProductObj.Add(jsonData.keys[j].ToString(), jsonData.list[j].n.ToString());
                        }
                        else if (jsonData.list[j].IsString == true)
                        {
                            SaleEventProductObj.Add(jsonData.keys[j].ToString(), jsonData.list[j].str);
                        }
                    }
                }
                if (key == "LEFT_TIME")
                {
                    if (_obj.list[i].IsNumber == true)
                    {
                        GlobalVariable.c_gv.ThanksgivingEventLeftTime = (int)_obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        GlobalVariable.c_gv.ThanksgivingEventLeftTime = int.Parse(_obj.list[i].str);
                    }
                    GlobalVariable.c_gv.ThanksgivingEndTime = DateTime.UtcNow.AddSeconds(GlobalVariable.c_gv.ThanksgivingEventLeftTime);
                }

                if (key == "REWARD_START_TIME")
                {
                    double startTime = 0;

                    if (_obj.list[i].IsNumber == true)
                    {
                        startTime = _obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        startTime = double.Parse(_obj.list[i].str);
                    }

                    GlobalVariable.c_gv.ThanksgivingStartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(startTime);
                }
                if (key == "REWARD_END_TIME")
                {
                    double endTime = 0;

                    if (_obj.list[i].IsNumber == true)
                    {
                        endTime = _obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        endTime = double.Parse(_obj.list[i].str);
                    }

                    GlobalVariable.c_gv.ThanksgivingEndTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(endTime);
                }
                if (key == "EV_PAYING_USER")
                {
                    if (_obj.list[i].ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsThanksgivingProductPurchased = true;
                    }
                }
                if (key == "REWARD_ENABLED")
                {
                    if (_obj.list[i].ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsThanksgivingEventRewardEnabled = true;
                    }
                }
                if (key == "REWARD_TODAY")
                {
                    if (_obj.list[i].IsNumber == true)
                    {
                        GlobalVariable.c_gv.ThanksgivingRewardToday = (int)_obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        GlobalVariable.c_gv.ThanksgivingRewardToday = int.Parse(_obj.list[i].str);
                    }
                }
                if (key == "REWARD_DAYS" && _obj.list[i].ToString() != "\"\"")
                {
                    // Quotes are stripped from the serialized string before splitting, so "2|5"
                    // appends 2 and 5. The list is appended to rather than cleared.
                    string[] tempDays = _obj.list[i].ToString().Replace("\"", string.Empty).Split(new char[] { '|' });
                    for (int j = 0; j < tempDays.Length; j++)
                    {
                        GlobalVariable.c_gv.ThanksgivingRewardedDays.Add(int.Parse(tempDays[j]));
                    }
                }
            }
        }

        /// <summary>
        /// JSON version of the Black Friday parser; SOLD_OUT and a filled product only switch their
        /// flags on.
        /// </summary>
        private static void ParseBlackFridayEvent(JSONObject _obj)
        {
            for (int i = 0; i < _obj.list.Count; ++i)
            {
                string key = _obj.keys[i];
                if (key == "ENABLED")
                {
                    if (_obj.list[i].ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsBlackFridayEventEnabled = true;
                    }
                    else
                    {
                        GlobalVariable.c_gv.IsBlackFridayEventEnabled = false;
                    }
                }
                if (key == "SOLD_OUT")
                {
                    if (_obj.list[i].ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsBlackFridayProductSoldOut = true;
                    }
                }
                if (key == "SALE_PRODUCT_INFO" && _obj.list[i].ToString() != "\"\"")
                {
                    SaleEventProductObj = new Dictionary<string, string>();
                    JSONObject _data3 = _obj.list[i];
                    for (int j = 0; j < _data3.list.Count; ++j)
                    {
                        if (_data3.list[j].IsNumber == true)
                        {
                            SaleEventProductObj.Add(_data3.keys[j].ToString(), _data3.list[j].n.ToString());
                        }
                        else if (_data3.list[j].IsString == true)
                        {
                            SaleEventProductObj.Add(_data3.keys[j].ToString(), _data3.list[j].str);
                        }
                    }
                    GlobalVariable.c_gv.IsBlackFridayProductRefreshed = true;
                }
                if (key == "START_TIME")
                {
                    double startTime = 0;

                    if (_obj.list[i].IsNumber == true)
                    {
                        startTime = _obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        startTime = double.Parse(_obj.list[i].str);
                    }

                    GlobalVariable.c_gv.BlackFridayStartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(startTime);
                }
                if (key == "END_TIME")
                {
                    double endTime = 0;

                    if (_obj.list[i].IsNumber == true)
                    {
                        endTime = _obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        endTime = double.Parse(_obj.list[i].str);
                    }

                    GlobalVariable.c_gv.BlackFridayEndTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(endTime);
                }
                if (key == "LEFT_TIME")
                {
                    if (_obj.list[i].IsNumber == true)
                    {
                        GlobalVariable.c_gv.BlackFridayEventLeftTime = (int)_obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        GlobalVariable.c_gv.BlackFridayEventLeftTime = int.Parse(_obj.list[i].str);
                    }
                }
            }
        }

        /// <summary>
        /// JSON version of the Cyber Monday parser, with the same rules as Black Friday.
        /// </summary>
        private static void ParseCyberMondayEvent(JSONObject _obj)
        {
            for (int i = 0; i < _obj.list.Count; ++i)
            {
                string key = _obj.keys[i];
                if (key == "ENABLED")
                {
                    if (_obj.list[i].ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsCyberMondayEventEnabled = true;
                    }
                    else
                    {
                        GlobalVariable.c_gv.IsCyberMondayEventEnabled = false;
                    }
                }
                if (key == "SOLD_OUT")
                {
                    if (_obj.list[i].ToString() == "1")
                    {
                        GlobalVariable.c_gv.IsCyberMondayProductSoldOut = true;
                    }
                }
                if (key == "SALE_PRODUCT_INFO" && _obj.list[i].ToString() != "\"\"")
                {
                    SaleEventProductObj = new Dictionary<string, string>();
                    JSONObject _data3 = _obj.list[i];
                    for (int j = 0; j < _data3.list.Count; ++j)
                    {
                        if (_data3.list[j].IsNumber == true)
                        {
                            SaleEventProductObj.Add(_data3.keys[j].ToString(), _data3.list[j].n.ToString());
                        }
                        else if (_data3.list[j].IsString == true)
                        {
                            SaleEventProductObj.Add(_data3.keys[j].ToString(), _data3.list[j].str);
                        }
                    }
                    GlobalVariable.c_gv.IsCyberMondayProductRefreshed = true;
                }

                if (key == "START_TIME")
                {
                    double startTime = 0;

                    if (_obj.list[i].IsNumber == true)
                    {
                        startTime = _obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        startTime = double.Parse(_obj.list[i].str);
                    }

                    GlobalVariable.c_gv.CyberMondayStartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(startTime);
                }
                if (key == "END_TIME")
                {
                    double endTime = 0;

                    if (_obj.list[i].IsNumber == true)
                    {
                        endTime = _obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        endTime = double.Parse(_obj.list[i].str);
                    }

                    GlobalVariable.c_gv.CyberMondayEndTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddSeconds(endTime);
                }
                if (key == "LEFT_TIME")
                {
                    if (_obj.list[i].IsNumber == true)
                    {
                        GlobalVariable.c_gv.CyberMondayEventLeftTime = (int)_obj.list[i].n;
                    }
                    else if (_obj.list[i].IsString == true)
                    {
                        GlobalVariable.c_gv.CyberMondayEventLeftTime = int.Parse(_obj.list[i].str);
                    }
                }
            }
        }

        /// <summary>
        /// Same ordering rule as LoadXMLNoticeInfo: ENABLED must come before LIST and must
        /// serialize as 1. A disabled notice returns without calling NoticeManager.
        /// </summary>
        private static void LoadNoticeByJSON(JSONObject _obj)
        {
            NoticeObj = null;
            for (int i = 0; i < _obj.list.Count; ++i)
            {
                string key = _obj.keys[i];

                if (key == "ENABLED")
                {
                    if (_obj.list[i].ToString() == "1")
                    {
                        NoticeObj = new Dictionary<int, Dictionary<string, string>>();
                    }
                    else
                    {
                        return;
                    }
                }
                if (key == "LIST")
                {
                    JSONObject _data3 = _obj.list[i];
                    for (int j = 0; j < _data3.list.Count; ++j)
                    {
                        Dictionary<string, string> tempObj = new Dictionary<string, string>();
                        for (int k = 0; k < _data3.list[j].Count; ++k)
                        {
                            if (_data3.list[j].list[k].IsNumber == true)
                            {
                                tempObj.Add(_data3.list[j].keys[k], _data3.list[j].list[k].n.ToString());
                            }
                            if (_data3.list[j].list[k].IsString == true)
                            {
                                tempObj.Add(_data3.list[j].keys[k], _data3.list[j].list[k].str);
                            }

                        }
                        NoticeObj.Add(j, tempObj);
                    }
                }
            }
            NoticeManager.instance.SetNoticeItemList(NoticeObj);
        }

        #region Specification For Daily Spin

        /// <summary>
        /// The three JSON spin spec loaders share one shape: one row per array entry, numbers and
        /// strings only, and an empty row for a non-object entry.
        /// </summary>
        private static void LoadDailyFreeSpinSpecByJSON(JSONObject _obj)
        {
            DailyFreeSpinInfoObj = new Dictionary<int, Dictionary<string, string>>();

            for (int i = 0; i < _obj.list.Count; ++i)
            {
                JSONObject _data = _obj.list[i];
                DailyFreeSpinInfoObj[i] = new Dictionary<string, string>();

                if (_data.type == JSONObject.Type.OBJECT)
                {
                    for (int j = 0; j < _data.list.Count; ++j)
                    {
                        if (_data.list[j].IsNumber == true)
                        {
                            DailyFreeSpinInfoObj[i].Add(_data.keys[j], _data.list[j].n.ToString());
                        }
                        else if (_data.list[j].IsString == true)
                        {
                            DailyFreeSpinInfoObj[i].Add(_data.keys[j], _data.list[j].str);
                        }
                    }
                }
            }
        }

        private static void LoadDailyJewelSpinSpecByJSON(JSONObject _obj)
        {
            DailyJewelSpinInfoObj = new Dictionary<int, Dictionary<string, string>>();

            for (int i = 0; i < _obj.list.Count; ++i)
            {
                JSONObject _data = _obj.list[i];
                DailyJewelSpinInfoObj[i] = new Dictionary<string, string>();

                if (_data.type == JSONObject.Type.OBJECT)
                {
                    for (int j = 0; j < _data.list.Count; ++j)
                    {
                        if (_data.list[j].IsNumber == true)
                        {
                            DailyJewelSpinInfoObj[i].Add(_data.keys[j], _data.list[j].n.ToString());
                        }
                        else if (_data.list[j].IsString == true)
                        {
                            DailyJewelSpinInfoObj[i].Add(_data.keys[j], _data.list[j].str);
                        }
                    }
                }
            }
        }

        private static void LoadRetrySpinSpecByJSON(JSONObject _obj)
        {
            RetrySpinInfoObj = new Dictionary<int, Dictionary<string, string>>();

            for (int i = 0; i < _obj.list.Count; ++i)
            {
                JSONObject _data = _obj.list[i];
                RetrySpinInfoObj[i] = new Dictionary<string, string>();

                if (_data.type == JSONObject.Type.OBJECT)
                {
                    for (int j = 0; j < _data.list.Count; ++j)
                    {
                        if (_data.list[j].IsNumber == true)
                        {
                            RetrySpinInfoObj[i].Add(_data.keys[j], _data.list[j].n.ToString());
                        }
                        else if (_data.list[j].IsString == true)
                        {
                            RetrySpinInfoObj[i].Add(_data.keys[j], _data.list[j].str);
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Entry point for a JSON login reply. Top-level strings and numbers go straight into
        /// userInfo, and each section key is passed to its loader in the order the keys appear.
        /// MYINFO must come before FRIENDSINFO and GAMEINFO, whose loaders read userInfo's uid.
        /// After the loop the player is marked as a Facebook login, uid is copied to sGuest_uid,
        /// local data is saved and bParsingEnd is set.
        /// </summary>
        public static void LoadMyInfo(String JSONData)
		{
			JSONObject ojsonObject = new JSONObject(JSONData, -2, false, false);

            userInfo = null;

            userInfo = new Dictionary<string, string>();

			// 1. user info
			for(int idx=0; idx < ojsonObject.list.Count; ++idx)
			{
				string key = ojsonObject.keys[idx];
				JSONObject _data = ojsonObject.list[idx];

				if(ojsonObject.list[idx].type == JSONObject.Type.STRING)
				{
					userInfo.Add(key, ojsonObject.list[idx].str);
				}
				if(ojsonObject.list[idx].type == JSONObject.Type.NUMBER)
				{
					userInfo.Add(key, ojsonObject.list[idx].n.ToString());
				}

                // Handled as soon as the key is read, with the same minus-one and stage rule as
                // the XML loader: 101 gives MaxLevel 100 and MaxStage 7.
                if (key == "MOBILE_MAX_LEVEL")
                {
                    GAME_DEFINE.MaxLevel = int.Parse(userInfo["MOBILE_MAX_LEVEL"]) - 1;
                    GAME_DEFINE.MaxStage = (GAME_DEFINE.MaxLevel - 10) / 15 + 1;
                }
				if(key == "WELCOME_REWARDABLE" && userInfo["WELCOME_REWARDABLE"].ToString() == "1")
				{
					GlobalVariable.c_gv.IsWelcomeBackRewardable = true;
				}
				if(key == "AD_WATCHED" && userInfo["AD_WATCHED"].ToString() == "1")
				{
					GlobalVariable.c_gv.IsAdWatched = true;
				}
				if(key == "PAYING_USER" && userInfo["PAYING_USER"].ToString() == "1")
				{
					GlobalVariable.c_gv.IsPayingUser = true;
                }

                // 	2. user info
                if (key == "MYINFO")
				{
					LoadUserInfoByJSON(_data);
				}
				// 3. friends list
				if(key == "FRIENDSINFO")
				{
					LoadFriendInfoByJSON(_data);
				}
				// 4. score rank
				if(key == "GAMEINFO")
				{
					// The local save key is set from uid just before the score list is rebuilt, so
					// it changes to the Facebook user's key only when GAMEINFO is present.
					DorteRia.Data.c_local.LocalUserKey = DorteRia.Data.c_data.setLocalUserKey(DorteRia.Data.LocalUserType.FBUser, userInfo["uid"]);
					LoadGameInfoByJSON(_data);
				}
				// 5. message
				if(key == "MESSAGEINFO")
				{
					LoadMessageInfoByJSON(_data);
				}
				// 6. TBOX Information
				if(key == "TBOXINFO")
				{
					LoadTBoxInfoByJSON(_data);
				}
				// 7. Item Information
				if(key == "ITEMINFO")
				{
					LoadItemInfoByJSON(_data);
				}
				// 8. Jewel price
				if(key == "JEWELPRICEINFO")
				{
					LoadJewelInfoByJSON(_data);
				}
                // 8. cohort price
                if (key == "SPOJEWELPRICEINFO")
                {
                    LoadCohortInfoByJSON(_data);
                }
                // 9. Coin price
                if (key == "COINPRICEINFO")
				{
					LoadCoinInfoByJSON(_data);
				}
                // 10. Respin Information
                if (key == "RESPIN")
                {
                    LoadRespinByJSON(_data);
                }
                if (key == "SORRY_POPUP")
                {
                    LoadSorryByJSON(_data);
                }
                if (key == "AD_REWARD")
                {
                    LoadAdRewardByJSON(_data);
                }
                if (key == "SPEC_PROFILE_FRAME")
                {
                    LoadSpecProfileFrameByJSON(_data);
                }
                if (key == "USER_PROFILE_FRAME")
                {
                    LoadUserProfileFrameByJSON(_data);
                }
                if (key == "FRIEND_PROFILE_FRAME")
                {
                    LoadFriendProfileFrameByJSON(_data);
                }
                if (key == "EVENT")
                {
                    LoadEventsByJSON(_data);
                }
                if (key == "NOTICE")
                {
                    LoadNoticeByJSON(_data);
                }
                #region Specification For Daily Spin
                if (key == "SPEC_DAILY_FREE_SPIN")
                {
                    LoadDailyFreeSpinSpecByJSON(_data);
                }
                if (key == "SPEC_DAILY_JEWEL_SPIN")
                {
                    LoadDailyJewelSpinSpecByJSON(_data);
                }
                if (key == "SPEC_RETRY_SPIN")
                {
                    LoadRetrySpinSpecByJSON(_data);
                }
                #endregion
            }

            DorteRia.Global.GlobalVariable.c_gv.isFBLogin = true;

			DorteRia.Global.GlobalVariable.c_gv.sGuest_uid = userInfo["uid"];

			LocalSaveObj.SaveUserInfo();
			LocalSaveObj.SaveLocalItemInfo();
			LocalSaveObj.SaveLocalCoinInfo();
			LocalSaveObj.SaveLocalTBOXInfo();

			GlobalVariable.c_gv.bParsingEnd = true;
		}

        /// <summary>
        /// Parses the saved map document with fromServer false, so LoadMapAll neither saves it
        /// again nor falls back to itself.
        /// </summary>
        public static void LoadLocalMapAll()
        {
            LoadMapAll(LocalSaveObj.GetMapXMLString(), false);
        }

		/// <summary>
		/// Parses a map document. A server reply whose WATERSPLASH result is "false" is dropped in
		/// favour of the saved copy, and any other server reply is saved first. The MAPINFO rows
		/// are applied only during offline login, and the online path returns before setting
		/// bParsingEnd.
		/// </summary>
		public static void LoadMapAll(String strXMLData, bool fromServer)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);

			if(fromServer)
			{
				XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");

				if(xmlList != null)
				{
					XmlAttribute resultItem = xmlList.Item(0).Attributes["result"];

					if(resultItem != null)
					{
						if(resultItem.Value == "false")
						{
							LoadLocalMapAll();
							return;
						}
						else
						{
							LocalSaveObj.SaveMapData(xmlDocument);
						}
					}
					else
					{
						LocalSaveObj.SaveMapData(xmlDocument);
					}
				}
			}

			XmlNodeList xmlList_c = xmlDocument.GetElementsByTagName("MAPINFO");

            // Outside offline login the map is only saved, and gameInfoObj stays as the login
            // loaders built it.
            if (!DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin)
            {
                return;
            }

			gameInfoObj = null;
			gameInfoObj = new Dictionary<int, Dictionary<string, string>>();

			{
                if (xmlList_c != null && xmlList_c.Count > 0)
                {
                    XmlNodeList x1 = xmlList_c[0].ChildNodes;
			
                    // makeFakeData is true only when no rank data was loaded before. Each level
                    // then gets a single rank entry with the player's uid, rank 1, and the local
                    // score and stars for its gid.
                    bool makeFakeData = false;

                    if (rankInfoObj == null)
                    {
                        makeFakeData = true;
                        rankInfoObj = new Dictionary<int, Dictionary<int, Dictionary<string, string>>>();
                    }

                    for (int i = 0; i < x1.Count; i++)
                    {
                        gameInfoObj[i] = new Dictionary<string, string>();

                        for (int j = 0; j < x1[i].Attributes.Count; j++)
                        {
                            gameInfoObj[i].Add(x1[i].Attributes.Item(j).Name, x1[i].Attributes.Item(j).InnerText);
                        }

                        if (makeFakeData)
                        {
                            int value = int.Parse(gameInfoObj[i]["gid"]);
                            rankInfoObj[i] = new Dictionary<int, Dictionary<string, string>>();
                            rankInfoObj[i][0] = new Dictionary<string, string>();

                            rankInfoObj[i][0].Add("uid", userInfo["uid"]);
                            rankInfoObj[i][0].Add("gid", value.ToString());
                            rankInfoObj[i][0].Add("rank", "1");

                            // A gid one past the end of listScoreInfo first grows the list by a
                            // zero slot: with 10 slots, gid 11 adds index 10 before it is read.
                            // Only one slot is added per row, so a gid further past the end still
                            // throws in getUserLevelScore.
                            if (value > LocalSaveObj.listScoreInfo.Count)
                            {
                                LocalSaveObj.listScoreInfo.Add(new DorteRia.Data.localScoreInfo(0, 0));
                            }
                            
                            rankInfoObj[i][0].Add("best_score", getUserLevelScore(value).ToString());
                            rankInfoObj[i][0].Add("star_point", getUserLevelStarPoint(value).ToString());
                        }
                    } // end count

                    // With fake rank data and no friends list, the list becomes just the player's
                    // own c_user.
                    if (makeFakeData && DorteRia.Global.GlobalVariable.c_gv.friendsModel == null)
                    {
                        DorteRia.Global.GlobalVariable.c_gv.friendsModel = new DorteRia.Data.Model.c_user[1];
                        DorteRia.Global.GlobalVariable.c_gv.friendsModel[0] = DorteRia.Global.GlobalVariable.c_gv.myInfo;
                    }

			
				} // end if null
				else
				{
					// With no MAPINFO rows, needNetowrk is set and gameInfoObj stays empty, while
					// bParsingEnd is still set below.
					needNetowrk = true;
				}
			}

			GlobalVariable.c_gv.bParsingEnd = true;
		} // end method

		/// <summary>
		/// Parses a level clear reply into seven integers: [0] jewel, [1] reward_coin or 0, [2]
		/// star_point, [3] coin, [4] bingo_ticket or -1, [5] added_ticket or -1, [6] onetry_clear
		/// or 0. jewel, star_point, coin and signed_key are required, and with several WATERSPLASH
		/// elements the last one wins.
		/// </summary>
		public static int[] GetClearXML(String strXMLData)
		{
			c_util.N_LOG("GetClearXML");

			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");
			
			String tempValue_jewel = null;		
			String tempValue_coin = null;
			String tempValue_starPoint = null;
			String tempValue_coin2 = null;
			String tempValue_bingo_ticket = null;
			String tempValue_added_ticket = null;
			String tempValue_One = null;
			
			foreach(XmlNode tempXmlNode in xmlList)
			{
				tempValue_jewel = tempXmlNode.Attributes["jewel"].Value;
				
				if(tempXmlNode.Attributes["reward_coin"] != null)
				{
					tempValue_coin = tempXmlNode.Attributes["reward_coin"].Value;
				}else
				{
					tempValue_coin = "0";
				}
				
				tempValue_starPoint = tempXmlNode.Attributes["star_point"].Value;
				tempValue_coin2 = tempXmlNode.Attributes["coin"].Value;
				
				if(tempXmlNode.Attributes["bingo_ticket"] != null)
				{
					tempValue_bingo_ticket = tempXmlNode.Attributes["bingo_ticket"].Value;
				}else
				{
					tempValue_bingo_ticket = "-1";
				}
				
				if(tempXmlNode.Attributes["added_ticket"] != null)
				{
					tempValue_added_ticket = tempXmlNode.Attributes["added_ticket"].Value;
				}else
				{
					tempValue_added_ticket = "-1";
				}
				
				if(tempXmlNode.Attributes["onetry_clear"] != null)
				{
					tempValue_One = tempXmlNode.Attributes["onetry_clear"].Value;
				}else
				{
					tempValue_One = "0";
				}
								
				DorteRia.Global.GlobalVariable.c_gv.NETWORK_KEY_OR = tempXmlNode.Attributes["signed_key"].Value;
			}
			
			// The network key is refreshed from this reply's signed_key. With no WATERSPLASH
			// element, NETWORK_KEY_OR keeps its old value and is decrypted again.
			DorteRia.Global.GlobalVariable.c_gv.NETWORK_KEY = DorteRia.Encrypt.c_Encrypted_3DES.DecryptString (DorteRia.Global.GlobalVariable.c_gv.NETWORK_KEY_OR, false, "NETWORK_KEY_SECRET_PLACEHOLDER");

			int[] returnValue = new int[7];
			returnValue[0] = int.Parse (tempValue_jewel);
			returnValue[1] = int.Parse (tempValue_coin);
			returnValue[2] = int.Parse (tempValue_starPoint);
			returnValue[3] = int.Parse (tempValue_coin2);
			returnValue[4] = int.Parse (tempValue_bingo_ticket);
			returnValue[5] = int.Parse (tempValue_added_ticket);
			returnValue[6] = int.Parse (tempValue_One);
			
			return returnValue;
		}
		
		/// <summary>
		/// Handles a jewel purchase reply. It reloads items and cohort state first, queues the
		/// cohort popup when cohort time remains, then returns [jewel, verified], with verified -1
		/// when absent. The reply must carry SPOJEWELPRICEINFO with left_time, which
		/// LoadXMLCohortInfo reads unconditionally.
		/// </summary>
		public static int[] getExchangeJewelXML(String strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);


			LoadXMLItemInfoList (xmlDocument);
			LoadXMLCohortInfo (xmlDocument);

			if(DorteRia.Global.GlobalVariable.c_gv.cohortLeftTime > 0)
			{
				POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_COHORT);
				DorteRia.Global.GlobalVariable.c_gv.isCohortPopup = true;
			}
			
			XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");
			
			String tempValue = null;
			String tempValue2 = null;
			
			foreach(XmlNode tempXmlNode in xmlList)
			{
				tempValue = tempXmlNode.Attributes["jewel"].Value;
				
				if(tempXmlNode.Attributes["verified"] != null)
				{
					tempValue2 = tempXmlNode.Attributes["verified"].Value;
				}else
				{
					tempValue2 = "-1";
				}
			}
			
			int[] returnValue = new int[2];
			
			returnValue[0] = int.Parse(tempValue);
			returnValue[1] = int.Parse(tempValue2);
			
			return returnValue;
		}
		
		/// <summary>
		/// Returns [jewel, coin] from the last WATERSPLASH element; both attributes are required.
		/// </summary>
		public static int[] getExchangeXML(String strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");
			
			String tempValue_jewel = null;
			String tempValue_coin = null;
			
			foreach(XmlNode tempXmlNode in xmlList)
			{
				tempValue_jewel = tempXmlNode.Attributes["jewel"].Value;
				tempValue_coin = tempXmlNode.Attributes["coin"].Value;
			}
			
			int[] returnValue = new int[2];
			
			returnValue[0] = int.Parse(tempValue_jewel);
			returnValue[1] = int.Parse(tempValue_coin);
			
			return returnValue;
		}

		/// <summary>
		/// Reloads jewel prices and cohort state, then overwrites the sale subject, percentage and
		/// remaining time from WATERSPLASH, which must carry all three. tempValue_bool records
		/// whether the event was already running before this reply, so the popup is queued only
		/// when it starts. For example, EventLeftTime 0 before and 7200 after, with iGameState 2,
		/// level 20 or higher and no POPUP_SALEEVENT queued yet.
		/// </summary>
		public static void getRefreshJewel(String strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			LoadXMLJewelList (xmlDocument);
			LoadXMLCohortInfo (xmlDocument);

			XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");
			bool tempValue_bool = false;

			if(DorteRia.Global.GlobalVariable.c_gv.EventLeftTime > 0)
			{
				tempValue_bool = true;
			}

			foreach(XmlNode tempXmlNode in xmlList)
			{
				DorteRia.Global.GlobalVariable.c_gv.EventSubject = tempXmlNode.Attributes["evt_sale_subject"].Value;
				DorteRia.Global.GlobalVariable.c_gv.EventPercent = tempXmlNode.Attributes["evt_sale_percentage"].Value;
				DorteRia.Global.GlobalVariable.c_gv.EventLeftTime = float.Parse(tempXmlNode.Attributes["valentine_event_left_time"].Value);

			}


#region[enchant event]
			if(DorteRia.Global.GlobalVariable.c_gv.EventLeftTime > 0 && tempValue_bool == false &&
				DorteRia.Global.GlobalVariable.c_gv.iGameState == 2)
			{
				if(POPUP_DEFINE.POPUP_MANAGER.IndexOf(POPUP_DEFINE.POPUP_SALEEVENT) == -1)
				{
					if(DorteRia.Global.GlobalVariable.c_gv.myInfo.game_level >= 20)
					{
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_SALEEVENT);
					}
				}
			}
#endregion
		}
		
		/// <summary>
		/// Returns only the jewel attribute of the last WATERSPLASH element, as an int.
		/// </summary>
		public static int getExchangeXML2(String strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");
			
			int returnValue;
			
			String tempValue_jewel = null;
			
			foreach(XmlNode tempXmlNode in xmlList)
			{
				tempValue_jewel = tempXmlNode.Attributes["jewel"].Value;
			}

			returnValue = int.Parse(tempValue_jewel);
			return returnValue;
		}
		
		/// <summary>
		/// Returns [jewel, flag], where the flag is 1 only when result is exactly "success".
		/// </summary>
		public static int[] getExchangeXMLSorry(String strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");
			
			int[] returnValue = new int[2];
			
			String tempValue_jewel = null;
			String ad_result = null;
			
			foreach(XmlNode tempXmlNode in xmlList)
			{
				tempValue_jewel = tempXmlNode.Attributes["jewel"].Value;
				ad_result = tempXmlNode.Attributes["result"].Value;
			}
			
			returnValue [0] = int.Parse(tempValue_jewel);
			returnValue[1] = 0;
			
			if(ad_result == "success")
			{
				returnValue[1] = 1;
			}
			
			return returnValue;
		}
		
		/// <summary>
		/// Returns the remain_count attribute of the last WATERSPLASH element, which must be
		/// present and an integer.
		/// </summary>
		public static int getVungleRemainCountXML(String strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");
			
			int returnValue;
			
			String tempValue = null;
			
			foreach(XmlNode tempXmlNode in xmlList)
			{
				tempValue = tempXmlNode.Attributes["remain_count"].Value;
			}
			
			returnValue = int.Parse(tempValue);
			
			return returnValue;
		}
		
		/// <summary>
		/// Parses a game start reply. It stores the signed and session keys and the one-try flag,
		/// copies the first level row of GAMEINFO into gameInfoObj_st and decrypts the new network
		/// key. It returns true when result is anything other than "success", so false means the
		/// start was accepted.
		/// </summary>
		public static bool getGameStartXML(String strXMLData)
		{
			c_util.N_LOG("getGameStartXML");
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");
			XmlNodeList xmlList_c_gameInfo = xmlDocument.GetElementsByTagName("GAMEINFO");
			
			string tempValue_result = string.Empty;
			
			gameInfoObj_st = null;
			gameInfoObj_st = new Dictionary<string, string>();
			
			foreach(XmlNode tempXmlNode in xmlList)
			{
				tempValue_result = tempXmlNode.Attributes["result"].Value;
				DorteRia.Global.GlobalVariable.c_gv.NETWORK_KEY_OR = tempXmlNode.Attributes["signed_key"].Value;
				DorteRia.Global.GlobalVariable.c_gv.session_key = tempXmlNode.Attributes["session_key"].Value;
				DorteRia.Global.GlobalVariable.c_gv.IsOneTryLevel = tempXmlNode.Attributes["onetry_enabled"].Value == "1" ? true : false;
            }
            
			XmlNodeList x1 = xmlList_c_gameInfo[0].ChildNodes;
			
			for(int i=0; i<x1[0].Attributes.Count; i++)
			{
				gameInfoObj_st.Add(x1[0].Attributes.Item(i).Name, x1[0].Attributes.Item(i).InnerText);
			}

			DorteRia.Global.GlobalVariable.c_gv.NETWORK_KEY = DorteRia.Encrypt.c_Encrypted_3DES.DecryptString (DorteRia.Global.GlobalVariable.c_gv.NETWORK_KEY_OR, false, "NETWORK_KEY_SECRET_PLACEHOLDER");
			
			if(tempValue_result.Equals("success"))
			{
				return false;
			}else
			{
				return true;
			}
		}

		/// <summary>
		/// Returns the jewel, coin, target_id, target_amount and target_name attributes as unparsed
		/// text, in that order; each one must be present.
		/// </summary>
		public static string[] getExchangeDailySpin(String strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");
			
			string[] returnValue = new string[5];
			
			String tempValue_jewel = null;
			String tempValue_coin = null;
			String tempValue_target_id = null;
			String tempValue_target_amount = null;
			String tempValue_target_name = null;
			
			foreach(XmlNode tempXmlNode in xmlList)
			{
				tempValue_jewel = tempXmlNode.Attributes["jewel"].Value;
				tempValue_coin = tempXmlNode.Attributes["coin"].Value;
				tempValue_target_id = tempXmlNode.Attributes["target_id"].Value;
				tempValue_target_amount = tempXmlNode.Attributes["target_amount"].Value;
				tempValue_target_name = tempXmlNode.Attributes["target_name"].Value;
			}
			
			returnValue[0] = tempValue_jewel;
			returnValue[1] = tempValue_coin;
			returnValue[2] = tempValue_target_id;
			returnValue[3] = tempValue_target_amount;
			returnValue[4] = tempValue_target_name;
			
			
			return returnValue;
		}
		
		/// <summary>
		/// Only parses the reply, so a malformed one shows up as an XmlException from LoadXml, and
		/// nothing is stored.
		/// </summary>
		public static void SyncXML(String strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
		}
		
		/// <summary>
		/// Stores the coin attribute in c_gv.iCoinCnt and returns true only when result is "hack";
		/// both attributes are required.
		/// </summary>
		public static bool openGateXML(String strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");
			
			bool hackResult = false;
			
			String tempValue_result = null;
			String tempValue_coin = null;
			
			
			foreach(XmlNode tempXmlNode in xmlList)
			{
				tempValue_result = tempXmlNode.Attributes["result"].Value;
				tempValue_coin = tempXmlNode.Attributes["coin"].Value;
			}
			
			DorteRia.Global.GlobalVariable.c_gv.iCoinCnt = int.Parse(tempValue_coin);
			
			if(tempValue_result.Equals("hack"))
			{
				hackResult = true;
			}
			
			return hackResult;
		}
		
		/// <summary>
		/// Reloads the item list, then returns jewel, coin, reward_type and reward_count as text in
		/// slots 0 to 3. All five attributes read here, result included, must be present.
		/// </summary>
		public static String[] getEventRewardXML(string strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			LoadXMLItemInfoList (xmlDocument);
			
			XmlNodeList xmlList = xmlDocument.GetElementsByTagName("WATERSPLASH");
			
			string[] returnValue = new string[5];
			
			String tempValue_jewel = null;
			String tempValue_coin = null;
			String tempValue_reward_type = null;
			String tempValue_reward_count = null;
			String tempValue_result = null;
			
			foreach(XmlNode tempXmlNode in xmlList)
			{
				tempValue_jewel = tempXmlNode.Attributes["jewel"].Value;
				tempValue_coin = tempXmlNode.Attributes["coin"].Value;
				tempValue_reward_type = tempXmlNode.Attributes["reward_type"].Value;
				tempValue_reward_count = tempXmlNode.Attributes["reward_count"].Value;
				tempValue_result = tempXmlNode.Attributes["result"].Value;
			}
			
			returnValue[0] = tempValue_jewel;
			returnValue[1] = tempValue_coin;
			returnValue[2] = tempValue_reward_type;
			returnValue[3] = tempValue_reward_count;
			
			return returnValue;
			
		}
		
		/// <summary>
		/// Returns the leftCount attributes of the fifth, sixth and seventh children of the
		/// ITEMINFO element, in that order. The element needs at least seven children, since a
		/// missing one yields null and the .Attributes access then throws.
		/// </summary>
		public static int[] getInGameItemXML(string strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			XmlNodeList xmlList = xmlDocument.GetElementsByTagName("ITEMINFO");
			
			int[] returnValue = new int[3];
			
			String tempValue_jewel = null;
			String tempValue_coin = null;
			String tempValue_starPoint = null;
			
			foreach(XmlNode tempXmlNode in xmlList)
			{
				tempValue_jewel = tempXmlNode.ChildNodes[4].Attributes["leftCount"].Value;
				tempValue_coin = tempXmlNode.ChildNodes[5].Attributes["leftCount"].Value;
				tempValue_starPoint = tempXmlNode.ChildNodes[6].Attributes["leftCount"].Value;
            }
			
			returnValue[0] = int.Parse (tempValue_jewel);
			returnValue[1] = int.Parse (tempValue_coin);
			returnValue[2] = int.Parse (tempValue_starPoint);

			return returnValue;
		}

		/// <summary>
		/// Reads a welcome back reply into [result, message, jewel, coin], and slots stay empty
		/// strings for missing keys. ITEMINFO, when present, reloads the item tables. Nothing is
		/// read unless the reply has a result field.
		/// </summary>
		public static String[] LoadWelcomeBackInfo(String JSONData)
		{
			JSONObject ojsonObject = new JSONObject(JSONData, -2, false, false);
			
			String[] returnValue = new String[4] { string.Empty, string.Empty, string.Empty, string.Empty };
			
			if(ojsonObject.HasField("result"))
			{
				for(int idx=0; idx < ojsonObject.list.Count; ++idx)
				{
					string key = ojsonObject.keys[idx];
					JSONObject _data = ojsonObject.list[idx];
				
					if(key == "result")
					{
						returnValue[0] = _data.n.ToString();
                    }
					if(key == "message")
					{
						returnValue[1] = _data.str;
					}
					if(key == "jewel")
					{
						returnValue[2] = _data.str;
					}
					if(key == "coin")
					{
						returnValue[3] = _data.str;
					}

                    if (key == "ITEMINFO")
                    {
                        LoadItemInfoByJSON(_data);
                    }
                }
			}
			
			return returnValue;
		}
		
		/// <summary>
		/// Same scheme for an ad reward reply: [0] result, [1] message, [2] AD_WATCHED, [3]
		/// PAYING_USER, [4] jewel, [5] coin, [6] SPIN_TARGET_IDX, [7] SPIN_TARGET_AMOUNT. AD_REWARD
		/// and ITEMINFO also reload their tables.
		/// </summary>
		public static String[] LoadAdRewardResultInfo(String JSONData)
		{
			JSONObject ojsonObject = new JSONObject(JSONData, -2, false, false);
			
			String[] returnValue = new String[8] { string.Empty, string.Empty, string.Empty, string.Empty,
				string.Empty, string.Empty, string.Empty, string.Empty };
			
			if(ojsonObject.HasField("result"))
			{
				for(int idx=0; idx < ojsonObject.list.Count; ++idx)
				{
					string key = ojsonObject.keys[idx];
					JSONObject _data = ojsonObject.list[idx];
				
					if(key == "result")
					{
						returnValue[0] = _data.n.ToString();
                    }
					if(key == "message")
					{
						returnValue[1] = _data.str;
					}
					if(key == "AD_REWARD")
					{
						LoadAdRewardByJSON(_data);
					}
					if(key == "AD_WATCHED")
					{
						returnValue[2] = _data.n.ToString();
					}
					if(key == "PAYING_USER")
					{
						returnValue[3] = _data.n.ToString();
					}
					if(key == "jewel")
					{
						returnValue[4] = _data.str;
					}
					if(key == "coin")
					{
						returnValue[5] = _data.str;
					}
					if(key == "SPIN_TARGET_IDX")
					{
						returnValue[6] = _data.n.ToString();
					}
					if(key == "SPIN_TARGET_AMOUNT")
					{
						returnValue[7] = _data.n.ToString();
					}
					
					if(key == "ITEMINFO")
					{
						LoadItemInfoByJSON(_data);
					}
				}
			}
			
			return returnValue;
		}
		
		/// <summary>
		/// Same scheme for a Thanksgiving reward reply: [0] result, [1] message, [2] jewel, [3]
		/// coin, [4] reward_id, [5] reward_days, plus an item reload for ITEMINFO.
		/// </summary>
		public static String[] LoadThanksgivingRewardInfo(String JSONData)
		{
			JSONObject ojsonObject = new JSONObject(JSONData, -2, false, false);
			
			String[] returnValue = new String[6] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
			
			if(ojsonObject.HasField("result"))
			{
				for(int idx=0; idx < ojsonObject.list.Count; ++idx)
				{
					string key = ojsonObject.keys[idx];
					JSONObject _data = ojsonObject.list[idx];
				
					if(key == "result")
					{
                        returnValue[0] = _data.n.ToString();
                    }
                    if (key == "message")
                    {
                        returnValue[1] = _data.str;
                    }
                    if (key == "ITEMINFO")
                    {
                        LoadItemInfoByJSON(_data);
                    }
                    if (key == "jewel")
					{
						returnValue[2] = _data.str;
					}
					if(key == "coin")
					{
						returnValue[3] = _data.str;
					}
					if(key == "reward_id")
					{
						returnValue[4] = _data.n.ToString();
					}
					if(key == "reward_days")
					{
						returnValue[5] = _data.str;
					}
				}
			}
			
			return returnValue;
		}
		
		/// <summary>
		/// Returns [result, message, sold_out], and replaces SaleEventProductObj when product_info
		/// is not an empty string.
		/// </summary>
		public static String[] LoadEventProductInfo(String JSONData)
		{
			JSONObject ojsonObject = new JSONObject(JSONData, -2, false, false);
			
			String[] returnValue = new String[3] { string.Empty, string.Empty, string.Empty };
			
			if(ojsonObject.HasField("result"))
			{
				for(int idx=0; idx < ojsonObject.list.Count; ++idx)
				{
					string key = ojsonObject.keys[idx];
					JSONObject _data = ojsonObject.list[idx];
				
					if(key == "result")
					{
                        returnValue[0] = _data.n.ToString();
                    }
					if(key == "message")
					{
						returnValue[1] = _data.str;
					}
					if(key == "product_info" && _data.ToString() != "\"\"")
					{
						SaleEventProductObj = new Dictionary<string, string>();
						JSONObject _data3 = _data;
						for(int idx3=0; idx3<_data3.list.Count; ++idx3)
						{
							if(_data3.list[idx3].IsNumber == true)
							{
								SaleEventProductObj.Add(_data3.keys[idx3].ToString(), _data3.list[idx3].n.ToString());
							}
							else if(_data3.list[idx3].IsString == true)
							{
								SaleEventProductObj.Add(_data3.keys[idx3].ToString(), _data3.list[idx3].str);
							}
						}
					}
					if(key == "sold_out")
					{
						returnValue[2] = _data.n.ToString();
					}
				}
			}
			
			return returnValue;
		}
		
		/// <summary>
		/// Re-reads only the TBOX tables, including the offline reconciliation with userInfo. A
		/// reply without TBOXINFO leaves them unchanged.
		/// </summary>
		public static void RefreshTbox(string strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			LoadXMLTBOXInfoList (xmlDocument);
		}
		
		// The message center's list again (MC_RELOAD, reply 27).
		public static void RefreshMessage(string strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			loadXMLMessageList (xmlDocument);
		}
		
		// A gift accepted or an ask answered (reply 24 or 26): whether its result is "success".
		public static void LoadMessageResult(string strXMLData)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			xmlDocument.LoadXml (strXMLData);
			
			// Reads result from the root element, whatever its name; a missing attribute makes
			// MCSuccess false.
			MCSuccess = xmlDocument.DocumentElement.GetAttribute("result") == "success";
		}
		
		/// <summary>
		/// Counts the key sender entries with a uid for TBOX row tid. Here tid is the zero-based
		/// row position, unlike LocalSaveOpenGate's 1-based tid, and an unknown row throws
		/// KeyNotFoundException. The loop relies on entry keys running 0..Count-1, which the TBOX
		/// loaders produce.
		/// </summary>
		public static int GetKeySenderCount(int tid)
		{
			int count = 0;
			
			for(int idx=0; idx < keySenderInfoObj[tid].Count; ++idx)
			{
				if(keySenderInfoObj[tid][idx].ContainsKey("uid") == true)
				{
					count++;
				}
			}

            return count;
        }

        /// <summary>
        /// Passes every BINGO field to MetaGameManager as its serialized text, so string values
        /// keep their surrounding quotes while numbers do not.
        /// </summary>
        private static void ParseMetaGameBingoEvent(JSONObject _obj)
        {
            Dictionary<string, string> bingoJsonGameInfo = new Dictionary<string, string>();
            for (int i = 0; i < _obj.list.Count; ++i)
            {
                bingoJsonGameInfo.Add(_obj.keys[i].ToString(), _obj.list[i].ToString());
            }

            MetaGameManager.instance.SetMetaBingoGameInfo(bingoJsonGameInfo);
        }

        /// <summary>
        /// XML counterpart: each child element's name maps to its inner text, and a repeated child
        /// name throws ArgumentException.
        /// </summary>
        private static void ParseXMLMetaGameBingoEvent(XmlNode xmlNode)
        {
            Dictionary<string, string> bingoXmlGameInfo = new Dictionary<string, string>();
            for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
            {
                XmlNode j = xmlNode.ChildNodes[i];
                bingoXmlGameInfo.Add(j.Name.ToString(), j.InnerText.ToString());
            }
            MetaGameManager.instance.SetMetaBingoGameInfo(bingoXmlGameInfo);
        }
    }
}
