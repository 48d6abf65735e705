// Music, ambience and sounds from an event chain (J64).
using UnityEngine;
using Xunit;

public class EventAudioTests : Scene
{
	[Fact]
	public void AChainPlaysStopsAndMutesMusicSoundsAndAmbience()
	{
		MusicFiles first = Level.Song("First"), second = Level.Song("Second");
		AudioFiles door = Level.Sound("Door", 30f), town = Level.Sound("Town", 30f);
		// At volume 0.5 the door plays at half the settings' sound-effect volume, which the holder
		// check below expects.
		door.volume = 0.5f;
		AudioSource music = null, ambience = null, fountain = null;
		Host.Build(() =>
		{
			FirstScene.Build();
			// The settings page is closed: its Awake sets the volumes the level reads.
			new GameObject("SettingsManager").AddComponent<SettingsManager>().enabled = false;
			music = Level.Music().myAudioSource;
			AmbienceManager ambienceManager = new GameObject("AmbienceManager").AddComponent<AmbienceManager>();
			ambience = ambienceManager.myAudioSource = new GameObject("Ambience").AddComponent<AudioSource>();
			ambienceManager.town = town;
			fountain = new GameObject("Fountain").AddComponent<AudioSource>();

			// EventStart runs play (First), then ifQuiet, which plays Second only if no music is
			// playing and so does nothing here, then the door sound, the fountain mute and the
			// Town ambience.
			GameObject atStart = new GameObject("AtStart");
			EventPlayAmbience toTown = Chains.Step<EventPlayAmbience>(atStart, null);
			Inspector(toTown, "sceneAmbienceToPlay", "Town");
			Inspector(toTown, "setToCorrectVolume", true);
			EventToggleAudioSource mute = Chains.Step<EventToggleAudioSource>(atStart, toTown);
			mute.audioSource = fountain;
			mute.mute = true;
			EventPlaySound sound = Chains.Step<EventPlaySound>(atStart, mute);
			sound.soundEffect = door;
			EventPlayMusic ifQuiet = Chains.Step<EventPlayMusic>(atStart, sound);
			ifQuiet.musicFile = second;
			Inspector(ifQuiet, "onlyPlayIfNoMusicIsPlaying", true);
			EventPlayMusic play = Chains.Step<EventPlayMusic>(atStart, ifQuiet);
			play.musicFile = first;
			Chains.Step<EventStart>(atStart, play);

			GameObject onKey = new GameObject("OnKey");
			EventPlayMusic afterStop = Chains.Step<EventPlayMusic>(onKey, null);
			afterStop.musicFile = second;
			Inspector(afterStop, "onlyPlayIfNoMusicIsPlaying", true);
			Chains.OnKey(KeyCode.I, Chains.Step<EventStopMusic>(onKey, afterStop));
		});
		Host.Frames(2);

		// The first song is still playing, so the ifQuiet step did not replace it.
		Assert.Same(first.levelMusic, music.clip);
		Assert.True(music.isPlaying);
		// The door sound is expected on the first free holder of the sound effect pool.
		AudioSource holder = SoundEffectManager.instance.availableSoundHolders[0];
		Assert.Same(door.audioClip[0], holder.clip);
		Assert.True(holder.isPlaying);
		Assert.Equal(SettingsManager.instance.soundEffectVolume * 0.5f, holder.volume, 3);
		Assert.True(fountain.mute);
		Assert.Same(town.audioClip[0], ambience.clip);
		Assert.True(ambience.isPlaying);

		Tap(KeyCode.I);
		// Second plays only because the stop step ran first; without it onlyPlayIfNoMusicIsPlaying
		// would keep First.
		Assert.Same(second.levelMusic, music.clip);
		Assert.True(music.isPlaying);
	}
}
