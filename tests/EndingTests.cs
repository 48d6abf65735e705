// The ending's chain: finish time, ending achievements, pacifist mode unlocked with the rose, the game-mode popup (J68).
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EndingTests : Scene
{
	// The info popup as the level's canvas holds it: the sliding node with its small, big and feat texts.
	public static InfoPopup Popup()
	{
		InfoPopup popup = new GameObject("InfoPopup", typeof(RectTransform)).AddComponent<InfoPopup>();
		popup.parentNode = Child("Node", popup.transform);
		popup.smallNode = Child("Small", popup.parentNode.transform);
		popup.bigNode = Child("Big", popup.parentNode.transform);
		popup.textSmall = popup.smallNode.AddComponent<Text>();
		popup.textBig = popup.bigNode.AddComponent<Text>();
		Inspector(popup, "featNode", Child("Feat", popup.parentNode.transform));
		popup.noSfx = popup.positiveSfx = popup.negativeSfx = popup.popupSound = ScriptableObject.CreateInstance<AudioFiles>();
		popup.noSfx.audioClip = new[] { AudioClip.Create("Popup", 4410, 1, 44100, false) };
		return popup;
	}

	static GameObject Child(string name, Transform parent)
	{
		GameObject child = new GameObject(name, typeof(RectTransform));
		child.transform.SetParent(parent, false);
		return child;
	}

	static void Outro(int rose)
	{
		Host.RegisterScene(FirstScene.Name, FirstScene.Build);
		Host.RegisterScene("Outro", () =>
		{
			new GameObject("StatsScreenEnabler").AddComponent<StatsScreenEnabler>();
			new GameObject("SettingsManager").AddComponent<SettingsManager>().enabled = false;
			Popup();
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
		Assert.Equal(5000f, SaveManager.instance.gameFinishedTimer);
		Assert.Equal(1, SystemSaveSettings.instance.firstTimeFinishedGame);
		Assert.Equal(new[] { "ACH_FINISHGAME", "ACH_CHAPTERTHREE" }, File.ReadAllLines(Path.Combine(dataFolder, "achievements.txt")));
		Assert.Contains("Pazifistenmodus", Host.ScreenTexts());
		Assert.False(StatsScreenEnabler.instance);
		Restart();

		Outro(rose: 1);
		Assert.Equal(1, SystemSaveSettings.instance.pacifistModeUnlocked);
		Assert.DoesNotContain("Pazifistenmodus", Host.ScreenTexts());
	}

	[Fact]
	public void WithoutTheRoseTheEndingUnlocksNothing()
	{
		Outro(rose: 0);
		Assert.Equal(0, SystemSaveSettings.instance.pacifistModeUnlocked);
	}
}
