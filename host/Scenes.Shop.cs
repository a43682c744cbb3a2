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
		// the shop stands where the camera goes to show it
		inventory.transform.position = new Vector3(9.85f, 1f, 0f);
		string[] tabs = { "tabItems", "tabBoosters", "tabWeapons" };
		for (int i = 0; i < tabs.Length; i++)
		{
			inventory.buttons[i].name = tabs[i];
			((ButtonTab)SceneFill.Add(inventory.buttons[i].gameObject, typeof(ButtonTab))).index = i;
		}
		Child<buttonInventoryBack>(inventory, "buttonInventoryBack");
		// The item popup prefab's close button.
		Child<buttonClosePopupItem>(game.popupItemPrefab, "buttonClosePopupItem").popup = game.popupItemPrefab;
		// The reward popup's chests: the normal and boss ones draw one item from ItemsData's chest column 1 or 2, the adventurer's five.
		PopupReward reward = game.popupRewardPrefab;
		reward.chestNormal.mType = 1;
		reward.chestBoss.mType = 2;
		reward.chestNormal.itemsPosition = new[] { reward.chestNormal.itemsPosition[0] };
		reward.chestBoss.itemsPosition = new[] { reward.chestBoss.itemsPosition[0] };
	}
}
