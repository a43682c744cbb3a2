/*
 * Hides the inventory view when clicked, unless a popup is open.
 */
using UnityEngine;

public class buttonInventoryBack : MonoBehaviour {
	
	private void OnMouseUpAsButton()
	{
		Game game = Camera.main.GetComponent<Game>();
		if(game.currentPopup == null){
			game.hideInventory();
		}
	}
}
