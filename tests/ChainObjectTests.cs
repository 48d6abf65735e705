// A chain's steps on the scene's objects, each handing on in order (J59).
using UnityEngine;
using Xunit;

public class ChainObjectTests : Scene
{
	[Fact]
	public void AChainActivatesMovesParentsAnimatesSpawnsShakesLerpsAndSlowsTimeInOrder()
	{
		// Declared outside the build so the asserts can reach the objects made inside it.
		GameObject bridge = null, crate = null, platform = null, gate = null, prefab = null, bird = null;
		Host.Build(() =>
		{
			Level.Build(5f);
			bridge = new GameObject("Bridge");
			bridge.SetActive(false);
			crate = new GameObject("Crate");
			platform = new GameObject("Platform");
			platform.transform.position = new Vector2(30f, 4f);
			gate = new GameObject("Gate");
			gate.AddComponent<Animator>();
			prefab = Host.NewPrefab("Smoke");
			bird = new GameObject("Bird");

			// Each step is made with the step it hands on to, so the chain is built back to front:
			// EventStart runs activate, move, parent, open, spawn, cameraOff, shake, lerp, slow,
			// nothing and done, in that order, all on this one object.
			GameObject chain = new GameObject("Chain");
			EventSetSaveEvent done = Chains.Step<EventSetSaveEvent>(chain, null);
			done.eventId = 9;
			// No myObject is set here; the save mark 9 at the end shows that the chain still hands
			// on past this step.
			EventActivate nothing = Chains.Step<EventActivate>(chain, done);
			EventSetTimeScale slow = Chains.Step<EventSetTimeScale>(chain, nothing);
			Inspector(slow, "newTimeScale", 0.5f);
			EventLerpObject lerp = Chains.Step<EventLerpObject>(chain, slow);
			lerp.objectToMove = bird;
			lerp.startPosition = Chains.Mark("From", new Vector2(0f, 10f));
			lerp.endPosition = Chains.Mark("To", new Vector2(10f, 10f));
			lerp.howLongShouldItTake = 1f;
			EventShakeCamera shake = Chains.Step<EventShakeCamera>(chain, lerp);
			// The shake must end before the lerp starts, so the bird is still at zero after the
			// first frame.
			Inspector(shake, "finishBeforeTriggeringNext", true);
			Inspector(shake, "timeBetweenPositionChange", 0.1f);
			EventTurnOffCameraScript cameraOff = Chains.Step<EventTurnOffCameraScript>(chain, shake);
			EventInstantiatePrefab spawn = Chains.Step<EventInstantiatePrefab>(chain, cameraOff);
			Inspector(spawn, "gameObject", prefab);
			EventTriggerAnimation open = Chains.Step<EventTriggerAnimation>(chain, spawn);
			open.targetAnimator = gate.GetComponent<Animator>();
			open.animationTrigger = "Open";
			EventParentObject parent = Chains.Step<EventParentObject>(chain, open);
			parent.objectToBeParented = crate.transform;
			parent.parentToBe = platform.transform;
			EventMoveObjectToPosition move = Chains.Step<EventMoveObjectToPosition>(chain, parent);
			move.objectToMove = crate;
			move.movePosition = Chains.Mark("CrateMark", new Vector2(20f, 3f));
			EventActivate activate = Chains.Step<EventActivate>(chain, move);
			activate.myObject = bridge;
			Chains.Step<EventStart>(chain, activate);
		});
		// Read before any frame runs, this is the base for the shake's peak and for the place the
		// camera must come back to.
		Vector3 camera = Camera.main.transform.position;
		Host.Frames(1);
		Assert.True(bridge.activeSelf);
		// The crate is moved to the mark before it is parented, and its world position is still
		// the mark's afterwards.
		Assert.Equal(new Vector3(20f, 3f, 0f), crate.transform.position);
		Assert.Same(platform.transform, crate.transform.parent);
		Assert.True(gate.GetComponent<Animator>().GetBool("Open"));
		Assert.NotNull(GameObject.Find("Smoke(Clone)"));
		Assert.Equal(Vector3.zero, bird.transform.position);

		float highest = camera.y;
		// Over these 78 frames the shake rises at most 0.1 above the start and ends back on it,
		// and the lerp starts but doesn't finish; time scale and saves don't change yet.
		for (int i = 0; i < 78; i++)
		{
			Host.Frame();
			highest = Mathf.Max(highest, Camera.main.transform.position.y);
		}
		Assert.Equal(camera.y + 0.1f, highest, 3);
		Assert.Equal(camera, Camera.main.transform.position);
		Assert.InRange(bird.transform.position.x, 0.5f, 9.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(SaveManager.instance.savedEventVariables);

		// In one more second the lerp reaches its end, then the time scale drops to 0.5 and mark 9
		// is saved.
		Host.Seconds(1f);
		Assert.Equal(new Vector3(10f, 10f, 0f), bird.transform.position);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.Equal(new[] { 9 }, SaveManager.instance.savedEventVariables);
	}
}
