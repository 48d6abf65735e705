// The opening intro (J15): Saga waits through the logo, walks with the keys, a villager's dialog holds her, the camera
// moves one room when she leaves the screen, and the end of the walk loads the first area.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class IntroTests : Scene
{
	// The intro scene: its managers, the ground, the camera on the first room (40 by 22), Saga at x 5 with her wall
	// checks, a villager at x 52 in the second room, the dialog box, the fade, the logo and credits, and at x 62 the
	// way on to the first area.
	static void Intro()
	{
		Level.New<InputManager>("InputManager");
		SoundEffectManager sounds = Level.New<SoundEffectManager>("SoundEffectManager");
		for (int i = 0; i < 4; i++)
		{
			sounds.availableSoundHolders.Add(Level.Child("SoundHolder", sounds.transform).AddComponent<AudioSource>());
		}
		Level.New<SettingsManager>("SettingsManager").enabled = false;
		Level.Ground(100f, -1f, 200f, 2f);
		Camera camera = Level.New<Camera>("Main Camera");
		camera.tag = "MainCamera";
		camera.orthographicSize = 11f;
		camera.transform.position = new Vector3(20f, 11f, -10f);

		GameObject saga = new GameObject("Saga");
		saga.layer = 11;
		saga.transform.position = new Vector2(5f, 1f);
		saga.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
		saga.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		saga.AddComponent<Animator>();
		saga.AddComponent<SpriteRenderer>();
		Menus.Fill(saga.AddComponent<SagaIntroScript>());

		NpcScriptSaga villager = Level.New<SpriteRenderer>("Villager").gameObject.AddComponent<NpcScriptSaga>();
		villager.transform.position = new Vector2(52f, 1f);
		DialogFiles talk = ScriptableObject.CreateInstance<DialogFiles>();
		talk.npcName = "Villager";
		talk.dialogs.Add(new Dialog { id = "Intro_Villager1", speaker = Dialog.Speakers.npc });
		talk.dialogs.Add(new Dialog { id = "Intro_Villager2", speaker = Dialog.Speakers.npc });
		villager.dialogFiles.Add(talk);
		Level.Inspector(villager, "sagaGo", saga);

		Transform canvas = Level.New<Canvas>("Canvas").transform;
		Menus.Fill(Menus.Child("DialogGuiSaga", canvas).AddComponent<DialogGuiSaga>(), 2);
		Menus.Child("FadeManager", canvas).AddComponent<FadeManager>();
		IntroSequence intro = Menus.Child("IntroSequence", canvas).AddComponent<IntroSequence>();
		intro.sagaObject = saga;
		intro.wallChecks = new[] { Level.Child("WallCheckLow", saga.transform).transform, Level.Child("WallCheckHigh", saga.transform).transform };
		intro.wallChecks[0].localPosition = new Vector2(0.6f, -0.7f);
		intro.wallChecks[1].localPosition = new Vector2(0.6f, 0.5f);
		intro.myCam = camera;
		Level.Inspector(intro, "sagaRigidBody", saga.GetComponent<Rigidbody2D>());
		Menus.Fill(intro);

		GameObject exit = new GameObject("ToTheValley");
		exit.transform.position = new Vector2(62f, 5f);
		exit.AddComponent<BoxCollider2D>().size = new Vector2(2f, 10f);
		EventTriggerNextArea next = exit.AddComponent<EventTriggerNextArea>();
		next.nextArea = "Valley";
		next.delayBeforeNextArea = 0.5f;
		exit.AddComponent<EventTriggerEnter>().nextInLine = next;
	}

	static float SagaX => GameObject.Find("Saga").transform.position.x;

	[Fact]
	public void SagaWalksAfterTheLogoTalksToAVillagerAndTheCameraFollowsHerToTheFirstArea()
	{
		MainMenuTests.ToMainMenu();
		Host.RegisterScene("IntroSequence", Intro);
		Tap(KeyCode.Return);
		Tap(KeyCode.Return);
		Tap(KeyCode.Return);
		Host.Seconds(1f);
		Assert.Equal("IntroSequence", SceneManager.GetActiveScene().name);

		Host.Press(KeyCode.RightArrow);
		Host.Seconds(5f);
		Assert.Equal(5f, SagaX);
		Host.Seconds(15f);
		Host.Release(KeyCode.RightArrow);
		Assert.Equal(60f, Camera.main.transform.position.x);
		Assert.InRange(SagaX, 40f, 46f);

		Host.Press(KeyCode.RightArrow);
		Host.Seconds(2.5f);
		Host.Release(KeyCode.RightArrow);
		Tap(KeyCode.UpArrow, 60);
		Assert.Contains("Villager", Host.ScreenTexts());
		float talking = SagaX;
		Host.Press(KeyCode.RightArrow);
		Host.Seconds(1f);
		Host.Release(KeyCode.RightArrow);
		Assert.Equal(talking, SagaX);
		Tap(KeyCode.Return, 60);
		Tap(KeyCode.Return, 60);
		Assert.DoesNotContain("Villager", Host.ScreenTexts());

		Host.Press(KeyCode.RightArrow);
		Host.Seconds(5f);
		Assert.Equal("Valley", SceneManager.GetActiveScene().name);
	}
}
