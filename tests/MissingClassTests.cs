// The rules that live in the project's own classes that were missing, and that no job test reaches: each class is
// driven the way its callers drive it, and checked by what the player gets.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds its objects with Host.Build, runs frames or seconds, and then checks only what
/// the player would get: what is still shown, what the inventory holds and what the save file holds
/// after Reload.
/// </summary>
public class MissingClassTests : Scene
{
	/// <summary>
	/// The order here matters: Find looks up kindTypes[(int)kind] and Level looks up
	/// markers[(int)kind]. For example, CatacombsDoor is 2, which gives CatacombsDoorScript and the
	/// catacombsDoor marker.
	/// </summary>
	public enum Kind { LightningDoor, PendantDoor, CatacombsDoor, DungeonLock, Vine }

	/// <summary>
	/// The entries are in Kind's order, so that a Kind cast to int picks its script type.
	/// </summary>
	static readonly System.Type[] kindTypes = { typeof(BurnableDoor), typeof(BreakableDoor), typeof(CatacombsDoorScript), typeof(DungeonDoorLock), typeof(BurnableVine) };

	// The managers a level scene holds.
	static void Managers()
	{
		// The PlatformScript gets its SteamManager from a prefab, as Boot's managers do in
		// PlatformTests.
		new GameObject("PlatformScript").AddComponent<PlatformScript>().steamManager = Host.NewPrefab("SteamManager");
		new GameObject("SystemSaveSettings").AddComponent<SystemSaveSettings>();
		new GameObject("SaveManager").AddComponent<SaveManager>();
		new GameObject("InventoryManager").AddComponent<InventoryManager>();
		new GameObject("InputManager").AddComponent<InputManager>();
	}

	// A fresh start of the game that loads the slot file back.
	void Reload()
	{
		// Restart drops every object, so nothing from before can survive in memory. Load must come
		// after Managers, because SaveManager.instance exists only once Managers has run. Whatever
		// the assertions see after this line must have come from the slot file.
		Restart();
		Host.Build(Managers);
		SaveManager.instance.Load();
	}

	/// <summary>
	/// The Rigidbody2D gives the trigger colliders of doors, pickups and checkpoints a body to
	/// report contact with. Kinematic keeps gravity from moving the player out of place.
	/// </summary>
	static GameObject Player(Vector2 at)
	{
		GameObject zoe = new GameObject("Zoe");
		zoe.layer = 11;
		zoe.transform.position = at;
		zoe.AddComponent<BoxCollider2D>();
		zoe.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		return zoe;
	}

	/// <summary>
	/// The step sits alone on an object named after its type, and the tests call Trigger on it
	/// directly.
	/// </summary>
	static T Step<T>() where T : EventBase
	{
		return new GameObject(typeof(T).Name).AddComponent<T>();
	}

	// Two of a kind, ids 4 at x 0 and 5 at x 10. Doors come from the level's markers (LevelSpawnHolder sets the id
	// right after Instantiate); the lock and the vine are placed in the scene.
	static void Level(Kind kind)
	{
		// The lightning and pendant door prefabs get solid colliders. The catacombs door gets a
		// trigger, because the test opens it by walking the player into it.
		LevelDataHolder holder = new GameObject("LevelDataHolder").AddComponent<LevelDataHolder>();
		holder.lightningDoor = Prefab<BurnableDoor>(false);
		holder.pendantDoor = Prefab<BreakableDoor>(false);
		holder.catacombsDoor = Prefab<CatacombsDoorScript>(true);
		LevelSpawnHolder.TypeOfObjects[] markers = { LevelSpawnHolder.TypeOfObjects.lightningDoor, LevelSpawnHolder.TypeOfObjects.pendantDoor, LevelSpawnHolder.TypeOfObjects.catacombsDoor };
		// Ids 4 and 5 land at x 0 and x 10. Only id 4 is opened, so id 5 still being there after
		// loading shows that the save keeps each id on its own and not the whole kind.
		for (int id = 4; id <= 5; id++)
		{
			GameObject go = new GameObject(kind.ToString());
			go.transform.position = new Vector3((id - 4) * 10f, 0f, 0f);
			if (kind == Kind.DungeonLock)
			{
				go.AddComponent<DungeonDoorLock>().puzzleId = id;
			}
			else if (kind == Kind.Vine)
			{
				go.AddComponent<BurnableVine>().vineId = id;
			}
			else
			{
				LevelSpawnHolder marker = go.AddComponent<LevelSpawnHolder>();
				// markers has three entries and is reached only for the first three kinds.
				// DungeonLock and Vine take the branches above.
				marker.objectType = markers[(int)kind];
				marker.doorIndex = id;
			}
		}
	}

	/// <summary>
	/// The prefab is named after the script it carries.
	/// </summary>
	static GameObject Prefab<T>(bool trigger) where T : Component
	{
		GameObject prefab = Host.NewPrefab(typeof(T).Name);
		prefab.AddComponent<BoxCollider2D>().isTrigger = trigger;
		prefab.AddComponent<T>();
		return prefab;
	}

	// The shown object of this kind near x, or null.
	static Component Find(Kind kind, float x)
	{
		// FindObjectsOfType without its inactive flag skips deactivated objects, so a door that
		// hides itself counts as gone. The 2-unit window keeps x 0 and x 10 from ever matching
		// each other.
		return Object.FindObjectsOfType(kindTypes[(int)kind]).Cast<Component>().FirstOrDefault(c => Mathf.Abs(c.transform.position.x - x) < 2f);
	}

	[Theory]
	[InlineData(Kind.LightningDoor)]
	[InlineData(Kind.PendantDoor)]
	[InlineData(Kind.CatacombsDoor)]
	[InlineData(Kind.DungeonLock)]
	[InlineData(Kind.Vine)]
	public void OpensOnlyAsItsCallerOpensItAndStaysOpenAfterSavingAndLoading(Kind kind)
	{
		Host.Build(() =>
		{
			Managers();
			Level(kind);
		});
		// These frames let the markers spawn their doors and let Start run before anything is
		// looked up.
		Host.Frames(3);
		Component target = Find(kind, 0f);
		switch (kind)
		{
			// ReceiveDamage(1, 1) is the call that lightning and energy orbs make.
			case Kind.LightningDoor:
				((BurnableDoor)target).ReceiveDamage(1, 1);
				break;
			case Kind.PendantDoor:
				((BreakableDoor)target).BreakDoor();
				break;
			case Kind.CatacombsDoor:
				// Walking in without the key leaves it shut; walking in again with it opens it.
				GameObject zoe = Player(target.transform.position);
				Host.Frames(3);
				Assert.NotNull(Find(kind, 0f));
				zoe.SetActive(false);
				Host.Frames(2);
				InventoryManager.instance.catacombsKey = 1;
				zoe.SetActive(true);
				break;
			case Kind.DungeonLock:
				EventOpenDungeonLock open = Step<EventOpenDungeonLock>();
				open.doorLock = (DungeonDoorLock)target;
				open.Trigger();
				break;
			case Kind.Vine:
				EventSetFireToVine fire = Step<EventSetFireToVine>();
				fire.vineToBurn = (BurnableVine)target;
				fire.Trigger();
				break;
		}
		// 1.5 seconds is more than the burn needs: BurningDoor... below shows the door gone by 1.1
		// seconds.
		Host.Seconds(1.5f);
		Assert.Null(Find(kind, 0f));
		// The catacombs key is an item: it is kept.
		Assert.Equal(kind == Kind.CatacombsDoor ? 1 : 0, InventoryManager.instance.catacombsKey);

		// After Reload only the level is rebuilt, because the managers came back with Reload. Id 4
		// must stay hidden because of the file alone.
		SaveManager.instance.Save();
		Reload();
		Host.Build(() => Level(kind));
		Host.Frames(3);
		Assert.Null(Find(kind, 0f));
		Assert.NotNull(Find(kind, 10f));
	}

	// Lightning and energy orbs call ReceiveDamage; the Valo projectile starts StartBurning by its name.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BurningDoorLetsThePlayerThroughAtOnceAndIsGoneAfterASecond(bool startedByName)
	{
		// The door is built by hand with puzzle id 9, so the saved list can be matched exactly.
		BurnableDoor door = null;
		Host.Build(() =>
		{
			Managers();
			door = new GameObject("LightningDoor").AddComponent<BurnableDoor>();
			door.gameObject.AddComponent<BoxCollider2D>();
			door.puzzleId = 9;
		});
		// One frame lets the door's Start run before it is hit.
		Host.Frame();
		if (startedByName)
		{
			// This starts the coroutine by its string name, the way the projectile does, so the
			// name must keep matching the method.
			door.StartCoroutine("StartBurning");
		}
		else
		{
			door.ReceiveDamage(1, 1);
		}
		// The line from x -2 to x 2 crosses the door at the origin. Nothing is hit in the same
		// frame that burning starts, so the way is open at once.
		Assert.False(Physics2D.Linecast(new Vector2(-2f, 0f), new Vector2(2f, 0f)));
		// The door is still active at 0.8 seconds and inactive at 1.1 seconds, so it goes away
		// somewhere in that span.
		Host.Seconds(0.8f);
		Assert.True(door.gameObject.activeSelf);
		Host.Seconds(0.3f);
		Assert.False(door.gameObject.activeSelf);
		// The save holds the puzzle id once: [9].
		Assert.Equal(new[] { 9 }, SaveManager.instance.savedPuzzleVariables);
	}

	[Fact]
	public void BrokenBarrelReleasesTheCollectibleHiddenInIt()
	{
		GameObject barrel = null, orb = null;
		Host.Build(() =>
		{
			barrel = new GameObject("Barrel");
			// The barrel sits on the Punchable layer, like the barrels the staff hits.
			barrel.layer = LayerMask.NameToLayer("Punchable");
			barrel.AddComponent<BoxCollider2D>();
			barrel.AddComponent<Destroyable>();
			orb = new GameObject("Orb");
			orb.transform.position = new Vector3(0.2f, 0.1f, 0f);
			orb.AddComponent<AddCollectibleToBoxOrBarrelOnCollision>();
		});
		Host.Frame();
		// After one frame the orb is inactive, hidden inside the barrel it overlaps.
		Assert.False(orb.activeSelf);

		// The staff's hit (pl_AttackMagic.HitGameObject).
		barrel.GetComponent<Destroyable>().ReceiveDamage(1, 0);
		Host.Frame();
		// Unity's == reports a destroyed object as null even though the C# reference remains, so
		// this checks that the barrel was destroyed.
		Assert.True(barrel == null);
		Assert.True(orb.activeSelf);
		// The orb comes back at the spot it was hidden, (0.2, 0.1), without being moved.
		Assert.Equal(new Vector3(0.2f, 0.1f, 0f), orb.transform.position);
	}

	[Fact]
	public void CloudTileTurnsSolidAgainHalfASecondAfterTheDrop()
	{
		CloudTiles tile = null;
		Host.Build(() =>
		{
			tile = new GameObject("CloudTile").AddComponent<CloudTiles>();
			tile.gameObject.layer = LayerMask.NameToLayer("LadderTopPlayerCheck");
			tile.gameObject.AddComponent<BoxCollider2D>();
		});
		Host.Frame();
		// What pl_Movement and GhostDuplicate look for under the feet.
		int standMask = 1 << LayerMask.NameToLayer("LadderTopPlayerCheck");
		// The line runs from y 1 to y -1 through the tile at the origin, the way a check under the
		// feet would.
		Vector2 feet = new Vector2(0f, 1f), below = new Vector2(0f, -1f);

		// Down and jump on the tile (pl_Movement).
		tile.ChangeLayer();
		// At 0.4 seconds the tile has left the stand layer. At 0.6 seconds it is back. So the tile
		// returns between the two, about half a second after ChangeLayer.
		Host.Seconds(0.4f);
		Assert.False(Physics2D.Linecast(feet, below, standMask));
		Host.Seconds(0.2f);
		Assert.True(Physics2D.Linecast(feet, below, standMask));
	}

	[Fact]
	public void SavingAtACheckpointRunsItsEventFirstSoTheSaveHoldsWhatItChanged()
	{
		CheckpointScript checkpoint = null;
		// The scene is registered under this name so that Host.Start makes it the active scene,
		// which the save records as cp_area.
		Host.RegisterScene("Dungeon2", () =>
		{
			Managers();
			new GameObject("Main Camera").AddComponent<CameraScript>();
			new GameObject("Zoe").AddComponent<pl_Movement>();
			checkpoint = new GameObject("Checkpoint").AddComponent<CheckpointScript>();
			checkpoint.gameObject.AddComponent<SpriteRenderer>();
			checkpoint.checkpointId = 7;
			EventSetSaveEvent raiseWater = Step<EventSetSaveEvent>();
			// 900 is an id no other step writes, so finding it in the save can only come from this
			// step.
			raiseWater.eventId = 900;
			checkpoint.eventOnActivation = raiseWater;
		});
		Host.Start("Dungeon2");

		// The popups' "Save" entry (CheckpointPopup, CheckpointWarpManager).
		checkpoint.SaveCheckPoint();
		Reload();
		Assert.Contains(900, SaveManager.instance.savedEventVariables);
		Assert.Equal(7, SaveManager.instance.litCheckpointId);
		Assert.Equal("Dungeon2", SaveManager.instance.cp_area);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void CheckpointShowsItsWarpSpriteWhenTheSaveHoldsItAsWarp(bool warpable)
	{
		Host.Build(Managers);
		if (warpable)
		{
			SaveManager.instance.warpableCheckpoints.Add(3);
		}
		// The checkpoint list is written to the slot file and read back, so the checkpoint built
		// afterwards sees only what was loaded.
		SaveManager.instance.Save();
		Reload();
		// Two separate sprites, so Assert.Same can tell which one the checkpoint set.
		Sprite normal = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		Sprite warp = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		SpriteRenderer look = null;
		Host.Build(() =>
		{
			// The SpriteRenderer is added before CheckpointScript and already holds the normal
			// sprite, so it is there when the checkpoint starts.
			look = new GameObject("Checkpoint").AddComponent<SpriteRenderer>();
			look.sprite = normal;
			CheckpointScript checkpoint = look.gameObject.AddComponent<CheckpointScript>();
			checkpoint.checkpointId = 3;
			checkpoint.warpSprite = warp;
		});
		// One frame lets the checkpoint's Start compare its id 3 with the loaded warp list.
		Host.Frame();
		Assert.Same(warpable ? warp : normal, look.sprite);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void UpAtACheckpointOpensTheAreaPopupOnlyWhileThePlayerStandsAtIt(bool walkedAway)
	{
		GameObject zoe = null;
		CheckpointPopup popup = null;
		Host.Build(() =>
		{
			Managers();
			zoe = Player(Vector2.zero);
			zoe.AddComponent<SpriteRenderer>();
			zoe.AddComponent<pl_States>();
			CheckpointScript checkpoint = new GameObject("Checkpoint").AddComponent<CheckpointScript>();
			checkpoint.gameObject.AddComponent<SpriteRenderer>();
			BoxCollider2D area = checkpoint.gameObject.AddComponent<BoxCollider2D>();
			area.isTrigger = true;
			// The area is 2 wide at the origin, so it reaches x -1 to x 1. The player at x 0 is
			// inside it, and at x 6 is outside it.
			area.size = new Vector2(2f, 3f);
			popup = new GameObject("CheckpointPopup").AddComponent<CheckpointPopup>();
			popup.parentNode = new GameObject("PopupNode").transform;
			popup.navigationTexts = new[] { "Save", "SaveAndChange" }.Select(n => new GameObject(n).AddComponent<Text>()).ToArray();
		});
		Host.Frames(3);
		if (walkedAway)
		{
			zoe.transform.position = new Vector3(6f, 0f, 0f);
			// These frames let the physics report that the player has left the trigger.
			Host.Frames(3);
		}
		Tap(KeyCode.UpArrow, 2);
		// The node's y is 0 when the popup is showing and 720 when it is not. The test never sets
		// 720, so that value comes from the popup itself.
		Assert.Equal(walkedAway ? 720f : 0f, popup.parentNode.localPosition.y);
		Assert.Equal(walkedAway ? pl_States.ZoeStates.navigating : pl_States.ZoeStates.menu, pl_States.instance.state);
	}

	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void CentralParallaxChoiceIsKeptWhenBackgroundsAreTurnedBackOn(int removeBackground)
	{
		GameObject town = null, fortress = null;
		EventCentralParallax toFortress = null;
		Host.Build(() =>
		{
			Managers();
			CameraScript cam = new GameObject("Main Camera").AddComponent<CameraScript>();
			town = new GameObject("TownLayer");
			fortress = new GameObject("FortressLayer");
			fortress.SetActive(false);
			cam.backgroundLayers.AddRange(new[] { town, fortress });
			toFortress = Step<EventCentralParallax>();
			toFortress.layersToShow = new[] { fortress };
			toFortress.layersToHide = new[] { town };
		});
		// The setting is changed after Build, so only the call below switches layers the way
		// CameraScript does at start.
		SystemSaveSettings.instance.removeBackground = removeBackground;
		if (removeBackground == 1)
		{
			// What CameraScript does at start with backgrounds off.
			CameraScript.instance.ManageOnOffParallax(false);
		}
		toFortress.Trigger();
		// When backgrounds are off, the fortress layer stays hidden, yet the town layer is still
		// hidden by the step.
		Assert.Equal(removeBackground == 0, fortress.activeSelf);
		Assert.False(town.activeSelf);

		// Backgrounds back on in the settings (PressOnOff).
		SystemSaveSettings.instance.removeBackground = 0;
		// Turning backgrounds back on must show the layer the step chose, not the town layer the
		// scene started with.
		CameraScript.instance.ManageOnOffParallax(true);
		Assert.True(fortress.activeSelf);
		Assert.False(town.activeSelf);
	}

	[Theory]
	[InlineData(BossItemPickup.BossItems.bossOne)]
	[InlineData(BossItemPickup.BossItems.bossTwo)]
	[InlineData(BossItemPickup.BossItems.bossThree)]
	[InlineData(BossItemPickup.BossItems.bossFour)]
	public void BossItemGoesToInventoryAndSaveAndFiresItsEvent(BossItemPickup.BossItems item)
	{
		GameObject reward = null, exit = null;
		Host.Build(() =>
		{
			Managers();
			exit = new GameObject("ExitOpen");
			// The exit starts inactive, so it can only be active later if EventActivate ran from
			// the pickup.
			exit.SetActive(false);
			EventActivate openExit = Step<EventActivate>();
			openExit.myObject = exit;
			reward = new GameObject("BossItem");
			reward.AddComponent<BoxCollider2D>().isTrigger = true;
			BossItemPickup pickup = reward.AddComponent<BossItemPickup>();
			pickup.bossItem = item;
			pickup.eventOnPickup = openExit;
			// The player at x 0.5 overlaps the reward's trigger from the first frame, so the
			// pickup happens without any movement.
			Player(new Vector2(0.5f, 0f));
		});
		Host.Frames(3);
		Assert.False(reward.activeSelf);
		Assert.True(exit.activeSelf);
		// There is a 1 only at the item's index. For example, bossThree is 2, which gives [0, 0,
		// 1, 0]. This depends on the four values being 0 to 3 in the order listed.
		int[] expected = Enumerable.Range(0, 4).Select(i => i == (int)item ? 1 : 0).ToArray();
		InventoryManager inventory = InventoryManager.instance;
		Assert.Equal(expected, new[] { inventory.bossOne, inventory.bossTwo, inventory.bossThree, inventory.bossFour });

		// Saved by the pickup itself.
		Reload();
		SaveManager save = SaveManager.instance;
		Assert.Equal(expected, new[] { save.bossOne, save.bossTwo, save.bossThree, save.bossFour });
	}

	[Fact]
	public void ToggleStepSwitchesEveryGravityPlatformOfTheRoom()
	{
		SpriteRenderer[] glows = new SpriteRenderer[2], broken = new SpriteRenderer[2];
		EventToggleGravityPlatforms off = null, on = null;
		Host.RegisterScene("Dungeon4", () =>
		{
			Managers();
			new GameObject("GravityPlatformManager").AddComponent<GravityPlatformManager>();
			for (int i = 0; i < 2; i++)
			{
				GravityPlatform platform = new GameObject("GravityPlatform").AddComponent<GravityPlatform>();
				glows[i] = new GameObject("Glow").AddComponent<SpriteRenderer>();
				broken[i] = new GameObject("Broken").AddComponent<SpriteRenderer>();
				// Each platform starts with its glow on and its broken sprite off, so both toggles
				// show a change.
				broken[i].enabled = false;
				// Private [SerializeField] fields, set as the scene file sets them; no script writes them.
				typeof(GravityPlatform).GetField("glow", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(platform, glows[i]);
				typeof(GravityPlatform).GetField("brokenSprite", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(platform, broken[i]);
			}
			off = Step<EventToggleGravityPlatforms>();
			off.activationType = EventToggleGravityPlatforms.ActivationTypes.deactivate;
			// on keeps the default ActivationTypes value, and the assertions below need that value
			// to turn the platforms back on.
			on = Step<EventToggleGravityPlatforms>();
		});
		// Starting the scene by name runs the room's setup in a scene called Dungeon4.
		Host.Start("Dungeon4");

		off.Trigger();
		// A single deactivate step reaches both platforms, with no list of platforms passed to it.
		Assert.All(glows, g => Assert.False(g.enabled));
		Assert.All(broken, b => Assert.True(b.enabled));
		on.Trigger();
		Assert.All(glows, g => Assert.True(g.enabled));
		Assert.All(broken, b => Assert.False(b.enabled));
	}

	// The dragon phase itself belongs to the Vicar job (J56); here, what the room holds before and after it.
	[Fact]
	public void VicarRoomStartsWithoutTheDragonAndTakesTheBossRoomSteps()
	{
		GameObject dragon = null;
		EventSaveBossDefeated defeated = null;
		Host.Build(() =>
		{
			Managers();
			dragon = new GameObject("Dragon");
			VicarManager room = new GameObject("VicarManager").AddComponent<VicarManager>();
			room.bossId = 6;
			room.bossObject = new GameObject("Vicar");
			room.dragonObject = dragon;
			// The empty door array gives the manager something to iterate over when it opens or
			// closes the doors.
			room.bossDoors = new BossDoorScript[0];
			defeated = Step<EventSaveBossDefeated>();
		});
		Host.Frame();
		// The dragon is built active, so VicarManager must hide it by its first frame.
		Assert.False(dragon.activeSelf);

		// The defeat step of every boss room reaches its manager through BossManager.instance.
		defeated.Trigger();
		// The defeat step saves boss id 6 once, through the manager it reaches.
		Assert.Equal(new[] { 6 }, SaveManager.instance.bossesDefeated);
	}
}
