// What the world's tests share beside tests/Level.cs: the level's prefab catalogue (the collectibles and the key door
// that a Tiled marker spawns, each built as its prefab holds it), the HUD popup with the texts, and the closed pause
// menu that pickups and rooms report to.
using System.Collections.Generic;
using SuperTiled2Unity;
using UnityEngine;
using UnityEngine.UI;

public static class WorldPieces
{
	static GameObject Pickup<T>(string name) where T : Component
	{
		GameObject prefab = Host.NewPrefab(name);
		prefab.AddComponent<SpriteRenderer>();
		prefab.AddComponent<BoxCollider2D>().isTrigger = true;
		prefab.AddComponent<T>();
		GameObject glow = new GameObject("Glow");
		glow.transform.SetParent(prefab.transform);
		glow.AddComponent<SpriteRenderer>();
		glow.AddComponent<Glow>();
		return prefab;
	}

	// What an orb's and a tear's prefab hold beside their script: the spark, the wobble and the sound.
	static (GameObject, AnimationCurve, AudioFiles) Sparkle(string name)
	{
		return (Host.NewPrefab("Spark"), new AnimationCurve(), Level.Sound(name));
	}

	public static GameObject Orb()
	{
		GameObject prefab = Pickup<OrbScript>("Orb");
		OrbScript orb = prefab.GetComponent<OrbScript>();
		(orb.sparkAnimObject, orb.wobbleCurve, orb.pickedUpAudio) = Sparkle("orb");
		return prefab;
	}

	public static GameObject Tear()
	{
		GameObject prefab = Pickup<TearScript>("Tear");
		TearScript tear = prefab.GetComponent<TearScript>();
		(tear.sparkAnimObject, tear.wobbleCurve, tear.pickedUpAudio) = Sparkle("tear");
		return prefab;
	}

	public static GameObject Key()
	{
		GameObject prefab = Pickup<ItemPickup>("Key");
		ItemPickup key = prefab.GetComponent<ItemPickup>();
		key.itemType = ItemPickup.ItemTypes.key;
		key.itemNameId = string.Empty;
		key.itemDescriptionId = string.Empty;
		key.pickedUpAudio = Level.Sound("key");
		return prefab;
	}

	// The gate's trigger is on its root; its two solid halves stop the player until they part.
	public static GameObject KeyDoor()
	{
		GameObject prefab = Host.NewPrefab("KeyDoor");
		prefab.AddComponent<BoxCollider2D>().isTrigger = true;
		prefab.GetComponent<BoxCollider2D>().size = new Vector2(4f, 4f);
		LockedKeyDoorScript door = prefab.AddComponent<LockedKeyDoorScript>();
		door.lockAnimation = Host.NewPrefab("LockOpening");
		door.openDoorAudio = Level.Sound("door");
		door.horizontalDoors = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			door.horizontalDoors[i] = new GameObject("Half" + i);
			door.horizontalDoors[i].transform.SetParent(prefab.transform);
			door.horizontalDoors[i].transform.localPosition = new Vector3(0f, i == 0 ? 1f : -1f, 0f);
			door.horizontalDoors[i].layer = 8;
			door.horizontalDoors[i].AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
		}
		door.lockObject = new GameObject("Lock");
		door.lockObject.transform.SetParent(prefab.transform);
		return prefab;
	}

	// A Tiled object with its custom property, as the importer leaves it after IdToObject has read the property.
	public static GameObject Marker(string property, int value, float x, float y, Transform layer = null)
	{
		GameObject marker = new GameObject(property);
		marker.AddComponent<SuperObject>().m_TiledName = property;
		marker.transform.SetParent(layer);
		marker.transform.position = new Vector3(x, y, 0f);
		Level.New<IdToObject>("Importer").HandleCustomProperties(marker, new Dictionary<string, string> { { property, value.ToString() } });
		return marker;
	}

	// A wall light: its flame, the light sprite it tints (a grandchild) and the animator that plays the lit flame.
	public static GameObject CatacombsLight()
	{
		GameObject prefab = Host.NewPrefab("CatacombsLight");
		prefab.AddComponent<Animator>();
		CatacombsLight light = prefab.AddComponent<CatacombsLight>();
		light.flameObject = Level.Child("Flame", prefab.transform);
		Level.Child("LightSprite", light.flameObject.transform).AddComponent<SpriteRenderer>();
		light.burningFlame = Level.Sound("BurningFlame");
		return prefab;
	}

	// A zone over the floor at x that runs the step after it once, when Zoe walks in.
	public static T Zone<T>(string name, float x, float width) where T : EventBase
	{
		GameObject zone = new GameObject(name);
		zone.transform.position = new Vector2(x, 3f);
		zone.AddComponent<BoxCollider2D>().size = new Vector2(width, 6f);
		EventTriggerEnter enter = zone.AddComponent<EventTriggerEnter>();
		enter.turnColliderOffOnTrigger = true;
		T step = zone.AddComponent<T>();
		enter.nextInLine = step;
		return step;
	}

	// The level's catalogue of what its markers spawn.
	public static LevelDataHolder Holder()
	{
		LevelDataHolder holder = new GameObject("LevelDataHolder").AddComponent<LevelDataHolder>();
		holder.orb = Orb();
		holder.tear = Tear();
		holder.key = Key();
		holder.door = KeyDoor();
		holder.catacombsLight = CatacombsLight();
		return holder;
	}

	// A level (tests/Level.cs) with the popup, the closed pause menu and the catalogue of what its markers spawn.
	public static void Build(float zoeX)
	{
		Level.Build(zoeX);
		Popups();
		Pause();
		Holder();
	}

	// The HUD's message popup and the language texts it shows.
	public static InfoPopup Popups()
	{
		Level.New<TranslationsManager>("TranslationsManager");
		InfoPopup popup = Level.New<InfoPopup>("InfoPopup");
		popup.parentNode = Menus.Child("Popup", popup.transform);
		popup.smallNode = Menus.Child("Small", popup.parentNode.transform);
		popup.textSmall = popup.smallNode.AddComponent<Text>();
		popup.bigNode = Menus.Child("Big", popup.parentNode.transform);
		popup.textBig = popup.bigNode.AddComponent<Text>();
		Level.Inspector(popup, "featNode", Menus.Child("Feat", popup.parentNode.transform));
		popup.positiveSfx = Level.Sound("PopupPositive");
		popup.negativeSfx = Level.Sound("PopupNegative");
		popup.noSfx = Level.Sound("PopupNone");
		popup.popupSound = Level.Sound("Popup");
		return popup;
	}

	// The pause menu, closed: its page nodes, the map and settings prefabs it places, the inventory texts and the
	// player's marker on the map.
	public static PauseManager Pause()
	{
		PauseManager pause = Level.New<PauseManager>("PauseManager");
		pause.mapNode = Host.NewPrefab("MapPage");
		pause.settingsNode = Host.NewPrefab("SettingsPage");
		pause.hierarchyMapNode = Menus.Child("MapParent", pause.transform).transform;
		pause.hierarchySettingsNode = Menus.Child("SettingsParent", pause.transform).transform;
		pause.pauseNode = Menus.Child("PauseNode", pause.transform);
		Menus.Child("BG", pause.pauseNode.transform);
		Menus.Child("SlidePanel", pause.pauseNode.transform);
		pause.itemNameText = Menus.Child("ItemName", pause.pauseNode.transform).AddComponent<Text>();
		pause.itemDescText = Menus.Child("ItemDescription", pause.pauseNode.transform).AddComponent<Text>();
		pause.enoughOrbsForUpgradeText = Menus.Child("EnoughOrbs", pause.pauseNode.transform).AddComponent<Text>();
		pause.playerPositionMarker = Menus.Child("PlayerMarker", pause.pauseNode.transform).AddComponent<Image>();
		pause.completionistData = ScriptableObject.CreateInstance<CompletionistData>();
		return pause;
	}
}
