/*
 * Saves and loads game state through Google Play Games cloud slots, acting as the callback
 * listener for each request; loaded data goes to PlayerInfo, a failed load falls back to fresh
 * data and GameScene, and conflicts are settled by comparing progress.
 */
using UnityEngine;
using GooglePlayGames;
using SimpleJSON;
using GooglePlayGames.BasicApi;
using System.Text;

public class GooglePlayCloudManager : OnStateLoadedListener {
	public GooglePlayCloudManager() {

	}
	
	/// <summary>
	/// Social.Active must be a PlayGamesPlatform, or the cast throws.
	/// </summary>
	public void SaveState(byte[] pSaveBynaries,int pSlotNumber) {
		((PlayGamesPlatform)Social.Active).UpdateState(pSlotNumber,pSaveBynaries,this);
	}
	
	public void OnStateSaved(bool success,int slot) {
		if(success) {
			Camera.main.GetComponent<Game>().displaySaveInTheCloudIcon();
		}
	}
	
	public void LoadState(int pSlotNumber) {
		((PlayGamesPlatform)Social.Active).LoadState (pSlotNumber, this);
	}
	
	public void OnStateLoaded(bool success,int slot,byte[] data)
	{
		if(success) {
			PlayerInfo.Instance.setDataFromCloud(slot,data);
		} else {
			SplashScene splash = Camera.main.GetComponent<SplashScene>();
			if(splash  != null) {
				splash.cloudCheckBad.gameObject.SetActive(true);
			}
			PlayerInfo.Instance.initData();
			Application.LoadLevel("GameScene");
		}
	}
	
	/// <summary>
	/// Parses the server bytes as ASCII JSON and compares them with the PlayerPrefs saves, not the
	/// local bytes: the server wins on higher blacksmith xp, e.g. 120 against 100, or on equal
	/// nonzero xp with a higher gameData score; anything else keeps local.
	/// </summary>
	public byte[] OnStateConflict(int slot, byte[] local, byte[] server)
	{
		Debug.Log ("OnStateConflict ");
		JSONNode serverData = JSON.Parse(Encoding.ASCII.GetString(server));
		JSONNode serverBlacksmithSaveData = JSON.Parse(serverData["blacksmithData"].ToString());
		if(serverBlacksmithSaveData != null)  {
			JSONNode blacksmithSaveData = JSON.Parse(PlayerPrefs.GetString("blacksmithData", string.Empty));
			
			int localXp = 0;
			if(blacksmithSaveData != null) {
				localXp = blacksmithSaveData["xp"].AsInt;
			}
			
			if(serverBlacksmithSaveData["xp"].AsInt > localXp) {
				return server;
			} else if(serverBlacksmithSaveData["xp"].AsInt == localXp && localXp != 0) {
				// EDGE CASE
				JSONNode serverGameSaveData = JSON.Parse(serverData["gameData"].ToString());
				if(serverGameSaveData != null) {
					JSONNode gameSaveData = JSON.Parse(PlayerPrefs.GetString("gameData", string.Empty));
					if(serverGameSaveData["score"].AsInt > gameSaveData["score"].AsInt) {
						return server;
					} else {
						return local;
					}
				}
				
			}
		}
		return local;
	}
}
