// Environment puzzles: a key door, a pressure plate's door and the catacombs lanterns, kept across a reload (J31).
using System.IO;
using UnityEngine;
using Xunit;

public class PuzzleTests : Scene
{
	static LockedDoors plateDoor;

	// From Zoe at x 5: a key behind her at x 2, a key door at x 11, a pressure plate over x 15..17, its door at x 22,
	// and two wall lights at x 26 and 30 with the check that counts them all lit.
	static void PuzzleLevel()
	{
		WorldPieces.Build(5f);
		WorldPieces.Marker("Key", 9, 1.5f, 0.5f);
		WorldPieces.Marker("KeyDoor", 7, 10f, 4f);

		PressurePlates plate = Level.New<PressurePlates>("PressurePlate");
		plate.transform.position = new Vector2(16f, 0f);
		plate.gameObject.AddComponent<SpriteRenderer>();
		plate.topChecks = new[] { Level.Child("CheckLeft", plate.transform).transform, Level.Child("CheckRight", plate.transform).transform };
		plate.topChecks[0].localPosition = new Vector2(-1f, 0.05f);
		plate.topChecks[1].localPosition = new Vector2(1f, 0.05f);
		plate.layerCheck = LayerMask.GetMask("Player");
		plate.pressedSprite = Level.Sprite("PlatePressed");
		plate.pressedAudio = Level.Sound("PlatePressed");
		plate.buttonUpAudio = Level.Sound("PlateUp");

		GameObject door = Level.Ground(22f, 2f, 1f, 4f, "PlateDoor");
		door.AddComponent<SpriteRenderer>();
		plateDoor = door.AddComponent<LockedDoors>();
		plateDoor.pressurePlates = new[] { plate };
		plateDoor.puzzleId = 30;
		plateDoor.openedAudio = Level.Sound("DoorOpened");

		WorldPieces.Marker("Light", 1, 25.5f, 0.5f);
		WorldPieces.Marker("Light", 2, 29.5f, 0.5f);
		Level.New<CatacombsAchievementLights>("AchievementLights");
	}

	static float ZoeX => pl_Movement.instance.transform.position.x;

	static void Walk(KeyCode key, float seconds)
	{
		Host.Press(key);
		Host.Seconds(seconds);
		Host.Release(key);
		Host.Frames(2);
	}

	[Fact]
	public void TheKeyDoorThePlateDoorAndTheLanternsOpenAndLightAndStaySoAfterAReload()
	{
		Host.Build(PuzzleLevel);
		// As the save loaded it: she carries the lantern.
		SaveManager.instance.lantern = 1;

		Walk(KeyCode.RightArrow, 1.5f);
		Assert.InRange(ZoeX, 8f, 10f);
		Assert.Equal(0, InventoryManager.instance.keys);
		Assert.Empty(SaveManager.instance.savedPuzzleVariables);

		Walk(KeyCode.LeftArrow, 1.5f);
		Assert.Equal(1, InventoryManager.instance.keys);
		Walk(KeyCode.RightArrow, 7f);
		Assert.Equal(0, InventoryManager.instance.keys);
		Assert.Equal(new[] { 7 }, SaveManager.instance.savedPuzzleVariables);
		Assert.Equal(new[] { 30 }, SaveManager.instance.savedEventVariables);
		Assert.True(ZoeX > 30f);
		Assert.Equal(new[] { 1, 2 }, SaveManager.instance.catacombsLights);
		Assert.Equal(new[] { "ACH_CATACOMBSLIT" }, File.ReadAllLines(Path.Combine(dataFolder, "achievements.txt")));

		// A checkpoint's save, then the game starts again on it.
		SaveManager.instance.Save();
		Restart();
		Host.Build(PuzzleLevel);
		SaveManager.instance.Load();
		Host.Frames(2);
		Assert.Empty(Object.FindObjectsOfType<LockedKeyDoorScript>());
		Assert.False(plateDoor.gameObject.activeSelf);
		Assert.All(Object.FindObjectsOfType<CatacombsLight>(), l => Assert.True(l.flameObject.activeSelf));
		Assert.Equal(2, Object.FindObjectsOfType<CatacombsLight>().Length);
	}

	[Fact]
	public void ABreakingBlockInAGroupShakesWhereItStands()
	{
		DisBlock block = null;
		Host.Build(() =>
		{
			Level.Build(5f);
			Transform group = new GameObject("DisBlocks").transform;
			group.position = new Vector2(3f, 0f);
			block = Level.Child("DisBlock", group).AddComponent<DisBlock>();
			block.transform.localPosition = new Vector2(5f, 3f);
			block.gameObject.AddComponent<BoxCollider2D>();
			block.gameObject.AddComponent<SpriteRenderer>();
			block.gameObject.AddComponent<Animator>();
			block.breakSound = Level.Sound("BlockBreak");
			// Her place lies on its top line, so she sets it off at once.
			block.topChecks = new[] { Check(block, -4f, -1.75f), Check(block, -2f, -1.75f) };
			block.botChecks = new[] { Check(block, 0f, 1f), Check(block, 0f, 2f) };
			Inspector(block, "flyingBlockDestroyer", block.gameObject.AddComponent<FlyingBlockDestroyer>());
		});
		Host.Seconds(1f);
		Assert.Equal(new Vector3(8f, 3f, 0f), block.transform.position);
	}

	static Transform Check(Component owner, float x, float y)
	{
		Transform check = Level.Child("Check", owner.transform).transform;
		check.localPosition = new Vector2(x, y);
		return check;
	}

	// A vanishing block of the third dungeon, set up after its manager, still takes the present's look at the start.
	[Fact]
	public void ADungeonThreeVanishingBlockTakesThePresentsLookAtTheStart()
	{
		Animator look = null;
		Host.RegisterScene("Dungeon3", () =>
		{
			Level.Build(5f);
			DisBlockManager manager = Level.New<DisBlockManager>("DisBlockManager");
			manager.present = new GameObject("Present");
			manager.past = new GameObject("Past");
			manager.past.SetActive(false);
			DisBlock block = Level.New<DisBlock>("DisBlock");
			block.transform.position = new Vector2(20f, 6f);
			block.gameObject.AddComponent<BoxCollider2D>();
			block.gameObject.AddComponent<SpriteRenderer>();
			look = block.gameObject.AddComponent<Animator>();
			block.topChecks = new[] { Level.Child("TopLeft", block.transform).transform, Level.Child("TopRight", block.transform).transform };
			block.botChecks = new[] { Level.Child("BottomLeft", block.transform).transform, Level.Child("BottomRight", block.transform).transform };
		});
		Host.Start("Dungeon3");
		Host.Frames(2);
		Assert.True(look.GetBool("Dungeon3Present"));
	}

	// The time wheel shows its prompt over her while she stands at it; a wheel left without a prompt runs as well.
	[Fact]
	public void TheTimeWheelShowsItsPromptWhileSheStandsAtIt()
	{
		DungeonThreeTimezoneScript wheel = null;
		Host.Build(() =>
		{
			Level.Build(5f);
			wheel = Level.New<DungeonThreeTimezoneScript>("TimeWheel");
			wheel.transform.position = new Vector2(5f, 1.5f);
			wheel.interactionPrompt = Level.Prefab("Prompt");
			Level.New<DungeonThreeTimezoneScript>("PlainTimeWheel").transform.position = new Vector2(30f, 1.5f);
		});
		Host.Seconds(0.5f);
		Assert.True(wheel.transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void ThePlateComesUpWhenSheStepsOffThoughAStoneLiesOnItsFarEnd()
	{
		Host.Build(() =>
		{
			PuzzleLevel();
			Level.Ground(16.75f, 1.5f, 0.5f, 3f, "Stone");
		});
		PressurePlates plate = Object.FindObjectOfType<PressurePlates>();
		plate.layerCheck = LayerMask.GetMask("Player", "Ground");
		// The door waits for another step, so the plate is not locked down when it opens.
		Inspector(plateDoor, "triggerThroughSeperateEvent", true);

		// With the key behind her she passes the key door and walks up to the stone, on the plate before it.
		Walk(KeyCode.LeftArrow, 0.5f);
		Walk(KeyCode.RightArrow, 4f);
		Assert.InRange(ZoeX, 15f, 16.5f);
		Assert.True(plate.pressed);
		Walk(KeyCode.LeftArrow, 1f);
		Assert.True(ZoeX < 14f);
		Assert.False(plate.pressed);
	}
}
