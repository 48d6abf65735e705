// A chain that scripts the player in a cutscene (J60): she walks to her mark, plays and pauses an animation, hides,
// teleports with the camera and gets control back; a kill step kills her.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its level inside a registered scene callback, so the chain's steps exist before
/// she starts.
/// </summary>
public class CutsceneTests : Scene
{
	[Fact]
	public void SheWalksToHerMarkHidesTeleportsWithTheCameraAndGetsControlBack()
	{
		GameObject inside = null;
		// One entrance at x 5; the callback lays a trigger at x 10 that stops her movement and
		// starts the chain.
		Areas.Register(Level.Name, 2, new[] { Areas.Entrance(5f, 0) }, () =>
		{
			EventTogglePlayerMovementScript stop = Areas.Chain<EventTogglePlayerMovementScript>("Cutscene", 10f, 1f);
			stop.GetComponent<EventTriggerEnter>().turnColliderOffOnTrigger = true;
			EventMovePlayer walk = Chains.Then<EventMovePlayer>(stop);
			walk.playerPlacementPosition = Chains.Mark("Mark", new Vector2(16f, 0f));
			// The steps after the walk wait for it to end, so the animation plays only once she
			// stands on her mark.
			walk.triggerNextAfterMoveIsDone = true;
			Chains.Then<EventPlayZoeAnimation>(walk).zoeAnimationToPlay = EventPlayZoeAnimation.ZoeAnimations.attack;
			// Hangs off the animation step, so the pause and the hide follow it: speed 0 and a
			// hidden sprite.
			Chains.Then<EventHidePlayerSprite>(Chains.Then<EventPauseAnimation>(walk.nextInLine));

			EventTeleportPlayer teleport = Chains.Then<EventTeleportPlayer>(Chains.OnKey(KeyCode.T));
			teleport.teleportPos = Chains.Mark("Inside", new Vector2(50f, Level.StandY(0f)));
			teleport.cameraPos = Chains.Mark("InsideCamera", Areas.Room(1));
			teleport.teleportsInside = true;
			// Kept to check that teleporting inside deactivates the parallax object.
			inside = teleport.parallaxObject = new GameObject("Parallax");
			EventHidePlayerSprite show = Chains.Then<EventHidePlayerSprite>(Chains.Then<EventPauseAnimation>(teleport));
			// These flags turn the second pause and hide into a resume and a show, and the last
			// step gives her movement back.
			Inspector(teleport.nextInLine, "play", true);
			Inspector(show, "enable", true);
			Inspector(Chains.Then<EventTogglePlayerMovementScript>(show), "toggleOn", true);

			Chains.Then<EventKillPlayer>(Chains.OnKey(KeyCode.K));
		});
		Areas.Start(Level.Name);
		Transform zoe = Areas.Zoe.transform;

		Areas.WalkRightTo(10f);
		Host.Seconds(2f);
		// The walk stops within a loose range of the mark at 16, not exactly on it.
		Assert.InRange(zoe.position.x, 15f, 16.5f);
		Assert.Equal(-1f, zoe.localScale.x);
		Assert.False(pl_Movement.instance.enabled);
		Animator animator = Areas.Zoe.GetComponent<Animator>();
		Assert.True(animator.GetBool("SwingStaff"));
		Assert.Equal(0f, animator.speed);
		Assert.False(Areas.Zoe.GetComponent<SpriteRenderer>().enabled);

		Tap(KeyCode.T);
		Host.Seconds(1.5f);
		Assert.Equal(new Vector3(50f, Level.StandY(0f), 0f), zoe.position);
		Assert.Equal(new Vector3(60f, 10f, -10f), Camera.main.transform.position);
		Assert.False(inside.activeSelf);
		Assert.Equal(1f, animator.speed);
		Assert.True(Areas.Zoe.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(pl_States.ZoeStates.navigating, pl_States.instance.state);
		Areas.WalkRightTo(55f);
		Assert.True(zoe.position.x >= 55f);

		// Read before the kill so exactly one added death is checked.
		int deaths = SaveManager.instance.deathCount;
		Tap(KeyCode.K);
		Assert.True(pl_Health.instance.healthValue <= 0);
		Assert.Equal(deaths + 1, SaveManager.instance.deathCount);
	}

	// Exact placement from less than the loose range away: she still walks onto her mark.
	[Fact]
	public void AnExactWalkFromCloseByStillReachesHerMark()
	{
		Host.RegisterScene(Level.Name, () =>
		{
			Level.Build(5f);
			EventMovePlayer walk = Chains.Step<EventMovePlayer>(new GameObject("Walk"));
			walk.playerPlacementPosition = Chains.Mark("Mark", new Vector2(5.5f, 0f));
			// With exact placement she must cover the half unit from x 5 to 5.5 instead of
			// counting as already there.
			Inspector(walk, "goToExactPosition", true);
			Chains.OnKey(KeyCode.M, walk);
		});
		Host.Start(Level.Name);
		// The wait lets her settle on the floor before the step starts.
		Host.Seconds(1f);
		Tap(KeyCode.M, 30);
		Assert.InRange(pl_Movement.instance.transform.position.x, 5.4f, 5.7f);
	}
}
