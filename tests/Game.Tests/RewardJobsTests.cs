using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Area730.Notifications;
using DorteRia.Global.GlobalVariable;
using UnityEngine;
using Xunit;

// Spins, reward popups, rewarded ads and local push, each from the title through the player's commands.
// Tests that need a test's own call into a stand-in (an ad ready, leaving the app) drive the player in this
// process against a stand-in server on the port that GAME_SERVER_URL names.
public class RewardJobsTests
{
    // Level gid made one move long on a fixed board: swiping (2,6)-(2,7) lines up three blocks of colour 5
    // in the bottom row; the level is won when that scores star_point_1.
    static void OneMoveLevel(GameServer.Server server, int gid, bool win)
    {
        int[][] pat = { new[] { 1, 2, 3, 4 }, new[] { 3, 4, 1, 2 }, new[] { 2, 1, 4, 3 }, new[] { 4, 3, 2, 1 } };
        var set = new Dictionary<(int, int), int> { [(0, 7)] = 5, [(1, 7)] = 5, [(2, 6)] = 5 };
        var rows = Enumerable.Range(0, 8).Select(y => string.Join("^", Enumerable.Range(0, 8)
            .Select(x => "N:B0" + (set.TryGetValue((x, y), out int c) ? c : pat[y % 4][x % 4]))));
        var l = server.Levels[gid - 1];
        l["map_data"] = string.Join("/", rows);
        l["moves"] = "1";
        l["mission"] = "1";
        l["mission_count"] = "0";
        l["star_point_1"] = win ? "1" : "100000";
        l["star_point_2"] = "200000";
        l["star_point_3"] = "300000";
    }

    // A guest at this level that has been through the title (registered), before the guest button.
    static GameServer.User Guest(GameServer.Server server, int level)
    {
        SystemInfo.deviceUniqueIdentifier = "reward-" + Guid.NewGuid().ToString("N");
        IronSource.RewardedVideoAvailable = IronSource.RewardedAfterClose = false;
        AndroidNotifications.Scheduled.Clear();
        // What an earlier in-process test left behind: a request under way, a popup open.
        c_gv.isNetworking = c_gv.bConnect = c_gv.firstAppLaunch = false;
        POPUP_DEFINE.POPUP_STATE = 0;
        c_gv.isDailyPopup = false;
        c_gv.isFirstLobby = true;
        Player.Start(Path.Combine(Path.GetTempPath(), "rewardtest-" + Guid.NewGuid().ToString("N")));
        var u = server.Users.Find(x => x.UniqueId == SystemInfo.deviceUniqueIdentifier);
        u.GameLevel = level;
        u.Gates.Add(1);
        u.StarterBought = true;
        return u;
    }

    static GameServer.Server Server()
    {
        var server = new GameServer.Server(new Uri(Environment.GetEnvironmentVariable("GAME_SERVER_URL")).Port, null);
        server.Start();
        return server;
    }

    static string Run(params string[] commands) { return string.Join("\n", commands.Select(Player.Run)); }

    // Closes the lobby's opening popups with the back key, one at a time, until this one is up.
    static string UntilPopup(string popup)
    {
        string screen = "";
        for (int i = 0; i < 8 && !(screen = Run("wait 1", "show")).Contains("popup: " + popup); i++) Run("key escape");
        return screen;
    }

    // From the lobby: tap level 20's ball, start it, and make the level's one move.
    static string PlayLevel20()
    {
        UntilPopup("none");
        Run("call LB_StageManager OnClickLevelBall Stage_02/Level/LevelBall20/Ball", "wait 1", "call WS_GameStartPopUp LevelStart", "wait 3");
        return Run("swipe 2 6 2 7", "wait 4", "show");
    }

    // Level 20 won in its one move, then the result closed: the lobby screen it returns to.
    static string Win()
    {
        PlayLevel20();
        return Run("call GameEndPopup CloseClearPopUp", "wait 2", "call GameEndPopup ClosePopup", "wait 3", "show");
    }

    static float Angle(GameObject wheel) { return ((wheel.transform.localEulerAngles.z % 360) + 360) % 360; }

    [Fact]
    public void DailyFreeSpinLandsOnTheSlotTheServerNamesAndAddsItsPrize()
    {
        var server = Server();
        try
        {
            var u = Guest(server, 20);
            Run("call MainTitle touchBtnGeust");
            Assert.Contains("popup: POPUP_DAILYSPIN", UntilPopup("POPUP_DAILYSPIN"));
            int[] before = { u.Coin, c_gv.iLifeCnt, u.Items[5], u.Items[6], u.Items[7], u.Items[19], c_gv.ONEDAY_UNLIMITE_HEART ? 1 : 0, u.Jewel };

            Run("call WS_DailySpinPopUp DailyFreeSpinButtonClicked", "wait 4.2");

            var popup = UnityEngine.Object.FindObjectOfType<WS_DailySpinPopUp>();
            int slot = int.Parse(c_gv.Daily_Spin_TargetID);
            float[] slotAngle = { 22.5f, 67.5f, 157.5f, 202.5f, 112.5f, 247.5f, 292.5f, 337.5f };
            Assert.Equal(slotAngle[slot - 1], Angle(popup.Wheel), 1);
            int[] after = { u.Coin, c_gv.iLifeCnt, u.Items[5], u.Items[6], u.Items[7], u.Items[19], c_gv.ONEDAY_UNLIMITE_HEART ? 1 : 0, u.Jewel };
            int qty = new[] { 500, 1, 1, 1, 1, 1, 1, 3 }[slot - 1];
            Assert.Equal(slot == 7 ? 1 : qty, after[slot - 1] - before[slot - 1]);
            Assert.Contains(c_gv.Daily_Spin_Target_Name, Run("show"));
            Assert.Equal(DateTime.UtcNow.ToString("yyyy-MM-dd"), u.SpinDay);
        }
        finally { server.Stop(); }
    }

    // The in-game wheel shows on a loss at player level 36 and up; the server's 25 levels stop short of
    // that, so the record puts the player at 36 and the loss is on level 20.
    [Fact]
    public void LuckySpinOnALossLandsOnTheSlotTheServerNamesAndGivesItsPrize()
    {
        var server = Server();
        try
        {
            var u = Guest(server, 36);
            u.SpinDay = DateTime.UtcNow.ToString("yyyy-MM-dd");
            OneMoveLevel(server, 20, false);
            Run("call MainTitle touchBtnGeust");
            Assert.Contains("popup: POPUP_GAMECONTINUE", PlayLevel20());
            Assert.True(UnityEngine.Object.FindObjectOfType<GameEndPopup>().LuckySpinContainer.activeSelf);
            Assert.Contains("popup: POPUP_INGAMESPIN", Run("call GameEndPopup ClickSpinButton", "wait 1", "show"));
            int[] before = { 0, 0, u.Items[5], u.Items[6], u.Items[7], u.Items[19] };

            Run("call InGameSpinPopup LuckyFreeSpinButtonClicked", "wait 4.2");

            int slot = int.Parse(c_gv.IngameDailySpinID);
            float[] slotAngle = { 202.5f, 22.5f, 337.5f, 157.5f, 67.5f, 247.5f };
            Assert.Equal(slotAngle[slot - 1], Angle(UnityEngine.Object.FindObjectOfType<InGameSpinPopup>().Wheel), 1);
            Assert.NotEqual("", u.RetrySpinAt);
            string screen = Run("wait 5", "show");
            if (slot <= 2)
            {
                Assert.Contains("popup: none", screen);
                Assert.Contains("_moveText: \"" + (slot == 1 ? 5 : 15) + "\"", screen);
            }
            else Assert.Equal(2, new[] { 0, 0, u.Items[5], u.Items[6], u.Items[7], u.Items[19] }[slot - 1] - before[slot - 1]);
        }
        finally { server.Stop(); }
    }

    // Rewarded ads: with no ad ready the daily wheel offers no ad spin and the lobby no bonus-coin popup;
    // once one is ready (a test's own call), the third win in a row at level 30+ brings the bonus-coin
    // popup, whose watched ad pays rule 6 (300 coins) through AD_REWARD; with that on its cool-down, the
    // next lobby visit of a player of 7+ days brings the pretty-please popup, paying rule 8 (5 jewels) also
    // when the ad reports its reward after its close.
    [Fact]
    public void WatchedAdsPayTheBonusCoinAndPrettyPleaseRewardsOnlyWhenAnAdIsReady()
    {
        var server = Server();
        try
        {
            var u = Guest(server, 30);
            u.SpinDay = DateTime.UtcNow.ToString("yyyy-MM-dd");
            u.Wdate = DateTime.UtcNow.AddDays(-10).ToString("yyyy-MM-dd HH:mm:ss");
            OneMoveLevel(server, 20, true);
            Run("call MainTitle touchBtnGeust");
            UntilPopup("none");
            Assert.Contains("popup: POPUP_DAILYSPIN", Run("call WS_DailySpinButton buttonClick", "wait 1.5", "show"));
            var spin = UnityEngine.Object.FindObjectOfType<WS_DailySpinPopUp>();
            Assert.False(spin.ADSpinButton.activeSelf);
            Assert.True(spin.JewelSpinButton.activeSelf);
            Run("call WS_DailySpinPopUp Close");
            Assert.Contains("popup: none", Win());
            Win();
            IronSource.RewardedVideoAvailable = true;
            Assert.Contains("popup: POPUP_BONUSCOIN", Win());
            int coins = u.Coin;

            Run("call WS_BonusCoinPopUp ShowAdButtonClicked", "wait 2");

            Assert.Equal(coins + 300, u.Coin);
            Assert.Equal(1, u.AdUsed[6]);
            Assert.Contains("CoinCount: \"" + u.Coin.ToString("N0") + "\"", Run("show"));
            Assert.Contains("popup: POPUP_PRETTYPLEASE", Win());
            int jewels = u.Jewel;
            IronSource.RewardedAfterClose = true;

            Run("call WS_PrettyPleasePopUp ShowAdButtonClicked", "wait 2");

            Assert.Equal(jewels + 5, u.Jewel);
            Assert.True(u.AdWatched && c_gv.IsAdWatched);
        }
        finally { server.Stop(); }
    }

    // Local push: leaving the game (focus lost, as Unity reports the home button) schedules the reminders
    // that its rules name for a zone-2 player in the lobby with a life short: full lives, the 24 h and
    // 48 h comebacks (no 96 h one past zone 1) and the bingo end; coming back cancels them all; quitting
    // the game schedules them again.
    [Fact]
    public void LeavingTheGameSchedulesTheRemindersAndComingBackCancelsThem()
    {
        var server = Server();
        try
        {
            Guest(server, 20);
            Run("call MainTitle touchBtnGeust");
            UntilPopup("none");
            Run("call LB_StageManager OnClickLevelBall Stage_02/Level/LevelBall20/Ball", "wait 1", "call WS_GameStartPopUp LevelStart", "wait 3");
            Run("key escape", "wait 1", "call GameQuitPopup QuitButton", "wait 3", "call GameEndPopup ClosePopup", "wait 3");
            Assert.Contains("popup: POPUP_META_BINGO_GAME", Run("call EventIconMetaBingo EventButtonClicked", "wait 2", "show"));

            EngineLoop.SendApplicationFocus(false);

            Assert.Equal(new[] { 1, 2, 3, 7 }, AndroidNotifications.Scheduled.Select(n => n.Id).OrderBy(i => i));
            EngineLoop.SendApplicationFocus(true);
            Assert.Empty(AndroidNotifications.Scheduled);
            Run("quit");
            Assert.Equal(new[] { 1, 2, 3, 7 }, AndroidNotifications.Scheduled.Select(n => n.Id).OrderBy(i => i));
        }
        finally { server.Stop(); }
    }

    // The record of a player that comes back: level, the first gate open, the starter pack and today's
    // free spin already taken, and no notice on the server, so that the reward popup is the lobby's first.
    static GameServer.User Returning(GameSession game, GameServer.User u, int level)
    {
        u.GameLevel = level;
        u.Gates.Add(1);
        u.StarterBought = true;
        u.SpinDay = DateTime.UtcNow.ToString("yyyy-MM-dd");
        game.Server.Notices.Clear();
        return u;
    }

    // Welcome back: the server finds the player away for 10 days (last login in the record) and offers the
    // reward once; "Thanks" takes it: 5 jewels and 500 coins from the server, 12 hours of unlimited lives.
    [Fact]
    public void WelcomeBackAfterDaysAwayPaysOnThanks()
    {
        using var game = new GameSession();
        game.Play();
        var u = Returning(game, game.Server.Users[0], 20);
        u.LastLogin = DateTime.UtcNow.AddDays(-10).ToString("yyyy-MM-dd HH:mm:ss");

        string screen = game.Play("call MainTitle touchBtnGeust", "wait 2", "show", "call WS_WelcomeBackPopUp ThanksButtonClicked", "wait 2", "show");

        Assert.Contains("popup: POPUP_WELCOMEBACK", screen);
        Assert.True(u.WelcomeTaken);
        Assert.Equal((35, 5500), (u.Jewel, u.Coin));
        string after = screen.Substring(screen.LastIndexOf("scene:"));
        Assert.Contains("JewelCount: \"35\"", after);
        Assert.Matches("Label_HeartTime: \"1[12]:", after);
    }

    // A sorry reward the server holds for a Facebook player shows on the first lobby visit; OK pays its
    // 10 jewels once.
    [Fact]
    public void SorryRewardTheServerHoldsIsPaidOnOk()
    {
        using var game = new GameSession();
        game.Play("call MainTitle touchBtnLogin", "wait 2");
        var u = Returning(game, game.Server.Users.Find(x => x.Token != null), 15);
        u.SorryOwed = true;

        string screen = game.Play("call MainTitle touchBtnLogin", "wait 2", "show", "call WS_SorryPopUp OKButton", "wait 2", "show");

        Assert.Contains("popup: POPUP_SORRY", screen);
        Assert.False(u.SorryOwed);
        Assert.Equal(40, u.Jewel);
        Assert.Contains("JewelCount: \"40\"", screen.Substring(screen.LastIndexOf("scene:")));
    }

    // The review prompt comes back to the lobby after a won game at player level 28 (past the server's
    // 25 levels, so the record sets it); "no" to the review brings the help prompt, whose OK opens the
    // help desk page.
    [Fact]
    public void ReviewDeclinedAfterAWinBringsTheHelpPromptThatOpensTheHelpDesk()
    {
        var server = Server();
        try
        {
            Guest(server, 28);
            c_gv.isReviewPopup = true;
            OneMoveLevel(server, 20, true);
            Run("call MainTitle touchBtnGeust");

            Assert.Contains("popup: POPUP_REVIEW", Win());
            Assert.Contains("popup: POPUP_HELPSHIFT", Run("call WS_ReviewPopUp CloseNo", "wait 1", "show"));
            Assert.Contains("browser opens https://helpdesk.example/", Run("call WS_HelpShifhtPopUp OKButton"));
        }
        finally { server.Stop(); }
    }
}
