// Stand-in for the Unity player executable: the program entry (dotnet run --project Game.csproj).
using System;

public static class Program
{
	// GAME_DATA_DIR names the data folder (default ./data); commands come from standard input, one a line.
	public static void Main(string[] args)
	{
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
