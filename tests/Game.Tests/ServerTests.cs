using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using DorteRia.Define;
using DorteRia.Global.GlobalVariable;
using DorteRia.Networks;
using UnityEngine;
using Xunit;

// The engine and the game's globals are static, so this runs alone, after the tests that run in parallel.
[CollectionDefinition("GameServer", DisableParallelization = true)]
public class GameServerCollection { }

[Collection("GameServer")]
public class ServerTests
{
    static int port;

    // c_url reads GAME_SERVER_URL in its static initialiser, so the address is fixed before any test runs;
    // the stand-in server itself listens there only while a test of this class runs.
    [ModuleInitializer]
    internal static void PointTheGameAtTheServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + port + "/");
    }

    [Fact]
    public void GuestLoginFromTheServerRecordReachesTheGlobals()
    {
        var server = new GameServer.Server(port, null);
        server.Start();
        try
        {
            // A fresh launch's title globals (earlier tests in this process leave them set).
            c_gv.firstAppLaunch = c_gv.bMoveToMain = c_gv.bLogin = c_gv.isFBLogin = c_gv.isJoinedOnline = false;
            c_gv.bConnect = c_gv.isNetworking = c_gv.bLoading = c_gv.bParsingEnd = false;
            c_gv.myInfo = null;
            c_gv.sUnique_id = "server-test-" + Guid.NewGuid().ToString("N");
            Player.Start(Path.Combine(Path.GetTempPath(), "servertest-" + Guid.NewGuid().ToString("N")));
            Assert.True(EngineLoop.RunUntil(() => c_gv.isJoinedOnline && !c_gv.isNetworking));

            // The title's join made the record; give it values a fresh record doesn't have.
            GameServer.User record = server.Users.Find(u => u.UniqueId == c_gv.sUnique_id);
            Assert.Equal(c_gv.sCid, record.Ccid);
            record.Coin = 1234;
            record.Jewel = 77;
            record.Life = 3;
            record.GameLevel = 4;

            var post = new Dictionary<string, string> { { "unique_id", c_gv.sUnique_id }, { "zip", "1" }, { "device", "android" },
                { "userversion", "162" }, { "country_code", c_gv.APP_COUNTY } };
            c_network.setPost(c_url.GAME_INFO_NF, post, (int)NETWORK_COMMAND.NEWUSER_MAIN, true);
            Assert.True(EngineLoop.RunUntil(() => c_gv.myInfo != null));

            Assert.Equal(1234L, c_gv.myInfo.coin);
            Assert.Equal(77, c_gv.myInfo.jewel);
            Assert.Equal(3, c_gv.myInfo.life);
            Assert.Equal(4, c_gv.myInfo.game_level);
            Assert.Equal(server.Levels.Count, c_xml.gameInfoObj.Count);
            Assert.Equal(record.NetKey, c_gv.NETWORK_KEY);
        }
        finally
        {
            server.Stop();
        }
    }
}
