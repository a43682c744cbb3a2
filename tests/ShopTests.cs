// The shop and the chest: buying from the merchant, selling, using items, stones on the board, boosters, chests, the save.
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>A player at the shop's level with that gold (and that inventory save), in the shop from the village.</summary>
	static Inventory InShop(int gold, string inventoryData = null, string smith = "")
	{
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("blacksmithData", "{\"tuto\":true,\"nbDayBegin\":1,\"eAdopter\":true,\"betType\":-1,\"betValue\":0,\"betValid\":-1,\"xp\":300,\"gold\":" + gold + ",\"bShop\":true,\"bContract\":true" + smith + "}");
		if (inventoryData != null) PlayerPrefs.SetString("inventoryData", inventoryData);
		Play.Restart();
		Play.Do("click MainTitle", "wait 5", "click btShop", "wait 2");
		Assert.True(Game.Instance.isInInventory());
		return Game.Instance.getInventory();
	}

	/// <summary>The first shown item for sale (merchant) or in the chest, of that id when given.</summary>
	static Element Item(bool forSale, int id = -1)
	{
		return Engine.SceneObjects.Select(o => o.GetComponent<Element>())
			.First(e => e != null && e.gameObject.activeInHierarchy && e.collider2D.enabled && e.isForSale() == forSale && (id < 0 || e.getId() == id));
	}

	static void Click(Component c) { GameHost.Click(c.gameObject); Engine.Run(1f); }

	[Fact]
	public void BuyingAnItemLowersTheGoldByItsPriceAndRaisesItsCount()
	{
		Inventory inventory = InShop(1000);
		Element item = Item(true);
		SlotMerchant slot = item.transform.parent.GetComponent<SlotMerchant>();
		int price = slot.getPrice(), stock = slot.getQte(), count = inventory.getItemQte(item.getId());
		Click(item);
		Assert.Contains("itemName: " + item.getName(), Play.Do("show popupItemPrefab(Clone)"));
		Play.Do("click buttonBuy", "wait 1");
		Assert.Equal(1000 - price, PlayerInfo.Instance.getGold());
		Assert.Equal(count + 1, inventory.getItemQte(item.getId()));
		Assert.Equal(stock - 1, slot.getQte());
		Assert.Null(Game.Instance.currentPopup);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BuyingWithoutEnoughGoldIsRefusedWithTheMessage()
	{
		Inventory inventory = InShop(0);
		Element item = Item(true);
		int count = inventory.getItemQte(item.getId());
		Click(item);
		Assert.Contains("You need more gold!", Play.Do("click buttonBuy", "show textMessagePrefab(Clone)"));
		Assert.Equal(0, PlayerInfo.Instance.getGold());
		Assert.Equal(count, inventory.getItemQte(item.getId()));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void SellingAnItemOfTheChestRaisesTheGoldByItsSellPrice()
	{
		Inventory inventory = InShop(100);
		Click(Item(false, 6));
		Play.Do("click buttonSell", "wait 1");
		// Molds (id 6) sell for 6 in ItemsData; a new chest holds 3 of them.
		Assert.Equal(106, PlayerInfo.Instance.getGold());
		Assert.Equal(2, inventory.getItemQte(6));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>An inventory save holding those quantities by id (no merchant stock).</summary>
	static string Saved(params int[] idAndQte)
	{
		int[] qte = new int[48];
		for (int i = 0; i < idAndQte.Length; i += 2) qte[idAndQte[i]] = idAndQte[i + 1];
		return "{\"qte\":[" + string.Join(",", qte) + "],\"shopState\":0}";
	}

	[Fact]
	public void CollectiblesAreSoldOnlyInLotsOfFive()
	{
		Inventory inventory = InShop(0, Saved(42, 4, 43, 7));
		Play.Do("click tabBoosters", "wait 1");
		Click(Item(false, 42));
		Assert.Contains("buttonSell has no enabled collider", Play.Do("click buttonSell"));
		Play.Do("click buttonClosePopupItem", "wait 1");
		Click(Item(false, 43));
		Play.Do("click buttonSell", "wait 1");
		// Sell price 50 each (ItemsData), a lot of 5.
		Assert.Equal(250, PlayerInfo.Instance.getGold());
		Assert.Equal(2, inventory.getItemQte(43));
		Assert.Equal(4, inventory.getItemQte(42));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UsingABoosterActivatesItAndConsumesOne()
	{
		Inventory inventory = InShop(0, Saved(24, 2));
		Play.Do("click tabBoosters", "wait 1");
		Click(Item(false, 24));
		Play.Do("click buttonUse", "wait 2");
		Assert.Equal(1, inventory.getItemQte(24));
		Assert.Contains((short)24, Blacksmith.Instance.getActiveListOfBoosters());
		Assert.True(Game.Instance.getVillageMode());
		Assert.Empty(Engine.Errors);
	}

	/// <summary>On the board with that stone taken from the chest (popup's use button): it waits in the chest button.</summary>
	static buttonInventory StoneInHand(int id)
	{
		InShop(0, Saved(id, 2));
		Play.Do("click buttonInventoryBack", "wait 2", "click btPlay", "wait 3", "click btInventory", "wait 2");
		Click(Item(false, id));
		Play.Do("click buttonUse", "wait 2");
		Assert.False(Game.Instance.isInInventory());
		Assert.Equal(1, Game.Instance.getInventory().getItemQte((short)id));
		return Game.Instance.board.btInventory;
	}

	static Slot[] Slots() { return Engine.SceneObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Slot>()).Where(x => x != null).ToArray(); }

	[Fact]
	public void AStoneWithNothingToActOnSlidesBackToTheChest()
	{
		buttonInventory chest = StoneInHand(11);
		int turn = Game.Instance.session.getNbTurn();
		// The destroying stone on a free slot.
		GameHost.Drag(chest.gameObject, Slots()[6].gameObject);
		Engine.Run(2f);
		Assert.NotNull(chest.getItem());
		Assert.Equal(turn, Game.Instance.session.getNbTurn());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheInventoryAndShopAreSavedAndReadBack()
	{
		Inventory inventory = InShop(1000);
		Element item = Item(true);
		SlotMerchant slot = item.transform.parent.GetComponent<SlotMerchant>();
		Click(item);
		Play.Do("click buttonBuy", "wait 1");
		int count = inventory.getItemQte(item.getId()), price = slot.getPrice(), stock = slot.getQte();
		inventory.saveInventoryAndShop();
		PlayerInfo.Instance.saveCurrentData(false);
		inventory = InShop(1000, PlayerPrefs.GetString("inventoryData"));
		Assert.Equal(count, inventory.getItemQte(item.getId()));
		Assert.Contains(Engine.SceneObjects.Select(o => o.GetComponent<SlotMerchant>()), x => x != null && x.getElement() != null && x.getElement().GetComponent<Element>().getId() == item.getId() && x.getPrice() == price && x.getQte() == stock);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWeaponKeptInTheChestIsTakenBackToTheBoard()
	{
		// As the board's Weapon.getJSONNode writes it.
		string sword = "{\"type\":" + (int)Constants.OBJECT_TYPE.WEAPON + ",\"id\":" + (int)Constants.WEAPON_ID.SWORD + ",\"qlty\":15,\"magicType\":0,\"magic\":0,\"gem\":0,\"dsct\":false,\"natP1\":1,\"natP2\":1,\"natP3\":1,\"speed\":5,\"damage\":5,\"defense\":5,\"legendary\":-1}";
		// Skill 7 at level 1: two weapon places in the chest.
		Inventory inventory = InShop(0, Saved().TrimEnd('}') + ",\"weapon\":[" + sword + ",\"\"]}", ",\"skill\":[0,0,0,0,0,0,0,1]");
		Play.Do("click buttonInventoryBack", "wait 2", "click btPlay", "wait 3", "click btInventory", "wait 2", "click tabWeapons", "wait 1");
		Weapon kept = Engine.SceneObjects.Select(o => o.GetComponent<Weapon>()).Single(w => w != null && w.isInInventory && w.gameObject.activeInHierarchy);
		Click(kept);
		Play.Do("click btUse", "wait 2");
		Assert.False(Game.Instance.isInInventory());
		Assert.Same(kept.transform, Game.Instance.board.btInventory.getItem());
		Assert.Null(inventory.inventoryWeapons[0]);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>The stone of that id taken from the chest on the board, then dragged onto that slot.</summary>
	static void UseStone(int id, int slot)
	{
		Play.Do("click btInventory", "wait 2");
		Click(Item(false, id));
		Play.Do("click buttonUse", "wait 2", "drag btInventory Slot" + slot, "wait 2");
	}

	[Fact]
	public void EachStoneActsOnWhatItsIdNeeds()
	{
		InShop(0, Saved(10, 1, 11, 1, 12, 1, 13, 1, 14, 1, 15, 1, 17, 1));
		Play.Do("click buttonInventoryBack", "wait 2", "click btPlay", "wait 3");
		Board board = Game.Instance.board;
		Weapon sword = CustomersTests.Forge(Constants.WEAPON_ID.SWORD);
		Play.Do("click Slot7", "wait 1", "click Slot8", "wait 1");
		Mineral mineral = board.getSlot(7).getMineral();
		short nature = mineral.getNature();
		UseStone(13, 0);
		UseStone(15, 0);
		UseStone(17, 0);
		Assert.True(sword.getMagic() > 0 && sword.isDiscount() && sword.getGem() >= 2);
		UseStone(14, 7);
		Assert.Equal(nature + 1, mineral.getNature());
		UseStone(11, 8);
		Assert.True(board.getSlot(8).isEmpty());
		// the burning stone burns the slot under it, and a stone's use is a turn
		int turn = Game.Instance.session.getNbTurn();
		UseStone(12, 20);
		Assert.True(board.getSlot(20).isBurnt());
		Assert.Equal(turn + 1, Game.Instance.session.getNbTurn());
		UseStone(10, 20);
		Assert.False(board.getSlot(20).isBurnt());
		Assert.Equal(0, new[] { 10, 11, 12, 13, 14, 15, 17 }.Sum(i => Game.Instance.getInventory().getItemQte((short)i)));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BoostersAndSpellsUsedOnTheBoardActAndEachUseConsumesOne()
	{
		Inventory inventory = InShop(0, Saved(25, 1, 30, 1, 31, 1, 33, 1));
		Play.Do("click buttonInventoryBack", "wait 2", "click btPlay", "wait 3", "click Slot7", "wait 1");
		Board board = Game.Instance.board;
		Mineral mineral = board.getSlot(7).getMineral();
		board.burnSlot(board.getSlot(20));
		// A life lost, so that the extra life has room.
		Game.Instance.decrementLife();
		short nature = mineral.getNature(), life = Game.Instance.getNbLife();
		// A potion (25) and the spells deburn all (30), extra life (31), minerals level up (33), each cast a few seconds after.
		foreach (int id in new[] { 25, 30, 31, 33 })
		{
			Play.Do("click btInventory", "wait 2", "click tabBoosters", "wait 1");
			Click(Item(false, id));
			Play.Do("click buttonUse", "wait 5");
		}
		// Only the potion puts its icon in the HUD.
		Assert.Single(Engine.SceneObjects, o => o.name == "boosterHUDPrefab(Clone)" && o.activeInHierarchy);
		Assert.Contains((short)25, Blacksmith.Instance.getActiveListOfBoosters());
		Assert.False(board.getSlot(20).isBurnt());
		Assert.Equal(life + 1, Game.Instance.getNbLife());
		Assert.Equal(nature + 1, mineral.getNature());
		Assert.Equal(0, new[] { 25, 30, 31, 33 }.Sum(i => inventory.getItemQte((short)i)));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Saved day 5 with the squire (or that customer) waiting 20 turns for a sword (through CustomersTests.Day), at the shop's level with that inventory; on the board.</summary>
	static Npc CustomerWaiting(string inventoryData, int id = 3)
	{
		CustomersTests.Day(3, "{\"id\":" + id + ",\"pos\":0,\"wId\":" + (int)Constants.WEAPON_ID.SWORD + ",\"wNat\":1,\"wMagic\":0,\"wGem\":0,\"nbTurn\":20,\"sQte\":1}", 5, ",\"xp\":300,\"bShop\":true", 0, inventoryData);
		return GameHost.Find("Npc" + id + "(Clone)").GetComponent<Npc>();
	}

	static void Take(int id, string tab)
	{
		Play.Do("click btInventory", "wait 2", "click " + tab, "wait 1");
		Click(Item(false, id));
		Play.Do("click buttonUse", "wait 2");
	}

	[Fact]
	public void PatienceStonePotionAndNoThanksSpellActOnTheWaitingCustomers()
	{
		Npc npc = CustomerWaiting(Saved(16, 1, 28, 1, 34, 1));
		short turns = npc.getNbTurn();
		Take(16, "tabItems");
		GameHost.Drag(Game.Instance.board.btInventory.gameObject, npc.gameObject);
		Engine.Run(2f);
		// Fifty more turns, less the one that passed.
		Assert.Equal(turns + 49, npc.getNbTurn());
		Assert.Null(Game.Instance.board.btInventory.getItem());
		turns = npc.getNbTurn();
		// The potion gives a hero half his waiting turns again; the spell sends everyone off happy.
		Take(28, "tabBoosters");
		Engine.Run(2f);
		Assert.True(npc.getNbTurn() > turns);
		Take(34, "tabBoosters");
		Engine.Run(5f);
		Assert.True(npc == null);
		Assert.Empty(Game.Instance.session.getListOfWaitingAndCurrentNpc());
		Assert.Equal(0, new[] { 16, 28, 34 }.Sum(i => Game.Instance.getInventory().getItemQte((short)i)));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GemsPlacedFromTheChestAreLevelledUpThenCollectedBySpells()
	{
		Inventory inventory = InShop(0, Saved(18, 2, 32, 1, 35, 1));
		Play.Do("click buttonInventoryBack", "wait 2", "click btPlay", "wait 3");
		Board board = Game.Instance.board;
		// A gem dragged onto a free slot is placed there.
		Take(18, "tabItems");
		Play.Do("drag btInventory Slot0", "wait 2");
		Take(18, "tabItems");
		Play.Do("drag btInventory Slot1", "wait 2");
		Assert.Equal(new[] { 18, 18 }, new[] { 0, 1 }.Select(i => (int)board.getSlot((short)i).getElement().GetComponent<Gem>().getId()));
		Take(32, "tabBoosters");
		Engine.Run(5f);
		Assert.Equal(new[] { 19, 19 }, new[] { 0, 1 }.Select(i => (int)board.getSlot((short)i).getElement().GetComponent<Gem>().getId()));
		Take(35, "tabBoosters");
		Engine.Run(5f);
		Assert.True(board.getSlot(0).isEmpty() && board.getSlot(1).isEmpty());
		Assert.Equal(2, inventory.getItemQte(19));
		Assert.Equal(0, new[] { 18, 32, 35 }.Sum(i => inventory.getItemQte((short)i)));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThePriceBoosterHalvesTheMerchantsPricesAndKeepsTheShopOpen()
	{
		// The merchant's stock as saved, with one price booster in the chest.
		InShop(1000).saveInventoryAndShop();
		SimpleJSON.JSONNode saved = SimpleJSON.JSON.Parse(PlayerInfo.Instance.getInventoryData());
		saved["qte"][27].AsInt = 1;
		Inventory inventory = InShop(1000, saved.ToString());
		SlotMerchant slot = Item(true).transform.parent.GetComponent<SlotMerchant>();
		int price = slot.getPrice();
		Play.Do("click tabBoosters", "wait 1");
		Click(Item(false, 27));
		Play.Do("click buttonUse", "wait 2");
		Assert.True(Game.Instance.isInInventory());
		Assert.Equal(price / 2, slot.getPrice());
		Assert.Equal(0, inventory.getItemQte(27));
		Assert.Contains((short)27, Blacksmith.Instance.getActiveListOfBoosters());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AHappyCustomersGiftChestPutsItsItemIntoTheInventory()
	{
		Npc squire = CustomerWaiting(Saved());
		Weapon sword = CustomersTests.Forge(Constants.WEAPON_ID.SWORD);
		// The day's last customer served (the sword on the board, not the one in his bubble): the recap, then his gift
		// (a hero's gift is drawn one time in two: the seeded draw gives it, a normal chest).
		GameHost.Drag(sword.gameObject, squire.gameObject);
		Play.Do("wait 15", "click chestNormal", "wait 2");
		Element drawn = GameHost.Find("chestNormal").GetComponentsInChildren<Element>(false).Single();
		Inventory inventory = Game.Instance.getInventory();
		Assert.Equal(1, inventory.getItemQte(drawn.getId()));
		Assert.Equal(1, Enumerable.Range(0, 48).Sum(i => inventory.getItemQte((short)i)));
		Assert.Empty(Engine.Errors);
	}
}
