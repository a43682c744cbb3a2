/*
 * Closes a weapon popup and the game's current popup, and plays the button sound.
 */
using UnityEngine;

public class buttonClosePopupWeapon : MonoBehaviour
{
    public PopupWeapon popup;
    Game game;
    // Use this for initialization
    void Start()
    {
        game = Camera.main.GetComponent<Game>();
    }

    void OnMouseUpAsButton()
    {
        
        // Closing here advances the tutorial when it is at step 8.
        if (game.session.getCurrentTutoState() == 8)
        {
            game.session.updateAndCheckTuto();
        }

        popup.close();

        game.closePopup();
        game.playSound(SoundManager.SOUND_ID.BUTTON_DOWN);
    }
}
