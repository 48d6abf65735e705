// Boss fights in their rooms: Nelson and the Warrior (J53), the spider (J54), the demon (J55), the Vicar and his
// dragon (J56), the placeholder boss (J57) and a boss fight run from its chain (J66).
using System.IO;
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
}
