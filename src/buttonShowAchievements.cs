using UnityEngine;
using UnityEngine.SocialPlatforms;

public class buttonShowAchievements : MonoBehaviour {

	private void OnMouseUpAsButton()
	{
		// Shows the achievements UI straight away, without waiting for authentication to finish.
		if(!Social.localUser.authenticated){
			Social.localUser.Authenticate(success => {
			});
		}
		
		Social.ShowAchievementsUI();
	}

}
