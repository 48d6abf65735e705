// Issue 12: where Zoe and the camera start when a level loads: a new game's first level, and which of the values the
// game wrote a level reads first.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelStartTests : Scene
{
	[Fact]
	public void ANewGameStartsTheFirstLevelAtItsEntranceZero()
	{
		// The intro ends by loading the Valley, whose entrance 0 is at x 5 and entrance 1 in the second room.
		Host.RegisterScene("IntroSequence", () =>
		{
			GameObject chain = new GameObject("Chain");
			EventTriggerNextArea next = chain.AddComponent<EventTriggerNextArea>();
			next.nextArea = "Valley";
			chain.AddComponent<EventStart>().nextInLine = next;
		});
		Areas.Register("Valley", 2, new[] { Areas.Entrance(5f, 0), Areas.Entrance(45f, 1) });
		MainMenuTests.ToMainMenu();
		// Her last game this session went through a door to an entrance 1.
		SaveManager.instance.nextAreaIndex = 1;

		Tap(KeyCode.Return);
		Tap(KeyCode.Return);
		Tap(KeyCode.Return);
		Host.Seconds(2f);
		Assert.Equal("Valley", SceneManager.GetActiveScene().name);
		Assert.Equal(new Vector2(5f, Level.StandY(0f)), (Vector2)pl_Movement.instance.transform.position);
		Assert.Equal(new Vector3(20f, 10f, -10f), CameraScript.instance.transform.position);
	}

	// When several values name this scene, a door's entrance comes first, then the assist snapshot, then the
	// checkpoint; the door's area and Continue's mark are cleared once read.
	[Theory]
	[InlineData(true, 1, 45f)]
	[InlineData(false, 1, 50f)]
	[InlineData(false, 0, 55f)]
	public void ADoorsEntranceComesBeforeTheAssistSnapshotWhichComesBeforeTheCheckpoint(bool door, int quickRespawn, float x)
	{
		Areas.Register("Valley", 2, new[] { Areas.Entrance(5f, 0), Areas.Entrance(45f, 1) });
		Areas.Start("Valley");
		SaveManager save = SaveManager.instance;
		save.nextArea = door ? "Valley" : "";
		save.nextAreaIndex = 1;
		SystemSaveSettings.instance.assistModeRespawn = quickRespawn;
		save.assistArea = "Valley";
		(save.assistPlayerStartX, save.assistPlayerStartY, save.assistCameraStartX, save.assistCameraStartY) = (50f, 1.25f, 60f, 10f);
		save.cp_area = "Valley";
		save.comingFromMenu = 1;
		(save.playerStartX, save.playerStartY, save.cameraStartX, save.cameraStartY) = (55f, 1.25f, 60f, 10f);

		SceneManager.LoadScene("Valley");
		Host.Frames(2);
		Assert.Equal(new Vector2(x, 1.25f), (Vector2)pl_Movement.instance.transform.position);
		Assert.Equal(new Vector3(60f, 10f, -10f), CameraScript.instance.transform.position);
		Assert.Equal(("", 0), (save.nextArea, save.comingFromMenu));
	}
}
