/*
 * Shows or hides the non-null buttons. Showing them also resumes the Game.
 */
using UnityEngine;

public class Bank : MonoBehaviour {
	public Button[] buttons;
	
	public void setActiveButtons(bool pValue){
		for(int length = buttons.Length, i = 0; i < length; ++i){
			if(buttons[i] != null){
				buttons[i].gameObject.SetActive(pValue);
			}
		}
		if(pValue){
			Camera.main.GetComponent<Game>().resumeGame();
		}
	}
}
