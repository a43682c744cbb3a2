/*
 * Punches the object's scale, shows the spell sprite and destroys the object one second later.
 */
using UnityEngine;

public class PotionDrunk : MonoBehaviour {
	
	public SpriteRenderer spriteSpell;
	
	public void displaySpell(Sprite pSprite) {
		iTween.PunchScale(gameObject, iTween.Hash("x", 2f, "y", 2f, "time", 0.5f));
		spriteSpell.sprite = pSprite;
		
		Destroy(gameObject, 1);
	}
}
