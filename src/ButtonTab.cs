/*
 * Switches the parent's Inventory to tab index and plays the tab sound; the parent must carry an
 * Inventory.
 */
using UnityEngine;

public class ButtonTab : MonoBehaviour
{
    public int index;

    void OnMouseUpAsButton()
    {
        transform.parent.GetComponent<Inventory>().displayTab(index);
        Camera.main.GetComponent<Game>().playSound(SoundManager.SOUND_ID.BUTTON_STAT_TAB);
    }
}
