/*
 * Hides the weapon bubble for the popup's NPC and makes that NPC leave.
 */
using UnityEngine;

public class buttonNoThanks : MonoBehaviour {

	public PopupBubble popup;
	
	private void OnMouseUpAsButton()
	{
		Camera.main.GetComponent<Game>().hideBubbleWeaponPopup(popup.getNpc());
		popup.leaveNpc();
	}
}
