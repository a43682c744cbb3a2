// The tutorial's editor values: the close button inside the tutorial event popup, which carries a Popup.
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void EditorTutorial()
	{
		SceneFill.Carries["PopupTutoEvent"] = new[] { typeof(Popup) };
		// Each weapon prefab carries its Weapon (the first weapon is forged in the tutorial).
		foreach (string w in new[] { "Sword", "Armor", "Axe", "Claw", "Mace", "Shield", "ShieldBlade", "Shovel", "Spear", "Stick" })
			if (!SceneFill.Carries.ContainsKey(w)) SceneFill.Carries[w] = new[] { typeof(Weapon) };
	}

	static partial void BuildTutorial(Game game)
	{
		Scenes.Child<buttonClosePopupWeapon>(game.popupWeaponPrefab, "btClosePopupWeapon").popup = game.popupWeaponPrefab;
		Scenes.Child<buttonClosePopup>(game.popupTutoEventPrefab, "btCloseTutoEvent").popup = game.popupTutoEventPrefab.GetComponent<Popup>();
	}
}
