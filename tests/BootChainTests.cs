// Boot and scene transitions from a chain (J65): the saved resolution at a later start, and the exit to the Outro.
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootChainTests : Scene
{
	// The first start's way through Brightness is in StartTests, the level setup in LevelBuildingTests, an area exit
	// that keeps her health in TransitionTests.
	[Fact]
	public void ALaterStartOpensTheMenuAtTheSavedResolutionAndTheLastExitLoadsTheOutroWithFullHealth()
	{
		// An earlier start saved the settings: windowed at 1280x720, the first start done.
		Boot();
		SystemSaveSettings.instance.resolutionIndex = 1;
		SystemSaveSettings.instance.fullscreenIndex = 1;
		SystemSaveSettings.instance.firstEverStart = 1;
		PlatformScript.instance.SaveSettings();
		Restart();

		Host.RegisterScene("MainMenu", MainMenuTests.MainMenu);
		Audio.Register(() =>
		{
			EventTriggerNextArea exit = Areas.Chain<EventTriggerNextArea>("ToTheOutro", 12f, 2f);
			exit.nextArea = "Outro";
			exit.delayBeforeNextArea = 2f;
		});
		Areas.Register("Outro", 1, new[] { Areas.Entrance(5f, 0) });
		Boot();
		Host.Build(() =>
		{
			GameObject boot = new GameObject("Boot");
			Chains.Step<EventStart>(boot, Chains.Step<EventCheckResolution>(boot, Chains.Step<EventCheckFirstStart>(boot)));
		});
		Host.Frames(2);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));

		// Her save has her on two hearts of three in Town.
		SaveManager.instance.currentHealth = 2;
		SceneManager.LoadScene(Audio.Town);
		Host.Seconds(1.5f);
		Assert.Equal(2, pl_Health.instance.healthValue);
		Assert.True(MusicManager.instance.myAudioSource.volume > 0f);
		Areas.WalkRightTo(12f);
		Host.Seconds(1.2f);
		Assert.Equal(0f, MusicManager.instance.myAudioSource.volume, 2);
		Assert.Equal(Audio.Town, SceneManager.GetActiveScene().name);
		Host.Seconds(1.5f);
		Assert.Equal("Outro", SceneManager.GetActiveScene().name);
		Assert.Equal(3, pl_Health.instance.healthValue);
	}
}
