/*
 * Confirms the chosen thief through the chooser when clicked.
 */
using UnityEngine;

public class buttonThiefValide : MonoBehaviour {

	public ThiefChoose thiefChooseTransform;
	
	private void OnMouseUpAsButton()
	{
		thiefChooseTransform.validateThief();
	}
}
