/*
 * These tests drive a GameSession with scripted player commands ("call", "wait", "show", "key")
 * and check the text dumps of the screens. Lobby runs the guest login once so that the server has
 * a user record, then edits that record, so each test's own login starts from the set level with
 * the starter pack bought. Most tests split the captured output before each "scene: " header to
 * inspect one dump at a time. The last test works on NoticeManager directly, in a freshly reset
 * engine state.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

// Lobby panels through the player: the badge book and star gauge, profile frames, notices and options.
public class LobbyPanelJobsTests
{
    // A guest's first run ends in level 1 (the lobby is skipped once); the record then stands for a player
    // further on, who has bought the starter pack.
    static GameSession Lobby(int level, Action<GameServer.User> more = null)
    {
        var game = new GameSession();
        // This first run only creates the server user; changes to u apply from the next login on,
        // which is why every test logs in as a guest again.
        game.Play("call MainTitle touchBtnGeust");
        var u = game.Server.Users[0];
        u.GameLevel = level;
        u.StarterBought = true;
        // Runs after the fixed edits, so a test can also add gates or frames.
        more?.Invoke(u);
        return game;
    }

    [Fact]
    public void BadgeBookMovesTheMapToAStageAndTheStarGaugeShowsItsRewards()
    {
        using var game = Lobby(12, u => u.Gates.Add(1));
        // The lookahead split keeps each "scene: " header at the start of its piece. The four
        // shows map to pieces 2 to 5, so pieces 0 and 1 come before the first show.
        string[] screens = Regex.Split(game.Play("call MainTitle touchBtnGeust", "wait 2", "show", "call WS_UIStarGauge showToolTip2", "show",
            "call WS_BadgeBookPopUp ClickedBadgeButton", "wait 1", "show",
            "call WS_BadgeSlot@BadgeBookPopUp/Main/TabContentsList0/Content/Badge1 clickButton", "wait 2", "show"), "(?=scene: )");
        string lobby = screens[2], tooltip = screens[3], book = screens[4], moved = screens[5];

        // On entry the gauge shows badge 2, and neither the book nor the start popup is open.
        // After the quick move from Badge1 it shows badge 1 with "0/10" stars.
        Assert.Contains("StarGauge/badgeImg: [2]", lobby);
        Assert.DoesNotContain("BadgeBookPopUp", lobby);
        Assert.DoesNotContain("GameStartPopup", lobby);
        Assert.DoesNotContain("tooltip2", lobby);
        // The second tooltip shows the next target, 0 of 30 stars, with a reward of 200 coins.
        Assert.Contains("StarGauge/tooltip2/tStar2: \"0/30\"", tooltip);
        Assert.Contains("StarGauge/tooltip2/tRewardCoin2: \"200\"", tooltip);
        Assert.Contains("Content/Badge1/stageText: \"1 Stage\"", book);
        // Badge1 and Badge2 carry different quick-move button sprites.
        Assert.Contains("Content/Badge1/Bt_Share: [Bt_QuickMove]", book);
        Assert.Contains("Content/Badge2/Bt_Share: [Bt_QuickMove2]", book);
        Assert.Contains("StarGauge/badgeImg: [1]", moved);
        Assert.Contains("StarGauge/StarNum: \"0/10\"", moved);
        Assert.DoesNotContain("BadgeBookPopUp", moved);
    }

    [Fact]
    public void AppliedProfileFrameShowsOnThePlayersPhoto()
    {
        // Owning frame 2 is what lets the slot marked #2 be applied.
        using var game = Lobby(4, u => u.Frames.Add(2));
        string screen = game.Play("call MainTitle touchBtnGeust", "wait 2", "call WS_BadgeBookPopUp ClickedProfileFrameButton", "wait 1",
            "call WS_ProfileFrameSlot@BadgeBookPopUp/Main/TabContentsList1/Content/SlotPrefab(Clone)#2 ClickApplyButton", "wait 1", "show");

        Assert.Contains("BadgeBookPopUp/Main/tTitle: \"Profile\"", screen);
        Assert.Contains("SlotPrefab(Clone)/Description: \"Frame 2\"", screen);
        // The apply reaches the server record, and the photo on level ball 4 (the player's level)
        // shows the frame sprite. The regex escapes the parentheses and allows digits after
        // "(Clone)".
        Assert.Equal(2, game.Server.Users[0].Frame);
        Assert.Matches("LevelBall04/UserPhoto2\\(Clone\\)\\d*/Frame: \\[UserPhoto2\\]", screen);
    }

    [Fact]
    public void NoticeShowsOnEnteringTheLobbyUntilDontShowTodayIsTicked()
    {
        using var game = Lobby(4);
        // Piece 2 is the lobby on entry, piece 3 the selected notice, and piece 4 the screen after
        // "don't show today" is ticked.
        string[] screens = Regex.Split(game.Play("call MainTitle touchBtnGeust", "wait 2", "show", "call WS_NoticeItem SelectNoticeItem", "show",
            "call WS_NoticePopUp CheckButtonClicked", "wait 1", "show"), "(?=scene: )");

        Assert.Contains("popup: POPUP_NOTICE", screens[2]);
        Assert.Contains("NoticeItemObject(Clone)/DescriptionContainer/DescriptionText: \"Welcome!\nNew levels arrive every week.\"", screens[3]);
        Assert.Contains("popup: none", screens[4]);

        // A second login on the same day reaches the lobby with no popup, so the tick was kept.
        string again = game.Play("call MainTitle touchBtnGeust", "wait 2", "show");
        Assert.Contains("scene: LobbyScene  popup: none", again);
    }

    [Fact]
    public void OptionsKeepMusicAndEffectsOffAcrossARestartOpenHelpAndQuitToTheTitle()
    {
        using var game = Lobby(4);
        // The notice popup is closed first, and only then is the option button pressed. Music and
        // effects are switched off before help and quit.
        string screen = game.Play("call MainTitle touchBtnGeust", "wait 2", "call WS_NoticePopUp Close", "wait 1", "call LobbyTopUI ClickOptionButton", "wait 1",
            "call LobbyTopUI ClickBGMButton", "call LobbyTopUI ClickEffectButton", "show", "call LobbyTopUI ClickHelpButton", "call LobbyTopUI ClickQuitButton", "show");

        Assert.Contains("LobbyUI/BgmObj: [Bt_option3_off]", screen);
        Assert.Contains("LobbyUI/EffectObj: [Bt_option2_off]", screen);
        Assert.Contains("browser opens https://helpdesk.example/", screen);
        // Searching from the help page onward checks that the title scene comes after it.
        Assert.Contains("scene: MainScene", screen.Substring(screen.IndexOf("browser opens")));

        // After the restart the options still show both off sprites, so the settings were saved.
        string again = game.Play("call MainTitle touchBtnGeust", "wait 2", "call WS_NoticePopUp Close", "wait 1", "call LobbyTopUI ClickOptionButton", "wait 1", "show");
        Assert.Contains("LobbyUI/BgmObj: [Bt_option3_off]", again);
        Assert.Contains("LobbyUI/EffectObj: [Bt_option2_off]", again);
    }

    // "Don't show today" lapses at midnight, and ticking it again the next day holds for that day.
    [Fact]
    public void DontShowTodayTickedOnALaterDayHoldsForThatDay()
    {
        // A fresh temporary folder gives this test engine state of its own.
        UnityEngine.EngineLoop.Reset(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "notice-" + Guid.NewGuid().ToString("N")));
        var notices = new UnityEngine.GameObject("Notices").AddComponent<NoticeManager>();
        notices.SetDontShowNoticeToday();
        Assert.True(notices.IsDontShowNoticeTodayChecked());

        // Moving the saved notice time back one day makes the earlier tick lapse.
        DorteRia.Data.c_data.SetLastNoticeTime(DateTime.Now.AddDays(-1));
        Assert.False(notices.IsDontShowNoticeTodayChecked());
        notices.SetDontShowNoticeToday();
        Assert.True(notices.IsDontShowNoticeTodayChecked());
        // A second call on the same day clears the tick, so the call toggles it.
        notices.SetDontShowNoticeToday();
        Assert.False(notices.IsDontShowNoticeTodayChecked());
    }
}
