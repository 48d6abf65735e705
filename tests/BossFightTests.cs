// Boss fights in their rooms: Nelson and the Warrior (J53), the spider (J54), the demon (J55), the Vicar and his
// dragon (J56), the placeholder boss (J57) and a boss fight run from its chain (J66).
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class BossFightTests : Scene
{
	static float ZoeX => pl_Movement.instance.transform.position.x;

	// The placeholder boss (id 1) at x 20 in its room, its item left at x 24 with the chain the item hands on (its
	// first step given by chain, with the manager), and what else the room sets; she walks into the trigger.
	static FillerBossScript Filler(System.Func<BossManager, EventBase> chain, System.Action<BossManager> more = null)
	{
		FillerBossScript boss = null;
		BossRoom.Register(1, () =>
		{
			boss = BossRoom.Boss<FillerBossScript>(20f, 1, BossItemPickup.BossItems.bossOne, new Vector2(24f, 1f));
			return boss.gameObject;
		}, manager =>
		{
			boss.eventOnPickupToBePlacedOnBossItem = chain(manager);
			more?.Invoke(manager);
		});
		BossRoom.Enter();
		return BossManager.instance.bossObject.GetComponent<FillerBossScript>();
	}

	static BossDoorScript Door(int i) => BossManager.instance.bossDoors[i];

	[Fact]
	public void ThePlaceholderBossStartsAtItsTriggerDiesToOneHitAndItsItemOpensTheDoors()
	{
		FillerBossScript boss = Filler(manager =>
		{
			EventOpenBossDoor open = new GameObject("OpenDoors").AddComponent<EventOpenBossDoor>();
			open.bossManager = manager;
			return open;
		});
		Assert.True(boss.gameObject.activeSelf);
		Assert.True(BossRoom.Closed(Door(0)));
		Assert.True(BossRoom.Closed(Door(1)));
		Assert.Contains("The Chain Knight", Host.ScreenTexts());

		Areas.WalkRightTo(17.5f);
		BossRoom.Swing();
		Assert.Equal(0, boss.healthValue);
		Assert.True(Level.Playing("BossExplode"));
		Host.Seconds(2.5f);
		Assert.False(boss.gameObject.activeSelf);
		Assert.True(BossRoom.Closed(Door(1)));

		Areas.WalkRightTo(24f);
		Host.Seconds(2f);
		Assert.Equal(1, InventoryManager.instance.bossOne);
		Assert.False(BossRoom.Closed(Door(1)));
		Areas.WalkRightTo(39f);
		Assert.True(ZoeX > 38f);
	}

	[Fact]
	public void ABossChainStartsTheFightOnceAndItsDefeatIsSavedOpensTheDoorsAndKeepsTheRoomOpen()
	{
		// The trigger stays on as she walks out and in; the start step itself runs the fight once.
		Filler(manager => new GameObject("Defeated").AddComponent<EventSaveBossDefeated>(), manager =>
		{
			manager.roomTrigger.GetComponent<EventTriggerEnter>().turnColliderOffOnTrigger = false;
			Level.Inspector(manager.roomTrigger.GetComponent<EventTriggerBossStart>(), "canOnlyTriggerOnce", true);
		});
		Assert.Contains("The Chain Knight", Host.ScreenTexts());
		Host.Seconds(6f);
		Assert.True(BossRoom.Closed(Door(0)));
		Assert.DoesNotContain("The Chain Knight", Host.ScreenTexts());

		// Back out of the trigger and in again: the fight is not started a second time, so the banner stays away.
		Host.Press(KeyCode.LeftArrow);
		Host.Seconds(0.5f);
		Host.Release(KeyCode.LeftArrow);
		Areas.WalkRightTo(9f);
		Host.Seconds(2f);
		Assert.DoesNotContain("The Chain Knight", Host.ScreenTexts());

		Areas.WalkRightTo(17.5f);
		BossRoom.Swing();
		Host.Seconds(2.5f);
		Areas.WalkRightTo(24f);
		Host.Seconds(2f);
		Assert.Equal(new[] { 1 }, SaveManager.instance.bossesDefeated);
		Assert.False(BossRoom.Closed(Door(0)));
		Assert.False(BossRoom.Closed(Door(1)));

		SceneManager.LoadScene(BossRoom.Name);
		Host.Seconds(1.5f);
		Assert.False(Door(0).gameObject.activeSelf);
		Areas.WalkRightTo(39f);
		Assert.False(BossManager.instance.bossObject.activeSelf);
		Assert.True(ZoeX > 38f);
	}

	// A projectile prefab: a small trigger moving on its own.
	static GameObject Projectile(string name)
	{
		GameObject prefab = Level.Prefab(name);
		prefab.AddComponent<SpriteRenderer>();
		prefab.AddComponent<BoxCollider2D>().isTrigger = true;
		prefab.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
		prefab.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		return prefab;
	}

	// The spider as its room holds it, hanging over x 20 with its face, legs, arms and butt: the net ball it drops
	// (flies down, lies where it lands and hurts on touch), the homing venom and the venom spree it spits.
	static SpiderManager Spider()
	{
		SpiderManager spider = Level.New<SpiderManager>("Spider");
		spider.transform.position = new Vector2(20f, 9f);
		spider.nettBall = Projectile("NetBall");
		spider.nettBall.AddComponent<Netball>().onGroundSprite = Level.Sprite("NetOnGround");
		spider.nettBall.AddComponent<DamageTrigger>();
		spider.venomFollow = Projectile("VenomFollow");
		spider.venomFollow.AddComponent<VenomBall>();
		spider.venomSpree = Projectile("VenomSpree");
		VenomBall spree = spider.venomSpree.AddComponent<VenomBall>();
		spree.onlyFindPlayerOnStart = true;
		spree.slimeSprite = Level.Sprite("Slime");
		spider.faceSprites = new[] { Level.Sprite("FaceAwake"), Level.Sprite("FaceDead") };
		spider.backLegSprites = new[] { Level.Sprite("BackLeg") };
		spider.frontArmSprites = new[] { Level.Sprite("FrontArm") };
		return Menus.Fill(spider);
	}

	[Fact]
	public void TheSpiderStartsOnReturnOnceCyclesItsAttacksAndItsNetBallsAndVenomHurtHer()
	{
		SpiderManager spider = null;
		Host.Build(() =>
		{
			Level.Build(12f);
			spider = Spider();
		});
		SaveManager.instance.maxHealth = 6;
		Host.Seconds(2f);
		Assert.Equal(SpiderManager.SpiderState.notStarted, spider.spiderState);

		List<SpiderManager.SpiderState> states = new List<SpiderManager.SpiderState>();
		void Watch(float seconds, int until = 99)
		{
			for (int i = 0; i < seconds * 60 && states.Count < until; i++)
			{
				Host.Frame();
				if (states.Count == 0 || states[states.Count - 1] != spider.spiderState)
				{
					states.Add(spider.spiderState);
				}
			}
		}
		Host.Tap(KeyCode.Return);
		Watch(3f);
		Host.Tap(KeyCode.Return);
		Watch(3f);
		Assert.Equal(3, Object.FindObjectsOfType<Netball>().Length);
		Assert.Equal(6, pl_Health.instance.healthValue);

		// She walks over the net balls lying on the floor below the spider.
		Areas.WalkRightTo(27f);
		int health = pl_Health.instance.healthValue;
		Assert.InRange(health, 4, 5);
		// The homing venom finds her; then she cannot die (god mode) while the spider goes round to its net balls again.
		Watch(15f, 5);
		Assert.Equal(SpiderManager.SpiderState.venomFollowAttack, states[3]);
		Assert.InRange(pl_Health.instance.healthValue, 1, health - 1);
		DebugManager.instance.godModeActive = true;
		Watch(15f, 8);
		Assert.Equal(new[] { SpiderManager.SpiderState.idle, SpiderManager.SpiderState.NetBallSpawn, SpiderManager.SpiderState.idle, SpiderManager.SpiderState.venomFollowAttack, SpiderManager.SpiderState.idle, SpiderManager.SpiderState.venomSpree, SpiderManager.SpiderState.idle, SpiderManager.SpiderState.NetBallSpawn }, states.GetRange(0, 8));
	}

	static GameObject Part(string name, Transform parent, float x, float y)
	{
		GameObject part = Level.Child(name, parent);
		part.transform.localPosition = new Vector2(x, y);
		return part;
	}

	// A gravity platform set in the floor over x: Up while she stands on it flips her gravity, while it is lit.
	static GravityPlatform Platform(float x)
	{
		GameObject go = Level.Ground(x, -0.25f, 2f, 0.5f, "GravityPlatform");
		GravityPlatform platform = go.AddComponent<GravityPlatform>();
		platform.inputDirection = GravityPlatform.Directions.up;
		platform.playerChecks = new[] { Part("PlayerCheckLeft", go.transform, -1f, 0.75f).transform, Part("PlayerCheckRight", go.transform, 1f, 0.75f).transform };
		platform.changeGravityAudio = Level.Sound("ChangeGravity");
		Level.Inspector(platform, "brokenSprite", Level.Child("Broken", go.transform).AddComponent<SpriteRenderer>());
		Level.Inspector(platform, "glow", Level.Child("Glow", go.transform).AddComponent<SpriteRenderer>());
		Level.Inspector(platform, "changeGravityFX", Level.Prefab("ChangeGravityFX"));
		return platform;
	}

	// The demon as its room holds it, standing on the floor at x (its feet a little over it): the check points under
	// its feet that find the floor and the platforms, the point it lands by, its reach, and the step its death runs.
	static DemonEnemy Demon(float x, EventBase onDeath)
	{
		GameObject go = new GameObject("Demon");
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = new Vector2(x, 1.6f);
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		BoxCollider2D body = go.AddComponent<BoxCollider2D>();
		body.isTrigger = true;
		body.size = new Vector2(1.5f, 3f);
		DemonEnemy demon = go.AddComponent<DemonEnemy>();
		demon.healthValue = 1;
		demon.movementSpeed = 4f;
		demon.morphSound = Level.Sound("DemonMorph");
		demon.gravitySound = Level.Sound("DemonGravity");
		demon.eventOnDeath = onDeath;
		demon.explosionEffect = Level.Prefab("DemonExplosion");
		DemonMovement movement = go.AddComponent<DemonMovement>();
		movement.gravityCheck = new[] { Part("GravityCheckBack", go.transform, -0.5f, -1.8f).transform, Part("GravityCheckFront", go.transform, 0.5f, -1.8f).transform };
		movement.groundCheck = Part("GroundCheck", go.transform, 0f, -1.5f).transform;
		go.AddComponent<DemonAttacks>().hitEndPos = Part("HitEnd", go.transform, 2f, 0f).transform;
		return demon;
	}

	// The demon's door at x: two solid halves, three eyes, two of them lit by the demons already beaten.
	static DemonDoor DemonDoor(float x)
	{
		GameObject go = new GameObject("DemonDoor");
		go.transform.position = new Vector2(x, 2f);
		DemonDoor door = go.AddComponent<DemonDoor>();
		door.doorTop = Level.Ground(x, 3f, 1f, 2f, "DoorTop");
		door.doorBot = Level.Ground(x, 1f, 1f, 2f, "DoorBottom");
		door.doorTop.transform.SetParent(go.transform, true);
		door.doorBot.transform.SetParent(go.transform, true);
		door.eye = new Animator[3];
		for (int i = 0; i < 3; i++)
		{
			door.eye[i] = Level.Child("Eye" + i, go.transform).AddComponent<Animator>();
		}
		door.litEyes = 2;
		door.openDoorSound = Level.Sound("DemonDoorOpen");
		door.lightEyeSound = Level.Sound("DemonDoorEye");
		GameObject glow = Level.Child("Glow", go.transform);
		glow.AddComponent<SpriteRenderer>();
		door.glow = glow.AddComponent<Glow>();
		return door;
	}

	[Fact]
	public void UpOnALitGravityPlatformFlipsHerAndTheDemonFollowingDiesToASwingAsItFallsAndItsDoorOpens()
	{
		// The room's platforms start unlit; the zone over x 15 lights them and wakes the demon.
		DemonEnemy demon = null;
		DemonDoor door = null;
		Host.RegisterScene("Dungeon4", () =>
		{
			Level.Build(8f);
			Level.Ground(20f, 11f, 40f, 2f, "Ceiling");
			Level.New<GravityPlatformManager>("GravityPlatformManager");
			Platform(11f);
			door = DemonDoor(38f);
			EventLightDemonDoorEye eye = new GameObject("LightEye").AddComponent<EventLightDemonDoorEye>();
			eye.demonDoor = door;
			demon = Demon(30f, eye);
			EventToggleGravityPlatforms off = Level.New<EventToggleGravityPlatforms>("PlatformsOff");
			off.activationType = EventToggleGravityPlatforms.ActivationTypes.deactivate;
			off.gameObject.AddComponent<EventStart>().nextInLine = off;
			EventToggleGravityPlatforms on = Areas.Chain<EventToggleGravityPlatforms>("WakeDemon", 15f, 1f);
			EventActivate wake = on.gameObject.AddComponent<EventActivate>();
			wake.myObject = demon.gameObject;
			on.nextInLine = wake;
		});
		Host.Start("Dungeon4");
		SaveManager.instance.staff = 1;
		Host.Seconds(1f);
		Assert.False(demon.gameObject.activeSelf);

		Areas.WalkRightTo(9.7f);
		Tap(KeyCode.UpArrow, 60);
		Assert.False(pl_Movement.instance.upsideDown);
		Assert.Equal(Level.StandY(0f), pl_Movement.instance.transform.position.y, 0.1);

		Areas.WalkRightTo(15.5f);
		Assert.True(demon.gameObject.activeSelf);
		Host.Press(KeyCode.LeftArrow);
		BossRoom.Until(() => ZoeX < 9.8f, 2f);
		Host.Release(KeyCode.LeftArrow);
		Tap(KeyCode.RightArrow, 2);
		Tap(KeyCode.UpArrow, 60);
		Assert.True(pl_Movement.instance.upsideDown);
		Assert.Equal(10f - 1.25f, pl_Movement.instance.transform.position.y, 0.1);

		// The demon walks to the platform under her, flips its gravity and falls up at her: a swing as it passes.
		DemonMovement movement = demon.GetComponent<DemonMovement>();
		Assert.True(BossRoom.Until(() => movement.myState == DemonMovement.MovementState.falling, 8f));
		Assert.True(BossRoom.Until(() => demon.transform.position.y > 6.5f, 2f));
		BossRoom.Swing();
		Assert.Equal(EnemyBaseManager.EnemyStates.dead, demon.enemyState);
		Host.Seconds(4.5f);
		Assert.False(door.gameObject.activeSelf);
	}

	// Woken while it stands outside the camera, the demon waits there and does not walk off toward her.
	[Fact]
	public void TheDemonWokenOutsideTheCameraWaitsThere()
	{
		DemonEnemy demon = null;
		Host.RegisterScene("Dungeon4", () =>
		{
			Level.Build(8f);
			Level.Ground(100f, -1f, 20f, 2f, "FarFloor");
			demon = Demon(100f, null);
			EventActivate wake = Chains.Step<EventActivate>(new GameObject("WakeDemon"));
			wake.myObject = demon.gameObject;
			Chains.OnKey(KeyCode.I, wake);
		});
		Host.Start("Dungeon4");
		Host.Seconds(1f);
		Tap(KeyCode.I, 60);
		Assert.True(demon.gameObject.activeSelf);
		Assert.Equal(EnemyBaseManager.EnemyStates.outsideCamera, demon.enemyState);
		Assert.Equal(100f, demon.transform.position.x, 0.01);
	}

	// Zoe walks to 2 units short of x, faces it and swings.
	static void Strike(float x)
	{
		float from = ZoeX < x ? x - 2f : x + 2f;
		KeyCode walk = ZoeX < from ? KeyCode.RightArrow : KeyCode.LeftArrow;
		Host.Press(walk);
		Host.Frame();
		BossRoom.Until(() => Mathf.Abs(ZoeX - from) < 0.3f, 3f);
		Host.Release(walk);
		Host.Frame();
		Tap(from < x ? KeyCode.RightArrow : KeyCode.LeftArrow, 1);
		BossRoom.Swing();
	}

	// The Vicar as his room holds him: a guardian of the Protectors' kind (vicarProtector) under the root his walk
	// moves, with his health bar, his rings and his sounds; his "death" runs the given step.
	static ProtectorBoss Vicar(float x, EventBase onDeath)
	{
		GameObject root = new GameObject("VicarRoot");
		root.transform.position = new Vector2(x, 1.5f);
		GameObject go = Level.Child("Vicar", root.transform);
		go.layer = LayerMask.NameToLayer("Enemy");
		BoxCollider2D body = go.AddComponent<BoxCollider2D>();
		body.isTrigger = true;
		body.size = new Vector2(2f, 3f);
		ProtectorBoss vicar = go.AddComponent<ProtectorBoss>();
		vicar.vicarProtector = true;
		vicar.healthValue = 8;
		vicar.hitStunTime = 0.3f;
		vicar.deathEvent = onDeath;
		vicar.phases = new MusicFiles[2];
		for (int i = 0; i < 2; i++)
		{
			vicar.phases[i] = Level.Song("VicarPhase" + i);
		}
		vicar.healthBar = Menus.Child("HealthBar", Level.Child("Canvas", go.transform).AddComponent<Canvas>().transform).AddComponent<Image>();
		vicar.movementManager = go.AddComponent<ProtectorMovement>();
		vicar.attackManager = go.AddComponent<ProtectorAttack>();
		vicar.attackManager.projectile = Level.Prefab("EnergyOrb");
		vicar.attackManager.projectile.AddComponent<CircleCollider2D>().isTrigger = true;
		vicar.attackManager.projectile.AddComponent<EnergyOrb>();
		vicar.bossExplode = Level.Prefab("BossExplosion");
		Menus.Fill(vicar);
		ProtectorMovement walk = Menus.Fill(vicar.movementManager);
		walk.outerRing.isTrigger = walk.innerRing.isTrigger = true;
		walk.innerRing.radius = 3f;
		walk.protectorBoss = vicar;
		walk.attackManager = vicar.attackManager;
		walk.speed = 1f;
		walk.rangeUpdateCooldown = 1f;
		walk.dashCooldown = walk.attackCooldown = walk.shootCooldown = 100f;
		ProtectorAttack attack = Menus.Fill(vicar.attackManager);
		attack.protectorBoss = vicar;
		attack.movementManager = walk;
		return vicar;
	}

	// A claw of the dragon on the floor at x, its two sprites healed, damaged and broken.
	static VicarDragonHand Claw(Transform dragon, float x)
	{
		GameObject go = Level.Child("Claw", dragon);
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = new Vector2(x, 1f);
		go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
		VicarDragonHand claw = go.AddComponent<VicarDragonHand>();
		claw.health = 3;
		claw.hitStunTime = 0.3f;
		claw.hitSound = Level.Sound("ClawHit");
		claw.healed = new[] { Level.Sprite("Claw"), Level.Sprite("Talon") };
		claw.damaged = new[] { Level.Sprite("ClawDamaged"), Level.Sprite("TalonDamaged") };
		claw.broken = new[] { Level.Sprite("ClawBroken"), Level.Sprite("TalonBroken") };
		foreach (string part in new[] { "ClawSprite", "TalonSprite" })
		{
			Level.Child(part, go.transform).AddComponent<SpriteRenderer>();
		}
		return claw;
	}

	// The dragon over the room: head, torso and shoulders that wobble, the mouth's laser, a claw each side on the
	// floor, and the Vicar's final target in its head, whose blow runs the ending's step.
	static VicarDragon Dragon(EventBase ending)
	{
		GameObject go = new GameObject("Dragon");
		go.transform.position = new Vector2(20f, 8f);
		go.AddComponent<Animator>();
		VicarDragon dragon = go.AddComponent<VicarDragon>();
		dragon.head = Level.Child("Head", go.transform);
		dragon.torso = Level.Child("Torso", go.transform);
		dragon.lShoulder = Level.Child("LeftShoulder", go.transform);
		dragon.rShoulder = Level.Child("RightShoulder", go.transform);
		dragon.wobbleAmount = 0.3f;
		dragon.wobbleSpeed = 2f;
		dragon.dragonLaser = Menus.Fill(Level.Child("Mouth", dragon.head.transform).AddComponent<VicarDragonLaser>());
		dragon.dragonLaser.vicarDragon = dragon;
		dragon.dragonLaser.lasers = new[] { Level.Child("Laser", dragon.dragonLaser.transform).AddComponent<LineRenderer>() };
		dragon.hands = new[] { Claw(go.transform, 13f), Claw(go.transform, 27f) };
		GameObject target = Level.Child("VicarDefeated", dragon.head.transform);
		target.layer = LayerMask.NameToLayer("Enemy");
		target.AddComponent<BoxCollider2D>().size = new Vector2(1f, 3f);
		VicarDefeated defeated = target.AddComponent<VicarDefeated>();
		defeated.finalBlow = Level.Sound("FinalBlow");
		defeated.finishGameEvent = ending;
		return dragon;
	}

	[Fact]
	public void TheVicarTurnsIntoTheDragonWhoseClawsDieToHitsAndTheFinalBlowFadesOutToTheOutro()
	{
		ProtectorBoss vicar = null;
		VicarDragon dragon = null;
		Host.RegisterScene("Outro", () => { });
		BossRoom.Register<VicarManager>(6, () =>
		{
			vicar = Vicar(22f, new GameObject("ToDragon").AddComponent<EventTriggerVicarDragonTransition>());
			return vicar.transform.parent.gameObject;
		}, manager =>
		{
			EventTriggerNextArea outro = new GameObject("Ending").AddComponent<EventTriggerNextArea>();
			outro.nextArea = "Outro";
			outro.delayBeforeNextArea = 1f;
			dragon = Dragon(outro);
			manager.dragonObject = dragon.gameObject;
			manager.roomTrigger.GetComponent<EventTriggerEnter>().nextInLine = manager.roomTrigger.AddComponent<EventTriggerVicarStart>();
		});
		BossRoom.Enter();
		Assert.True(vicar.gameObject.activeInHierarchy);
		Assert.False(dragon.gameObject.activeSelf);
		Assert.Equal(8, vicar.healthValue);
		Assert.Contains("The Vicar", Host.ScreenTexts());

		for (int i = 0; i < 20 && !dragon.gameObject.activeSelf; i++)
		{
			Strike(vicar.transform.position.x);
		}
		Assert.True(dragon.gameObject.activeSelf);
		Assert.False(vicar.gameObject.activeInHierarchy);

		foreach (VicarDragonHand claw in dragon.hands)
		{
			for (int i = 0; i < 6 && !claw.dead; i++)
			{
				Strike(claw.transform.position.x);
			}
			Assert.True(claw.dead);
		}
		Host.Frames(2);
		Assert.True(dragon.handsAreDead);
		Vector3 head = dragon.head.transform.localPosition;
		Host.Seconds(1f);
		Assert.Equal(head, dragon.head.transform.localPosition);

		// The head falls to the floor by its clip (the stand-in plays no clips): the test puts it there.
		dragon.head.transform.position = new Vector2(20f, 1.5f);
		Strike(20f);
		Assert.Equal(pl_States.ZoeStates.eventState, pl_States.instance.state);
		Host.Seconds(1f);
		Assert.True(FadeManager.instance.fadeImage.color.a >= 1f);
		Host.Seconds(1.5f);
		Assert.Equal("Outro", SceneManager.GetActiveScene().name);
	}

	// A straight shot: it flies where it is aimed once fired, and marks her as hit when it touches her.
	static GameObject Shot<T>(string name) where T : NelsonProjectile
	{
		GameObject prefab = Projectile(name);
		prefab.AddComponent<Animator>();
		T shot = prefab.AddComponent<T>();
		Level.Inspector(shot, "constantMovement", prefab.AddComponent<ConstantMovement>());
		Level.Inspector(shot, "speed", 10f);
		Level.Inspector(shot, "collider", prefab.GetComponent<BoxCollider2D>());
		Level.Inspector(shot, "animator", prefab.GetComponent<Animator>());
		Level.Inspector(shot, "spriteRenderer", prefab.GetComponent<SpriteRenderer>());
		return prefab;
	}

	// Nelson or the Warrior as the room holds them, standing at x: the body (a trigger on the enemy layer and the hit
	// box), the animators and sprites with the damage overlay, the forward shot, the laugh, the swords the Warrior
	// drops, the death slowdown, the spawn points and sounds, and the step the end of the death clip runs; then the
	// three zones that tell where Zoe stands (left exit below x 12, the middle pillar, the right exit past x 26).
	static T Gunslinger<T>(float x, EventBase afterDeath) where T : NelsonEnemy
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = new Vector2(x, 1.5f);
		BoxCollider2D body = go.AddComponent<BoxCollider2D>();
		body.isTrigger = true;
		body.size = new Vector2(2f, 3f);
		T boss = go.AddComponent<T>();
		boss.healthValue = 3;
		Level.Inspector(boss, "enemyHitBox", body);
		Level.Inspector(boss, "eventAfterDeathAnimation", afterDeath);
		Level.Inspector(boss, "timeBeforeNextMove", 1f);
		Level.Inspector(boss, "hitMaterial", new Material(Shader.Find("FlashWhite")));
		GameObject shot = typeof(T) == typeof(WarriorEnemy) ? Shot<WarriorForwardProjectile>("SwordShot") : Shot<NelsonProjectile>("Shot");
		Level.Inspector(boss, "nelsonProjectileForward", new[] { shot });
		Level.Inspector(boss, "nelsonProjectileDown", new[] { shot });
		Level.Inspector(boss, "nelsonIntroLaugh", Shot<NelsonProjectile>("Laugh"));
		if (boss is WarriorEnemy)
		{
			GameObject sword = Level.Prefab("DroppedSword");
			sword.AddComponent<SpriteRenderer>();
			sword.AddComponent<ShielderShield>();
			Level.Inspector(boss, "droppedSwords", new[] { sword });
		}
		BossDeathSlowDown slowDown = Level.Prefab("BossDeathSlowDown").AddComponent<BossDeathSlowDown>();
		Level.Inspector(slowDown, "active", true);
		Level.Inspector(boss, "bossDeathSlowDown", slowDown);
		Menus.Fill(boss, 3);
		float[] edges = { 0f, 12f, 26f, 40f };
		for (int i = 0; i < 3; i++)
		{
			NelsonZoePlacementTrigger zone = Areas.Zone("Placement" + i, (edges[i] + edges[i + 1]) / 2f, edges[i + 1] - edges[i]).AddComponent<NelsonZoePlacementTrigger>();
			Level.Inspector(zone, "nelsonEnemy", boss);
			Level.Inspector(zone, "placementTrigger", (NelsonEnemy.ZoePlacementStates)i);
		}
		return boss;
	}

	// The room of Nelson or the Warrior (boss id given) with the boss at x 30, whose death clip's end saves its defeat;
	// she enters it as the game starts, or from the room she is in, and walks into its trigger.
	static T PillarRoom<T>(int bossId) where T : NelsonEnemy
	{
		BossRoom.Register(bossId, () => Gunslinger<T>(30f, new GameObject("Defeated").AddComponent<EventSaveBossDefeated>()).gameObject);
		if (SaveManager.instance == null)
		{
			BossRoom.Enter();
		}
		else
		{
			SceneManager.LoadScene(BossRoom.Name);
			Host.Seconds(1.5f);
			Areas.WalkRightTo(8f);
			Host.Seconds(2.5f);
		}
		return BossManager.instance.bossObject.GetComponent<T>();
	}

	// Three swings 1.5 s apart (the boss cannot be hit for a second after each) from x 27.5.
	static void ThreeHits()
	{
		Areas.WalkRightTo(27.5f);
		for (int i = 0; i < 3; i++)
		{
			BossRoom.Swing();
			Host.Seconds(1f);
		}
	}

	string Achievements => File.Exists(Path.Combine(dataFolder, "achievements.txt")) ? File.ReadAllText(Path.Combine(dataFolder, "achievements.txt")) : "";

	[Fact]
	public void NelsonAndTheWarriorPickTheirPillarFromWhereSheStandsAndTheirDefeatIsSavedOpensTheDoorsAndRewardsAFightWithoutAHit()
	{
		// The Warrior: she stands at the left exit, so he jumps for the right one; his thrown sword hits her (the
		// stand-in fires no clip events: the test sends the throw clip's ThrowForwardProjectile, and below the death
		// clip's TriggerEventAfterDeathAnimation, as the clips would).
		WarriorEnemy warrior = PillarRoom<WarriorEnemy>(8);
		Animator moves = warrior.anim;
		Assert.True(moves.GetBool("jump"));
		Assert.True(moves.GetBool("singleShot"));
		Assert.Equal((int)NelsonEnemy.ZoePlacementStates.rightExit, moves.GetInteger("nextPlacementState"));
		int health = pl_Health.instance.healthValue;
		warrior.SendMessage("ThrowForwardProjectile");
		Host.Seconds(2.5f);
		Assert.Equal(health - 1, pl_Health.instance.healthValue);

		// At the right exit herself, she makes him jump for the left one; three hits kill him and drop his swords.
		ThreeHits();
		Assert.Equal((int)NelsonEnemy.ZoePlacementStates.leftExit, moves.GetInteger("nextPlacementState"));
		Assert.Equal(EnemyBaseManager.EnemyStates.dead, warrior.enemyState);
		Assert.NotEmpty(Object.FindObjectsOfType<ShielderShield>());
		warrior.SendMessage("TriggerEventAfterDeathAnimation");
		Host.Seconds(3f);
		Assert.Equal(new[] { 8 }, SaveManager.instance.bossesDefeated);
		Assert.All(BossManager.instance.bossDoors, door => Assert.False(BossRoom.Closed(door)));
		Assert.DoesNotContain("ACH_NOTHITBOSS", Achievements);

		// Nelson, beaten without a hit, grants NotBeingHitBoss.
		NelsonEnemy nelson = PillarRoom<NelsonEnemy>(7);
		ThreeHits();
		Assert.Equal(EnemyBaseManager.EnemyStates.dead, nelson.enemyState);
		nelson.SendMessage("TriggerEventAfterDeathAnimation");
		Host.Seconds(3f);
		Assert.Equal(new[] { 8, 7 }, SaveManager.instance.bossesDefeated);
		Assert.Contains("ACH_NOTHITBOSS", Achievements);
	}
}
