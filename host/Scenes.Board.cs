// The forge board's editor values: the board's slots get the names a player types (Slot0 to Slot29,
// row-major as Board indexes them, from the top-left corner); its weapon prefabs carry their Weapon.
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void EditorBoard()
	{
		// each weapon prefab of the board carries its Weapon beside its own script
		foreach (string w in new[] { "sword", "armor", "axe", "claw", "mace", "shield", "shieldBlade", "shovel", "spear", "stick" })
			SceneFill.Carries["Board." + w + "Prefab"] = new[] { typeof(Weapon) };
	}

	static partial void BuildBoard(Game game)
	{
		game.gameViewPrefab.board.gameObject.AddComponent<SlotNames>();
	}
}

/// <summary>Host part of the board prefab: names each slot that Board.Awake made after its index.</summary>
public class SlotNames : MonoBehaviour
{
	void Start()
	{
		foreach (Slot slot in GetComponentsInChildren<Slot>(true)) slot.name = "Slot" + slot.getIndex();
	}
}
