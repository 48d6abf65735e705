// Music, ambience and sounds from an event chain (J64).
using UnityEngine;
using Xunit;

public class EventAudioTests : Scene
{
	static AudioFiles Sound(string name)
	{
		AudioFiles file = ScriptableObject.CreateInstance<AudioFiles>();
		file.audioClip = new[] { AudioClip.Create(name, 44100 * 30, 1, 44100, false) };
		file.volume = 0.5f;
		return file;
	}

	static MusicFiles Song(string name)
	{
		MusicFiles file = ScriptableObject.CreateInstance<MusicFiles>();
		file.levelMusic = AudioClip.Create(name, 44100 * 60, 1, 44100, false);
		return file;
	}

	static T Step<T>(GameObject chain, EventBase next) where T : EventBase
	{
		T step = chain.AddComponent<T>();
		step.nextInLine = next;
		return step;
	}

	[Fact]
	public void AChainPlaysStopsAndMutesMusicSoundsAndAmbience()
	{
		MusicFiles first = Song("First"), second = Song("Second");
		AudioFiles door = Sound("Door"), town = Sound("Town");
		AudioSource music = null, ambience = null, fountain = null;
		Host.Build(() =>
		{
			FirstScene.Build();
			// The settings page is closed: its Awake sets the volumes the level reads.
			new GameObject("SettingsManager").AddComponent<SettingsManager>().enabled = false;
			music = new GameObject("MusicManager").AddComponent<MusicManager>().myAudioSource = new GameObject("Music").AddComponent<AudioSource>();
			AmbienceManager ambienceManager = new GameObject("AmbienceManager").AddComponent<AmbienceManager>();
			ambience = ambienceManager.myAudioSource = new GameObject("Ambience").AddComponent<AudioSource>();
			ambienceManager.town = town;
			fountain = new GameObject("Fountain").AddComponent<AudioSource>();

			GameObject atStart = new GameObject("AtStart");
			EventPlayAmbience toTown = Step<EventPlayAmbience>(atStart, null);
			Inspector(toTown, "sceneAmbienceToPlay", "Town");
			Inspector(toTown, "setToCorrectVolume", true);
			EventToggleAudioSource mute = Step<EventToggleAudioSource>(atStart, toTown);
			mute.audioSource = fountain;
			mute.mute = true;
			EventPlaySound sound = Step<EventPlaySound>(atStart, mute);
			sound.soundEffect = door;
			EventPlayMusic ifQuiet = Step<EventPlayMusic>(atStart, sound);
			ifQuiet.musicFile = second;
			Inspector(ifQuiet, "onlyPlayIfNoMusicIsPlaying", true);
			EventPlayMusic play = Step<EventPlayMusic>(atStart, ifQuiet);
			play.musicFile = first;
			Step<EventStart>(atStart, play);

			GameObject onKey = new GameObject("OnKey");
			EventPlayMusic afterStop = Step<EventPlayMusic>(onKey, null);
			afterStop.musicFile = second;
			Inspector(afterStop, "onlyPlayIfNoMusicIsPlaying", true);
			Step<EventStartOnGetKey>(onKey, Step<EventStopMusic>(onKey, afterStop));
		});
		Host.Frames(2);

		Assert.Same(first.levelMusic, music.clip);
		Assert.True(music.isPlaying);
		AudioSource holder = SoundEffectManager.instance.availableSoundHolders[0];
		Assert.Same(door.audioClip[0], holder.clip);
		Assert.True(holder.isPlaying);
		Assert.Equal(SettingsManager.instance.soundEffectVolume * 0.5f, holder.volume, 3);
		Assert.True(fountain.mute);
		Assert.Same(town.audioClip[0], ambience.clip);
		Assert.True(ambience.isPlaying);

		Tap(KeyCode.I);
		Assert.Same(second.levelMusic, music.clip);
		Assert.True(music.isPlaying);
	}
}
