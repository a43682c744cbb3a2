// Test helper: starts the game the way the host does, from a clean slate (statics of the game's
// singletons dropped, PlayerPrefs in memory), and plays typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>A new phone: no save, singletons gone.</summary>
	public static void Fresh()
	{
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		Restart();
	}

	/// <summary>The app started again on the same phone (PlayerPrefs kept, statics gone as at a new launch).</summary>
	public static void Restart()
	{
		foreach (Type t in typeof(Game).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly && (f.FieldType == t) && !t.IsGenericTypeDefinition) f.SetValue(null, null);
		Engine.QuitRequested = false;
		Engine.Errors.Clear();
		Time.timeScale = 1f;
		UnityEngine.Random.InitState(7);
		GameHost.Start(null);
	}

	/// <summary>Plays the commands; an exception or an error line fails the test.</summary>
	public static string Do(params string[] commands)
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try { foreach (string c in commands) GameHost.Execute(c, output); }
		finally { Console.SetOut(console); }
		string text = output.ToString();
		Assert.DoesNotContain("exception:", text);
		return text;
	}
}
