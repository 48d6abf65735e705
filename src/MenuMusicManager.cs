/*
 * Plays the main-menu song only when SystemSaveSettings.instance.firstEverStart is 1. In that case
 * DelayStart runs a second later, plays the intro clip and schedules EnterLoop for the intro's
 * length. EnterLoop then swaps in the level clip unless StopMenuMusic has cleared startLoop.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = System.Object;

public class MenuMusicManager : MonoBehaviour
{
	public static MenuMusicManager instance;

	public AudioSource myAudioSource;

	public MusicFiles mainMenuSong;

	public bool startedMusic = false;

	bool startLoop = true;

	void Awake()
	{
		instance = this;
	}

	void Start ()
	{
		if(SystemSaveSettings.instance.firstEverStart == 1)
		{
			Invoke("DelayStart",1f);	
		}

	}

	public void DelayStart()
	{
		startedMusic = true;
		myAudioSource.clip = mainMenuSong.introMusic;
		Invoke("EnterLoop",mainMenuSong.introMusic.length);
		AdjustVolume(true);
	}

	void EnterLoop()
	{
		if(startLoop)
		{
			myAudioSource.clip = mainMenuSong.levelMusic;
			myAudioSource.Play();
		}
	}

	public void AdjustVolume(bool playSong)
	{
		if(myAudioSource != null && SettingsManager.instance != null && mainMenuSong != null)
		{
			myAudioSource.volume = SettingsManager.instance.musicVolume * mainMenuSong.volume;
		}
		else
		{
			float myVol = SystemSaveSettings.instance.musicIndex;

			// The saved index counts tenths of full volume, so index 7 with song volume 0.8 gives
			// 0.7 × 0.8 = 0.56.
			myAudioSource.volume = (myVol / 10) * mainMenuSong.volume;
		}

		if(playSong)
		{
			myAudioSource.Play();
		}
	}

	public void StopMenuMusic()
	{
		startLoop = false;
		myAudioSource.Stop();
	}
}
