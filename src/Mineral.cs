/*
 * A mineral whose nature, starting at 1, sets its id to nature − 1, along with its texts and
 * sprite. A nature of 0 or below leaves the mineral unchanged.
 */
using UnityEngine;

public class Mineral : Element {

	public Mineral () {
	}


	public void setNature (short pNature)
	{
		if (pNature > 0) {

			setId ((short)(pNature - 1));
		
			mName				=	LanguageManager.Instance.getStringArray ("mineral_names[]", pNature-1);
			mDescription		=	LanguageManager.Instance.getStringArray ("mineral_description[]",pNature-1);
			
			nature = pNature;
		
			this.GetComponent<SpriteRenderer>().sprite		=	Camera.main.GetComponent<TileSpriteManager>().minerals[pNature-1];
		}

	}

}
