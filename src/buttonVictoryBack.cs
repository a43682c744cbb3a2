/*
 * Restarts the game once it is over, otherwise closes the recap.
 */
using UnityEngine;

public class buttonVictoryBack : MonoBehaviour {

    void OnMouseUpAsButton()
    {
        Game game = Camera.main.GetComponent<Game>();

        if (game.gameIsOver())
        {
            game.restartGame();
        }
        else
		{
		    game.hideRecap();
		 }
    }
}
