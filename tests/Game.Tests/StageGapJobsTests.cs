using System;
using System.Linq;
using Xunit;

// The stage jobs StageJobsTests leaves out: the bomb continue, and the booster unlocks of levels 8 and 13.
public class StageGapJobsTests
{
    // Columns 0-2 and 3-5 are two strips where the swap (x+2,6)-(x+2,7) lines up the bottom row again after each
    // clear (colours 1-3 in turn, the second strip one ahead; balloons fall in, so nothing else clears);
    // columns 6-7 hold colours 1 and 4 and the bomb at (7,7).
    static string Cell(int x, int y)
    {
        if (x == 7 && y == 7) return "1:OM";
        if (x >= 6) return (x == 6) == (y % 2 == 1) ? "4" : "1";
        int s = x < 3 ? 0 : 3, k = (x == s + 2 ? 7 - y : 8 - y) + s / 3;
        return x == s + 2 && y == 7 ? "4" : ((k - 1) % 3 + 1).ToString();
    }

    [Fact]
    public void TheBombGoingOffOffersItsContinueWhichSpendsJewelsAndGivesTheBombFiveMoreMoves()
    {
        using var game = GameSession.At(10, u => u.Items[6] = 0);
        var l = game.Server.Levels[9];
        l["map_data"] = string.Join("/", Enumerable.Range(0, 8).Select(y => string.Join("^", Enumerable.Range(0, 8).Select(x => "N:B0" + Cell(x, y)))));
        l["drop_data"] = string.Join("/", Enumerable.Repeat("OB:100", 8));
        l["moves"] = "20";
        l["mission"] = "1";
        l["collect_data"] = "";
        l["star_point_1"] = "100000";
        var swipes = Enumerable.Range(0, 10).SelectMany(m => new[] { m % 2 == 0 ? "swipe 2 6 2 7" : "swipe 5 6 5 7", "wait 3" });
        string[] screens = game.Play(new[] { "call MainTitle touchBtnGeust", "wait 3", "call WS_NoticePopUp Close", "wait 1",
            "call LB_StageManager OnClickLevelBall LevelBall10/Ball", "wait 2", "call WS_GameStartPopUp LevelStart", "wait 3" }.Concat(swipes)
            .Concat(new[] { "show", "call GameEndPopup Buy5MovesItem", "wait 2", "show", "swipe 2 6 2 7", "wait 3", "show" }).ToArray()).Split("scene: ");

        Assert.StartsWith("GamePlay  popup: POPUP_GAMECONTINUE", screens[2]);
        Assert.Contains("obstacle_bomb_B01_0", screens[2]);
        Assert.Contains("_ContinueIMG: [Icon_Bomb]", screens[2]);
        Assert.Contains("_moveText: \"10\"", screens[2]);         // moves were left: it is the bomb's continue
        Assert.StartsWith("GamePlay  popup: none", screens[3]);
        Assert.Contains("obstacle_bomb_B01_5", screens[3]);
        Assert.Contains("_JewelText2: \"25\"", screens[3]);
        Assert.Contains("_moveText: \"9\"", screens[4]);          // play goes on
        Assert.Contains("obstacle_bomb_B01_4", screens[4]);
        Assert.Equal(25, game.Server.Users[0].Jewel);
    }

    [Fact]
    public void ReachingLevelsEightAndThirteenShowsTheirBoostersUnlockInTheLobby()
    {
        using var game = GameSession.At(8, u => u.Items[6] = 0);
        string[] lobby = { "call MainTitle touchBtnGeust", "wait 3", "call WS_NoticePopUp Close", "wait 1", "show" };
        string at8 = game.Play(lobby);
        game.Server.Users[0].GameLevel = 13;
        string at13 = game.Play(lobby);

        Assert.Contains("popup: POPUP_BOOSTITEMUNLOCK", at8);
        Assert.Contains("_ItemName: \"Color Balloon\"", at8);
        Assert.Contains("_ItemImg: [Icon_Item3]", at8);
        Assert.Contains("popup: POPUP_BOOSTITEMUNLOCK", at13);
        Assert.Contains("_ItemName: \"5 Moves\"", at13);
        Assert.Contains("_ItemImg: [Icon_Item5]", at13);
    }
}
