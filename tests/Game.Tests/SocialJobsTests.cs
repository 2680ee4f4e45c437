using System.IO;
using System.Linq;
using Xunit;

// The social jobs through the player: friends, requests, messages, meta bingo, cross-promotion.
public class SocialJobsTests
{
    // The Facebook player (the sign-in stand-in's test user) with a friend who plays here.
    static (GameServer.User me, GameServer.User rosa) Friends(GameSession game)
    {
        var me = game.Server.NewUser("fb-me");
        me.Token = "local-token-1000000001";
        me.GameLevel = 3; me.Best[1] = 3000; me.Stars[1] = 1;
        var rosa = game.Server.NewUser("fb-rosa");
        rosa.Name = "Rosa"; rosa.GameLevel = 3; rosa.Best[1] = 4321; rosa.Stars[1] = 2; rosa.Best[2] = 2500; rosa.Stars[2] = 1;
        me.Friends.Add(rosa.Uid);
        return (me, rosa);
    }

    [Fact]
    public void FriendsFromTheLoginRankOnTheStartPopupAndGetAHeart()
    {
        using var game = new GameSession();
        var (me, rosa) = Friends(game);
        rosa.GameLevel = 4;
        string screen = game.Play("call MainTitle touchBtnLogin", "wait 2", "key Escape", "wait 1", "call LB_StageManager OnClickLevelBall LevelBall01/Ball", "show",
            "call WS_GameStartPopUp CloseButton", "wait 1", "call LB_StageManager OnClickLevelBall LevelBall02/Ball", "wait 1", "call WS_Friend_slot SendHeart", "show");
        Assert.Contains("_levelText: \"2\"", screen.Substring(screen.LastIndexOf("scene:")));
        // Level 1: the player's own row first with its rank, then the friend above; level 2: the friend alone.
        Assert.Contains("RankingText: \"2\"\n", screen.Replace("\r", ""));
        Assert.Contains("UserName: \"Rosa\"", screen);
        Assert.Contains("ScoreText: \"4,321\"", screen);
        // On the map the friend's photo frame stands on her level; it is placed only once her photo has loaded.
        Assert.Contains("Stage_01/Level/LevelBall04/UserPhoto", screen);
        Assert.Equal(new[] { "life_send " + rosa.Uid }, me.Requests);
        Assert.Equal("life_send", rosa.Messages.Single()["type"]);
    }

    [Fact]
    public void AGuestSignsInFirstThenInvitesSomeFriendsAndAsksFriendsForLives()
    {
        using var game = new GameSession();
        var guest = game.Server.NewUser("0123456789abcdef0123456789abcdef");
        guest.GameLevel = 3;
        var rosa = game.Server.NewUser("fb-rosa");
        var sam = game.Server.NewUser("fb-sam");
        var tom = game.Server.NewUser("fb-tom");
        tom.Name = "Tom";
        guest.Friends.AddRange(new[] { rosa.Uid, sam.Uid, tom.Uid });
        string screen = game.Play("call MainTitle touchBtnGeust", "call WS_MoreLifePopUp AskFriendButton", "wait 2",
            "call WS_InviteFriendPopUp ShowPopup 7", "wait 1", "show", "call WS_InviteFriendSlot CheckButton1", "call WS_FriendScroll SendButton", "wait 1",
            "call WS_InviteFriendPopUp ShowPopup 8", "wait 1", "show", "call WS_InviteFriendSlot CheckButton2", "call WS_FriendScroll SendButton", "wait 1", "show");
        // Signed in from the lobby: the guest's record now carries the sign-in token.
        Assert.Equal("local-token-1000000001", guest.Token);
        Assert.Contains("_WS_FriendScroll/Content/Prefab_Friend_slot(Clone)/_name1: \"Dmitri\"", screen);
        // The third friend has a row of his own.
        Assert.Contains("Prefab_Friend_slot(Clone)/_name: \"Tom", screen);
        // Alice unticked: the invite goes to the other three; then, the second friend unticked, life requests to the others.
        Assert.Equal(new[] { "invite 2000000002", "invite 2000000003", "invite 2000000004", "life_request " + rosa.Uid, "life_request " + tom.Uid }, guest.Requests);
        Assert.Contains("popup: none", screen.Substring(screen.LastIndexOf("scene:")));
    }

    // The lobby's invite button: hidden from a guest; signed in, it shows and invites the friends who don't play yet.
    [Fact]
    public void TheLobbyInviteButtonShowsWhenSignedInAndInvitesOrSaysOffline()
    {
        using var game = GameSession.At(3);
        const string button = "LobbyUI/FacebookInvite/FacebookInviteButton/Label: \"Invite friends\"";
        string guest = game.Play("call MainTitle touchBtnGeust", "wait 2", "show");
        Assert.Contains("scene: LobbyScene", guest);
        Assert.DoesNotContain(button, guest);
        string screen = game.Play("call MainTitle touchBtnLogin", "wait 2", "key Escape", "show", "call FacebookInvite FacebookInviteButtonClicked", "wait 1",
            "offline", "call FacebookInvite FacebookInviteButtonClicked", "wait 1", "show");
        Assert.Contains(button, screen);
        Assert.Equal(new[] { "invite 2000000001", "invite 2000000002", "invite 2000000003", "invite 2000000004" }, game.Server.Users.Single().Requests);
        Assert.Contains("popup: POPUP_NOINTERNET", screen.Substring(screen.LastIndexOf("scene:")));
    }

    [Fact]
    public void TheMessageCenterListsTheMessagesOfTheLoginReply()
    {
        using var game = new GameSession();
        var (me, rosa) = Friends(game);
        me.Messages.Add(new System.Collections.Generic.Dictionary<string, string> { { "uid", rosa.Uid }, { "fb_name", "Rosa" }, { "type", "life_request" } });
        string screen = game.Play("call MainTitle touchBtnLogin", "wait 2", "call LobbyTopUI ClickMessageButton", "wait 1", "show");
        Assert.Contains("popup: POPUP_MESSAGECENTER", screen);
        Assert.Contains("_WS_MessageScroll/Content/Prefab_Message_slot(Clone): \"Rosa - life_request\"", screen);
    }

    [Fact]
    public void AFriendsLifeAcceptedInTheMessageCenterReachesTheHearts()
    {
        using var game = new GameSession();
        var (me, rosa) = Friends(game);
        me.Messages.Add(new System.Collections.Generic.Dictionary<string, string> { { "uid", rosa.Uid }, { "fb_name", "Rosa" }, { "type", "life_send" } });
        string screen = game.Play("call MainTitle touchBtnLogin", "wait 2", "call LobbyTopUI ClickMessageButton", "wait 1", "call WS_Message_slot Click", "wait 2", "show");
        Assert.Contains("HeartManager/Label_HeartCount: \"6\"", screen);
        Assert.DoesNotContain("Prefab_Message_slot(Clone)", screen);
        Assert.Empty(me.Messages);
    }

    // An accept tapped offline fails; the invite button's reply that comes later is not its own, so no heart.
    [Fact]
    public void AFailedAcceptInTheMessageCenterAddsNoHeart()
    {
        using var game = new GameSession();
        var (me, rosa) = Friends(game);
        me.Messages.Add(new System.Collections.Generic.Dictionary<string, string> { { "uid", rosa.Uid }, { "fb_name", "Rosa" }, { "type", "life_send" } });
        string screen = game.Play("call MainTitle touchBtnLogin", "wait 2", "call LobbyTopUI ClickMessageButton", "wait 1", "offline", "call WS_Message_slot Click", "wait 2",
            "online", "call FacebookInvite FacebookInviteButtonClicked", "wait 2", "show");
        Assert.Contains("invite 2000000001", me.Requests);
        Assert.Contains("HeartManager/Label_HeartCount: \"5\"", screen);
        Assert.Contains("Prefab_Message_slot(Clone): \"Rosa - life_send\"", screen);
        Assert.Single(me.Messages);
    }

    // Me asked friends for a key to the gate out of zone 3 and two have sent one; Rosa sends the third from her
    // message center, and Me's next start offers the gate, which opens.
    [Fact]
    public void AKeyRequestAnsweredByThreeFriendsOpensTheGate()
    {
        using var game = new GameSession();
        var (me, rosa) = Friends(game);
        me.GameLevel = 41; me.Gates.AddRange(new[] { 1, 2 }); me.StarterBought = true; me.SpinDay = System.DateTime.UtcNow.ToString("yyyy-MM-dd");
        for (int k = 1; k <= 40; k++) { me.Best[k] = 100; me.Stars[k] = 1; }
        me.KeySenders[3] = new System.Collections.Generic.List<string> { game.Server.NewUser("fb-ken").Uid, game.Server.NewUser("fb-lia").Uid };
        rosa.Messages.Add(new System.Collections.Generic.Dictionary<string, string> { { "uid", me.Uid }, { "fb_name", "Player" }, { "type", "key_request" }, { "tid", "3" } });
        (me.Token, rosa.Token) = (null, me.Token);
        game.Play("call MainTitle touchBtnLogin", "wait 2", "call LobbyTopUI ClickMessageButton", "wait 1", "call WS_Message_slot Click", "wait 2");
        (me.Token, rosa.Token) = (rosa.Token, null);
        string screen = game.Play("call MainTitle touchBtnLogin", "wait 2", "key Escape", "wait 1", "key Escape", "wait 1", "show",
            "call WS_OpenNewStageUnlock OpenNewStage", "wait 2", "show");
        Assert.Empty(rosa.Messages);
        // Each sender's photo stands in its own slot of the gate's button.
        foreach (string slot in new[] { "Slot1", "Slot2" })
            Assert.Contains("Unlock_NextStage/Photo/" + slot + "/Img: [photo]", screen.Split("scene:")[^2]);
        Assert.Contains("popup: POPUP_OPENNEWSTAGE", screen.Split("scene:")[^2]);
        Assert.Contains("popup: POPUP_NEWSTAGEUNLOCK", screen.Split("scene:")[^1]);
        Assert.Equal(new[] { 1, 2, 3 }, me.Gates);
    }

    // A guest at level 3 with a bingo mission under way whose top line lacks nothing but a ball drawn.
    static GameServer.User Bingo(GameSession game, int mission, int tickets)
    {
        var guest = game.Server.NewUser("0123456789abcdef0123456789abcdef");
        guest.GameLevel = 3; guest.Ticket = tickets; guest.Mission = mission;
        guest.Board = string.Join(",", Enumerable.Range(1, 25).Select(n => n <= 5 || mission == 3 ? n + "M" : n.ToString()));
        return guest;
    }

    const string OpenBingo = "call EventIconMetaBingo EventButtonClicked";

    [Fact]
    public void MetaBingoDrawsAndRedrawsBallsAndALineClearsTheMissionForItsRewards()
    {
        using var game = new GameSession();
        var guest = Bingo(game, 1, 3);
        guest.Board = guest.Board.Replace("5M", "99");   // the top line lacks one, a number no ball of 1-50 carries
        string screen = game.Play("call MainTitle touchBtnGeust", "wait 2", "key Escape", "wait 1", OpenBingo, "wait 2", "call WS_MetaBingoGameNextPopUp StartButtonClicked", "wait 1",
            "call WS_MetaBingoGamePopUp DrawButtonClicked", "wait 8", "show");
        // Three tickets draw three balls, shown in the result slots.
        Assert.Equal(0, guest.Ticket);
        Assert.Equal(3, guest.LastDraw.Count);
        foreach (int ball in guest.LastDraw) Assert.Contains("\"" + ball + "\"", screen);
        Assert.Contains("UserTicketNum: \"0\"", screen);
        var firstDraw = guest.LastDraw.ToList();
        // A redraw puts those balls back and draws as many again, for 5 jewels a ball; then the line is made whole.
        screen = game.Play("call MainTitle touchBtnGeust", "wait 2", "key Escape", "wait 1", OpenBingo, "wait 2", "call WS_MetaBingoGamePopUp RedrawButtonClicked", "wait 8", "show");
        Assert.Equal(15, guest.Jewel);
        Assert.Contains("UserJewelNum: \"15\"", screen);
        Assert.Equal(3, guest.LastDraw.Count);
        guest.Board = guest.Board.Replace(",99,", ",99M,");
        guest.Ticket = 1;
        screen = game.Play("call MainTitle touchBtnGeust", "wait 2", "key Escape", "wait 1", OpenBingo, "wait 2", "call WS_MetaBingoGamePopUp DrawButtonClicked", "wait 8", "show",
            "call WS_MetaBingoGameClearPopUp CollectButtonClicked", "wait 2", "show", "call WS_MetaBingoGameNextPopUp StartButtonClicked", "wait 2", "show");
        string[] shows = screen.Split("scene: LobbyScene");
        Assert.Contains("_WS_MetaBingoGameClearPopUp/Switch/RewardContainer/Reward3(Clone)/Amount: \"X1000\"", shows[^3]);
        // Collected: 1000 coins and 5 jewels; the next popup offers mission 2, which starts on a new board.
        Assert.Equal(6000, guest.Coin);
        Assert.Contains("LobbyUI/JewelCount: \"20\"", shows[^2]);
        Assert.Contains("_WS_MetaBingoGameNextPopUp/Switch/MissionNameText: \"Diagonal\"", shows[^2]);
        Assert.Equal(2, guest.Mission);
        Assert.DoesNotContain("M", guest.Board);
    }

    [Fact]
    public void TheLastMissionClearedShowsTheAllClearPopupAndAnEndedBingoTheTimeOverPopup()
    {
        using var game = new GameSession();
        var guest = Bingo(game, 3, 1);
        string screen = game.Play("call MainTitle touchBtnGeust", "wait 2", "key Escape", "wait 1", OpenBingo, "wait 2", "call WS_MetaBingoGamePopUp DrawButtonClicked", "wait 8",
            "call WS_MetaBingoGameClearPopUp CollectButtonClicked", "wait 2", "show");
        Assert.Equal(3, guest.BingoState);
        Assert.Contains("_WS_MetaBingoGameAllClearPopUp/Switch/AllMissionClearText: \"ALL MISSIONS CLEAR\"", screen);
        guest.BingoEnd = System.DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
        guest.BingoState = 0;
        screen = game.Play("call MainTitle touchBtnGeust", "wait 2", "key Escape", "wait 1", OpenBingo, "wait 2", "show",
            "call WS_MetaBingoGamePopUp ShowJewelShopPopUp true", "wait 1", "show", "call WS_MetaBingoGameJewelShopPopUp ShopButton1", "wait 2", "show");
        Assert.Contains("_WS_MetaBingoGameTimeOverPopUp/Switch/TimeOverText: \"TIME OVER\"", screen);
        // The bingo jewel shop: the billing stand-in answers unpaid, so no jewels and no order.
        Assert.Contains("_WS_MetaBingoGameJewelShopPopUp/Switch/tJewel1: \"50 Jewels\"", screen);
        Assert.Contains("UserJewelNum: \"45\"", screen.Substring(screen.LastIndexOf("scene:")));
        Assert.Equal(45, guest.Jewel);
        Assert.Empty(guest.Orders);
    }

    [Fact]
    public void ARedrawAfterAThreeBallDrawChargesWhatItsButtonShows()
    {
        using var game = new GameSession();
        var guest = Bingo(game, 1, 3);
        guest.Board = guest.Board.Replace("5M", "99");
        string screen = game.Play("call MainTitle touchBtnGeust", "wait 2", "key Escape", "wait 1", OpenBingo, "wait 2", "call WS_MetaBingoGameNextPopUp StartButtonClicked", "wait 1",
            "call WS_MetaBingoGamePopUp DrawButtonClicked", "wait 10", "show", "call WS_MetaBingoGamePopUp RedrawButtonClicked", "wait 8", "show");
        Assert.Contains("RedrawJewelNum: \"X15\"", screen);
        Assert.Equal(15, guest.Jewel);
        Assert.Contains("UserJewelNum: \"15\"", screen.Substring(screen.LastIndexOf("scene:")));
    }

    [Fact]
    public void GivingUpAfterTimeOverStartsTheNextMission()
    {
        using var game = new GameSession();
        var guest = Bingo(game, 1, 0);
        guest.BingoEnd = System.DateTime.UtcNow.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
        string screen = game.Play("call MainTitle touchBtnGeust", "wait 2", "key Escape", "wait 1", OpenBingo, "wait 2", "call WS_MetaBingoGameTimeOverPopUp GiveUpButtonClicked",
            "wait 2", "show", "call WS_MetaBingoGameNextPopUp StartButtonClicked", "wait 2", "show");
        Assert.Contains("_WS_MetaBingoGameNextPopUp/Switch/MissionNameText: \"Diagonal\"", screen);
        Assert.Equal(2, guest.Mission);
        Assert.Equal(0, guest.BingoState);
        Assert.DoesNotContain("TimeOverText", screen.Substring(screen.LastIndexOf("scene:")));
    }

    // The banner on offer is the test's own call into the ad stand-in, so the player runs in this process.
    [Fact]
    public void TheCrossPromotionPopupShowsTheOfferedBannerAndItsTapOpensTheTarget()
    {
        var server = new GameServer.Server(new System.Uri(System.Environment.GetEnvironmentVariable("GAME_SERVER_URL")).Port, null);
        server.Start();
        try
        {
            CM_main.OfferedBanner = "banner_bubble_pop";
            CM_main.OfferedUrl = "market://details?id=com.example.bubblepop";
            Player.Start(Path.Combine(Path.GetTempPath(), "xmotion-" + System.Guid.NewGuid().ToString("N")));
            string id = DorteRia.Global.GlobalVariable.c_gv.sUnique_id;
            (server.Users.Find(u => u.UniqueId == id) ?? server.NewUser(id)).GameLevel = 3;
            Player.Run("call MainTitle touchBtnGeust");
            Player.Run("wait 2");
            Player.Run("key Escape");
            Player.Run("call WSLobby ClickXmotionButton");
            Player.Run("wait 1");
            string screen = Player.Run("show");
            Assert.Contains("popup: POPUP_XMOTION", screen);
            Assert.Contains("_WS_XmotionPopUp/Switch/_mainBg: [banner_bubble_pop]", screen);
            Assert.Equal("browser opens market://details?id=com.example.bubblepop", Player.Run("call WS_XmotionPopUp Clicktouch"));
        }
        finally
        {
            CM_main.OfferedBanner = CM_main.OfferedUrl = null;
            server.Stop();
        }
    }

    // A won game on one of today's bingo levels (the game draws them by the UTC day) brings a ticket.
    [Fact]
    public void WinningABingoLevelBringsABingoTicket()
    {
        var tutorials = new[] { 2, 3, 4, 5, 6, 7, 9, 10, 11, 14, 15, 18 };
        int level = MetaGameManager.GetRandomNumbersWithSeed(System.DateTime.UtcNow.Day + 1, 2, 11, 25)
            .Concat(MetaGameManager.GetRandomNumbersWithSeed(System.DateTime.UtcNow.Day, 2, 2, 10)).First(l => !tutorials.Contains(l));
        using var game = new GameSession();
        var guest = game.Server.NewUser("0123456789abcdef0123456789abcdef");
        guest.GameLevel = level; guest.Gates.Add(1); guest.StarterBought = true; guest.SpinDay = System.DateTime.UtcNow.ToString("yyyy-MM-dd");
        for (int k = 1; k < level; k++) { guest.Best[k] = 100; guest.Stars[k] = 1; }
        // One swipe on (2,6)-(2,7) lines up three blocks of colour 5 on a board of four colours with no line.
        int[][] pat = { new[] { 1, 2, 3, 4 }, new[] { 3, 4, 1, 2 }, new[] { 2, 1, 4, 3 }, new[] { 4, 3, 2, 1 } };
        var l = game.Server.Levels[level - 1];
        l["map_data"] = string.Join("/", Enumerable.Range(0, 8).Select(y => string.Join("^", Enumerable.Range(0, 8)
            .Select(x => "N:B0" + ((y == 7 && x < 2) || (y == 6 && x == 2) ? 5 : pat[y % 4][x % 4])))));
        l["moves"] = "3"; l["mission"] = "1"; l["mission_count"] = "0"; l["collect_data"] = "";
        l["star_point_1"] = "60"; l["star_point_2"] = "120"; l["star_point_3"] = "180";
        string screen = game.Play("call MainTitle touchBtnGeust", "wait 3", "call WS_NoticePopUp Close", "wait 1", "call WS_MetaBingoGameInfoPopUpInLobby Close", "wait 1",
            "call LB_StageManager OnClickLevelBall LevelBall" + level.ToString("00") + "/Ball", "wait 2", "call WS_GameStartPopUp LevelStart", "wait 3",
            "swipe 2 6 2 7", "wait 15", "show");
        Assert.Contains("Switch_Result/_levelTxt: \"" + level + "\"", screen);
        Assert.Equal(1, guest.Ticket);
        Assert.Equal(new[] { level }, guest.BingoStages);
    }
}
