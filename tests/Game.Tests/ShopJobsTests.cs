/*
 * Six xUnit facts play the game through GameSession command scripts ("call Type Method", "wait",
 * "key", "show") and read back both the text screen dumps and the server's user records. A seventh
 * starts a GameServer.Server on the GAME_SERVER_URL port itself and drives Player directly, so it
 * can make the store's next purchase paid. LobbyPlayer prepares a guest whose server record sits
 * at a chosen level with the earlier levels cleared. MoveBack rewinds a time saved in the data
 * folder's playerprefs file, so the heart timers can be checked without waiting.
 */
using System;
using System.IO;
using System.Linq;
using DorteRia.Global.GlobalVariable;
using UnityEngine;
using Xunit;

// Hearts, the coin shop, the jewel shop and the offers, each from the title through the player.
public class ShopJobsTests
{
    /// <summary>
    /// Guest presses the title's guest button, and Lobby waits 5 so the lobby is up before the next
    /// command.
    /// </summary>
    const string Guest = "call MainTitle touchBtnGeust", Lobby = "wait 5";

    // A guest registered by a first start, whom the server holds at this level with the levels before it
    // cleared, so that the guest button stops in the lobby.
    static GameSession LobbyPlayer(int level = 5)
    {
        var game = new GameSession();
        game.Play();
        // Users[0] is the record that the first Play created through registration.
        var u = game.Server.Users[0];
        u.GameLevel = level;
        // Levels 1 to level-1 each get a best of 100 and one star; for the default of 5 that is
        // levels 1-4.
        for (int k = 1; k < level; k++) { u.Best[k] = 100; u.Stars[k] = 1; }
        return game;
    }

    // Lets seconds of the game's clock pass for a time the game keeps in its data folder.
    static void MoveBack(GameSession game, string key, int seconds)
    {
        string file = Path.Combine(game.DataFolder, "playerprefs.txt");
        // Lines are "key<TAB>value", where the value is a DateTime.ToBinary number. The matching
        // line is decoded, moved earlier by the given seconds and written back, and every other
        // line is left as it was. If the key is absent, nothing changes.
        File.WriteAllLines(file, File.ReadAllLines(file).Select(line => line.StartsWith(key + "\t")
            ? key + "\t" + DateTime.FromBinary(long.Parse(line.Substring(key.Length + 1))).AddSeconds(-seconds).ToBinary() : line));
    }

    [Fact]
    public void APlaySpendsAHeartAndOneComesBackAfterEachTwentyMinutes()
    {
        using var game = LobbyPlayer(10);
        game.Server.Users[0].StarterBought = true;
        string screen = game.Play(Guest, Lobby, "call WS_NoticePopUp Close", "wait 1", "call LB_StageManager OnClickLevelBall LevelBall10/Ball", "wait 2",
            "call WS_GameStartPopUp LevelStart", "wait 3", "show");
        // The last dump, after LevelStart, must be the GamePlay scene, which shows the play began.
        Assert.StartsWith("GamePlay", screen.Split("scene: ").Last());
        screen = game.Play(Guest, Lobby, "show");
        Assert.Contains("HeartManager/Label_HeartCount: \"4\"", screen);
        // A second or so may have passed since the heart was spent, so both 20:00 and 19:xx are
        // accepted.
        Assert.Matches("HeartManager/Label_HeartTime: \"(20:00|19:[0-5][0-9])\"", screen);

        // 1200 s is twenty minutes, which gives back one heart: 4 becomes 5 and the timer reads
        // Full.
        MoveBack(game, "LastHeartTime", 1200);
        screen = game.Play(Guest, Lobby, "show");
        Assert.Contains("HeartManager/Label_HeartCount: \"5\"", screen);
        Assert.Contains("HeartManager/Label_HeartTime: \"Full\"", screen);
    }

    [Fact]
    public void UnlimitedHeartsCountDownTheirHoursAndThenEnd()
    {
        using var game = LobbyPlayer();
        game.Server.Users[0].WelcomeTaken = false;
        // With WelcomeTaken false, the script presses the welcome-back popup's thanks button,
        // after which the timer shows twelve hours (12:00, or 11:59 once a second has passed).
        string lobby = game.Play(Guest, Lobby, "call WS_NoticePopUp Close", "wait 2", "call WS_BoostItemUnlockPopUp ClosePopUp", "wait 2",
            "call WS_WelcomeBackPopUp ThanksButtonClicked", "show");
        Assert.Matches("HeartManager/Label_HeartTime: \"(12:00|11:59)\"", lobby);

        // 12 * 3600 = 43200 s, which is the full twelve hours, so the unlimited time ends and the
        // label falls back to Full.
        MoveBack(game, "LastUnlimitHeartTime", 12 * 3600);
        lobby = game.Play(Guest, Lobby, "show");
        Assert.Contains("HeartManager/Label_HeartCount: \"5\"", lobby);
        Assert.Contains("HeartManager/Label_HeartTime: \"Full\"", lobby);
    }

    [Fact]
    public void TheLobbyHeartShopSellsFiveLivesForNineJewelsAndSendsAShortPlayerToTheJewelShop()
    {
        using var game = LobbyPlayer();
        // 12 jewels allow one buy: 12 - 9 = 3 jewels, and 5 + 5 = 10 hearts. The second press,
        // with 3 < 9, opens the jewel shop instead.
        game.Server.Users[0].Jewel = 12;
        string screen = game.Play(Guest, Lobby, "call WS_BoostItemUnlockPopUp ClosePopUp", "call LobbyTopUI ClickHeart", "call WS_MoreLifePopUp BuyLifeButton", "show",
            "call LobbyTopUI ClickHeart", "call WS_MoreLifePopUp BuyLifeButton", "show");
        string[] screens = screen.Split("scene: ");
        Assert.Contains("LobbyUI/JewelCount: \"3\"", screens[2]);
        Assert.Contains("HeartManager/Label_HeartCount: \"10\"", screens[2]);
        Assert.Contains("popup: POPUP_JEWLESHOP", screens[3]);
        Assert.Equal(10, game.Server.Users[0].Life);
    }

    [Fact]
    public void TheCoinShopTradesJewelsForCoins()
    {
        using var game = LobbyPlayer();
        string screen = game.Play(Guest, Lobby, "call WS_BoostItemUnlockPopUp ClosePopUp", "call LobbyTopUI ClickCoin", "call WS_CoinShopPopUp ShopButton1", "show");
        // A guest begins with 30 jewels (see the unpaid purchase fact), so 21 means this trade
        // cost 9 jewels for 10,000 coins.
        Assert.Contains("LobbyUI/CoinCount: \"10,000\"", screen);
        Assert.Contains("LobbyUI/JewelCount: \"21\"", screen);
        Assert.Equal(10000, game.Server.Users[0].Coin);
    }

    [Fact]
    public void AnUnpaidStorePurchaseAddsNoJewels()
    {
        using var game = LobbyPlayer();
        // FakeStore.NextPurchasePaid is false here, so the store answers unpaid: the jewel shop
        // stays open, the jewels stay at 30, and the server records no order.
        string screen = game.Play(Guest, Lobby, "call WS_BoostItemUnlockPopUp ClosePopUp", "call LobbyTopUI ClickJewel", "call WS_JewelShopPopUp ShopButton1", "show");
        Assert.Contains("popup: POPUP_JEWLESHOP", screen);
        Assert.Contains("LobbyUI/JewelCount: \"30\"", screen);
        Assert.Equal(30, game.Server.Users[0].Jewel);
        Assert.Empty(game.Server.Users[0].Orders);
    }

    // The lobby shows the day's notice, the starter pack (level 6) and the holiday sale the server runs, one
    // after another as the back key closes each; both offers start a store purchase, which stays unpaid.
    [Fact]
    public void TheStarterPackAndHolidaySaleOffersStartStorePurchasesThatStayUnpaid()
    {
        using var game = LobbyPlayer(6);
        game.Server.HolidaySale = true;
        string screen = game.Play(Guest, Lobby, "show", "key escape", "wait 2", "show", "key escape", "wait 2", "show",
            "call WS_StarterPackPopUp buyStarterPack", "call WS_HolidaySaleEventPopUp BuyEventItem", "show");
        Assert.Contains("popup: POPUP_STARTERPACK", screen);
        Assert.Contains("popup: POPUP_HOLIDAY_SALE_EVENT", screen);
        Assert.Contains("_WS_HolidaySaleEventPopUp/Switch/JewelNum2: \"147\"", screen);
        Assert.Contains("LobbyUI/JewelCount: \"30\"", screen.Split("scene: ").Last());
        Assert.Equal(30, game.Server.Users[0].Jewel);
        // Neither offer marks the record as bought, because no purchase was paid.
        Assert.False(game.Server.Users[0].StarterBought || game.Server.Users[0].EventBought);
    }

    // The test's own call pays the store; the receipt goes to the server, which credits the jewels.
    [Fact]
    public void APaidStorePurchaseSendsTheReceiptAndAddsTheJewels()
    {
        // The game's server address is fixed by GAME_SERVER_URL, so this server takes that port to
        // be reached.
        var server = new GameServer.Server(new Uri(Environment.GetEnvironmentVariable("GAME_SERVER_URL")).Port, null);
        server.Start();
        string folder = Path.Combine(Path.GetTempPath(), "shoptest-" + Guid.NewGuid().ToString("N"));
        try
        {
            c_gv.sUnique_id = "shop-test-" + Guid.NewGuid().ToString("N");
            // The first start and guest press register the record, the level is raised to 5 on the
            // server, and a second start on the same folder then reaches the lobby at that level.
            Player.Start(folder);
            Player.Run(Guest);
            server.Users[0].GameLevel = 5;
            Player.Start(folder);
            foreach (string command in new[] { Guest, Lobby, "call WS_BoostItemUnlockPopUp ClosePopUp", "call LobbyTopUI ClickJewel" }) Player.Run(command);
            // The flag is set just before the shop button, so only this purchase is paid: 30
            // jewels become 80 and one order is stored.
            UnityEngine.Purchasing.FakeStore.NextPurchasePaid = true;
            Player.Run("call WS_JewelShopPopUp ShopButton1");

            Assert.Contains("LobbyUI/JewelCount: \"80\"", Player.Run("show"));
            Assert.Equal(80, server.Users[0].Jewel);
            Assert.Single(server.Users[0].Orders);
        }
        finally
        {
            // Resetting the flag keeps later store purchases unpaid, and stopping the server frees
            // the port.
            UnityEngine.Purchasing.FakeStore.NextPurchasePaid = false;
            server.Stop();
        }
    }
}
