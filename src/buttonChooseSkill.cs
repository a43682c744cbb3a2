/*
 * Shows the preset skillLevel in the skill popup and plays the button sound.
 */
using UnityEngine;

public class buttonChooseSkill : MonoBehaviour {

    public PopupSkill mPopup;
    public int skillLevel = 0;

    void OnMouseUpAsButton()
    {
        mPopup.displaySkillLevel((short)skillLevel);
        Camera.main.GetComponent<Game>().playSound(SoundManager.SOUND_ID.BUTTON_DOWN);
    }
}
