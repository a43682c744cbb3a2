// Plain stand-in of the Google Play Games plugin (namespaces GooglePlayGames,
// GooglePlayGames.BasicApi, GooglePlayGames.BasicApi.SavedGame), written from the game's calls
// only; it is not the plugin. Sign-in, scores, achievements and their screens are those of the
// engine stand-in's local platform (Social.cs): accepted and answered at once. The
// cloud save slots are kept in files in SaveDirectory (set by the host, beside PlayerPrefs), or
// in memory when it is null. Saved-game answers come on the next frame, as the real service's do;
// the others at once, inside the call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		private static PlayGamesPlatform instance;

		/// <summary>Folder of the slot files; null keeps the slots in memory only.</summary>
		public static string SaveDirectory;

		public static bool DebugLogEnabled { get; set; }

		// Slots kept when SaveDirectory is null.
		private static Dictionary<int, byte[]> memorySlots = new Dictionary<int, byte[]>();
		// What this run last loaded from or saved to each slot; a slot that holds anything else
		// when it is saved was written elsewhere (another device or run), which is a conflict.
		private static Dictionary<int, byte[]> knownSlots = new Dictionary<int, byte[]>();

		/// <summary>Makes the Play Games platform the one Social uses.</summary>
		public static void Activate()
		{
			if (instance == null) {
				instance = new PlayGamesPlatform();
			}
			Social.Active = instance;
		}

		/// <summary>Test hook: the in-memory cloud slots emptied, as for a new account.</summary>
		public static void ClearSlots()
		{
			memorySlots.Clear();
			knownSlots.Clear();
		}

		/// <summary>Signs the user out (the plugin's SignOut); the cloud slots stay.</summary>
		public void SignOut()
		{
			user = new LocalUser();
		}

		/// <summary>Answers OnStateLoaded(true, slot, data); data is null for an empty slot.</summary>
		public void LoadState(int slot, OnStateLoadedListener listener)
		{
			Engine.Later.Enqueue(delegate {
				byte[] data = ReadSlot(slot);
				knownSlots[slot] = data;
				listener.OnStateLoaded(true, slot, data);
			});
		}

		/// <summary>
		/// Stores data in the slot and answers OnStateSaved(true, slot). When the slot holds data
		/// this run has not seen, the listener's OnStateConflict(slot, local, server) chooses what
		/// is stored.
		/// </summary>
		public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
		{
			Engine.Later.Enqueue(delegate {
				byte[] server = ReadSlot(slot);
				byte[] known;
				knownSlots.TryGetValue(slot, out known);
				if (server != null && (known == null || !server.SequenceEqual(known))) {
					data = listener.OnStateConflict(slot, data, server);
				}
				WriteSlot(slot, data);
				knownSlots[slot] = data;
				listener.OnStateSaved(true, slot);
			});
		}

		private static string SlotPath(int slot)
		{
			return Path.Combine(SaveDirectory, "PlayGamesSlot" + slot + ".dat");
		}

		private static byte[] ReadSlot(int slot)
		{
			if (SaveDirectory == null) {
				byte[] data;
				return memorySlots.TryGetValue(slot, out data) ? data : null;
			}
			string path = SlotPath(slot);
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}

		private static void WriteSlot(int slot, byte[] data)
		{
			if (SaveDirectory == null) {
				memorySlots[slot] = data;
				return;
			}
			Directory.CreateDirectory(SaveDirectory);
			File.WriteAllBytes(SlotPath(slot), data);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>Receives the answers of LoadState and UpdateState.</summary>
	public interface OnStateLoadedListener
	{
		void OnStateLoaded(bool success, int slot, byte[] data);
		byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);
		void OnStateSaved(bool success, int slot);
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	/// <summary>Present only so that the game's `using GooglePlayGames.BasicApi.SavedGame;`
	/// names a namespace; the game uses nothing of it.</summary>
	public interface ISavedGameMetadata
	{
	}
}
