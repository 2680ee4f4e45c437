using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// The game as a person runs it: the stand-in server in this process on a free loopback port, the player
// as its own process (fresh statics) on a data folder of the session's own, fed typed commands.
public sealed class GameSession : IDisposable
{
    public readonly GameServer.Server Server;
    public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
    readonly int port;

    public GameSession()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Server = new GameServer.Server(port, null);
        Server.Start();
    }

    // One run of the player from its start to the end of the commands; returns what it printed.
    public string Play(params string[] commands)
    {
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Game.dll"))
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
        };
        start.Environment["GAME_DATA_DIR"] = DataFolder;
        start.Environment["GAME_SERVER_URL"] = "http://127.0.0.1:" + port + "/";
        start.Environment["GDPR_SERVER_URL"] = "http://127.0.0.1:" + port + "/common/gdpr_info";
        using var player = Process.Start(start);
        var error = player.StandardError.ReadToEndAsync();
        foreach (string command in commands) player.StandardInput.WriteLine(command);
        player.StandardInput.Close();
        string output = player.StandardOutput.ReadToEnd();
        if (!player.WaitForExit(120000)) player.Kill();
        return output + error.Result;
    }

    // A session whose guest is registered and stands at this level with the first gates open.
    public static GameSession At(int level, Action<GameServer.User> set = null)
    {
        var game = new GameSession();
        game.Play();
        var u = game.Server.Users.Single();
        u.GameLevel = level;
        u.Gates.AddRange(new[] { 1, 2 });
        u.StarterBought = true;
        u.SpinDay = DateTime.UtcNow.ToString("yyyy-MM-dd");
        for (int k = 1; k < level; k++) { u.Best[k] = 100; u.Stars[k] = 1; }
        set?.Invoke(u);
        return game;
    }

    public void Dispose()
    {
        Server.Stop();
        try { Directory.Delete(DataFolder, true); } catch (IOException) { }
    }
}
