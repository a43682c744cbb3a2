/*
 * Sells an item from its popup. setItem stores the item and price and shows the price; a click
 * closes the popup, lowers the item's quantity and adds the gold.
 */
using UnityEngine;

public class buttonSellItem : MonoBehaviour {

	public PopupItem mPopup;
	public TextMesh mPriceText;
	
	private Transform mItem;
	private int mPrice;
	
	void Start(){
	}
	
	public void setItem(Transform pItem, int pPrice){
		mItem = pItem;
		mPrice = pPrice;
		mPriceText.text = "" + pPrice;
	}
	
	private void OnMouseUpAsButton()
	{
		mPopup.close();
		Game game = Camera.main.GetComponent<Game>();
		//reduit la quantité de cet item
		
		Collectible collectible = mItem.GetComponent<Collectible>();
		// Collectibles are sold in batches of QteMinForSell and counted in the blacksmith's sale
		// tally; other items lose one unit.
		if(collectible != null){
			game.getInventory().addQte(mItem, -collectible.QteMinForSell);
			Blacksmith.Instance.incrementCollectSell();
		}else{
			game.getInventory().addQte(mItem, -1);
		}
		game.addGold(mPrice, Vector3.zero);
	}
	

}
