/*
 * Fast-forwards while held. A press shrinks the button and sets the time scale to 100; a release
 * restores normal speed with an elastic scale-back.
 */
using UnityEngine;

public class buttonRecapFast : MonoBehaviour {
	void OnMouseDown(){
		iTween.ScaleTo(gameObject, iTween.Hash("x", 0.7f, "y", 0.7f, "time", 0.3f));
		Time.timeScale = 100;
	}
	
	void OnMouseUp(){
		iTween.ScaleTo(gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 0.3f, "easeType", "easeOutElastic"));
		timeToNormal();
	}
	
	public void timeToNormal(){
		Time.timeScale = 1;
	}
}
