/*
 * Closing restarts a finished game; otherwise it hides the recap.
 */
using UnityEngine;

public class FullAdView : MonoBehaviour {
	public void hide(){
		Game game = Camera.main.GetComponent<Game>();
		if(game.gameIsOver()){
        	game.restartGame();
        }else{
        	game.hideRecap();
        }
	}
}
