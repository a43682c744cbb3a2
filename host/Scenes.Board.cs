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
		// a magic weapon's effect sets the sorting layer of its trail
		SceneFill.Carries["Board.magicWeaponParticles"] = new[] { typeof(TrailSortingLayer), typeof(TrailRenderer) };
	}

	static partial void BuildBoard(Game game)
	{
		game.gameViewPrefab.board.gameObject.AddComponent<SlotNames>();
		// the falling water drop takes no touch; the moulds' rail waits below the board
		UnityEngine.Object.Destroy(game.gameViewPrefab.board.waterDrop.GetComponent<BoxCollider2D>());
		game.gameViewPrefab.board.slotMolds.transform.localPosition = new Vector3(0.5f, -3.5f, 0f);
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
