// The player's jobs: moving (J20), the staff (J21), magic (J22), the ability ring (J23) and pacifist mode (J26).
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Scene
{
	static Transform Zoe => pl_Movement.instance.transform;

	// A fresh level with Zoe at x, what the part needs besides, and what the loaded save holds; she lands first.
	void Start(float x, Action more = null, float floor = 0f, Action<SaveManager> save = null)
	{
		Restart();
		Host.Build(() =>
		{
			Level.Build(x, floor);
			more?.Invoke();
		});
		save?.Invoke(SaveManager.instance);
		Host.Seconds(0.5f);
	}

	// A fly that hovers around its place, with the health given.
	static FlyEnemy Fly(float x, float y, int health)
	{
		GameObject go = new GameObject("Fly");
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = new Vector2(x, y);
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		FlyEnemy fly = go.AddComponent<FlyEnemy>();
		fly.healthValue = health;
		fly.explosionEffect = Level.Prefab("Explosion");
		return fly;
	}

	// A swing of the staff: the key, then the message the swing's clip sends (the stand-in fires no clip events).
	static void Swing()
	{
		Host.Tap(KeyCode.X);
		Host.Frames(2);
		if (pl_States.instance.state == pl_States.ZoeStates.usingStaff)
		{
			pl_Movement.instance.SendMessage("StartActualAttack");
		}
		Host.Seconds(0.5f);
	}

	// Holds the keys for the seconds given, then lets go.
	static void Hold(float seconds, params KeyCode[] keys)
	{
		foreach (KeyCode key in keys)
		{
			Host.Press(key);
		}
		Host.Seconds(seconds);
		foreach (KeyCode key in keys)
		{
			Host.Release(key);
		}
		Host.Frames(2);
	}

	// The highest she gets within the seconds after the jump key goes down, held for the frames given.
	static float JumpPeak(int heldFrames)
	{
		float peak = Zoe.position.y;
		Host.Press(KeyCode.Return);
		for (int i = 0; i < 60; i++)
		{
			if (i == heldFrames)
			{
				Host.Release(KeyCode.Return);
			}
			Host.Frame();
			peak = Mathf.Max(peak, Zoe.position.y);
		}
		return peak;
	}

	[Fact]
	public void ZoeWalksJumpsCrouchesClimbsRidesAndSwims()
	{
		float floor = Level.StandY(0f);
		Start(5f, () => Level.Ground(12f, 2f, 2f, 4f, "Wall"));
		Assert.True(pl_Movement.instance.grounded);
		Hold(2f, KeyCode.RightArrow);
		Assert.InRange(Zoe.position.x, 9.5f, 10.5f);

		float tapped = JumpPeak(1);
		Assert.Equal(floor, Zoe.position.y, 0.1);
		float held = JumpPeak(30);
		Assert.True(pl_Movement.instance.grounded);
		Assert.Equal(floor, Zoe.position.y, 0.1);
		Assert.InRange(tapped, floor + 1f, floor + 3f);
		Assert.True(held > tapped + 2f, $"held {held}, tapped {tapped}");

		Hold(0.5f, KeyCode.LeftArrow);
		float x = Zoe.position.x;
		Hold(0.5f, KeyCode.DownArrow, KeyCode.RightArrow);
		Assert.Equal(x, Zoe.position.x, 0.01);

		Start(21f, () => Level.Ladder(20f, 8f));
		Hold(1f, KeyCode.UpArrow);
		Assert.Equal(pl_States.ZoeStates.climbing, pl_States.instance.state);
		Assert.True(Zoe.position.y > floor + 4f);
		Hold(1.5f, KeyCode.UpArrow);
		Host.Seconds(0.5f);
		Assert.Equal(pl_States.ZoeStates.navigating, pl_States.instance.state);
		Assert.Equal(Level.StandY(8f), Zoe.position.y, 0.1);

		GameObject platform = null;
		Start(5f, () =>
		{
			platform = Level.Ground(5f, 3f, 4f, 1f, "Platform");
			platform.AddComponent<ConstantMovement>().speed = 2f;
			platform.GetComponent<ConstantMovement>().direction = Vector3.right;
		}, 3.5f);
		float onPlatform = Zoe.position.x - platform.transform.position.x;
		Host.Seconds(2f);
		Assert.Equal(onPlatform, Zoe.position.x - platform.transform.position.x, 0.1);
		Assert.Equal(Level.StandY(3.5f), Zoe.position.y, 0.1);

		Start(5f, () => Level.Water(0f, 40f, 4f));
		Assert.True(pl_Movement.instance.inWater);
		Hold(1f, KeyCode.RightArrow);
		Assert.InRange(Zoe.position.x, 8f, 10f);
	}

	// Carried off by a moving ledge (layer 17) out of a ladder's rungs she never climbed, she keeps hanging.
	[Fact]
	public void ALedgeCarriesHerOutOfALadderSheNeverClimbed()
	{
		GameObject ledge = null;
		Start(4f, () =>
		{
			Level.Ladder(3f, 8f);
			ledge = new GameObject("Ledge");
			ledge.layer = 17;
			ledge.transform.position = new Vector2(4.9f, 3f);
			ledge.AddComponent<BoxCollider2D>().isTrigger = true;
			ledge.AddComponent<ConstantMovement>().direction = Vector3.right;
		}, save: save => save.pendant = 1);
		pl_Movement.instance.myHangingTrigger.AddComponent<HangingTrigger>();
		Tap(KeyCode.Return, 30);
		ledge.GetComponent<ConstantMovement>().speed = 2f;
		Host.Seconds(2f);
		Assert.Equal(pl_States.ZoeStates.hanging, pl_States.instance.state);
		Assert.Equal(ledge.transform.position.y - 1f, Zoe.position.y, 0.1);
	}

	[Fact]
	public void TheStaffHitsInFrontAndBehindAndBreaksABarrelButNotWhileCrouched()
	{
		FlyEnemy front = null, behind = null;
		GameObject barrel = null;
		Start(10f, () =>
		{
			front = Fly(11.3f, 1.25f, 2);
			behind = Fly(8.4f, 1.25f, 2);
			barrel = Level.Ground(8.5f, 0.5f, 1f, 1f, "Barrel");
			barrel.layer = LayerMask.NameToLayer("Punchable");
			barrel.AddComponent<Destroyable>();
		}, save: save => save.staff = 1);

		Swing();
		Assert.Equal(1, front.healthValue);
		Assert.Equal(2, behind.healthValue);
		Assert.Equal(pl_States.ZoeStates.navigating, pl_States.instance.state);

		Tap(KeyCode.LeftArrow, 2);
		Swing();
		Assert.Equal(1, behind.healthValue);
		Assert.False(barrel);

		Host.Press(KeyCode.DownArrow);
		Tap(KeyCode.X, 2);
		Assert.True(pl_Movement.instance.crouching);
		Assert.Equal(pl_States.ZoeStates.navigating, pl_States.instance.state);
	}

	// The name of the magic icon the HUD shows in colour.
	static string MagicShown()
	{
		HudManager hud = HudManager.instance;
		return Array.Find(hud.myMagicIcons, icon => Array.IndexOf(hud.magicSprites, icon.sprite) >= 0).sprite.name;
	}

	[Fact]
	public void TheShoulderSwitchesMagicAndTheCastKeyCastsWhatManaAllows()
	{
		FlyEnemy fly = null;
		Start(5f, () => fly = Fly(11f, 1.5f, 1), save: save =>
		{
			save.blockMagic = 1;
			save.bubbleMagic = 1;
			save.lightningMagic = 1;
		});
		pl_AttackMagic magic = pl_AttackMagic.instance;
		Assert.Equal("Magic0", MagicShown());
		Tap(KeyCode.A, 2);
		Assert.Equal("Magic1", MagicShown());
		Tap(KeyCode.A, 2);
		Assert.Equal("Magic2", MagicShown());

		Tap(KeyCode.Escape, 20);
		Assert.Single(magic.spawnedLightnings);
		Assert.Equal(EnemyBaseManager.EnemyStates.dead, fly.enemyState);
		Assert.InRange(HudManager.instance.manaAmount, 1f, 20f);

		Tap(KeyCode.Escape, 2);
		Assert.True(Level.Playing("NotEnoughMana"));
		Assert.Single(magic.spawnedLightnings);

		Tap(KeyCode.A, 2);
		Assert.Equal("Magic0", MagicShown());
		Host.Seconds(2.5f);
		Assert.Null(magic.spawnedBlock);
		Tap(KeyCode.Escape, 1);
		Assert.InRange(HudManager.instance.manaAmount, 51f, 53f);
		Host.Seconds(1f);
		Assert.Equal(new Vector2(6.6f, 1f), (Vector2)magic.spawnedBlock.transform.position);
	}

	// A shot that breaks blocks hits her block while she pushes it: the pushing sound goes with the block.
	[Fact]
	public void ABlockBrokenWhileSheIsPushingItStopsItsPushingSound()
	{
		Transform shot = null;
		Start(5f, () =>
		{
			EnemyHitbox hitbox = new GameObject("Shot").AddComponent<EnemyHitbox>();
			hitbox.transform.position = new Vector2(20f, 10f);
			Inspector(hitbox, "destroyBlockOnCollision", true);
			shot = hitbox.transform;
		}, save: save => save.blockMagic = 1);
		GenericBlockScript spell = pl_AttackMagic.instance.magicList[0].GetComponent<GenericBlockScript>();
		Inspector(spell, "playerBlock", true);
		spell.pushing.loop = true;
		Tap(KeyCode.Escape, 1);
		Host.Seconds(1f);
		Host.Press(KeyCode.RightArrow);
		Host.Seconds(0.5f);
		Assert.True(Level.Playing("BlockPushing"));
		shot.position = pl_AttackMagic.instance.spawnedBlock.transform.position;
		Host.Seconds(0.5f);
		Host.Release(KeyCode.RightArrow);
		Host.Seconds(1f);
		Assert.False(pl_AttackMagic.instance.spawnedBlock.activeSelf);
		Assert.False(Level.Playing("BlockPushing"));
	}

	// Opens the ring with the shoulder, picks the slot with the arrow and uses it: the HUD's icon greys as it spends the charge.
	static void UseAbility(KeyCode slot)
	{
		Host.Press(KeyCode.S);
		Host.Frames(2);
		Tap(slot, 2);
		Host.Release(KeyCode.S);
		Host.Frames(2);
		Tap(KeyCode.C, 5);
		Assert.Equal(Color.grey, HudManager.instance.specialMagicIcon.color);
	}

	// Holds the ability key standing still until the charge comes back.
	static void Recharge()
	{
		Hold(2.6f, KeyCode.C);
		Assert.True(pl_MagicCircle.instance.recharged);
		Assert.Equal(Color.white, HudManager.instance.specialMagicIcon.color);
	}

	[Fact]
	public void EachRingSlotAppliesItsAbilityOnceUntilRecharged()
	{
		FlyEnemy fly = null;
		GameObject wall = null;
		Start(5f, () =>
		{
			fly = Fly(30f, 5f, 1);
			wall = Level.Ground(6.28f, 2f, 1.4f, 4f, "Wall");
			wall.transform.SetParent(new GameObject("Walls").AddComponent<SuperTiled2Unity.SuperObjectLayer>().transform);
		}, save: save =>
		{
			save.ring = 1;
			save.necklace = 1;
			save.medallion = 1;
			save.slowdown = 1;
		});
		pl_MagicCircle ring = pl_MagicCircle.instance;
		PostProcessVolume screen = UnityEngine.Object.FindObjectOfType<PostProcessVolume>();

		UseAbility(KeyCode.LeftArrow);
		Host.Seconds(1f);
		Assert.Equal(0.5f, fly.anim.speed);
		Assert.True(screen.enabled && screen.sharedProfile.GetSetting<ColorGrading>().saturation.value < -50f);
		Host.Seconds(5f);
		Assert.Equal(1f, fly.anim.speed);
		Tap(KeyCode.C, 30);
		Assert.Equal(1f, fly.anim.speed);
		Assert.False(ring.recharged);
		Recharge();

		UseAbility(KeyCode.UpArrow);
		Assert.Equal(pl_MagicCircle.SpecialMagicStates.ironFeet, ring.specialMagicState);
		Assert.True(ring.feetGlow.activeSelf);
		Host.Seconds(6f);
		Assert.False(ring.feetGlow.activeSelf);
		Recharge();

		UseAbility(KeyCode.DownArrow);
		AttackAbility orbs = UnityEngine.Object.FindObjectOfType<AttackAbility>();
		Assert.Equal(1, orbs.GetComponentsInChildren<AttackAbilityOrb>().Length);
		Host.Seconds(6f);
		Assert.False(orbs);
		Recharge();

		UseAbility(KeyCode.RightArrow);
		Host.Seconds(1.5f);
		Assert.Equal(pl_States.ZoeStates.navigating, pl_States.instance.state);
		Assert.InRange(Zoe.position.x, 7.5f, 8.5f);
		Assert.False(ring.recharged);
	}

	// In hold mode, the shoulder let go while the ring is shut (here in a dash) leaves her state alone: the ring opened
	// on the ladder long before doesn't put her back to climbing in mid-air.
	[Fact]
	public void TheShoulderLetGoWhileTheRingIsShutLeavesHerState()
	{
		Start(21f, () => Level.Ladder(20f, 8f), save: save =>
		{
			save.feather = 1;
			save.slowdown = 1;
		});
		Hold(1f, KeyCode.UpArrow);
		Tap(KeyCode.S, 2);
		Assert.Equal(pl_States.ZoeStates.climbing, pl_States.instance.state);
		Hold(1.5f, KeyCode.UpArrow);
		Host.Seconds(0.5f);
		Tap(KeyCode.Return, 10);
		Host.Tap(KeyCode.Return);
		Host.Frames(2);
		Assert.Equal(pl_States.ZoeStates.dash, pl_States.instance.state);
		Tap(KeyCode.S, 2);
		Host.Seconds(1.5f);
		Assert.Equal(pl_States.ZoeStates.navigating, pl_States.instance.state);
		Assert.True(pl_Movement.instance.grounded);
	}

	// A pacifist game with the staff: two flies, one to hit and one to kill, the popups, the HUD's rose and the ending's
	// zone that checks the run.
	PacifistRoseActive Pacifist(out FlyEnemy front, out FlyEnemy behind)
	{
		FlyEnemy hit = null, kill = null;
		PacifistRoseActive rose = null;
		Start(10f, () =>
		{
			hit = Fly(11.3f, 1.25f, 2);
			kill = Fly(8.4f, 1.25f, 1);
			WorldPieces.Popups();
			rose = Level.Child("Rose", Level.New<Canvas>("HUD").transform).AddComponent<PacifistRoseActive>();
			Level.Inspector(rose, "roseSprite", rose.gameObject.AddComponent<Image>());
			Level.Inspector(rose, "roseSpriteWithered", Level.Child("Withered", rose.transform).AddComponent<Image>());
			WorldPieces.Zone<EventFinishPacifistTrigger>("Ending", 25f, 2f);
		}, save: save =>
		{
			save.staff = 1;
			save.rose = 1;
			save.pacifistModeEnabled = 1;
		});
		front = hit;
		behind = kill;
		return rose;
	}

	[Fact]
	public void AKillBreaksThePacifistRoseAndARunWithoutOneGrantsFinishedPacifist()
	{
		string achievements = System.IO.Path.Combine(dataFolder, "achievements.txt");
		PacifistRoseActive rose = Pacifist(out FlyEnemy front, out FlyEnemy behind);
		Assert.True(rose.GetComponent<Image>().enabled);
		Tap(KeyCode.LeftArrow, 2);
		Swing();
		Assert.Equal(EnemyBaseManager.EnemyStates.dead, behind.enemyState);
		Assert.Contains("Pacifist mode failed", Host.ScreenTexts());
		Assert.True(Level.Playing("FailedPacifist"));
		Assert.Equal(1, SaveManager.instance.brokenRose);
		Host.Seconds(2f);
		Assert.False(rose.GetComponent<Image>().enabled);
		Hold(3f, KeyCode.RightArrow);
		Assert.Equal(0, SaveManager.instance.pacifistComplete);
		Assert.False(System.IO.File.Exists(achievements));

		rose = Pacifist(out front, out behind);
		Swing();
		Assert.Equal(1, front.healthValue);
		Assert.Equal(0, SaveManager.instance.brokenRose);
		Assert.True(rose.GetComponent<Image>().enabled);
		Assert.DoesNotContain("Pacifist mode failed", Host.ScreenTexts());
		Hold(3f, KeyCode.RightArrow);
		Assert.Equal(1, SaveManager.instance.pacifistComplete);
		Assert.Contains("You beat Pacifist mode!", Host.ScreenTexts());
		Assert.Equal(new[] { "ACH_FINISHPACIFIST" }, System.IO.File.ReadAllLines(achievements));
	}
}
