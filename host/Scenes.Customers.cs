// Editor values of the customers job: the flags of each NPC prefab (guards 0-1, heroes, bosses, the adventurer 23)
// the scripts the editor put on the dragon and the adventurer, the Weapon of each weapon prefab, the chest's place.
using UnityEngine;

public static partial class Scenes
{
	static partial void EditorCustomers()
	{
		// Each weapon prefab carries its Weapon beside its shape script.
		foreach (System.Type t in new[] { typeof(Sword), typeof(Armor), typeof(Shield), typeof(Mace), typeof(Axe), typeof(Claw), typeof(ShieldBlade), typeof(Shovel), typeof(Spear), typeof(Stick) })
			if (!SceneFill.Carries.ContainsKey(t.Name)) SceneFill.Carries[t.Name] = new[] { typeof(Weapon) };
		// The hero bubble's skip button is the "no thanks" button, which points back at its bubble.
		SceneFill.Carries["PopupBubble.buttonSkip"] = new[] { typeof(buttonNoThanks) };
		SceneFill.Skipped.Add("buttonNoThanks.popup");
	}

	static partial void BuildCustomers(Game game)
	{
		Npc[] npcs = game.session.npcPrefabs;
		for (short i = 0; i < npcs.Length; i++)
		{
			npcs[i].isAdventurer = i == Constants.ADVENTURER_ID;
			npcs[i].isHero = i > 1 && !npcs[i].isAdventurer;
			npcs[i].isBoss = Constants.isABoss(i);
			// a customer's box covers the standing figure, above its feet, where a dragged weapon is dropped
			BoxCollider2D box = npcs[i].GetComponent<BoxCollider2D>();
			box.size = new Vector2(1.5f, 2.5f);
			box.center = new Vector2(0f, 1f);
		}
		// the customers stand above the board
		game.gameViewPrefab.bgTop.transform.localPosition = new Vector3(0f, 5f, 0f);
		// the chest stands in front of the board, below its last row
		game.gameViewPrefab.board.btInventory.transform.localPosition = new Vector3(0f, 0f, -1f);
		foreach (PopupBubble bubble in new[] { game.popupBubbleWeaponnPrefab, game.popupBubbleGuard, game.popupBubbleAdventurer })
			if (bubble.buttonSkip.GetComponent<buttonNoThanks>() != null) bubble.buttonSkip.GetComponent<buttonNoThanks>().popup = bubble;
		SceneFill.Add(npcs[Constants.BOSS_DRAGON].gameObject, typeof(BossDragon));
		SceneFill.Add(npcs[Constants.ADVENTURER_ID].gameObject, typeof(Adventurer));
		SceneFill.Fill(npcs[Constants.BOSS_DRAGON].gameObject);
		SceneFill.Fill(npcs[Constants.ADVENTURER_ID].gameObject);
	}
}
