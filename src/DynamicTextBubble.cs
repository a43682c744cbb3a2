/*
 * Shows a text message in a bubble and activates only the arrow sprite whose index matches the
 * requested position.
 */
using UnityEngine;

public class DynamicTextBubble : MonoBehaviour {
	
	public SpriteRenderer[] arrows;
	
	public TextMesh message;
	
	/// <summary>
	/// A position outside the array, such as -1, hides every arrow.
	/// </summary>
	public void displayArrow(int pPosition) {
		int arrowLength = arrows.Length;
		for(int i=0;i < arrowLength; i++) {
			
			arrows[i].gameObject.SetActive((pPosition == i));
			
		}
		
		
	}
	
	public void init(string pMessage) {
		message.text = pMessage;
	}
	
}
