// Stand-in for the Unity player executable: the program entry (dotnet run --project Game.csproj).
using System;

public static class Program
{
	// GAME_DATA_DIR names the data folder (default ./data); commands come from standard input, one a line.
	// GAME_AD_READY=1 has a rewarded ad ready; GAME_BANNER (with GAME_BANNER_URL, its target) offers a cross-promotion banner.
	public static void Main(string[] args)
	{
		IronSource.RewardedVideoAvailable = Environment.GetEnvironmentVariable("GAME_AD_READY") == "1";
		CM_main.OfferedBanner = Environment.GetEnvironmentVariable("GAME_BANNER");
		CM_main.OfferedUrl = Environment.GetEnvironmentVariable("GAME_BANNER_URL");
		Player.Start(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "./data");
		Console.WriteLine(Player.Show());
		string line;
		while (!Player.Quit && (line = Console.ReadLine()) != null)
		{
			string output = Player.Run(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
	}
}
