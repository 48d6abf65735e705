// Calibrating the brightness from the settings' brightness row (J08).
using UnityEngine;
using Xunit;

public class BrightnessTests : Scene
{
	// The main menu's settings, the video page, its brightness row.
	static void OpenCalibration()
	{
		SettingsTests.OpenSettings();
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.True(BrightnessSetting.instance.allowNavigating);
	}

	// Right and Return keep the new level; leaving the settings writes it to Settings.dat.
	void OneBrighterAndLeave()
	{
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.Return);
		Assert.False(BrightnessSetting.instance.allowNavigating);
		Assert.True(SettingsManager.instance.navigationActive);
		Tap(KeyCode.Escape);
		Tap(KeyCode.Escape);
		Restart();
	}

	[Fact]
	public void TheBrightnessRowOpensAtTheSavedLevelAndKeepsTheNewOne()
	{
		OpenCalibration();
		Assert.Equal(0, Calibration.Shown());
		Tap(KeyCode.RightArrow);
		Tap(KeyCode.RightArrow);
		OneBrighterAndLeave();

		OpenCalibration();
		Assert.Equal(3, Calibration.Shown());
		OneBrighterAndLeave();

		Boot();
		Assert.Equal(4, SystemSaveSettings.instance.brightnessIndex);
	}
}
