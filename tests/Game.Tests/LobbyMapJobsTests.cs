using System;
using System.IO;
using System.Linq;
using Xunit;

// The world map, stage select, the lobby's automatic popups and the zone gates, each
// from the title through the player.
public class LobbyMapJobsTests
{
    const string Guest = "call MainTitle touchBtnGeust", Scroll = "call tk2dUIScrollableArea@scrollableArea set_Value ";

    // A guest's first start plays level 1 at once; the server then holds the player at the level given,
    // with today's daily spin taken, so that the next start stops in the lobby (the notice opens first).
    static GameSession LobbyPlayer(int level)
    {
        var game = new GameSession();
        game.Play(Guest);
        game.Server.Users[0].GameLevel = level;
        game.Server.Users[0].SpinDay = DateTime.UtcNow.ToString("yyyy-MM-dd");
        return game;
    }

    // The screens that the start and each show printed, each from its "scene:" line.
    static string[] Screens(string output) { return output.Split("scene: ").Skip(1).ToArray(); }

    [Fact]
    public void FirstLobbyVisitDownloadsTheMapAndShowsStagesBallsAndStarsThatScroll()
    {
        using var game = LobbyPlayer(4);
        var user = game.Server.Users[0];
        user.Stars[1] = 3; user.Best[1] = 2500; user.Stars[2] = 1; user.Best[2] = 900;
        string persistent = Path.Combine(game.DataFolder, "persistent");
        Assert.Empty(Directory.GetFiles(persistent, "1012*"));

        // Stage 1 is in view; a drag up to stage 2 and on to stage 3 rebuilds the window; home goes back.
        var s = Screens(game.Play(Guest, "wait 1", "show", Scroll + "0.75", Scroll + "0.3746", "show", "call LB_StageManager HomeButton", "show"));

        Assert.Single(Directory.GetFiles(persistent, "1012*"));
        Assert.Contains("Stage_01/Level/LevelBall04/Ball: [Icon_Levelball_New]", s[1]);
        Assert.Contains("Stage_01/Level/LevelBall05/Ball: [Icon_Levelball_Off]", s[1]);
        Assert.Contains("Stage_02/Level/LevelBall25/StageNumber: \"25\"", s[1]);
        Assert.Equal(3, s[1].Split('\n').Count(l => l.Contains("LevelBall01/Star/") && l.Contains("[Star_On]")));
        Assert.Equal(1, s[1].Split('\n').Count(l => l.Contains("LevelBall02/Star/") && l.Contains("[Star_On]")));
        Assert.Contains("Stage_04/Background", s[2]);
        Assert.DoesNotContain("Stage_01/", s[2]);
        Assert.Contains("Stage_01/Level/LevelBall01", s[3]);
        Assert.DoesNotContain("Stage_04/", s[3]);
    }

    [Fact]
    public void ALevelBallOpensTheStartPopupOfItsLevelAndWithoutLivesTheHeartShop()
    {
        using var game = LobbyPlayer(4);
        var s = Screens(game.Play(Guest, "wait 2", "key escape", "wait 1", "call LB_StageManager OnClickLevelBall LevelBall03/Ball", "show"));
        Assert.StartsWith("LobbyScene  popup: POPUP_LEVELINFO", s[1]);
        Assert.Contains("GameStartPopup/Switch/_levelText: \"3\"", s[1]);

        string prefs = Path.Combine(game.DataFolder, "playerprefs.txt");
        File.WriteAllLines(prefs, File.ReadAllLines(prefs).Select(l => l.StartsWith("Life\t") ? "Life\t0" : l));
        s = Screens(game.Play(Guest, "wait 2", "key escape", "wait 1", "call LB_StageManager OnClickLevelBall LevelBall03/Ball", "show"));
        Assert.StartsWith("LobbyScene  popup: POPUP_MORELIFE", s[1]);
        Assert.Contains("\"You are out of lives.\"", s[1]);
        Assert.DoesNotContain("GameStartPopup/Switch", s[1]);
    }

    [Fact]
    public void TheLobbysOwnPopupsOpenLastQueuedFirstEachClosingToTheNext()
    {
        using var game = LobbyPlayer(13);
        game.Server.Users[0].SpinDay = "";
        var s = Screens(game.Play(Guest, "wait 2", "show", "key escape", "wait 1", "show", "key escape", "wait 1", "show",
            "key escape", "wait 1", "show", "key escape", "wait 1", "show", "key escape", "wait 1", "show"));

        // Queued bingo info, starter pack, daily spin, booster notice, notice: shown the other way round.
        string[] expected = { "POPUP_NOTICE", "POPUP_BOOSTITEMUNLOCK", "POPUP_DAILYSPIN", "POPUP_STARTERPACK", "POPUP_META_BINGO_GAME_INFO", "none" };
        var popups = s.Skip(1).Select(x => x.Split('\n')[0].Split("popup: ")[1].Trim()).ToList();
        Assert.Equal(expected, popups.Where(expected.Contains).Distinct());
        Assert.Equal("none", popups.Last());
    }

    [Fact]
    public void AtAZonesEndStarsUnlockTheGateThatThenOpensAndPastTheLastLevelTheMapOffersToContinue()
    {
        using var game = LobbyPlayer(41);
        var user = game.Server.Users[0];
        user.Gates.AddRange(new[] { 1, 2 });
        user.StarterBought = true;
        for (int level = 1; level <= 40; level++) { user.Stars[level] = 2; user.Best[level] = 1500; }

        var s = Screens(game.Play(Guest, "wait 2", "key escape", "wait 1", "show", "call WS_UnlockPopUp StarUnlockButton", "wait 2", "show",
            "call WS_UnlockPopUp OpenButton", "wait 2", "show", "call WS_OpenNewStageUnlock OpenNewStage", "wait 2", "show"));
        Assert.StartsWith("LobbyScene  popup: POPUP_UNLOCK", s[1]);
        Assert.Contains("UnlockNextPopUp/Switch/tKeyCount: \"0/3\"", s[1]);
        Assert.Contains("UnlockNextPopUp/Switch/tStar: \"80/80\"", s[1]);
        Assert.StartsWith("LobbyScene  popup: POPUP_UNLOCK", s[2]);
        Assert.StartsWith("LobbyScene  popup: POPUP_OPENNEWSTAGE", s[3]);
        Assert.StartsWith("LobbyScene  popup: POPUP_NEWSTAGEUNLOCK", s[4]);
        Assert.Contains("\"A new stage is open.\"", s[4]);
        Assert.Equal(new[] { 1, 2, 3 }, user.Gates);

        user.GameLevel = 56;
        s = Screens(game.Play(Guest, "wait 2", "key escape", "wait 1", "key escape", "wait 1", "call LB_StageManager OnClickUnlockButton Stage_04/Unlock_NextStage", "wait 1", "show"));
        Assert.StartsWith("LobbyScene  popup: POPUP_STAGECONTINUE", s[1]);
    }

    // The lobby offers the gate out of zone 1 at level 11 with no condition; Open opens it on the
    // server too, also with few stars, so the next start doesn't offer it again.
    [Fact]
    public void AtLevel11TheGateOpensFromTheLobbysPopupWithFewStarsAndStaysOpen()
    {
        using var game = LobbyPlayer(11);
        var user = game.Server.Users[0];
        for (int level = 1; level <= 10; level++) { user.Stars[level] = 1; user.Best[level] = 700; }

        var s = Screens(game.Play(Guest, "wait 2", "show", "call WS_OpenNewStageUnlock OpenNewStage", "wait 2", "show"));
        Assert.Contains("POPUP_OPENNEWSTAGE", s[1]);
        Assert.Contains("\"A new stage is open.\"", s[2]);
        Assert.Equal(new[] { 1 }, user.Gates);

        string output = game.Play(Guest, "wait 2", "show", "key escape", "wait 1", "show", "key escape", "wait 1", "show");
        Assert.DoesNotContain("POPUP_OPENNEWSTAGE", output);
    }

    // A signed-in player's friends each show on their level's stage, also once the map has been
    // scrolled to its end and Home brought the view (and the star gauge) back to the player's stage.
    // Several photo loads run at once, and both friends on the stage in view (12 and 18) show on the first draw.
    [Fact]
    public void SignedInFriendsPhotosShowOnTheirLevelsStages()
    {
        using var game = new GameSession();
        var me = game.Server.NewUser("fb-me");
        me.Token = "local-token-1000000001"; me.GameLevel = 14; me.Gates.Add(1);
        foreach (int level in new[] { 6, 12, 18, 30 }) { var friend = game.Server.NewUser("fb-" + level); friend.GameLevel = level; me.Friends.Add(friend.Uid); }

        var s = Screens(game.Play("call MainTitle touchBtnLogin", "wait 2", "show", Scroll + "0.3746", Scroll + "0", "call LB_StageManager HomeButton", "show"));
        foreach (string photo in new[] { "Stage_01/Level/LevelBall06/UserPhoto", "Stage_02/Level/LevelBall12/UserPhoto", "Stage_02/Level/LevelBall18/UserPhoto", "Stage_03/Level/LevelBall30/UserPhoto" })
        {
            Assert.Contains(photo, s[1]);
            Assert.Contains(photo, s[2]);
        }
        Assert.Contains("StarGauge/badgeImg: [2]", s[2]);
    }

    // Short of stars, a gate's key is bought with jewels; the server keeps it for the next start,
    // and with too few jewels the button opens the jewel shop.
    [Fact]
    public void AGatesKeyIsBoughtWithJewelsAndTooFewJewelsOpenTheJewelShop()
    {
        using var game = GameSession.At(41);
        var user = game.Server.Users[0];
        var s = Screens(game.Play(Guest, "wait 2", "key escape", "wait 1", "call WS_UnlockPopUp BuyKeyButton", "wait 1", "show"));
        Assert.StartsWith("LobbyScene  popup: POPUP_UNLOCK", s[1]);
        Assert.Contains("UnlockNextPopUp/Switch/tKeyCount: \"1/3\"", s[1]);
        Assert.Equal(21, user.Jewel);

        user.Jewel = 5;
        s = Screens(game.Play(Guest, "wait 2", "key escape", "wait 1", "show", "call WS_UnlockPopUp BuyKeyButton", "wait 2", "show"));
        Assert.Contains("UnlockNextPopUp/Switch/tKeyCount: \"1/3\"", s[1]);
        Assert.StartsWith("LobbyScene  popup: POPUP_JEWLESHOP", s[2]);
    }

    // A signed-in player at level 16 who hasn't bought the starter pack is offered it among the
    // lobby's own popups, as a guest is.
    [Fact]
    public void ASignedInPlayerIsOfferedTheStarterPackInTheLobby()
    {
        using var game = new GameSession();
        var me = game.Server.NewUser("fb-me");
        me.Token = "local-token-1000000001"; me.GameLevel = 16; me.Gates.Add(1);
        string output = game.Play("call MainTitle touchBtnLogin", "wait 2", "key escape", "wait 1", "show", "key escape", "wait 1", "show", "key escape", "wait 1", "show");
        Assert.Contains("popup: POPUP_STARTERPACK", output);
    }
}
