// The village screens' and services' editor values: the options page's check boxes and buttons
// (options_<action>), the village's options button, the quests' claim buttons, the gold and gem
// popup's frame, the skill popup's level explanations, the academy's reset button and its price, Korek's button and his chest's type and
// price in gems, the stats' page tabs, the thief's mission, confirm and reward buttons (wired to their popup), the bet popup's raise, cancel and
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
		SceneFill.Carries["Quest.buttonReclame"] = new[] { typeof(buttonReclameQuest) };
	}

	static partial void BuildVillage(Game game)
	{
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
		for (int i = 0; i < screens.statsPrefab.buttonTab.Length; i++) screens.statsPrefab.buttonTab[i].menuType = i;
		PopupBetInit bet = game.popupBetInit;
		buttonAddBet addBet = Child<buttonAddBet>(bet, "buttonAddBet");
		addBet.betAddQte = 100;
		addBet.betAmount = bet.betAmountText;
		addBet.parentPopup = bet;
		Child<buttonCancelBet>(bet, "buttonCancelBet").parentPopup = bet;
		Child<buttonClosePopup>(bet, "buttonClosePopup").popup = bet.GetComponent<Popup>();
		Child<ButtonShareFacebook>(screens.bankView, "ButtonShareFacebook");
		Child<buttonVideoAds>(screens.bankView, "buttonVideoAds");
		Child<ButtonBuyInApp>(screens.bankView, "ButtonBuyInApp");
	}
}
