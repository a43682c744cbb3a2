/*
 * Closes the item popup, spawns a fresh copy of the shown item at its position and takes one from
 * the inventory. Ids below 24 fly to the inventory button before the inventory hides. Higher ids
 * are hidden, and the shown element's Booster is used after 0.3 s. The inventory also hides after
 * 0.3 s, except for the sells-up booster.
 */
using UnityEngine;
using System.Collections;

public class buttonUseItem : MonoBehaviour {

	public buttonInventory mBtInventory;
	public PopupItem mPopup;

	private Element mElement;
	private Inventory mInventory;

	// Use this for initialization
	void Start () {
		mInventory = Camera.main.GetComponent<Game>().getInventory();
		mBtInventory = Camera.main.GetComponent<Game>().board.btInventory;
	}

	public void setItem(Element pElement)
	{
		mElement = pElement;
	}

	void OnMouseUpAsButton()
	{
		mPopup.close();
		Element element = Camera.main.GetComponent<ItemManager>().getNewItem(mElement.getId());
		element.transform.position = mElement.transform.position;
		if(mElement.getId() < 24)
		{
			mBtInventory.setItem(element.transform);

			iTween.MoveTo(element.transform.gameObject , new Vector3(mBtInventory.transform.position.x , mBtInventory.transform.position.y + 0.2f , mBtInventory.transform.position.z) , 1f);

			StartCoroutine(waitAndExecute());
		}
		else
		{
            TransformUtils.setDisplay(element.transform, false);
			if(mElement.getId() != (short)Constants.ITEM_ID.BOOSTER_SELLS_UP)
			{
				StartCoroutine(waitAndExecute());
			}

			StartCoroutine(waitAndUseBooster(mElement.GetComponent<Booster>()));
		}

		if(mInventory == null)
		{
			mInventory = Camera.main.GetComponent<Game>().getInventory();
		}

		// The quantity change goes through the new copy's transform, so the copy must still exist
		// at this point.
		mInventory.addQte(element.transform , -1);

		// Hidden copies from the booster branch are destroyed here, while the flying copy stays
		// for its move.
		if(!element.transform.renderer.enabled)
		{
			Destroy(element.gameObject);
		}

	}

	IEnumerator waitAndUseBooster(Booster pBooster)
	{
		yield return new WaitForSeconds(0.3f);

		pBooster.use();
	}

	IEnumerator waitAndExecute()
	{
		yield return new WaitForSeconds(0.3f);

		Camera.main.GetComponent<Game>().hideInventory();
	}
}
