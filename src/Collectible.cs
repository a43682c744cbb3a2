/*
 * A collectible whose id less 42 indexes its localized texts and its icon. Its description gains a
 * quantity line, with "@" replaced by the minimum quantity for sale, which is 5.
 */
using UnityEngine;

public class Collectible : Element {

	private const short mQteMinForSell			=	5;
	
	public Collectible () {

	}

	public void setId(short pItemId){

		mItemId			=	pItemId;
		
		mName				=	LanguageManager.Instance.getStringArray ("collectible_name[]",pItemId - 42);
		mDescription		=	LanguageManager.Instance.getStringArray ("collectible_description[]",pItemId - 42);

		mDescription		=	mDescription + "\n\n"+LanguageManager.Instance.getString("collectible_quantity");
		mDescription		=	mDescription.Replace("@",QteMinForSell.ToString());



		this.GetComponent<SpriteRenderer>().sprite		=	Camera.main.GetComponent<TileSpriteManager>().collectibleItemIcon[pItemId - 42];

	}

	public short QteMinForSell
	{
		get { return mQteMinForSell; }
	}

}
