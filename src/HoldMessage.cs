/*
 * Pops up a hint with a mineral's sprite half a unit above a point, then drifts it upward and
 * fades it out.
 */
using UnityEngine;

public class HoldMessage : MonoBehaviour {
	
	public SpriteRenderer mineralSprite;
	
	public void displayMessage(Vector3 pPosition, Mineral pMineral) {
		gameObject.SetActive(true);
		mineralSprite.sprite = pMineral.GetComponent<SpriteRenderer>().sprite;
		transform.setXYPositions( pPosition.x, pPosition.y + 0.5f);
		// Stopping earlier tweens first lets a repeated call restart the fade and drift from the
		// new position instead of stacking them.
		iTween.Stop(transform.gameObject);
		iTween.FadeTo(transform.gameObject, iTween.Hash("amount", 1f, "time", 0.1f));
		iTween.MoveBy(transform.gameObject, iTween.Hash("y" , 1f, "time", 2f, "delay", 0.05f));
		iTween.FadeTo(transform.gameObject, iTween.Hash("amount", 0f, "time", 2f, "delay", 0.3f));
	}
}
