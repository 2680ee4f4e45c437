/*
 * Exercises the title screen's flows end to end. Most tests drive a separate player process
 * through GameSession and check its printed screens. Tests that need a build setting, live objects
 * or a server stopped mid-session instead start a GameServer.Server on the port from
 * GAME_SERVER_URL and run the player in-process with Player.Start and Player.Run. Those first
 * clear the shared static globals with ResetTitleGlobals and stop the server in a finally block.
 * Tests that split output on "scene: " read shown screens from index 2 onward, since the player
 * prints one scene line before the first show.
 */
using System;
using System.IO;
using System.Linq;
using DorteRia.Global.GlobalVariable;
using DorteRia.Networks;
using UnityEngine;
using Xunit;

// The title's jobs: sign-in, terms, exit and update, offline play and its sync, the
// connection-lost popup, the GDPR dialog.
[Collection("GameServer")]
public class TitleJobsTests
{
    /// <summary>
    /// The three runs share one server and data folder, so the guest registered in the first run is
    /// the user the sign-in and logout runs act on.
    /// </summary>
    [Fact]
    public void GuestAndFacebookSignInReachTheLobbyAndLogOutBringsBackTheSignInButtons()
    {
        using var game = new GameSession();
        string guest = game.Play("call MainTitle touchBtnGeust", "show");
        Assert.Contains("scene: LobbyScene", guest);
        Assert.Contains("LobbyUI/JewelCount: \"30\"", guest);
        // Single() also checks that the guest sign-in created exactly one user.
        string device = game.Server.Users.Single().UniqueId;       // the device's id, which the title shows
        Assert.NotEqual("", device);
        Assert.Contains("Title/_deviceText: \"" + device + "\"", guest);

        string facebook = game.Play("call MainTitle touchBtnLogin", "show");
        Assert.Contains("scene: LobbyScene", facebook);
        // Signing in gives the existing user a token rather than adding a second user, which
        // Single() would reject.
        Assert.NotNull(game.Server.Users.Single().Token);

        // The leading show captures the title while signed in; splitting at the last MainScene
        // separates that screen, with its logout button, from the one after logging out.
        string title = game.Play("show", "call MainTitle touchLogOutBtn", "show");
        int logout = title.LastIndexOf("scene: MainScene");
        Assert.Contains("Title/g_LogouyBtn/tLogout", title.Substring(0, logout));
        Assert.Contains("Title/g_LoginBtn/tPlay_1", title.Substring(logout));
        Assert.Contains("Title/g_GuestBtn/tGuest", title.Substring(logout));
        Assert.DoesNotContain("g_LogouyBtn", title.Substring(logout));
    }

    // APP_COUNTY is a build setting ("Kr" for the Korean build), so this runs the player in-process.
    [Fact]
    public void KoreanTermsNeedBothAgreementsBeforeTheSignInButtonsShow()
    {
        // The in-process player reads its server address from GAME_SERVER_URL, so the server must
        // listen on that port.
        var server = new GameServer.Server(new Uri(Environment.GetEnvironmentVariable("GAME_SERVER_URL")).Port, null);
        server.Start();
        try
        {
            ResetTitleGlobals();
            // Set before Player.Start so the title is built as the Korean build; the finally block
            // puts back "En" for later in-process tests.
            c_gv.APP_COUNTY = "Kr";
            Player.Start(Path.Combine(Path.GetTempPath(), "titletest-" + Guid.NewGuid().ToString("N")));
            var title = UnityEngine.Object.FindObjectOfType<MainTitle>();
            Assert.True(title._gameAgreeObj.activeSelf);
            Assert.False(title.g_GuestBtn.activeSelf || title.g_LoginBtn.activeSelf);

            Player.Run("call MainTitle clickAgree1");
            Assert.False(title.g_GuestBtn.activeSelf);
            // After only the first agreement the sign-in buttons stay hidden; the second one
            // closes the terms panel and shows both buttons.
            Player.Run("call MainTitle clickAgree2");
            Assert.False(title._gameAgreeObj.activeSelf);
            Assert.True(title.g_GuestBtn.activeSelf && title.g_LoginBtn.activeSelf);

            // Opening a terms page prints the address the player would open rather than opening
            // it.
            Assert.Equal("browser opens http://docs.example/ts_kr.html", Player.Run("call MainTitle showAgree1"));
            Assert.Equal("browser opens http://docs.example/pp_kr.html", Player.Run("call MainTitle showAgree2"));
        }
        finally
        {
            c_gv.APP_COUNTY = "En";
            server.Stop();
        }
    }

    [Fact]
    public void BackKeyOffersToQuitAndAnOlderAppVersionGetsTheUpdatePopup()
    {
        using var game = new GameSession();
        string quit = game.Play("key escape", "show", "call WS_GameOutPopUp OutButton", "show");
        Assert.Contains("popup: POPUP_GAMEOUT", quit);
        Assert.Contains("\"Do you want to quit the game?\"", quit);
        Assert.Contains("application quits", quit);

        // A server version newer than the player's own makes the next launch open the update
        // popup.
        game.Server.Version = 163;
        string update = game.Play("show", "call UpdatePopup UpdateButton");
        Assert.Contains("popup: POPUP_VERSIONUPDATE", update);
        Assert.Contains("browser opens https://play.google.com/store/apps/details?id=", update);
    }

    // Level 3 made one move long on a fixed board: swiping (2,6)-(2,7) lines up three blocks of colour 5
    // in the bottom row, which scores the one star the level asks for.
    static void OneMoveLevel3(GameServer.Server server)
    {
        // A 4x4 Latin square tiled over the board: no two neighbouring cells share a colour, even
        // across tile edges, so the board starts with no match, and colour 5 never occurs in it.
        int[][] pat = { new[] { 1, 2, 3, 4 }, new[] { 3, 4, 1, 2 }, new[] { 2, 1, 4, 3 }, new[] { 4, 3, 2, 1 } };
        // Overrides put colour 5 at (0,7) and (1,7) in the bottom row and at (2,6); swapping (2,6)
        // with (2,7) brings the third 5 down beside the other two.
        var set = new System.Collections.Generic.Dictionary<(int, int), int> { [(0, 7)] = 5, [(1, 7)] = 5, [(2, 6)] = 5 };
        var l = server.Levels[2];
        // Cells are "N:B0" plus a colour, joined by ^ within a row and by / between rows, from y =
        // 0 to 7.
        l["map_data"] = string.Join("/", Enumerable.Range(0, 8).Select(y => string.Join("^", Enumerable.Range(0, 8)
            .Select(x => "N:B0" + (set.TryGetValue((x, y), out int c) ? c : pat[y % 4][x % 4])))));
        l["moves"] = "1";
        l["mission"] = "1";
        // With no count to collect and a one-point first star, the single match is enough to clear
        // the level.
        l["mission_count"] = "0";
        l["star_point_1"] = "1";
    }

    [Fact]
    public void OfflinePlayIsQueuedAndSyncedAtTheNextOnlineLogin()
    {
        using var game = new GameSession();
        game.Play();
        GameServer.User user = game.Server.Users.Single();
        user.GameLevel = 3;                                  // past the levels that skip the lobby
        OneMoveLevel3(game.Server);
        Assert.Contains("LevelBall03", game.Play("call MainTitle touchBtnGeust", "wait 2", "show"));

        // The whole run is offline, so the guest reaches the level-3 lobby and plays and finishes
        // the level without the server.
        string offline = game.Play("offline", "call MainTitle touchBtnGeust", "wait 2", "show",
            "call LB_StageManager OnClickLevelBall LevelBall03/Ball", "wait 2", "call WS_GameStartPopUp LevelStart", "wait 3", "show",
            "call GameTutorialManage skipTutorial", "wait 1", "swipe 2 6 2 7", "wait 8", "show", "call GameEndPopup ClosePopup", "wait 3", "show");
        // Screens 2 to 5 are the lobby, the level, its success popup and the lobby after closing
        // it.
        string[] screens = offline.Split("scene: ");
        Assert.StartsWith("LobbyScene", screens[2]);
        Assert.Contains("LevelBall03", screens[2]);
        Assert.StartsWith("GamePlay", screens[3]);
        Assert.StartsWith("GamePlay  popup: POPUP_GAMESUCCESS", screens[4]);
        Assert.StartsWith("LobbyScene", screens[5]);
        Assert.Contains("StarGauge/StarNum: \"1/10\"", screens[5]);
        string persistent = Path.Combine(game.DataFolder, "persistent");
        // The offline result waits as one file starting with 1016 in the persistent folder, and
        // the server's level is still 3.
        Assert.Single(Directory.GetFiles(persistent, "1016*"));
        Assert.Equal(3, user.GameLevel);

        // The next online sign-in sends the queued file, which is then removed, and the server
        // moves the user to level 4 with a best score for level 3.
        Assert.Contains("scene: LobbyScene", game.Play("call MainTitle touchBtnGeust", "show"));
        Assert.Empty(Directory.GetFiles(persistent, "1016*"));
        Assert.Equal(4, user.GameLevel);
        Assert.True(user.Best[3] > 0);
    }

    [Fact]
    public void OfflinePlayAfterLeavingTheLobbyByTheBackKeyLoadsTheLevelFromTheLocalMap()
    {
        using var game = GameSession.At(3);
        // Going offline after reaching the lobby and backing out to the title, the next offline
        // sign-in must load level 3 from the local map file.
        string play = game.Play("call MainTitle touchBtnGeust", "wait 2", "offline", "key escape", "key escape", "call MainTitle touchBtnGeust",
            "wait 2", "call LB_StageManager OnClickLevelBall LevelBall03/Ball", "wait 2", "call WS_GameStartPopUp LevelStart", "wait 3", "show");
        Assert.DoesNotContain("KeyNotFoundException", play);
        // A GamePlay screen whose board dump has a row of B0 cells.
        Assert.Matches("scene: GamePlay.*\nboard .*\n  B0", play);
    }

    // A guest still at level 1 who starts offline lands in level 1 on its board, from the local map file.
    [Fact]
    public void ALevel1GuestsOfflineStartHasABoard()
    {
        using var game = new GameSession();
        // The first online run signs in straight into level 1 and quits it, so the later offline
        // start has its local data.
        game.Play("call MainTitle touchBtnGeust", "wait 3", "key escape", "call GameQuitPopup QuitButton", "call GameEndPopup ClosePopup", "wait 5");
        string play = game.Play("offline", "call MainTitle touchBtnGeust", "wait 3", "show");
        Assert.DoesNotContain("NullReferenceException", play);
        Assert.Matches("scene: GamePlay.*\nboard .*\n  B0", play);
    }

    [Fact]
    public void AFailedTitleRequestShowsTheConnectionLostPopupWhoseRetrySendsItAgain()
    {
        using var game = new GameSession();
        // The offline guest sign-in fails and opens the connection-lost popup; after going online,
        // Retry resends it and play reaches GamePlay.
        string play = game.Play("offline", "call MainTitle touchBtnGeust", "show", "online", "call ConnetLostPopup RefreshButton", "wait 3", "show");
        Assert.Contains("ConnetLostPopup/Switch/tdes1: \"The connection was lost.\"", play);
        Assert.Contains("scene: GamePlay", play);
    }

    // The consent server (the stand-in's GDPR_SHOW, "all" by default) asks for the dialog; the location lookup
    // fails here, which counts as EU. OK stores the consent, so a later check shows nothing.
    [Fact]
    public void TheGdprDialogShowsTheServersTextsAndItsOkStoresTheConsent()
    {
        using var game = new GameSession();
        // Screens 2 to 4 show the dialog with OK disabled, then enabled after Accept, then gone
        // after OK.
        string[] screens = game.Play("call PopupDorteriaGDPR CheckGDPR true GooglePlay 162", "show", "call PopupDorteriaGDPR OnPressAccept", "show",
            "call PopupDorteriaGDPR OnPressOK", "show").Split("scene: ");
        Assert.Contains("GDPR/ObjView/TextDesc1: \"We keep your game", screens[2]);
        Assert.Contains("GDPR/ObjView/ObjButtonOKDisabled", screens[2]);
        Assert.Contains("GDPR/ObjView/ObjButtonOKEnabled", screens[3]);
        Assert.DoesNotContain("GDPR/", screens[4]);
        // A fresh run on the same data folder finds the stored consent and shows no dialog.
        Assert.DoesNotContain("GDPR/", game.Play("call PopupDorteriaGDPR CheckGDPR true GooglePlay 162", "show"));
    }

    // A game start whose request fails while the device is online: the no-internet popup offers
    // Reconnect, which goes back to the title. In-process, to take the server down mid-session.
    [Fact]
    public void AFailedGameStartShowsTheNoInternetPopupWhoseReconnectGoesBackToTheTitle()
    {
        var server = new GameServer.Server(new Uri(Environment.GetEnvironmentVariable("GAME_SERVER_URL")).Port, null);
        server.Start();
        try
        {
            ResetTitleGlobals();
            Player.Start(Path.Combine(Path.GetTempPath(), "titletest-" + Guid.NewGuid().ToString("N")));
            // Level 3 is past the levels that skip the lobby, so sign-in lands in the lobby with
            // its level balls.
            server.Users.Single().GameLevel = 3;
            Player.Run("call MainTitle touchBtnGeust");
            Player.Run("wait 2");
            for (int i = 0; i < 8 && !Player.Run("show").Contains("popup: none"); i++) Player.Run("key escape");  // the lobby's own popups
            // Stopping the server after the lobby is up makes the game-start request fail while
            // the player still counts as online.
            server.Stop();
            Player.Run("call LB_StageManager OnClickLevelBall LevelBall03/Ball");
            Player.Run("call WS_GameStartPopUp LevelStart");
            Player.Run("wait 2");
            Assert.Equal(POPUP_DEFINE.POPUP_NOINTERNET, POPUP_DEFINE.POPUP_STATE);
            Assert.True(UnityEngine.Object.FindObjectOfType<WS_NoInternetPopUp>().ButtonReconnect.activeInHierarchy);

            Player.Run("call WS_NoInternetPopUp Close");
            // Closing this popup acts as Reconnect and loads the title scene with its sign-in
            // buttons.
            Assert.Equal("MainScene", EngineLoop.LoadedScene);
            Assert.Contains("Title/g_GuestBtn", Player.Run("show"));
        }
        finally
        {
            server.Stop();
        }
    }

    // A fresh launch's title globals (earlier in-process tests leave them set).
    static void ResetTitleGlobals()
    {
        // Sign-in, connection and loading flags go back to their launch values, with no player
        // info and no local play or pending sync.
        c_gv.firstAppLaunch = c_gv.bMoveToMain = c_gv.bLogin = c_gv.isFBLogin = c_gv.isJoinedOnline = false;
        c_gv.bConnect = c_gv.isNetworking = c_gv.bLoading = c_gv.bParsingEnd = c_gv.IsReconnectRequired = false;
        c_gv.isFirstLobby = true;
        c_gv.myInfo = null;
        c_network.isLocalPlayGameStart = c_network.willLocalPacketSync = false;
    }
}
