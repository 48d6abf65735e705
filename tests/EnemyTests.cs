// The enemies' jobs: melee patrollers (J43), ranged shooters (J44), flyers (J45), slimes and rats (J46) and animals (J47).
using System;
using UnityEngine;
using Xunit;

public class EnemyTests : Scene
{
	static Transform Zoe => pl_Movement.instance.transform;

	static int Health => pl_Health.instance.healthValue;

	// A level with Zoe at x holding the staff, and the enemies that more builds; she lands first.
	void Start(float x, Action more, Action<SaveManager> save = null)
	{
		Restart();
		Host.Build(() =>
		{
			Level.Build(x);
			more();
		});
		SaveManager.instance.staff = 1;
		save?.Invoke(SaveManager.instance);
		Host.Seconds(0.5f);
	}

	// The X key swings the staff; its clip would then send StartActualAttack, which the test sends as the clip would.
	static void Swing()
	{
		Tap(KeyCode.X, 2);
		pl_AttackMagic.instance.SendMessage("StartActualAttack");
		Host.Seconds(0.5f);
	}

	// An enemy on the Enemy layer at (x, y), its body a trigger, with a sprite, an animator and the explosion it leaves.
	static T Enemy<T>(string name, float x, float y, float width = 1f, float height = 2f) where T : EnemyBaseManager
	{
		GameObject go = new GameObject(name);
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = new Vector2(x, y);
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = true;
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		T enemy = go.AddComponent<T>();
		enemy.explosionEffect = Level.Prefab(name + "Explosion");
		return enemy;
	}

	// A point of an enemy's, placed relative to it.
	static Transform Point(Component enemy, string name, float x, float y)
	{
		Transform point = Level.Child(name, enemy.transform).transform;
		point.localPosition = new Vector2(x, y);
		return point;
	}

	// A skeleton or a shielder walking on the floor at x: its wall, ledge and reach checks ahead of it, the collider
	// that meets blocks, the strike it leaves 1.9 ahead and its clips.
	static T Patroller<T>(string name, float x, bool right, float speed) where T : EnemyBaseManager
	{
		T enemy = Enemy<T>(name, x, 1f);
		enemy.startDirection = right;
		enemy.movementSpeed = speed;
		enemy.healthValue = 2;
		enemy.attackAudio = Level.Sound(name + "Attack");
		Level.Child("WillCollide", enemy.transform).AddComponent<BoxCollider2D>().isTrigger = true;
		Inspector(enemy, "wallchecks", new[] { Point(enemy, "WallCheck", 0.5f, 0f), Point(enemy, "WallCheckEnd", 1f, 0f) });
		Inspector(enemy, "edgeChecks", new[] { Point(enemy, "EdgeCheck", 1f, -0.5f), Point(enemy, "EdgeCheckEnd", 1f, -1.5f) });
		Inspector(enemy, "attackChecks", new[] { Point(enemy, "Reach", 0f, 0f), Point(enemy, "ReachEnd", 1.8f, 0f) });
		Inspector(enemy, "collisionMask", (LayerMask)LayerMask.GetMask("Ground"));
		GameObject strike = Level.Prefab(name + "Strike");
		BoxCollider2D box = strike.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(1.5f, 2f);
		strike.AddComponent<DamageTrigger>().destroyAfterDamage = true;
		Inspector(enemy, "damageTrigger", strike);
		foreach (string clip in new[] { "walkClip", "attackClip", "dieClip", "stunnedClip" })
		{
			Inspector(enemy, clip, new AnimationClip(clip, 0.5f));
		}
		Inspector(enemy, "takeDamageClip", new AnimationClip("takeDamageClip", 0.8f));
		return enemy;
	}

	[Fact]
	public void ASkeletonWalksUpAndStrikesTwoSwingsKillItAndAShielderBlocksFromTheFrontOnly()
	{
		SkeletonEnemy skeleton = null;
		Start(5f, () => skeleton = Patroller<SkeletonEnemy>("Skeleton", 12f, false, 3f));
		int health = Health;
		Host.Seconds(1.5f);
		Assert.InRange(skeleton.transform.position.x, 7f, 7.6f);
		Assert.Equal(health - 1, Health);

		Host.Seconds(0.6f);
		Swing();
		Assert.Equal(1, skeleton.healthValue);
		Host.Seconds(0.35f);
		Swing();
		Assert.Equal(EnemyBaseManager.EnemyStates.dead, skeleton.enemyState);
		Assert.NotNull(GameObject.Find("SkeletonExplosion(Clone)"));

		ShielderEnemy front = null, back = null;
		Start(10f, () =>
		{
			front = Shielder(12.6f);
			back = Shielder(7.4f);
		});
		Swing();
		Assert.Equal(2, front.healthValue);
		Assert.True(Level.Playing("ShieldHit"));
		Assert.Null(GameObject.Find("Shield(Clone)"));

		Tap(KeyCode.LeftArrow, 2);
		Swing();
		Assert.Equal(1, back.healthValue);
		Assert.True(GameObject.Find("Shield(Clone)").transform.position.x < back.transform.position.x);
		Assert.False(back.blocking);
	}

	// A shielder standing on the floor at x facing left, with its shield that a hit from behind knocks off.
	static ShielderEnemy Shielder(float x)
	{
		ShielderEnemy shielder = Patroller<ShielderEnemy>("Shielder", x, false, 0f);
		shielder.shieldHitSound = Level.Sound("ShieldHit", 2f);
		shielder.shield = Level.Prefab("Shield");
		shielder.shield.AddComponent<SpriteRenderer>();
		shielder.shield.AddComponent<ShielderShield>();
		return shielder;
	}

	// An eye on the wall at (x, y) with its backing, the shot its pool fires and its timings, shut as it starts.
	static EyeEnemy Eye(float x, float y)
	{
		EyeEnemy eye = Enemy<EyeEnemy>("Eye", x, y, 1f, 1f);
		Level.Child("Background", eye.transform).AddComponent<SpriteRenderer>();
		eye.projectile = Level.Prefab("EyeShot");
		eye.projectile.AddComponent<BoxCollider2D>().isTrigger = true;
		eye.projectile.AddComponent<KlokiProjectile>().speed = 8f;
		eye.attackAudio = Level.Sound("EyeFire");
		eye.lookRange = 8f;
		eye.lookTime = 3f;
		eye.closedTime = 1.5f;
		eye.myState = EyeEnemy.EyeState.closed;
		return eye;
	}

	// A Torne on the floor at x facing the way given, looking along the floor for her, with its shot, parked in front.
	static TorneEnemy Torne(float x, bool right)
	{
		TorneEnemy torne = Enemy<TorneEnemy>("Torne", x, 1f);
		torne.startDirection = right;
		torne.lookRange = 12f;
		torne.collisionMask = LayerMask.GetMask("Player", "Ground");
		torne.smoke = Level.Child("Smoke", torne.transform).AddComponent<SpriteRenderer>();
		torne.attackAudio = Level.Sound("TorneFire");
		GameObject shot = Level.Child("Shot", torne.transform);
		shot.transform.localPosition = new Vector2(1.5f, 0f);
		CircleCollider2D ball = shot.AddComponent<CircleCollider2D>();
		ball.isTrigger = true;
		ball.radius = 0.4f;
		ball.enabled = false;
		shot.AddComponent<SpriteRenderer>().enabled = false;
		shot.AddComponent<Animator>();
		torne.projectile = shot.AddComponent<TorneProjectile>();
		torne.projectile.speed = 10f;
		GameObject glow = Level.Child("Glow", shot.transform);
		glow.AddComponent<SpriteRenderer>();
		Inspector(torne.projectile, "glow", glow.AddComponent<Glow>());
		return torne;
	}

	[Fact]
	public void AShotSetToBeDestroyedOnAWallIsGoneOnceItReachesOne()
	{
		Start(5f, () => Level.Ground(15f, 1f, 1f, 2f, "Wall"));
		GameObject shot = new GameObject("Shot");
		shot.transform.position = new Vector2(14f, 1f);
		DestroyProjectileOnCollision destroy = shot.AddComponent<DestroyProjectileOnCollision>();
		Inspector(destroy, "layerMask", (LayerMask)LayerMask.GetMask("Ground"));
		Inspector(destroy, "frontChecks", new[] { Point(destroy, "Front", 0.7f, 0f) });
		Inspector(destroy, "destroyType", Enum.Parse(typeof(DestroyProjectileOnCollision).GetNestedType("DestroyType", System.Reflection.BindingFlags.NonPublic), "destroy"));
		Host.Frames(2);
		Assert.Null(GameObject.Find("Shot"));
	}

	[Fact]
	public void EyesHoldFireWhileSheCrouchesAndHitHerStandingATorneShootsAlongTheFloorAndTakesNoHit()
	{
		Start(5f, () =>
		{
			Eye(10f, 5f);
			Eye(1f, 6f);
		});
		int health = Health;
		Tap(KeyCode.RightArrow);
		Host.Press(KeyCode.DownArrow);
		Host.Seconds(4f);
		Assert.Equal(health, Health);
		Host.Release(KeyCode.DownArrow);
		Host.Seconds(3f);
		Assert.Equal(health - 1, Health);

		TorneEnemy near = null, far = null;
		Start(5f, () =>
		{
			near = Torne(7f, true);
			far = Torne(14f, false);
		});
		health = Health;
		Swing();
		Assert.Equal(EnemyBaseManager.EnemyStates.normal, near.enemyState);
		Assert.Equal(1, near.healthValue);
		Host.Seconds(0.5f);
		Vector3 shot = far.projectile.transform.position;
		Assert.True(far.projectile.active);
		Assert.InRange(shot.x, 6f, 12.5f);
		Assert.Equal(0.8f, shot.y, 0.01);
		Host.Seconds(1f);
		Assert.Equal(health - 1, Health);
		Assert.False(near.projectile.active);
	}

	// A bat at the height of her middle at x, homing in, with its pupil; it drills when she is nearer than radius.
	static BatEnemy Bat(float x, float radius)
	{
		BatEnemy bat = Enemy<BatEnemy>("Bat", x, Level.StandY(0f), 1f, 1f);
		bat.movementSpeed = 3f;
		bat.detectionRadius = radius;
		bat.windUpTime = 0.5f;
		bat.drillSpeed = 12f;
		bat.attackAudio = Level.Sound("BatDrill");
		bat.pupil = Level.Child("Pupil", bat.transform);
		Level.Child("PupilSprite", bat.pupil.transform).AddComponent<SpriteRenderer>();
		return bat;
	}

	[Fact]
	public void ABatDrillsAtHerAndHurtsHerASwingOutOfReachMissesItAndTheNextKillsItFliesFollowOrIdle()
	{
		BatEnemy bat = null;
		FlyEnemy idle = null, follow = null;
		Start(5f, () =>
		{
			bat = Bat(12f, 5f);
			idle = Enemy<FlyEnemy>("Fly", 30f, 8f, 1f, 1f);
			follow = Enemy<FlyEnemy>("Fly", 25f, 8f, 1f, 1f);
			follow.myState = FlyEnemy.FlyState.follow;
		});
		int health = Health;
		Host.Seconds(1.5f);
		Assert.Equal(health - 1, Health);
		Assert.True(bat.transform.position.x < Zoe.position.x);
		Assert.Equal(Level.StandY(0f), bat.transform.position.y, 0.01);
		Host.Seconds(2f);
		Assert.True(Vector2.Distance(idle.transform.position, new Vector2(30f, 8f)) < 1.5f);
		Assert.True(Vector2.Distance(follow.transform.position, Zoe.position) < 2.5f);

		Start(5f, () => bat = Bat(12f, 2.5f));
		Swing();
		Assert.Equal(EnemyBaseManager.EnemyStates.normal, bat.enemyState);
		Host.Seconds(0.6f);
		Swing();
		Assert.Equal(EnemyBaseManager.EnemyStates.dead, bat.enemyState);
		Assert.NotNull(GameObject.Find("BatExplosion(Clone)"));
		Assert.Equal(health, Health);
	}

	[Fact]
	public void ABatPlacedAlreadyDrillingWindsUpAndDrills()
	{
		BatEnemy bat = null;
		Start(5f, () =>
		{
			bat = Bat(12f, 5f);
			bat.myState = BatEnemy.BatStates.drill;
		});
		Host.Seconds(1f);
		Assert.True(bat.transform.position.y > Level.StandY(0f) + 2f);
	}

	// A feeder past its spawn arc flies at her, bites her once and keeps chasing her as she walks on.
	[Fact]
	public void AFeederThatBitHerFliesOnAfterHer()
	{
		FeederEnemy feeder = null;
		Start(5f, () =>
		{
			feeder = Enemy<FeederEnemy>("Feeder", 14f, Level.StandY(0f), 1f, 1f);
			feeder.movementSpeed = 3f;
			feeder.spawnSpeed = -1f;
			feeder.attackAudio = Level.Sound("FeederBite");
		});
		int health = Health;
		Host.Seconds(3.5f);
		Assert.Equal(health - 1, Health);
		Host.Press(KeyCode.RightArrow);
		Host.Seconds(1f);
		Host.Release(KeyCode.RightArrow);
		Host.Seconds(1.5f);
		Assert.True(Vector2.Distance(feeder.transform.position, Zoe.position) < 1f);
	}

	// A slime on the floor at x crawling the way given, on the layer a bubble traps, its checks ahead of it: the wall and
	// ledge points, the reach it senses her in, and the form it leaves in a bubble.
	static SlimeEnemy Slime(float x, bool right)
	{
		SlimeEnemy slime = Enemy<SlimeEnemy>("Slime", x, 0.5f, 1f, 1f);
		slime.gameObject.layer = LayerMask.NameToLayer("Punchable");
		slime.startDirection = right;
		slime.movementSpeed = 1f;
		slime.sprintSpeed = 8f;
		slime.collisionMask = LayerMask.GetMask("Ground");
		Inspector(slime, "alignmentMask", slime.collisionMask);
		slime.wallCheck = Point(slime, "WallCheck", 0.6f, 0f);
		slime.edgeCheck = Point(slime, "EdgeCheck", 0.6f, -0.6f);
		slime.playerCheck = Point(slime, "PlayerCheck", 6f, 0f);
		slime.stickableWallCheck = Point(slime, "StickableWallCheck", 0.6f, 0.3f);
		slime.anotherWallCloseBelowEdgeCheck = Point(slime, "WallBelowEdgeCheck", 0.6f, -1.6f);
		Inspector(slime, "alignmentCheckForEdge", new[] { Point(slime, "AlignFrom", 0.6f, -0.6f), Point(slime, "AlignTo", -0.6f, -0.6f) });
		slime.trappedVisuals = Level.Prefab("TrappedSlime");
		slime.trappedVisuals.AddComponent<Animator>();
		return slime;
	}

	// A rat hole in the floor at x.
	static RatHole Hole(float x)
	{
		RatHole hole = Level.New<RatHole>("RatHole");
		hole.transform.position = new Vector2(x, 0.5f);
		hole.gameObject.AddComponent<SpriteRenderer>();
		return hole;
	}

	[Fact]
	public void AChomperLeftOpenByACameraSwipeClosesAgainAfterItsNextOpening()
	{
		ChomperEnemy chomper = null;
		Start(5f, () =>
		{
			chomper = Enemy<ChomperEnemy>("Chomper", 12f, 1f);
			Inspector(chomper, "attackCollider", Level.Child("Bite", chomper.transform).AddComponent<BoxCollider2D>());
		});
		Animator anim = chomper.GetComponent<Animator>();
		// Its clips set its states: it opens, the camera swipes away and back while it is open, and it opens again.
		chomper.currentChomperState = ChomperEnemy.ChomperState.vulnerable;
		Host.Seconds(1f);
		chomper.AfterCameraSwipe();
		chomper.currentChomperState = ChomperEnemy.ChomperState.vulnerable;
		Host.Seconds(3.5f);
		Assert.True(anim.GetBool("BackToIdle"));
	}

	[Fact]
	public void ASlimeSprintsAtHerAndHurtsHerABubbleTrapsAnotherAndARatRunsBetweenTheHolesOfTheRoomSheEnters()
	{
		SlimeEnemy slime = null;
		Start(5f, () => slime = Slime(12f, false));
		int health = Health;
		Host.Seconds(0.5f);
		Assert.Equal(SlimeEnemy.SlimeStates.sprint, slime.myState);
		Host.Seconds(0.8f);
		Assert.Equal(health - 1, Health);
		Assert.True(slime.transform.position.x < Zoe.position.x);

		Start(5f, () => slime = Slime(7f, true), save =>
		{
			save.bubbleMagic = 1;
			save.skillBubbleOne = 1;
		});
		GameObject bubble = pl_AttackMagic.instance.magicList[1];
		bubble.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		bubble.transform.Find("Trap").GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
		Tap(KeyCode.A, 2);
		Tap(KeyCode.Escape, 5);
		BubbleScript cast = pl_AttackMagic.instance.spawnedBubble.GetComponent<BubbleScript>();
		Assert.Equal(EnemyBaseManager.EnemyStates.dead, slime.enemyState);
		Assert.False(slime.GetComponent<SpriteRenderer>().enabled);
		Host.Seconds(1.5f);
		Assert.Equal(cast.transform, cast.trappedObject.transform.parent);
		Assert.True(cast.trappedObject.transform.position.y > 2.5f);

		Start(36f, () =>
		{
			Level.Ground(60f, -1f, 40f, 2f, "NextRoomGround");
			RatHoleManager rats = Level.New<RatHoleManager>("RatHoleManager");
			rats.ratPrefab = Level.Prefab("Rat");
			rats.ratPrefab.AddComponent<Animator>();
			rats.ratPrefab.AddComponent<SpriteRenderer>();
			rats.ratPrefab.AddComponent<RatScript>().speed = 6f;
			Hole(30f);
			Hole(50f);
			Hole(70f);
		});
		Host.Seconds(2f);
		Assert.Null(UnityEngine.Object.FindObjectOfType<RatScript>());
		Host.Press(KeyCode.RightArrow);
		Host.Seconds(1f);
		Host.Release(KeyCode.RightArrow);
		Host.Seconds(2.5f);
		Assert.Equal(60f, CameraScript.instance.transform.position.x);
		RatScript rat = UnityEngine.Object.FindObjectOfType<RatScript>();
		float from = rat.transform.position.x;
		Assert.Contains(from, new[] { 50f, 70f });
		// The rat's coming-out clip starts its run, and its going-in clip makes it vanish: the test sends both as they would.
		rat.StartMoving();
		Host.Seconds(4f);
		Assert.Equal(120f - from, rat.transform.position.x);
		rat.Disappear();
		Host.Frames(1);
		Assert.Null(UnityEngine.Object.FindObjectOfType<RatScript>());
	}

	// A bird on the floor at x.
	static BirdAnimalScript Bird(float x)
	{
		BirdAnimalScript bird = Level.New<BirdAnimalScript>("Bird");
		bird.transform.position = new Vector2(x, 0.3f);
		bird.gameObject.AddComponent<Animator>();
		bird.gameObject.AddComponent<SpriteRenderer>();
		bird.birdFlyAway = Level.Sound("BirdFlyAway", 2f);
		return bird;
	}

	// A fish in the water at x.
	static FishAnimalScript Fish(WaterArea water, float x)
	{
		GameObject fish = Level.Child("Fish", water.transform);
		fish.transform.position = new Vector2(x, 2f);
		fish.AddComponent<Animator>();
		fish.AddComponent<SpriteRenderer>();
		return fish.AddComponent<FishAnimalScript>();
	}

	[Fact]
	public void ABirdFliesOffWhenSheComesNearNotBeforeAndFishSwimBetweenTheirWatersPoints()
	{
		BirdAnimalScript near = null, far = null;
		FishAnimalScript[] fish = null;
		Transform[] points = null;
		Start(5f, () =>
		{
			near = Bird(14f);
			far = Bird(30f);
			WaterArea water = Level.Water(16f, 36f, 4f).GetComponent<WaterArea>();
			points = new[] { Level.Child("Left", water.transform).transform, Level.Child("Right", water.transform).transform };
			points[0].position = new Vector2(19f, 2f);
			points[1].position = new Vector2(33f, 2f);
			water.waterPositions = points;
			fish = new[] { Fish(water, 24f), Fish(water, 28f) };
		});
		Host.Seconds(1f);
		Assert.Equal(0.3f, near.transform.position.y);
		Host.Press(KeyCode.RightArrow);
		Host.Seconds(0.5f);
		Host.Release(KeyCode.RightArrow);
		Host.Seconds(1f);
		Assert.True(near.transform.position.y > 5f);
		Assert.True(Level.Playing("BirdFlyAway"));
		Assert.Equal(0.3f, far.transform.position.y);

		float[] nearest = { 99f, 99f };
		for (int i = 0; i < 40; i++)
		{
			Host.Seconds(0.5f);
			for (int f = 0; f < 2; f++)
			{
				Vector2 at = fish[f].transform.position;
				Assert.InRange(at.x, 16f, 36f);
				nearest[f] = Mathf.Min(nearest[f], Vector2.Distance(at, points[0].position), Vector2.Distance(at, points[1].position));
			}
		}
		Assert.All(nearest, d => Assert.True(d < 2.1f, "nearest " + d));
	}
}
