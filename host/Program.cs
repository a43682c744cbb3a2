// Starts the game and reads the player's commands from standard input, one a line.
// PlayerPrefs are kept in the file named by the GAME_PREFS variable (see the README).
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string prefs = Environment.GetEnvironmentVariable("GAME_PREFS");
		if (string.IsNullOrEmpty(prefs))
			prefs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "forge-game", "PlayerPrefs.json");
		GameHost.Start(prefs);
		string line;
		while (!UnityEngine.Engine.QuitRequested && (line = Console.ReadLine()) != null)
			if (!GameHost.Execute(line, Console.Out)) break;
		UnityEngine.PlayerPrefs.Save();
		return 0;
	}
}
