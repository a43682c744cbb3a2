using UnityEngine;
using UnityEngine.SocialPlatforms;

public class buttonShowAchievements : MonoBehaviour {

	private void OnMouseUpAsButton()
	{
		// Shows the achievements UI once authentication has answered.
		if(!Social.localUser.authenticated){
			Social.localUser.Authenticate(success => {
				Social.ShowAchievementsUI();
			});
		}else{
			Social.ShowAchievementsUI();
		}
	}

}
