/*
 * Places the best weapon Blacksmith holds for each of ten slots at the position for its type,
 * parents it to this view, and puts the crown beside the highest-priced one.
 */
using UnityEngine;


public class BestWeapons : StatView {

	public Transform[] weaponPositions;
	public SpriteRenderer spriteCrown;
	public TextMesh title;


	// Use this for initialization
	void Start () {

		Weapon weapon ; 
		int currentPrice = 0;
		title.text = TextUtilsTQ.formatString(LanguageManager.Instance.getString("bestWeapons"), 100,3);
		for(int i=0;i < 10;i++)
		{
			weapon = Blacksmith.Instance.getBestWeapon(i);
			if(weapon != null)
			{
				weapon.transform.parent = transform;
				weapon.transform.position = weaponPositions[weapon.getType()].position;
				// Strictly greater, so on a tie the earlier slot keeps the crown.
				if(weapon.getPrice() > currentPrice)
				{
					currentPrice = weapon.getPrice();
					spriteCrown.transform.setXPosition(weapon.transform.position.x + 0.4f);
					spriteCrown.transform.setYPosition(weapon.transform.position.y - 0.4f);
				}
			}
			
		}

	}
	
 
}
