using System;
using System.IO;
using System.Linq;
using Xunit;

// The in-game heart and jewel shops and the time-limited offers, each from the title through the player.
public class OfferJobsTests
{
    const string Guest = "call MainTitle touchBtnGeust", Lobby = "wait 3";

    // Plays with the game's log on, so that the store's answers show at the end of the output.
    static string PlayLogged(GameSession game, params string[] commands)
    {
        Environment.SetEnvironmentVariable("GAME_LOG", "1");
        try { return game.Play(commands); }
        finally { Environment.SetEnvironmentVariable("GAME_LOG", null); }
    }

    // A guest with one life left starts level 10, gives up and retries it: the retry finds no life and opens
    // the in-game heart shop.
    static GameSession OutOfLives(int jewels, out string[] toShop)
    {
        var game = GameSession.At(10);
        game.Server.Users[0].Jewel = jewels;
        string file = Path.Combine(game.DataFolder, "playerprefs.txt");
        File.WriteAllLines(file, File.ReadAllLines(file).Where(line => !line.StartsWith("Life\t")).Append("Life\t1"));
        toShop = new[] { Guest, Lobby, "call WS_NoticePopUp Close", "wait 1", "call LB_StageManager OnClickLevelBall LevelBall10/Ball", "wait 2",
            "call WS_GameStartPopUp LevelStart", "wait 3", "call BottomUI ClickQuitButton", "wait 1", "call GameQuitPopup QuitButton", "wait 3",
            "call GameEndPopup RetryButton", "wait 2", "call InGameLevelInfoPopup LevelStart", "wait 2", "show" };
        return game;
    }

    [Fact]
    public void TheInGameHeartShopOpensOnARetryWithoutLivesAndSellsFiveLivesForNineJewels()
    {
        using var game = OutOfLives(30, out string[] toShop);
        string[] screens = game.Play(toShop.Concat(new[] { "call InGameHeartShopPopup ShopButton1", "wait 2", "show" }).ToArray()).Split("scene: ");
        Assert.StartsWith("GamePlay  popup: POPUP_HEARTSHOP", screens[2]);
        Assert.Contains("_InGameHeartShopPopup/Switch/FreeLife/Button: [Bt_Green_N]", screens[2]);
        Assert.Contains("_InGameHeartShopPopup/Switch/Life1/Label/tLive1: \"5 Lives\"", screens[2]);
        Assert.StartsWith("GamePlay  popup: POPUP_LEVELINFO", screens[3]);
        Assert.Contains("GameManager/_JewelText2: \"21\"", screens[3]);
        Assert.Equal(21, game.Server.Users[0].Jewel);
        Assert.Equal(10, game.Server.Users[0].Life);
    }

    // Short of jewels, the heart shop hands over to the in-game jewel shop, whose store purchase stays unpaid.
    [Fact]
    public void ShortOfJewelsTheInGameJewelShopOpensAndItsStorePurchaseStaysUnpaid()
    {
        using var game = OutOfLives(5, out string[] toShop);
        string output = PlayLogged(game, toShop.Concat(new[] { "call InGameHeartShopPopup ShopButton1", "wait 2", "show",
            "call InGameJewelShop ShopButton1", "wait 2", "show" }).ToArray());
        string[] screens = output.Split("scene: ");
        Assert.StartsWith("GamePlay  popup: POPUP_JEWLESHOP", screens[3]);
        Assert.Contains("Purchase failed: ws_50_jewels\n", output);
        Assert.StartsWith("GamePlay  popup: POPUP_JEWLESHOP", screens[4]);
        Assert.Equal(5, game.Server.Users[0].Jewel);
        Assert.Empty(game.Server.Users[0].Orders);
    }

    // The server's cohort offer and jewel sale: at level 20 the lobby shows the offer and then the sale, whose
    // OK leads to the jewel shop selling the sale products; both purchases stay unpaid.
    [Fact]
    public void TheCohortOfferAndTheJewelSaleShowInTheLobbyAndTheirPurchasesStayUnpaid()
    {
        using var game = GameSession.At(20);
        game.Server.CohortOffer = game.Server.JewelSale = true;
        string output = PlayLogged(game, Guest, Lobby, "key escape", "wait 2", "show", "call WS_CohortPopUp buyCohortItem", "wait 1",
            "key escape", "wait 2", "show", "call WS_SaleEventPopUp OKButton", "wait 2", "call WS_JewelShopPopUp ShopButton1", "wait 1", "show");
        string[] screens = output.Split("scene: ");
        Assert.Contains("_WS_CohortPopUp/Switch/nowJewelText: \"110\"", screens[2]);
        Assert.StartsWith("LobbyScene  popup: POPUP_SALEEVENT", screens[3]);
        Assert.Contains("_WS_SaleEventPopUp/Switch/tTitle: \"Jewel Sale\"", screens[3]);
        Assert.Contains("Purchase failed: ws_110_jewels_cohort", output);
        Assert.Contains("Purchase failed: ws_50_jewels_sale", output);
        Assert.StartsWith("LobbyScene  popup: POPUP_JEWLESHOP", screens[4]);
        Assert.Equal(30, game.Server.Users[0].Jewel);
        Assert.Empty(game.Server.Users[0].Orders);
    }
}
