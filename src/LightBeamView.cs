/*
 * Animates a beam that drops in wide, narrows to its authored width, widens again and then
 * collapses vertically. The steps chain through iTween onComplete callbacks named hideX and hideY.
 */
using UnityEngine;

public class LightBeamView : MonoBehaviour {
	
	public float xScale;

	void Awake() {
		// Keeps the authored width before hiding, because display resets x to 2.
		xScale = transform.localScale.x;
		gameObject.SetActive(false);
	}
	
	public void display(float pDelay) {
		gameObject.SetActive(true);
		transform.setXScale(2);
		iTween.MoveFrom(gameObject, iTween.Hash("y" , 20f, "time", 2f, "delay", pDelay));
		iTween.ScaleTo(gameObject, iTween.Hash("x" , xScale, "time", .5f, "delay", pDelay + 2, "easeType","linear", "onComplete", "hideX"));
	}
	
	public void hideX() {
		iTween.ScaleTo(gameObject, iTween.Hash("x" , 2f, "time", 1f, "delay", 4f, "onComplete", "hideY"));
	}
	
	public void hideY() {
		iTween.ScaleTo(gameObject, iTween.Hash("y" , 0f, "time", 3f));
	}
}
