/*
 * Shows the weapon an NPC wants: its type icon, magic and gem amounts, turns left and a quantity
 * badge. init fills the bubble from an NpcWantedWeapon or from a bare sprite. setQte and
 * updateTurn change the counters. setDisplay shows or hides each part according to the stored
 * values, and the background turns red while the turn count is between 1 and 20.
 */
using UnityEngine;

public class BubbleWeapon : MonoBehaviour {


	public Sprite		spriteRed;
	public Sprite		spriteDefault;
	public SpriteRenderer		spriteWeapon;
	public SpriteRenderer		spriteMagic;
	public SpriteRenderer		spriteGem;
	public TextMesh 			turnValue;
	public IncrementalText 		magicValue;
	public IncrementalText 		gemValue;
	public TextMesh				qteValue;
	private int					qte;
	
	void Awake () {
	
		// Keeps the prefab's own sprite so that updateTurn can switch back from spriteRed.
		spriteDefault		=	GetComponent<SpriteRenderer>().sprite;
	
	}

	public void init(NpcWantedWeapon pWantedWeapon){

		spriteWeapon.sprite	= getWeaponTypeIcon(pWantedWeapon.id,pWantedWeapon.nature);
		

		magicValue.setTextDirect(pWantedWeapon.magic);
		TransformUtils.setDisplay(spriteMagic.transform,pWantedWeapon.magic > 0);

		gemValue.setTextDirect(pWantedWeapon.gem);
		TransformUtils.setDisplay(spriteGem.transform,pWantedWeapon.gem > 0);

		qteValue.text									=	"1";
		qte												=	1;
		// The quantity resets to 1 and its text stays hidden, because setDisplay shows it only
		// when qte is above 1.
		TransformUtils.setDisplay(qteValue.transform,false);

	}

	/// <summary>
	/// Maps a weapon id to the icon getter for that type, passing the nature through; any id not
	/// listed falls back to the stick icon.
	/// </summary>
	public static Sprite getWeaponTypeIcon(short pWeaponId,short pNature){

		Sprite lSprite;
		
		switch(pWeaponId){
		case (short)Constants.WEAPON_ID.AXE:
			lSprite						=	SpriteInResourcesManager.Instance.getAxeIcon(pNature);
			break;
			
		case (short)Constants.WEAPON_ID.ARMOR:
			lSprite						=	SpriteInResourcesManager.Instance.getArmorIcon(pNature);
			break;
			
		case (short)Constants.WEAPON_ID.SHIELD:
			lSprite						=	SpriteInResourcesManager.Instance.getShieldIcon(pNature);
			break;
			
		case (short)Constants.WEAPON_ID.MACE:
			lSprite						=	SpriteInResourcesManager.Instance.getMaceIcon(pNature);
			break;
		case (short)Constants.WEAPON_ID.CLAW:
			lSprite						=	SpriteInResourcesManager.Instance.getClawIcon(pNature);
			break;
		case (short)Constants.WEAPON_ID.SHIELDBLADE:
			lSprite						=	SpriteInResourcesManager.Instance.getShieldBladeIcon(pNature);
			break;
		case (short)Constants.WEAPON_ID.SHOVEL:
			lSprite						=	SpriteInResourcesManager.Instance.getShovelIcon(pNature);
			break;
		case (short)Constants.WEAPON_ID.SPEAR:
			lSprite						=	SpriteInResourcesManager.Instance.getSpearIcon(pNature);
			break;
		case (short)Constants.WEAPON_ID.SWORD:
			lSprite						=	SpriteInResourcesManager.Instance.getSwordIcon(pNature);
			break;
		default:
			lSprite						=	SpriteInResourcesManager.Instance.getStickIcon(pNature);
			break;
		}
		return lSprite;
	}

	public void setDisplay(bool pDisplay){

		TransformUtils.setDisplay(transform,pDisplay);
		TransformUtils.setDisplay(spriteMagic.transform,pDisplay && magicValue.getValue()>0);
		TransformUtils.setDisplay(spriteGem.transform,pDisplay && gemValue.getValue()>0);
		// turnValue.text goes through int.Parse, so it must already hold a number, as written by
		// updateTurn, before setDisplay(true) runs, or the parse throws.
		TransformUtils.setDisplay(turnValue.transform,pDisplay && int.Parse(turnValue.text)>0);
		TransformUtils.setDisplay(qteValue.transform,pDisplay && qte>1);

		if(pDisplay){

			// The parent Npc's board scale is inverted to cancel it; for example 0.5 gives the
			// bubble a scale of 2. Scales of 0.1 or less are skipped, which also avoids dividing
			// by zero. The bubble then grows from zero with easeOutBack.
			float lXscale				=	transform.parent.GetComponent<Npc>().ScaleInBoard.x;

			if(lXscale>0.1f){
				iTween.Stop (this.gameObject);
				float lReverseXScale			=	(1/lXscale);
				transform.setXYScale(lReverseXScale,lReverseXScale);
				iTween.ScaleFrom(this.gameObject,iTween.Hash ("x", 0f,"y", 0f,"time", 0.5f,"easeType","easeOutBack"));
			}
		}
	}

	public void init(Sprite pSprite){

		spriteWeapon.sprite			=	pSprite;

		TransformUtils.setDisplay(spriteMagic.transform,false);
		TransformUtils.setDisplay(spriteGem.transform,false);
		magicValue.setTextDirect(0);
		gemValue.setTextDirect(0);

	}
	/// <summary>
	/// qte is always stored, but the text changes only for positive amounts, so 0 keeps the
	/// previous text.
	/// </summary>
	public void setQte(int pQte){
		qte						=	pQte;
		if(qte > 0){
			qteValue.text			=	"x"+pQte.ToString();
		}
	}
	public int getQte(){
		return qte;
	}
	public void updateTurn(int pTurn){

		turnValue.text = pTurn.ToString();

		// A value of 20 shows the red sprite; 21 or 0 shows the default one.
		if(pTurn <= 20 && pTurn > 0){
			GetComponent<SpriteRenderer>().sprite		=	spriteRed;
		}else{
			GetComponent<SpriteRenderer>().sprite		=	spriteDefault;
		}
	}
}
