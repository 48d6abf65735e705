// How event chains start, gate and branch (J58): at load, once per save, on the player walking in or out, on an
// inventory flag, on a key and on Up at an interact point.
using System.Linq;
using UnityEngine;
using Xunit;

public class ChainStartTests : Scene
{
	// A zone on the floor from x to x + width.
	static T Zone<T>(float x, float width, EventBase next) where T : EventBase
	{
		GameObject zone = new GameObject(typeof(T).Name);
		zone.transform.position = new Vector2(x + width / 2f, 1.5f);
		zone.AddComponent<BoxCollider2D>().size = new Vector2(width, 3f);
		T step = zone.AddComponent<T>();
		step.nextInLine = next;
		return step;
	}

	static int Count(int id)
	{
		return SaveManager.instance.savedEventVariables.Count(saved => saved == id);
	}

	[Fact]
	public void ChainsStartAtLoadOnThePlayerOnAKeyAndOnInteractAndGateAndBranch()
	{
		Host.Build(() =>
		{
			Level.Build(5f);
			new GameObject("AtLoad").AddComponent<EventStart>().nextInLine = Chains.Marks(1);
			for (int i = 2; i <= 3; i++)
			{
				EventSaveRoot root = Zone<EventSaveRoot>(7f, 1f, null);
				root.eventId = i * 10;
				root.gameObject.AddComponent<EventTriggerEnter>().nextInLine = Chains.Marks(i);
			}
			Zone<EventTriggerExit>(3f, 4f, Chains.Marks(4));
			EventCheckOrbInventory branch = Zone<EventCheckOrbInventory>(9f, 1f, null);
			branch.ifEnough = Chains.Marks(5);
			branch.ifNotEnough = Chains.Marks(6);
			branch.gameObject.AddComponent<EventTriggerEnter>().nextInLine = branch;
			GameObject crate = new GameObject("Crate");
			crate.transform.position = new Vector2(25f, 6f);
			crate.AddComponent<BoxCollider2D>();
			crate.AddComponent<Rigidbody2D>();
			Zone<EventTriggerEnter>(24f, 2f, Chains.Marks(7));
			Chains.OnKey(KeyCode.I, Chains.Marks(8));
			EventTriggerOnInteract interact = Zone<EventTriggerOnInteract>(12f, 6f, Chains.Marks(9));
			interact.turnColliderOffOnTrigger = true;
			Inspector(interact, "delayBeforeCanTriggerAgain", 0f);
		});
		SaveManager.instance.savedEventVariables.Add(20);
		SaveManager.instance.bossOne = 1;
		Host.Seconds(1f);
		Assert.Equal(1, Count(1));
		Assert.Equal(0, Count(7));

		Host.Press(KeyCode.RightArrow);
		while (pl_Movement.instance.transform.position.x < 13f)
		{
			Host.Frame();
		}
		Host.Release(KeyCode.RightArrow);
		Host.Seconds(0.5f);
		Assert.Equal(0, Count(2));
		Assert.Equal(1, Count(3));
		Assert.Equal(1, Count(4));
		Assert.Equal(1, Count(5));
		Assert.Equal(0, Count(6));

		Tap(KeyCode.I);
		Tap(KeyCode.I);
		Assert.Equal(1, Count(8));
		Assert.Equal(0, Count(9));
		Tap(KeyCode.UpArrow);
		Tap(KeyCode.UpArrow);
		Assert.Equal(1, Count(9));
		Assert.Equal(0, Count(7));
	}

	// Up held in a zone whose step has a trigger object hands on once, not again until its delay has run out.
	[Fact]
	public void UpHeldInADirectionZoneWithATriggerObjectHandsOnOncePerDelay()
	{
		Host.Build(() =>
		{
			Level.Build(5f);
			EventTriggerDirectionInput zone = Zone<EventTriggerDirectionInput>(3f, 4f, Chains.Marks(1));
			zone.triggerObject = zone.gameObject;
			zone.delayAfterEachInput = 1f;
		});
		Host.Seconds(1.5f);
		Host.Press(KeyCode.UpArrow);
		Host.Seconds(0.5f);
		Host.Release(KeyCode.UpArrow);
		Host.Frames(2);
		Assert.Equal(1, Count(1));
	}

	// A height step that nothing triggers watches from the start and hands on once the object rises above the height.
	[Fact]
	public void AHeightStepHandsOnOnceTheObjectRisesAboveTheHeight()
	{
		Transform riser = null;
		Host.Build(() =>
		{
			Level.Build(5f);
			riser = Chains.Mark("Riser", new Vector2(20f, 1f));
			EventWaitForHeightPosition wait = Chains.Step<EventWaitForHeightPosition>(new GameObject("Chain"), Chains.Marks(1));
			wait.myObject = riser;
			wait.heightPosition = Chains.Mark("Height", new Vector2(20f, 5f));
			wait.checkType = EventWaitForHeightPosition.CheckTypes.isObjectAbovePosition;
		});
		Host.Seconds(0.5f);
		Assert.Equal(0, Count(1));
		riser.position = new Vector2(20f, 6f);
		Host.Frames(2);
		Assert.Equal(1, Count(1));
	}
}
