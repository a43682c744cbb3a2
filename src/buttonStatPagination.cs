/*
 * Pages the stat view forward for a positive direction and backward for zero or negative, with a
 * punch animation and the button sound.
 */
using UnityEngine;

public class buttonStatPagination : MonoBehaviour {

	public int direction;
	public StatView parent;
	
	private void OnMouseUpAsButton()
	{
		iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0), "time", 0.3f));
		if(direction > 0){
			parent.gotoNext();
			Game.Instance.playSound(SoundManager.SOUND_ID.BUTTON_DOWN);
		}else{
			parent.gotoPrev();
			Game.Instance.playSound(SoundManager.SOUND_ID.BUTTON_DOWN);
		}
	}

}
