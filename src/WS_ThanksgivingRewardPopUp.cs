/*
 * Shows a ten-day reward calendar as an animated popup, lets the player claim the current day's
 * reward through a server request, and then plays the claim effect. Each open rebuilds the per-day
 * state from the global ThanksgivingRewardToday and ThanksgivingRewardedDays values. It then
 * paints each day cell as missed, empty, checked or received, and enables the collect button only
 * when today is unclaimed. Collecting subscribes a network callback and posts the request; on
 * success a coroutine chain reveals today's reward item, applies some rewards locally and stamps
 * today's cell. The isTween flag keeps the open and close animations from overlapping, and closing
 * resets the shared popup state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DorteRia.Networks;
using DorteRia.Global;
using DorteRia.Define;
using Holoville.HOTween;
using GlobalVariable = DorteRia.Global.GlobalVariable;

public class WS_ThanksgivingRewardPopUp : MonoBehaviour
{
    /// <summary>
    /// Switch is turned on at the start of ShowPopup and off when the close slide finishes; Main is
    /// the object that slides and scales.
    /// </summary>
    public GameObject Switch;
    public GameObject Main;
    public WSLobby _WSLobby;

	public GameObject TitleText;
	public GameObject DayText;
	public GameObject CollectButtonText;
	public GameObject DetailText;
	public GameObject TitleText_kr;
	public GameObject DayText_kr;
	public GameObject CollectButtonText_kr;
	public GameObject DetailText_kr;

	public GameObject CollectButton;
	public GameObject DisabledCollectButtonText;
	public GameObject DisabledCollectButtonText_kr;
	public GameObject DisabledCollectButton;

	public GameObject Day1;
	public GameObject Day2;
	public GameObject Day3;
	public GameObject Day4;
	public GameObject Day5;
	public GameObject Day6;
	public GameObject Day7;
	public GameObject Day8;
	public GameObject Day9;
	public GameObject Day10;

	public GameObject TodaySelector;
	public GameObject CollectingCheck;

	public GameObject RewardName;
	public GameObject RewardName_kr;
	public GameObject RewardResult;
	public GameObject RewardDay1;
	public GameObject RewardDay2;
	public GameObject RewardDay3;
	public GameObject RewardDay4;
	public GameObject RewardDay5;
	public GameObject RewardDay6;
	public GameObject RewardDay7;
	public GameObject RewardDay8;
	public GameObject RewardDay9;
	public GameObject RewardDay10;

    /// <summary>
    /// True while an open or close slide runs; ShowPopup and Close return early while it is set,
    /// and the tween completion callbacks clear it.
    /// </summary>
    bool isTween = false;

    /// <summary>
    /// After their Init methods, DaysList and RewardDayList always hold ten entries, so index i is
    /// day i + 1. DayCheckList holds one state per day: -1 missed, 0 open, 1 claimed.
    /// </summary>
    List<GameObject> DaysList = new List<GameObject>();
    List<int> DayCheckList = new List<int>();
    List<GameObject> RewardDayList = new List<GameObject>();
    
    /// <summary>
    /// Each array is indexed by ThanksgivingRewardToday - 1, so position n - 1 names the reward for
    /// day n; ApplyRewardByDay's case numbers follow the same order.
    /// </summary>
    readonly string[] ThanksgivingRewardItemName = { "2 Life", "1000 Coins", "3 Life", "1500 Coins", "5 Jewels", "1 Hour Unlimited Lives", "1 Dart", "1 Toy Shovel", "1 Color Balloon", "1 Duck Hammer" };
    readonly string[] ThanksgivingRewardItemName_kr = { "2 라이프", "1000 코인", "3 라이프", "1500 코인", "5 쥬얼", "1시간 무제한 라이프", "1 다트", "1 장난감 삽", "1 컬러 풍선", "1 오리 망치" };
    readonly string[] ThanksgivingRewardItemName_Fr = { "2 Vies", "1000 Pièces", "3 Vies", "1500 Pièces", "5 bijoux", "1 Hour Unlimited Lives", "1 Fléchette", "1 Pelle", "1 Ballon chromatique", "1 Marteau canard" };
    readonly string[] ThanksgivingRewardItemName_Du = { "2 Levens", "1000 Munten", "3 Levens", "1500 Munten", "5 Juwelen", "1 Hour Unlimited Lives", "1 1 Dartpijltje", "1 Speelgoedschep", "1 Kleurballon", "1 Eendenhamer" };
    readonly string[] ThanksgivingRewardItemName_Ge = { "2 Leben", "1000 Münzen", "3 Leben", "1500 Münzen", "5 Juwelen", "1 Hour Unlimited Lives", "1 Pfeil", "1 Schaufel", "1 Farbbombe", "1 Entenhammer" };
    readonly string[] ThanksgivingRewardItemName_It = { "2 Vite", "1000 Monete", "3 Vite", "1500 Monete", "5 gioielli", "1 Hour Unlimited Lives", "1 Freccetta", "1 Pala giocattolo", "1 Palloncino cangiante", "1 Martello papera" };

	/// <summary>
	/// Exactly one object of each English/Korean pair ends up active, so the labels never overlap;
	/// only the exact code "Kr" picks the Korean set.
	/// </summary>
	private void InitText()
	{
		if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
		{
			TitleText.SetActive(false);
			DayText.SetActive(false);
			CollectButtonText.SetActive(false);
			DetailText.SetActive(false);
			DisabledCollectButtonText.SetActive(false);
			RewardName.SetActive(false);
			TitleText_kr.SetActive(true);
			DayText_kr.SetActive(true);
			CollectButtonText_kr.SetActive(true);
			DetailText_kr.SetActive(true);
			DisabledCollectButtonText_kr.SetActive(true);
			RewardName_kr.SetActive(true);
		}
		else
		{
			TitleText.SetActive(true);
			DayText.SetActive(true);
			CollectButtonText.SetActive(true);
			DetailText.SetActive(true);
			DisabledCollectButtonText.SetActive(true);
			RewardName.SetActive(true);
			TitleText_kr.SetActive(false);
			DayText_kr.SetActive(false);
			CollectButtonText_kr.SetActive(false);
			DetailText_kr.SetActive(false);
			DisabledCollectButtonText_kr.SetActive(false);
			RewardName_kr.SetActive(false);
		}
	}

    private void InitDaysList()
    {
        // Cleared first because ShowPopup rebuilds the lists on every open; without this the
        // entries and the loops over them would double each time.
        DaysList.Clear();
        // Unity's equality treats an unassigned or destroyed object as null, so such a slot is
        // stored as a plain null, which the Set helpers skip.
        DaysList.Add(Day1 != null ? Day1 : null);
        DaysList.Add(Day2 != null ? Day2 : null);
        DaysList.Add(Day3 != null ? Day3 : null);
        DaysList.Add(Day4 != null ? Day4 : null);
        DaysList.Add(Day5 != null ? Day5 : null);
        DaysList.Add(Day6 != null ? Day6 : null);
        DaysList.Add(Day7 != null ? Day7 : null);
        DaysList.Add(Day8 != null ? Day8 : null);
        DaysList.Add(Day9 != null ? Day9 : null);
        DaysList.Add(Day10 != null ? Day10 : null);

        DayCheckList.Clear();
        // Days before today start as missed (-1) and the rest as open (0). Example: today 4 with
        // claimed days [1, 3] gives [-1,-1,-1,0,...] here, and the loop below turns it into
        // [1,-1,1,0,0,0,0,0,0,0].
        for (int i = 0; i < DaysList.Count; i++)
        {
            if (i < GlobalVariable.c_gv.ThanksgivingRewardToday - 1)
            {
                DayCheckList.Add(-1);
            }
            else
            {
                DayCheckList.Add(0);
            }
        }

        for (int i = 0; i < GlobalVariable.c_gv.ThanksgivingRewardedDays.Count; i++)
        {
            // Claimed day numbers must be 1 to 10, or this throws ArgumentOutOfRangeException. A
            // claimed mark overrides both missed and open.
            DayCheckList[GlobalVariable.c_gv.ThanksgivingRewardedDays[i] - 1] = 1;
        }
    }

    /// <summary>
    /// Paints each cell from its DayCheckList code. With the example [1,-1,1,0,...] and today 4:
    /// days 1 and 3 show Received, day 2 shows Miss, day 4 is empty with the selector and an active
    /// collect button, and days 5 to 10 stay empty.
    /// </summary>
    private void InitRewards()
    {
        for (int i = 0; i < DayCheckList.Count; i++)
        {
            if (DayCheckList[i] == -1)
            {
                SetMissed(DaysList[i]);
            }
            else if (DayCheckList[i] == 0)
            {
                SetEmpty(DaysList[i]);
                // Only today's open cell sets up collecting. If today is outside 1 to 10, neither
                // this branch nor the claimed one below matches, so the collect buttons keep
                // whatever state they already had.
                if (GlobalVariable.c_gv.ThanksgivingRewardToday - 1 == i)
                {
                    ShowTodaySelector();
                    EnableCollectButton();
                }
            }
            else if (DayCheckList[i] == 1)
            {
                if (GlobalVariable.c_gv.ThanksgivingRewardToday - 1 == i)
                {
                    // When today is already claimed, its cell shows the Check mark instead of
                    // Received, and the button is swapped for its disabled twin.
                    SetChecked(DaysList[i]);
                    DisableCollectButton();
                }
                else
                {
                    SetReceived(DaysList[i]);
                }
            }
        }
    }

    /// <summary>
    /// Each Set helper turns on at most one of the cell's Received, Miss and Check children. The
    /// cell must have children with those exact names, or Find returns null and the .gameObject
    /// access throws.
    /// </summary>
    private void SetReceived(GameObject DayObject)
    {
        if (DayObject != null)
        {
            DayObject.transform.Find("Received").gameObject.SetActive(true);
            DayObject.transform.Find("Miss").gameObject.SetActive(false);
            DayObject.transform.Find("Check").gameObject.SetActive(false);
        }


    }

    private void SetMissed(GameObject DayObject)
    {
        if (DayObject != null)
        {
            DayObject.transform.Find("Received").gameObject.SetActive(false);
            DayObject.transform.Find("Miss").gameObject.SetActive(true);
            DayObject.transform.Find("Check").gameObject.SetActive(false);
        }
    }

    private void SetChecked(GameObject DayObject)
    {
        if (DayObject != null)
        {
            DayObject.transform.Find("Received").gameObject.SetActive(false);
            DayObject.transform.Find("Miss").gameObject.SetActive(false);
            DayObject.transform.Find("Check").gameObject.SetActive(true);
        }
    }

    private void SetEmpty(GameObject DayObject)
    {
        if (DayObject != null)
        {
            DayObject.transform.Find("Received").gameObject.SetActive(false);
            DayObject.transform.Find("Miss").gameObject.SetActive(false);
            DayObject.transform.Find("Check").gameObject.SetActive(false);
        }
    }

    private void ShowTodaySelector()
    {
        // Today's DaysList slot must be assigned. The selector sits 3 units right and 2 up from
        // today's cell, with z fixed at -1.
        Vector3 DayPosition = DaysList[GlobalVariable.c_gv.ThanksgivingRewardToday - 1].transform.localPosition;
        DayPosition = new Vector3(DayPosition.x + 3f, DayPosition.y + 2f, -1.0f);

        TodaySelector.transform.localPosition = DayPosition;
        TodaySelector.SetActive(true);
    }

    private void HideTodaySelector()
    {
        TodaySelector.SetActive(false);
    }

    private void InitRewardDayList()
    {
        // Uses the same null normalisation and fixed ten-entry order as InitDaysList;
        // SetRewardItem indexes this list by today's day.
        RewardDayList.Clear();
        RewardDayList.Add(RewardDay1 != null ? RewardDay1 : null);
        RewardDayList.Add(RewardDay2 != null ? RewardDay2 : null);
        RewardDayList.Add(RewardDay3 != null ? RewardDay3 : null);
        RewardDayList.Add(RewardDay4 != null ? RewardDay4 : null);
        RewardDayList.Add(RewardDay5 != null ? RewardDay5 : null);
        RewardDayList.Add(RewardDay6 != null ? RewardDay6 : null);
        RewardDayList.Add(RewardDay7 != null ? RewardDay7 : null);
        RewardDayList.Add(RewardDay8 != null ? RewardDay8 : null);
        RewardDayList.Add(RewardDay9 != null ? RewardDay9 : null);
        RewardDayList.Add(RewardDay10 != null ? RewardDay10 : null);
    }

    public void ShowPopup()
    {
        // Set before the isTween check, so a call during a running slide still marks a popup as
        // shown even though it returns.
        GlobalVariable.c_gv.bShowPopup = true;
        if (isTween)    return;

        // Play Sound
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEIN);
        }

		// Set Text
		InitText();

        // Init Rewards
        InitDaysList();
        InitRewards();

        // Init Reward Days
        InitRewardDayList();

        _WSLobby.BlockAlpha.SetActive(true);
        POPUP_DEFINE.POPUP_STATE = POPUP_DEFINE.POPUP_THANKSGIVING_REWARD;
        isTween = true;
        // Starts 900 units above and slides down to y 0 over 0.5 s with an overshoot ease. The two
        // scale tweens squash at 0.3 s and restore at 0.4 s, near the end of the slide.
        Main.transform.localPosition = new Vector3(0.0f, 900.0f, -30.4f);

        Switch.SetActive(true);
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1.05f, 0.95f, 1f)).Ease(EaseType.EaseOutCirc).Delay(0.3f));
        HOTween.To(Main.transform, 0.05f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseInCirc).Delay(0.4f));
        // Only this tween's completion clears isTween, so Close is ignored until the slide
        // finishes.
        HOTween.To(Main.transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0.0f, 0.0f, -30.4f)).Ease(EaseType.EaseOutBack).OnComplete(TweenComp));
    }

    private void TweenComp()
    {
        isTween = false;
    }

    public void Close()
    {
        if (isTween)    return;

        // Play Sound
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.ONPOPUPFADEOUT);
        }

        isTween = true;
        HOTween.To(Main.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0.0f, 900.0f, -30.4f)).Ease(EaseType.EaseInBack).OnComplete(TweenCompClose));
    }

    private void TweenCompClose()
    {
        // The overlay and bShowPopup are cleared only when POPUP_MANAGER is empty, so other popups
        // still held there keep the lobby blocked.
        if (POPUP_DEFINE.POPUP_MANAGER.Count == 0)
        {
            _WSLobby.BlockAlpha.SetActive(false);
            GlobalVariable.c_gv.bShowPopup = false;
        }
        POPUP_DEFINE.POPUP_STATE = 0;
        isTween = false;
        Switch.SetActive(false);
    }

    #region Reward Events
    void EnableCollectButton()
    {
        CollectButton.SetActive(true);
        DisabledCollectButton.SetActive(false);
    }

    void DisableCollectButton()
    {
        CollectButton.SetActive(false);
        DisabledCollectButton.SetActive(true);
    }

    /// <summary>
    /// Button handler that only sends the request; the cell, button and reward changes come from
    /// onCompleteThanksgivingReward after the server replies.
    /// </summary>
    public void CollectReward()
    {
        RequestThanksgivingReward();
    }
    #endregion

    #region Requests
    private void RequestThanksgivingReward()
    {
        // The handler is subscribed on each request and removed in the callback. Any earlier copy
        // is removed first, so pressing collect twice before the reply still leaves only one.
        c_network.onCompleteThanksgivingReward -= new c_network.AppRequestOK(onCompleteThanksgivingReward);
        c_network.onCompleteThanksgivingReward += new c_network.AppRequestOK(onCompleteThanksgivingReward);
        // Logged-in players are identified by access token; others send unique_id and ccid, plus
        // uid when isFBLogin is set.
        Dictionary<string, string> appcall_Check = new Dictionary<string, string>();
        if (GlobalVariable.c_gv.bLogin)
        {
            appcall_Check.Add("access_token", c_facebook.s_userAccessToken);
        }
        else
        {
            appcall_Check.Add("unique_id", GlobalVariable.c_gv.sUnique_id);
            appcall_Check.Add("ccid", GlobalVariable.c_gv.sCid);
            if (GlobalVariable.c_gv.isFBLogin)
            {
                appcall_Check.Add("uid", GlobalVariable.c_gv.sGuest_uid);
            }
        }
        appcall_Check.Add("device", "android");
        appcall_Check.Add("userversion", 162.ToString());
        // Sends today's day number, the same value later used to pick the reward that is shown and
        // applied.
        appcall_Check.Add("days", GlobalVariable.c_gv.ThanksgivingRewardToday.ToString());
        c_network.setPost(c_url.THANKSGIVING_REWARD, appcall_Check, 74, true);
    }

    private void onCompleteThanksgivingReward()
    {
        // Removing the handler here means each reply runs the effect once; the next collect
        // subscribes it again.
        c_network.onCompleteThanksgivingReward -= new c_network.AppRequestOK(onCompleteThanksgivingReward);
        StartCoroutine(ShowTodaysRewardEffect());
    }

    /// <summary>
    /// Runs the claim sequence: disable the button, hide the selector, show today's reward art and
    /// name for 4.2 s, apply the reward, then stamp today's cell.
    /// </summary>
    IEnumerator ShowTodaysRewardEffect()
    {
        DisableCollectButton();
        HideTodaySelector();

        // Set Today's Reward Item
        SetRewardItem();

        RewardResult.SetActive(true);

        // Play Sound
        if (GlobalVariable.c_gv.bEff_on)
        {
            AudioController.Play(SoundCommon.FIRE_WORKS);
        }

        yield return new WaitForSeconds(4.2f);
        RewardResult.SetActive(false);

        ApplyRewardByDay();

        StartCoroutine(ShowCollectingCheck());
    }
    #endregion

    /// <summary>
    /// Only days 1, 3, 5 and 6 do anything here, and the other days change nothing locally. Day 5
    /// only plays the jewel animation and adds nothing in this method.
    /// </summary>
    private void ApplyRewardByDay()
    {
        switch (GlobalVariable.c_gv.ThanksgivingRewardToday)
        {
            case 1: // 2 Life
                HeartManager.instance.AddHeart_2();
                LobbyTopUI.instance.HeartAnimation(true);
                break;
            case 3: // 3 Life
                HeartManager.instance.AddHeart_3();
                LobbyTopUI.instance.HeartAnimation(true);
                break;
            case 5: // 5 Jewels
                LobbyTopUI.instance.JewelAnimation(true);
                break;
            case 6: // 1 Hour Unlimited Lives
                _WSLobby._HeartManager.SetUnlimitHeart(1);
                LobbyTopUI.instance.HeartAnimation(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows CollectingCheck at today's cell with z -100 for half a second, then replaces it with
    /// the cell's own Check mark, the same look InitRewards gives a claimed today.
    /// </summary>
    IEnumerator ShowCollectingCheck()
    {
        Vector3 DayPosition = DaysList[GlobalVariable.c_gv.ThanksgivingRewardToday - 1].transform.localPosition;
        DayPosition = new Vector3(DayPosition.x, DayPosition.y, -100.0f);
        CollectingCheck.transform.localPosition = DayPosition;
        CollectingCheck.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        SetChecked(DaysList[GlobalVariable.c_gv.ThanksgivingRewardToday - 1]);
        CollectingCheck.SetActive(false);
    }

    private void SetRewardItem()
    {
        for (int i = 0; i < RewardDayList.Count; i++)
        {
            if (RewardDayList[i] != null)
            {
                RewardDayList[i].SetActive(false);
            }
        }
        // Today's RewardDayList slot must be assigned and today must be 1 to 10, or this line
        // throws.
        RewardDayList[GlobalVariable.c_gv.ThanksgivingRewardToday - 1].SetActive(true);

		// The Korean label is an EasyFontTextMesh set through Text, the other a tk2dTextMesh set
		// through text; both show GetRewardItemName.
		if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            RewardName_kr.GetComponent<EasyFontTextMesh>().Text = GetRewardItemName();
        }
        else
        {
			RewardName.GetComponent<tk2dTextMesh> ().text = GetRewardItemName ();
        }
    }

    /// <summary>
    /// Picks the array by exact country code and indexes it by today - 1; any code not listed falls
    /// back to the English names. Example: code "Ge" with today 6 gives index 5 of the German
    /// array.
    /// </summary>
    private string GetRewardItemName()
    {
        string ItemName = string.Empty;
		if (GlobalVariable.c_gv.APP_COUNTY == "Kr")
        {
            ItemName = ThanksgivingRewardItemName_kr[GlobalVariable.c_gv.ThanksgivingRewardToday - 1];
        }
		else if (GlobalVariable.c_gv.APP_COUNTY == "Fr")
        {
            ItemName = ThanksgivingRewardItemName_Fr[GlobalVariable.c_gv.ThanksgivingRewardToday - 1];
        }
		else if (GlobalVariable.c_gv.APP_COUNTY == "Du")
        {
            ItemName = ThanksgivingRewardItemName_Du[GlobalVariable.c_gv.ThanksgivingRewardToday - 1];
        }
		else if (GlobalVariable.c_gv.APP_COUNTY == "Ge")
        {
            ItemName = ThanksgivingRewardItemName_Ge[GlobalVariable.c_gv.ThanksgivingRewardToday - 1];
        }
		else if (GlobalVariable.c_gv.APP_COUNTY == "It")
        {
            ItemName = ThanksgivingRewardItemName_It[GlobalVariable.c_gv.ThanksgivingRewardToday - 1];
        }
        else
        {
            ItemName = ThanksgivingRewardItemName[GlobalVariable.c_gv.ThanksgivingRewardToday - 1];
        }
        
        return ItemName;
    }
}
