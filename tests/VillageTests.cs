// The village screens (academy, quests) and the services reached from them (options, bank, ads, Facebook share).
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// Village screens and the services reached from them, each test starting from a fresh level-10
/// save.
/// </summary>
public class VillageTests
{
	/// <summary>A level 10 player past the tutorial and its unlock prompts, in the village.</summary>
	internal static void Village(int gold, int gems, string skills = "1,1,1,0,0,0,0,0", string extra = "", int xp = 2520, bool signedIn = false, string gameData = null, string customer = "")
	{
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		if (gameData != null)
		{
			PlayerPrefs.SetString("sessionData", "{\"id\":5,\"NpcsDisplayed\":[" + customer + "]}");
			PlayerPrefs.SetString("gameData", "{\"score\":0,\"life\":3,\"mineralsGun\":[1,1,1,1,1],\"molds\":[1,1,1]" + gameData + "}");
		}
		PlayerPrefs.SetString("blacksmithData", "{\"tuto\":true,\"nbDayBegin\":1,\"eAdopter\":true,\"betType\":-1,\"betValue\":0,\"betValid\":-1,\"bContract\":true,\"korek\":true,\"bShop\":true,\"xp\":" + xp + ","
			+ "\"gold\":" + gold + ",\"skillGem\":" + gems + ",\"skill\":[" + skills + "]" + extra + "}");
		if (signedIn) PlayerPrefs.SetInt("logOnGooglePlay", 1);
		Play.Restart();
		Play.Do("click MainTitle", "wait 5");
	}

	/// <summary>
	/// Opens the academy, then finds its component in the scene.
	/// </summary>
	static Academy OpenAcademy()
	{
		Play.Do("click btAcademy", "wait 1");
		return (Academy)Object.FindObjectOfType(typeof(Academy));
	}

	/// <summary>
	/// The current popup's name, or null when none is open.
	/// </summary>
	static string Popup() { return Game.Instance.currentPopup == null ? null : Game.Instance.currentPopup.name; }

	[Fact]
	public void AcademySkillBoughtWithGemsTakesEffect()
	{
		Village(500, 3);
		// Inventory slots are counted before buying, so the rack purchase must raise them.
		int rack = Blacksmith.Instance.getNumberOfWeaponSlotInInventory();
		// the rows by skill: the second (Jeweler) to level 2, then the eighth (Rack)
		Play.Do("click btAcademy", "wait 1", "click skillView(Clone)#2", "wait 1", "click buttonBuy", "wait 1", "click skillView(Clone)#8", "wait 1");
		// With three gems, the second row's level 2 was bought and the rack's first level shows a
		// price of 1.
		Assert.Equal("1", ((PopupSkill)Object.FindObjectOfType(typeof(PopupSkill))).price.text);
		Play.Do("click buttonBuy", "wait 1");
		// Skill indexes are zero-based: row 2 is index 1, row 8 is index 7; all three gems are
		// spent.
		Assert.Equal(2, Blacksmith.Instance.getSkillLevel(1));
		Assert.Equal(1, Blacksmith.Instance.getSkillLevel(7));
		Assert.Equal(0, Blacksmith.Instance.getSkillGemNumber());
		Assert.True(Blacksmith.Instance.getNumberOfWeaponSlotInInventory() > rack);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AcademySkillLevelThreeShowsItsSummedPrice()
	{
		Village(500, 3);
		GameHost.Click(OpenAcademy().skillViewList[0].gameObject);
		Play.Do("click buttonChooseSkill3", "wait 1");
		// Choosing level 3 on the first row shows 5, the summed price up to that level.
		Assert.Equal("5", ((PopupSkill)Object.FindObjectOfType(typeof(PopupSkill))).price.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AcademySkillWithTooFewGemsOpensTheGemPopup()
	{
		Village(500, 0);
		GameHost.Click(OpenAcademy().skillViewList[5].gameObject);
		Play.Do("click buttonBuy", "wait 1");
		// With no gems, the purchase leaves the level at 0 and opens the gold-and-gem popup.
		Assert.Equal(0, Blacksmith.Instance.getSkillLevel(5));
		Assert.NotNull(Game.Instance.currentPopup.GetComponent<PopupGoldAndGem>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AcademyResetGivesTheGemsBackForGoldOnly()
	{
		// With only 50 gold, the first reset changes nothing. After 450 gold are added, the reset
		// takes 100 gold (500 down to 400), clears the first skill's level 3, and returns gems,
		// from 0 up to 8.
		Village(50, 0, "3,1,1,0,0,0,0,0");
		OpenAcademy();
		Play.Do("click buttonReinitSkill", "wait 1");
		Assert.Equal(3, Blacksmith.Instance.getSkillLevel(0));
		Assert.Equal(50, PlayerInfo.Instance.getGold());
		PlayerInfo.Instance.addGold(450);
		Play.Do("click buttonReinitSkill", "wait 1");
		Assert.Equal(0, Blacksmith.Instance.getSkillLevel(0));
		Assert.Equal(8, Blacksmith.Instance.getSkillGemNumber());
		Assert.Equal(400, PlayerInfo.Instance.getGold());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ExtraLifeSkillBoughtBeforeTheBoardGivesALifeThere()
	{
		Village(500, 3);
		GameHost.Click(OpenAcademy().skillViewList[5].gameObject);
		Play.Do("click buttonBuy", "wait 1");
		Assert.Equal(1, Blacksmith.Instance.getSkillLevel(5));
		// No gameData is saved, so the board comes from a new day; the game's count and the lives
		// drawn on the board must both be 3.
		Assert.Equal(3, Game.Instance.getNbLife());
		Play.Do("click buttonGameBack", "wait 2", "click btPlay", "wait 3");
		Assert.Equal(3, Game.Instance.getNbLife());
		Assert.Equal(3, CustomersTests.Lives());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void QuestsCountTheWeaponsGemsAndMineralsMadeOnTheBoard()
	{
		// One quest template whose % is replaced by a type: 9 and 13 are saved, and 17 is loaded
		// into the weekly slot; each needs five actions.
		string q = "{\"type\":%,\"currentValue\":0,\"goalValue\":5,\"xp\":200,\"gold\":350,\"qType\":0}";
		Village(500, 0, extra: ",\"quest\":[" + q.Replace("%", "9") + "," + q.Replace("%", "13") + "]");
		// the weekly slot is drawn anew when the saved week is not this one
		Game.Instance.questPanel.loadQuest(QuestPanel.tuesdayQuestId, SimpleJSON.JSON.Parse(q.Replace("%", "17")));
		Play.Do("click btPlay", "wait 3");
		Board board = Game.Instance.board;
		// This skill level is set before any mineral is dropped.
		Blacksmith.Instance.setSkillLevel((short)Constants.WORK_ID.COOPER_STOVE, 1);
		// three heavy minerals of nature 2 fuse into a 3 on Slot7; a gem mold over it and a second 3 makes a gem of nature 3
		for (int i = 0; i < 3; i++) board.mineralGun.mineralsQueue[i].setNature(2);
		Play.Do("drag Slot8 Slot8", "wait 1", "drag Slot13 Slot13", "wait 1", "drag Slot7 Slot7", "wait 2");
		// Three drops of nature-2 minerals leave a nature-3 mineral on slot 7.
		Assert.Equal(3, board.getSlot(7).getMineralNature());
		board.mineralGun.getCurrentMineral().setNature(3);
		// The first mold is set to 3 before the molds are dragged onto slot 0, giving a nature-3
		// gem there.
		board.slotMolds.init(new[] { 3, 0, 1 });
		Play.Do("drag Slot6 Slot6", "wait 1", "drag slotMolds Slot0", "wait 3");
		Assert.Equal(3, board.getSlot(0).getGem().getNature());
		board.slotMolds.init(new[] { (int)Constants.MOLD_TYPE.BLADE, (int)Constants.MOLD_TYPE.BLADE, (int)Constants.MOLD_TYPE.HANDLE });
		// For c = 3 to 5, slots 6+c and 12+c are clicked, then the blade, blade and handle molds
		// are dragged onto slot c; c = 3 uses slots 9, 15 and 3.
		for (int c = 3; c < 6; c++)
			Play.Do("click Slot" + (6 + c), "wait 1", "click Slot" + (12 + c), "wait 1", "drag slotMolds Slot" + c, "wait 1");
		// Every quest, saved or weekly, shows one of its five counted.
		foreach (Quest quest in Game.Instance.questPanel.currentQuests)
			Assert.Equal("1/5", quest.currentValueLabel.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void KorekSellsOneChestADayFromLevel10()
	{
		Village(500, 6);
		OpenAcademy();
		// At level 10 the chest costs five gems, six down to one, and is marked as bought for the
		// day.
		Play.Do("click buttonMasterKorek", "wait 1", "click buttonKorekBuyChest", "wait 1");
		Assert.Equal(1, Blacksmith.Instance.getSkillGemNumber());
		Assert.True(Blacksmith.Instance.HasBoughtKorekChest);
		Assert.NotNull(Game.Instance.currentPopup.GetComponent<PopupReward>());
		// With 2080 XP the description names level 10 and no gems are taken.
		Village(500, 6, xp: 2080);
		OpenAcademy();
		Play.Do("click buttonMasterKorek", "wait 1");
		Assert.Contains("level 10", ((PopupKorek)Object.FindObjectOfType(typeof(PopupKorek))).description.text.Replace("\n", " "));
		Assert.Equal(6, Blacksmith.Instance.getSkillGemNumber());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StatsShowTheCountsAndTurnPages()
	{
		// Twelve weapons forged, and only the fourth hero met; his page comes after one showing
		// unmet heroes as ???.
		Village(500, 0, extra: ",\"nbWeaponForged\":12,\"npcMeet\":[0,0,0,1]");
		Play.Do("click btStats", "wait 1");
		Assert.Contains("weaponsForged: 12", Play.Do("show menu0"));
		string heroes = Play.Do("click buttonTab1", "wait 1", "show menu1");
		Assert.Contains("nameText: ???", heroes);
		Assert.DoesNotContain("weaponsForged", heroes);
		string squire = Play.Do("click buttonNavNext", "wait 1", "show menu1");
		Assert.Contains("nameText: Tobias the Squire", squire);
		Assert.Contains("description: Tobias dreams", squire);
		Assert.Contains("nameText: ???", Play.Do("click buttonNavPrec", "wait 1", "show menu1"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StatsCatalogueTurnsThroughTheNaturesReached()
	{
		// The last entry of 2 means two natures are reached; the catalogue has two pages, and the
		// next button is gone on the last one.
		Village(500, 0, extra: ",\"maxNatWeapons\":[0,0,0,0,0,0,0,0,0,2]");
		Assert.Contains("title: Bronze weapons", Play.Do("click btStats", "wait 1", "click buttonTab3", "wait 1", "show menu3"));
		Assert.Contains("title: Steel weapons", Play.Do("click buttonNavNext", "wait 1", "show menu3"));
		Assert.Null(GameHost.Find("buttonNavNext"));
		Assert.Contains("title: Bronze weapons", Play.Do("click buttonNavPrec", "wait 1", "show menu3"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StatsBestWeaponsPageHoldsTheBestForgedOfEachType()
	{
		// The first best-weapon entry is an empty string, and the second holds a spear.
		string spear = "{\"id\":1,\"natP1\":1,\"natP2\":1,\"natP3\":1,\"qlty\":3,\"damage\":3,\"speed\":2,\"defense\":1,\"legendary\":-1,\"magic\":0,\"gem\":0,\"price\":7}";
		Village(500, 0, extra: ",\"bestWeapons\":[\"\"," + spear + "]");
		Play.Do("click btStats", "wait 1", "click buttonTab4", "wait 1", "click spearPrefab(Clone)", "wait 1");
		Assert.Contains("weaponTypeName: Spear", Play.Do("show popupWeaponPrefab(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StatsLegendaryPageHoldsTheLegendaryWeaponsForged()
	{
		// Only the fifth legendary is forged, and its card shows a spear.
		Village(500, 0, extra: ",\"legendary\":[false,false,false,false,true]");
		Play.Do("click btStats", "wait 1", "click buttonTab2", "wait 1", "click spearPrefab(Clone)", "wait 1");
		Assert.Contains("weaponName: Stormcaller", Play.Do("show popupWeaponPrefab(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void QuestClaimPaysXpAndGoldOnlyWhenDone()
	{
		// Three shield quests: the first is done at 30 of 30, and the second has only 3.
		string quests = ",\"quest\":[{\"type\":8,\"currentValue\":30,\"goalValue\":30,\"xp\":200,\"gold\":350,\"qType\":0},"
			+ "{\"type\":8,\"currentValue\":3,\"goalValue\":30,\"xp\":200,\"gold\":350,\"qType\":0},{\"type\":8,\"currentValue\":0,\"goalValue\":30,\"xp\":200,\"gold\":350,\"qType\":0}]";
		Village(500, 0, extra: quests);
		Play.Do("click btQuest", "wait 1");
		Assert.Contains("Forge 30 shields", GameHost.Show(Game.Instance.questPanel.gameObject));
		// Claiming the unfinished quest pays nothing; claiming the done one pays 350 gold and 200
		// XP (500 to 850 gold, 2520 to 2720 XP).
		GameHost.Click(Game.Instance.questPanel.currentQuests[1].buttonReclame.gameObject);
		Assert.Equal(500, PlayerInfo.Instance.getGold());
		GameHost.Click(Game.Instance.questPanel.currentQuests[0].buttonReclame.gameObject);
		Play.Do("wait 2");
		Assert.Equal(850, PlayerInfo.Instance.getGold());
		Assert.Equal(2720, Blacksmith.Instance.getXp());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void QuestPanelClosesByItsButton()
	{
		Village(500, 0);
		// The academy opens after the panel is closed by its button.
		Play.Do("click btQuest", "wait 1", "click buttonCloseQuestPanel", "wait 1", "click btAcademy", "wait 1");
		Assert.NotNull(Object.FindObjectOfType(typeof(Academy)));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void LegendQuestClaimUnlocksARecipePartInsteadOfGold()
	{
		// A done quest of qType 1 with no XP or gold pays one recipe part, counted across all
		// legendary weapons, and opens the recipe view.
		Village(500, 0, extra: ",\"quest\":[{\"type\":8,\"currentValue\":30,\"goalValue\":30,\"xp\":0,\"gold\":0,\"qType\":1}]");
		Play.Do("click btQuest", "wait 1");
		GameHost.Click(Game.Instance.questPanel.currentQuests[0].buttonReclame.gameObject);
		Assert.Contains("nbPartsValue: 1/", Play.Do("wait 5", "show menu2"));
		int parts = 0;
		for (short i = 0; i < Constants.LEGENDARY_WEAPON_NUMBER; i++)
			foreach (bool part in Blacksmith.Instance.getLegendaryRecipeBoolArray(i)) if (part) parts++;
		Assert.Equal(1, parts);
		Assert.Equal(500, PlayerInfo.Instance.getGold());
		Assert.NotNull(Game.Instance.currentPopup.GetComponent<LegendaryRecipe>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ThiefTakesAPaidMissionThenBringsItsGem()
	{
		// With the thief waiting (0 days, no reward), the second choice takes no gold and sets no
		// reward. The first costs 500 (800 down to 300), sends him for three days with a reward of
		// 3 or 4, and hides him.
		Village(800, 0, gameData: ",\"thiefDays\":0,\"thiefReward\":-1");
		Play.Do("click tinyThief", "wait 1", "click buttonThiefChoose2", "click buttonThiefValide", "wait 1");
		Assert.Equal(800, PlayerInfo.Instance.getGold());
		Assert.Equal(-1, Game.Instance.getThiefReward());
		Play.Do("click buttonThiefChoose1", "click buttonThiefValide", "wait 3");
		Assert.Equal(300, PlayerInfo.Instance.getGold());
		Assert.Equal(3, Game.Instance.getThiefNbDays());
		int reward = Game.Instance.getThiefReward();
		Assert.InRange(reward, 3, 4);
		Assert.False(GameHost.Find("tinyThief") != null);
		// A new save holds that reward with the days run out; completing the mission adds one item
		// at 18 + reward − 1 and clears the thief to -1.
		Village(800, 0, gameData: ",\"thiefDays\":0,\"thiefReward\":" + reward);
		int gems = Game.Instance.getInventory().getItemQte((short)(18 + reward - 1));
		Play.Do("click tinyThief", "wait 1", "click buttonThiefMissionCompleted", "wait 3");
		Assert.Equal(gems + 1, Game.Instance.getInventory().getItemQte((short)(18 + reward - 1)));
		Assert.Equal(-1, Game.Instance.getThiefNbDays());
		Assert.Empty(Engine.Errors);
	}

	/// <summary>A saved day with the squire waiting for a bronze sword, then the board.</summary>
	static void DayWithASquire(string bet = "")
	{
		// An empty gameData still writes the day-5 saves, so play continues that day with the
		// squire.
		Village(1000, 0, extra: bet, gameData: "", customer: "{\"id\":3,\"pos\":0,\"wId\":" + (int)Constants.WEAPON_ID.SWORD + ",\"wNat\":1,\"wMagic\":0,\"wGem\":0,\"nbTurn\":5,\"sQte\":1}");
		Play.Do("click btPlay", "wait 3");
	}

	[Fact]
	public void BetStakeLeavesTheGoldWhenThePopupClosesAndItsInfoClosesByItsButton()
	{
		DayWithASquire();
		Game.Instance.displayPopupBetInit();
		// Cancelling the bet leaves the gold at 1000 and the stake at 0.
		Play.Do("wait 1", "click buttonCancelBet", "wait 2");
		Assert.Equal(1000, PlayerInfo.Instance.getGold());
		Assert.Equal(0, BetManager.Instance.BetValue);
		Game.Instance.displayPopupBetInit();
		Play.Do("wait 1", "click buttonAddBet", "click buttonClosePopup", "wait 2");
		// One add and then closing the popup takes 200 gold (1000 to 800) and leaves a 400 stake,
		// which the info popup shows.
		Assert.Equal(800, PlayerInfo.Instance.getGold());
		Assert.Equal(400, BetManager.Instance.BetValue);
		Play.Do("click btBetInfo", "wait 1");
		Assert.Contains("400", GameHost.Show(GameHost.Find("popupBetPrefab(Clone)")));
		Play.Do("click buttonClosePopup", "wait 1", "click buttonGameBack", "wait 3");
		Assert.True(Game.Instance.village.gameObject.activeSelf);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void BetIsPaidAtTheDaysEndOnlyWhenTheDaysPlayKeptIt()
	{
		// no weapon left on the board at the day's end: won; six weapons never made: lost
		int[] sales = new int[2];
		// Each pass saves a bet of 400 and sells one sword. With the board left empty the bet is
		// won; six weapons are never made, so that bet is lost. The won pass's gain is 400 more
		// than the lost one's, and each pass counts its own win from fresh saves.
		Constants.BET_TYPE_ID[] types = { Constants.BET_TYPE_ID.NO_WEAPONS_ON_BOARD, Constants.BET_TYPE_ID.SIX_WEAPONS };
		for (int i = 0; i < 2; i++)
		{
			DayWithASquire(",\"betType\":" + (int)types[i] + ",\"betValue\":400,\"betValid\":-1");
			Weapon w = CustomersTests.Forge(Constants.WEAPON_ID.SWORD);
			Play.Do("drag " + w.name + " Npc3(Clone)", "wait 15");
			sales[i] = PlayerInfo.Instance.getGold() - 1000;
			Assert.Equal(1 - i, Blacksmith.Instance.getNbBetWon());
		}
		Assert.Equal(sales[1] + 400, sales[0]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OptionsSoundSwitchPersistsAcrossARestart()
	{
		Village(500, 0);
		// Sound is switched off in the options; after a restart, both the setting and its checkbox
		// stay off.
		Play.Do("click buttonOptions", "wait 1", "click soundButton", "wait 1");
		Assert.False(PlayerInfo.Instance.isSoundOn());
		Play.Restart();
		Play.Do("click MainTitle", "wait 5", "click buttonOptions", "wait 1");
		Assert.False(PlayerInfo.Instance.isSoundOn());
		Assert.False(GameHost.Find("soundButton").GetComponent<ButtonCheckBox>().isChecked());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void OptionsBatteryLinksAndFacebookLogout()
	{
		Village(500, 0);
		FB.Login("email", null);
		string output = Play.Do("click buttonOptions", "wait 1", "click batteryButton", "wait 1", "click options_www", "wait 1", "click options_facebook_connection", "wait 1");
		// The battery switch sets 30 frames a second and stores the conserve flag; the Facebook
		// connection entry logs out.
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(1, PlayerPrefs.GetInt("batteryConserveOn"));
		Assert.Contains("OpenURL http://www.studio.example", output);
		Assert.False(FB.IsLoggedIn);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CreditsKorekAndThiefPopupsCloseByTheirButton()
	{
		// A thief mission is chosen with only 50 gold, so its popup is still open and closes by
		// its button; the Korek chest is already bought.
		Village(50, 0, extra: ",\"korekChest\":true", gameData: ",\"thiefDays\":0,\"thiefReward\":-1");
		Play.Do("click tinyThief", "wait 1", "click buttonThiefChoose0", "click buttonThiefValide", "wait 1", "click buttonClosePopup", "wait 1");
		Assert.Null(Popup());
		Play.Do("click buttonOptions", "wait 1", "click options_team", "wait 1", "click buttonClosePopup", "wait 1");
		Assert.Contains("OpenURL", Play.Do("click options_www"));
		Play.Do("click buttonGameBack", "wait 2", "click btAcademy", "wait 1", "click buttonMasterKorek", "wait 1", "click buttonClosePopup", "wait 1", "click skillView(Clone)#1", "wait 1");
		Assert.NotNull(Game.Instance.currentPopup.GetComponent<PopupSkill>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PurchaseEndsUnpaidAndOnlyARaisedOneGrants()
	{
		Village(500, 0);
		// The bank button only starts BuyItem for the product, so gold and ads are unchanged until
		// a purchase event is raised.
		string output = Play.Do("click btBank", "wait 1", "click ButtonBuyInApp4", "wait 1");
		Assert.Contains("BuyItem " + PuzzleForgeStoreAssets.STONE_PACK_2_PRODUCT_ID, output);
		Assert.Equal(500, PlayerInfo.Instance.getGold());
		Assert.True(PlayerInfo.Instance.shouldDisplayAds());
		StoreEvents.RaiseMarketPurchase(PuzzleForgeStoreAssets.NO_ADDS);
		Play.Do("wait 1");
		// The no-ads purchase also grants GOLD_NUMBER_PREMIUM gold and turns ads off.
		Assert.Equal(500 + PuzzleForgeStoreAssets.GOLD_NUMBER_PREMIUM, PlayerInfo.Instance.getGold());
		Assert.False(PlayerInfo.Instance.shouldDisplayAds());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void CloudSaveStoredThenLoadedOnANewPhone()
	{
		Village(500, 0, extra: ",\"nbMineralCraft\":5", signedIn: true);
		Play.Do("click btPlay", "wait 3");
		StoreEvents.RaiseMarketPurchase(PuzzleForgeStoreAssets.GOLD_PACK_1);
		Play.Do("wait 1");
		int gold = PlayerInfo.Instance.getGold();
		// All prefs except the sign-in flag are wiped, so after the restart the gold and the
		// default 2520 XP come from the cloud copy.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("logOnGooglePlay", 1);
		Play.Restart();
		Play.Do("click MainTitle", "wait 5");
		Assert.Equal(gold, PlayerInfo.Instance.getGold());
		Assert.Equal(2520, Blacksmith.Instance.getXp());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void RewardedVideoAddsItsGold()
	{
		Village(500, 0);
		Play.Do("click btBank", "wait 1", "click buttonVideoAds", "wait 1");
		// The rewarded video adds Chartboost.REWARD gold and shows a reward popup.
		Assert.Equal(500 + ChartboostSDK.Chartboost.REWARD, PlayerInfo.Instance.getGold());
		Assert.NotNull(Game.Instance.currentPopup.GetComponent<PopupReward>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FacebookShareAdds200GoldOnceADay()
	{
		Village(500, 0);
		Play.Do("click btBank", "wait 1", "click ButtonShareFacebook", "wait 1");
		// Sharing adds 200 gold (500 to 700); after a restart the share button's collider is
		// disabled, so it cannot be pressed again.
		Assert.Equal(700, PlayerInfo.Instance.getGold());
		Play.Restart();
		Play.Do("click MainTitle", "wait 5", "click btBank", "wait 1");
		Assert.False(GameHost.Find("ButtonShareFacebook").GetComponent<BoxCollider2D>().enabled);
		Assert.Empty(Engine.Errors);
	}
}
