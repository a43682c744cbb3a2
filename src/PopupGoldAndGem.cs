/*
 * Shows either the gold view or the gem view under a given title and sets the Popup height to
 * match. It closes itself on Escape, but only while it is Game's current popup.
 */
using UnityEngine;

public class PopupGoldAndGem : MonoBehaviour {
	public TextMesh title;
	public Transform goldView;
	public Transform gemView;
	
	public void init(bool pGold, string pTitle)
	{
		title.text = pTitle;
		goldView.gameObject.SetActive(pGold);
		gemView.gameObject.SetActive(!pGold);
		Popup lPopup = GetComponent<Popup>();
		if(pGold)
		{
			lPopup.height = 4.6f;
		}
		else
		{
			lPopup.height = 1.6f;
		}
		lPopup.adjustPopup();
	}
	
	void Update () {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			Game lGame = Camera.main.GetComponent<Game >();

			if(lGame.currentPopup!= null && lGame.currentPopup.GetComponent<PopupGoldAndGem>() == this)
			{
				GetComponent<Popup>().close();
			}
		}
	}
}
