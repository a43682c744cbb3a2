/*
 * Closes the linked popup and plays the button sound on click.
 */
using UnityEngine;

public class buttonClosePopup : MonoBehaviour {

    public Popup popup;

    void OnMouseUpAsButton()
    {
        popup.close();
        Camera.main.GetComponent<Game>().playSound(SoundManager.SOUND_ID.BUTTON_DOWN);
    }
}
