// The end of the day, the rest: the recap's fast button, a level up with its skill gem, the high score, the chests,
// the next day's season, new-year gem, thief, bet and shop stock, the board read back at a new start.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// End-of-day checks built on CustomersTests' saves and helpers.
/// </summary>
public class DayTests
{
	/// <summary>The saved day 5 of CustomersTests, the blacksmith moved on by that XP and days (saved and read back at a new start).</summary>
	static void Day(int xp, int days, int customer = 3)
	{
		CustomersTests.Day(3, "{\"id\":" + customer + ",\"pos\":0,\"wId\":" + (int)Constants.WEAPON_ID.SWORD + ",\"wNat\":1,\"wMagic\":0,\"wGem\":0,\"nbTurn\":5,\"sQte\":1}");
		Blacksmith.Instance.addXp(xp);
		for (int i = 0; i < days; i++) Blacksmith.Instance.addOneDayFromBeginning();
		Blacksmith.Instance.hasSeenContract = true;
		Game.Instance.saveGame();
		Play.Restart();
		Play.ToBoard();
	}

	/// <summary>A sword sold to the waiting customer; the recap has run its course.</summary>
	static void Sell(int customer = 3)
	{
		Weapon w = CustomersTests.Forge(Constants.WEAPON_ID.SWORD);
		Play.Do("drag " + w.name + " Npc" + customer + "(Clone)", "wait 15");
	}

	/// <summary>
	/// A snapshot of the elements for sale. Unity makes a destroyed object compare equal to null,
	/// so a later restock shows as null entries in the old array.
	/// </summary>
	static Element[] ForSale() { return Engine.SceneObjects.Select(g => g.GetComponent<Element>()).Where(e => e != null && e.isForSale()).ToArray(); }

	[Fact]
	public void TheFastButtonSpeedsTheRecapWhoseLevelUpGivesASkillGemAndKeepsTheHighScore()
	{
		CustomersTests.Day(3, 5);
		// The 25 extra XP make the sale's XP cross into level 2, so the recap shows a level-up.
		Blacksmith.Instance.addXp(25);
		Weapon w = CustomersTests.Forge(Constants.WEAPON_ID.SWORD);
		Play.Do("drag " + w.name + " Npc3(Clone)", "wait 6");
		Engine.Send(GameHost.Find("btRecapFast"), "OnMouseDown");
		// The fast button raises the time scale to 100; after 0.2 s the recap has finished and the
		// scale is back to 1.
		Assert.Equal(100f, Time.timeScale);
		string recap = Play.Do("wait 0.2", "show recapPrefab(Clone)");
		Assert.Equal(1f, Time.timeScale);
		Assert.NotNull(GameHost.Find("btRecapNext"));
		Assert.Equal(2, Blacksmith.Instance.getLevel());
		Assert.Equal(1, Blacksmith.Instance.getSkillGemNumber());
		Assert.Contains("levelText: 2", recap);
		// the gain that crossed the level's top is counted once
		Assert.Contains("currentXp: " + Blacksmith.Instance.getXp() + "/", recap);
		Assert.NotNull(GameHost.Find("newHighscore"));
		Assert.Equal(Game.Instance.getScore(), PlayerPrefs.GetInt("highScore"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AHappyBossGivesItsGreatChestAfterTheRecap()
	{
		// The lezard boss is the waiting customer, and 300 XP are added.
		Day(300, 0, Constants.BOSS_LEZARD);
		Sell(Constants.BOSS_LEZARD);
		string popup = Play.Do("show popupRewardPrefab(Clone)");
		Assert.Contains(LanguageManager.Instance.getString("happy_customer").Split('@')[1], popup);
		Assert.Contains("description: " + LanguageManager.Instance.getString("great_chest"), popup);
		Assert.NotNull(GameHost.Find("chestBoss"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheNextDayOpensANewSeasonAndYearWithItsGemCountsTheThiefDownRestocksTheShopAndOffersABet()
	{
		// 1400 XP and 35 days; the thief is set to three days, so the next day counts him down to
		// 2.
		Day(1400, 35);
		Game.Instance.validateThief(3, 0);
		Element[] stock = ForSale();
		int gems = Blacksmith.Instance.getSkillGemNumber();
		Sell();
		Assert.Contains(LanguageManager.Instance.getString("gift_by_hero").Split('@')[0], Play.Do("show popupRewardPrefab(Clone)"));
		// The normal chest is opened and acknowledged before Next leads into the new day.
		Play.Do("click chestNormal", "wait 3", "click buttonOk", "wait 1", "click btRecapNext", "wait 2");
		Assert.Contains("title: " + LanguageManager.Instance.getStringArray("season_names[]", 0), Play.Do("show seasonChangeVIewPrefab(Clone)"));
		Assert.Equal(1, Game.Instance.session.getSeasonId());
		Assert.Equal(2, Game.Instance.getThiefNbDays());
		Assert.All(stock, e => Assert.True(e == null));
		Assert.NotEmpty(ForSale());
		// Ten seconds later the new-year reward popup appears and adds one skill gem.
		Assert.Contains("title: " + LanguageManager.Instance.getString("new_year"), Play.Do("wait 10", "show popupRewardPrefab(Clone)"));
		Assert.Equal(gems + 1, Blacksmith.Instance.getSkillGemNumber());
		Play.Do("click buttonOk", "wait 1", "click btPlay", "wait 3");
		// At 1400 XP, play on the new day opens the bet popup.
		Assert.NotNull(Game.Instance.currentPopup.GetComponent<PopupBetInit>());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ALowerScoreKeepsTheHighScoreADayWithinTheSeasonHasNoBannerAnUnansweredThiefLeavesAndNoBetBelowLevelSeven()
	{
		CustomersTests.Day(3, 5);
		// The high score is written before the restart, so the game starts with it.
		PlayerPrefs.SetInt("highScore", 99999);
		Play.Restart();
		Play.ToBoard();
		// A thief who was never answered is gone after the next day, with a count of -1.
		Game.Instance.validateThief(0, -1);
		Sell();
		Assert.Null(GameHost.Find("newHighscore"));
		Assert.Equal(99999, PlayerPrefs.GetInt("highScore"));
		Play.Do("click btRecapNext", "wait 2");
		Assert.Equal(6, Game.Instance.session.getId());
		Assert.Null(GameHost.Find("seasonChangeVIewPrefab(Clone)"));
		Assert.Equal(-1, Game.Instance.getThiefNbDays());
		Game.Instance.displayPopupBetInit();
		// Below level seven, asking for the bet popup opens nothing.
		Assert.Null(Game.Instance.currentPopup);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheBoardGunMineralsAndMoldsAreReadBackAtANewStart()
	{
		CustomersTests.Day(3, 5);
		// The forged sword is marked as discounted before the save.
		CustomersTests.Forge(Constants.WEAPON_ID.SWORD).setDiscount(true);
		Game.Instance.saveGame();
		Play.Restart();
		Play.ToBoard();
		Weapon w = Game.Instance.board.getSlot((short)0).GetComponentsInChildren<Weapon>(false).Single();
		Assert.Equal((short)Constants.WEAPON_ID.SWORD, w.getType());
		Assert.Equal(15, w.getQuality());
		Assert.True(w.isDiscount() && w.discountSprite.renderer.enabled);
		// Gun minerals and molds must match those in CustomersTests' gameData: five minerals of
		// nature 1, three molds.
		Assert.Equal("1,1,1,1,1", string.Join(",", Game.Instance.board.mineralGun.mineralsQueue.Select(m => (int)m.getNature())));
		Assert.Equal(3, Game.Instance.board.slotMolds.getMolds().Count());
		Assert.Empty(Engine.Errors);
	}
}
