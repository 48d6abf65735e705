// J30: room doors, and the area exit that loads the next area at the entrance it names.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TransitionTests : Scene
{
	[Fact]
	public void UpAtADoorTakesHerToTheOtherAndTheAreaExitLoadsTheNextAreaAtItsEntrance()
	{
		// Valley: a door at x 12 leads to one at x 50 in the second room; past thorns, the exit walks her out to the
		// First Dungeon's entrance 1, which saves.
		Areas.Register("Valley", 2, new[] { Areas.Entrance(5f, 0) }, () =>
		{
			RoomDoor a = Door(12f, Areas.Room(1));
			RoomDoor b = Door(50f, Areas.Room(0));
			a.spawnDoor = b;
			b.spawnDoor = a;
			Areas.Zone("Thorns", 58f, 1f, 1f).AddComponent<DamageTrigger>();
			EventTransition exit = Areas.Chain<EventTransition>("Exit", 70f, 2f);
			exit.nextArea = "Dungeon1";
			exit.nextAreaIndex = 1;
			exit.zoewalkDirection = EventTransition.ZoeWalkDirection.right;
			EventTriggerNextArea load = exit.gameObject.AddComponent<EventTriggerNextArea>();
			load.nextArea = "Dungeon1";
			load.delayBeforeNextArea = 1f;
			exit.nextInLine = load;
		});
		Areas.Register("Dungeon1", 2, new[] { Areas.Entrance(5f, 0), Areas.Entrance(45f, 1, -1, true) }, Banner);
		Areas.Start("Valley");
		Transform zoe = pl_Movement.instance.transform;

		Tap(KeyCode.UpArrow, 60);
		Assert.Equal(5f, zoe.position.x, 1);
		Assert.Equal(new Vector3(20f, 10f, -10f), CameraScript.instance.transform.position);

		Areas.WalkRightTo(11.6f);
		Host.Seconds(0.5f);
		Tap(KeyCode.UpArrow, 60);
		Assert.Equal(50f, zoe.position.x, 1);
		Assert.Equal(new Vector3(60f, 10f, -10f), CameraScript.instance.transform.position);

		Areas.WalkRightTo(69f);
		Assert.Equal(2, pl_Health.instance.healthValue);
		Host.Seconds(0.6f);
		Assert.True(FadeManager.instance.fadeImage.color.a >= 1f);
		Assert.Equal("Valley", SceneManager.GetActiveScene().name);
		Assert.Empty(Directory.GetFiles(dataFolder, "SaveSlot*"));

		Host.Seconds(2.5f);
		Assert.Equal("Dungeon1", SceneManager.GetActiveScene().name);
		zoe = pl_Movement.instance.transform;
		Assert.Equal(new Vector2(45f, Level.StandY(0f)), (Vector2)zoe.position);
		Assert.Equal(-1f, zoe.localScale.x);
		Assert.Equal(new Vector3(60f, 10f, -10f), CameraScript.instance.transform.position);
		Assert.Equal(Areas.Background(1), (Vector2)CameraScript.instance.parallaxObject.transform.position);
		Assert.Equal(2, pl_Health.instance.healthValue);
		Assert.Contains("First Dungeon", Host.ScreenTexts());
		Assert.NotEmpty(Directory.GetFiles(dataFolder, "SaveSlot*"));

		// Back into the first room, the background slides on from where the entrance put it.
		Host.Press(KeyCode.LeftArrow);
		Host.Seconds(1f);
		Host.Release(KeyCode.LeftArrow);
		Host.Seconds(0.5f);
		Assert.Equal(Areas.Background(0), (Vector2)CameraScript.instance.parallaxObject.transform.position);
	}

	// A door Zoe stands in front of, and the room its other door is in.
	static RoomDoor Door(float x, Vector2 otherRoom)
	{
		GameObject go = new GameObject("Door");
		go.transform.position = new Vector2(x, Level.StandY(0f));
		go.AddComponent<BoxCollider2D>();
		RoomDoor door = go.AddComponent<RoomDoor>();
		door.newCamPos = otherRoom;
		return door;
	}

	// The area banner, which names the area the scene is.
	static void Banner()
	{
		EnterAreaScript banner = Level.New<EnterAreaScript>("EnterArea");
		banner.stringId = "AreaName_Dungeon1";
		banner.parentNode = Level.Child("Banner", banner.transform);
		banner.bgObject = Level.Child("Background", banner.parentNode.transform).AddComponent<Image>();
		banner.areaText = Level.Child("AreaText", banner.parentNode.transform).AddComponent<Text>();
		banner.dropShadowText = Level.Child("DropShadow", banner.parentNode.transform).AddComponent<Text>();
	}
}
