// The ending's chain: finish time, ending achievements, pacifist mode unlocked with the rose, the game-mode popup (J68).
using System.IO;
using UnityEngine;
using Xunit;

public class EndingTests : Scene
{
	/// <summary>
	/// Each step is made before the one that points to it, so the chain runs back to front:
	/// EventStart, the timer, the finish trigger, the chapter achievement, the pacifist unlock,
	/// then the popup.
	/// </summary>
	static void Outro(int rose)
	{
		// The run starts in the first scene, which sets up the save and settings objects; the
		// Outro scene is only loaded once the save values below are in place.
		Host.RegisterScene(FirstScene.Name, FirstScene.Build);
		Host.RegisterScene("Outro", () =>
		{
			new GameObject("StatsScreenEnabler").AddComponent<StatsScreenEnabler>();
			new GameObject("SettingsManager").AddComponent<SettingsManager>().enabled = false;
			WorldPieces.Popups();
			GameObject chain = new GameObject("Ending");
			EventPacifistModePopup popup = chain.AddComponent<EventPacifistModePopup>();
			EventUnlockPacifistMode unlock = chain.AddComponent<EventUnlockPacifistMode>();
			unlock.nextInLine = popup;
			EventTriggerAchievement chapter = chain.AddComponent<EventTriggerAchievement>();
			chapter.achievementId = "FinishChapterThree";
			chapter.nextInLine = unlock;
			EventFinishGameTrigger finish = chain.AddComponent<EventFinishGameTrigger>();
			finish.nextInLine = chapter;
			EventSetGameFinishedTimer timer = chain.AddComponent<EventSetGameFinishedTimer>();
			timer.nextInLine = finish;
			chain.AddComponent<EventStart>().nextInLine = timer;
		});
		Host.Start(FirstScene.Name);
		Host.Frames(1);
		SystemSaveSettings.instance.languageIndex = 4;
		Host.Seconds(0.5f);
		// The Outro's steps read these save values: rose decides the unlock, and gameplayTimer
		// becomes the finish time.
		SaveManager.instance.rose = rose;
		SaveManager.instance.gameplayTimer = 5000f;
		SaveManager.instance.placedSkillPoint = 1;
		UnityEngine.SceneManagement.SceneManager.LoadScene("Outro");
		Host.Seconds(1f);
	}

	[Fact]
	public void TheEndingRecordsTheTimeGrantsItsAchievementsAndUnlocksPacifistModeOnce()
	{
		Outro(rose: 1);
		// The timer step copies gameplayTimer, 5000, into gameFinishedTimer.
		Assert.Equal(5000f, SaveManager.instance.gameFinishedTimer);
		Assert.Equal(1, SystemSaveSettings.instance.firstTimeFinishedGame);
		Assert.Equal(new[] { "ACH_FINISHGAME", "ACH_CHAPTERTHREE" }, File.ReadAllLines(Path.Combine(dataFolder, "achievements.txt")));
		Assert.Contains("Pazifistenmodus", Host.ScreenTexts());
		Assert.False(StatsScreenEnabler.instance);
		// The unlock lives in the system settings, which are still set after the restart, so the
		// second ending shows no popup.
		Restart();

		Outro(rose: 1);
		Assert.Equal(1, SystemSaveSettings.instance.pacifistModeUnlocked);
		Assert.DoesNotContain("Pazifistenmodus", Host.ScreenTexts());
	}

	[Fact]
	public void WithoutTheRoseTheEndingUnlocksNothing()
	{
		// With rose at 0 the unlock step leaves pacifistModeUnlocked at 0.
		Outro(rose: 0);
		Assert.Equal(0, SystemSaveSettings.instance.pacifistModeUnlocked);
	}
}
