/*
 * Buy button of an item popup: setItem supplies the item and price, and a click closes the popup
 * and buys mQte of the item if the player's gold covers the price, else shows a need-more-gold
 * message.
 */
using UnityEngine;

public class buttonBuyItem : MonoBehaviour
{
    public PopupItem mPopup;
    public TextMesh mPriceText;
    Transform mItem;

    Inventory mInventory;
    int mPrice;
    public int mQte = 1;

    // Use this for initialization
    void Start() 
    {
        mInventory = Camera.main.GetComponent<Game>().getInventory();
    }

    public void setItem(Transform pItem , int pPrice)
    {
        mItem = pItem;
        mPrice = pPrice;
        mPriceText.text = pPrice.ToString();
    }

    void OnMouseUpAsButton()
    {
        mPopup.close();

        Game game = Camera.main.GetComponent<Game>();

        // Fetched again here if Start left it null.
        if (mInventory == null)
        {
            mInventory = game.getInventory();
        }
        if (PlayerInfo.Instance.getGold() >= mPrice)
        {
            mInventory.addQte(mItem, mQte);
            mInventory.merchant.playAnim("good");
            game.bubbleManager.displayBubbleText(LanguageManager.Instance.getString("message_thanks"), 0 , 1);
            
            // Gold is taken as a negative amount after the item is added.
            game.addGold(-mPrice , Vector3.zero);
        }
        else
        {
            game.displayTextMessage(LanguageManager.Instance.getString("need_more_gold"));
            mInventory.displayGold();
        }
    }
}
