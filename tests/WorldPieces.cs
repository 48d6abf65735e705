// The level's prefab catalogue that the world's tests share: the collectibles and the key door that a Tiled
// marker spawns, each built as its prefab holds it.
using UnityEngine;

public static class WorldPieces
{
	// A sound asset with one clip, as the prefabs' audio fields hold.
	public static AudioFiles Sound(string name)
	{
		AudioFiles sound = ScriptableObject.CreateInstance<AudioFiles>();
		sound.audioClip = new[] { AudioClip.Create(name, 22050, 1, 44100, false) };
		return sound;
	}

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
		return (Host.NewPrefab("Spark"), new AnimationCurve(), Sound(name));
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
		key.pickedUpAudio = Sound("key");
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
		door.openDoorAudio = Sound("door");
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

	// The level's catalogue of what its markers spawn.
	public static LevelDataHolder Holder()
	{
		LevelDataHolder holder = new GameObject("LevelDataHolder").AddComponent<LevelDataHolder>();
		holder.orb = Orb();
		holder.tear = Tear();
		holder.key = Key();
		holder.door = KeyDoor();
		return holder;
	}
}
