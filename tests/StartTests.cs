// The start's jobs: the splash screen with its one-time language picker (J06) and the first-start routing (J07).
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : Scene
{
	[Fact]
	public void FirstStartPicksTheThirdLanguageAndGoesToTheMainMenu()
	{
		Boot();
		Host.Seconds(3.5f);
		Assert.Contains("Select language", Host.ScreenTexts());

		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Assert.Contains("Seleziona la lingua", Host.ScreenTexts());
		Assert.Contains("Si consiglia un controller", Host.ScreenTexts());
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
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Restart();

		Boot();
		Host.Seconds(3.5f);
		Assert.Equal(1, SystemSaveSettings.instance.languageIndex);
		Assert.Contains("En handkontroll rekommenderas", Host.ScreenTexts());
		Tap(KeyCode.DownArrow);
		Assert.Equal(1, SystemSaveSettings.instance.languageIndex);
		Assert.Equal(FirstScene.Name, SceneManager.GetActiveScene().name);
		Host.Seconds(3f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
	}

	[Theory]
	[InlineData(0, "Brightness")]
	[InlineData(1, "MainMenu")]
	public void FirstEverStartGoesThroughBrightness(int firstEverStart, string expected)
	{
		Host.Build(() =>
		{
			new GameObject("PlatformScript").AddComponent<PlatformScript>().steamManager = Host.NewPrefab("SteamManager");
			new GameObject("SystemSaveSettings").AddComponent<SystemSaveSettings>().firstEverStart = firstEverStart;
			GameObject chain = new GameObject("Chain");
			chain.AddComponent<EventStart>().nextInLine = chain.AddComponent<EventCheckFirstStart>();
		});
		Host.Frames(2);
		Assert.Equal(expected, SceneManager.GetActiveScene().name);
	}
}
