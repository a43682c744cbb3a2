/*
 * A sign-in button that destroys itself once social features are usable, checking every ten
 * seconds. A click opens the Google Play popup if no popup is showing.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class buttonGooglePlay : MonoBehaviour {

	void Start () {
	
		checkAuthenticated();
	
	}
	
	private void checkAuthenticated(){
		if(PlayerInfo.Instance.canUseSocial() || Social.Active.localUser.authenticated){
			Destroy(gameObject);
		}else{
			Invoke("checkAuthenticated", 10);
		}
	}
	
	private void OnMouseUpAsButton()
	{
		Game game = Camera.main.GetComponent<Game>();
		
		if(!game.isDiplayingPopup()){
			game.displayPopupGooglePlay();
		}
	}
}
