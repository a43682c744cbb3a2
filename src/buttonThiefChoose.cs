/*
 * Selects this thief type in the chooser when clicked. The button with type 0 selects itself at
 * Start, so a default choice exists.
 */
using UnityEngine;

public class buttonThiefChoose : MonoBehaviour {

	public ThiefChoose thiefChooseTransform;
	public int myType;

	// Use this for initialization
	void Start () {
		//selectée le premier item
		if(myType == 0){
			thiefChooseTransform.selectButton(myType, transform);
		}
	}
	
	void OnMouseUpAsButton()
	{
		iTween.PunchScale(gameObject, iTween.Hash("amount", new Vector3(0.2f, 0.2f, 0), "time", 0.3f));
		thiefChooseTransform.selectButton(myType, transform);
		Game.Instance.playSound(SoundManager.SOUND_ID.BUTTON_DOWN);
	}
}
