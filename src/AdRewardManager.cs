/*
 * Keeps the server-sent table of ad reward entries, decides for each reward id whether a rewarded
 * ad may be offered, and runs the watch-and-claim flow. SetAdRewardInfo parses the table and
 * starts the cool-down clocks. The game feeds level results into the play, failure and success
 * counters. IsAdRewardAvailable checks the shared gates plus a rule for each id and remembers the
 * id that passed. ShowAd then shows the ad through AdNetworkManager; on success it posts that
 * remembered id to the server and runs the caller's success callback only when the network layer
 * raises onCompleteAdReward. IsAdRewardAvailable must therefore succeed before ShowAd for the
 * right id to be sent.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// One row of the reward table, filled field by field from string values. A key missing from the
/// row leaves that field at its default: 0, null or false.
/// </summary>
public class AdRewardItem
{
	public int reward_id;
	public string condition;
	public int condition_cnt;
	public List<RewardsItem> rewards;
	public bool enabled;
	public int coolTime;
	public int leftCount;
}

/// <summary>
/// One pair parsed from an "ID,Value" part of the rewards string.
/// </summary>
public class RewardsItem
{
	public int ID;
	public int Value;
}

public class AdRewardManager : MonoBehaviour
{
	/// <summary>
	/// Names only ids 2 to 5; the other reward ids appear as plain ints in IsAdRewardAvailable.
	/// </summary>
	public enum AdRewardID { FREE_BOOSTER_ITEM_CANDY_1 = 2, FREE_BOOSTER_ITEM_CANDY_2 = 3, FREE_BOOSTER_ITEM_WILD_BALL_1 = 4, FREE_BOOSTER_ITEM_WILD_BALL_2 = 5 }

	private static AdRewardManager _instance;

	/// <summary>
	/// -1 means no request. IsAdRewardAvailable sets it, RequestAdReward sends it, and
	/// CompleteAdReward sets it back to -1.
	/// </summary>
	public int RequestedAdRewardID = -1;
	public List<AdRewardItem> UserAdRewardItemList;

	public bool IsBoost1Rewarded = false;
	public bool IsBoost2Rewarded = false;
	public bool IsBoost3Rewarded = false;

	/// <summary>
	/// Only the Add and Reset methods below change these counters, so a "three in a row" result
	/// holds only while callers reset the counter of the opposite outcome.
	/// </summary>
	public int LevelPlayCount = 0;
	public int LevelFailedCount = 0;
	public int LevelSuccessCount = 0;

	/// <summary>
	/// Each is set to the current UTC time plus the entry's coolTime in seconds when
	/// SetAdRewardInfo runs. If never set, a value stays at DateTime.MinValue, and the cool-down
	/// check then always passes.
	/// </summary>
	public DateTime BonusCoinCoolEndTime;
	public DateTime DailyBonusADCoolEndTime;
	public DateTime RetryADCoolEndTime;

	public bool IsSurpriseFreeGiftPopUpShown = false;
	public bool IsPrettyPleasePopUpShown = false;
	public bool IsWaitDontLeavePopUpShown = false;

	/// <summary>
	/// Same lookup-or-create pattern as AdNetworkManager; the "DontDestroy" scene object must
	/// exist.
	/// </summary>
	public static AdRewardManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<AdRewardManager>();

				if (_instance == null)
				{
					GameObject go = new GameObject("AdRewardManager");
					Transform dontDestroy = GameObject.Find("DontDestroy").transform;
					go.transform.SetParent(dontDestroy);
					_instance = go.AddComponent<AdRewardManager>();
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// The outer dictionary is indexed by 0 to Count-1, so it must use exactly those keys or
	/// indexing throws KeyNotFoundException. Numeric fields go through int.Parse and throw on
	/// non-numeric text. The whole list is replaced, then all three cool-down clocks restart from
	/// now.
	/// </summary>
	public void SetAdRewardInfo(Dictionary<int, Dictionary<string, string>> AdRewardDictionary)
	{
		UserAdRewardItemList = new List<AdRewardItem>();

		for(int i = 0; i < AdRewardDictionary.Count;i++)
		{
			AdRewardItem item = new AdRewardItem();

			if(AdRewardDictionary[i].ContainsKey("reward_id"))
			{
				item.reward_id = int.Parse(AdRewardDictionary[i]["reward_id"]);
			}

			if(AdRewardDictionary[i].ContainsKey("condition"))
			{
				item.condition = AdRewardDictionary[i]["condition"];
			}

			if(AdRewardDictionary[i].ContainsKey("condition_cnt"))
			{
				item.condition_cnt = int.Parse(AdRewardDictionary[i]["condition_cnt"]);
			}

			if(AdRewardDictionary[i].ContainsKey("rewards"))
			{
				List<RewardsItem> rewards = new List<RewardsItem>();

				// A blank value, the text "null" or "Null" gives an empty list, while a missing
				// "rewards" key leaves the field null.
				if(AdRewardDictionary[i]["rewards"] != null && AdRewardDictionary[i]["rewards"].Trim() != string.Empty && AdRewardDictionary[i]["rewards"] != "null" && AdRewardDictionary[i]["rewards"] != "Null")
				{
					// Example: "1,100|3,2" gives two items, ID 1 with Value 100 and ID 3 with
					// Value 2. Each part needs at least two comma-separated integers, or parsing
					// throws.
					string[] RewardIDArr = AdRewardDictionary[i]["rewards"].Split('|');
					for(int j = 0; j < RewardIDArr.Length;j++)
					{
						string[] CurrentReward = RewardIDArr[j].Split(',');
						RewardsItem rewItem = new RewardsItem();
						rewItem.ID = int.Parse(CurrentReward[0]);
						rewItem.Value = int.Parse(CurrentReward[1]);
						rewards.Add(rewItem);
					}					
				}
				item.rewards = rewards;
			}

			if(AdRewardDictionary[i].ContainsKey("enabled"))
			{
				// Only the exact text "1" enables an entry.
				item.enabled = AdRewardDictionary[i]["enabled"] == "1"?true:false;
			}

			if(AdRewardDictionary[i].ContainsKey("coolTime"))
			{
				item.coolTime = int.Parse(AdRewardDictionary[i]["coolTime"]);
			}

			if(AdRewardDictionary[i].ContainsKey("leftCount"))
			{
				item.leftCount = int.Parse(AdRewardDictionary[i]["leftCount"]);
			}



			UserAdRewardItemList.Add(item);
		}

		SetBonusCoinCoolEndTime();
		SetDailyBonusADCoolEndTime();
		SetRetryADCoolEndTime();
	}

	private void SetBonusCoinCoolEndTime()
	{
		// Needs an entry with reward_id 6, and only a "time" condition starts the clock. Example:
		// coolTime 600 set at 12:00 UTC makes the bonus coin ad available from 12:10.
		AdRewardItem item = UserAdRewardItemList.Find (Item => Item.reward_id == 6);
		if (item.condition == "time")
		{
			if(item.coolTime <= 0)
				BonusCoinCoolEndTime = DateTime.UtcNow;
			else BonusCoinCoolEndTime = AddSeconds(DateTime.UtcNow, item.coolTime);
		}
	}

	private void SetDailyBonusADCoolEndTime()
	{
		// Same rule for the entry with reward_id 10.
		AdRewardItem item = UserAdRewardItemList.Find (Item => Item.reward_id == 10);
		if (item.condition == "time")
		{
			if(item.coolTime <= 0)
				DailyBonusADCoolEndTime = DateTime.UtcNow;
			else DailyBonusADCoolEndTime = AddSeconds(DateTime.UtcNow, item.coolTime);
		}	}

	private void SetRetryADCoolEndTime()
	{
		// Same rule for the entry with reward_id 11.
		AdRewardItem item = UserAdRewardItemList.Find (Item => Item.reward_id == 11);
		if (item.condition == "time")
		{
			if (item.coolTime <= 0)
				RetryADCoolEndTime = DateTime.UtcNow;
			else
				RetryADCoolEndTime = AddSeconds (DateTime.UtcNow, item.coolTime);
		}	}

	public void AddFailedCount(int CurrentPlayedLevel, int UserReachedLevel)
	{
		// Every call adds a play, but a failure is counted only when the level played equals the
		// user's furthest level.
		LevelPlayCount++;
		if (CurrentPlayedLevel == UserReachedLevel)
		{
			LevelFailedCount++;
		}
	}

	public void ResetFailedCount()
	{
		LevelFailedCount = 0;
	}

	public bool IsFailed3TimesInRow()
	{
		// True from the third counted failure on, until ResetFailedCount runs.
		return LevelFailedCount >= 3? true:false;
	}

	public bool IsReachedLevel(int CurrentLevel)
	{
		return CurrentLevel == DorteRia.Global.GlobalVariable.c_gv.myInfo.game_level? true:false;
	}

	public void AddSuccessCount()
	{
		LevelPlayCount++;
		LevelSuccessCount++;
	}

	public void ResetSuccessCount()
	{
		LevelSuccessCount = 0;
	}

	public bool IsSuccess3TimesInRow()
	{
		return LevelSuccessCount >= 3 ? true: false; 
	}

	public bool IsUnlimitedHeartApplicable()
	{
		// Returns true when no unlimited-heart period is running, or when ten minutes or less of
		// it remain. The period lasts the stored number of hours, or 24 hours when that number is
		// zero or less. Example: a 2-hour period started at 12:00 ends at 14:00, so this returns
		// false until 13:50 and true from then on.
		DateTime currentDate = DateTime.UtcNow;
		DateTime lastUnlimitDate = DorteRia.Data.c_data.GetLastUnlimitHeartTime();
		int unlimitHours = DorteRia.Data.c_data.GetUnlimitedHeartTimeInHour();

		if (DorteRia.Data.c_data.isUnlimited() == 1)
		{
			DateTime dest;
			if (unlimitHours > 0)
			{
				dest = lastUnlimitDate.AddHours(unlimitHours);
			}
			else
			{
				dest = lastUnlimitDate.AddHours(24);
			}

			if (DateTime.Compare(dest.AddMinutes(-10), currentDate) > 0)
			{
				return false;
			}
			else return true;
		}
		else return true;
	}

	public int IsAdRewardAvailable(int RewardID, int CurrentLevel = -1)
	{
		// Returns RewardID when the ad may be offered, otherwise -1, and records a passing id for
		// RequestAdReward. The shared gates come first: an offline login, no table yet, no loaded
		// ad, a missing or disabled entry, or a "count" entry with no uses left all return -1.
		if(DorteRia.Global.GlobalVariable.c_gv.isOfflineLogin)
		{
			return -1;	
		}

		if(UserAdRewardItemList == null)
		{
			return -1;
		}

		if(!AdNetworkManager.instance.IsAdLoaded())
		{
			return -1;
		}

		AdRewardItem item = UserAdRewardItemList.Find(Item=>Item.reward_id == RewardID);
		int retVal = -1;

		if(item == null || !item.enabled)
		{
			return -1;
		}

		if(item.condition == "count" && item.condition_cnt > 0 && item.leftCount <= 0)
		{
			return -1;
		}

		// Days are counted from the user's "wdate" value. Ids 2 to 5 split that time into
		// back-to-back windows, so at most one of them can pass at a time. Example: 10 days after
		// wdate, only id 3's window (more than 7 days, up to 14) holds.
		DateTime firstExecuteDate = Convert.ToDateTime(DorteRia.Networks.c_xml.userInfo["wdate"]);
		DateTime currentDate = DateTime.UtcNow;
		switch(RewardID)
		{
		case 1:
			retVal = RewardID;
			break;
		case 2:
			if (DorteRia.Global.GlobalVariable.c_gv.myInfo.game_level >= 10 && !DorteRia.Global.GlobalVariable.c_gv.IsPayingUser && IsFailed3TimesInRow() && IsReachedLevel(CurrentLevel) && DateTime.Compare(currentDate, firstExecuteDate.AddDays(7)) <= 0)
			{
				retVal = RewardID;
			}
			break;
		case 3:
			if (DorteRia.Global.GlobalVariable.c_gv.myInfo.game_level >= 10 && !DorteRia.Global.GlobalVariable.c_gv.IsPayingUser && IsFailed3TimesInRow() && IsReachedLevel(CurrentLevel) && DateTime.Compare(currentDate, firstExecuteDate.AddDays(7)) > 0 && DateTime.Compare(currentDate, firstExecuteDate.AddDays(14)) <= 0)
			{
				retVal = RewardID;
			}
			break;
		case 4:
			if (DorteRia.Global.GlobalVariable.c_gv.myInfo.game_level >= 10 && !DorteRia.Global.GlobalVariable.c_gv.IsPayingUser && IsFailed3TimesInRow() && IsReachedLevel(CurrentLevel) && DateTime.Compare(currentDate, firstExecuteDate.AddDays(14)) > 0 && DateTime.Compare(currentDate, firstExecuteDate.AddDays(21)) <= 0)
			{
				retVal = RewardID;
			}
			break;
		case 5:
			if (DorteRia.Global.GlobalVariable.c_gv.myInfo.game_level >= 10 && !DorteRia.Global.GlobalVariable.c_gv.IsPayingUser && IsFailed3TimesInRow() && IsReachedLevel(CurrentLevel) && DateTime.Compare(currentDate, firstExecuteDate.AddDays(21)) > 0)
			{
				retVal = RewardID;
			}
			break;
		case 6:
			// Id 6 needs level 30 or higher, three counted successes and an expired bonus coin
			// cool-down.
			if (DorteRia.Global.GlobalVariable.c_gv.myInfo.game_level >= 30 && IsSuccess3TimesInRow() && DateTime.Compare(currentDate, BonusCoinCoolEndTime) >= 0)
			{
				retVal = RewardID;
			}
			break;
		case 7:
			// Ids 7 and 8 exclude paying users and users with IsAdWatched set. They are blocked
			// once their pop-up flag is true and open only from day 7 on.
			if (!DorteRia.Global.GlobalVariable.c_gv.IsPayingUser && !DorteRia.Global.GlobalVariable.c_gv.IsAdWatched && LevelFailedCount > 0 && !IsSurpriseFreeGiftPopUpShown && DateTime.Compare(currentDate, firstExecuteDate.AddDays(7)) >= 0)
			{
				retVal = RewardID;
			}
			break;
		case 8:
			if (!DorteRia.Global.GlobalVariable.c_gv.IsPayingUser && !DorteRia.Global.GlobalVariable.c_gv.IsAdWatched && DorteRia.Global.GlobalVariable.c_gv.totalPlay >= 3 && !IsPrettyPleasePopUpShown && DateTime.Compare(currentDate, firstExecuteDate.AddDays(7)) >= 0)
			{
				retVal = RewardID;
			}
			break;
		case 9:
			// Id 9 applies only within the first 7 days and also needs IsUnlimitedHeartApplicable
			// to return true.
			if (DorteRia.Global.GlobalVariable.c_gv.myInfo.game_level >= 10 && !DorteRia.Global.GlobalVariable.c_gv.IsPayingUser && LevelPlayCount >= 3 && IsUnlimitedHeartApplicable() && !IsWaitDontLeavePopUpShown && DateTime.Compare(currentDate, firstExecuteDate.AddDays(7)) <= 0)
			{
				retVal = RewardID;
			}
			break;
		case 10:
			// Apart from the shared gates, ids 10 and 11 depend only on their cool-down clocks.
			if (DateTime.Compare(currentDate, DailyBonusADCoolEndTime) >= 0)
			{
				retVal = RewardID;
			}
			break;
		case 11:
			if (DateTime.Compare(currentDate, RetryADCoolEndTime) >= 0)
			{
				retVal = RewardID;
			}
			break;
        default:
            retVal = -1;
            break;
		}

		// A failed check keeps the id recorded by the last passing call.
		if (retVal != -1)
		{
			RequestedAdRewardID = retVal;
		}

		return retVal;
	}

	private DateTime AddDays(DateTime BaseDateTime, int Days)
	{
		return BaseDateTime.AddDays(Days);
	}

	private DateTime AddHours(DateTime BaseDateTime, int Hours)
	{
		return BaseDateTime.AddHours(Hours);
	}

	private DateTime AddMinutes(DateTime BaseDateTime, int Minutes)
	{
		return BaseDateTime.AddMinutes(Minutes);
	}


	private DateTime AddSeconds(DateTime BaseDateTime, int Seconds)
	{
		return BaseDateTime.AddSeconds(Seconds);
	}

	private System.Action AdRewardSuccessCallBack = null;
	private System.Action AdRewardFailedCallBack = null;

	public void ShowAd(System.Action _AdRewardSuccessCallBack = null, System.Action _AdRewardFailedCallBack = null)
	{
		// The callbacks are stored before the ad is shown. When no ad is loaded, the failure path
		// runs at once, inside this call.
		AdRewardSuccessCallBack = _AdRewardSuccessCallBack;
		AdRewardFailedCallBack = _AdRewardFailedCallBack;
		if (!AdNetworkManager.instance.ShowRewardAd (RewardAdSuccess, RewardAdFailed))
			RewardAdFailed ();
	}

	private void RewardAdSuccess()
	{
		// The ad itself finished with a reward here; the caller's success callback still waits for
		// the server's reply.
		Debug.Log("Ad Success");
		// This subscribes on each success and unsubscribes in CompleteAdReward; a handler left
		// from a request that got no reply is removed first, so a later success adds only one.
		DorteRia.Networks.c_network.onCompleteAdReward -= CompleteAdReward;
		DorteRia.Networks.c_network.onCompleteAdReward += CompleteAdReward;
		RequestAdReward();
	}

	private void RewardAdFailed()
	{
		Debug.Log("Ad Failed");
		if (AdRewardFailedCallBack != null)
		{
			AdRewardFailedCallBack();
		}
	}

	private void RequestAdReward()
	{
		// The user is identified by access token when bLogin is set; otherwise by unique_id and
		// ccid, plus uid when isFBLogin is set. The reward id sent is the one IsAdRewardAvailable
		// last recorded.
		Dictionary<string, string> dicParam = new Dictionary<string, string>();

		if (DorteRia.Global.GlobalVariable.c_gv.bLogin == true) {
			dicParam.Add("access_token", DorteRia.Networks.c_facebook.s_userAccessToken);
		} else {
			dicParam.Add("unique_id", DorteRia.Global.GlobalVariable.c_gv.sUnique_id);
			dicParam.Add("ccid", DorteRia.Global.GlobalVariable.c_gv.sCid);
			if (DorteRia.Global.GlobalVariable.c_gv.isFBLogin == true) {
				dicParam.Add ("uid", DorteRia.Global.GlobalVariable.c_gv.sGuest_uid);
			}
		}
		dicParam.Add("device", "android");
		dicParam.Add("userversion", 162.ToString());
		dicParam.Add("reward_id", RequestedAdRewardID.ToString());

		DorteRia.Networks.c_network.setPost (DorteRia.Define.c_url.AD_REWARD, dicParam, 73, true);
	}

	private void CompleteAdReward()
	{
		// The handler removes itself first so that only the next success subscribes again. The
		// caller's success callback then runs and the request id is cleared.
		DorteRia.Networks.c_network.onCompleteAdReward -= CompleteAdReward;
        if (AdRewardSuccessCallBack != null)
		{
			AdRewardSuccessCallBack();
		}
		RequestedAdRewardID = -1;
	}
}
