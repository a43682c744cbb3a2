/*
 * Shows one catalog page per weapon nature: ten newly created weapons, one per slot, painted black
 * where the player's best nature for that slot is below the page and punched otherwise. The
 * gotoPrev and gotoNext overrides step the page within 1 to maxWeaponNature, and each rebuild
 * first destroys the weapons of the previous page.
 */
using UnityEngine;
using System.Collections.Generic;


public class CatalogWeapons : StatView {
	
	public Transform[] weaponPositions;
	public SpriteRenderer IconSprite;
	public Sprite[] IconSprites;

	public TextMesh title;
	public buttonStatPagination buttonNavPrec;
	public buttonStatPagination buttonNavNext;
	List<GameObject> listOfWeaponDisplayed;
	short currentWeaponNature = 1;
	/// <summary>
	/// Only grows, and only while a page is built, so whether Next is enabled depends on what the
	/// last rebuild found.
	/// </summary>
	short maxWeaponNature = 1;

	// Use this for initialization
	void Start () {

		listOfWeaponDisplayed = new List<GameObject>();
		displayWeaponForNature(1);

	}

	public void displayWeaponForNature(short pNature)
	{
		// Natures are 1-based, so page 1 uses IconSprites[0].
		IconSprite.sprite = IconSprites[pNature-1];
		Weapon weapon ; 
		foreach(GameObject goTodestroy in listOfWeaponDisplayed)
		{
			Destroy(goTodestroy);
		}
		listOfWeaponDisplayed.Clear();
		title.text = LanguageManager.Instance.getStringArray("catalogTitle[]",pNature-1);
		short maxNatureInList = 0;
		for(short i=0; i< 10; i++)
		{ 
			weapon =  Weapon.createWeapon(i, pNature , pNature , pNature );
			weapon.transform.parent = transform;
			weapon.transform.position = weaponPositions[i].position;
			maxNatureInList = Blacksmith.Instance.getMaxWeaponNature(i);
			if(maxWeaponNature < maxNatureInList)
				maxWeaponNature = maxNatureInList;
			// Example: a slot whose best nature is 2, viewed on page 3, gives 2 < 3 and is drawn
			// in black.
			if(maxNatureInList < pNature  )
			{
				weapon.paintInBlack();
			}
			else
			{
				iTween.PunchScale(weapon.gameObject, iTween.Hash("amount",new Vector3(0.2f, 0.2f, 0),"time" ,0.5f));
			}
			listOfWeaponDisplayed.Add(weapon.gameObject);
			Destroy(weapon.transform.collider2D);
		}
		buttonNavNext.gameObject.SetActive(currentWeaponNature < maxWeaponNature);
		buttonNavPrec.gameObject.SetActive(currentWeaponNature > 1);
	}

	public override void gotoPrev()
	{
		if(currentWeaponNature > 1)
		{
			currentWeaponNature -- ;
			displayWeaponForNature(currentWeaponNature);
		}
	}

	public override void gotoNext()
	{
		if(currentWeaponNature < maxWeaponNature)
		{
			currentWeaponNature++;
			displayWeaponForNature(currentWeaponNature);
		}
	}
	
	
}
