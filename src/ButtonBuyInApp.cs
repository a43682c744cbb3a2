/*
 * Shows one in-app product, chosen by index, and buys it when clicked.
 */
using UnityEngine;
using Soomla.Store;


public class ButtonBuyInApp : MonoBehaviour
{
    public TextMesh label;
    public TextMesh price;
    public SpriteRenderer icon;
    public int inAppId = 0;

    public void init(short pId , Sprite pSprite)
    {
        // pId indexes the localized name and price arrays and later PRODUCTS_ID, so all three need
        // an entry at that index.
        label.text = LanguageManager.Instance.getStringArray("inAppName[]" , pId);
        price.text = LanguageManager.Instance.getStringArray("inAppPrice[]", pId);
        icon.sprite = pSprite;
        inAppId = pId;
    }

    void OnMouseUpAsButton()
    {
        StoreInventory.BuyItem(PuzzleForgeStoreAssets.PRODUCTS_ID[inAppId]);
    }
}
