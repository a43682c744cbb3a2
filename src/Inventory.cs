/*
 * Keeps the player's stock and the merchant's offers. Item and booster counts live in a 48-entry
 * quantity array indexed by item id. Weapons live in a JSON array sized by the blacksmith's rack
 * capacity, and merchant offers live in SlotMerchant objects. Awake builds the merchant slots
 * before Start restores everything from the saved JSON string, so loading can fill those slots.
 * The tab methods rebuild the shared inventory slots for one category at a time, and quantity
 * changes pass through the visible slot back into the array. saveInventoryAndShop writes the same
 * structures into the JSON that initInventoryQteFromSave reads.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;
using System;

/// <summary>
/// Inventaire du joueur.
/// </summary>
public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Le marchand qui se trouver dans l'inventaire.
    /// </summary>
    public Npc merchant;
    /// <summary>
    /// La valeur de l'or contenu par le joueur.
    /// </summary>
    public IncrementalText goldValue;
    /// <summary>
    /// L'onglet qui permet de choisir quel type d'objets on veut voir.
    /// </summary>
    public Transform inventoryTab;
    /// <summary>
    /// Le texte pour préciser combien d'armes le joueur a dans le râtelier.
    /// </summary>
    public TextMesh weaponsInRack;
    /// <summary>
    /// Les boutons pour choisir le type d'objets.
    /// </summary>
    public Button[] buttons;
    /// <summary>
    /// The button of the tab currently shown. The display methods compare against it to skip
    /// rebuilds and to decide whether to clear the slots first. It is null until Start's first
    /// displayObjects call.
    /// </summary>
    private Button selectedButton;
    /// <summary>
    /// Display slots built in Start from firstSlotInventory. Every tab reuses these same slots, so
    /// item, booster and weapon views are never shown together.
    /// </summary>
    private SlotInventory[] slotsInventory;
    public SlotInventory firstSlotInventory;
    public SlotMerchant firstSlotMerchant;
    public Transform[] slotsMerchantPosition;
    /// <summary>
    /// Built in Awake. Index 0 is firstSlotMerchant and each other index is a copy placed at the
    /// matching entry of slotsMerchantPosition, so its length equals that array's.
    /// </summary>
    private SlotMerchant[] slotsMerchant;
    /// <summary>
    /// Quantity per item id, 48 entries. Ids 0-23 are shown in the objects tab and ids 24-47 in the
    /// boosters tab.
    /// </summary>
    private short[] inventoryQte;
    /// <summary>
    /// Le stock des armes (json).
    /// </summary>
    public JSONNode[] inventoryWeapons;
    /// <summary>
    /// The stock layout rolled by initShop (0, 2 or 3). It also selects the welcome line from the
    /// shop_state[] strings and is saved with the shop.
    /// </summary>
    private int shopStateIndex;
    private bool cameFromVillage = false;

    private void Awake()
    {
        // Awake runs before Start, so slotsMerchant exists when initInventoryQteFromSave reads its
        // length and fills saved offers into it.
        int numberOfSlots = slotsMerchantPosition.Length;

        slotsMerchant = new SlotMerchant[numberOfSlots];
        slotsMerchant[0] = firstSlotMerchant;

        for (int i = 1; i < numberOfSlots; i++)
        {
            slotsMerchant[i] = (SlotMerchant)Instantiate(firstSlotMerchant, slotsMerchantPosition[i].position, Quaternion.identity);
            // Parented to the inventory so the copies move and are enabled together with it.
            slotsMerchant[i].transform.parent = transform;
        }
    }

    /// <summary>
    /// Use this for initialization
    /// </summary>
    void Start()
    {
        // Quantities and weapons must be loaded first, because displayObjects below reads them
        // through getItemQte.
        initInventoryQteFromSave();

        slotsInventory = new SlotInventory[Constants.INVENTORY_SLOTS_NUMBER];
        slotsInventory[0] = firstSlotInventory;
        firstSlotInventory.init(0);

        for (int i = 1; i < Constants.INVENTORY_SLOTS_NUMBER; i++)
        {
            SlotInventory slot = Instantiate(firstSlotInventory) as SlotInventory;
            slot.init((short)i);
            slot.transform.parent = transform;
            // Lays the slots out in rows of six, 1.1 units apart, going right and then down from
            // the first slot. For i = 7, the column is 7 % 6 = 1 and the row is 7 / 6 = 1, so the
            // slot sits 1.1 to the right of the first slot and 1.1 below it.
            slot.transform.position = new Vector3(firstSlotInventory.transform.position.x + i % 6 * 1.1f, firstSlotInventory.transform.position.y - i / 6 * 1.1f, firstSlotInventory.transform.position.z);
            slotsInventory[i] = slot;
        }

        displayObjects();

        // With no rack capacity there is nothing to show in the weapons tab, so its button stays
        // hidden until updateWeaponInventorySlotSize enables it.
        if (Blacksmith.Instance.getNumberOfWeaponSlotInInventory() <= 0)
        {
            buttons[2].setActive(false);
        }

        updateWeaponsInRack();
    }

    /// <summary>
    /// Resizes the weapon array to the blacksmith's current rack capacity, keeping each stored
    /// weapon at its index and leaving new indices empty. For example, going from 3 to 5 slots
    /// copies indices 0-2 and sets 3 and 4 to null. It then re-enables the weapons tab and
    /// refreshes the rack counter.
    /// </summary>
    public void updateWeaponInventorySlotSize()
    {
        JSONNode[] oldArray = inventoryWeapons;
        int lastSize = oldArray.Length;
        int newSize = Blacksmith.Instance.getNumberOfWeaponSlotInInventory();

        inventoryWeapons = new JSONNode[newSize];
        for (int i = 0; i < lastSize; i++)
        {
            inventoryWeapons[i] = oldArray[i];
        }

        for (int i = lastSize; i < newSize; i++)
        {
            inventoryWeapons[i] = null;
        }

        buttons[2].setActive(true);
        updateWeaponsInRack();
    }

    /// <summary>
    /// initDisplay calls this by name through Invoke, so renaming it breaks that delayed call. It
    /// shows the shop_state[] line chosen by shopStateIndex. The first time only, it also sets
    /// hasSeenShop and opens the shop tutorial popup.
    /// </summary>
    public void displayWelcomeMessage()
    {
        merchant.playAnim("good");
        Game.Instance.bubbleManager.displayBubbleText(LanguageManager.Instance.getStringArray("shop_state[]", shopStateIndex), 0f, 1);
        if (!Blacksmith.Instance.hasSeenShop)
        {
            Blacksmith.Instance.hasSeenShop = true;
            Game.Instance.displayPopupTutoEvent("tuto_event_title", "enter_shop", null);
        }
    }

    /// <summary>
    /// Called from Start. With saved data it restores the shop state, the 48 quantities, each
    /// weapon slot and every merchant slot with its saved id, promo flag, quantity and price.
    /// Without saved data it sets up a starting stock and leaves the merchant slots empty.
    /// </summary>
    private void initInventoryQteFromSave()
    {
        int numberOfSlots = 48;

        inventoryQte = new short[numberOfSlots];

        // Sized from the current rack capacity rather than from the save, so saved weapons are
        // read only up to that capacity.
        inventoryWeapons = new JSONNode[Blacksmith.Instance.getNumberOfWeaponSlotInInventory()];

        // A null save string and an empty one both count as having no save.
        if (PlayerInfo.Instance.getInventoryData() != null && PlayerInfo.Instance.getInventoryData() != string.Empty)
        {

            JSONNode data = JSON.Parse(PlayerInfo.Instance.getInventoryData());
            shopStateIndex = data["shopState"].AsInt;
            for (int i = 0; i < numberOfSlots; i++)
            {
                inventoryQte[i] = (short)data["qte"][i].AsInt;
            }
            for (int i = 0; i < Blacksmith.Instance.getNumberOfWeaponSlotInInventory(); i++)
            {
                // A weapon slot saved as an empty string loads as null, mirroring what
                // saveInventoryAndShop writes.
                if (data["weapon"][i] != string.Empty)
                {
                    inventoryWeapons[i] = data["weapon"][i];
                }
                else
                {
                    inventoryWeapons[i] = null;
                }
            }
            int numberOfSlotsForSale = slotsMerchant.Length;

            for (int i = 0; i < numberOfSlotsForSale; i++)
            {
                // Uses the overload that takes quantity and price as given, so restored offers
                // keep their saved values instead of being rolled again.
                createShopItem(i, data["shopItem"][i]["id"].AsInt, data["shopItem"][i]["promo"].AsBool, data["shopItem"][i]["qte"].AsInt, data["shopItem"][i]["price"].AsInt);
            }
        }
        else
        {
            for (int i = 0; i < numberOfSlots; i++)
            {
                inventoryQte[i] = 0;
                // Starting stock: items 6, 7 and 8 begin at 3 each. Ids 30 and 31, which fall in
                // the booster range, begin at 1.
                if (i == 6 || i == 7 || i == 8)
                {
                    inventoryQte[i] = 3;
                }
                else if (i == 30 || i == 31)
                {
                    inventoryQte[i] = 1;
                }

            }
            for (int i = 0; i < Blacksmith.Instance.getNumberOfWeaponSlotInInventory(); i++)
            {
                inventoryWeapons[i] = null;
            }
        }
    }

    /// <summary>
    /// Sauvegarde l'inventaire.
    /// </summary>
    public void saveInventoryAndShop()
    {
        int numberOfSlots = 48;
        // Builds a fresh JSON object whose keys (qte, weapon, shopItem and shopState) match those
        // read back by initInventoryQteFromSave.
        JSONNode data = JSON.Parse("{}");
        for (int i = 0; i < numberOfSlots; i++)
        {
            data["qte"][i].AsInt = inventoryQte[i];
        }

        for (int i = 0; i < Blacksmith.Instance.getNumberOfWeaponSlotInInventory(); i++)
        {
            if (inventoryWeapons[i] != null)
            {
                data["weapon"][i] = inventoryWeapons[i];
            }
            else
            {
                // An empty string marks an empty rack slot, and loading turns it back into null.
                data["weapon"][i] = string.Empty;
            }
        }
        int numberOfSlotsForSale = slotsMerchant.Length;
        for (int i = 0; i < numberOfSlotsForSale; i++)
        {
            SlotMerchant slotTemp = slotsMerchant[i];
            // An empty merchant slot writes id -1, which keeps the later entries at their index
            // and reads back as no item.
            if (slotTemp != null && slotsMerchant[i].getElement() != null)
            {
                data["shopItem"][i]["id"].AsInt = slotsMerchant[i].getElement().GetComponent<Element>().getId();
                data["shopItem"][i]["qte"].AsInt = slotsMerchant[i].getQte();
                data["shopItem"][i]["price"].AsInt = slotsMerchant[i].getPrice();
                data["shopItem"][i]["promo"].AsBool = slotsMerchant[i].isPromo();
            }
            else
            {
                data["shopItem"][i]["id"].AsInt = -1;
            }
        }

        data["shopState"].AsInt = shopStateIndex;

        // The whole inventory and shop are stored as one JSON string on PlayerInfo.
        PlayerInfo.Instance.setInventoryData(data.ToString());
    }

    public int getItemQte(short pIndex)
    {
        return inventoryQte[pIndex];
    }

    /// <summary>
    /// Changes only the stored count. A slot currently showing this item is not refreshed here.
    /// </summary>
    public void setItemQte(short pIndex, short pValue)
    {
        inventoryQte[pIndex] = pValue;
    }

    /// <summary>
    /// Collects the ids of every catalogue entry whose second field (index 1) parses to pType. The
    /// key of each entry is the item id as text.
    /// </summary>
    private List<int> getItemsFromTypes(int pType)
    {
        List<int> current = new List<int>();

        foreach (KeyValuePair<string, string[]> pair in ItemsDataBase.Instance.itemsCarac)
        {
            if (int.Parse(pair.Value[1]) == pType)
            {
                current.Add(int.Parse(pair.Key));
            }
        }
        return current;
    }

    public void initShop(int pSeasonId)
    {
        // Range(0, 3) gives 0, 1 or 2, so two times in three the state is 0. Otherwise Range(2, 4)
        // gives 2 or 3, each with a chance of 1/6, so state 1 is never rolled.
        shopStateIndex = UnityEngine.Random.Range(0, 3) < 2 ? 0 : UnityEngine.Random.Range(2, 4);

        // The shop button's exclamation mark is cleared here and shown again only for the discount
        // layout, state 2.
        Game.Instance.village.btShop.displayExclamationMark(false);

        int numberOfSlotsForSale = slotsMerchant.Length;
        for (int i = 0; i < numberOfSlotsForSale; i++)
        {
            if (slotsMerchant[i] != null)
            {
                slotsMerchant[i].destroyElement();
            }
        }

        List<int> currentList;
        // Layout 0: slots 0-6 get type 1 items, slots 7-12 get type 2 or 3 items, and slot 13 gets
        // one discounted item drawn from what is left of that same list.
        if (shopStateIndex == 0)
        {
            currentList = getItemsFromTypes(1);
            createShopItemFromList(0, 7, ref currentList, false);
            currentList = getItemsFromTypes(2);
            currentList.AddRange(getItemsFromTypes(3));
            createShopItemFromList(7, 6, ref currentList, false);
            // Reuses the list already shrunk by the previous call, so the discounted item cannot
            // repeat one placed in slots 7-12.
            createShopItemFromList(13, 1, ref currentList, true);
        }
        else if (shopStateIndex == 2)
        {
            // Layout 2: ten discounted items of any type go in slots 0-9 and four full-price items
            // in slots 10-13. The shop button is flagged to show the sale.
            currentList = getItemsFromTypes(1);
            currentList.AddRange(getItemsFromTypes(2));
            currentList.AddRange(getItemsFromTypes(3));
            createShopItemFromList(0, 10, ref currentList, true);
            createShopItemFromList(10, 4, ref currentList, false);
            Game.Instance.village.btShop.displayExclamationMark(true);
        }
        else
        {
            // Layout 3: thirteen type 2 or 3 items go in slots 0-12 and one type 1 item in slot
            // 13.
            currentList = getItemsFromTypes(2);
            currentList.AddRange(getItemsFromTypes(3));
            createShopItemFromList(0, 13, ref currentList, false);
            currentList = getItemsFromTypes(1);
            createShopItemFromList(13, 1, ref currentList, false);
        }
    }

    /// <summary>
    /// Fills pItemNumber slots starting at pFirstIndex with ids drawn at random without
    /// replacement. Drawn ids are removed from pList, and the caller sees that through ref. It
    /// stops early when the list runs out, leaving the remaining slots empty.
    /// </summary>
    public void createShopItemFromList(int pFirstIndex, int pItemNumber, ref List<int> pList, bool pDestock)
    {
        for (int i = pFirstIndex; i < pFirstIndex + pItemNumber && pList.Count > 0; i++)
        {
            int rand = pList[UnityEngine.Random.Range(0, pList.Count)];
            pList.Remove(rand);
            createShopItem(i, rand, pDestock);
        }
    }

    /// <summary>
    /// Rolls the price and quantity for a new offer, then delegates to the other overload. The
    /// catalogue's third field (index 2) is the base price. A discounted offer keeps 30% to 70% of
    /// it, so a base of 100 becomes an int between 30 and 70 before the blacksmith's buy modifier
    /// is applied. Type 1 items come in stacks of 5 to 9, because the int Range upper bound is
    /// exclusive; all other items come singly.
    /// </summary>
    public void createShopItem(int pIndexPlace, int pIdItem, bool pDestock)
    {
        string[] itemCarac;
        ItemsDataBase.Instance.itemsCarac.TryGetValue(pIdItem.ToString(), out itemCarac);
        int price = int.Parse(itemCarac[2]);

        if (pDestock)
        {
            price = (int)(price * UnityEngine.Random.Range(0.3f, 0.7f));
        }

        price = Blacksmith.Instance.getBuyPricedWithModificator(price);

        int qte = ItemsDataBase.Instance.getItemTypeFromId((short)pIdItem) == 1 ? UnityEngine.Random.Range(5, 10) : 1;

        createShopItem(pIndexPlace, pIdItem, pDestock, qte, price);
    }

    /// <summary>
    /// Places an offer with a fixed price and quantity. It is used both by the rolling overload and
    /// when restoring a save. If the item manager returns no item for the id, the slot is left
    /// unchanged.
    /// </summary>
    public void createShopItem(int pIndexPlace, int pIdItem, bool pDestock, int pQte, int pPrice)
    {
        Element newItem = Camera.main.GetComponent<ItemManager>().getNewItem(pIdItem);
        if (newItem != null)
        {
            newItem.setId((short)pIdItem);
            newItem.setIsForSale(true);
            newItem.GetComponent<BoxCollider2D>().enabled = true;
            slotsMerchant[pIndexPlace].addElement(newItem.transform, pPrice, pQte, pDestock);
        }
    }

    /// <summary>
    /// Reapplies the blacksmith's buy modifier to each offer, starting from the price already
    /// stored in the slot rather than from the catalogue price.
    /// </summary>
    public void updateAllPrice()
    {
        int numberOfSlotsForSale = slotsMerchant.Length;
        for (int i = 0; i < numberOfSlotsForSale; i++)
        {
            if (slotsMerchant[i] != null)
            {
                slotsMerchant[i].setPrice(Blacksmith.Instance.getBuyPricedWithModificator(slotsMerchant[i].getPrice()));
            }
        }
    }

    /// <summary>
    /// Shows the gold total at once, plays a sound, and shows the welcome message after 0.7
    /// seconds.
    /// </summary>
    public void initDisplay()
    {
        goldValue.setTextDirect(PlayerInfo.Instance.getGold());

        Camera.main.GetComponent<Game>().playSoundDelay(SoundManager.SOUND_ID.WEAPON_LEGENDARY, 0.7f, 3f);
        Invoke("displayWelcomeMessage", 0.7f);
    }


    /// <summary>
    /// Affiche les objets pour les armes ou les boosters.
    /// </summary>
    /// <param name="pIndex">L'index du type d'objets à afficher, 0 pour les objets normaux 1 pour les boosters 2 pour les armes.</param>
    public void displayTab(int pIndex)
    {
        // Nothing is rebuilt when the tab is already shown. Otherwise every slot's element is
        // destroyed before the new category is drawn.
        if (selectedButton != buttons[pIndex])
        {
            selectedButton = buttons[pIndex];

            inventoryTab.setXPosition(selectedButton.transform.position.x);

            for (int i = 0; i < Constants.INVENTORY_SLOTS_NUMBER; i++)
            {
                slotsInventory[i].destroyElement();
            }

            switch (pIndex)
            {
                case 0:
                    displayObjects();
                    break;
                case 1:
                    displayBoosters();
                    break;
                case 2:
                    displayWeapon();
                    break;
            }
        }
    }

    /// <summary>
    /// Draws items 0-23 in the matching slots. Every id gets a fresh element, but its display and
    /// collider follow haveAnItem, so items the slot reports as absent stay hidden and cannot be
    /// clicked.
    /// </summary>
    public void displayObjects()
    {
		// Clearing is skipped when this tab is already selected. That is the case when displayTab
		// has just set the button and destroyed the slot elements itself.
		if (selectedButton != buttons[0])
		{
        	removeItems();
		}
        selectedButton = buttons[0];

        for (int i = 0; i < Constants.INVENTORY_SLOTS_NUMBER; i++)
        {
            SlotInventory currentSlot = slotsInventory[i];
            currentSlot.setQte(getItemQte((short)i));
            currentSlot.gameObject.SetActive(true);

            Element newElement = Camera.main.GetComponent<ItemManager>().getNewItem(i);
            newElement.setId((short)i);
            newElement.collider2D.enabled = currentSlot.haveAnItem();
            currentSlot.addElement(newElement.transform);
            newElement.transform.setDisplay(currentSlot.haveAnItem());
        }
    }

    public void displayBoosters()
    {
		if (selectedButton != buttons[1])
		{
        	removeItems();
		}
        selectedButton = buttons[1];
        inventoryTab.setXPosition(selectedButton.transform.position.x);

        int lastIndex = 48;
        int offset = 24;
        // Booster ids 24-47 are shown in slots 0-23, so id 30 lands in slot 6. Unlike
        // displayObjects, an id for which the item manager returns nothing leaves its slot without
        // an element.
        for (int i = offset; i < lastIndex; i++)
        {
            SlotInventory currentSlot = slotsInventory[i - offset];
            currentSlot.setQte(getItemQte((short)i));
            currentSlot.gameObject.SetActive(true);

            Element newElement = Camera.main.GetComponent<ItemManager>().getNewItem(i);
            if (newElement != null)
            {
                newElement.setId((short)i);
                newElement.collider2D.enabled = currentSlot.haveAnItem();
                currentSlot.addElement(newElement.transform);
                newElement.transform.setDisplay(currentSlot.haveAnItem());
            }
        }
    }

    /// <summary>
    /// Opens the gold popup after 0.7 seconds. The delayed method is called by name through Invoke.
    /// </summary>
    public void displayGold()
    {
        Invoke("displayGoldDelayed", 0.7f);
    }

    private void displayGoldDelayed()
    {
        Camera.main.GetComponent<Game>().displayGoldPopup();
    }

    /// <summary>
    /// Shows each stored weapon in the slot with the same index, rebuilding it from its JSON, and
    /// hides slots beyond the rack capacity. It always clears first, so addWeaponToInventory can
    /// call it to redraw while this tab is already open.
    /// </summary>
    public void displayWeapon()
    {
        removeItems();
        selectedButton = buttons[2];
        inventoryTab.setXPosition(selectedButton.transform.position.x);

        int numberOfWeaponSlotInInventory = Blacksmith.Instance.getNumberOfWeaponSlotInInventory();
        for (int i = 0; i < numberOfWeaponSlotInInventory; i++)
        {
            if (inventoryWeapons[i] != null)
            {
                SlotInventory currentSlot = slotsInventory[i];
                currentSlot.gameObject.SetActive(true);
                Weapon weapon = Weapon.createWeapon(inventoryWeapons[i]);
                weapon.isInInventory = true;
                currentSlot.addElement(weapon.transform);
                weapon.setInitPosition(currentSlot.transform.position);
            }
        }

        for (int i = numberOfWeaponSlotInInventory; i < Constants.INVENTORY_SLOTS_NUMBER; i++)
        {
            slotsInventory[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Stores the weapon's JSON in the first empty rack slot and redraws the weapons tab. Returns
    /// false without changes when every slot up to the capacity is taken.
    /// </summary>
    public bool addWeaponToInventory(Weapon pWeapon)
    {
        int numberOfWeaponSlotInInventory = Blacksmith.Instance.getNumberOfWeaponSlotInInventory();
        for (int i = 0; i < numberOfWeaponSlotInInventory; i++)
        {
            if (inventoryWeapons[i] == null)
            {
                inventoryWeapons[i] = pWeapon.getJSONNode();
                displayWeapon();
                updateWeaponsInRack();
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches weapons by comparing their serialised JSON text, so only a node with identical
    /// content is found. Only the first match is cleared. The weapons tab is not redrawn here.
    /// </summary>
    public void removeWeapon(JSONNode pWeaponJSONNode)
    {
        int numberOfWeaponSlotInInventory = Blacksmith.Instance.getNumberOfWeaponSlotInInventory();
        for (int i = 0; i < numberOfWeaponSlotInInventory; i++)
        {
            if (inventoryWeapons[i] != null && inventoryWeapons[i].ToString() == pWeaponJSONNode.ToString())
            {
                inventoryWeapons[i] = null;
                updateWeaponsInRack();
                return;
            }
        }
    }

    /// <summary>
    /// Writes filled slots over capacity to the rack label; for example, two weapons in five slots
    /// gives 2/5.
    /// </summary>
    private void updateWeaponsInRack()
    {
        int maxSlots = Blacksmith.Instance.getNumberOfWeaponSlotInInventory();
        int currentSlots = 0;
        for (int i = 0; i < maxSlots; i++)
        {
            if (inventoryWeapons[i] != null)
            {
                currentSlots++;
            }
        }

        weaponsInRack.text = currentSlots.ToString() + "/" + maxSlots.ToString();
    }

    /// <summary>
    /// Remove all objects.
    /// Destroy all displayed objects (includes items, boosters and weapons).
    /// </summary>
    private void removeItems()
    {
        for (int i = 0; i < Constants.INVENTORY_SLOTS_NUMBER; i++)
        {
			if (slotsInventory[i].GetComponent<Weapon>() == null)
			{
				slotsInventory[i].destroyElement();
			}
        }
    }

    /// <summary>
    /// Ajoute la quantité donnée à l'objet contenu dans l'inventaire.
    /// Utiliser pour ajouter un objet (booster ou item) à l'inventaire.
    /// </summary>
    /// <param name="pTransform">The transform.</param>
    /// <param name="pQteToAdd">Quantité à ajouter.</param>
    public void addQte(Transform pTransform, int pQteToAdd)
    {
        addQte(pTransform.GetComponent<Element>().getId(), pQteToAdd);
    }

    /// <summary>
    /// Ids below 24 are items and ids of 24 or more are boosters. The matching tab is opened first,
    /// so slot pId or pId - 24 holds this item before its count changes.
    /// </summary>
    public void addQte(short pId, int pQteToAdd)
    {
        if (pId < 24)
        {
            displayTab(0);
            addQte(slotsInventory[pId], pId, pQteToAdd);
        }
        else
        {
            displayTab(1);
            addQte(slotsInventory[pId - 24], pId, pQteToAdd);
        }

        // On a gain, the first merchant offer with this id and at least one unit left is reduced
        // by the same amount. No other offer is touched.
        if (pQteToAdd > 0)
        {
            int numberOfSlotsForSale = slotsMerchant.Length;
            for (int i = 0; i < numberOfSlotsForSale; i++)
            {
                if (slotsMerchant[i] != null && slotsMerchant[i].getElement() != null)
                {
                    Element temp = slotsMerchant[i].getElement().GetComponent<Element>();
                    if (temp != null && temp.getId() == pId && slotsMerchant[i].getQte() >= 1)
                    {
                        slotsMerchant[i].addQte((short)-pQteToAdd);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// The slot's count is the source: it is increased first and then copied into inventoryQte as a
    /// short.
    /// </summary>
    public void addQte(SlotInventory pSlotInventory, short pIndex, int pQteToAdd)
    {
        pSlotInventory.setQte(pSlotInventory.getQte() + pQteToAdd);
        this.setItemQte(pIndex, (short)pSlotInventory.getQte());
    }

    public bool CameFromVillage
    {
        get
        {
            return this.cameFromVillage;
        }
        set
        {
            this.cameFromVillage = value;
        }
    }
}
