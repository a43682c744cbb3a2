/*
 * A mold item. setType fixes its kind, with id 6 + type, loads its texts and empty sprite, and
 * turns off its collider. setNature fills it, choosing the blade, handle or plate sprite by type
 * and turning the collider back on for natures above 0. Quality packs nature and mineral count
 * into a single number. brock shows a broken sprite and lowers the nature by one.
 */
using UnityEngine;

public class Molt : Element {
	
	private short type;
	
	public Molt () {
	}
	
	
	public void setType (short pType)
	{	
		setId ((short)(6 + pType));
		
	   	mName				=	LanguageManager.Instance.getStringArray ("molt_name[]",pType);
		mDescription		=	LanguageManager.Instance.getStringArray ("molt_description[]",pType);
		
		GetComponent < BoxCollider2D > ().enabled = false;
		
		type = pType;
		this.GetComponent<SpriteRenderer>().sprite		=	Camera.main.GetComponent<TileSpriteManager>().empty_molds[pType];
	}
	
	
	public void setNature (short pNature)
	{
		
		// Texts are reloaded from the stored type, so setType has to run before this.
		mName				=	LanguageManager.Instance.getStringArray ("molt_name[]",type);
		mDescription		=	LanguageManager.Instance.getStringArray ("molt_description[]",type);
		
		
		nature = pNature;
		
		if (pNature > 0) {
			GetComponent < BoxCollider2D > ().enabled = true;
			
			Sprite pSprite;
			switch (type) {
			case Constants.MOLT_BLADE_ID:
			{
				pSprite						=	Camera.main.GetComponent<TileSpriteManager>().molds_blade[pNature - 1];
				break;
			}
			case Constants.MOLT_HANDLE_ID:
			{
				pSprite						=	Camera.main.GetComponent<TileSpriteManager>().molds_handle[pNature - 1];
				break;
			}
			default:
			{
				pSprite						=	Camera.main.GetComponent<TileSpriteManager>().molds_plate[pNature - 1];
				break;
			}
			
			}
			
			this.GetComponent<SpriteRenderer>().sprite		=	pSprite;
		}

		// The pop animation plays for every nature, including 0.
		iTween.ScaleFrom(gameObject, iTween.Hash ("x", 0.8f, "y", 0.8f, "time", 0.5f,"easeType","easeOutElastic"));
	}
	
	public	void	brock()
	{
		
		this.GetComponent<SpriteRenderer>().sprite		=	Camera.main.GetComponent<TileSpriteManager>().broken_molds[0];
		// Called through an Element reference, this runs the base setNature, which only lowers the
		// field and leaves the sprite and collider as they are.
		this.GetComponent<Element>().setNature((short)(this.GetComponent<Element>().getNature() - 1));
	}
	
	public void	setQuality(short pNature,short pNumerOfMinerals){
		
		// Quality = (nature − 1) × QUALITY_PER_NATURE + (minerals − 1); for example, nature 2 with
		// 3 minerals gives QUALITY_PER_NATURE + 2.
		mQuality					=	(short)((pNature - 1)*Constants.QUALITY_PER_NATURE + (pNumerOfMinerals-1));
	}
	
	public static short	getQualityMaxByNature(short pNature){
		// Returns nature × QUALITY_PER_NATURE; a mold holding QUALITY_PER_NATURE minerals gets a
		// quality one below this.
		return (short)((pNature - 1)*Constants.QUALITY_PER_NATURE + Constants.QUALITY_PER_NATURE);
		
	}
	public short getType(){
		return type;
	}

	public void playBadPlacementAnim(){

		iTween.ShakePosition(gameObject,iTween.Hash("x", 0.2f,"time", 0.3f));
	}
}
