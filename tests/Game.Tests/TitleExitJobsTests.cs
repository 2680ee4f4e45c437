using System;
using System.IO;
using System.Linq;
using DorteRia.Global.GlobalVariable;
using UnityEngine;
using Xunit;

// The title's back key when an ad is ready: in-process, as the ad is ready by the test's own call.
[Collection("GameServer")]
public class TitleExitJobsTests
{
    static string Run(params string[] commands) { return string.Join("\n", commands.Select(Player.Run)); }

    // A level-10 player of the first week who played three levels this session (three quits of level 10), back
    // on the title: quitting brings WaitDontLeavePopUp; its watched ad pays rule 9 (an hour of unlimited lives),
    // and the next back key quits.
    [Fact]
    public void QuitAfterThreePlaysWithAnAdReadyOffersAnHourOfUnlimitedLivesForAnAd()
    {
        var server = new GameServer.Server(new Uri(Environment.GetEnvironmentVariable("GAME_SERVER_URL")).Port, null);
        server.Start();
        try
        {
            SystemInfo.deviceUniqueIdentifier = "titleexit-" + Guid.NewGuid().ToString("N");
            IronSource.RewardedVideoAvailable = false;
            c_gv.isNetworking = c_gv.bConnect = c_gv.firstAppLaunch = c_gv.bMoveToMain = c_gv.bShowPopup = false;
            c_gv.isFirstLobby = true;
            POPUP_DEFINE.POPUP_STATE = 0;
            Player.Start(Path.Combine(Path.GetTempPath(), "titleexit-" + Guid.NewGuid().ToString("N")));
            var u = server.Users.Find(x => x.UniqueId == SystemInfo.deviceUniqueIdentifier);
            u.GameLevel = 10;
            u.StarterBought = true;
            u.SpinDay = DateTime.UtcNow.ToString("yyyy-MM-dd");
            Run("call MainTitle touchBtnGeust");
            for (int play = 0; play < 3; play++)
            {
                for (int i = 0; i < 8 && !Run("wait 1", "show").Contains("popup: none"); i++) Run("key escape");
                Run("call LB_StageManager OnClickLevelBall Stage_01/Level/LevelBall10/Ball", "wait 1", "call WS_GameStartPopUp LevelStart", "wait 3",
                    "key escape", "wait 1", "call GameQuitPopup QuitButton", "wait 3", "call GameEndPopup ClosePopup", "wait 3");
            }
            for (int i = 0; i < 8 && !Run("wait 1", "show").Contains("popup: none"); i++) Run("key escape");
            Assert.Contains("scene: MainScene", Run("key escape", "wait 2", "show"));
            IronSource.RewardedVideoAvailable = true;

            string screen = Run("key escape", "wait 1", "call WS_GameOutPopUp OutButton", "wait 1", "show");

            Assert.Contains("popup: POPUP_WAITDONTLEAVE", screen);
            Assert.DoesNotContain("application quits", screen);
            Run("call WaitDontLeavePopUp ShowAdButtonClicked", "wait 2");
            Assert.Equal(1, u.AdUsed[9]);
            Assert.Equal(1, DorteRia.Data.c_data.isUnlimited());
            Assert.Equal(1, DorteRia.Data.c_data.GetUnlimitedHeartTimeInHour());
            Assert.Contains("popup: none", Run("show"));
            Assert.Contains("application quits", Run("key escape", "wait 1", "call WS_GameOutPopUp OutButton", "wait 1"));
        }
        finally { server.Stop(); }
    }
}
