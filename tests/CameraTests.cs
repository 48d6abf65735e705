// Following Zoe room by room (J27): the swipe, the rooms it wakes and puts to sleep, the snapshot, the reset.
using UnityEngine;
using Xunit;

public class CameraTests : Scene
{
	static FlyEnemy firstRoomFly;
	static FlyEnemy secondRoomFly;
	static GameObject boulder;

	// Room 101 (static, x 0..40) and room 102 (following, x 40..120), a fly high in each, a boulder in the first room
	// that a zone moves when Zoe walks through it, and a chain that runs after every swipe.
	static void TwoRooms()
	{
		Level.Managers();
		Level.Ground(40f, -1f, 120f, 2f);
		Level.Zoe(new Vector2(28f, Level.StandY(0f)));
		// The far background moves a quarter of the camera's slide.
		CameraScript camera = Level.Camera(new Vector2(20f, 10f));
		camera.parallaxObject = new GameObject("BackgroundGFX1");
		camera.parallaxObject.transform.position = new Vector2(20f, 10f);
		Level.New<ParallaxSystem>("ParallaxSystem").parallaxHorizontalDivider = 4f;
		WorldPieces.Popups();
		WorldPieces.Pause();
		Room(101, new Vector2(20f, 10f), 40f, ScrollCamRoom.cameraStatesRoom.camStatic);
		ScrollCamRoom following = Room(102, new Vector2(80f, 10f), 80f, ScrollCamRoom.cameraStatesRoom.camHorizontal);
		following.minX = 60f;
		following.maxX = 100f;
		firstRoomFly = Fly(new Vector2(30f, 8f));
		secondRoomFly = Fly(new Vector2(70f, 8f));

		boulder = new GameObject("Boulder");
		boulder.transform.position = new Vector2(30f, 6f);
		boulder.AddComponent<SpriteRenderer>();
		boulder.AddComponent<WorldObject>();
		EventMoveObjectToPosition move = WorldPieces.Zone<EventMoveObjectToPosition>("BoulderZone", 33f, 1f);
		move.objectToMove = boulder;
		move.movePosition = Level.Child("BoulderTarget", move.transform).transform;
		move.movePosition.position = new Vector2(36f, 6f);

		GameObject chain = new GameObject("AfterSwipe");
		chain.AddComponent<EventTriggerAfterCameraSwipe>().nextInLine = chain.AddComponent<EventSetSaveEvent>();
		chain.GetComponent<EventSetSaveEvent>().eventId = 500;
	}

	static ScrollCamRoom Room(int id, Vector2 center, float width, ScrollCamRoom.cameraStatesRoom state)
	{
		GameObject go = new GameObject("Room" + id);
		go.layer = LayerMask.NameToLayer("Ignore Raycast");
		go.transform.position = center;
		go.AddComponent<SpriteRenderer>();
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = new Vector2(width, 22f);
		box.isTrigger = true;
		ScrollCamRoom room = go.AddComponent<ScrollCamRoom>();
		room.roomId = id;
		room.areaIndex = 3;
		room.cameraState = state;
		return room;
	}

	static FlyEnemy Fly(Vector2 at)
	{
		GameObject go = new GameObject("Fly");
		go.layer = LayerMask.NameToLayer("Enemy");
		go.transform.position = at;
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Animator>();
		go.AddComponent<BoxCollider2D>().isTrigger = true;
		return go.AddComponent<FlyEnemy>();
	}

	static float ZoeX => pl_Movement.instance.transform.position.x;

	static float CameraX => CameraScript.instance.transform.position.x;

	static void Walk(KeyCode key, float seconds)
	{
		Host.Press(key);
		Host.Seconds(seconds);
		Host.Release(key);
	}

	[Fact]
	public void WalkingOutOfARoomSlidesTheCameraWakesTheNextRoomAndComingBackResetsWhatMoved()
	{
		Host.RegisterScene(Level.Name, TwoRooms);
		Host.Start(Level.Name);
		Host.Seconds(1f);
		Assert.Equal(EnemyBaseManager.EnemyStates.outsideCamera, secondRoomFly.enemyState);
		Assert.Equal(new[] { 101 }, SaveManager.instance.visibleMapPieces);

		Walk(KeyCode.RightArrow, 1.6f);
		Assert.Equal(new Vector2(36f, 6f), (Vector2)boulder.transform.position);
		Assert.Empty(SaveManager.instance.savedEventVariables);
		Host.Seconds(0.6f);
		Assert.Equal(60f, CameraX);
		Assert.Equal(new Vector2(30f, 10f), (Vector2)CameraScript.instance.parallaxObject.transform.position);
		Assert.InRange(ZoeX, 40.5f, 42f);
		Assert.Equal(new[] { 101, 102 }, SaveManager.instance.visibleMapPieces);
		Assert.Equal(new[] { 3 }, SaveManager.instance.areasVisited);
		Assert.Equal(new[] { 500 }, SaveManager.instance.savedEventVariables);
		Assert.Equal((Level.Name, 60f), (SaveManager.instance.assistArea, SaveManager.instance.assistCameraStartX));
		Assert.InRange(SaveManager.instance.assistPlayerStartX, 40.5f, 42f);
		Assert.Equal(EnemyBaseManager.EnemyStates.normal, secondRoomFly.enemyState);
		Assert.Equal(EnemyBaseManager.EnemyStates.outsideCamera, firstRoomFly.enemyState);
		// The boulder's start was on screen when the camera left: it stays where it was moved.
		Assert.Equal(new Vector2(36f, 6f), (Vector2)boulder.transform.position);

		// The second room follows her, and its fly is awake.
		Walk(KeyCode.RightArrow, 4f);
		Host.Seconds(0.5f);
		Assert.InRange(ZoeX, 70f, 95f);
		Assert.Equal(ZoeX, CameraX, 1);
		Assert.NotEqual(new Vector2(70f, 8f), (Vector2)secondRoomFly.transform.position);

		// Back in the first room, the boulder, whose start was off screen, is back at its start.
		Walk(KeyCode.LeftArrow, 6f);
		Host.Seconds(0.6f);
		Assert.Equal(20f, CameraX);
		Assert.Equal(new Vector2(20f, 10f), (Vector2)CameraScript.instance.parallaxObject.transform.position);
		Assert.Equal(new Vector2(30f, 6f), (Vector2)boulder.transform.position);
	}
}
