/*
 * Switches the stats display to this tab's menu type, unless a popup is open.
 */
using UnityEngine;

public class buttonStatTabs : MonoBehaviour {

	public Stats stats;
	public int menuType;
	public Sprite activeSprite;
	public Sprite passiveSprite;

	private void OnMouseUpAsButton()
	{
		if(Camera.main.GetComponent<Game>().currentPopup == null){
			stats.display(menuType);
		}
	}
}
