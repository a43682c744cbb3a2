// Editor values of the customers job: the flags of each NPC prefab (guards 0-1, heroes, bosses, the adventurer 23)
// and the scripts the editor put on the dragon and the adventurer.
using UnityEngine;

public static partial class Scenes
{
	static partial void BuildCustomers(Game game)
	{
		Npc[] npcs = game.session.npcPrefabs;
		for (short i = 0; i < npcs.Length; i++)
		{
			npcs[i].isAdventurer = i == Constants.ADVENTURER_ID;
			npcs[i].isHero = i > 1 && !npcs[i].isAdventurer;
			npcs[i].isBoss = Constants.isABoss(i);
		}
		SceneFill.Add(npcs[Constants.BOSS_DRAGON].gameObject, typeof(BossDragon));
		SceneFill.Add(npcs[Constants.ADVENTURER_ID].gameObject, typeof(Adventurer));
		SceneFill.Fill(npcs[Constants.BOSS_DRAGON].gameObject);
		SceneFill.Fill(npcs[Constants.ADVENTURER_ID].gameObject);
	}
}
