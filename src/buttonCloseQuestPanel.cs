/*
 * Closes the linked quest panel when clicked and plays the button-down sound.
 */
using UnityEngine;

public class buttonCloseQuestPanel : MonoBehaviour{

	public QuestPanel questPanel;
	
	private void OnMouseUpAsButton()
	{
		questPanel.close();
        Camera.main.GetComponent<Game>().playSound(SoundManager.SOUND_ID.BUTTON_DOWN);
    }
}
