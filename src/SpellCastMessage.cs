/*
 * Punch-scales the message and swaps in the given spell's sprite.
 */
using UnityEngine;

public class SpellCastMessage : MonoBehaviour {
	public SpriteRenderer spriteSpell;
	
	public void displaySpell(Sprite pSprite) {
		iTween.PunchScale(gameObject,iTween.Hash("x",2f,"y",2f,"time",0.5f));
		spriteSpell.sprite = pSprite;
	}
}
