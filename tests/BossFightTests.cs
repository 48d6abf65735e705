// Boss fights in their rooms: Nelson and the Warrior (J53), the spider (J54), the demon (J55), the Vicar and his
// dragon (J56), the placeholder boss (J57) and a boss fight run from its chain (J66).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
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
}
