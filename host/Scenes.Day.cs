// Editor values of the end-of-day job: the recap's next button points back at its own recap (the adventurer's fight recap's too), the village's walkers,
// the game-over screen and its back button (also on the victory screen), the reward popup's Ok button.
using UnityEngine;

public static partial class Scenes
{
	static partial void EditorDay()
	{
		SceneFill.Skipped.Add("buttonRecapNext.recap");
		SceneFill.Skipped.Add("buttonRecapNext.recapAdventurer");
		SceneFill.Carries["RecapAdventurer.btNext"] = new[] { typeof(buttonRecapNext) };
		// the village walks in every customer of the new day (up to three in the queue and seven waiting)
		SceneFill.Carries["ScreenManager.gameoverPrefab"] = new[] { typeof(GameOverScreen) };
		if (!SceneFill.ArrayLengths.ContainsKey("Village.npcs")) SceneFill.ArrayLengths["Village.npcs"] = 10;
		// the reward popup (a chest after the recap) closes with its Ok button once the chest is open
		SceneFill.Carries["PopupReward"] = new[] { typeof(Popup) };
		SceneFill.Carries["PopupReward.buttonOk"] = new[] { typeof(buttonClosePopup) };
	}

	static partial void BuildDay(Game game)
	{
		ScreenManager screens = game.GetComponent<ScreenManager>();
		screens.recapPrefab.btRecapNext.recap = screens.recapPrefab;
		screens.recapAdventurerPrefab.btNext.GetComponent<buttonRecapNext>().recapAdventurer = screens.recapAdventurerPrefab;
		Child<buttonVictoryBack>(screens.gameoverPrefab, "buttonVictoryBack");
		Child<buttonVictoryBack>(screens.victoryPrefab, "buttonVictoryBack");
		game.popupRewardPrefab.buttonOk.GetComponent<buttonClosePopup>().popup = game.popupRewardPrefab.GetComponent<Popup>();
	}
}
