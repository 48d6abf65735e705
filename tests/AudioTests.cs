// Music, menu music, ambience and sound effects at the player's volumes (J19).
using System.Linq;
using UnityEngine;
using Xunit;

public class AudioTests : Scene
{
	[Fact]
	public void LevelMusicLoopsAfterItsIntroAmbiencePlaysAndSoundsTakeFreeSourcesTillAllAreBusy()
	{
		// Walking into the bell tower's zone rings eight long bells, one a step of its chain.
		Audio.Register(() =>
		{
			EventPlaySound step = Areas.Chain<EventPlaySound>("BellTower", 12f, 2f);
			for (int i = 0; i < 8; i++)
			{
				step.soundEffect = Level.Sound("Bell" + i, 20f);
				step.soundEffect.volume = 0.5f;
				step = (EventPlaySound)(step.nextInLine = i < 7 ? step.gameObject.AddComponent<EventPlaySound>() : null);
			}
		});
		Host.Start(Audio.Town);
		Host.Seconds(1.2f);
		AudioSource music = MusicManager.instance.myAudioSource;
		Assert.Equal("TownIntro", music.clip.name);
		Assert.True(music.isPlaying);
		Assert.Equal(SettingsManager.instance.musicVolume * 0.5f, music.volume, 3);
		AudioSource ambience = AmbienceManager.instance.myAudioSource;
		Assert.Equal("TownWind", ambience.clip.name);
		Assert.True(ambience.isPlaying);
		Assert.Equal(SettingsManager.instance.ambienceVolume * 0.5f, ambience.volume, 3);
		Host.Seconds(2f);
		Assert.Equal("TownLoop", music.clip.name);
		Assert.True(music.isPlaying);

		Areas.WalkRightTo(12f);
		Assert.All(SoundEffectManager.instance.availableSoundHolders, source => Assert.Equal(SettingsManager.instance.soundEffectVolume * 0.5f, source.volume, 3));
		Assert.All(Enumerable.Range(0, 8), i => Assert.True(Level.Playing("Bell" + i)));

		// Every source is busy: her jump makes no sound and the bells ring on.
		Tap(KeyCode.Return);
		Assert.False(Level.Playing("Jump"));
		Assert.All(Enumerable.Range(0, 8), i => Assert.True(Level.Playing("Bell" + i)));

		// The main menu plays its own music.
		Restart();
		MainMenuTests.ToMainMenu();
		Host.Seconds(3f);
		Assert.Equal("MenuLoop", MenuMusicManager.instance.myAudioSource.clip.name);
		Assert.True(MenuMusicManager.instance.myAudioSource.isPlaying);
	}

	[Fact]
	public void AmbienceStartsWithoutAnErrorInASceneWithNoAmbienceOfItsOwnAndNoSettingsPage()
	{
		AudioSource ambience = null;
		Host.RegisterScene("Credits", () =>
		{
			Level.New<SystemSaveSettings>("SystemSaveSettings");
			AmbienceManager manager = Level.New<AmbienceManager>("AmbienceManager");
			ambience = manager.myAudioSource = manager.gameObject.AddComponent<AudioSource>();
			manager.town = Level.Sound("TownWind");
		});
		Host.Start("Credits");
		Host.Seconds(1.2f);
		Assert.DoesNotContain(Host.Log, line => line.StartsWith("Exception"));
		Assert.Null(ambience.clip);
	}
}
