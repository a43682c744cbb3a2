/*
 * Opens the leaderboard, authenticating first if needed; the board is requested whether or not
 * sign-in succeeds.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class buttonShowHighscore : MonoBehaviour {
	
	private void OnMouseUpAsButton()
	{
		if(!Social.localUser.authenticated){
			Social.localUser.Authenticate(success => {
				Social.ShowLeaderboardUI();
			});
		}else{
			Social.ShowLeaderboardUI();
		}
		
	}
}
