/*
 * Closes the weapon popup, hands the weapon to the inventory button and moves it there over one
 * second. It then removes the weapon's JSON entry from the inventory and hides the inventory after
 * 0.3 s.
 */
using UnityEngine;
using System.Collections;

public class buttonUseWeapon : MonoBehaviour {

	public buttonInventory mBtInventory;
	public PopupWeapon mPopup;
	
	private Weapon mWeapon;
	private Inventory mInventory;

	// Use this for initialization
	void Start () {
		mInventory = Camera.main.GetComponent<Game>().getInventory();
		mBtInventory = Camera.main.GetComponent<Game>().board.btInventory;
	}
	
	public void setWeapon(Weapon pWeapon)
	{
		mWeapon = pWeapon;
	}
	
	void OnMouseUpAsButton()
	{
		mPopup.close();
		mBtInventory.setItem(mWeapon.transform);

		iTween.MoveTo(mWeapon.transform.gameObject , mBtInventory.transform.position , 1f);

		// The inventory is fetched again if Start's lookup gave null.
		if(mInventory == null)
		{
			mInventory = Camera.main.GetComponent<Game>().getInventory();
		}
		mInventory.removeWeapon(mWeapon.getJSONNode());

		StartCoroutine(waitAndExecute());
	}

	IEnumerator waitAndExecute()
	{
		yield return new WaitForSeconds(0.3f);

		Camera.main.GetComponent<Game>().hideInventory();
	}
}
