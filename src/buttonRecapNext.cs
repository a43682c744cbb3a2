/*
 * Ends whichever recap is attached, with Recap taking priority over RecapAdventurer. A Recap uses
 * setIsOver once isOver() is true and setIsOverDirect before that. Nothing happens while a popup
 * is displayed.
 */
using UnityEngine;

public class buttonRecapNext : MonoBehaviour {

	public Recap recap;
	public RecapAdventurer recapAdventurer;
	
	private void OnMouseUpAsButton()
	{
				
		if(!Camera.main.GetComponent<Game>().isDiplayingPopup()){
			if(recap != null){
				if(recap.isOver()){
					recap.setIsOver();
				}else{
					recap.setIsOverDirect();
				}
			}else if(recapAdventurer != null){
				recapAdventurer.setIsOver();
			}
			
			
			Camera.main.GetComponent<Game>().playSound(SoundManager.SOUND_ID.BUTTON_DOWN);
		}
	}
}
