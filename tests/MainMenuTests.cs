// The main menu (J09), the save slots (J10), loading behind the loading screen (J11) and the version label (J12).
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : Scene
{
	/// <summary>
	/// The order is the order Down walks through; all five go into saveFileMenuTexts, and the four
	/// after Continue form the list used when no save exists.
	/// </summary>
	static readonly string[] entries = { "Continue", "FileSelect", "Settings", "Extras", "Exit" };

	// A later start of the program: the language and the brightness were set before, slot n + 1 holds the area
	// areas[n] (null: empty) and the last game was played on the last slot given. The splash loads the main menu.
	public static void ToMainMenu(params string[] areas)
	{
		// Cleared so this start counts as the session's first visit to the menu, which brings up
		// the press-start screen.
		GameStatusTracker.hasBeenInMainMenu = false;
		Host.RegisterScene(FirstScene.Name, FirstScene.Build);
		Host.RegisterScene("MainMenu", MainMenu);
		Host.Start(FirstScene.Name);
		SystemSaveSettings.instance.firstLanguageStart = 1;
		SystemSaveSettings.instance.firstEverStart = 1;
		// Each non-null area writes its own slot, and the last one written becomes the latest
		// slot; ToMainMenu("Town", "Valley") writes slot 1 with Town and slot 2 with Valley and
		// leaves the latest at 2, so Continue loads Valley.
		for (int i = 0; i < areas.Length; i++)
		{
			if (areas[i] != null)
			{
				SystemSaveSettings.instance.saveFileIndex = i + 1;
				SystemSaveSettings.instance.latestSaveFileIndex = i + 1;
				SaveManager.instance.cp_area = areas[i];
				SaveManager.instance.Save();
			}
		}
		// After the slots are written the current save is reset, so whatever the menu shows has to
		// come from the slot files.
		SaveManager.instance.ResetCurrentSave();
		// 6.5 seconds cover the splash until it loads the main menu; the assert fails if the menu
		// has not arrived by then.
		Host.Seconds(6.5f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	// The main menu scene as its file would hold it: the scene's managers, the menu with its entries, the file select
	// with three slots and the loading screen, the settings prefab's place, the extras and the version label.
	public static void MainMenu()
	{
		Level.New<InputManager>("InputManager");
		Level.New<Camera>("Main Camera").tag = "MainCamera";
		SoundEffectManager sounds = Level.New<SoundEffectManager>("SoundEffectManager");
		// Four audio sources go into the sound manager's pool for the menu's effects.
		for (int i = 0; i < 4; i++)
		{
			sounds.availableSoundHolders.Add(Menus.Child("SoundHolder", sounds.transform).AddComponent<AudioSource>());
		}
		MenuMusicManager music = Level.New<MenuMusicManager>("MenuMusicManager");
		music.myAudioSource = music.gameObject.AddComponent<AudioSource>();
		music.myAudioSource.loop = true;
		music.mainMenuSong = ScriptableObject.CreateInstance<MusicFiles>();
		// Both clips are one second long: 44100 samples at 44100 Hz on one channel.
		music.mainMenuSong.introMusic = AudioClip.Create("MenuIntro", 44100, 1, 44100, false);
		music.mainMenuSong.levelMusic = AudioClip.Create("MenuLoop", 44100, 1, 44100, false);

		Transform canvas = Level.New<Canvas>("Canvas").transform;
		Calibration.Build(BrightnessSetting.BrightnessScenes.inGame, canvas);
		Menus.Feats(canvas);

		MainMenuScript menu = Level.New<MainMenuScript>("MainMenuScript");
		menu.anim = menu.gameObject.AddComponent<Animator>();
		// The wobble curve falls from 1.2 to 1 over 0.2 seconds.
		menu.textWobble = new AnimationCurve(new Keyframe(0f, 1.2f), new Keyframe(0.2f, 1f));
		menu.fadeImage = Menus.Child("Fade", canvas);
		menu.fadeImage.AddComponent<Image>();
		menu.startNode = Menus.Child("PressStart", canvas);
		Menus.Label("Game_PressStart", menu.startNode.transform);
		menu.mainNode = Menus.Child("MainNode", canvas);
		foreach (string entry in entries)
		{
			menu.saveFileMenuTexts.Add(Entry(entry, menu.mainNode.transform));
		}
		// GetRange(1, 4) takes FileSelect through Exit, so with no save the menu opens on
		// FileSelect and has four entries.
		menu.noSaveFileMenuTexts.AddRange(menu.saveFileMenuTexts.GetRange(1, 4));
		// The second entry gets both the new-game and file-select strings, with the new-game id as
		// its starting label.
		LabelLocalization newGame = menu.saveFileMenuTexts[1].GetComponent<LabelLocalization>();
		newGame.id = "Game_NewGame";
		newGame.multipleStrings = new[] { "Game_NewGame", "Game_FileSelect" };
		menu.settingsParent = Menus.Child("SettingsParent", canvas).transform;
		menu.settingsPrefab = SettingsScreen.Prefab();
		menu.menuNavAudio = Level.Sound("MenuNavigate", 0.1f);
		menu.startAudio = Level.Sound("MenuStart", 0.1f);
		menu.confirmAudio = Level.Sound("MenuConfirm", 0.1f);
		menu.backAudio = Level.Sound("MenuBack", 0.1f);
		menu.extraNode = Menus.Child("ExtraNode", canvas).transform;
		menu.mainExtraNode = Menus.Child("MainExtraNode", menu.extraNode).transform;
		menu.aboutNode = Menus.Child("AboutNode", canvas).transform;
		Menus.Label("Game_AboutText", menu.aboutNode);
		foreach (string entry in new[] { "About", "Credits", "Feats" })
		{
			menu.mainExtraTexts.Add(Entry(entry, menu.mainExtraNode));
		}
		menu.fileSelectNode = Menus.Child("FileSelectNode", canvas);
		FileSelectPanel(menu.fileSelectNode.transform);

		ChangesetReader version = Level.New<ChangesetReader>("ChangesetReader");
		version.GameAsset = new TextAsset(System.Text.Encoding.UTF8.GetBytes("<StatusOutput><WorkspaceStatus><Status><Changeset>345</Changeset></Status></WorkspaceStatus></StatusOutput>"));
		version.version = "1";
		version.patch = "4";
		version.myFont = new Font("Version");
		version.changeLogText = Menus.Child("Version", canvas).AddComponent<Text>();
		version.buildDate = ScriptableObject.CreateInstance<BuildDate>();
		version.buildDate.currentBuildDate = "2021-03-14";
		version.buildDateText = Menus.Child("BuildDate", canvas).AddComponent<Text>();
	}

	// The three slots, each with its picture, chapter, orbs, time, completion, hearts and pacifist badge; the copy and
	// delete prompts, the delete, copy and pacifist popups and the loading screen.
	static void FileSelectPanel(Transform panel)
	{
		// Each array has three cells, and cell i belongs to slot i + 1, whose save file is
		// SaveSlot(i + 1).dat.
		FileSelect files = Level.New<FileSelect>("FileSelectManager");
		files.navMarker = Menus.Child("NavMarker", panel);
		files.areaText = new Text[3];
		files.newAdventureText = new Text[3];
		files.orbText = new Text[3];
		files.timeText = new Text[3];
		files.percentageText = new Text[3];
		files.areaImages = new Image[3];
		files.orbImages = new Image[3];
		files.timeImages = new Image[3];
		files.percentageImages = new Image[3];
		files.pacifistImages = new Image[3];
		files.heartImages = new Image[3];
		// The three six-image arrays are assigned to the FileSelect fields in the same expression
		// that builds this array, so filling hearts[i][h] below also fills fileOneHealth,
		// fileTwoHealth and fileThreeHealth.
		Image[][] hearts = { files.fileOneHealth = new Image[6], files.fileTwoHealth = new Image[6], files.fileThreeHealth = new Image[6] };
		for (int i = 0; i < 3; i++)
		{
			Transform slot = Menus.Child("Slot" + (i + 1), panel).transform;
			files.navigationList.Add(slot.gameObject);
			files.areaText[i] = Menus.Child("Area", slot).AddComponent<Text>();
			files.newAdventureText[i] = Menus.Child("NewAdventure", slot).AddComponent<Text>();
			files.orbText[i] = Menus.Child("Orbs", slot).AddComponent<Text>();
			files.timeText[i] = Menus.Child("Time", slot).AddComponent<Text>();
			files.percentageText[i] = Menus.Child("Percentage", slot).AddComponent<Text>();
			files.areaImages[i] = Menus.Child("AreaImage", slot).AddComponent<Image>();
			files.orbImages[i] = Menus.Child("OrbImage", slot).AddComponent<Image>();
			files.timeImages[i] = Menus.Child("TimeImage", slot).AddComponent<Image>();
			files.percentageImages[i] = Menus.Child("PercentageImage", slot).AddComponent<Image>();
			files.pacifistImages[i] = Menus.Child("PacifistImage", slot).AddComponent<Image>();
			files.heartImages[i] = Menus.Child("HeartImage", slot).AddComponent<Image>();
			for (int h = 0; h < hearts[i].Length; h++)
			{
				hearts[i][h] = Menus.Child("Health" + (h + 1), slot).AddComponent<Image>();
			}
		}
		// The reference label stays disabled; its text is what an emptied slot shows, which the
		// delete check compares against.
		files.newAdventureReferenceText = Menus.Label("FileSelect_NewAdventure", panel);
		files.newAdventureReferenceText.enabled = false;
		// Seventeen area sprite cells, all left null.
		files.areaSprites = new Sprite[17];
		files.completionistData = ScriptableObject.CreateInstance<CompletionistData>();
		files.completionistData.valleyMapPieces.Add(1);
		files.copytext = Menus.Label("FileSelect_Copy", panel);
		files.deleteText = Menus.Label("FileSelect_Delete", panel);
		files.popupNode = Menus.Child("DeletePopup", panel);
		Menus.Label("FileSelect_DeleteSure", files.popupNode.transform);
		files.copyPopupNode = Menus.Child("CopyPopup", panel);
		files.pacifistNode = Menus.Child("PacifistPopup", panel);
		files.pacifistTexts = new[] { Menus.Label("FileSelect_Normal", files.pacifistNode.transform), Menus.Label("FileSelect_Pacifist", files.pacifistNode.transform) };
		files.descriptionText = Menus.Label("FileSelect_ModeDescription", files.pacifistNode.transform, "FileSelect_NormalDescription", "FileSelect_PacifistDescription");
		// The loading screen hangs from the canvas rather than the panel and starts at y 360; the
		// tests expect it at zero once a load begins.
		files.loadingScreenNode = Menus.Child("LoadingScreen", panel.parent);
		files.loadingScreenNode.transform.localPosition = new Vector2(0, 360);
		files.loadingIcon = Menus.Child("LoadingIcon", files.loadingScreenNode.transform).AddComponent<Image>();
		files.menuNavAudio = Level.Sound("FileNavigate", 0.1f);
		files.startAudio = Level.Sound("FileStart", 0.1f);
	}

	// A menu entry named by what it does, labelled Game_<entry>.
	static OrderNode Entry(string entry, Transform parent)
	{
		// The object is renamed to the bare entry so that At and Lit can find it by that name.
		Text text = Menus.Label("Game_" + entry, parent);
		text.gameObject.name = entry;
		return text.gameObject.AddComponent<OrderNode>();
	}

	static Vector3 At(string node)
	{
		// Nodes are compared by where the menu has moved them, so the local position of the first
		// object found with that name is returned.
		return GameObject.Find(node).transform.localPosition;
	}

	static bool Lit(string entry)
	{
		// An entry counts as selected only when its text colour is exactly white.
		return GameObject.Find(entry).GetComponent<Text>().color == Color.white;
	}

	[Fact]
	public void PressStartThenEveryEntryOfTheMenuIsReachedWithDownAndReturn()
	{
		ToMainMenu("Valley");
		// The positions checked in this test are where the menu places each node while it is
		// showing.
		Assert.Equal(new Vector3(0, -16), At("PressStart"));
		Tap(KeyCode.Return);
		Assert.Equal(Vector3.zero, At("MainNode"));
		Assert.True(Lit("Continue"));

		Tap(KeyCode.DownArrow);
		Assert.True(Lit("FileSelect"));
		Tap(KeyCode.Return);
		Assert.Equal(new Vector3(0, -10), At("FileSelectNode"));
		Tap(KeyCode.Escape);
		Assert.Equal(Vector3.zero, At("MainNode"));

		Tap(KeyCode.DownArrow);
		Assert.True(Lit("Settings"));
		Tap(KeyCode.Return);
		Assert.Equal(new Vector3(0, 20), At("SettingsParent"));
		Tap(KeyCode.Escape);
		Assert.Equal(Vector3.zero, At("MainNode"));

		Tap(KeyCode.DownArrow);
		Assert.True(Lit("Extras"));
		Tap(KeyCode.Return);
		Assert.True(Lit("About"));
		Tap(KeyCode.Return);
		Assert.Equal(Vector3.zero, At("AboutNode"));
		Tap(KeyCode.Escape);
		Tap(KeyCode.DownArrow);
		Assert.True(Lit("Credits"));
		Tap(KeyCode.Return);
		Assert.Equal("Credits", SceneManager.GetActiveScene().name);

		// The credits end on the main menu; the press-start screen shows once a session.
		SceneManager.LoadScene("MainMenu");
		Host.Seconds(0.5f);
		Assert.True(Lit("Continue"));
		// Four Downs from Continue reach Exit, the fifth entry.
		for (int i = 0; i < 4; i++)
		{
			Tap(KeyCode.DownArrow);
		}
		Assert.True(Lit("Exit"));
		Tap(KeyCode.Return);
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void WithNoSaveDownStopsAtExitWhichQuits()
	{
		// With no area given no slot is written, so the menu offers the four-entry list.
		ToMainMenu();
		Tap(KeyCode.Return);
		Assert.True(Lit("FileSelect"));
		// Five Downs in a four-entry list still end on Exit, so Down does not wrap past the last
		// entry.
		for (int i = 0; i < 5; i++)
		{
			Tap(KeyCode.DownArrow);
		}
		Assert.True(Lit("Exit"));
		Tap(KeyCode.Return);
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void SlotsAreCopiedAndDeletedAndANewPacifistGameStartsWithTheRose()
	{
		ToMainMenu("Valley", "Town");
		// Unlocked pacifist mode is what lets the new game below choose between normal and
		// pacifist play.
		SystemSaveSettings.instance.pacifistModeUnlocked = 1;
		Tap(KeyCode.Return);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		FileSelect files = FileSelect.instance;
		string valley = files.areaText[0].text;
		Assert.NotEqual("", valley);
		Assert.NotEqual("", files.areaText[1].text);
		Assert.Equal("", files.areaText[2].text);

		// With slots 1 and 2 full, C copies the selected first slot into the third, and its file
		// is written too.
		Tap(KeyCode.C);
		Assert.Equal(valley, files.areaText[2].text);
		Assert.True(File.Exists(Path.Combine(dataFolder, "SaveSlot3.dat")));
		// X on the second slot followed by Return deletes it, and the slot then shows the
		// new-adventure text.
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.X);
		Tap(KeyCode.Return);
		Assert.Equal("", files.areaText[1].text);
		Assert.Equal(files.newAdventureReferenceText.text, files.newAdventureText[1].text);

		// C and X on the now-empty second slot change no slot: the area texts stay Valley, empty,
		// Valley.
		Tap(KeyCode.C);
		Tap(KeyCode.X);
		Assert.Equal(new Vector3(0, 400), At("DeletePopup"));
		Assert.Equal(new[] { valley, "", valley }, System.Array.ConvertAll(files.areaText, text => text.text));

		// Return on the empty second slot, then Down and Return, start a pacifist game on slot 2;
		// the new save already holds item 22.
		Tap(KeyCode.Return);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Host.Seconds(1f);
		Assert.Equal("IntroSequence", SceneManager.GetActiveScene().name);
		Assert.Equal(2, SystemSaveSettings.instance.latestSaveFileIndex);
		Assert.Equal(1, SaveManager.instance.pacifistModeEnabled);
		Assert.Contains(22, SaveManager.instance.collectedItems);
	}

	[Fact]
	public void ANewGameOnAnUnusedSlotAfterACopyStartsTheIntro()
	{
		ToMainMenu("Valley");
		Tap(KeyCode.Return);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		// The third slot is still unused after the copy, so Return on it starts a new game with
		// the intro instead of loading a save.
		Tap(KeyCode.C);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Host.Seconds(1f);
		Assert.Equal("IntroSequence", SceneManager.GetActiveScene().name);
	}

	// An event chain's delete step, and the platform's reset of the save, remove the file the save wrote.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void DeletingASaveRemovesTheSlotFileTheSaveWrote(bool byEventChain)
	{
		Host.RegisterScene(FirstScene.Name, FirstScene.Build);
		Host.Start(FirstScene.Name);
		// Slot index 2 makes Save write SaveSlot2.dat, the file whose removal is checked.
		SystemSaveSettings.instance.saveFileIndex = 2;
		SaveManager.instance.cp_area = "Town";
		SaveManager.instance.Save();
		string slot = Path.Combine(dataFolder, "SaveSlot2.dat");
		Assert.True(File.Exists(slot));
		if (byEventChain)
		{
			Host.Build(() =>
			{
				GameObject chain = new GameObject("Chain");
				chain.AddComponent<EventStart>().nextInLine = chain.AddComponent<EventManageSave>();
				chain.GetComponent<EventManageSave>().type = EventManageSave.Types.delete;
			});
			// One frame is enough for the chain to reach its delete step.
			Host.Frames(1);
		}
		else
		{
			PlatformScript.instance.ResetSave();
		}
		Assert.False(File.Exists(slot));
	}

	[Fact]
	public void ContinueAndASlotLoadTheirAreaBehindTheLoadingScreenAfterItsMinimumTime()
	{
		ToMainMenu("Town", "Valley");
		Tap(KeyCode.Return);
		// The second Return picks Continue and brings the loading screen to zero.
		Tap(KeyCode.Return, 1);
		Assert.Equal(Vector3.zero, At("LoadingScreen"));
		// Down and Return pressed during the load are ignored: after 0.3 seconds the menu still
		// shows Continue lit and the file select inactive.
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Host.Seconds(0.3f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.True(Lit("Continue"));
		Assert.False(FileSelect.instance.fileSelectActive);
		// By 0.55 seconds the latest slot's area, Valley, has loaded, and the save is marked as
		// coming from the menu.
		Host.Seconds(0.25f);
		Assert.Equal("Valley", SceneManager.GetActiveScene().name);
		Assert.Equal(1, SaveManager.instance.comingFromMenu);

		// Back on the main menu, as quitting a game goes; the first slot holds the town.
		SceneManager.LoadScene("MainMenu");
		Host.Seconds(0.5f);
		// FileSelect, then the first slot, which holds Town.
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Tap(KeyCode.Return, 1);
		Assert.Equal(Vector3.zero, At("LoadingScreen"));
		// This load takes longer: the menu is still up after 0.85 seconds and Town is loaded by
		// 1.1, with the first slot now the latest.
		Host.Seconds(0.85f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Host.Seconds(0.25f);
		Assert.Equal("Town", SceneManager.GetActiveScene().name);
		Assert.Equal(1, SystemSaveSettings.instance.latestSaveFileIndex);
	}

	[Fact]
	public void VersionLabelShowsVersionPatchPlatformAndChangesetWithTheBuildDate()
	{
		ToMainMenu();
		// The third part of the version label is not set by this scene's fields.
		Assert.Contains("1.4.1.345", Host.ScreenTexts());
		Assert.Contains("2021-03-14", Host.ScreenTexts());
	}
}
