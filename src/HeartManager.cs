/*
 * Tracks the player's hearts: it regenerates one heart per timed interval up to a cap, runs an
 * hour-based unlimited mode, and keeps the heart count and countdown labels in step. Counts and
 * timestamps live in c_data and GlobalVariable.c_gv, which this component reads and writes.
 * Everything is driven by the PresentHeartTime coroutine, which polls every 0.3 seconds. OnEnable
 * and SetUnlimitHeart restart that coroutine, and it stops itself once hearts are full or a
 * ticks-based unlimited deadline is active. The add and use methods change the stored count
 * directly and refresh the count label only when iGameState is 2.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Policy;
using DorteRia.Data;
using DorteRia.Global;
using UnityEngine;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class HeartManager : MonoBehaviour
{
	public GameObject Label_HeartTime;

	public tk2dTextMesh Label_HeartCount;

	public int RestTime;

	public GameObject ultimateLife;

	public GameObject label_heatTime_kr;

	private int maxHeartCount = 5;

	/// <summary>
	/// Seconds needed to regenerate one heart; also the period of the countdown that PresentTime
	/// shows.
	/// </summary>
	private int feedHeartTimeSec = 1200;

	/// <summary>
	/// Unlimited-mode length in seconds (24 hours), used when no hour count is stored.
	/// </summary>
	private int feedHeartUnlimiteTimeSec = 86400;

	private int OneHourInSecond = 3600;

	/// <summary>
	/// Start of the current regeneration interval, loaded from c_data by Init and moved forward
	/// whenever hearts are granted.
	/// </summary>
	private DateTime lastFeedTime = default(DateTime);

	private DateTime lastFeedUnlimitTime = default(DateTime);

	/// <summary>
	/// Deadline in DateTime ticks: while the current UTC ticks are below it, the coroutine shows
	/// Unlimited and stops. At its default of 0 it never applies.
	/// </summary>
	public long unLimitedTime;

	private static HeartManager _instance;

	private bool isLoop = true;

	/// <summary>
	/// Lazy singleton: it reuses any HeartManager already in the scene, otherwise it creates a new
	/// GameObject to hold one.
	/// </summary>
	public static HeartManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (HeartManager)UnityEngine.Object.FindObjectOfType(typeof(HeartManager));
				if (_instance == null)
				{
					_instance = new GameObject("HeartManager").AddComponent<HeartManager>();
				}
			}
			return _instance;
		}
	}

	public void OnEnable()
	{
		// The labels are looked up from siblings of LobbyTopUI's heart count object, but only when
		// iGameState is 2 and an assigned reference is missing.
		if (GlobalVariable.c_gv.iGameState == 2 && (Label_HeartTime == null || Label_HeartCount == null))
		{
			Label_HeartCount = LobbyTopUI.instance.HeartCount.GetComponent<tk2dTextMesh>();
			Label_HeartTime = Label_HeartCount.transform.parent.FindChild("Heart_Time").gameObject;
			label_heatTime_kr = Label_HeartCount.transform.parent.FindChild("Heart_Time_kr").gameObject;
			if (c_data.isUnlimited() == 1)
			{
				label_heatTime_kr.SetActive(false);
			}
		}
		// StopCoroutine by name halts any running instance, so the restart below does not leave
		// two loops polling at once.
		isLoop = false;
		StopCoroutine("PresentHeartTime");
		isLoop = true;
		StartCoroutine("PresentHeartTime");
	}

	public void OnDisable()
	{
		isLoop = false;
		StopCoroutine("PresentHeartTime");
	}

	/// <summary>
	/// Starts unlimited mode from the current UTC time. TimeInHour 0 makes the loop fall back to
	/// feedHeartUnlimiteTimeSec, and nothing happens when Label_HeartTime is unassigned. The
	/// restart makes Init reload the stored start time.
	/// </summary>
	public void SetUnlimitHeart(int TimeInHour = 0)
	{
		if (!(Label_HeartTime == null))
		{
			ultimateLife.SetActive(true);
			GlobalVariable.c_gv.ONEDAY_UNLIMITE_HEART = true;
			DateTime currentDate = DateTime.UtcNow;
			c_data.SetLastUnlimitHeartTime(currentDate);
			c_data.setUnlimited(1);
			c_data.SetUnlimitedHeartTimeInHour(TimeInHour);
			isLoop = false;
			StopCoroutine("PresentHeartTime");
			isLoop = true;
			StartCoroutine("PresentHeartTime");
		}
	}

	/// <summary>
	/// Formats the remaining unlimited seconds as HH:MM when at least an hour is left, otherwise as
	/// MM:SS; 5400 gives 01:30 and 754 gives 12:34.
	/// </summary>
	private void unlimtTime(int time)
	{
		int num = time / 3600;
		int num2 = (time - num * 3600) / 60;
		int num3 = time % 60;
		string text = string.Empty;
		string text2 = string.Empty;
		if (num > 0)
		{
			text = ((num >= 10) ? num.ToString() : ("0" + num));
			text2 = ((num2 >= 10) ? num2.ToString() : ("0" + num2));
			if (Label_HeartTime != null)
			{
				Label_HeartTime.GetComponent<tk2dTextMesh>().text = text + ":" + text2;
			}
		}
		else
		{
			text = ((num2 >= 10) ? num2.ToString() : ("0" + num2));
			text2 = ((num3 >= 10) ? num3.ToString() : ("0" + num3));
			if (Label_HeartTime != null)
			{
				if (!Label_HeartTime.activeSelf)
				{
					Label_HeartTime.SetActive(true);
					label_heatTime_kr.SetActive(false);
				}
				Label_HeartTime.GetComponent<tk2dTextMesh>().text = text + ":" + text2;
			}
		}
	}

	private IEnumerator PresentHeartTime()
	{
		Init();
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
		while (isLoop)
		{
			int addHeartCount;
			if (GlobalVariable.c_gv.ONEDAY_UNLIMITE_HEART)
			{
				DateTime currentDate = DateTime.UtcNow;
				// Ticks are 100 ns each, so dividing by 10,000,000 yields whole elapsed seconds.
				int diffTimeSecond = (int)((currentDate.Ticks - lastFeedUnlimitTime.Ticks) / 10000000);
				int UnlimiteLastTime = 0;
				int UnlimitedTimeProgress = 0;
				addHeartCount = c_data.GetUnlimitedHeartTimeInHour();
				if (addHeartCount > 0)
				{
					UnlimiteLastTime = addHeartCount * OneHourInSecond - diffTimeSecond;
					// Integer division stays 0 until the full duration has elapsed, so any
					// positive value means expiry; with 3 hours (10800 s), 10799 elapsed seconds
					// still gives 0.
					UnlimitedTimeProgress = diffTimeSecond / (addHeartCount * OneHourInSecond);
				}
				else
				{
					UnlimiteLastTime = feedHeartUnlimiteTimeSec - diffTimeSecond;
					UnlimitedTimeProgress = diffTimeSecond / feedHeartUnlimiteTimeSec;
				}
				unlimtTime(UnlimiteLastTime);
				// On expiry the flags are cleared, and if fewer than 5 hearts are stored the
				// global count is set to 5. The loop keeps running, and its next pass takes the
				// regeneration branch.
				if (UnlimitedTimeProgress > 0)
				{
					GlobalVariable.c_gv.ONEDAY_UNLIMITE_HEART = false;
					c_data.setUnlimited(0);
					c_data.SetUnlimitedHeartTimeInHour(0);
					ultimateLife.SetActive(false);
					int insertCount = c_data.GetHeartCount();
					if (insertCount < 5)
					{
						GlobalVariable.c_gv.iLifeCnt = 5;
					}
					Label_HeartCount.text = c_data.GetHeartCount().ToString();
					// When APP_COUNTY is "Kr", the text goes to the EasyFontTextMesh label and the
					// tk2d time label is hidden.
					if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
					{
						Label_HeartTime.SetActive(false);
						label_heatTime_kr.SetActive(true);
						label_heatTime_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[1]["text"];
					}
					else if (Label_HeartTime != null)
					{
						Label_HeartTime.SetActive(true);
						label_heatTime_kr.SetActive(false);
						Label_HeartTime.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[1]["text"];
					}
				}
			}
			else
			{
				// A full or over-full count ends the coroutine after showing the text; when
				// UseHeart drops the count back below the cap, it restarts the regeneration timer.
				if (GetCurrentHeartCount() >= maxHeartCount)
				{
					if (GlobalVariable.c_gv.iGameState == 2)
					{
						if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
						{
							Label_HeartTime.SetActive(false);
							label_heatTime_kr.SetActive(true);
							label_heatTime_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[1]["text"];
						}
						else if (Label_HeartTime != null)
						{
							Label_HeartTime.SetActive(true);
							label_heatTime_kr.SetActive(false);
							Label_HeartTime.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[1]["text"];
						}
					}
					break;
				}
				DateTime currentDate = DateTime.UtcNow;
				if (currentDate.Ticks < unLimitedTime)
				{
					if (GlobalVariable.c_gv.iGameState == 2)
					{
						if (Label_HeartCount != null)
						{
							Label_HeartCount.text = "X";
						}
						if (Label_HeartTime != null)
						{
							ultimateLife.SetActive(true);
							Label_HeartTime.GetComponent<tk2dTextMesh>().text = "Unlimited";
						}
					}
					break;
				}
				// Whole hearts earned since lastFeedTime and seconds until the next one: with 2500
				// s elapsed, 2 hearts are earned and RestTime is 1200 - 100 = 1100.
				int diffTimeSecond = (int)((currentDate.Ticks - lastFeedTime.Ticks) / 10000000);
				addHeartCount = diffTimeSecond / feedHeartTimeSec;
				RestTime = feedHeartTimeSec - diffTimeSecond % feedHeartTimeSec;
				if (addHeartCount > 0)
				{
					// Moves lastFeedTime to the start of the interval now in progress, keeping the
					// 100 s already served in the example above so partial progress is not lost.
					lastFeedTime = currentDate.AddSeconds(-(feedHeartTimeSec - RestTime));
					c_data.SetLastHeartTime(lastFeedTime);
					int insertCount = c_data.GetHeartCount() + addHeartCount;
					// Granted hearts are clamped to the cap when the stored count is at or below
					// it.
					if (insertCount >= maxHeartCount)
					{
						if (c_data.GetHeartCount() <= maxHeartCount)
						{
							insertCount = maxHeartCount;
						}
						if (Label_HeartTime != null)
						{
							if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
							{
								Label_HeartTime.SetActive(false);
								label_heatTime_kr.SetActive(true);
								label_heatTime_kr.GetComponent<EasyFontTextMesh>().Text = s_XMLData.gameTextObj[1]["text"];
							}
							else if (Label_HeartTime != null)
							{
								Label_HeartTime.SetActive(true);
								label_heatTime_kr.SetActive(false);
								if (GlobalVariable.c_gv.iGameState == 2)
								{
									Label_HeartTime.GetComponent<tk2dTextMesh>().text = s_XMLData.gameTextObj[1]["text"];
								}
							}
						}
					}
					c_data.saveLifeData(insertCount);
					if (Label_HeartCount != null)
					{
						Label_HeartCount.text = c_data.GetHeartCount().ToString();
					}
				}
				PresentTime(RestTime);
			}
			yield return new WaitForSeconds(0.3f);
		}
	}

	/// <summary>
	/// Shows restTime as MM:SS (1100 gives 18:20) and publishes it to heartRestFullTime, and also
	/// to heartRestOneTime while iLifeCnt is 0. It forces the regular time label visible and the kr
	/// label hidden.
	/// </summary>
	private void PresentTime(int restTime)
	{
		if (GlobalVariable.c_gv.iLifeCnt == 0)
		{
			GlobalVariable.c_gv.heartRestOneTime = restTime;
		}
		GlobalVariable.c_gv.heartRestFullTime = restTime;
		int num = restTime / 60;
		int num2 = restTime % 60;
		string text = string.Empty;
		string text2 = string.Empty;
		text = ((num >= 10) ? num.ToString() : ("0" + num));
		text2 = ((num2 >= 10) ? num2.ToString() : ("0" + num2));
		if (Label_HeartTime != null)
		{
			if (!Label_HeartTime.activeSelf)
			{
				Label_HeartTime.SetActive(true);
				label_heatTime_kr.SetActive(false);
			}
			if (label_heatTime_kr.activeSelf)
			{
				label_heatTime_kr.SetActive(false);
			}
			Label_HeartTime.GetComponent<tk2dTextMesh>().text = text + ":" + text2;
		}
	}

	/// <summary>
	/// Any value set here lasts only until Init runs, since Init resets the cap to 5.
	/// </summary>
	public void SetMaxHeartCount(int count)
	{
		maxHeartCount = count;
	}

	public void SetFeedHeartTime(int sec)
	{
		feedHeartTimeSec = sec;
	}

	public void ViewHeartCount()
	{
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = c_data.GetHeartCount().ToString();
		}
	}

	/// <summary>
	/// Adds a fixed number of hearts with no cap; the label shows the global iLifeCnt, not the
	/// value just saved.
	/// </summary>
	public void AddHeart_1()
	{
		int num = c_data.GetHeartCount();
		num++;
		c_data.saveLifeData(num);
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
	}

	public void AddHeart_2()
	{
		int num = c_data.GetHeartCount();
		num += 2;
		c_data.saveLifeData(num);
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
	}

	public void AddHeart_5()
	{
		int num = c_data.GetHeartCount();
		num += 5;
		c_data.saveLifeData(num);
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
	}

	public void AddHeart_10()
	{
		int num = c_data.GetHeartCount();
		num += 10;
		c_data.saveLifeData(num);
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
	}

	public void AddHeart_20()
	{
		int num = c_data.GetHeartCount();
		num += 20;
		c_data.saveLifeData(num);
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
	}

	public void AddHeart_7()
	{
		int num = c_data.GetHeartCount();
		num += 7;
		c_data.saveLifeData(num);
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
	}

	public void AddHeart_13()
	{
		int num = c_data.GetHeartCount();
		num += 13;
		c_data.saveLifeData(num);
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
	}

	public void AddHeart_25()
	{
		int num = c_data.GetHeartCount();
		num += 25;
		c_data.saveLifeData(num);
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
	}

	public void AddHeart_3()
	{
		int num = c_data.GetHeartCount();
		num += 3;
		c_data.saveLifeData(num);
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
	}

	/// <summary>
	/// Raises the count to the cap only when it is below it; a count already above the cap is saved
	/// unchanged.
	/// </summary>
	public void AddHeart_Full()
	{
		int num = c_data.GetHeartCount();
		if (num < maxHeartCount)
		{
			num = maxHeartCount;
		}
		c_data.saveLifeData(num);
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
	}

	public void AddHeart()
	{
		int num = c_data.GetHeartCount();
		num++;
		c_data.saveLifeData(num);
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
	}

	/// <summary>
	/// Adds HeartNum with no cap or sign check, so a negative argument lowers the stored count.
	/// </summary>
	public void AddHearts(int HeartNum)
	{
		int num = c_data.GetHeartCount();
		num += HeartNum;
		c_data.saveLifeData(num);
		if (GlobalVariable.c_gv.iGameState != 2)
		{
			return;
		}
		if (Label_HeartCount != null)
		{
			Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
		}
	}

	/// <summary>
	/// Spends one heart and returns whether one was available; a count of 0 or less saves nothing
	/// and returns false.
	/// </summary>
	public bool UseHeart()
	{
		bool flag = false;
		int num = c_data.GetHeartCount();
		if (num <= 0)
		{
			flag = false;
		}
		else
		{
			num--;
			c_data.saveLifeData(num);
			flag = true;
			// Dropping from full to one below starts a fresh regeneration interval from now. The
			// coroutine is stopped here; within this class, only OnEnable and SetUnlimitHeart
			// start it again.
			if (num == maxHeartCount - 1)
			{
				isLoop = false;
				StopCoroutine("PresentHeartTime");
				lastFeedTime = DateTime.UtcNow;
				c_data.SetLastHeartTime(lastFeedTime);
			}
			if (Label_HeartCount != null)
			{
				Label_HeartCount.text = GlobalVariable.c_gv.iLifeCnt.ToString();
			}
		}
		return flag;
	}

	public int GetCurrentHeartCount()
	{
		return c_data.GetHeartCount();
	}

	public void CheckAndFeedHeartCount()
	{
	}

	/// <summary>
	/// Reloads both timestamps from c_data and resets the cap to 5, then sets the unlimited flag
	/// and icon from the stored isUnlimited value. The Unlimited label is written only when
	/// iGameState is 2.
	/// </summary>
	private void Init()
	{
		maxHeartCount = 5;
		lastFeedTime = c_data.GetLastHeartTime();
		lastFeedUnlimitTime = c_data.GetLastUnlimitHeartTime();
		if (c_data.isUnlimited() == 0)
		{
			if (GlobalVariable.c_gv.iGameState == 2)
			{
				ultimateLife.SetActive(false);
			}
			GlobalVariable.c_gv.ONEDAY_UNLIMITE_HEART = false;
		}
		else
		{
			ultimateLife.SetActive(true);
			if (GlobalVariable.c_gv.iGameState == 2)
			{
				if (!Label_HeartTime.activeSelf)
				{
					Label_HeartTime.SetActive(true);
					label_heatTime_kr.SetActive(false);
				}
				Label_HeartTime.GetComponent<tk2dTextMesh>().text = "Unlimited";
			}
			GlobalVariable.c_gv.ONEDAY_UNLIMITE_HEART = true;
		}
	}
}
