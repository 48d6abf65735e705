// A boss room as its scene holds it, for the boss tests: a level scene (tests/Areas.cs) whose first room has the boss's
// manager with the boss, a door at each side, open until the fight starts, the zone at x 8 whose chain starts the
// fight, and the banner that names the boss. Zoe enters at x 4 facing right. Bosses of the base class (BossBaseManager)
// get their explosion and the item they leave from Boss.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class BossRoom
{
	public const string Name = "BossRoom";

	// Registers the room; boss builds the boss object (inactive until the fight starts) and what else the room holds;
	// more sets what the job's room adds to the manager and the trigger's chain.
	public static void Register(int bossId, Func<GameObject> boss, Action<BossManager> more = null)
	{
		Register<BossManager>(bossId, boss, more);
	}

	// The same with the room's own kind of manager (e.g. VicarManager).
	public static void Register<T>(int bossId, Func<GameObject> boss, Action<T> more = null) where T : BossManager
	{
		Areas.Register(Name, 1, new[] { Areas.Entrance(4f, 0) }, () =>
		{
			T manager = Build<T>(bossId, boss);
			more?.Invoke(manager);
		});
	}

	// The room's scene build, for a test that comes to it through the front end (FrontEnd.Open).
	public static Action Scene(int bossId, Func<GameObject> boss)
	{
		return Areas.Build(1, new[] { Areas.Entrance(4f, 0) }, () => Build<BossManager>(bossId, boss));
	}

	// The room's parts, inside a scene's build.
	public static T Build<T>(int bossId, Func<GameObject> boss) where T : BossManager
	{
		Banner();
		T manager = Level.New<T>("BossManager");
		manager.bossId = bossId;
		manager.bossDoors = new[] { Door(1f), Door(39f) };
		manager.roomTrigger = Areas.Chain<EventTriggerBossStart>("BossRoomTrigger", 8f, 2f).gameObject;
		manager.roomTrigger.GetComponent<EventTriggerEnter>().turnColliderOffOnTrigger = true;
		manager.bossObject = boss();
		return manager;
	}

	// Loads the room with the staff in the save, walks Zoe into the trigger and waits out the banner's fade in; a test
	// that follows the boss rather than her dodging turns on the debug menu's invincibility.
	public static void Enter(bool invincible = false)
	{
		Host.Start(Name);
		WalkIn(invincible);
	}

	// The same in the room loaded already.
	public static void WalkIn(bool invincible = false)
	{
		// The inventory holds what the save held when the room loaded.
		InventoryManager.instance.staff = SaveManager.instance.staff = 1;
		DebugManager.instance.godModeActive = invincible;
		Host.Seconds(1.5f);
		Areas.WalkRightTo(8f);
		Host.Seconds(2.5f);
	}

	// The banner: its texts and backdrop under the node it shows and hides.
	static void Banner()
	{
		EnterAreaScript banner = Level.New<EnterAreaScript>("EnterAreaScript");
		banner.parentNode = Menus.Child("Banner", banner.transform);
		banner.bgObject = Menus.Child("Backdrop", banner.parentNode.transform).AddComponent<Image>();
		banner.dropShadowText = Menus.Child("DropShadow", banner.parentNode.transform).AddComponent<Text>();
		banner.areaText = Menus.Child("AreaName", banner.parentNode.transform).AddComponent<Text>();
	}

	// A door of two pieces that part to let her through; it waits open (awaitClose) until the fight closes it.
	static BossDoorScript Door(float x)
	{
		GameObject go = new GameObject("BossDoor");
		go.transform.position = new Vector2(x, 2f);
		BossDoorScript door = Menus.Fill(go.AddComponent<BossDoorScript>());
		door.doorState = BossDoorScript.DoorStates.awaitClose;
		door.topPiece.transform.localPosition = new Vector2(0f, 1f);
		door.bottomPiece.transform.localPosition = new Vector2(0f, -1f);
		foreach (GameObject piece in new[] { door.topPiece, door.bottomPiece })
		{
			piece.layer = Level.GroundLayer;
			piece.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
		}
		door.leftEyes = new[] { Level.Sprite("EyeLeft0"), Level.Sprite("EyeLeft1") };
		door.rightEyes = new[] { Level.Sprite("EyeRight0"), Level.Sprite("EyeRight1") };
		return door;
	}

	// Whether the door stops her: both pieces back in place with their colliders on.
	public static bool Closed(BossDoorScript door)
	{
		return door.bottomPiece.GetComponent<BoxCollider2D>().enabled && door.topPiece.transform.localPosition.y < 1.01f;
	}

	// A boss of the base class standing on the floor at x, on the enemy layer the staff strikes, with its explosion
	// and the item it leaves at the given place.
	public static T Boss<T>(float x, int health, BossItemPickup.BossItems item, Vector2 itemAt) where T : BossBaseManager
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = new Vector2(x, 1.5f);
		go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 3f);
		T boss = go.AddComponent<T>();
		boss.sprRen = go.AddComponent<SpriteRenderer>();
		boss.anim = go.AddComponent<Animator>();
		boss.healthValue = health;
		boss.takeDamageAudio = Level.Sound("BossHit");
		boss.explodeAudio = Level.Sound("BossExplode", 2f);
		boss.bossExplode = Level.Prefab("BossExplosion");
		boss.bossExplode.SetActive(false);
		boss.bossItem = Level.Prefab("BossItem");
		boss.bossItem.AddComponent<SpriteRenderer>();
		boss.bossItem.AddComponent<BoxCollider2D>().isTrigger = true;
		boss.bossItem.AddComponent<BossItemPickup>().bossItem = item;
		boss.bossSpawnPos = new GameObject("BossItemSpawn").transform;
		boss.bossSpawnPos.position = itemAt;
		return boss;
	}

	// A swing of the staff at what stands in front of her: the key, then the message the swing's clip sends (the
	// stand-in fires no clip events), and the swing's end.
	public static void Swing()
	{
		Host.Tap(KeyCode.X);
		Host.Frames(2);
		if (pl_States.instance.state == pl_States.ZoeStates.usingStaff)
		{
			pl_Movement.instance.SendMessage("StartActualAttack");
		}
		Host.Seconds(0.5f);
	}

	// Frames until the condition holds, at most the seconds given; whether it held.
	public static bool Until(Func<bool> condition, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !condition(); i++)
		{
			Host.Frame();
		}
		return condition();
	}
}
