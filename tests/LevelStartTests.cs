// Where Zoe and the camera start when a level loads: a new game's first level, and which of the values the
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

	// A snapshot taken on a ladder puts her back on it; one taken on her bubble brings the bubble back under her.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void TheAssistSnapshotPutsHerBackOnHerLadderOrBubble(bool ladder)
	{
		Areas.Register("Valley", 1, new[] { Areas.Entrance(5f, 0) }, () =>
		{
			Level.Ladder(30f, 10f);
			Areas.Zoe.GetComponent<pl_AttackMagic>().magicList[1] = Areas.Bubble();
		});
		Areas.Start("Valley");
		SaveManager save = SaveManager.instance;
		SystemSaveSettings.instance.assistModeRespawn = 1;
		save.assistArea = "Valley";
		(save.assistPlayerStartX, save.assistPlayerStartY, save.assistCameraStartX, save.assistCameraStartY, save.assistDirection) = (31f, 4f, 20f, 10f, 1);
		save.assistClimbing = ladder;
		save.assistBubble = !ladder;
		save.assistBubblePosition = new Vector2(31f, 2.3f);

		SceneManager.LoadScene("Valley");
		Host.Frames(10);
		Transform zoe = pl_Movement.instance.transform;
		if (ladder)
		{
			// She is held two above the snapshot until the ladder takes her.
			Assert.True(pl_Movement.instance.climbing);
			Assert.Equal(pl_States.ZoeStates.climbing, pl_States.instance.state);
			Assert.Equal(31f, zoe.position.x);
			Assert.Equal(6f, zoe.position.y, 0.1f);
		}
		else
		{
			BubbleScript bubble = pl_AttackMagic.instance.spawnedBubble.GetComponent<BubbleScript>();
			Assert.True(bubble.spawnedByAssist);
			Assert.Equal(31f, bubble.transform.position.x);
			Assert.Equal(2.3f, bubble.transform.position.y, 0.1f);
			Assert.Equal(Level.StandY(2.8f), zoe.position.y, 0.1f);
		}
	}
}
