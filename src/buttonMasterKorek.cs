/*
 * Opens the academy's Korek popup when clicked, unless a popup is already showing.
 */
using UnityEngine;

public class buttonMasterKorek : MonoBehaviour {

	public Academy myAcademy;
	
	private void OnMouseUpAsButton(){
		if(Game.Instance.currentPopup == null){
			myAcademy.displayPopupKorek(true);
		}
	}
}
