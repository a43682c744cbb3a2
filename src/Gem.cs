/*
 * A gem whose nature, starting at 1, sets its id to nature + 17 (nature 1 gives id 18), its texts
 * and sprite, and a gem value equal to the nature. displayFx loops a move-and-scale animation on a
 * child sprite.
 */
using UnityEngine;

public class Gem : Element {

	public SpriteRenderer	fx;

	public Gem (){

	}


	public void setNature (short pNature){

		// The effect sprite is hidden on each new nature until displayFx turns it on again.
		fx.gameObject.SetActive (false);
		
		setId((short)(pNature-1+18));
		
		mName				=	LanguageManager.Instance.getStringArray ("gem_name[]",pNature-1);
		mDescription		=	LanguageManager.Instance.getStringArray ("gem_description[]",pNature-1);
		
		
		this.GetComponent<SpriteRenderer>().sprite		=	Camera.main.GetComponent<TileSpriteManager>().gems[pNature-1];
	
		nature				=	pNature;
		mGem						=	pNature;
	}


	public void displayFx (short pDirection)
	{
		fx.gameObject.SetActive (true);

		iTween.MoveAdd(fx.gameObject,iTween.Hash("x",1f,"time",2f,"loopType","loop"));
		
		iTween.ScaleTo(fx.gameObject,iTween.Hash ("x", 1f,"y", 1f,"time",2f,"loopType","loop"));
	}
}
