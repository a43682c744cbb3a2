/*
 * Offers the ad-removal purchase and destroys itself once ads should no longer be shown, checking
 * again every 10 seconds.
 */
using UnityEngine;
using Soomla.Store;

public class ButtonBuyPremium : MonoBehaviour
{
    // Use this for initialization
	void Start ()
    {
        checkShouldDisplayAdd();
	}

    void checkShouldDisplayAdd()
    {
        if (PlayerInfo.Instance.shouldDisplayAds() == false)
        {
            Destroy(gameObject);
        }
        else
        {
            // Reschedules itself, so the check repeats until the button is destroyed.
            Invoke("checkShouldDisplayAdd", 10);
        }
    }


    void OnMouseUpAsButton()
    {
        StoreInventory.BuyItem("com.calralor.puzzleforge2.no_ads"); //no_ads
    }
}
