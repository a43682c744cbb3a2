/*
 * Cancels the bet through its parent bet popup when clicked.
 */
using UnityEngine;

public class buttonCancelBet : MonoBehaviour {

    public PopupBetInit parentPopup;
	// Use this for initialization
	void Start () 
    {
	}

    void OnMouseUpAsButton()
    {
        parentPopup.cancelBet();
    }
}
