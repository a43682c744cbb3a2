// The tutorial's editor values: the close button inside the tutorial event popup, which carries a Popup;
// the back button of the board and of the village's screens.
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void EditorTutorial()
	{
		SceneFill.Carries["PopupTutoEvent"] = new[] { typeof(Popup) };
		// The reward popup (a level up in the tutorial's recap) closes by its OK button.
		SceneFill.Carries["PopupReward"] = new[] { typeof(Popup) };
		SceneFill.Carries["PopupReward.buttonOk"] = new[] { typeof(buttonClosePopup) };
		// Each weapon prefab carries its Weapon (the first weapon is forged in the tutorial).
		foreach (string w in new[] { "Sword", "Armor", "Axe", "Claw", "Mace", "Shield", "ShieldBlade", "Shovel", "Spear", "Stick" })
			if (!SceneFill.Carries.ContainsKey(w)) SceneFill.Carries[w] = new[] { typeof(Weapon) };
	}

	static partial void BuildTutorial(Game game)
	{
		Scenes.Child<buttonClosePopupWeapon>(game.popupWeaponPrefab, "btClosePopupWeapon").popup = game.popupWeaponPrefab;
		Scenes.Child<buttonClosePopup>(game.popupTutoEventPrefab, "btCloseTutoEvent").popup = game.popupTutoEventPrefab.GetComponent<Popup>();
		game.popupRewardPrefab.buttonOk.GetComponent<buttonClosePopup>().popup = game.popupRewardPrefab.GetComponent<Popup>();
		// The back button at the bottom left of the board and of the village's screens (buttonGameBack.Start places it by its parent).
		Scenes.Child<buttonGameBack>(game.gameViewPrefab.board, "buttonGameBack");
		ScreenManager screens = game.GetComponent<ScreenManager>();
		foreach (Component screen in new Component[] { screens.academyPrefab, screens.statsPrefab, screens.bankView, screens.optionsPrefab })
			Scenes.Child<buttonGameBack>(screen, "buttonGameBack");
	}
}
