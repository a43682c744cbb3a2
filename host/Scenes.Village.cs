// The village screens' and services' editor values: the options page's check boxes and buttons
// (options_<action>), the village's options button, the quests' claim buttons, the gold and gem
// popup's frame, the skill popup's level explanations, the academy's reset button and its price, Korek's button, his chest's type and
// price in gems and his popup's close button, the stats' page tabs, the thief's mission, confirm, reward and close buttons (wired to their popup), the bet popup's raise, cancel and
// close buttons, and the bank's share, video and in-app buttons.
using UnityEngine;

public static partial class Scenes
{
	static partial void EditorVillage()
	{
		// Academy.init makes its rows; the editor left the array empty.
		SceneFill.ArrayLengths["Academy.skillViewList"] = 0;
		// The skill popup holds each skill's three level explanations.
		SceneFill.ArrayLengths["PopupSkill.skillExplications"] = 24;
		SceneFill.Carries["ScreenManager.optionsPrefab"] = new[] { typeof(Options) };
		foreach (string f in new[] { "Options.soundButton", "Options.musicButton", "Options.batteryButton" })
			SceneFill.Carries[f] = new[] { typeof(buttonOptions) };
		SceneFill.Carries["PopupGoldAndGem"] = new[] { typeof(Popup) };
		SceneFill.Carries["PopupKorek"] = new[] { typeof(Popup) };
		SceneFill.Carries["PopupNpcSpecials"] = new[] { typeof(Popup) };
		SceneFill.Carries["PopupBetInit"] = new[] { typeof(Popup) };
		SceneFill.Carries["PopupBet"] = new[] { typeof(Popup) };
		SceneFill.PrefabFields.Add("Options.creditPopup");
		SceneFill.Carries["Quest.buttonReclame"] = new[] { typeof(buttonReclameQuest) };
		// the stats' weapon pages each show ten weapons
		foreach (string page in new[] { "LegendaryWeapons", "CatalogWeapons", "BestWeapons" })
			SceneFill.ArrayLengths[page + ".weaponPositions"] = 10;
		// The store's packs are buttons (Bank.buttons lists the bank's, set by BuildVillage).
		SceneFill.Carries["ButtonBuyInApp"] = new[] { typeof(Button) };
		SceneFill.Skipped.Add("Bank.buttons");
	}

	static partial void BuildVillage(Game game)
	{
		// a popup's close button, wired to that popup
		void closes(Component popup) { Child<buttonClosePopup>(popup, "buttonClosePopup").popup = popup.GetComponent<Popup>(); }
		ScreenManager screens = game.GetComponent<ScreenManager>();
		for (int i = 0; i < game.questPanel.currentQuests.Length; i++)
			game.questPanel.currentQuests[i].buttonReclame.GetComponent<buttonReclameQuest>().index = i;
		Child<buttonOptions>(game.village, "buttonOptions");
		Options options = screens.optionsPrefab.GetComponent<Options>();
		options.soundButton.GetComponent<buttonOptions>().action = "sound";
		options.musicButton.GetComponent<buttonOptions>().action = "music";
		options.batteryButton.GetComponent<buttonOptions>().action = "battery";
		foreach (string action in new[] { "restore", "www", "twitter", "facebook", "facebook_connection", "more_games", "team" })
			Child<buttonOptions>(options, "options_" + action).action = action;
		Child<buttonReinitSkill>(screens.academyPrefab, "buttonReinitSkill").priceLabel.text = "100";
		Child<buttonMasterKorek>(screens.academyPrefab, "buttonMasterKorek");
		buttonKorekBuyChest chest = Child<buttonKorekBuyChest>(screens.academyPrefab.popupKorekPrefab.buyChestTransform, "buttonKorekBuyChest");
		chest.typeChest = Constants.CHEST_TYPE.BOSS;
		chest.nbGem = 5;
		closes(screens.academyPrefab.popupKorekPrefab);
		PopupNpcSpecials npcPopup = game.village.tinyThief.popupNpcSpecialsPrefab;
		ThiefChoose thief = npcPopup.thiefChooseTransform;
		thief.myPopup = npcPopup;
		npcPopup.thiefRewardTransform.myPopup = npcPopup;
		for (int i = 0; i < 3; i++)
		{
			buttonThiefChoose choose = Child<buttonThiefChoose>(thief, "buttonThiefChoose" + i);
			choose.myType = i;
			choose.thiefChooseTransform = thief;
		}
		Child<buttonThiefValide>(thief, "buttonThiefValide").thiefChooseTransform = thief;
		Child<buttonThiefMissionCompleted>(npcPopup.thiefRewardTransform, "buttonThiefMissionCompleted").thiefRewardTransform = npcPopup.thiefRewardTransform;
		closes(npcPopup);
		BuildStats(screens.statsPrefab);
		PopupBetInit bet = game.popupBetInit;
		buttonAddBet addBet = Child<buttonAddBet>(bet, "buttonAddBet");
		addBet.betAddQte = 100;
		addBet.betAmount = bet.betAmountText;
		addBet.parentPopup = bet;
		Child<buttonCancelBet>(bet, "buttonCancelBet").parentPopup = bet;
		closes(bet);
		// the close buttons of the bet info and credits popups (a prefab of its own) and of the quest panel
		closes(game.popupBetPrefab);
		closes(options.creditPopup);
		Child<buttonCloseQuestPanel>(game.questPanel, "buttonCloseQuestPanel").questPanel = game.questPanel;
		Child<ButtonShareFacebook>(screens.bankView, "ButtonShareFacebook");
		Child<buttonVideoAds>(screens.bankView, "buttonVideoAds");
		// The store's packs, ButtonBuyInApp0..6 by product id, texts from their init: all seven in the bank,
		// the gold ones in the gold popup's gold view, the stone ones in its gem view; the popup's close
		// button; the village's + buttons and no-ads button; the skill popup's level choices; the options' links.
		Button offer(Component parent, short id)
		{
			ButtonBuyInApp b = Child<ButtonBuyInApp>(parent, "ButtonBuyInApp" + id);
			b.init(id, b.icon.sprite);
			return b.GetComponent<Button>();
		}
		screens.bankView.buttons = new Button[7];
		for (short i = 0; i < 7; i++) screens.bankView.buttons[i] = offer(screens.bankView, i);
		PopupGoldAndGem gold = game.popupGold;
		for (short i = 0; i < 6; i++) offer(i < 3 ? gold.goldView : gold.gemView, i);
		closes(gold);
		Child<buttonAddGold>(game.village, "buttonAddGold");
		Child<buttonAddGem>(game.village, "buttonAddGem");
		Child<ButtonBuyPremium>(game.village, "ButtonBuyPremium");
		for (int i = 1; i <= 3; i++)
		{
			buttonChooseSkill choose = Child<buttonChooseSkill>(game.popupSkillPrefab, "buttonChooseSkill" + i);
			choose.skillLevel = i;
			choose.mPopup = game.popupSkillPrefab;
		}
		Child<buttonVisitForum>(options, "buttonVisitForum");
		Child<ButtonMoreGame>(options, "ButtonMoreGame").url = "http://www.studio.example";
	}

	/// <summary>The stats' tabs and the page each opens, with its paging buttons; the counts stand on the first page, the gold on the screen.</summary>
	static void BuildStats(Stats stats)
	{
		foreach (System.Reflection.FieldInfo f in typeof(Stats).GetFields())
			if (f.GetValue(stats) is Component count && f.Name != "goldPlayer") count.transform.parent = stats.menu[0];
		for (int i = 0; i < stats.buttonTab.Length; i++) stats.buttonTab[i].menuType = i;
		System.Type[] pages = { typeof(OtherStats), typeof(HerosStatView), typeof(LegendaryWeapons), typeof(CatalogWeapons), typeof(BestWeapons) };
		for (int i = 0; i < pages.Length; i++)
		{
			SceneFill.Add(stats.menu[i].gameObject, pages[i]);
			SceneFill.Fill(stats.menu[i].gameObject);
			foreach (buttonStatPagination nav in stats.menu[i].GetComponentsInChildren<buttonStatPagination>(true))
				nav.direction = nav.name == "buttonNavNext" ? 1 : -1;
		}
	}
}
