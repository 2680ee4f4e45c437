/*
 * Runs the shared cohort, event and daily spin countdowns in GlobalVariable.c_gv. Update lowers
 * them by frame time, and on regaining focus they drop by the real time spent away, because Update
 * does not run meanwhile. After a long absence the focus handler also requests a jewel refresh and
 * may queue the sale popup.
 */
using System.Collections.Generic;
using UnityEngine;
using DorteRia.Global;
using DorteRia.Networks;
using DorteRia.Define;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class CohortManager : MonoBehaviour
{
	float startedTime;
	float pausedTime;
	float resumedTime;

	void Start () {
		startedTime = Time.realtimeSinceStartup;
	}

	void Update () {
		if (GlobalVariable.c_gv.cohortLeftTime > 0)
		{
			GlobalVariable.c_gv.cohortLeftTime -= Time.deltaTime;
			GlobalVariable.c_gv.cohortLeftTimeforAppEvent = GlobalVariable.c_gv.cohortLeftTime;
		}

		// This also clears the negative value the focus handler leaves behind, because that
		// handler subtracts away time without clamping.
		if (GlobalVariable.c_gv.cohortLeftTime <= 0 && GlobalVariable.c_gv.isCohort)
		{
			GlobalVariable.c_gv.cohortLeftTime = 0;
			GlobalVariable.c_gv.isCohort = false;
		}

		if (GlobalVariable.c_gv.EventLeftTime > 0)
		{
			GlobalVariable.c_gv.EventLeftTime -= Time.deltaTime;
		}

		if (GlobalVariable.c_gv.IngameDailySpinLeftTime > 0)
		{
			GlobalVariable.c_gv.IngameDailySpinLeftTime -= Time.deltaTime;

			// Example: with 0.01 s left and a 0.016 s frame, the value becomes -0.006, which is
			// clamped to 0 and the spin is re-enabled.
			if (GlobalVariable.c_gv.IngameDailySpinLeftTime <= 0)
			{
				GlobalVariable.c_gv.IngameDailySpinLeftTime = 0;
				GlobalVariable.c_gv.IngameDailySpin = 1;
			}
		}
	}

	void OnApplicationFocus(bool focusStatus)
	{
		if (!focusStatus)
		{
			pausedTime = Time.realtimeSinceStartup;
		}

		else
		{
			// pausedTime is recorded in every state, but away time is applied only in states 2 and
			// 3.
			if (GlobalVariable.c_gv.iGameState == 2 || GlobalVariable.c_gv.iGameState == 3)
			{
				resumedTime = Time.realtimeSinceStartup;

                //인게임, 로비 상관없이 쿨타임은 동일하게 동작
				if (GlobalVariable.c_gv.cohortLeftTime > 0)
                {
					GlobalVariable.c_gv.cohortLeftTime -= resumedTime - pausedTime;
                }

				if (GlobalVariable.c_gv.IngameDailySpinLeftTime > 0)
				{
					GlobalVariable.c_gv.IngameDailySpinLeftTime -= resumedTime - pausedTime;

					if (GlobalVariable.c_gv.IngameDailySpinLeftTime <= 0)
					{
						GlobalVariable.c_gv.IngameDailySpinLeftTime = 0;
						GlobalVariable.c_gv.IngameDailySpin = 1;
					}
				}

                //5분 이상 인터넷 끊겼으면 패킷을 보내서 서버에서 받아옴
				if(resumedTime - pausedTime > 300f) {
					// Logged-in users and users with a guest uid post to the refresh endpoint as
					// request type 65; all others post to the alternate endpoint as type 66.
					Dictionary<string, string> _obj = new Dictionary<string, string>();

					_obj.Add("device", "android");
					_obj.Add("userversion", 162.ToString());

					if (GlobalVariable.c_gv.bLogin)
					{
						_obj.Add("access_token", c_facebook.s_userAccessToken);
						c_network.setPost(c_url.JEWEL_REFRESH, _obj, 65, true);
					}
					else
					{
						_obj.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
						_obj.Add("ccid", GlobalVariable.c_gv.sCid);

						if (GlobalVariable.c_gv.isFBLogin == true)
						{
							_obj.Add("uid", GlobalVariable.c_gv.sGuest_uid);
							c_network.setPost(c_url.JEWEL_REFRESH, _obj, 65, true);
						}
						else
						{
							c_network.setPost(c_url.JEWEL_REFRESH_NF, _obj, 66, true);
						}
					}
				}

				if (GlobalVariable.c_gv.EventLeftTime > 0)
					GlobalVariable.c_gv.EventLeftTime -= resumedTime - pausedTime;

				// This needs state 2, more than 14400 s (4 hours) away, the event still running
				// after the subtraction above, level 20 or more, and no copy already queued.
				if (GlobalVariable.c_gv.iGameState == 2 && resumedTime - pausedTime > 14400f && GlobalVariable.c_gv.EventLeftTime > 0f)
				{
					if (POPUP_DEFINE.POPUP_MANAGER.IndexOf(POPUP_DEFINE.POPUP_SALEEVENT) == -1 && GlobalVariable.c_gv.myInfo.game_level >= 20)
					{
						POPUP_DEFINE.POPUP_MANAGER.Add(POPUP_DEFINE.POPUP_SALEEVENT);
					}
				}
			}
		}
	}
}
