using System;
using System.IO;
using DorteRia.Global.GlobalVariable;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    // A new user through the player: the title, the guest button, then the lobby. The stand-in server
    // listens where ServerTests' module initializer pointed GAME_SERVER_URL.
    [Fact]
    public void GuestButtonOnTheTitleReachesTheLobby()
    {
        var server = new GameServer.Server(new Uri(Environment.GetEnvironmentVariable("GAME_SERVER_URL")).Port, null);
        server.Start();
        try
        {
            c_gv.sUnique_id = "player-test-" + Guid.NewGuid().ToString("N");
            Player.Start(Path.Combine(Path.GetTempPath(), "playertest-" + Guid.NewGuid().ToString("N")));
            Assert.Equal("MainScene", EngineLoop.LoadedScene);
            Assert.Contains("Title/g_GuestBtn/tGuest", Player.Run("show"));

            Assert.Equal("", Player.Run("call MainTitle touchBtnGeust"));

            Assert.Equal("LobbyScene", EngineLoop.LoadedScene);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<WSLobby>());
            Assert.Contains("LobbyUI/CoinCount", Player.Run("show"));
        }
        finally
        {
            server.Stop();
        }
    }
}
