// Talking: an NPC's typed dialog with its question (J41), and Saga's talks with the villagers on her walk (J42).
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DialogTests : Scene
{
	static readonly Sprite farmerFace = Level.Sprite("FarmerFace");
	static readonly Sprite zoeFace = Level.Sprite("ZoeFace");

	// A level with Zoe at x 5 and, facing left at x 15, a farmer with two dialog files: a talk that ends with a
	// question (yes saves event 1, no saves event 2), then another.
	static void FarmerLevel()
	{
		Level.Build(5f);
		Dialogs.Gui();
		NpcScript farmer = Level.New<NpcScript>("Farmer");
		farmer.gameObject.AddComponent<SpriteRenderer>();
		farmer.transform.position = new Vector2(15f, Level.StandY(0f));
		farmer.transform.localScale = new Vector3(-1f, 1f, 1f);
		farmer.playerHeightPosition = 1f;
		farmer.playerPlacementPosition = new GameObject("FarmerPlayerPosition").transform;
		farmer.playerPlacementPosition.position = new Vector2(13f, Level.StandY(0f));
		farmer.dialogFiles.Add(Dialogs.File("Farmer", "FarmerFirst", true,
			Dialogs.Line("Farmer_Hello", Dialog.Speakers.npc, farmerFace),
			Dialogs.Line("Farmer_ZoeAnswers", Dialog.Speakers.zoe, zoeFace),
			Dialogs.Line("Farmer_WillYouHelp", Dialog.Speakers.npc, farmerFace)));
		farmer.dialogFiles.Add(Dialogs.File("Farmer", "FarmerAgain", false, Dialogs.Line("Farmer_Again", Dialog.Speakers.npc, farmerFace)));
		farmer.eventOnYesAnswer = SaveEvent(1);
		farmer.eventOnNoAnswer = SaveEvent(2);
	}

	// A step that records its event id in the save.
	static EventSetSaveEvent SaveEvent(int id)
	{
		EventSetSaveEvent step = Level.New<EventSetSaveEvent>("SaveEvent" + id);
		step.eventId = id;
		return step;
	}

	// The IntroSequence scene: Saga at x 3 on the ground, walked with the arrows once the opening cards are done, the
	// camera on the room, the fade and Saga's dialog box; the miller at x 10 has two talks, the baker at x 20 one that
	// ends with a question (yes saves event 1, no saves event 2).
	static void SagaLevel()
	{
		Level.Services();
		Level.New<TranslationsManager>("TranslationsManager");
		Level.Ground(20f, -1f, 40f, 2f);
		Camera camera = Level.New<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.orthographicSize = 11f;
		camera.transform.position = new Vector3(20f, 10f, -10f);
		Transform canvas = Level.New<Canvas>("Canvas").transform;
		Menus.Child("Fade", canvas).AddComponent<FadeManager>();

		GameObject saga = Level.New<Animator>("Saga").gameObject;
		saga.transform.position = new Vector2(3f, 1f);
		IntroSequence intro = Level.New<IntroSequence>("IntroSequence");
		intro.sagaObject = saga;
		intro.wallChecks = new[] { Level.Child("WallCheckTop", saga.transform).transform, Level.Child("WallCheckBottom", saga.transform).transform };
		intro.wallChecks[0].localPosition = new Vector2(0.6f, 0.5f);
		intro.wallChecks[1].localPosition = new Vector2(0.6f, -0.5f);
		Rigidbody2D body = saga.AddComponent<Rigidbody2D>();
		body.bodyType = RigidbodyType2D.Kinematic;
		Level.Inspector(intro, "sagaRigidBody", body);
		intro.myCam = camera;
		Menus.Fill(intro);
		Menus.Fill(Level.New<DialogGuiSaga>("DialogGuiSaga"), 2).objectInDialog = null;

		NpcScriptSaga miller = Villager("Miller", 10f, saga);
		miller.dialogFiles.Add(Dialogs.File("Miller", "MillerFirst", false, Dialogs.Line("Miller_Hello", Dialog.Speakers.npc, farmerFace), Dialogs.Line("Miller_SagaAnswers", Dialog.Speakers.zoe, zoeFace)));
		miller.dialogFiles.Add(Dialogs.File("Miller", "MillerAgain", false, Dialogs.Line("Miller_Again", Dialog.Speakers.npc, farmerFace)));
		NpcScriptSaga baker = Villager("Baker", 20f, saga);
		baker.dialogFiles.Add(Dialogs.File("Baker", "BakerAsks", true, Dialogs.Line("Baker_WillYouHelp", Dialog.Speakers.npc, farmerFace)));
		baker.eventOnYesAnswer = SaveEvent(1);
		baker.eventOnNoAnswer = SaveEvent(2);
	}

	static NpcScriptSaga Villager(string name, float x, GameObject saga)
	{
		NpcScriptSaga villager = Level.New<NpcScriptSaga>(name);
		villager.gameObject.AddComponent<SpriteRenderer>();
		villager.transform.position = new Vector2(x, 1f);
		Level.Inspector(villager, "sagaGo", saga);
		return villager;
	}

	// A key pressed in a talk, and the line the box shows a second later.
	static void Shows(KeyCode key, string line, Text box)
	{
		Tap(key);
		Host.Seconds(1f);
		Assert.Contains(line, box.text);
	}

	// Saga walks right for the given seconds.
	static void Walk(float seconds)
	{
		Host.Press(KeyCode.RightArrow);
		Host.Seconds(seconds);
		Host.Release(KeyCode.RightArrow);
		Host.Frames(2);
	}

	// The settings' sounds that the answer's navigation and confirm play.
	static void SettingsSounds()
	{
		SettingsManager.instance.navigationAudio = Level.Sound("Navigate");
		SettingsManager.instance.confirmAudio = Level.Sound("Confirm");
	}

	[Fact]
	public void UpBesideTheFarmerTalksAndTheChosenAnswerFiresItsEvent()
	{
		Host.Build(FarmerLevel);
		SettingsSounds();
		DialogGui gui = DialogGui.instance;
		Host.Frames(2);

		// Far away, Up does nothing.
		Tap(KeyCode.UpArrow);
		Assert.False(gui.parentNode.activeSelf);
		Assert.Equal(pl_States.ZoeStates.navigating, pl_States.instance.state);

		Host.Press(KeyCode.RightArrow);
		Host.Seconds(0.9f);
		Host.Release(KeyCode.RightArrow);
		Host.Frames(10);
		Tap(KeyCode.UpArrow, 6);
		Assert.True(Level.Playing("dialogDot"));
		Host.Seconds(1f);
		Assert.Equal(pl_States.ZoeStates.dialog, pl_States.instance.state);
		Assert.Contains("Farmer_Hello", gui.dialogText.text);
		Assert.Equal("Farmer", gui.speakerName.text);
		Assert.Same(farmerFace, gui.portrait.sprite);

		Tap(KeyCode.Return, 20);
		Assert.True(Level.Playing("zoeDialogDot"));
		Host.Seconds(1f);
		Assert.Contains("Farmer_ZoeAnswers", gui.dialogText.text);
		Assert.Equal("Zoe", gui.speakerName.text);
		Assert.Same(zoeFace, gui.portrait.sprite);

		Shows(KeyCode.Return, "Farmer_WillYouHelp", gui.dialogText);
		Assert.True(gui.questionNode.activeSelf);
		Tap(KeyCode.DownArrow);
		Assert.Equal(Color.white, gui.yesNoTexts[1].color);
		Tap(KeyCode.Return);
		Assert.Equal(new[] { 2 }, SaveManager.instance.savedEventVariables);
		Host.Seconds(0.5f);
		Assert.False(gui.parentNode.activeSelf);
		Assert.Equal(pl_States.ZoeStates.navigating, pl_States.instance.state);

		// The next talk is the next file.
		Shows(KeyCode.UpArrow, "Farmer_Again", gui.dialogText);
	}

	[Fact]
	public void AFarmerWhoWalkedOffWalksBackToHisPlaceWhenTalkedToEvenWithLongSteps()
	{
		Host.Build(FarmerLevel);
		NpcScript farmer = Object.FindObjectOfType<NpcScript>();
		// A quarter unit a frame, more than the 0.2 units wide window around his place.
		farmer.walkSpeed = 15f;
		Host.Frames(2);
		farmer.transform.position = new Vector2(13.875f, farmer.startPos.y);

		Host.Press(KeyCode.RightArrow);
		Host.Seconds(0.9f);
		Host.Release(KeyCode.RightArrow);
		Host.Frames(10);
		Tap(KeyCode.UpArrow, 6);
		Host.Seconds(1f);
		Assert.Equal(pl_States.ZoeStates.dialog, pl_States.instance.state);
		Assert.InRange(farmer.transform.position.x, 14.75f, 15.25f);
	}

	[Fact]
	public void SagaTalksWithTheVillagersInOrderAndAnswersTheBakersQuestion()
	{
		Host.Build(SagaLevel);
		SettingsSounds();
		DialogGuiSaga gui = DialogGuiSaga.instance;
		Transform saga = GameObject.Find("Saga").transform;
		// The opening cards come first; then she walks.
		Host.Seconds(7f);
		Walk(1.5f);
		Assert.InRange(saga.position.x, 6.6f, 9f);

		Shows(KeyCode.UpArrow, "Miller_Hello", gui.dialogText);
		Assert.Equal("Miller", gui.speakerName.text);
		Shows(KeyCode.Return, "Miller_SagaAnswers", gui.dialogText);
		Tap(KeyCode.Return);
		Assert.False(gui.parentNode.activeSelf);
		Shows(KeyCode.UpArrow, "Miller_Again", gui.dialogText);
		Tap(KeyCode.Return);

		Walk(3.4f);
		Assert.InRange(saga.position.x, 16.6f, 19f);
		Shows(KeyCode.UpArrow, "Baker_WillYouHelp", gui.dialogText);
		Assert.True(gui.questionNode.activeSelf);
		Tap(KeyCode.DownArrow);
		Assert.Equal(Color.white, gui.yesNoTexts[1].color);
		// Up talks to her again: the line is typed anew and the question comes back on yes.
		Tap(KeyCode.UpArrow);
		Host.Seconds(1f);
		Assert.Equal(Color.white, gui.yesNoTexts[0].color);
		Tap(KeyCode.Return);
		Assert.Equal(new[] { 1 }, SaveManager.instance.savedEventVariables);
		Assert.False(gui.parentNode.activeSelf);

		float x = saga.position.x;
		Walk(0.5f);
		Assert.True(saga.position.x > x + 1f);
	}
}
