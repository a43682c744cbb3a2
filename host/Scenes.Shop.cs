// The shop's editor values: the inventory's tabs and back button, the item popup's close button.
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void EditorShop()
	{
	}

	static partial void BuildShop(Game game)
	{
		// The inventory prefab: each tab button carries its ButtonTab with its index (0 items, 1 boosters, 2 weapons), and the back button.
		Inventory inventory = game.inventoryPrefab;
		string[] tabs = { "tabItems", "tabBoosters", "tabWeapons" };
		for (int i = 0; i < tabs.Length; i++)
		{
			inventory.buttons[i].name = tabs[i];
			((ButtonTab)SceneFill.Add(inventory.buttons[i].gameObject, typeof(ButtonTab))).index = i;
		}
		Child<buttonInventoryBack>(inventory, "buttonInventoryBack");
		// The item popup prefab's close button.
		Child<buttonClosePopupItem>(game.popupItemPrefab, "buttonClosePopupItem").popup = game.popupItemPrefab;
	}
}
