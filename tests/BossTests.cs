// The Chain Knight (J48), the Serpent (J49), the Stone Face (J50), the Tentacle (J51) and the Protectors (J52), each fought in its room (tests/BossRoom.cs) with the staff.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BossTests : Scene
{
	static GameObject Point(string name, Transform parent, float x, float y)
	{
		GameObject point = Level.Child(name, parent);
		point.transform.position = new Vector2(x, y);
		return point;
	}

	// The Chain Knight as its room holds it: the knight (trigger body on the enemy layer, 6 health, its timed state
	// list beside it) standing right of the room's centre at x 20, the points it flies, shoots and smashes to, the
	// floor of twelve blocks, the cloud tiles, its health bar, its pooled orb, its explosion and its item, whose
	// pickup saves the defeat and opens the doors.
	static ChainKnightBoss knight;

	static GameObject ChainKnight()
	{
		Transform room = new GameObject("ChainKnightRoom").transform;
		GameObject go = Point("ChainKnight", room, 28f, 1.5f);
		go.layer = LayerMask.NameToLayer("Enemy");
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		BoxCollider2D body = go.AddComponent<BoxCollider2D>();
		body.size = new Vector2(2f, 3f);
		body.isTrigger = true;
		Level.Child("Canvas", go.transform).AddComponent<Canvas>();
		knight = Menus.Fill(go.AddComponent<ChainKnightBoss>());
		knight.healthBar.transform.SetParent(go.GetComponentInChildren<Canvas>().transform);
		knight.healthValue = 6;
		knight.movementSpeed = 8f;
		knight.smashSpeed = 20f;
		knight.normalMaterial = new Material(Shader.Find("Sprites/Default"));
		knight.hitMaterial = new Material(Shader.Find("FlashWhite"));
		Transform points = knight.worldPointsHolder.transform;
		knight.flyPoints = new[] { Point("FlyLeft", points, 10f, 8f).transform, Point("FlyRight", points, 30f, 8f).transform };
		Place(points, knight.groundPositionLeft, 12f, 1.5f);
		Place(points, knight.groundPositionRight, 28f, 1.5f);
		Place(points, knight.flyShootPositionLeft, 6f, 8f);
		Place(points, knight.flyShootPositionRight, 34f, 8f);
		Place(points, knight.roomCenterPosition, 20f, 0f);
		knight.screenShake = go.AddComponent<EventShakeCamera>();
		knight.bossRoomGround = Level.Child("RoomGround", go.transform).AddComponent<CKRoomGround>();
		for (int i = 0; i < 12; i++)
		{
			Point("Block" + i, knight.bossRoomGround.transform, 1.5f + 3f * i, -1f).AddComponent<GroundBlock>().gameObject.AddComponent<SpriteRenderer>();
		}
		knight.cloudTiles = Level.Child("CloudTiles", go.transform).AddComponent<CKCloudTiles>();
		knight.cloudTiles.updateRate = 2;
		knight.projectile = Level.Prefab("EnergyOrb");
		knight.projectile.AddComponent<CircleCollider2D>().isTrigger = true;
		knight.projectile.AddComponent<EnergyOrb>();
		knight.bossExplode = Level.Prefab("BossExplosion");
		knight.bossItem = Level.Prefab("ChainKnightItem");
		knight.bossItem.AddComponent<BoxCollider2D>().isTrigger = true;
		knight.bossItem.AddComponent<BossItemPickup>().bossItem = BossItemPickup.BossItems.bossOne;
		knight.eventOnPickupToBePlacedOnBossItem = room.gameObject.AddComponent<EventSaveBossDefeated>();
		go.AddComponent<ChainKnightController>().boss = knight;
		return go;
	}

	static void Place(Transform parent, Transform point, float x, float y)
	{
		point.SetParent(parent);
		point.position = new Vector2(x, y);
	}

	// Zoe walks to x, then faces right.
	static void WalkTo(float x)
	{
		if (pl_Movement.instance.transform.position.x > x)
		{
			Host.Press(KeyCode.LeftArrow);
			BossRoom.Until(() => pl_Movement.instance.transform.position.x < x - 1f, 10f);
			Host.Release(KeyCode.LeftArrow);
		}
		Areas.WalkRightTo(x);
	}

	// The room reached through the front end in the picker's language (its row), the fight started by walking in: the
	// banner names the boss and the doors are closed.
	static BossManager Enter(int language, int bossId, System.Func<GameObject> boss, string name)
	{
		FrontEnd.Open(language, BossRoom.Name, BossRoom.Scene(bossId, boss));
		BossRoom.WalkIn(invincible: true);
		Assert.Contains(name, Host.ScreenTexts());
		Assert.All(BossManager.instance.bossDoors, door => Assert.True(BossRoom.Closed(door)));
		return BossManager.instance;
	}

	[Fact]
	public void TheChainKnightFightsThroughItsPhasesDiesLeavesItsItemAndGrantsItsAchievement()
	{
		BossRoom.Register(1, ChainKnight);
		BossRoom.Enter(invincible: true);
		BossManager room = BossManager.instance;
		Assert.Contains("The Chain Knight", Host.ScreenTexts());
		Assert.All(room.bossDoors, door => Assert.True(BossRoom.Closed(door)));

		HashSet<ChainKnightBoss.ChainKnightState> seen = new HashSet<ChainKnightBoss.ChainKnightState>();
		void Hit(int times)
		{
			Assert.True(BossRoom.Until(() => { seen.Add(knight.myState); return knight.myState == ChainKnightBoss.ChainKnightState.vulnerable; }, 40f));
			WalkTo(knight.transform.position.x - 3f);
			for (int i = 0; i < times; i++)
			{
				BossRoom.Swing();
				Host.Seconds(1f);
			}
		}
		Hit(3);
		Assert.Equal(3, knight.healthValue);
		Assert.Equal(0.5f, knight.healthBar.fillAmount, 0.01);
		Assert.True(BossRoom.Until(() => knight.phaseState == ChainKnightBoss.ChainKnightPhaseState.second, 10f));
		Hit(2);
		Assert.True(BossRoom.Until(() => knight.phaseState == ChainKnightBoss.ChainKnightPhaseState.third, 30f));
		Hit(1);
		Assert.Equal(BossBaseManager.BossStates.dead, knight.bossState);
		Assert.True(knight.anim.GetBool("Die"));
		Assert.Contains(ChainKnightBoss.ChainKnightState.flyAttack, seen);
		Assert.Contains(ChainKnightBoss.ChainKnightState.shootFlyFire, seen);
		Assert.Contains(ChainKnightBoss.ChainKnightState.smash, seen);

		Host.Seconds(3f);
		Assert.False(knight.gameObject.activeSelf);
		Areas.WalkRightTo(knight.transform.position.x);
		Host.Seconds(2f);
		Assert.Equal(1, SaveManager.instance.bossOne);
		Assert.Contains(1, SaveManager.instance.bossesDefeated);
		Assert.All(room.bossDoors, door => Assert.False(BossRoom.Closed(door)));
		Assert.Contains("ACH_CHAINKNIGHT", File.ReadAllLines(Path.Combine(dataFolder, "achievements.txt")));
	}

	// The Serpent as its room holds it: under the controller at the room's centre, its body first (the wave movement,
	// which carries the head and four segments that follow one another), 3 health in the head, a box on the enemy
	// layer at her height when it shows; its three holes, each with the point it shows at (x 6 or 34, y 2) and the
	// point it leaves by; a damage trigger on each part; its projectile, health bar and item. It starts by hiding.
	static SerpentController serpent;

	static GameObject Serpent()
	{
		GameObject go = Point("Serpent", null, 20f, 0f);
		SerpentWaveMovement wave = Point("Body", go.transform, 20f, 0f).AddComponent<SerpentWaveMovement>();
		wave.length = 5f;
		wave.gapSize = 1f;
		GameObject head = SerpentPart("Head", wave, null, 0.05f);
		head.layer = LayerMask.NameToLayer("Enemy");
		head.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
		head.GetComponent<BoxCollider2D>().isTrigger = true;
		SerpentBoss boss = Menus.Fill(head.AddComponent<SerpentBoss>());
		boss.healthValue = 3;
		boss.bossExplode = Level.Prefab("BossExplosion");
		boss.bossItem = Level.Prefab("SerpentItem");
		for (int i = 1; i <= 4; i++)
		{
			boss.bodyParts.Add(SerpentPart("Segment" + i, wave, wave.bodyParts[i - 1].transform, 0.2f));
		}
		serpent = go.AddComponent<SerpentController>();
		serpent.serpentBoss = boss;
		serpent.waveMovement = wave;
		serpent.myState = SerpentController.SerpentStates.hiding;
		serpent.damageTriggers = new List<DamageTrigger>();
		foreach (GameObject part in wave.bodyParts)
		{
			serpent.damageTriggers.Add(part.GetComponentInChildren<DamageTrigger>());
		}
		serpent.projectile = Level.Prefab("SerpentProjectile");
		serpent.projectile.AddComponent<CircleCollider2D>().isTrigger = true;
		KlokiProjectile shot = serpent.projectile.AddComponent<KlokiProjectile>();
		shot.speed = 8f;
		shot.damageValue = 1;
		Menus.Fill(serpent);
		Hole(serpent.topLeftHole, 2f, 7f, 6f, -8f);
		Hole(serpent.bottomLeftHole, 2f, -3f, 6f, -8f);
		Hole(serpent.bottomRightHole, 38f, -3f, 34f, 48f);
		return go;
	}

	// A part of the Serpent on its body: its sprite, the part it follows and its damage trigger.
	static GameObject SerpentPart(string name, SerpentWaveMovement wave, Transform target, float speed)
	{
		GameObject part = Level.Child(name, wave.transform);
		part.AddComponent<SpriteRenderer>();
		part.AddComponent<Animator>();
		SmoothFollow follow = part.AddComponent<SmoothFollow>();
		follow.target = target;
		follow.maxDistance = speed;
		follow.minDistance = target == null ? 0f : 1f;
		BoxCollider2D box = Level.Child("DamageTrigger", part.transform).AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.gameObject.AddComponent<DamageTrigger>();
		wave.bodyParts.Add(part);
		return part;
	}

	// A hole at (x, y), the point the head shows at and the point it leaves the screen by.
	static void Hole(Transform hole, float x, float y, float showX, float exitX)
	{
		hole.position = new Vector2(x, y);
		Point("ShowPoint", hole, showX, 2f);
		Point("ExitPoint", hole, exitX, 2f);
	}

	[Fact]
	public void TheSerpentHidesShowsAndAttacksAndHitsOnItsHeadWhileItShowsKillIt()
	{
		BossRoom.Register(2, Serpent);
		BossRoom.Enter(invincible: true);
		Assert.Contains("The Serpent", Host.ScreenTexts());
		SerpentBoss head = serpent.serpentBoss;
		HashSet<SerpentController.SerpentStates> seen = new HashSet<SerpentController.SerpentStates>();
		for (int health = 3; health > 0; health--)
		{
			Assert.True(BossRoom.Until(() => { seen.Add(serpent.myState); return serpent.myState == SerpentController.SerpentStates.showing && !head.invincible && Vector2.Distance(head.transform.position, head.smoothFollow.target.position) < 0.3f; }, 60f));
			WalkTo(head.transform.position.x - 2.5f);
			BossRoom.Swing();
			Assert.Equal(health - 1, head.healthValue);
			Assert.Equal((health - 1) / 3f, serpent.healthBar.fillAmount, 0.01);
		}
		Assert.Contains(SerpentController.SerpentStates.hiding, seen);
		Assert.Contains(SerpentController.SerpentStates.exitScreen, seen);
		Assert.Contains(SerpentController.SerpentStates.attackRight, seen);
		Assert.Contains(SerpentController.SerpentStates.attackLeft, seen);
		Host.Seconds(3f);
		Assert.Equal(BossBaseManager.BossStates.dead, head.bossState);
		Assert.False(serpent.healthBar.enabled);
		Assert.Contains("ACH_SERPENT", File.ReadAllLines(Path.Combine(dataFolder, "achievements.txt")));
	}

	// The Tentacle as its room holds it: the body at x 20 at her height (a box on the enemy layer, 8 health, half of it
	// the projectile phase), its eye and bar, four arms of four pieces each with a spike that hurts when it stabs, the
	// skeleton whose clips carry the body (its base at the body's place), the corners of its lap (the top left one at x
	// 12, where a knock back sends it), the points it takes for the projectile phase, its orb and its spawner's
	// shots, and its item, whose pickup saves the defeat and opens the doors.
	static TentacleBoss tentacle;

	static GameObject Tentacle()
	{
		Transform room = new GameObject("TentacleRoom").transform;
		GameObject go = Point("Tentacle", room, 20f, 3f);
		go.layer = LayerMask.NameToLayer("Enemy");
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		BoxCollider2D body = go.AddComponent<BoxCollider2D>();
		body.size = new Vector2(3f, 3f);
		body.isTrigger = true;
		TentacleMovement movement = go.AddComponent<TentacleMovement>();
		movement.speed = 5f;
		movement.patrolSpeed = 4f;
		movement.chompSpeed = 10f;
		movement.spacingDistance = 4f;
		movement.targetPosition = Point("Target", go.transform, 20f, 3f).transform;
		movement.bottomLeft = Point("BottomLeft", room, 12f, -6f).transform;
		movement.bottomRight = Point("BottomRight", room, 28f, -6f).transform;
		movement.topRight = Point("TopRight", room, 28f, 3f).transform;
		movement.topLeft = Point("TopLeft", room, 12f, 3f).transform;
		movement.bodyPos = Point("BodyPos", room, 20f, 6f).transform;
		tentacle = go.AddComponent<TentacleBoss>();
		tentacle.healthValue = 8;
		tentacle.eyeSprites = new Sprite[8];
		for (int i = 0; i < 8; i++)
		{
			tentacle.eyeSprites[i] = Level.Sprite("Eye" + i);
		}
		tentacle.eyeDefaultSprite = Level.Sprite("Eye");
		tentacle.eyeHitSprite = Level.Sprite("EyeHit");
		tentacle.armManager = Level.Child("Arms", go.transform).AddComponent<TentacleArmManager>();
		tentacle.armManager.maxReach = 6f;
		TentacleSkeleton skeleton = Level.Child("TentacleSkeleton", room).AddComponent<TentacleSkeleton>();
		skeleton.gameObject.AddComponent<Animator>();
		skeleton.skeletonBase = Point("SkeletonBase", skeleton.transform, 20f, 3f);
		skeleton.boss = tentacle;
		skeleton.bossBase = go;
		tentacle.skeleton = skeleton;
		Vector2[] tips = { new Vector2(-3f, -2f), new Vector2(-3f, 2f), new Vector2(3f, 2f), new Vector2(3f, -2f) };
		tentacle.armManager.arms = new TentacleArm[4];
		skeleton.skeletonArms = new GameObject[4];
		skeleton.bossArms = new GameObject[4];
		movement.armPos = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			TentacleArm arm = tentacle.armManager.arms[i] = TentacleArmOf(tentacle.armManager.transform, tips[i]);
			skeleton.bossArms[i] = arm.point[3].gameObject;
			skeleton.skeletonArms[i] = Point("SkeletonArm" + i, skeleton.transform, 20f + tips[i].x, 3f + tips[i].y);
			movement.armPos[i] = Point("ArmPos" + i, room, 20f + tips[i].x / 2f, 6f + tips[i].y / 2f).transform;
		}
		tentacle.projectile = Level.Prefab("TentacleOrb");
		tentacle.projectile.AddComponent<CircleCollider2D>().isTrigger = true;
		tentacle.projectile.AddComponent<EnergyOrb>();
		TentacleProjectileSpawner spawner = Level.Child("ProjectileSpawner", go.transform).AddComponent<TentacleProjectileSpawner>();
		spawner.projectile = Level.Prefab("TentacleShot");
		spawner.projectile.AddComponent<CircleCollider2D>().isTrigger = true;
		spawner.projectile.AddComponent<DamageTrigger>().disableAfterDamage = true;
		Menus.Fill(tentacle);
		tentacle.bossExplode = Level.Prefab("BossExplosion");
		tentacle.bossItem = Level.Prefab("TentacleItem");
		tentacle.bossItem.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
		tentacle.bossItem.GetComponent<BoxCollider2D>().isTrigger = true;
		tentacle.bossItem.AddComponent<BossItemPickup>().bossItem = BossItemPickup.BossItems.bossFour;
		tentacle.eventOnPickupToBePlacedOnBossItem = room.gameObject.AddComponent<EventSaveBossDefeated>();
		return room.gameObject;
	}

	// An arm from the body to its tip: its four bezier points and four pieces, the last its spike.
	static TentacleArm TentacleArmOf(Transform arms, Vector2 tip)
	{
		TentacleArm arm = Level.Child("Arm", arms).AddComponent<TentacleArm>();
		arm.slitherSpeed = 2f;
		arm.point = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			arm.point[i] = Level.Child("Point" + i, arm.transform).transform;
			arm.point[i].localPosition = tip * i / 3f;
		}
		arm.armGFX = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			arm.armGFX[i] = Level.Child("Piece" + i, arm.transform);
			arm.armGFX[i].AddComponent<SpriteRenderer>();
		}
		arm.armGFX[3].AddComponent<CircleCollider2D>().isTrigger = true;
		arm.armGFX[3].AddComponent<TentacleSpike>().attackSpeed = 10f;
		arm.armGFX[3].AddComponent<DamageTrigger>();
		return arm;
	}

	[Fact]
	public void TheTentacleStabsChompsAndShootsThroughItsPhasesAndItsDefeatOpensTheDoorsAndGrantsItsAchievements()
	{
		BossManager room = Enter(4, 4, Tentacle, "Der Tentakel");
		TentacleSkeleton skeleton = tentacle.skeleton;
		bool stabbed = false;
		float hitAt = 0f;
		// A swing once the body is in front of her and can be hurt, two seconds at least after her last hit.
		void Hit(int health)
		{
			Vector2 zoe = pl_Movement.instance.transform.position;
			Assert.True(BossRoom.Until(() => { stabbed |= tentacle.stabbing; Vector2 at = tentacle.transform.position; return Time.time > hitAt + 2f && tentacle.bossState == BossBaseManager.BossStates.normal && !tentacle.invincible && at.x - zoe.x > -1f && at.x - zoe.x < 3f && Mathf.Abs(at.y - zoe.y) < 2.5f; }, 30f));
			hitAt = Time.time;
			BossRoom.Swing();
			Assert.Equal(health, tentacle.healthValue);
			Assert.Equal(health / 8f, tentacle.healthBar.fillAmount, 0.01);
		}
		WalkTo(18f);
		for (int health = 7; health > 4; health--)
		{
			Hit(health);
			// It leaves the screen for a chomp that its skeleton's clip plays; the clip's end calls StopAnimation, sent
			// here as the clip does.
			Assert.True(BossRoom.Until(() => tentacle.tentacleState == TentacleBoss.TentacleStates.Animate, 10f));
			Assert.True(skeleton.gameObject.activeSelf);
			Host.Seconds(1f);
			skeleton.SendMessage("StopAnimation");
			Assert.Equal(TentacleBoss.TentacleStates.Patrol, tentacle.tentacleState);
		}
		Assert.True(stabbed);
		Hit(4);
		Assert.Equal(TentacleBoss.TentacleStates.Projectile, tentacle.tentacleState);
		Assert.True(BossRoom.Until(() => Object.FindObjectOfType<EnergyOrb>() != null, 10f));
		WalkTo(tentacle.transform.position.x - 2.5f);
		for (int health = 3; health >= 0; health--)
		{
			Hit(health);
		}
		Assert.Equal(BossBaseManager.BossStates.dead, tentacle.bossState);
		Host.Seconds(3f);
		Areas.WalkRightTo(12f);
		Host.Seconds(2f);
		Assert.Contains(4, SaveManager.instance.bossesDefeated);
		Assert.All(room.bossDoors, door => Assert.False(BossRoom.Closed(door)));
		string[] achievements = File.ReadAllLines(Path.Combine(dataFolder, "achievements.txt"));
		Assert.Contains("ACH_TENTACLE", achievements);
		Assert.Contains("ACH_NOTHITBOSS", achievements);
	}

	// The Protectors as their room holds them: the red protector at x 20 (a box on the enemy layer, 8 health, kept
	// from dying until its last phase) with its walking body, its rings, its attacks and orbs, its colours and the music
	// of its three phases; the pillars with the green and blue protectors that join it through a portal; and the
	// chains its deaths run: green, then blue and the last phase, then the defeat.
	static ProtectorBoss protector;
	static PillarProtectors pillars;

	static GameObject Protectors()
	{
		Transform room = new GameObject("ProtectorRoom").transform;
		GameObject go = Point("Protector", room, 20f, 1.5f);
		go.layer = LayerMask.NameToLayer("Enemy");
		go.AddComponent<BoxCollider2D>().size = new Vector2(2f, 3f);
		go.GetComponent<BoxCollider2D>().isTrigger = true;
		Animator parent = go.AddComponent<Animator>();
		protector = go.AddComponent<ProtectorBoss>();
		protector.healthValue = 8;
		protector.ignoreDeath = true;
		protector.hitStunTime = 0.5f;
		protector.healthBar = Level.Child("HealthBar", Level.Child("Canvas", go.transform).AddComponent<Canvas>().transform).AddComponent<Image>();
		protector.bodyHitbox = Level.Child("BodyHitbox", go.transform);
		protector.bodyHitbox.AddComponent<BoxCollider2D>().isTrigger = true;
		protector.bodyHitbox.AddComponent<DamageTrigger>();
		protector.bodyHitbox.AddComponent<ProtectorHitbox>();
		protector.phases = new MusicFiles[3];
		for (int i = 0; i < 3; i++)
		{
			protector.phases[i] = Level.Song("ProtectorPhase" + i);
		}
		protector.defaultMaterial = new Material(Shader.Find("Sprites/Default"));
		protector.hitMaterial = new Material(Shader.Find("FlashWhite"));
		protector.greenAnim = new AnimatorOverrideController(null);
		protector.greenSpriteAnim = new AnimatorOverrideController(null);
		protector.blueAnim = new AnimatorOverrideController(null);
		protector.blueSpriteAnim = new AnimatorOverrideController(null);
		Level.Inspector(protector, "spawnBossItemDirectlyOnDeath", false);

		ProtectorMovement movement = Level.Child("Body", go.transform).AddComponent<ProtectorMovement>();
		movement.outerRing = movement.gameObject.AddComponent<CircleCollider2D>();
		movement.innerRing = movement.gameObject.AddComponent<CircleCollider2D>();
		movement.outerRing.isTrigger = movement.innerRing.isTrigger = true;
		movement.innerRing.radius = 2f;
		movement.sprRen = Level.Child("Sprite", movement.transform).AddComponent<SpriteRenderer>();
		movement.spriteAnimator = movement.sprRen.gameObject.AddComponent<Animator>();
		movement.speed = 4f;
		movement.rangeUpdateCooldown = 0.5f;
		movement.dashCooldown = 3f;
		movement.attackCooldown = 2f;
		movement.shootCooldown = 2f;
		movement.protectorBoss = protector;
		ProtectorAttack attack = Level.Child("Attack", go.transform).AddComponent<ProtectorAttack>();
		attack.protectorBoss = protector;
		attack.movementManager = movement;
		attack.parentAnimator = parent;
		attack.spriteAnimator = movement.spriteAnimator;
		attack.leftAttacksCount = attack.rightAttacksCount = 2;
		attack.projectile = Level.Prefab("ProtectorOrb");
		attack.projectile.AddComponent<CircleCollider2D>().isTrigger = true;
		attack.projectile.AddComponent<EnergyOrb>();
		movement.attackManager = protector.attackManager = attack;
		protector.movementManager = movement;
		protector.spriteRenderer = movement.sprRen;
		Menus.Fill(protector);
		protector.bossExplode = Level.Prefab("BossExplosion");

		pillars = room.gameObject.AddComponent<PillarProtectors>();
		pillars.greenProtector = Point("GreenProtector", room, 4f, 8f);
		pillars.blueProtector = Point("BlueProtector", room, 36f, 8f);
		pillars.portal = Point("Portal", room, 20f, 8f);
		Level.Inspector(pillars, "animator", pillars.portal.AddComponent<Animator>());
		pillars.spawnPos = Point("SpawnPos", room, 20f, 1.5f).transform;
		EventSetLastProtector last = room.gameObject.AddComponent<EventSetLastProtector>();
		last.protector = protector;
		EventBase blue = Phase(room, e => e.blue = true, last, room.gameObject.AddComponent<EventSaveBossDefeated>());
		protector.deathEvent = Phase(room, e => e.green = true, null, blue);
		return room.gameObject;
	}

	// A phase's chain: the protector takes a colour and its pillar's protector comes through the portal, then what the
	// phase adds, the next death's chain in place, and control back to its movement.
	static EventBase Phase(Transform room, System.Action<EventChangeProtectorColor> colour, EventBase more, EventBase nextDeath)
	{
		EventChangeProtectorColor change = room.gameObject.AddComponent<EventChangeProtectorColor>();
		change.protector = protector;
		change.pillarProtectors = pillars;
		colour(change);
		EventUpdateProtectorDeathEvent next = room.gameObject.AddComponent<EventUpdateProtectorDeathEvent>();
		next.boss = protector;
		next.newEvent = nextDeath;
		change.nextInLine = more ?? next;
		if (more != null)
		{
			more.nextInLine = next;
		}
		EventProtectorSetSpecialControl control = room.gameObject.AddComponent<EventProtectorSetSpecialControl>();
		control.protectorAttack = protector.attackManager;
		next.nextInLine = control;
		return change;
	}

	[Fact]
	public void TheProtectorsFightThroughThreeColouredPhasesWithTheirMusicAndTheirDefeatOpensTheDoorsAndGrantsItsAchievement()
	{
		BossManager room = Enter(3, 5, Protectors, "Les Protecteurs");
		AudioSource music = MusicManager.instance.myAudioSource;
		bool orbs = false;
		// Hits until the phase ends: she walks up to it and swings once it can be hurt.
		void HitUntil(System.Func<bool> end)
		{
			for (int i = 0; i < 30 && !end(); i++)
			{
				BossRoom.Until(() => { orbs |= Object.FindObjectOfType<EnergyOrb>() != null; return protector.bossState == BossBaseManager.BossStates.normal; }, 5f);
				WalkTo(protector.transform.position.x - 2.5f);
				BossRoom.Swing();
			}
			Assert.True(end());
		}
		HitUntil(() => protector.anim.runtimeAnimatorController == protector.greenAnim);
		Assert.Equal(8, protector.healthValue);
		Assert.Same(protector.greenSpriteAnim, protector.movementManager.spriteAnimator.runtimeAnimatorController);
		Assert.False(pillars.greenProtector.activeSelf);
		Assert.Same(protector.phases[1].levelMusic, music.clip);
		HitUntil(() => protector.anim.runtimeAnimatorController == protector.blueAnim);
		Assert.Same(protector.phases[2].levelMusic, music.clip);
		Assert.True(protector.lastProtector);
		Assert.True(orbs);
		HitUntil(() => protector.bossState == BossBaseManager.BossStates.dead);
		Host.Frames(2);
		Assert.Contains(5, SaveManager.instance.bossesDefeated);
		Assert.All(room.bossDoors, door => Assert.False(BossRoom.Closed(door)));
		Assert.Contains("ACH_NOTHITBOSS", File.ReadAllLines(Path.Combine(dataFolder, "achievements.txt")));
	}

	// The Stone Face as its room holds it: the face in the wall at x 20, its eyes a box on the enemy layer at her
	// height that is there only while they are open, 6 health (the time zone at 5, the third phase at 2), its lids,
	// lasers and projectile, its item, and the dungeon's time-zone manager with a past and a present layer.
	static StoneFaceBossScript face;
	static EventDungeonThreeManager dungeon;

	static GameObject StoneFace()
	{
		dungeon = Level.New<EventDungeonThreeManager>("DungeonThreeManager");
		dungeon.pastLayer = new[] { new GameObject("PastLayer") };
		dungeon.presentLayer = new[] { new GameObject("PresentLayer") };
		dungeon.triggerPast = dungeon.gameObject.AddComponent<EventToggleSprite>();
		dungeon.triggerPresent = dungeon.triggerPast;
		Level.Inspector(dungeon.triggerPast, "spriteRenderer", dungeon.pastLayer[0].AddComponent<SpriteRenderer>());

		GameObject go = Point("StoneFace", null, 20f, 0.25f);
		go.layer = LayerMask.NameToLayer("Enemy");
		BoxCollider2D eyes = go.AddComponent<BoxCollider2D>();
		eyes.isTrigger = true;
		eyes.enabled = false;
		face = go.AddComponent<StoneFaceBossScript>();
		face.healthValue = 6;
		face.eyeLidsAnimCtrl = new[] { Level.Child("LidLeft", go.transform).AddComponent<Animator>(), Level.Child("LidRight", go.transform).AddComponent<Animator>() };
		face.eyeSprites = new[] { Level.Child("EyeLeft", go.transform).AddComponent<SpriteRenderer>(), Level.Child("EyeRight", go.transform).AddComponent<SpriteRenderer>() };
		Level.Inspector(face, "eyeLidSprites", new[] { face.eyeLidsAnimCtrl[0].gameObject.AddComponent<SpriteRenderer>(), face.eyeLidsAnimCtrl[1].gameObject.AddComponent<SpriteRenderer>() });
		Level.Inspector(face, "eyeIrisPositions", new[] { face.eyeSprites[0].transform, face.eyeSprites[1].transform });
		Level.Inspector(face, "normalMaterial", new Material(Shader.Find("Sprites/Default")));
		Level.Inspector(face, "hitMaterial", new Material(Shader.Find("FlashWhite")));
		face.pathInwalls = new PathInWallScript[0];
		Menus.Fill(face);
		face.spinObject.AddComponent<Animator>();
		face.pastFace = Level.Sprite("PastFace");
		face.laserMask = LayerMask.GetMask("Ground", "Player");
		face.onlyGroundMask = LayerMask.GetMask("Ground");
		face.dungeonThreeManager = dungeon;
		face.projectile = Level.Prefab("StoneFaceProjectile");
		face.projectile.AddComponent<SpriteRenderer>();
		face.projectile.AddComponent<BoxCollider2D>().isTrigger = true;
		face.projectile.AddComponent<OneClipSpriteAnimationScript>().sprites = new[] { Level.Sprite("Projectile0"), Level.Sprite("Projectile1") };
		face.projectile.AddComponent<StoneFaceProjectile>();
		face.bossExplode = Level.Prefab("BossExplosion");
		face.bossItem = Level.Prefab("StoneFaceItem");
		return go;
	}

	[Fact]
	public void TheStoneFaceIsHitOnlyWithOpenEyesMovesTheTimeZoneAndGrantsItsAchievement()
	{
		BossRoom.Register(3, StoneFace);
		BossRoom.Enter(invincible: true);
		Assert.Contains("The Stone Face", Host.ScreenTexts());
		BoxCollider2D eyes = face.GetComponent<BoxCollider2D>();
		Areas.WalkRightTo(15f);
		Assert.True(BossRoom.Until(() => !eyes.enabled, 5f));
		BossRoom.Swing();
		Assert.Equal(6, face.healthValue);

		void HitTo(int health)
		{
			while (face.healthValue > health && BossRoom.Until(() => eyes.enabled && !face.invincible && face.bossState == BossBaseManager.BossStates.normal, 30f))
			{
				BossRoom.Swing();
			}
			Assert.Equal(health, face.healthValue);
		}
		HitTo(5);
		Assert.Equal(StoneFaceBossScript.StoneFacePhases.TimeZone, face.stoneFacePhase);
		Assert.True(BossRoom.Until(() => face.stoneFacePhase == StoneFaceBossScript.StoneFacePhases.PhaseTwo, 10f));
		Assert.Equal(1, dungeon.currentState);
		Assert.True(dungeon.pastLayer[0].activeSelf);
		Assert.False(dungeon.presentLayer[0].activeSelf);
		Assert.Same(face.pastFace, face.stoneFace.sprite);
		HitTo(2);
		Assert.Equal(StoneFaceBossScript.StoneFacePhases.PhaseThree, face.stoneFacePhase);
		HitTo(0);
		Host.Frames(2);
		Assert.Equal(StoneFaceBossScript.StoneFacePhases.dead, face.stoneFacePhase);
		Assert.False(face.healthBar.gameObject.activeSelf);
		Assert.Contains("ACH_STONEFACE", File.ReadAllLines(Path.Combine(dataFolder, "achievements.txt")));
	}
}
