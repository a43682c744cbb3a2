/*
 * Shows the weapon that a wanted-weapon request asks for. It displays the localized type name, the
 * gem and magic values, three mold-part sprites that match the weapon kind, and a weapon image
 * with a shadow. init does all of this, and its helper displayPatternForWeapon creates the two
 * weapon images as children of this object. removeWeapon destroys them; init does not, so calling
 * init again without it leaves the older images in place.
 */
using UnityEngine;

public class WantedWeaponDescription : MonoBehaviour {

	public SpriteRenderer part1;
	public SpriteRenderer part2;
	public SpriteRenderer part3;


	public TextMesh weaponName;
	public TextMesh magicValue;
	public TextMesh gemValue;

	/// <summary>
	/// Both images are created in the same pass of displayPatternForWeapon, so a set weapon implies
	/// a set weaponShadow.
	/// </summary>
	private Weapon weapon;
	private Weapon weaponShadow;


	public Transform weaponPosition;

	public void init(NpcWantedWeapon pNpcWantedWeapon){
		weaponName.text = LanguageManager.Instance.getStringArray("weapons_type_names[]",pNpcWantedWeapon.id);
		displayPatternForWeapon(pNpcWantedWeapon);

		gemValue.text = pNpcWantedWeapon.gem.ToString();

		magicValue.text = pNpcWantedWeapon.magic.ToString();

	}

	public void removeWeapon(){
		// Only weapon is checked, because the shadow is always created alongside it.
		if(weapon != null){
			Destroy(weapon.gameObject);
			Destroy(weaponShadow.gameObject);
		}
	}


	private void displayPatternForWeapon(NpcWantedWeapon pNpcWantedWeapon){

		weapon = Weapon.createWeaponImage(pNpcWantedWeapon.id,pNpcWantedWeapon.nature);

		// nature is 1-based: every mold lookup uses nature - 1, so nature 1 reads the first mold
		// of each array.
		int nature =pNpcWantedWeapon.nature;

		TileSpriteManager tileSpriteManager = Camera.main.GetComponent<TileSpriteManager>();
		// Each weapon id maps to three parts drawn from the plate, blade and handle molds. A
		// sword, for instance, shows two blades and a handle, and any id not listed shows three
		// handles.
		switch(pNpcWantedWeapon.id){		
			case (short)Constants.WEAPON_ID.ARMOR:
				part1.sprite =  tileSpriteManager.molds_plate[nature-1];
				part2.sprite = tileSpriteManager.molds_plate[nature-1];
				part3.sprite = tileSpriteManager.molds_blade[nature-1];
				break;
			case (short)Constants.WEAPON_ID.SHIELD:
				part1.sprite =  tileSpriteManager.molds_plate[nature-1];
				part2.sprite = tileSpriteManager.molds_plate[nature-1];
				part3.sprite = tileSpriteManager.molds_plate[nature-1];
				break;
			case (short)Constants.WEAPON_ID.MACE:
				part1.sprite =  tileSpriteManager.molds_plate[nature-1];
				part2.sprite =  tileSpriteManager.molds_plate[nature-1];
				part3.sprite = tileSpriteManager.molds_handle[nature-1];
				break;
			case (short)Constants.WEAPON_ID.AXE:
				part1.sprite = tileSpriteManager.molds_blade[nature-1];
				part2.sprite =  tileSpriteManager.molds_plate[nature-1];
				part3.sprite = tileSpriteManager.molds_handle[nature-1];
				break;
			case (short)Constants.WEAPON_ID.CLAW:
				part1.sprite = tileSpriteManager.molds_blade[nature-1];
				part2.sprite = tileSpriteManager.molds_blade[nature-1];
				part3.sprite = tileSpriteManager.molds_blade[nature-1];
				break;
			case (short)Constants.WEAPON_ID.SHIELDBLADE:
				part1.sprite = tileSpriteManager.molds_blade[nature-1];
				part2.sprite = tileSpriteManager.molds_blade[nature-1];
				part3.sprite =  tileSpriteManager.molds_plate[nature-1];
				break;
			case (short)Constants.WEAPON_ID.SHOVEL:
				part1.sprite =  tileSpriteManager.molds_plate[nature-1];
				part2.sprite = tileSpriteManager.molds_handle[nature-1];
				part3.sprite = tileSpriteManager.molds_handle[nature-1];
				break;	
			case (short)Constants.WEAPON_ID.SPEAR:
				part1.sprite = tileSpriteManager.molds_blade[nature-1];
				part2.sprite = tileSpriteManager.molds_handle[nature-1];
				part3.sprite =  tileSpriteManager.molds_handle[nature-1];
				break;
			case (short)Constants.WEAPON_ID.SWORD:
				part1.sprite = tileSpriteManager.molds_blade[nature-1];
				part2.sprite =  tileSpriteManager.molds_blade[nature-1];
				part3.sprite = tileSpriteManager.molds_handle[nature-1];
				break;
			default:
				part1.sprite = tileSpriteManager.molds_handle[nature-1];
				part2.sprite = tileSpriteManager.molds_handle[nature-1];
				part3.sprite =  tileSpriteManager.molds_handle[nature-1];
				break;
		}

		// The image is laid out the same way as in PopupWeapon: under this transform, at unit
		// scale and at weaponPosition's local position.
		weapon.displayInPopup();
		weapon.transform.parent = transform;
		weapon.transform.localScale = new Vector3(1,1,1);
		weapon.transform.localPosition =weaponPosition.localPosition;

		// The shadow is a second image of the same id and nature, drawn in shadow form.
		weaponShadow = Weapon.createWeaponImage(pNpcWantedWeapon.id,pNpcWantedWeapon.nature);
		weaponShadow.displayInPopupAsShadow();
		weaponShadow.transform.parent = transform;
		weaponShadow.transform.localScale = new Vector3(1,1,1);
		// The shadow is placed 0.1 below the image at local z 1.
		weaponShadow.transform.localPosition = new Vector3(weapon.transform.localPosition.x,weapon.transform.localPosition.y-0.1f,1);
			
	}

}
