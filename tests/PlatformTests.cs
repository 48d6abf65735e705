// The persistent services: the managers that come up once (J01), achievements (J04), glyph font and rumble (J05).
using System.IO;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlatformTests : Scene
{
	// A later scene that holds its own copies of the managers, under one object, as a scene played from the editor would.
	static void SceneWithCopies()
	{
		// The copies are children of one root object and not roots themselves.
		Transform managers = new GameObject("Managers").transform;
		Menus.Child<PlatformScript>("PlatformScript", managers).steamManager = Host.NewPrefab("SteamManager");
		Menus.Child<SystemSaveSettings>("SystemSaveSettings", managers);
		Menus.Child<SaveManager>("SaveManager", managers);
		Menus.Child<TranslationsManager>("TranslationsManager", managers);
	}

	[Fact]
	public void ALaterSceneKeepsTheFirstManagersWithTheirState()
	{
		// Boot runs first and sets up the first managers. The copies arrive only when MainMenu is
		// loaded later.
		Host.RegisterScene("MainMenu", SceneWithCopies);
		Boot();
		Host.Frames(20);
		PlatformScript platform = PlatformScript.instance;
		SystemSaveSettings settings = SystemSaveSettings.instance;
		SaveManager save = SaveManager.instance;
		TranslationsManager translations = TranslationsManager.instance;
		// Changing the state after boot and before loading shows that the same instances, with
		// their values, carry across.
		settings.languageIndex = 1;
		translations.NewLanguage();
		save.totalOrbCount = 7;

		SceneManager.LoadScene("MainMenu");
		Host.Frames(2);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		// Exactly one object of each type remains: the copies in MainMenu are gone, and the static
		// instance still points at the first one.
		Assert.Same(platform, Assert.Single(Object.FindObjectsOfType<PlatformScript>()));
		Assert.Same(settings, Assert.Single(Object.FindObjectsOfType<SystemSaveSettings>()));
		Assert.Same(save, Assert.Single(Object.FindObjectsOfType<SaveManager>()));
		Assert.Same(translations, Assert.Single(Object.FindObjectsOfType<TranslationsManager>()));
		Assert.Same(platform, PlatformScript.instance);
		Assert.Same(settings, SystemSaveSettings.instance);
		Assert.Same(save, SaveManager.instance);
		Assert.Same(translations, TranslationsManager.instance);
		Assert.Equal(1, settings.languageIndex);
		Assert.Equal(7, save.totalOrbCount);
		// This is the text for language index 1, so the table that NewLanguage loaded came along
		// too.
		Assert.Equal("Välj språk", translations.FindOutput("Splash_SelectLanguage"));
		// The SteamManager created from the prefab sits under the PlatformScript that survived.
		Assert.Same(platform.transform, Assert.Single(Object.FindObjectsOfType<SteamManager>()).transform.parent);
		Assert.True(SteamManager.Initialized);
	}

	// A level's HUD: the pacifist rose on an object under the HUD's canvas, beside the HUD's own text.
	static void LevelHud()
	{
		Transform hud = new GameObject("HUD").AddComponent<Canvas>().transform;
		// The text carries the scene name, so ScreenTexts can tell which level's HUD is on screen.
		Menus.Child<Text>("Health", hud).text = "HUD " + SceneManager.GetActiveScene().name;
		PacifistRoseActive rose = Menus.Child<PacifistRoseActive>("Rose", hud);
		// Inspector fills the rose's named fields: the sprite field with an Image on the rose's
		// own object, and the withered field with an Image on a child.
		Inspector(rose, "roseSprite", rose.gameObject.AddComponent<Image>());
		Inspector(rose, "roseSpriteWithered", Menus.Child<Image>("Withered", rose.transform));
	}

	// DontDestroyOnLoad keeps root objects only: the rose's call under a canvas keeps nothing, so each level has its own HUD.
	[Fact]
	public void ARoseUnderTheHudCanvasLeavesWithItsLevel()
	{
		// Only a SaveManager is built up front. Everything else comes with each level.
		Host.Build(() => new GameObject("SaveManager").AddComponent<SaveManager>());
		Host.RegisterScene("Valley", LevelHud);
		Host.RegisterScene("Town", LevelHud);
		Host.Start("Valley");
		Host.Frames(2);
		Assert.Contains("HUD Valley", Host.ScreenTexts());

		SceneManager.LoadScene("Town");
		Host.Frames(2);
		Assert.DoesNotContain("HUD Valley", Host.ScreenTexts());
		Assert.Contains("HUD Town", Host.ScreenTexts());
		// After Town loads, the instance is Town's rose, and the single Canvas left shows that
		// Valley's HUD went with its scene.
		Assert.Same(Object.FindObjectOfType<PacifistRoseActive>(), PacifistRoseActive.instance);
		Assert.Single(Object.FindObjectsOfType<Canvas>());
	}

	[Fact]
	public void AchievementStepsUnlockTheirSteamIdsAndANameWithoutOneNothing()
	{
		Boot();
		Chain<EventTriggerAchievement>(step => step.achievementId = "KilledSerpent");
		Chain<EventTriggerAchievement>(step => step.achievementId = "BridgeSneak");
		// achievements.txt lists the unlocked ids one per line, in the order they were unlocked.
		string unlocked = Path.Combine(dataFolder, "achievements.txt");
		Assert.Equal(new[] { "ACH_SERPENT", "ACH_BRIDGESNEAK" }, File.ReadAllLines(unlocked));

		Chain<EventTriggerAchievement>(step => step.achievementId = "AllPetalsTears");
		// A name with no id mapped to it leaves the file just as it was.
		Assert.Equal(new[] { "ACH_SERPENT", "ACH_BRIDGESNEAK" }, File.ReadAllLines(unlocked));
	}

	// The font of the settings rows' labels.
	static string[] Fonts()
	{
		// Distinct reduces the list to one entry when all rows of both lists share a font.
		return SettingsManager.instance.mainNodeList.Concat(SettingsManager.instance.audioNodeList).Select(row => row.GetComponent<Text>().font.name).Distinct().ToArray();
	}

	[Fact]
	public void ThePluggedPadPicksTheSettingsGlyphFontAndTheVibrationRowRumblesIt()
	{
		SettingsTests.OpenSettings();
		Assert.Equal(new[] { "Keyboard" }, Fonts());
		// Attaching a pad through Rewired changes the font, and one frame is enough for the rows
		// to pick it up.
		Joystick pad = ReInput.controllers.AttachJoystick("Sony DualShock 4");
		Host.Frames(1);
		Assert.Equal(new[] { "Playstation" }, Fonts());
		ReInput.controllers.DetachJoystick(pad);
		// A second kind of pad, attached after the first is removed, changes the font again.
		pad = ReInput.controllers.AttachJoystick("XInput Gamepad 1");
		Host.Frames(1);
		Assert.Equal(new[] { "Xbox" }, Fonts());

		Tap(KeyCode.Return);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.LeftArrow);
		Host.Tap(KeyCode.LeftArrow);
		Host.Frames(2);
		// Index 8 shows up as 0.8: the Rewired player's last recorded rumble and motor 0 of the
		// pad both read index divided by ten.
		Assert.Equal(8, SystemSaveSettings.instance.vibrationIndex);
		Assert.Equal((0, 0.8f, 0.1f), InputManager.instance.rewiredPlayer.vibrations.Last());
		Assert.Equal(0.8f, pad.GetVibration(0));

		// With no pad left, the rows go back to the keyboard font.
		ReInput.controllers.DetachJoystick(pad);
		Host.Frames(1);
		Assert.Equal(new[] { "Keyboard" }, Fonts());
	}
}
