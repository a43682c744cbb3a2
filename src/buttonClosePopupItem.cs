/*
 * Closes the linked item popup and plays the button sound when clicked.
 */
using UnityEngine;

public class buttonClosePopupItem : MonoBehaviour
{
    public PopupItem popup;

    void OnMouseUpAsButton()
    {
        popup.close();
        Camera.main.GetComponent<Game>().playSound(SoundManager.SOUND_ID.BUTTON_DOWN);
    }

}
