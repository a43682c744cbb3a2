/*
 * Does nothing while a popup is displayed. If an Options page exists in the scene, it passes this
 * button's action string to it; otherwise it opens the options screen. The button sound plays
 * either way.
 */
using UnityEngine;

public class buttonOptions : MonoBehaviour {

	public TextMesh title;
	public string action;
	
	//only if page option
	private Options parentOptions;
	
	void Start(){
		// Takes the first Options object found; null when none exists.
		parentOptions = FindObjectOfType(typeof(Options)) as Options;
	}
	
	private void OnMouseUpAsButton()
	{
		Game game = Camera.main.GetComponent<Game>();
		
		if(!game.isDiplayingPopup()){
			if(parentOptions != null){
				parentOptions.handleButton(action);
			}else{
				game.displayOptions();
			}
			game.playSound(SoundManager.SOUND_ID.BUTTON_DOWN);
		}
	}
}
