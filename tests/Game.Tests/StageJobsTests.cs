/*
 * Each test starts a player process through GameSession, feeds it typed commands from the title
 * onward, and checks both the printed screens and the server's saved user. Open supplies the
 * common path from the title to a level's start popup. FixedBoard and OneLine rewrite a level's
 * server data first, so a board is known before it loads. Output is split on "scene: ", so each
 * "show" adds one piece, and the first "show" after Open lands at index 2 in these tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Stage jobs (start, play, boosters, win, lose and continue, quit, tutorials, one-try levels), each from the
// title through the player's typed commands.
public class StageJobsTests
{
    /// <summary>
    /// Lobby is only a wait, giving the lobby time to load after the guest login.
    /// </summary>
    const string Guest = "call MainTitle touchBtnGeust", Lobby = "wait 3";

    // Level gid on a fixed board of four colours with no line: the cells in set get their colours.
    static void FixedBoard(GameServer.Server server, int gid, Dictionary<(int, int), int> set, int moves, int star1)
    {
        // A 4x4 Latin square: repeating it every four cells leaves no colour twice in a row or
        // column within four cells, so no run of three exists anywhere. For example, row 3 reads
        // 4,3,2,1,4,3,2,1.
        int[][] pat = { new[] { 1, 2, 3, 4 }, new[] { 3, 4, 1, 2 }, new[] { 2, 1, 4, 3 }, new[] { 4, 3, 2, 1 } };
        // Each cell is written "N:B0" plus its colour, with cells joined by "^" and rows by "/"; a
        // cell found in set takes that colour in place of the pattern's.
        var rows = Enumerable.Range(0, 8).Select(y => string.Join("^", Enumerable.Range(0, 8)
            .Select(x => "N:B0" + (set.TryGetValue((x, y), out int c) ? c : pat[y % 4][x % 4]))));
        // Levels is indexed from zero, so level gid sits at gid - 1.
        var l = server.Levels[gid - 1];
        l["map_data"] = string.Join("/", rows);
        l["moves"] = moves.ToString();
        l["mission"] = "1";
        l["mission_count"] = "0";
        l["collect_data"] = "";
        l["star_point_1"] = star1.ToString();
        // Stars two and three need two and three times star1; with star1 = 60 that is 120 and 180.
        l["star_point_2"] = (star1 * 2).ToString();
        l["star_point_3"] = (star1 * 3).ToString();
    }

    // Swiping (2,6)-(2,7) lines up three blocks of colour 5 in the bottom row.
    static readonly Dictionary<(int, int), int> OneLine = new Dictionary<(int, int), int> { [(0, 7)] = 5, [(1, 7)] = 5, [(2, 6)] = 5 };

    // From the title to the lobby (its notice closed) and the start popup of this level, then the commands.
    static string[] Open(int level, params string[] then)
    {
        // The lobby's notice popup is closed before any level ball can be clicked.
        var lobby = new[] { Guest, Lobby, "call WS_NoticePopUp Close", "wait 1" };
        // From level 11 on, a bingo info popup also stands in the way and is closed too.
        if (level >= 11) lobby = lobby.Concat(new[] { "call WS_MetaBingoGameInfoPopUpInLobby Close", "wait 1" }).ToArray();   // bingo news from level 11
        // Ball names use two digits, so level 9 becomes LevelBall09.
        return lobby.Concat(new[] { "call LB_StageManager OnClickLevelBall LevelBall" + level.ToString("00") + "/Ball", "wait 2" }).Concat(then).ToArray();
    }

    // A look at the screen every half second for n looks.
    static string[] Looks(int n) { return Enumerable.Repeat(new[] { "wait 0.5", "show" }, n).SelectMany(c => c).ToArray(); }

    /// <summary>
    /// The guest has 4000 coins: buying spends 3000 of them, which leaves the other click short and
    /// opens the coin shop; closing the shop returns to the start popup.
    /// </summary>
    [Fact]
    public void StartPopupBuysBoostersForCoinsSendsShortOfCoinsToTheShopAndLoadsTheLevel()
    {
        using var game = GameSession.At(10, u => { u.Coin = 4000; u.Items[6] = 0; });
        string[] screens = game.Play(Open(10, "show", "call WS_GameStartPopUp ClickBoostItem2", "call WS_GameStartPopUp ClickBoostItem1", "wait 1", "show",
            "call WS_CoinShopPopUp ClosePopUp", "wait 1", "call WS_GameStartPopUp LevelStart", "show", "wait 3", "show")).Split("scene: ");

        Assert.Contains("_levelText: \"10\"", screens[2]);
        Assert.Contains("MissionTest: \"Score 1,500 points!\"", screens[2]);
        Assert.Contains("popup: POPUP_COINSHOP", screens[3]);
        Assert.StartsWith("GamePlay  popup: POPUP_INGAMESTART", screens[4]);
        Assert.Contains("_levelTxt: \"10\"", screens[4]);
        // The screen a few seconds after LevelStart shows the board with the bought booster on it.
        Assert.Contains(" wild", screens[5]);                  // the colour booster bought at the start is on the board
        Assert.Equal(1000, game.Server.Users[0].Coin);
    }

    /// <summary>
    /// Moves start at 10: one swipe leaves 9 and one tap-to-tap swap leaves 8, each changing the
    /// score; ten looks half a second apart cover five idle seconds for the hint.
    /// </summary>
    [Fact]
    public void SwipesAndTapsSwapClearAndCountDownThenTheHintShowsAndANoMoveBoardIsShuffled()
    {
        using var game = GameSession.At(3);
        // With the first star out of reach, the level cannot end before the later looks.
        game.Server.Levels[0]["star_point_1"] = "100000";     // lucky falls must not end the level early
        string[] screens = game.Play(Open(1, new[] { "call WS_GameStartPopUp LevelStart", "show", "wait 3", "swipe 1 5 2 5", "wait 4", "show",
            "tap 2 3", "tap 2 2", "wait 4", "show", "wait 1" }.Concat(Looks(10)).ToArray())).Split("scene: ");

        Assert.Contains("_missionText: \"Score 100,000 points!\"", screens[2]);
        Assert.Contains("_moveText: \"9\"", screens[3]);
        Assert.DoesNotContain("_scoreText: \"0\"", screens[3]);
        Assert.Contains("_moveText: \"8\"", screens[4]);
        Assert.NotEqual(screens[3].Split("_scoreText")[1], screens[4].Split("_scoreText")[1]);
        Assert.DoesNotContain("_hint", screens[4]);
        // Skip(5) leaves only the half-second looks.
        Assert.Contains(screens.Skip(5), s => s.Contains("_hint"));   // one hint within five idle seconds

        // Level 2 gets the fixed board with no line, so on load the game must shuffle it.
        FixedBoard(game.Server, 2, new Dictionary<(int, int), int>(), 10, 600);
        string shuffled = game.Play(Open(2, "call WS_GameStartPopUp LevelStart", "wait 3", "show"));
        Assert.Contains("scene: GamePlay", shuffled);
        // The first two pattern rows printed side by side would mean the board was left as
        // written; "\r" is removed so the check holds under Windows line endings too.
        Assert.DoesNotContain("  B01 B02 B03 B04 B01 B02 B03 B04\n  B03 B04 B01 B02", shuffled.Replace("\r", ""));
    }

    [Fact]
    public void BottomBoostersWorkOnTheBoardAndAnEmptyOneIsBoughtForJewels()
    {
        // Items[5] is zeroed, so the dart's first click opens the buy popup in place of using one.
        using var game = GameSession.At(10, u => u.Items[5] = 0);
        FixedBoard(game.Server, 9, OneLine, 20, 100000);
        string[] screens = game.Play(Open(9, "call WS_GameStartPopUp LevelStart", "wait 3",
            "call BottomUI ItemButtonDart", "wait 1", "show", "call InGameItemPopUp BuyItem", "wait 2", "call BottomUI ItemButtonDart", "wait 1", "tap 0 0", "wait 2",
            "call BottomUI ItemButtonSap", "wait 1", "tap 0 5", "tap 1 5", "wait 2", "call BottomUI ItemButtonWild", "wait 1", "tap 3 3", "wait 2", "show",
            "call BottomUI ItemButtonDuckHammer", "wait 3", "show")).Split("scene: ");

        Assert.Contains("popup: POPUP_INGAMEITEM", screens[2]);
        Assert.Contains("ItemPrice: \"19\"", screens[2]);
        Assert.Contains("ItemTitle: \"Dart\"", screens[2]);
        // Row 5 of the pattern is 3,4,1,2; after the shovel swap its start reads 4,3,1.
        Assert.Contains("  B04  B03  B01", screens[3]);      // the shovel swapped (0,5) and (1,5)
        // Row 3 is 4,3,2,1,4; the wild booster tapped at (3,3) replaced the 1.
        Assert.Contains("  B04  B03  B02  wild B04", screens[3]);
        Assert.Contains("_scoreText: \"20\"", screens[3]);     // the dart's block scored
        Assert.DoesNotContain("_scoreText: \"0\"", screens[4]);   // the hammer cleared the board
        var u = game.Server.Users[0];
        // The guest holds 30 jewels here, and the dart cost 19.
        Assert.Equal(30 - 19, u.Jewel);
        // The counts are the server's after the dart was bought and each booster used.
        Assert.Equal(new[] { 2, 2, 2, 0 }, new[] { u.Items[5], u.Items[6], u.Items[7], u.Items[19] });
    }

    [Fact]
    public void AfterTheDuckHammerASwapIsTakenAndUsesAMove()
    {
        using var game = GameSession.At(10, u => u.Items[6] = 0);
        FixedBoard(game.Server, 9, new Dictionary<(int, int), int>(), 20, 100000);
        // Two rows whose columns each drop one colour, so the hammer's refill is the same board: (2,1)-(3,1) lines up three B01.
        const string row = "N:B01^N:B01^N:B02^N:B01^N:B03^N:B04^N:B03^N:B04";
        // Only the top two rows hold blocks; the six "X" rows follow the rows' own format.
        game.Server.Levels[8]["map_data"] = row + "/" + row + string.Concat(Enumerable.Repeat("/X^X^X^X^X^X^X^X", 6));
        // Each column's drop colour equals its column in both rows, so whatever the hammer clears
        // refills with the same colours.
        game.Server.Levels[8]["drop_data"] = "B01:100/B01:100/B02:100/B01:100/B03:100/B04:100/B03:100/B04:100";
        // Swapping (2,1) and (3,1) turns B01 B01 B02 B01 into B01 B01 B01 B02, a line of three.
        string[] screens = game.Play(Open(9, "call WS_GameStartPopUp LevelStart", "wait 3", "call BottomUI ItemButtonDuckHammer", "wait 3",
            "swipe 2 1 3 1", "wait 4", "show")).Split("scene: ");

        // The swap after the hammer took one move of the 20.
        Assert.Contains("_moveText: \"19\"", screens[2]);
        Assert.Equal(0, game.Server.Users[0].Items[19]);
    }

    [Fact]
    public void ASpecialBlocksBlastScoresEachBlockItTakes()
    {
        using var game = GameSession.At(10, u => u.Items[6] = 0);
        // The extra colour-5 cell at (3,7) makes the first swipe a line of four across
        // (0,7)-(3,7); the others feed the second swipe.
        FixedBoard(game.Server, 9, new Dictionary<(int, int), int>(OneLine) { [(3, 7)] = 5, [(1, 6)] = 5, [(3, 5)] = 5 }, 20, 100000);
        // Each column drops the colour two ahead of its pattern row 0 colour, so refills do not
        // line up by chance.
        game.Server.Levels[8]["drop_data"] = "B03:100/B04:100/B01:100/B02:100/B03:100/B04:100/B01:100/B02:100";   // new blocks make no line
        string[] screens = game.Play(Open(9, "call WS_GameStartPopUp LevelStart", "wait 3", "swipe 2 6 2 7", "wait 4", "show", "swipe 3 6 3 7", "wait 4", "show")).Split("scene: ");

        Assert.Contains("_scoreText: \"200\"", screens[2]);     // a line of four and its special block at (2,7)
        // The second swipe adds 160 to the 200 scored before.
        Assert.Contains("_scoreText: \"360\"", screens[3]);     // a line of three with it, and the row's five other blocks it blasted
    }

    [Fact]
    public void UsedBoostersLeaveTheBarAndTheNextLevelWithTheServersCount()
    {
        // A dart is used, then the level is quit and reopened; the bar must show the server's
        // count both times.
        using var game = GameSession.At(10, u => u.Items[6] = 0);
        FixedBoard(game.Server, 9, OneLine, 20, 100000);
        string[] screens = game.Play(Open(9, "call WS_GameStartPopUp LevelStart", "wait 3", "call BottomUI ItemButtonDart", "wait 1", "tap 0 0", "wait 2", "show",
            "call BottomUI ClickQuitButton", "wait 1", "call GameQuitPopup QuitButton", "wait 3", "call GameEndPopup ClosePopup", "wait 3",
            "call LB_StageManager OnClickLevelBall LevelBall09/Ball", "wait 2", "call WS_GameStartPopUp LevelStart", "wait 3", "show")).Split("scene: ");

        // The server holds two darts after one was used.
        Assert.Equal(2, game.Server.Users[0].Items[5]);
        Assert.Contains("DartCnt: \"2\"", screens[2]);
        Assert.Contains("DartCnt: \"2\"", screens[3]);
    }

    [Fact]
    public void ClearedTileLayersCountDownTheMissionOnTheTopBar()
    {
        using var game = GameSession.At(10, u => u.Items[6] = 0);
        // Five moves and a first star at 60 points.
        FixedBoard(game.Server, 10, OneLine, 5, 60);
        var l = game.Server.Levels[9];
        // Mission 2 counts cleared tile layers in place of score.
        l["mission"] = "2";
        // LastIndexOf('/') cuts off the bottom row, and a new row is put in its place with "N1:"
        // cells; its B05 at (0,7) and (1,7) keep OneLine's line.
        l["map_data"] = l["map_data"].Substring(0, l["map_data"].LastIndexOf('/')) + "/N1:B05^N1:B05^N1:B04^N1:B03^N1:B02^N1:B01^N1:B04^N1:B03";
        string[] screens = game.Play(Open(10, "call WS_GameStartPopUp LevelStart", "wait 3", "show", "swipe 2 6 2 7", "wait 4", "show")).Split("scene: ");

        // Eight cells in the new row, one layer each.
        Assert.Contains("_missionText: \"8\"", screens[2]);
        Assert.Contains("_missionText: \"5\"", screens[3]);     // the line took three layers
    }

    // Level 5 brings pieces down through an exit under every column; an empty cell marked as an exit gets an
    // arrow too, and each exit gets one.
    [Fact]
    public void ABringdownLevelMarksEachExitWithOneArrow()
    {
        using var game = GameSession.At(5);
        var l = game.Server.Levels[4];
        // Only the bottom row's first cell changes; the rest of that row is also rewritten.
        l["map_data"] = l["map_data"].Substring(0, l["map_data"].LastIndexOf('/')) + "/XB^N:B05^N:B04^N:B03^N:B02^N:B01^N:B04^N:B03";
        // Open is not used: at level 5 the lobby also shows a booster unlock popup, which must be
        // closed before the ball is clicked.
        string screen = game.Play(Guest, Lobby, "call WS_NoticePopUp Close", "wait 1", "call WS_BoostItemUnlockPopUp ClosePopUp", "wait 2",
            "call LB_StageManager OnClickLevelBall LevelBall05/Ball", "wait 2", "call WS_GameStartPopUp LevelStart", "wait 3", "show");

        Assert.StartsWith("GamePlay", screen.Split("scene: ")[^1]);
        // Splitting on the arrow tag gives one more piece than it has matches: one arrow per
        // column plus one for the changed cell.
        Assert.Equal(8 + 1, screen.Split("[tile_arrow]").Length - 1);
    }

    [Fact]
    public void MeetingTheMissionCountsTheScorePaysStarsUnlocksTheNextLevelAndOpensItInTheLobby()
    {
        using var game = GameSession.At(10, u => u.Items[6] = 0);
        // One move and a first star of 60 points, so the one swipe ends the level.
        FixedBoard(game.Server, 10, OneLine, 1, 60);
        // Sixteen looks cover eight seconds, in which the success popup must show.
        string[] screens = game.Play(Open(10, new[] { "call WS_GameStartPopUp LevelStart", "wait 3", "swipe 2 6 2 7" }.Concat(Looks(16))
            .Concat(new[] { "wait 5", "show", "call GameEndPopup NextLevelButton", "wait 4", "show" }).ToArray())).Split("scene: ");

        Assert.Contains(screens, s => s.Contains("tGameSuccess: \"Level complete!\""));
        var u = game.Server.Users[0];
        // The guest starts with 5000 coins here, so the coins above 5000 are the reward.
        Assert.Contains("_rewardNumT: \"" + (u.Coin - 5000) + "\"", screens[^2]);  // 30, 40, 50 coins for stars 1-3
        Assert.StartsWith("LobbyScene  popup: POPUP_LEVELINFO", screens[^1]);
        Assert.Contains("_levelText: \"11\"", screens[^1]);
        // N0 with the invariant culture groups by thousands, so 5070 coins prints as "5,070".
        Assert.Contains("CoinCount: \"" + u.Coin.ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "\"", screens[^1]);
        Assert.Equal(11, u.GameLevel);
        // Rewards add up by star: 30, 30+40 = 70, 30+40+50 = 120, picked by the stars saved for
        // level 10.
        Assert.Equal(new[] { 30, 70, 120 }[u.Stars[10] - 1], u.Coin - 5000);
    }

    [Fact]
    public void OutOfMovesOffersSpinAndFiveMovesForJewelsAndGivingUpEndsInTheFailPopupWithRetry()
    {
        // Level 36 with one move and a first star out of reach: the single swipe runs out of moves
        // without a win.
        using var game = GameSession.At(36);
        FixedBoard(game.Server, 36, OneLine, 1, 100000);
        string[] screens = game.Play(Open(36, "call WS_GameStartPopUp LevelStart", "wait 3", "swipe 2 6 2 7", "wait 3", "show",
            "call GameEndPopup ClickSpinButton", "wait 1", "show", "call InGameSpinPopup Close", "wait 1", "call GameEndPopup Buy5MovesItem", "wait 2", "show")).Split("scene: ");

        Assert.StartsWith("GamePlay  popup: POPUP_GAMECONTINUE", screens[2]);
        // The guest holds 30 jewels; five more moves cost 9, leaving 21.
        Assert.Contains("_ContinueJewel: \"9\"", screens[2]);
        Assert.Contains("LuckySpinTitle: \"LUCKY SPIN\"", screens[3]);
        Assert.StartsWith("GamePlay  popup: none", screens[4]);
        Assert.Contains("_moveText: \"5\"", screens[4]);
        Assert.Equal(21, game.Server.Users[0].Jewel);

        // The second run gives up at the continue popup, goes to the fail popup, and retries from
        // there.
        screens = game.Play(Open(36, "call WS_GameStartPopUp LevelStart", "wait 3", "swipe 2 6 2 7", "wait 3", "call GameEndPopup ClosePopupTween1", "wait 3", "show",
            "call GameEndPopup RetryButton", "wait 2", "show", "call InGameLevelInfoPopup LevelStart", "wait 3", "show")).Split("scene: ");
        Assert.Contains("Switch_Result/_levelTxt: \"36\"", screens[2]);
        Assert.Contains("LevelInfoPopup/Switch/_levelText: \"36\"", screens[3]);
        Assert.Contains("_moveText: \"1\"", screens[4]);
        // The retry starts the level afresh with its one move and no score.
        Assert.Contains("_scoreText: \"0\"", screens[4]);
        Assert.Equal(36, game.Server.Users[0].GameLevel);
        // A failed level saves no best score and does not advance the level.
        Assert.False(game.Server.Users[0].Best.ContainsKey(36));
    }

    [Fact]
    public void QuitFromTheBottomBarEndsTheGameAsAFailAndGoesBackToTheLobby()
    {
        using var game = GameSession.At(10, u => u.Items[6] = 0);
        // Quitting goes through the quit popup and the fail result before the lobby.
        string[] screens = game.Play(Open(10, "call WS_GameStartPopUp LevelStart", "wait 3", "call BottomUI ClickQuitButton", "wait 1", "show",
            "call GameQuitPopup QuitButton", "wait 3", "show", "call GameEndPopup ClosePopup", "wait 3", "show")).Split("scene: ");

        Assert.StartsWith("GamePlay  popup: POPUP_INGAMEQUIT", screens[2]);
        Assert.Contains("Switch_Result/_levelTxt: \"10\"", screens[3]);
        Assert.StartsWith("LobbyScene", screens[4]);
        // Quitting does not change the level.
        Assert.Equal(10, game.Server.Users[0].GameLevel);
    }

    [Fact]
    public void OneTryLevelShowsItsStartNoticeAndItsClearPopup()
    {
        using var game = GameSession.At(10, u => u.Items[6] = 0);
        // The one-try event is switched on at the server before the player runs.
        game.Server.OneTryEvent = true;
        FixedBoard(game.Server, 10, OneLine, 1, 60);
        // Thirty looks cover fifteen seconds for the clear popup to show.
        string[] screens = game.Play(Open(10, new[] { "call WS_GameStartPopUp LevelStart", "wait 1", "show", "call OneTryStartPopup ClosePopUp", "wait 1", "show",
            "wait 3", "swipe 2 6 2 7" }.Concat(Looks(30)).ToArray())).Split("scene: ");

        Assert.StartsWith("GamePlay  popup: POPUP_ONETRY_START", screens[2]);
        Assert.Contains("popup: POPUP_INGAMESTART", screens[3]);
        Assert.Contains(screens, s => s.StartsWith("GamePlay  popup: POPUP_ONETRY_CLEAR"));
    }

    [Fact]
    public void TutorialsLeadTheFirstLevelsAndCanBeSkipped()
    {
        // A new session's guest starts at level 1, which opens straight into play after login.
        using var game = new GameSession();
        // Each swipe follows the tutorial's pointed swap and leads it on a step.
        string[] screens = game.Play(Guest, "wait 3", "show", "swipe 1 5 2 5", "wait 2", "show", "swipe 2 3 2 2", "wait 4", "show",
            "call GameTutorialManage CloseLevel1Tuto", "show").Split("scene: ");
        Assert.StartsWith("GamePlay", screens[2]);          // level 1 goes straight into play
        Assert.Contains("tuto1_1/tdes1_1", screens[2]);
        Assert.Contains("tuto1_2/tdes1_2", screens[3]);
        Assert.Contains("tuto1_3/tdes1_3", screens[4]);
        Assert.DoesNotContain("tuto1_", screens[5]);

        // Raising the level to 2 on the server makes the next run show level 2's tutorial.
        game.Server.Users[0].GameLevel = 2;
        // The lobby's own tutorial is skipped first, then level 2's in play.
        screens = game.Play(Guest, Lobby, "show", "call WSLobby skipTutorial", "wait 1", "call WS_NoticePopUp Close", "wait 1",
            "call LB_StageManager OnClickLevelBall LevelBall02/Ball", "wait 2", "call WS_GameStartPopUp LevelStart", "wait 3", "show",
            "call GameTutorialManage skipTutorial", "wait 1", "show").Split("scene: ");
        Assert.StartsWith("LobbyScene", screens[2]);
        Assert.Contains("tuto2_1", screens[3]);
        Assert.DoesNotContain("tuto2_", screens[4]);

        // At level 5 the lobby shows the unlock popup on its own.
        game.Server.Users[0].GameLevel = 5;
        screens = game.Play(Guest, Lobby, "call WS_NoticePopUp Close", "wait 1", "show").Split("scene: ");
        Assert.Contains("popup: POPUP_BOOSTITEMUNLOCK", screens[2]);     // the booster of level 5 is unlocked
    }

    [Fact]
    public void TutorialSwapsOnTheStockBoardMakeTheirLinesAndLeadOn()
    {
        // Level 2 is played on its stock board with the lobby tutorial skipped.
        using var game = GameSession.At(2);
        string[] screens = game.Play(Guest, Lobby, "call WSLobby skipTutorial", "wait 1", "call WS_NoticePopUp Close", "wait 1",
            "call LB_StageManager OnClickLevelBall LevelBall02/Ball", "wait 2", "call WS_GameStartPopUp LevelStart", "wait 3", "swipe 2 3 3 3", "wait 4", "show").Split("scene: ");

        Assert.Contains("tuto2_2/tdes2_2", screens[2]);     // the pointed swap made its line and led on
        // The pointed swap used one of the level's moves, leaving 11.
        Assert.Contains("_moveText: \"11\"", screens[2]);
    }

}
