// Serving customers: a forged weapon dragged onto the customer who wants it, a wrong one, patience, game over;
// the end of the day: recap, next day, the save read back at a new start, the adventurer's fight.
// A weapon dropped on the chest; a boss day (the hobbit), the dragon, the god on day fifty.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Holds the saved-game setup shared by the other test classes: Day, Forge and Lives are also
/// called from DayTests, ServicesTests and VillageTests, so a change to what they write or count
/// changes those tests too.
/// </summary>
public class CustomersTests
{
	/// <summary>A saved day 5 with the squire (3) waiting for a bronze sword, then the board.</summary>
	internal static void Day(int life, int turns) { Day(life, "{\"id\":3,\"pos\":0,\"wId\":" + (int)Constants.WEAPON_ID.SWORD + ",\"wNat\":1,\"wMagic\":0,\"wGem\":0,\"nbTurn\":" + turns + ",\"sQte\":1}"); }
	/// <summary>
	/// Writes the three saves straight into PlayerPrefs, then restarts and opens the board, so the
	/// game loads them as it would a previous run. customer is the raw JSON of one NpcsDisplayed
	/// entry. smith is spliced in before blacksmithData's closing brace, so it must begin with a
	/// comma, as Chest does. risk goes into sessionData. inventoryData is written only when it is
	/// non-null, so by default there is no inventory save.
	/// </summary>
	internal static void Day(int life, string customer, int day = 5, string smith = "", int risk = 0, string inventoryData = null)
	{
		PlayerPrefs.FilePath = null;
		// Every key is deleted before anything is written, so values a previous test saved, such
		// as a high score or an inventory, are never read back here.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("blacksmithData", "{\"tuto\":true,\"nbDayBegin\":5,\"eAdopter\":true,\"betType\":-1,\"betValue\":0,\"betValid\":-1,\"maxSessionReached\":5,\"advQuestLvl\":1" + smith + "}");
		PlayerPrefs.SetString("sessionData", "{\"id\":" + day + ",\"risk\":" + risk + ",\"NpcsDisplayed\":[" + customer + "]}");
		PlayerPrefs.SetString("gameData", "{\"score\":0,\"life\":" + life + ",\"mineralsGun\":[1,1,1,1,1],\"molds\":[1,1,1]}");
		if (inventoryData != null) PlayerPrefs.SetString("inventoryData", inventoryData);
		// The saves must already be in PlayerPrefs when Restart runs, because the new run reads
		// them as it starts; ToBoard then continues that saved day.
		Play.Restart();
		Play.ToBoard();
	}

	/// <summary>A bronze weapon made by the board's own code (as from a save), put on the board's first slot.</summary>
	internal static Weapon Forge(Constants.WEAPON_ID id, int nat = 1, int magic = 0, int gem = 0)
	{
		// Builds the weapon through Weapon.createWeapon from JSON, the path a save takes. All
		// three parts get the same nature, and quality is 15. magic and gem come in here, so the
		// god test can forge exactly the weapon he wants.
		Weapon w = Weapon.createWeapon(SimpleJSON.JSON.Parse("{\"id\":" + (int)id + ",\"natP1\":" + nat + ",\"natP2\":" + nat + ",\"natP3\":" + nat + ",\"qlty\":15,\"damage\":5,\"speed\":5,\"defense\":5,\"legendary\":-1,\"magic\":" + magic + ",\"gem\":" + gem + "}"));
		// The weapon is put straight onto slot 0 and drawn at half scale; half a second of game
		// time then passes before the caller drags or clicks it.
		Game.Instance.board.getSlot((short)0).addElementDirect(w.transform);
		w.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		Engine.Run(0.5f);
		return w;
	}

	/// <summary>
	/// Counts what the scene shows rather than a counter: only objects that are active in the
	/// hierarchy and whose Life reports isActive. With three lives saved and one lost, it returns
	/// 2.
	/// </summary>
	internal static int Lives() { return Engine.SceneObjects.Count(g => g.activeInHierarchy && g.GetComponent<Life>() != null && g.GetComponent<Life>().isActive()); }

	[Fact]
	public void TheWantedWeaponDraggedOntoTheCustomerPaysItsPriceAndTheCustomerLeaves()
	{
		// Three lives, and the squire waits five turns, so no turn passes before the sale.
		Day(3, 5);
		Weapon w = Forge(Constants.WEAPON_ID.SWORD);
		// The price is read before the drag, with the blacksmith's modifier applied. The saved
		// score is 0, so after the sale the game view's goldValue equals this one sale.
		int gold = Blacksmith.Instance.getGoldWithModificator(w.getPrice());
		// Three seconds let the sale and the customer's exit finish before Npc3(Clone) is looked
		// up.
		Play.Do("drag " + w.name + " Npc3(Clone)", "wait 3");
		Assert.Contains("goldValue: " + gold, Play.Do("show gameViewPrefab(Clone)"));
		Assert.True(gold > 0);
		Assert.Null(GameHost.Find("Npc3(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AMagicWeaponShowsItsMagicOnItsCardAndSells()
	{
		Day(3, 5);
		Weapon w = Forge(Constants.WEAPON_ID.SWORD);
		// Magic is added after forging, so the price read next already includes it.
		w.addMagic(2);
		int gold = Blacksmith.Instance.getGoldWithModificator(w.getPrice());
		Assert.Contains("magicValue: 2", Play.Do("click " + w.name, "wait 1", "show popupWeaponPrefab(Clone)"));
		// The weapon's card is closed by its button before the same weapon is sold, so the sale
		// happens with no popup left open.
		Play.Do("click btClosePopupWeapon", "wait 1", "drag " + w.name + " Npc3(Clone)", "wait 3");
		Assert.Contains("goldValue: " + gold, Play.Do("show gameViewPrefab(Clone)"));
		Assert.Null(GameHost.Find("Npc3(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWrongWeaponIsRefusedAndTheBubbleSaysWhy()
	{
		Day(3, 5);
		// The squire wants a sword, so a shield is refused: gold stays at 0, he stays, and his
		// bubble holds the message_bad_type text.
		Weapon w = Forge(Constants.WEAPON_ID.SHIELD);
		Play.Do("drag " + w.name + " Npc3(Clone)", "wait 0.5");
		Assert.Contains("goldValue: 0", Play.Do("show gameViewPrefab(Clone)"));
		Assert.NotNull(GameHost.Find("Npc3(Clone)"));
		Assert.Contains(LanguageManager.Instance.getString("message_bad_type"), Play.Do("show dynamicBubblePrefab(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PatienceRunningOutCostsALife()
	{
		// One turn of patience: a single updateTurn uses it up, the squire leaves, and one life is
		// lost.
		Day(3, 1);
		int lives = Lives();
		Game.Instance.updateTurn();
		Play.Do("wait 2");
		Assert.Equal(lives - 1, Lives());
		Assert.Null(GameHost.Find("Npc3(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheLastLifeLostEndsTheGameAndBackRestartsOnDayOne()
	{
		// One life and one turn of patience, so the single updateTurn takes the last life. Fifteen
		// seconds cover the day's recap before its next button.
		Day(1, 1);
		Game.Instance.updateTurn();
		Play.Do("wait 15", "click btRecapNext", "wait 3");
		Assert.True(Game.Instance.gameIsOver());
		// The @ in gameover_message is filled with 5, the day reached; only the first ten
		// characters of the result are looked for in the game-over view.
		Assert.Contains(LanguageManager.Instance.getString("gameover_message").Replace("@", "5").Substring(0, 10), Play.Do("show gameoverPrefab(Clone)"));
		// The XP is read at the game over; after Back and a new board the session is day 1 again,
		// and the XP must be unchanged.
		int xp = Blacksmith.Instance.getXp();
		Play.Do("click buttonVictoryBack", "wait 3");
		Play.ToBoard();
		Assert.Equal(1, Game.Instance.session.getId());
		Assert.Equal(xp, Blacksmith.Instance.getXp());
		// a purchase after the reload is credited once
		int gold = PlayerInfo.Instance.getGold();
		Soomla.Store.StoreEvents.RaiseMarketPurchase(PuzzleForgeStoreAssets.GOLD_PACK_1);
		Assert.Equal(gold + PuzzleForgeStoreAssets.GOLD_NUMBER_PACK_1, PlayerInfo.Instance.getGold());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ATapOnAWeaponShowsItAndAGuardTakesAnyWeapon()
	{
		// Customer 1 is saved with only an id and a position, with no wanted-weapon fields, yet
		// the shield below is bought.
		Day(3, "{\"id\":1,\"pos\":0}");
		Weapon w = Forge(Constants.WEAPON_ID.SHIELD);
		Play.Do("click " + w.name, "wait 0.5");
		// A tap on the weapon opens a PopupWeapon as the current popup; it is closed through its
		// close method before the drag.
		Assert.NotNull(Game.Instance.currentPopup.GetComponent<PopupWeapon>());
		Game.Instance.currentPopup.GetComponent<PopupWeapon>().close();
		Play.Do("wait 1", "drag " + w.name + " Npc1(Clone)", "wait 3");
		Assert.Contains("goldValue: " + Blacksmith.Instance.getGoldWithModificator(w.getPrice()), Play.Do("show gameViewPrefab(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheBubbleOpensAndClosesOnAClickAndNoThanksCostsALife()
	{
		Day(3, 5);
		int lives = Lives();
		// The first click opens the bubble, which shows heros_names entry 3, the same index as
		// Npc3. The second click closes it, leaving no current popup. A third click reopens it,
		// and buttonSkip sends the squire away for the cost of one life.
		Play.Do("click Npc3(Clone)", "wait 0.5");
		Assert.Contains("npcName: " + LanguageManager.Instance.getStringArray("heros_names[]", 3), Play.Do("show popupBubbleWeaponnPrefab(Clone)"));
		Play.Do("click Npc3(Clone)", "wait 0.5");
		Assert.Null(Game.Instance.currentPopup);
		Play.Do("click Npc3(Clone)", "wait 0.5", "click buttonSkip", "wait 2");
		Assert.Equal(lives - 1, Lives());
		Assert.Null(GameHost.Find("Npc3(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheLastCustomerServedOpensTheRecapAndNextGoesToTheNextDay()
	{
		Day(3, 5);
		Weapon w = Forge(Constants.WEAPON_ID.SWORD);
		// After one second the sale is done but the recap has not run, so this score is the one
		// the day ends with.
		Play.Do("drag " + w.name + " Npc3(Clone)", "wait 1");
		int score = Game.Instance.getScore();
		// The remaining fourteen seconds let the recap count the XP in.
		Play.Do("wait 14");
		Assert.True(Blacksmith.Instance.getXp() > 0);
		Assert.Contains("currentXp: " + Blacksmith.Instance.getXp() + "/", Play.Do("show recapPrefab(Clone)"));
		// the day was saved as it ended, before its recap
		Assert.Equal(score, SimpleJSON.JSON.Parse(PlayerPrefs.GetString("gameData"))["score"].AsInt);
		// Next moves to day 6, which waits on its play button.
		Play.Do("click btRecapNext", "wait 10");
		Assert.Equal(6, Game.Instance.session.getId());
		Assert.NotNull(GameHost.Find("btPlay"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ANewStartContinuesTheSavedDayWithItsGoldAndCustomers()
	{
		Day(3, 5);
		Weapon w = Forge(Constants.WEAPON_ID.SWORD);
		// The day is played through to day 6 and then quit, so the values captured next are what
		// the restart must show again.
		Play.Do("drag " + w.name + " Npc3(Clone)", "wait 15", "click btRecapNext", "wait 10", "quit");
		int gold = PlayerInfo.Instance.getGold();
		string customers = string.Join(",", Game.Instance.session.getListOfWaitingAndCurrentNpc());
		Play.Restart();
		Play.ToBoard();
		Assert.Equal(6, Game.Instance.session.getId());
		// Joined into one string, the customer lists must match in order as well as in content.
		Assert.Equal(customers, string.Join(",", Game.Instance.session.getListOfWaitingAndCurrentNpc()));
		Assert.Contains("goldValue: " + gold, Play.Do("show gameViewPrefab(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheSaveRulesNothingBeforeTheTutorialIsDoneAndAnOlderSaveHasNoThief()
	{
		// A fresh player has not finished the tutorial, so saving writes neither sessionData nor
		// gameData.
		Play.Fresh();
		Game.Instance.saveGame();
		Assert.False(PlayerPrefs.HasKey("sessionData"));
		Assert.False(PlayerPrefs.HasKey("gameData"));
		Day(3, 5);
		// The saves Day writes have no thiefDays key; the thief count then reads -1, and saving
		// writes that -1 out.
		Assert.Equal(-1, Game.Instance.getThiefNbDays());
		Game.Instance.saveGame();
		Assert.Contains("\"thiefDays\":-1", PlayerPrefs.GetString("gameData"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWeaponSoldToTheAdventurerWinsItsQuestAndRaisesTheQuestLevelSavedAfterItsNext()
	{
		// The adventurer is customer 23. Thirty seconds cover the sale, his fight and his recap.
		Day(3, "{\"id\":23,\"pos\":0,\"wStatAdv\":0}");
		Weapon w = Forge(Constants.WEAPON_ID.SWORD);
		Play.Do("drag " + w.name + " Npc23(Clone)", "wait 30");
		// The quest level goes from 1 to 2, while the recap's title shows level 1, the level just
		// fought.
		Assert.Equal(2, Blacksmith.Instance.getAdventurerQuestLevel());
		Assert.Contains(LanguageManager.Instance.getString("adventure_title") + "1", Play.Do("show recapAdventurerPrefab(Clone)"));
		Play.Do("click btNext", "wait 15", "click btRecapNext", "wait 10");
		Assert.Equal(6, Game.Instance.session.getId());
		// Only after the recap and the move to day 6 does blacksmithData hold the new quest level.
		Assert.Contains("\"advQuestLvl\":2", PlayerPrefs.GetString("blacksmithData"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AfterDayFiftyTheVictoryScreenShowsAndBackGoesOn()
	{
		// The day is FINAL_BOSS_SESSION_ID, and the guard buys any weapon, so the sale ends the
		// final day.
		Day(3, "{\"id\":1,\"pos\":0}", Constants.FINAL_BOSS_SESSION_ID);
		Weapon w = Forge(Constants.WEAPON_ID.SHIELD);
		Play.Do("drag " + w.name + " Npc1(Clone)", "wait 15", "click btRecapNext", "wait 3");
		Assert.NotNull(GameHost.Find("victoryPrefab(Clone)"));
		Play.Do("click buttonVictoryBack", "wait 10");
		// Back from the victory screen goes on to the day after the final one.
		Assert.Equal(Constants.FINAL_BOSS_SESSION_ID + 1, Game.Instance.session.getId());
		Assert.Empty(Engine.Errors);
	}

	/// <summary>
	/// Appended into blacksmithData: 300 XP, the shop and contract marked as seen, and a skill
	/// array left open, so each test closes it with "1]" or "0]". That last skill value decides
	/// whether the chest takes the weapon.
	/// </summary>
	const string Chest = ",\"xp\":300,\"bShop\":true,\"bContract\":true,\"skill\":[0,0,0,0,0,0,0,";

	[Fact]
	public void AWeaponDroppedOnTheChestGoesIntoTheInventory()
	{
		Day(3, "{\"id\":1,\"pos\":0}", 5, Chest + "1]");
		Weapon w = Forge(Constants.WEAPON_ID.SWORD);
		Play.Do("drag " + w.name + " btInventory", "wait 2");
		// The inventory's first weapon must serialize exactly like the dropped weapon, and its
		// slot is left empty.
		Assert.Equal(w.getJSONNode().ToString(), Game.Instance.getInventory().inventoryWeapons[0].ToString());
		Assert.True(Game.Instance.board.getSlot((short)0).isEmpty());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AChestWithNoRackRefusesTheWeaponWhichGoesBack()
	{
		Day(3, "{\"id\":1,\"pos\":0}", 5, Chest + "0]");
		Weapon w = Forge(Constants.WEAPON_ID.SWORD);
		Play.Do("drag " + w.name + " btInventory", "wait 2");
		Assert.Empty(Game.Instance.getInventory().inventoryWeapons);
		// When the chest refuses, the weapon is parented to slot 0 again.
		Assert.Equal(Game.Instance.board.getSlot((short)0).transform, w.transform.parent);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheDragonBurnsAColumnEveryTwentyTurnsAndABossNeverRunsOutOfPatience()
	{
		// Customer 20 is saved with three turns of patience and turns out to be the dragon boss.
		Day(3, "{\"id\":20,\"pos\":0,\"wId\":1,\"wNat\":1,\"wMagic\":0,\"wGem\":0,\"nbTurn\":3,\"sQte\":1}");
		int lives = Lives();
		Assert.Equal(Constants.BOSS_DRAGON, Game.Instance.session.getBossId());
		Game.Instance.updateTurn();
		Play.Do("wait 1");
		// After one turn, exactly five of board slots 0 to 29 are burnt.
		Assert.Equal(5, Enumerable.Range(0, 30).Count(i => Game.Instance.board.getSlot((short)i).isBurnt()));
		// Three more turns go past the three turns of patience, yet the dragon stays and no life
		// is lost.
		for (int i = 0; i < 3; i++) { Game.Instance.updateTurn(); Play.Do("wait 1"); }
		Assert.NotNull(GameHost.Find("Npc20(Clone)"));
		Assert.Equal(lives, Lives());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OnDayFiftyTheGodCostsNoLifeOnNoThanksAndTakesHisWeapon()
	{
		// The day before the final one. It is played out with the guard, and play then starts the
		// final day, whose boss is the god, Npc22(Clone).
		Day(3, "{\"id\":1,\"pos\":0}", Constants.FINAL_BOSS_SESSION_ID - 1);
		Weapon w = Forge(Constants.WEAPON_ID.SHIELD);
		Play.Do("drag " + w.name + " Npc1(Clone)", "wait 15", "click btRecapNext", "wait 10", "click btPlay", "wait 3");
		int lives = Lives();
		Assert.Equal(Constants.BOSS_GOD, Game.Instance.session.getBossId());
		// The god's card shows the magic of the first weapon he wants.
		Assert.Contains("magicValue: " + GameHost.Find("Npc22(Clone)").GetComponent<Npc>().getFirstNpcWantedWeapon().magic, Play.Do("show Npc22(Clone)"));
		// No thanks here costs no life and keeps him; his bubble shows message_no_god instead.
		Play.Do("click Npc22(Clone)", "wait 0.5", "click buttonSkip", "wait 3");
		Assert.NotNull(GameHost.Find("Npc22(Clone)"));
		Assert.Equal(lives, Lives());
		Assert.Contains(LanguageManager.Instance.getString("message_no_god"), Play.Do("show dynamicBubblePrefab(Clone)"));
		NpcWantedWeapon wanted = GameHost.Find("Npc22(Clone)").GetComponent<Npc>().getFirstNpcWantedWeapon();
		// The weapon forged matches his wanted id, nature, magic and gem, and the expected gold is
		// summed before the drag.
		w = Forge((Constants.WEAPON_ID)wanted.id, wanted.nature, wanted.magic, wanted.gem);
		int gold = PlayerInfo.Instance.getGold() + Blacksmith.Instance.getGoldWithModificator(w.getPrice());
		Play.Do("drag " + w.name + " Npc22(Clone)", "wait 5");
		Assert.Null(GameHost.Find("Npc22(Clone)"));
		Assert.Equal(gold, PlayerInfo.Instance.getGold());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AtFullEncounterRiskTheNextDayBringsABossTheHobbitWhoWantsSausages()
	{
		// Risk 100 is saved with day 5; the next day brings the hobbit as Npc6(Clone).
		Day(3, "{\"id\":1,\"pos\":0}", 5, "", 100);
		Weapon w = Forge(Constants.WEAPON_ID.SHIELD);
		Play.Do("drag " + w.name + " Npc1(Clone)", "wait 15", "click btRecapNext", "wait 10", "click btPlay", "wait 3");
		Assert.Equal(Constants.BOSS_HOBBIT, Game.Instance.session.getBossId());
		// His card shows the number of sausages the session asks of him.
		Assert.Contains("qteValue: x" + Game.Instance.session.getNbSaussagesForHobbit(), Play.Do("show Npc6(Clone)"));
		Game.Instance.saveGame();
		// Saved after the boss day has begun, sessionData's risk is back to 0.
		Assert.Contains("\"risk\":0", PlayerPrefs.GetString("sessionData"));
		Assert.Empty(Engine.Errors);
	}
}
