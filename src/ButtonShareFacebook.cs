/*
 * Button that starts the game's Facebook share when PlayerInfo allows it, logging in first if
 * needed; it is grayed out and unclickable at start when sharing isn't allowed, and shareIsdone
 * gives it the same look after a share.
 */
using UnityEngine;

public class ButtonShareFacebook : MonoBehaviour {
	public TextMesh text;
	public TextMesh gold;
	void Start () {
		if(!PlayerInfo.Instance.canShareOnFacebook()) {
			GetComponent<BoxCollider2D>().enabled = false;
			text.color = Color.gray;
			gold.gameObject.SetActive(false);
			GetComponent<SpriteRenderer>().color = Color.gray;
		}
	}
	
	void OnMouseUpAsButton() {
		if(PlayerInfo.Instance.canShareOnFacebook()) {
			if(!FB.IsLoggedIn) {
				// Login asks for email and publish permissions, and sharing continues in
				// loginCallBack.
				FB.Login("email, publish_actions", this.loginCallBack);
			} else {
				onButtonClicked();
			}
		}
	}
	
	void onButtonClicked() {
		Camera.main.GetComponent<Game>().shareToFacebook();
	}
	
	void loginCallBack(FBResult result){
		if(result!=null) 
		{
			onButtonClicked();
		}
	}
	
	public void shareIsdone() {
		GetComponent<BoxCollider2D>().enabled = false;
		text.color = Color.gray;
		text.text = LanguageManager.Instance.getString("already_done_today");
		gold.gameObject.SetActive(false);
		GetComponent<SpriteRenderer>().color = Color.gray;
	}
}
