/*
 * Shows a "+value" satisfaction message that scales in after pDelay and collapses one second
 * later. At that moment hide plays particles, and the object is destroyed 1.5 s after that.
 */
using UnityEngine;

public class SatisfMessage : MonoBehaviour {
	
	private const float defaultDelay = 1;
	
	public TextMesh message;
	public TextMesh satisValue;
	public ParticleSystem particleSys;
	
	public void init(string pText, int pvalue, float pDelay) {
		message.text = pText;
		satisValue.text = "+" + pvalue;
		
		iTween.ScaleFrom(gameObject, iTween.Hash("y", 0f,"time", .5f, "easeType", "easeOutBack", "delay", pDelay));
		iTween.ScaleTo(gameObject, iTween.Hash("y", 0f,"time", .1f, "easeType", "easeOutBack", "delay", pDelay + defaultDelay));
		
		// With pDelay 0.5, the collapse and hide both start at 1.5 s.
		Invoke("hide",defaultDelay + pDelay);
	}
	
	public void hide() {
		particleSys.Play();
		Destroy(gameObject, 1.5f);
	}
}
