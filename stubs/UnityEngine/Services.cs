// Stand-in for the Unity engine (not Unity itself): time, input set by the host, screen,
// application, PlayerPrefs (a file the host names, or memory), Resources (text from the game's
// Resources folder; a sprite is a blank placeholder), Debug, 2D ray casts and yield instructions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float unscaledTime;
		public static float timeScale = 1f;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static Vector3 mousePosition;
		/// <summary>The object the pointer holds (the host's drag): a ray cast from under it passes through it.</summary>
		public static GameObject held;
		static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
		/// <summary>The host's part: the key goes up during the next frame.</summary>
		public static void ReleaseKey(KeyCode key) { released.Add(key); }
		public static void SetMouseButton(bool held) { }
		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
		internal static void EndFrame() { released.Clear(); }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 1136;
	}

	public static class Application
	{
		public static int targetFrameRate = 60;
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;
		/// <summary>The file that keeps the prefs between runs (null: memory only, kept as they are). Setting a file reads it.</summary>
		public static string FilePath
		{
			get { return path; }
			set
			{
				path = value;
				if (path == null) return;
				values.Clear();
				if (File.Exists(path))
					foreach (KeyValuePair<string, string> kv in System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)))
						values[kv.Key] = kv.Value;
			}
		}
		public static void DeleteAll() { values.Clear(); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			string v; int i;
			return values.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return values.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(); }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void Save()
		{
			if (path != null) File.WriteAllText(path, System.Text.Json.JsonSerializer.Serialize(values));
		}
	}

	public static class Resources
	{
		/// <summary>The folder of the game's Resources (copied beside the game's assembly).</summary>
		public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Object Load(string path, Type type)
		{
			if (type == typeof(TextAsset))
			{
				string file = Path.Combine(Root, path);
				if (!File.Exists(file))
				{
					string dir = Path.GetDirectoryName(file);
					file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
				}
				if (file == null) return null;
				return new TextAsset { name = path, text = File.ReadAllText(file) };
			}
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = path;
			return asset;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics2D
	{
		/// <summary>The collider under the point: of the active, enabled boxes, the nearest the camera (lowest z), then the newest.</summary>
		static bool Held(GameObject go)
		{
			for (Transform t = go.transform; t != null && Input.held != null; t = t.parent) if (t.gameObject == Input.held) return true;
			return false;
		}
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			BoxCollider2D best = null;
			foreach (GameObject go in Engine.SceneObjects)
			{
				if (!go.activeInHierarchy || Held(go)) continue;
				foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
					if (box.enabled && box.Contains(origin) && (best == null || box.transform.position.z <= best.transform.position.z)) best = box;
			}
			return new RaycastHit2D { collider = best };
		}
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class WWWForm
	{
		public readonly Dictionary<string, object> fields = new Dictionary<string, object>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { fields[fieldName] = contents; }
	}
}
