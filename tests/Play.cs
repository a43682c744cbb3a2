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

	/// <summary>A player past the tutorial (with those more blacksmith fields), on a phone with only that saved.</summary>
	public static void Veteran(string smith = "")
	{
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("blacksmithData", "{\"tuto\":true,\"nbDayBegin\":1,\"eAdopter\":true,\"betType\":-1,\"betValue\":0,\"betValid\":-1" + smith + "}");
		Restart();
	}

	/// <summary>The title clicked, then the village's play button: the forge board.</summary>
	public static void ToBoard()
	{
		Do("click MainTitle", "wait 5", "click btPlay", "wait 3");
	}

	/// <summary>The app started again on the same phone (PlayerPrefs kept, statics gone as at a new launch).</summary>
	public static void Restart()
	{
		Game.Instance = null;
		Renew(typeof(PlayerInfo));
		Scenes.BeforeWake = () => { if (launched) { Renew(typeof(BetManager)); Renew(typeof(Blacksmith)); Renew(typeof(AchievementManager)); } };
		Engine.QuitRequested = false;
		Engine.Errors.Clear();
		Time.timeScale = 1f;
		UnityEngine.Random.InitState(7);
		GameHost.Start(null);
		launched = true;
	}
	static bool launched;

	/// <summary>A singleton held in a static readonly field starts again as at a new launch: a new one's fields go into it.</summary>
	static void Renew(Type type)
	{
		FieldInfo holder = type.GetFields(BindingFlags.Static | BindingFlags.NonPublic).First(f => f.FieldType == type);
		object current = holder.GetValue(null);
		if (current == null) return;
		object fresh = Activator.CreateInstance(type, true);
		for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				f.SetValue(current, f.GetValue(fresh));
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
