/*
 * Displays a weapon's stats, magic bonus, price and description in a popup that unfolds from the
 * weapon's on-screen position to the camera center. init clones the passed weapon twice, once as
 * the shown image and once as its shadow, parents both to the popup, fills every text and starts
 * the opening tweens. close destroys both clones at once, tells Game the popup closed and tweens
 * the popup back to the stored weapon position. When that scale tween completes, the popup is
 * destroyed. Escape triggers close only when this is Game's current popup.
 */
using UnityEngine;

public class PopupWeapon : MonoBehaviour {

	public Transform weaponPositionTransform;
	public TextMesh qualityValue;
	public TextMesh attackValue;
	public TextMesh speedValue;
	public TextMesh defenceValue;

	public TextMesh attackMagicValue;
	public TextMesh speedMagicValue;
	public TextMesh defenceMagicValue;

	public TextMesh magicValue;
	public TextMesh gemValue;

	public TextMesh weaponName;
	public TextMesh weaponDescription;

	public IncrementalText priceValue;
	

	public Weapon weapon;
	public Weapon weaponShadow;

	public buttonUseWeapon btUse;

	public SpriteRenderer magicSprite;

	private Vector3 weaponPosition;

	public Color[] weaponColorName;

	public Color[] weaponMagicColor;

	public SpriteRenderer weaponTypeIcon;
	public TextMesh weaponTypeName;

	
	public LegendaryRecipe legendaryRecipe;


	public void init(Weapon pWeapon){


		// The clone is given the source's type, legendary id, gem and magic again before
		// displayInPopup renders it in popup form.
		weapon = Instantiate(pWeapon,weaponPositionTransform.position,transform.rotation) as Weapon;
		weapon.setType(pWeapon.getType());
		weapon.setLegendary(pWeapon.getLegendaryId(),false);
		weapon.setGem(pWeapon.getGem());
		weapon.setMagic(pWeapon.getMagic());
		weapon.displayInPopup();
		weapon.transform.parent = transform;
		weapon.transform.localScale = new Vector3(1,1,1);
		weapon.transform.localPosition = weaponPositionTransform.localPosition;

		weaponShadow = Instantiate(pWeapon,weaponPositionTransform.position,transform.rotation) as Weapon;
		weaponShadow.displayInPopupAsShadow();
		weaponShadow.transform.parent = transform;
		weaponShadow.transform.localScale = new Vector3(1,1,1);
		// The shadow sits 0.1 below the image at local z 1, behind it.
		weaponShadow.transform.localPosition = new Vector3(weapon.transform.localPosition.x,weapon.transform.localPosition.y-0.1f,1);

		// The popup starts at zero scale over the source weapon, turned 180 degrees on y and
		// tilted 10 on z. The tweens at the end of init bring it to the camera center, full scale
		// and flat rotation.
		transform.localScale = new Vector3(0,0,1);
		transform.rotation = Quaternion.Euler(new Vector3(0,180,10));
		transform.position = new Vector3(pWeapon.transform.position.x,pWeapon.transform.position.y,transform.position.z);
		weaponPosition = pWeapon.transform.position;


		magicValue.text = pWeapon.getMagic().ToString();
		gemValue.text = pWeapon.getGem().ToString();

		weaponName.text = pWeapon.getName();
		weaponName.color = getNameColor(pWeapon);

		weaponTypeName.text = LanguageManager.Instance.getStringArray("weapon_types[]",pWeapon.getType());
		weaponTypeIcon.sprite =  BubbleWeapon.getWeaponTypeIcon(pWeapon.getType(),pWeapon.getNature()); 
		// Legendary weapons take the legendary description. The recipe panel shows only for a
		// legendary weapon that is not in the inventory and is hidden in every other case.
		if(weapon.isLegendary()){
			weaponDescription.text =TextUtilsTQ.formatString(LanguageManager.Instance.getStringArray("legendary_weapons_desc[]",pWeapon.getLegendaryId()),150,3);

			if(!pWeapon.isInInventory){
				legendaryRecipe.init(weapon.getLegendaryId());
			}else{
				legendaryRecipe.gameObject.SetActive(false);
			}

		}else{
			legendaryRecipe.gameObject.SetActive(false);
			weaponDescription.text =TextUtilsTQ.formatString(LanguageManager.Instance.getStringArray("weapons_description[]",pWeapon.getType()),150,3);
		}

		priceValue.setTextDirect(pWeapon.getPrice());

		// Quality is shown in thirds using integer division, so a quality of 7 shows 2.
		qualityValue.text = (pWeapon.getQuality() / 3).ToString();


		attackValue.text = pWeapon.getDamage().ToString();
		speedValue.text = pWeapon.getSpeed().ToString();
		defenceValue.text = pWeapon.getDefense().ToString();


		attackMagicValue.renderer.enabled = false;
		speedMagicValue.renderer.enabled = false;
		defenceMagicValue.renderer.enabled = false;



		// Magic needs both a positive amount and a type of at least 1. Otherwise the magic sprite
		// is hidden and the three bonus texts stay disabled.
		if(pWeapon.getMagic() > 0 && pWeapon.getMagicType() >= 1){

			// Magic types start at 1, so type 1 takes the first color.
			magicSprite.color = weaponMagicColor[pWeapon.getMagicType() - 1];

			switch(pWeapon.getMagicType()){
				// Type 1 adds the magic amount to all three stats, while types 2, 3 and 4 add
				// triple the amount to attack, speed or defence alone. Magic 2 of type 3 shows
				// "(+6)" next to speed.
				case 1:
					defenceMagicValue.renderer.enabled = true;
					defenceMagicValue.text = "(+"+ (pWeapon.getMagic())+ ")";

					attackMagicValue.renderer.enabled = true;
					attackMagicValue.text = "(+" + (pWeapon.getMagic())+ ")";

					speedMagicValue.renderer.enabled = true;
					speedMagicValue.text = "(+" + pWeapon.getMagic() + ")";
					break;
				case 2:
					attackMagicValue.renderer.enabled = true;
					attackMagicValue.text = "(+" + (pWeapon.getMagic() * 3)+ ")";
					break;
				
				case 3:
					speedMagicValue.renderer.enabled = true;
					speedMagicValue.text = "(+" + (pWeapon.getMagic() * 3)+ ")";
					break;
				
				case 4:
					defenceMagicValue.renderer.enabled = true;
					defenceMagicValue.text = "(+" + (pWeapon.getMagic() * 3)+ ")";
					break;
				default:
					break;
			}





		}else{
			magicSprite.gameObject.SetActive(false);
		}

	

		// The use button appears only for a weapon in the inventory, and it receives the source
		// weapon, not the clone.
		TransformUtils.setDisplay(btUse.transform,pWeapon.isInInventory);
		btUse.setWeapon(pWeapon);


		iTween.MoveTo(gameObject, iTween.Hash(
			"x", Camera.main.transform.position.x,
			"y", Camera.main.transform.position.y,
			"time", 0.5
			));

		iTween.ScaleTo(gameObject, iTween.Hash(
			"x", 1,
			"y", 1,
			"time", 1
			));
		
		iTween.RotateTo(gameObject, iTween.Hash(
			"y", 0,
			"z", 0,
			"time", 0.7f,
			"easeType", "easeOutBack"
			));

	}

	public void close(){

		Destroy(weapon.gameObject);

		Destroy(weaponShadow.gameObject);

		Camera.main.GetComponent<Game>().closePopup();
		iTween.MoveTo(gameObject, iTween.Hash(
			"x", weaponPosition.x,
			"y", weaponPosition.y,
			"time", 0.4
			));
		
		// On completion iTween calls destroy, which removes the popup once it has shrunk over 0.4
		// seconds.
		iTween.ScaleTo(gameObject, iTween.Hash(
			"x", 0,
			"y", 0,
			"time", 0.4,
			"onComplete","destroy"
			));
		
		iTween.RotateTo(gameObject, iTween.Hash(
			"y", 180,
			"z", 10,
			"time", 1
			));
		
	}


	void destroy(){
		Destroy(gameObject);
	}


	/// <summary>
	/// Legendary weapons always take color 6. Others take the color of their quality name index,
	/// capped at 5, so weaponColorName needs at least seven entries.
	/// </summary>
	public Color getNameColor(Weapon pWeapon){
		if(pWeapon.isLegendary())
			return weaponColorName[6];

		int nameIndex = pWeapon.getNameIndex(pWeapon.getQuality());

		if(nameIndex > 5) nameIndex = 5;
		return weaponColorName[nameIndex];
	}
	
	void Update () {
		
		if(Input.GetKeyUp(KeyCode.Escape)){
			Game game = Camera.main.GetComponent<Game>();
			if(game.currentPopup != null && game.currentPopup.GetComponent<PopupWeapon>() == this){
				close();
			}
		}
	}

	void Awake () {

	}

}
