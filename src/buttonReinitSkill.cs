/*
 * Resets all academy skills when the player's gold covers the price. The price is parsed from the
 * label text.
 */
using UnityEngine;

public class buttonReinitSkill : MonoBehaviour {

	public TextMesh priceLabel;
	public Academy academy;

	private void OnMouseUpAsButton()
	{	
		int price = int.Parse(priceLabel.text);

		if(PlayerInfo.Instance.getGold() >= price){
			Camera.main.GetComponent<Game>().addGold(-price, Vector3.zero);
			academy.reinitAll();
		}
	}
	
}
