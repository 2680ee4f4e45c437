/*
 * Schedules Android local notifications when the app loses focus or quits, and cancels them all
 * when it regains focus, so reminders are pending only while the player is away.
 * SetLocalNotification reads shared state from the global variable object, MetaGameManager and
 * PlayerPrefs to decide which reminders apply and their delays in seconds. It passes each one to
 * ShowLocalNotification, which picks the message for the type and schedules it.
 * AllCancelNotification runs before every rescheduling, so the scheduled set always reflects the
 * current state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LocalPushManager : MonoBehaviour
{
	private Area730.Notifications.NotificationBuilder NotiBuilder;
	/// <summary>
	/// Each type constant is also the notification id passed to the builder, and
	/// ShowLocalNotification compares against these values to choose the message.
	/// </summary>
	private int FullLife = 1;
	private int AppExitAfter24H = 2;
	private int AppExitAfter48H = 3;
	private int AppExitAfter96H = 4;
	private int FreeKeyStageOpen = 5;
	private int OneLife = 6;
	private int MetaGameBefore24H = 7;
	private int HolidayEvent_Every6PM = 8;
	private int HolidayEvent_3HBefore = 9;

	private IEnumerator iOSInit()
	{
		yield return new WaitForSeconds(1f);
	}

	private void Awake()
	{
	}

	/// <summary>
	/// Losing focus cancels and then reschedules from the current state, while regaining focus only
	/// cancels, so no reminder fires while the game is in front.
	/// </summary>
	private void OnApplicationFocus(bool focusStatus)
	{
		if (!focusStatus)
		{
			AllCancelNotification();
			SetLocalNotification();
		}
		else
		{
			AllCancelNotification();
		}
	}

	private void OnApplicationQuit()
	{
		DorteRia.Data.c_data.setAppEventLaunch();
		AllCancelNotification();
		SetLocalNotification();
	}

	private void SetLocalNotification()
	{
		if (DorteRia.Global.GlobalVariable.c_gv.iLifeCnt < 5)
		{
			// Gives the seconds until all five lives are back. Each missing life beyond the one
			// now refilling adds 1200, plus the time left on the current refill. With 2 lives and
			// heartRestFullTime 300, this is (4-2)*1200+300 = 2700.
			int iFullLifeRemainTime = (4 - DorteRia.Global.GlobalVariable.c_gv.iLifeCnt) * 1200 + DorteRia.Global.GlobalVariable.c_gv.heartRestFullTime;
			// Scheduled only in game state 2 or 3, except in state 3 with exactly four lives.
			if (!(DorteRia.Global.GlobalVariable.c_gv.iLifeCnt == 4 && DorteRia.Global.GlobalVariable.c_gv.iGameState == 3)
				&& (DorteRia.Global.GlobalVariable.c_gv.iGameState == 2 || DorteRia.Global.GlobalVariable.c_gv.iGameState == 3))
			{
				ShowLocalNotification(FullLife, iFullLifeRemainTime);
			}
		}
		ShowLocalNotification(AppExitAfter24H, 84600);
		ShowLocalNotification(AppExitAfter48H, 172800);
		if (DorteRia.Global.GlobalVariable.c_gv.levelZone < 2)
		{
			ShowLocalNotification(AppExitAfter96H, 86500);
		}
		if (DorteRia.Global.GlobalVariable.c_gv.iLifeCnt == 0)
		{
			if (DorteRia.Global.GlobalVariable.c_gv.iGameState == 2 || DorteRia.Global.GlobalVariable.c_gv.iGameState == 3)
			{
				// With no lives left, the delay is the time until the next single life returns.
				ShowLocalNotification(OneLife, DorteRia.Global.GlobalVariable.c_gv.heartRestOneTime);
			}
		}
		if (MetaGameManager.instance.IsMetaBingoGameEnabled && MetaGameManager.instance.BingoState == 0)
		{
			// The bingo end time is compared with UTC now, and the reminder delay is that span
			// less one day.
			TimeSpan ts_bingo = MetaGameManager.instance.BingoEndTime - DateTime.UtcNow;
			if (ts_bingo.TotalSeconds > 84600)
			{
				ShowLocalNotification(MetaGameBefore24H, (int)ts_bingo.TotalSeconds - 86400);
			}
		}

		if (!DorteRia.Global.GlobalVariable.c_gv.IsHolidaySaleProductPurchased && DorteRia.Global.GlobalVariable.c_gv.IsHolidaySaleEventEnabled && DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEventMinVersion == 162)
		{
			// Gives the delay until 18:00 local time today. It is used only when that moment comes
			// before the sale ends and is still in the future.
			TimeSpan ts_holiday = DateTime.Today.AddHours(18) - DateTime.Now;
			TimeSpan ts_holiday_end = DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEndTime - DateTime.UtcNow;

			// The stored value is the day of the month on which the 6 PM reminder was last
			// scheduled, so it is scheduled at most once per day unless AllCancelNotification
			// clears it.
			int pmCount = PlayerPrefs.GetInt("HolidayEvent6PM", 0);

			if (ts_holiday < ts_holiday_end)
			{
				if (pmCount != DateTime.Now.Day && ts_holiday.TotalSeconds > 0)
				{
					ShowLocalNotification(HolidayEvent_Every6PM, (int)ts_holiday.TotalSeconds);
					PlayerPrefs.SetInt("HolidayEvent6PM", DateTime.Now.Day);
				}
			}
			
			// The three-hours-before reminder needs an end time whose year is after 2000 and that
			// is more than three hours away.
			if (DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEndTime.Year > 2000)
			{
				TimeSpan ts_holiday_3H = DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEndTime.AddHours(-3) - DateTime.UtcNow;

				if (ts_holiday_3H.TotalSeconds > 0)
				{
					ShowLocalNotification(HolidayEvent_3HBefore, (int)ts_holiday_3H.TotalSeconds);
				}
			}
		}
	}

	public void ShowLocalNotification(int pushType, int second)
	{
		string Title = "❤Water Splash❤️";
		string Message = string.Empty;
		// Here second becomes the scheduling delay, and it is not range-checked in this method.
		TimeSpan ts = new TimeSpan(0, 0, second);

		NotiBuilder = null;

		if (pushType == FullLife)
		{
			Message = "You have full Life! Keep splashing all the level!️";
		}

		else if (pushType == AppExitAfter24H)
		{
			if (DorteRia.Global.GlobalVariable.c_gv.HolidaySaleEventMinVersion == 162)
			{
				if (Application.systemLanguage == SystemLanguage.Korean)
					Message = "👪 어서 워터 스플래시로 돌아와서 즐거운 어머니의 날 보내세요! 💗";
				else
					Message = "👪 Come back to Water Splash and celebrate Mother’s day together! 💗";
			}
			else
			{
				Message = "Time to burst cool water blast! Oris wants to beat the level with you!";
			}
		}

		else if (pushType == AppExitAfter48H)
		{
			Message = "Oris needs you! Come back and keep splashing!";
		}

		else if (pushType == FreeKeyStageOpen)
		{
			Message = "You can open your next stage. Oris wants to have an adventure with you";
		}

		else if (pushType == AppExitAfter96H)
		{
			Message = "New levels Updated! Are you ready to beat the greedy Croker?";
		}

		else if (pushType == OneLife)
		{
			Message = "A life has been restored! Play Now!";
		}

		else if (pushType == MetaGameBefore24H)
		{
			if (Application.systemLanguage == SystemLanguage.Korean)
			{
				Message = "🎈 서둘러요! 빙고 미션의 종료까지 24시간밖에 안 남았어요! ⏰";
			}
			else
			{
				Message = "🎈 Hurry! Your Bingo game will expire in 24hours ⏰";
			}
		}

		else if (pushType == HolidayEvent_Every6PM)
		{
			if (Application.systemLanguage == SystemLanguage.Korean)
				Message = "👪 행복한 어머니의 날 💗 특별 상품을 판매중이에요!"; 
			else
				Message = "👪 Happy Mother’s day 💗 Special offer on sale!";
		}

		else if (pushType == HolidayEvent_3HBefore)
		{
			if (Application.systemLanguage == SystemLanguage.Korean)
				Message = "👪 서둘러요! 어머니의 날이 끝나면 특별 상품을 만날 수 없어요. 💗"; 
			else
				Message = "👪 Hurry! Special offer is only sold before Mother’s day ends 💗";
		}

		// A pushType that matches no constant leaves Message empty, so nothing is scheduled.
		if (Message != string.Empty)
		{
			NotiBuilder = new Area730.Notifications.NotificationBuilder(pushType, Title, Message);
			// The chained calls set the delay, a vibration pattern in milliseconds, and the names
			// of the small and large icons.
			NotiBuilder.setDelay(ts)
				.setVibrate(new long[] { 500, 300, 100 })
					.setSmallIcon("push_icon")
						.setLargeIcon("ic_launcher");
			Area730.Notifications.AndroidNotifications.scheduleNotification(NotiBuilder.build());
		}
	}

	private void AllCancelNotification()
	{
		Area730.Notifications.AndroidNotifications.cancelAll();
		Area730.Notifications.AndroidNotifications.clearAll();
		// Before 18:00 the 6 PM marker is removed, so the next SetLocalNotification can schedule
		// that reminder again today.
		if (DateTime.Now < DateTime.Today.AddHours(18)) PlayerPrefs.DeleteKey("HolidayEvent6PM");
	}
}
