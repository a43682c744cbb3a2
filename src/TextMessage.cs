/*
 * Pops a text message in with a vertical scale, then fades and destroys it after a delay. The
 * shorter overloads default to the current font size and 2 seconds.
 */
using UnityEngine;

public class TextMessage : MonoBehaviour {
	private const float defaultDelay = 2f;//s
	
	public TextMesh message;
	
	public void init(string pText, int pFontSize, float pDelay) {
		message.text = pText;
		message.fontSize = pFontSize;
		iTween.ScaleFrom(gameObject,iTween.Hash("y",0f,"time",0.5f,"easeType","easeOutBack"));
		Invoke("hide",pDelay);
	}
	public void init(string pText) {
		init(pText,message.fontSize,defaultDelay);
	}
	public void init(string pText, int pFontSize) {
		init(pText,pFontSize,defaultDelay);
	}
	public void init(string pText, float pDelay) {
		init(pText,message.fontSize,pDelay);
	}
	
	public void hide() {
		iTween.FadeTo(gameObject,iTween.Hash("amount",0f,"time",1f));
		// The object is destroyed as the 1 s fade ends, pDelay+1 s after init.
		Destroy(gameObject,1.0f);
	}
}
