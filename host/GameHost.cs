// The host: it plays Unity's part for the game's scripts and no more. It registers the scene
// builders, starts the splash scene, runs the frame loop and turns typed commands into the
// player's input (clicks, drags, the Escape key, waiting) and into prints of what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class GameHost
{
	/// <summary>Starts the game as on a phone: the splash scene, which loads the game scene.</summary>
	/// <param name="prefsPath">the file that keeps PlayerPrefs and the cloud slot beside it; null keeps them in memory</param>
	public static void Start(string prefsPath)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		if (prefsPath != null) Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(prefsPath)));
		PlayerPrefs.FilePath = prefsPath;
		GooglePlayGames.PlayGamesPlatform.SaveDirectory = prefsPath == null ? null : Path.GetDirectoryName(Path.GetFullPath(prefsPath));
		Scenes.Register();
		Engine.LoadScene("splash");
		for (int i = 0; i < 600 && Application.loadedLevel == 0 && !Engine.QuitRequested; i++) Engine.Frame();
		Engine.Run(1f);
	}

	/// <summary>The first active object of that name in the scene; NAME#N the N-th (from 1) in the scene's order.</summary>
	public static GameObject Find(string name)
	{
		int n, at = name.LastIndexOf('#');
		if (at < 0 || !int.TryParse(name.Substring(at + 1), out n)) n = 1;
		else name = name.Substring(0, at);
		return Engine.SceneObjects.Where(o => o.name == name && o.activeInHierarchy).ElementAtOrDefault(n - 1);
	}

	static void PointAt(GameObject go)
	{
		Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
	}
	static bool Clickable(GameObject go)
	{
		Collider2D c = go.GetComponent<Collider2D>();
		return c != null && c.enabled;
	}

	/// <summary>Mouse down and up over the object.</summary>
	public static void Click(GameObject go)
	{
		PointAt(go);
		Input.SetMouseButton(true);
		Engine.Send(go, "OnMouseEnter");
		Engine.Send(go, "OnMouseDown");
		Engine.Frame();
		Input.SetMouseButton(false);
		Engine.Send(go, "OnMouseUp");
		Engine.Send(go, "OnMouseUpAsButton");
		Engine.Frame();
	}

	/// <summary>Mouse down on the first object, a drag of half a second until the dragged piece lies over the second, a rest there, up.</summary>
	public static void Drag(GameObject from, GameObject to)
	{
		Vector3 start = Camera.main.WorldToScreenPoint(from.transform.position);
		Input.mousePosition = start;
		Input.held = from;
		Input.SetMouseButton(true);
		Engine.Send(from, "OnMouseDown");
		Engine.Frame();
		// the piece the game moves (the object, or the child it holds: a mould, an item) may ride off the finger (0.7 above it):
		// after each frame the finger heads for the target less the offset of the piece that moved most from the finger
		List<Transform> parts = from.transform.Cast<Transform>().Prepend(from.transform).ToList();
		List<Vector3> rest = parts.Select(t => t.position).ToList();
		Vector3 offset = Vector3.zero;
		int steps = 15;
		for (int i = 1; i <= steps; i++)
		{
			Input.mousePosition = Vector3.Lerp(start, Camera.main.WorldToScreenPoint(to.transform.position - offset), (float)i / steps);
			Engine.Send(from, "OnMouseDrag");
			Engine.Frame();
			int piece = Enumerable.Range(0, parts.Count).OrderByDescending(k => ((Vector2)(parts[k].position - rest[k])).sqrMagnitude).First();
			if ((Vector2)parts[piece].position != (Vector2)rest[piece]) offset = (Vector2)(parts[piece].position - Camera.main.ScreenToWorldPoint(Input.mousePosition));
		}
		// the finger rests a moment over the target before it lifts
		for (int i = 0; i < 6; i++) { Engine.Send(from, "OnMouseDrag"); Engine.Frame(); }
		Input.SetMouseButton(false);
		Engine.Send(from, "OnMouseUp");
		if (from == to) Engine.Send(from, "OnMouseUpAsButton");
		Input.held = null;
		Engine.Frame();
	}

	/// <summary>The texts of the TextMeshes under the object, with their object names.</summary>
	public static string Show(GameObject go)
	{
		return string.Join("\n", go.GetComponentsInChildren<TextMesh>(false).Select(t => t.name + ": " + t.text.Replace("\n", " ")));
	}

	/// <summary>Plays one typed command; false when the host should end.</summary>
	public static bool Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string command = words[0].ToLowerInvariant(), rest = words.Length > 1 ? words[1].Trim() : "";
		try
		{
			switch (command)
			{
				case "quit":
					PlayerPrefs.Save();
					return false;
				case "wait":
					float seconds;
					if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) { output.WriteLine("error: wait takes seconds"); break; }
					Engine.Run(seconds);
					break;
				case "key":
					if (rest.ToLowerInvariant() != "escape") { output.WriteLine("error: unknown key " + rest); break; }
					Input.ReleaseKey(KeyCode.Escape);
					Engine.Frame();
					break;
				case "click":
				case "show":
				{
					GameObject go = Find(rest);
					if (go == null) { output.WriteLine("error: no active object named " + rest); break; }
					if (command == "show") { output.WriteLine(Show(go)); break; }
					if (!Clickable(go)) { output.WriteLine("error: " + rest + " has no enabled collider"); break; }
					Click(go);
					break;
				}
				case "drag":
				{
					GameObject from = null, to = null;
					string[] names = rest.Split(' ');
					for (int i = 1; i < names.Length && from == null; i++)
					{
						from = Find(string.Join(" ", names.Take(i)));
						to = Find(string.Join(" ", names.Skip(i)));
						if (from == null || to == null) from = null;
					}
					if (from == null) { output.WriteLine("error: drag takes two active object names"); break; }
					if (!Clickable(from)) { output.WriteLine("error: " + from.name + " has no enabled collider"); break; }
					Drag(from, to);
					break;
				}
				default:
					output.WriteLine("error: unknown command " + command);
					break;
			}
		}
		catch (Exception e)
		{
			output.WriteLine("exception: " + e);
		}
		return !Engine.QuitRequested;
	}
}
