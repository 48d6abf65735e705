// The debug menu (J69): flight and invincibility, a warp to another area, and the way back from an inner list.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DebugMenuTests : Scene
{
	static readonly string[] warps = { "Valley", "Tower", "Town", "Mire", "Farm" };

	// The level's debug menu as its scene holds it, with debugActive ticked (nothing in the game ticks it): five
	// entries a list, each main warp labelled with its area's scene name.
	static void DebugMenu()
	{
		DebugManager debug = Menus.Fill(Object.FindObjectOfType<DebugManager>(), warps.Length);
		for (int i = 0; i < warps.Length; i++)
		{
			Menus.Child("Label", debug.mainWarpImages[i].transform).AddComponent<Text>().text = warps[i];
		}
		debug.debugActive = true;
		debug.enabled = true;
	}

	[Fact]
	public void TheMenuTurnsOnFlightAndInvincibilitySoAKillStepLeavesHerAliveAndWarpsToTheChosenArea()
	{
		Areas.Register("Valley", 1, new[] { Areas.Entrance(5f, 0) }, () =>
		{
			DebugMenu();
			Areas.Chain<EventKillPlayer>("Thorns", 15f, 2f);
		});
		Areas.Register("Tower", 2, new[] { Areas.Entrance(5f, 0), Areas.Entrance(45f, 1, -1) });
		Areas.Start("Valley");
		DebugManager debug = DebugManager.instance;
		Transform zoe = Areas.Zoe.transform;
		int health = pl_Health.instance.healthValue;

		// Up at the top entry stays there.
		Tap(KeyCode.UpArrow);
		Assert.Equal(Color.gray, debug.baseImages[0].color);
		Assert.Equal(Color.black, debug.baseImages[4].color);

		Tap(KeyCode.Return);
		Assert.Contains("Flight Mode: False", Host.ScreenTexts());
		Tap(KeyCode.Return);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.Contains("Flight Mode: True", Host.ScreenTexts());
		Assert.Contains("Invincibility: True", Host.ScreenTexts());
		Assert.True(debug.flightModeIcon.activeSelf && debug.godModeIcon.activeSelf);

		// She flies up and right, over the ground, into the thorns' kill step.
		float y = zoe.position.y;
		Host.Press(KeyCode.UpArrow);
		Host.Frames(6);
		Host.Release(KeyCode.UpArrow);
		Areas.WalkRightTo(15f);
		Host.Frames(5);
		Assert.True(zoe.position.y > y + 1f);
		Assert.Equal(health, pl_Health.instance.healthValue);

		// Back, down to the warps, the main ones, and the second: the Tower, at its entrance 1.
		Tap(KeyCode.Escape);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Tap(KeyCode.Return);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return, 2);
		Assert.Equal("Tower", SceneManager.GetActiveScene().name);
		Assert.Equal(new Vector2(45f, Level.StandY(0f)), (Vector2)pl_Movement.instance.transform.position);
	}

	// Back from the main warps, the teleport list's two entries bound the cursor again.
	[Fact]
	public void BackFromTheMainWarpsDownStopsAtTheLastOfTheTwoWarpLists()
	{
		Areas.Register("Valley", 1, new[] { Areas.Entrance(5f, 0) }, () =>
		{
			DebugMenu();
			DebugManager debug = Object.FindObjectOfType<DebugManager>();
			debug.teleportModeImages = new[] { debug.teleportModeImages[0], debug.teleportModeImages[1] };
		});
		Areas.Start("Valley");
		Image[] lists = DebugManager.instance.teleportModeImages;

		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Tap(KeyCode.Return);
		Tap(KeyCode.Escape);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Assert.Equal(Color.gray, lists[1].color);
	}
}
