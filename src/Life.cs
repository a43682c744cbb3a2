/*
 * One life icon that switches between a full and an empty sprite, with a punch-scale on each
 * change. isActive reports the last state set, which starts as true.
 */
using UnityEngine;

public class Life : MonoBehaviour {

	public Sprite spriteNoLife;
	public Sprite spriteLife;
	private bool mActive = true;

	public Life () {
	}

	public void setActive( bool pActive){

		mActive					= pActive;
		if(pActive){
			GetComponent<SpriteRenderer>().sprite 	= 	spriteLife;
		}else{
			GetComponent<SpriteRenderer>().sprite 	= 	spriteNoLife;
		}

    	iTween.PunchScale(this.gameObject, new Vector3(1,-0.2f, 0),0.8f);
	}

	public bool isActive(){
		return mActive;
	}
}
