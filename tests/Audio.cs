// A level scene's audio for the tests that hear it: Town, as its scene file holds it, with Level's parts, its music
// (an intro, then the loop) and its ambience.
using System;
using UnityEngine;

public static class Audio
{
	public const string Town = "Town";

	// Registers the scene, with what the test adds to it.
	public static void Register(Action content = null)
	{
		Host.RegisterScene(Town, () =>
		{
			Level.Build();
			MusicManager music = Level.Music();
			music.myAudioSource.loop = true;
			music.townSong = ScriptableObject.CreateInstance<MusicFiles>();
			music.townSong.introMusic = AudioClip.Create("TownIntro", 2 * 44100, 1, 44100, false);
			music.townSong.levelMusic = AudioClip.Create("TownLoop", 60 * 44100, 1, 44100, false);
			music.townSong.volume = 0.5f;
			AmbienceManager ambience = Level.New<AmbienceManager>("AmbienceManager");
			ambience.myAudioSource = ambience.gameObject.AddComponent<AudioSource>();
			ambience.myAudioSource.loop = true;
			ambience.town = Level.Sound("TownWind", 60f);
			ambience.town.volume = 0.5f;
			content?.Invoke();
		});
	}
}
