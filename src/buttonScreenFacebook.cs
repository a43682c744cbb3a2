/*
 * Shares a screenshot to Facebook with a localized caption, logging in first if needed. With a
 * weapon popup, the caption names the weapon and the capture is a centred rectangle sized from the
 * popup. Otherwise, a default caption and the full screen are used.
 */
using UnityEngine;

public class buttonScreenFacebook : MonoBehaviour{

	public SpriteRenderer check;
	public PopupWeapon popupWeapon;
	
	// Use this for initialization
	void Start () {
		check.gameObject.SetActive(false);
	}
	
	private void OnMouseUpAsButton()
	{
		if(!FB.IsLoggedIn){
			FB.Login ("email, publish_actions", loginCallBack);
		}else{
			takeScreen();
		}
	}
	
	private void loginCallBack(FBResult result) {
		if(result != null){
			takeScreen();
		}
	}
	
	private void takeScreen(){
		//textMessage
		string message = string.Empty;
		if(popupWeapon != null){
			message = LanguageManager.Instance.getString("facebook_weapon_message");
			message = message.Replace("@", popupWeapon.weaponName.text);
		}else{
			//On prend un texte par defaut
			message = LanguageManager.Instance.getString("facebook_best_weapons_message");
		}
		
		//Position
		int x;
		int y;
		int w;
		int h;
		if(popupWeapon != null){
			// Popup size is scaled at 200 pixels per unit. For example, a 4×3 popup on a 1280×720
			// screen gives an 800×600 rectangle at x 240, y 60.
			w = (int) (popupWeapon.GetComponent<Popup>().width * 200);
			h = (int) (popupWeapon.GetComponent<Popup>().height * 200);
			x = (Screen.width - w)/2;
			y = (Screen.height - h)/2;
		}else{
			//screenshot rectangle
			w = Screen.width;
			h = Screen.height;
			x = 0;
			y = 0;
		}
		
		
		StartCoroutine(Camera.main.GetComponent<Game>().takeScreenshotToFacebook(this, message, x, y, w, h));
	}
	
}
