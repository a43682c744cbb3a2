// The start to the forge board, and the tutorial: its popups, its undo, back navigation.
using System.Linq;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void VeteranReachesTheBoardWithTheGunLoaded()
	{
		Play.Veteran();
		Play.ToBoard();
		Assert.Null(Game.Instance.currentPopup);
		string shown = Play.Do("show gameViewPrefab(Clone)");
		Assert.Contains("goldValue: 0", shown);
		Assert.Contains("scoreValue: 0", shown);
		Assert.True(Game.Instance.board.mineralGun.isLaunchEnable());
		Assert.All(Game.Instance.board.mineralGun.mineralsQueue, m => Assert.True(m.getNature() > 0));
		Assert.Empty(Engine.Errors);
	}

	static Board Board { get { return Game.Instance.board; } }
	static int State { get { return Game.Instance.session.getCurrentTutoState(); } }

	/// <summary>A tap on a board slot (slots are not named for typing).</summary>
	static void Tap(int slot) { GameHost.Click(Board.getSlot((short)slot).gameObject); Engine.Run(1); }

	/// <summary>The next mould dragged from the moulds' rail and held over the slot (the mould rides 0.7 above the finger).</summary>
	static void Mould(int slot)
	{
		GameObject rail = Board.slotMolds.gameObject;
		Input.held = rail;
		Input.mousePosition = Camera.main.WorldToScreenPoint(rail.transform.position);
		Input.SetMouseButton(true);
		Engine.Send(rail, "OnMouseDown");
		Engine.Frame();
		Input.mousePosition = Camera.main.WorldToScreenPoint(Board.getSlot((short)slot).transform.position - new Vector3(0, 0.7f, 0));
		for (int i = 0; i < 15; i++) { Engine.Send(rail, "OnMouseDrag"); Engine.Frame(); }
		Input.SetMouseButton(false);
		Engine.Send(rail, "OnMouseUp");
		Input.held = null;
		Engine.Run(1);
	}

	/// <summary>A new player: the introduction closed, the board opened, its first popup's Next, two minerals, Next.</summary>
	static void ToMouldStep()
	{
		Play.Fresh();
		Play.Do("click MainTitle", "wait 5", "click btCloseTutoEvent", "wait 1", "click btPlay", "wait 4", "click popupTutoPrefab(Clone)", "wait 1");
		Tap(14); Tap(15);
		Play.Do("click popupTutoPrefab(Clone)", "wait 2", "click btCloseTutoEvent", "wait 1");
	}

	/// <summary>The weapon the customer wants (a guard takes any), made by the board's own load path, dragged onto him.</summary>
	static void Sell(string npc)
	{
		NpcWantedWeapon wanted = GameHost.Find(npc).GetComponent<Npc>().getFirstNpcWantedWeapon();
		Play.Do("drag " + CustomersTests.Forge(wanted == null ? Constants.WEAPON_ID.SWORD : (Constants.WEAPON_ID)wanted.id).name + " " + npc, "wait 3");
	}

	[Fact]
	public void NewPlayerFollowsThePopupsThroughTheTutorialToDayOne()
	{
		ToMouldStep();
		Assert.Equal(3, State);
		Mould(9); Tap(14); Tap(16);
		Assert.Equal(5, State);
		Mould(15); Tap(7); Tap(13);
		Assert.Equal(7, State);
		Mould(8);
		Assert.Equal(8, State);
		Slot weapon = Enumerable.Range(0, Board.getNumberOfSlots()).Select(i => Board.getSlot((short)i)).First(s => s.getElement() != null && s.getElement().GetComponent<Weapon>() != null);
		GameHost.Click(weapon.getElement().gameObject);
		Play.Do("wait 1", "click btClosePopupWeapon", "wait 2");
		Assert.Equal(9, State);
		Assert.Contains("sell", Play.Do("click popupTutoPrefab(Clone)", "wait 2", "show popupTutoEventPrefab(Clone)").ToLowerInvariant());
		Assert.Equal(10, State);
		// the forged sword to the first guard, any weapon to the second, Next: the first day's recap
		Play.Do("click btCloseTutoEvent", "wait 1", "drag " + weapon.getElement().name + " Npc0(Clone)", "wait 3");
		Sell("Npc1(Clone)");
		Play.Do("click popupTutoPrefab(Clone)", "wait 8");
		Assert.Equal(13, State);
		Assert.True(Game.Instance.isDuringRecap());
		// day 2: the hero's bubble opened and closed, the weapon he wants sold, the second recap and its level up
		Play.Do("click btRecapNext", "wait 8", "click btPlay", "wait 5", "click popupTutoPrefab(Clone)", "wait 3", "click Npc2(Clone)", "wait 1", "click popupBubbleWeaponnPrefab(Clone)", "wait 1");
		Assert.Equal(15, State);
		Sell("Npc2(Clone)");
		Assert.Equal(16, State);
		Play.Do("wait 5", "click buttonOk", "wait 3", "click btRecapNext", "wait 8", "click btAcademy", "wait 2", "click btCloseTutoEvent", "wait 1");
		GameHost.Click(((Academy)Object.FindObjectOfType(typeof(Academy))).skillViewList[0].gameObject);
		Play.Do("wait 1", "click buttonBuy", "wait 1", "click buttonGameBack", "wait 3", "click btPlay", "wait 5");
		Assert.Equal(17, State);
		// three minerals merged, then two more into a second steel mineral beside it, a mould filled with them
		Play.Do("click btCloseTutoEvent", "wait 1");
		Tap(20); Tap(21); Tap(22);
		Assert.Equal(18, State);
		Play.Do("wait 2", "click btCloseTutoEvent", "wait 1");
		Tap(16); Tap(15); Mould(27);
		Assert.Equal(19, State);
		Assert.False(PlayerPrefs.HasKey("blacksmithData"));
		Play.Do("click popupTutoPrefab(Clone)", "wait 2", "click popupTutoPrefab(Clone)", "wait 2");
		Assert.True(Blacksmith.Instance.HasDoneTuto);
		Assert.Equal(1, Game.Instance.session.getId());
		Assert.NotNull(GameHost.Find("Npc0(Clone)"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AnOffScriptMineralIsUndone()
	{
		ToMouldStep();
		Tap(9);
		Assert.Equal(3, State);
		Assert.Equal(2, Board.nbMineralOnBoard());
		Assert.True(Board.getSlot(9).isFree());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EscapeClosesThePopupThenGoesBackThenQuits()
	{
		Play.Fresh();
		Play.Do("click MainTitle", "wait 5");
		Assert.NotNull(Game.Instance.currentPopup);
		Play.Do("key escape", "wait 1");
		Assert.Null(Game.Instance.currentPopup);
		Assert.False(Engine.QuitRequested);
		Play.Veteran();
		Play.ToBoard();
		Play.Do("key escape", "wait 4");
		Assert.True(Game.Instance.village.gameObject.activeSelf);
		Play.Do("key escape");
		Assert.True(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>A player past the tutorial with that save (level 10 from 2520 xp), at the village.</summary>
	static void AtVillage(string data)
	{
		PlayerPrefs.FilePath = null;
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("blacksmithData", "{\"tuto\":true,\"nbDayBegin\":1,\"betType\":-1,\"betValue\":0,\"betValid\":-1" + data + "}");
		Play.Restart();
		Play.Do("click MainTitle", "wait 5");
	}

	static string Popup() { return Game.Instance.currentPopup == null ? null : Game.Instance.currentPopup.name; }

	[Fact]
	public void EscapeClosesEachOpenPopupAndTheBackButtonLeavesTheBoard()
	{
		AtVillage(",\"eAdopter\":true,\"bContract\":true,\"korek\":true,\"bShop\":true,\"xp\":2520,\"skill\":[1,1,1,0,0,0,0,0]");
		Play.Do("click btQuest", "wait 1");
		Assert.True(Game.Instance.questPanel.isDisplayed);
		Play.Do("key escape", "wait 1");
		Assert.False(Game.Instance.questPanel.isDisplayed);
		Play.Do("click btAcademy", "wait 1");
		GameHost.Click(((Academy)Object.FindObjectOfType(typeof(Academy))).skillViewList[5].gameObject);
		Assert.Equal("popupSkillPrefab(Clone)", Popup());
		Play.Do("key escape", "wait 1");
		Assert.Null(Popup());
		GameHost.Click(((Academy)Object.FindObjectOfType(typeof(Academy))).skillViewList[5].gameObject);
		Play.Do("click buttonBuy", "wait 1");
		Assert.NotNull(Game.Instance.currentPopup.GetComponent<PopupGoldAndGem>());
		Play.Do("key escape", "wait 1");
		Assert.Null(Popup());
		Play.Do("click buttonGameBack", "wait 2", "click btShop", "wait 2");
		GameHost.Click(Engine.SceneObjects.Select(o => o.GetComponent<Element>()).First(e => e != null && e.gameObject.activeInHierarchy && e.collider2D.enabled && e.isForSale()).gameObject);
		Play.Do("wait 1");
		Assert.NotNull(Game.Instance.currentPopup.GetComponent<PopupItem>());
		Play.Do("key escape", "wait 1");
		Assert.Null(Popup());
		Play.Do("click buttonInventoryBack", "wait 2", "click btPlay", "wait 3");
		GameHost.Click(CustomersTests.Forge(Constants.WEAPON_ID.SWORD).gameObject);
		Play.Do("wait 1");
		Assert.NotNull(Game.Instance.currentPopup.GetComponent<PopupWeapon>());
		Play.Do("key escape", "wait 1");
		Assert.Null(Popup());
		Assert.False(Game.Instance.village.gameObject.activeSelf);
		Play.Do("click buttonGameBack", "wait 4");
		Assert.True(Game.Instance.village.gameObject.activeSelf);
		Assert.False(Engine.QuitRequested);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheVillageShowsItsEventsOnceAtTheirLevel()
	{
		// an early save that finished the tutorial before the gift: two wisdom stones
		AtVillage(",\"eAdopter\":false,\"bContract\":true,\"korek\":true");
		Assert.Contains(LanguageManager.Instance.getString("early_adopter"), Play.Do("show popupRewardPrefab(Clone)"));
		Assert.Equal(2, Blacksmith.Instance.getSkillGemNumber());
		// level 6: the contracts panel; level 10: the chest event; each once
		AtVillage(",\"eAdopter\":true,\"korek\":true,\"xp\":1000");
		Assert.Contains(LanguageManager.Instance.getString("contracts_panel"), Play.Do("show popupTutoEventPrefab(Clone)"));
		Assert.True(Blacksmith.Instance.hasSeenContract);
		AtVillage(",\"eAdopter\":true,\"bContract\":true,\"xp\":2520");
		Assert.Contains(LanguageManager.Instance.getString("event_buy_chest"), Play.Do("show popupTutoEventPrefab(Clone)"));
		Play.Do("click btCloseTutoEvent", "wait 1", "click btPlay", "wait 3", "key escape", "wait 4");
		Assert.Null(Popup());
		Assert.Empty(Engine.Errors);
	}
}
