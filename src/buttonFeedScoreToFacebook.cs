/*
 * When clicked, posts the current score and village id to Facebook. If no session exists, it first
 * logs in with email and publish permissions.
 */
using UnityEngine;


public class buttonFeedScoreToFacebook : MonoBehaviour{

	private void OnMouseUpAsButton()
	{
		if(!FB.IsLoggedIn){
			FB.Login ("email, publish_actions", loginCallBack);
		}else{
			feedToFacebook();
		}
	}

	private void feedToFacebook(){
		Game game = Camera.main.GetComponent<Game>();
		
		int score = game.getScore();
		
		int villageId = game.session.getId();
		string message = LanguageManager.Instance.getString("feed_score");
		
		// In the localized template, "@" marks the village id and "£" marks the score; every
		// occurrence of each is replaced.
		message = message.Replace ("@", villageId.ToString());
		message = message.Replace ("£", score.ToString()) ;
		
		game.feedToFacebook(message);
	}
	
	/// <summary>
	/// The post goes out whenever a result object arrives; its contents are not inspected.
	/// </summary>
	private void loginCallBack(FBResult result) {
		if(result != null){
			feedToFacebook();
		}
	}

}
