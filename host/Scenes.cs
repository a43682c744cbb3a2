// The host's builders of the two scenes, "splash" and "GameScene": what Unity's editor supplied.
// Each creates the root objects that the game's code looks up, lets the engine stand-in fill the
// serialized fields left null (SceneFill), sets the few editor values that a job reads, and wakes
// the objects in the order the code needs. No layout, no art.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Called when the game scene's camera is awake, before the rest wakes (tests start the singletons again here, as at a new launch).</summary>
	public static Action BeforeWake;

	public static void Register()
	{
		if (Engine.Scenes.Count > 0) return;
		Engine.Scenes.Add(new KeyValuePair<string, Action>("splash", BuildSplash));
		Engine.Scenes.Add(new KeyValuePair<string, Action>("GameScene", BuildGame));
		Editor();
	}

	/// <summary>The editor's values that the code relies on: prefab references, array lengths, empty fields.</summary>
	static void Editor()
	{
		foreach (string f in new[] { "Game.popupBubbleGuard", "Game.popupBubbleAdventurer", "Game.popupGold", "Game.popupBetInit",
			"ScreenManager.fullAdView", "ScreenManager.bankView", "Academy.skillView",
			"ItemManager.mineral", "ItemManager.gem", "ItemManager.mold", "ItemManager.stone", "ItemManager.booster", "ItemManager.collectible",
			"Board.magicParticleSystem", "Board.waterDrop", "Board.slotBurn" })
			SceneFill.PrefabFields.Add(f);
		foreach (string f in new[] { "Game.board", "Game.currentPopup", "Game.musicManager", "Session.currentPopupTuto" })
			SceneFill.Skipped.Add(f);
		foreach (KeyValuePair<string, Type> c in new Dictionary<string, Type> {
			{ "ItemManager.mineral", typeof(Mineral) }, { "ItemManager.gem", typeof(Gem) }, { "ItemManager.stone", typeof(Stone) },
			{ "ItemManager.booster", typeof(Booster) }, { "ItemManager.collectible", typeof(Collectible) },
			{ "BGTop.sun", typeof(Light) }, { "BGTop.moon", typeof(Light) }, { "Chest.mLock", typeof(Rigidbody2D) },
			{ "PopupItem.buttonBuy", typeof(Button) }, { "PopupItem.buttonBuyAll", typeof(Button) }, { "PopupItem.buttonSell", typeof(Button) },
			{ "PopupItem.buttonUse", typeof(Button) }, { "PopupSkill.buttonBuy", typeof(Button) }, { "PopupNpcSpecials.npcTransform", typeof(Animator) },
			{ "RecapAdventurer.adventurerTransform", typeof(Rigidbody2D) }, { "SlotMerchant.price", typeof(IncrementalText) },
			{ "TuesdayTimeLeft", typeof(TextMesh) }, { "TrailSortingLayer", typeof(TrailRenderer) }, { "Npc", typeof(Animator) } })
			SceneFill.Carries[c.Key] = new[] { c.Value };
		SceneFill.Hit.Add("Element");
		SceneFill.Hit.Add("Npc");
		SceneFill.ArrayLengths["XpGauge.stars"] = 5;
		SceneFill.ArrayLengths["Session.npcPrefabs"] = 24;
		EditorBoard(); EditorCustomers(); EditorDay(); EditorShop(); EditorVillage(); EditorServices(); EditorTutorial();
		SceneFill.ArrayLengths["Village.npcsSprites"] = 24;
		SceneFill.ArrayLengths["TileSpriteManager.boostIcon"] = 12;
		SceneFill.ArrayLengths["Inventory.slotsMerchantPosition"] = 14;
		SceneFill.ArrayLengths["QuestPanel.currentQuests"] = 3;
	}

	static GameObject Camera(params Type[] types)
	{
		GameObject cam = SceneFill.SceneObject("Main Camera", null, typeof(Camera));
		foreach (Type t in types) cam.AddComponent(t);
		cam.transform.position = new Vector3(0, 0, -10);
		return cam;
	}

	static void BuildSplash()
	{
		GameObject cam = Camera(typeof(SplashScene));
		SceneFill.Fill(cam);
		cam.SetActive(true);
	}

	static T Root<T>(string name) where T : Component
	{
		GameObject go = SceneFill.SceneObject(name, null);
		return (T)SceneFill.Add(go, typeof(T));
	}

	static void BuildGame()
	{
		GameObject cam = Camera(typeof(Game), typeof(ScreenManager), typeof(TileSpriteManager), typeof(ItemManager));
		Game game = cam.GetComponent<Game>();
		List<Component> roots = new List<Component>
		{
			Root<SoundManager>("SoundManager"), Root<PopupManager>("PopupManager"),
			(game.session = Root<Session>("Session")), (game.village = Root<Village>("Village")),
			(game.bubbleManager = Root<BubbleManager>("BubbleManager")), (game.questPanel = Root<QuestPanel>("QuestPanel")),
			Root<MainTitle>("MainTitle"), Root<EventsListener>("EventsListener"), Root<ChartboostEventListener>("ChartboostEventListener"),
		};
		SceneFill.Fill(cam);
		foreach (Component c in roots) SceneFill.Fill(c.gameObject);
		SetEditorValues(game);
		BuildBoard(game); BuildCustomers(game); BuildDay(game); BuildShop(game); BuildVillage(game); BuildServices(game); BuildTutorial(game);
		// Game.Awake finds the sound and popup managers, and runs before QuestPanel.Awake; Game.Start
		// runs before MainTitle.Start as the camera wakes first.
		roots[0].gameObject.SetActive(true);
		roots[1].gameObject.SetActive(true);
		cam.SetActive(true);
		if (BeforeWake != null) BeforeWake();
		foreach (Component c in roots) c.gameObject.SetActive(true);
	}

	// Each job's editor values, in its own file (Scenes.<Job>.cs): settings before the fill, then the scene's objects after it.
	static partial void EditorBoard(); static partial void BuildBoard(Game game);
	static partial void EditorCustomers(); static partial void BuildCustomers(Game game);
	static partial void EditorDay(); static partial void BuildDay(Game game);
	static partial void EditorShop(); static partial void BuildShop(Game game);
	static partial void EditorVillage(); static partial void BuildVillage(Game game);
	static partial void EditorServices(); static partial void BuildServices(Game game);
	static partial void EditorTutorial(); static partial void BuildTutorial(Game game);

	/// <summary>An object the editor put under another one (a button inside a popup prefab ...), filled.</summary>
	public static T Child<T>(Component parent, string name) where T : Component
	{
		return (T)SceneFill.Child(parent, name, typeof(T));
	}

	static void SetEditorValues(Game game)
	{
		Village village = game.village;
		foreach (KeyValuePair<VillageButtonTitle, string> b in new Dictionary<VillageButtonTitle, string> {
			{ village.btPlay, "play" }, { village.btAcademy, "academy" }, { village.btStats, "stats" },
			{ village.btQuest, "quests" }, { village.btBank, "bank" }, { village.btShop, "shop" } })
		{
			b.Key.action = b.Value;
			b.Key.title.text = b.Value;
		}
		for (int i = 0; i < game.session.npcPrefabs.Length; i++) game.session.npcPrefabs[i].name = "Npc" + i;
	}
}
