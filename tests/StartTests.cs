// The start: the splash screen with its one-time language picker (J06) and the first start's brightness (J07).
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Restart between two boots lets the second Boot read back what the first start saved to
/// Settings.dat, as the later-start and brightness tests rely on.
/// </summary>
public class StartTests : Scene
{
	[Fact]
	public void FirstStartPicksTheThirdLanguageAndGoesToTheMainMenu()
	{
		Boot();
		// The splash needs 3.5 seconds before the picker's prompt is on screen.
		Host.Seconds(3.5f);
		Assert.Contains("Select language", Host.ScreenTexts());

		// Two downs from the first entry select the third language, index 2, and the picker's own
		// texts switch to it before anything is confirmed.
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Assert.Contains("Seleziona la lingua", Host.ScreenTexts());
		Assert.Contains("Si consiglia un controller", Host.ScreenTexts());
		// Confirming saves the choice at once, but the splash scene stays for another 3.5 seconds
		// before the main menu loads.
		Tap(KeyCode.Return);
		Assert.Equal(2, SystemSaveSettings.instance.languageIndex);
		Assert.True(File.Exists(Path.Combine(dataFolder, "Settings.dat")));
		Assert.Equal(FirstScene.Name, SceneManager.GetActiveScene().name);

		Host.Seconds(3.5f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LaterStartSkipsThePickerAndLoadsTheMainMenuAfterTheHint()
	{
		Boot();
		Host.Seconds(3.5f);
		// One down picks index 1, which the second boot must read back.
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Restart();

		Boot();
		Host.Seconds(3.5f);
		Assert.Equal(1, SystemSaveSettings.instance.languageIndex);
		Assert.Contains("En handkontroll rekommenderas", Host.ScreenTexts());
		// On the later start the picker is not shown: a down arrow leaves the index at 1 and the
		// scene just waits out the hint, 3 seconds.
		Tap(KeyCode.DownArrow);
		Assert.Equal(1, SystemSaveSettings.instance.languageIndex);
		Assert.Equal(FirstScene.Name, SceneManager.GetActiveScene().name);
		Host.Seconds(3f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	// The picker's sounds play at the sound effect setting: 7 of 10 gives seven tenths.
	[Fact]
	public void ThePickerSoundsAtTheSoundEffectSetting()
	{
		Boot();
		// Set after Boot but before the picker opens, so the navigate sound plays at 7 of 10, 0.7
		// within 0.01.
		SystemSaveSettings.instance.soundEffectIndex = 7;
		Host.Seconds(3.5f);
		Tap(KeyCode.DownArrow, 2);
		AudioSource navigate = SoundEffectManager.instance.availableSoundHolders.Find(source => source.isPlaying && source.clip.name == "Navigate");
		Assert.Equal(0.7f, navigate.volume, 0.01);
	}

	// The Brightness scene of the first start: the calibration, the scene's input and camera.
	static void Brightness()
	{
		// The calibration is given an input manager and a camera tagged MainCamera in the scene.
		new GameObject("InputManager").AddComponent<InputManager>();
		new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";
		Calibration.Build(BrightnessSetting.BrightnessScenes.startUp);
	}

	static void Taps(KeyCode key, int times)
	{
		for (int i = 0; i < times; i++)
		{
			Tap(key);
		}
	}

	[Fact]
	public void TheFirstStartCalibratesBrightnessTwiceWithinZeroToNineThenGoesStraightToTheMenu()
	{
		Host.RegisterScene("Brightness", Brightness);
		Host.RegisterScene("MainMenu", MainMenuTests.MainMenu);
		Boot();
		// The first-start check loads Brightness within one frame on this first start.
		Chain<EventCheckFirstStart>();
		Host.Frames(1);
		Assert.Equal("Brightness", SceneManager.GetActiveScene().name);
		// Calibration starts at 5; six rights stop at 9 and twelve lefts stop at 0, so the shown
		// value stays within 0 to 9.
		Assert.Equal(5, Calibration.Shown());
		Taps(KeyCode.RightArrow, 6);
		Assert.Equal(9, Calibration.Shown());
		Taps(KeyCode.LeftArrow, 12);
		Assert.Equal(0, Calibration.Shown());
		Tap(KeyCode.Return);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);

		// The main menu opens the calibration once more, at the middle, and records that the first start is done.
		Assert.True(BrightnessSetting.instance.allowNavigating);
		Assert.Equal(5, Calibration.Shown());
		Assert.Equal(1, SystemSaveSettings.instance.firstEverStart);
		// One right from 5, then confirm, stores 6 as brightnessIndex and ends navigation.
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.Return);
		Assert.False(BrightnessSetting.instance.allowNavigating);
		Assert.Equal(6, SystemSaveSettings.instance.brightnessIndex);
		Restart();

		Host.RegisterScene("MainMenu", MainMenuTests.MainMenu);
		Boot();
		Chain<EventCheckFirstStart>();
		// With only MainMenu registered, the second start reaches the menu within 0.5 seconds and
		// the calibration does not take navigation.
		Host.Seconds(0.5f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.False(BrightnessSetting.instance.allowNavigating);
	}
}
