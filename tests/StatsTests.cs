// The end-of-game statistics (J14): what the finished game's save holds, shown on the stats screen; confirm leads on
// only once the prompt is up.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StatsTests : Scene
{
	static StatsScreenManager stats;

	// The StatsScreen scene: the six stat texts, the area lists that count the secrets, the checkpoints, the
	// events that the screen fires, and the music carried over from the credits.
	static void StatsScreen()
	{
		SaveManager save = SaveManager.instance;
		save.deathCount = 7;
		save.gameFinishedTimer = 3 * 3600 + 25 * 60 + 40;
		save.collectedOrbs.AddRange(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 });
		save.collectedTears.AddRange(new[] { 21, 22, 23, 24, 25 });
		save.gardenerPetals = 4;
		save.collectedItems.AddRange(new[] { 31, 32, 33 });
		save.visibleMapPieces.Add(41);

		new GameObject("InputManager").AddComponent<InputManager>();
		Level.Music().myMusicFile = Level.Song("Ending");
		new GameObject("CheckpointWarpManager").AddComponent<CheckpointWarpManager>().checkPointDatas = new CheckPointData[20];

		CompletionistData areas = ScriptableObject.CreateInstance<CompletionistData>();
		areas.townCollectibles.AddRange(new[] { 31, 33 });
		areas.gardenItems.AddRange(new[] { 32, 34, 35 });
		areas.bridgeMapPieces.AddRange(new[] { 41, 42, 43 });

		Transform canvas = new GameObject("Canvas").AddComponent<Canvas>().transform;
		stats = new GameObject("StatsScreenManager").AddComponent<StatsScreenManager>();
		Inspector(stats, "completionistData", areas);
		foreach (string field in new[] { "deathCount", "time", "secrets", "orbs", "tears", "petals" })
		{
			GameObject label = new GameObject(field, typeof(RectTransform));
			label.transform.SetParent(canvas, false);
			Inspector(stats, field, label.AddComponent<Text>());
		}
		EventTriggerNextArea toMenu = new GameObject("PressButton").AddComponent<EventTriggerNextArea>();
		toMenu.nextArea = "MainMenu";
		toMenu.delayBeforeNextArea = 1f;
		Inspector(stats, "pressButtonEvent", toMenu);
		Inspector(stats, "fadeOutMusicEvent", new GameObject("FadeOutMusic").AddComponent<EventStopMusic>());
		Inspector(stats, "giveAchivementEvent", new GameObject("GiveAchievement").AddComponent<EventFinishGameTimerAchivementTrigger>());
		Inspector(stats, "goToMenuEvent", toMenu);
	}

	[Fact]
	public void StatsShowTheFinishedGameAndConfirmLeadsOnOnlyAfterThePrompt()
	{
		FrontEnd.Open(0, "StatsScreen", StatsScreen);
		Assert.Equal(new[] { "7", "03:25", "50%", "12/99", "5/17", "4/12" }, Host.ScreenTexts());

		Tap(KeyCode.Return);
		Host.Seconds(2f);
		Assert.Equal("StatsScreen", SceneManager.GetActiveScene().name);
		Assert.True(MusicManager.instance.myAudioSource.isPlaying);

		// The screen's animation puts the prompt up at the end of its clip; the stand-in fires no clip events, so the
		// test sends that message as the clip would.
		stats.SendMessage("ShowButtonPromptAndLetPlayerGoToNextScene");
		Tap(KeyCode.Return);
		Assert.False(MusicManager.instance.myAudioSource.isPlaying);
		Host.Seconds(1.5f);
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.True(MusicManager.instance == null);
	}

	[Fact]
	public void AFoundValleyCheckpointCountsTowardTheSecretsAndTheVillageOnesCountOnce()
	{
		Host.Build(Level.Services);
		SaveManager.instance.warpableCheckpoints.Add(5);
		CompletionistData areas = ScriptableObject.CreateInstance<CompletionistData>();
		areas.valleyCheckpoints.Add(5);
		areas.villageCheckpoints.Add(6);
		Assert.Equal("50%", CalculateSecretPercentage.CalculatePercentage(areas));
	}
}
