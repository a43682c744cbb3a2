/*
 * Shows one element's details in a popup that flips out from the element's position to the camera
 * centre, and back on close. It also picks which use, buy, buy-all and sell buttons are active,
 * based on where the element sits and what kind it is. init must run before close, since close
 * returns to the position init stored.
 */
using UnityEngine;

public class PopupItem : MonoBehaviour
{
		public SpriteRenderer itemSprite;
		public TextMesh qualityValue;
		public TextMesh magicValue;
		public TextMesh gemValue;
		public TextMesh qteValue;
		public TextMesh itemName;
		public TextMesh itemDescription;
		private Vector3 itemPosition;
		
		public buttonUseItem buttonUse;
		public buttonBuyItem buttonBuy;
		public buttonBuyItem buttonBuyAll;
		public buttonSellItem buttonSell;
		
		public void init(Element pElement)
		{
			itemSprite.sprite = pElement.GetComponent<SpriteRenderer>().sprite;
			// The popup starts at zero scale, turned 180 degrees on y, so the three tweens below
			// make it grow and flip to face the camera.
			transform.localScale = new Vector3(0,0, 1);
			transform.rotation = Quaternion.Euler(new Vector3(0,180,10));
			itemPosition = pElement.transform.position;
			transform.position = new Vector3(itemPosition.x,itemPosition.y,transform.position.z);
			itemName.text = pElement.getName();
			itemDescription.text = TextUtilsTQ.formatString( pElement.getDescription(), 130 , 3);
			// Quality is always hidden; magic and gem show only when above zero.
			qualityValue.gameObject.SetActive(false);
			magicValue.gameObject.SetActive(pElement.getMagic() >0);
			gemValue.gameObject.SetActive(pElement.getGem() >0);
			magicValue.text = pElement.getMagic().ToString();
			gemValue.text = pElement.getGem().ToString();
			
			iTween.MoveTo(gameObject, iTween.Hash(
		        "x",  Camera.main.transform.position.x, 
		        "y",  Camera.main.transform.position.y, 
		        "time",  0.5f));
			iTween.ScaleTo(gameObject, iTween.Hash(
		        "x",  1f, 
		        "y",  1f, 
		        "time",  1f));
			iTween.RotateTo(gameObject, iTween.Hash(
		        "y",  0f, 
		        "z",  0f, 
		        "time",  0.7f,
		        "easeType",  "easeOutBack"));
			
			buttonUse.GetComponent<Button>().setActive(true);
			buttonSell.GetComponent<Button>().setActive(true);
			Game lGame = Camera.main.GetComponent<Game>();
			if(lGame.isInInventory())
			{
				if(pElement.isForSale())
				{
					// An element for sale sits under a SlotMerchant that gives its unit price and
					// quantity. Buy-all costs their product: price 5 with 3 left gives 15.
					SlotMerchant lSlotMerchant = pElement.transform.parent.GetComponent<SlotMerchant>();
					buttonBuy.GetComponent<Button>().setActive(true);
					buttonBuy.setItem(pElement.transform,lSlotMerchant.getPrice());
					buttonBuyAll.GetComponent<Button>().setActive(true);
					buttonBuyAll.mQte = lSlotMerchant.getQte();
					buttonBuyAll.setItem(pElement.transform,lSlotMerchant.getPrice()*lSlotMerchant.getQte());
					
					//display quantity
					qteValue.gameObject.SetActive(true);
					qteValue.text = lSlotMerchant.getQte()+"x";
					
					buttonUse.GetComponent<Button>().setActive(false);
					buttonSell.GetComponent<Button>().setActive(false);
				}
				else
				{
					Collectible lCollectible = pElement.GetComponent<Collectible>();
					if(lCollectible != null)
					{
						buttonUse.GetComponent<Button>().setActive(false);
						buttonBuy.GetComponent<Button>().setActive(false);
						buttonBuyAll.GetComponent<Button>().setActive(false);
						buttonSell.GetComponent<Button>().setActive(false);
						qteValue.gameObject.SetActive(false);
						// A collectible sells only in batches of QteMinForSell, at the modified
						// unit price times that batch size, and only once the inventory holds at
						// least one batch.
						if(lGame.getInventory().getItemQte(pElement.getId()) >= lCollectible.QteMinForSell)
						{
							buttonSell.GetComponent<Button>().setActive(true);
							string[] lItemsCarac ;
							// The fourth entry of the element's database row is parsed as the base
							// price for the sell modificator. The array is indexed without a
							// check, so the id must exist in itemsCarac.
							ItemsDataBase.Instance.itemsCarac.TryGetValue (pElement.getId ().ToString (), out lItemsCarac);
							buttonSell.setItem(pElement.transform,Blacksmith.Instance.getSellPricedWithModificator(int.Parse(lItemsCarac[3]))*lCollectible.QteMinForSell);
						}
					}
					else
					{
						buttonUse.GetComponent<Button>().setActive(true);
						buttonUse.setItem(pElement);
						buttonBuy.GetComponent<Button>().setActive(false);
						buttonBuyAll.GetComponent<Button>().setActive(false);
						qteValue.gameObject.SetActive(false);
						buttonSell.GetComponent<Button>().setActive(true);
						string[] lItemsCarac ;
						ItemsDataBase.Instance.itemsCarac.TryGetValue (pElement.getId ().ToString (), out lItemsCarac);
						buttonSell.setItem(pElement.transform,Blacksmith.Instance.getSellPricedWithModificator(int.Parse(lItemsCarac[3])));
						// An element already in Blacksmith's active booster list cannot be used
						// again.
						if(Blacksmith.Instance.getActiveListOfBoosters().Contains(pElement.getId()))
						{
							buttonUse.GetComponent<Button>().setActive(false);
						}
					}
				}
			}
			else
			{
				// Outside the inventory, every button and the quantity are hidden.
				qteValue.gameObject.SetActive(false);
				buttonUse.GetComponent<Button>().setActive(false);
				buttonBuy.GetComponent<Button>().setActive(false);
				buttonBuyAll.GetComponent<Button>().setActive(false);
				buttonSell.GetComponent<Button>().setActive(false);
			}
			
			// This check comes last, so while the inventory button already holds an item, Use is
			// hidden in every branch.
			if(lGame.board.btInventory.getItem() != null)
			{
				buttonUse.GetComponent<Button>().setActive(false);
			}
		}
		
		void Update ()
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				Game lGame = Camera.main.GetComponent<Game >();
				
				// Only the popup Game treats as current reacts, so stacked popups don't all close
				// on one key press.
				if(lGame.currentPopup!= null && lGame.currentPopup.GetComponent<PopupItem>() == this)
				{
					close();
				}
			}
		}
		
		public void close()
		{
			// Game is told first; the tweens then carry the popup back to where init found the
			// element, and destroy runs when the shrink ends.
			Camera.main.GetComponent<Game >().closePopup();
			iTween.MoveTo(gameObject, iTween.Hash(
				        "x",  itemPosition.x, 
				        "y",  itemPosition.y, 
				        "time",  0.4f));
			iTween.ScaleTo(gameObject, iTween.Hash(
				        "x",  0f, 
				        "y",  0f, 
				        "time",  0.4f,
				"onComplete",  "destroy"
				        ));
			iTween.RotateTo(gameObject, iTween.Hash(
				        "y",  180f, 
				        "z",  10f, 
				        "time",  1f));	
		}
		
		private void destroy()
		{
			DestroyObject(gameObject);
		}
}
