/*
 * Plays per-scene background music on one AudioSource, where each song is a MusicFiles asset with
 * an optional intro. One second after Start, StartBackgroundMusic picks the song from the active
 * scene name unless one was already assigned. It plays the intro and uses a realtime coroutine to
 * swap in the level clip when the intro ends. PlaySong switches songs at a given offset, and the
 * fade coroutines ramp volume in steps. While fadingOrFaded is set, AdjustVolume leaves the volume
 * alone so a settings change cannot undo a fade; any call that plays a song clears it.
 */
using System;
using System.Collections;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Object = System.Object;

public class MusicManager : MonoBehaviour
{
	public static MusicManager instance;

	public AudioSource myAudioSource;

	[HideInInspector]
	public MusicFiles myMusicFile;

	/// <summary>
	/// Scratch field used only by GetFile to hold its pick.
	/// </summary>
	MusicFiles myFile;

	public MusicFiles defaultSong;
	public MusicFiles mainMenuSong;
	public MusicFiles townSong;
	public MusicFiles dungeonOne;
	public MusicFiles dungeonTwo;
	public MusicFiles dungeonThree;
	public MusicFiles bridge;
	public MusicFiles catacombs;
	public MusicFiles garden;
	public MusicFiles valley;
	public MusicFiles tower;
	public MusicFiles village;
	public MusicFiles mire;
	public MusicFiles dungeonFour;
	public MusicFiles central;
	public MusicFiles mountains;
	public MusicFiles fortress;
	public MusicFiles lydian;
	public MusicFiles vortex;
	public MusicFiles outro;
	public MusicFiles ending;

	Coroutine delayLoopRoutine;
	Coroutine fadeCoroutine;

	bool fadingOrFaded = false;

	void Awake()
	{
		instance = this;
	}

	public void Start()
	{
		// Invoke counts scaled time, so this start waits longer while Time.timeScale is reduced
		// and does not fire while it is 0.
		Invoke("StartBackgroundMusic",1f);
	}
	
	public void StartBackgroundMusic()
	{
		Scene myScene = SceneManager.GetActiveScene();
		string mySceneName = myScene.name;	

		if(myMusicFile == null)
		{
			myMusicFile = GetFile(mySceneName);
		}

		if(myMusicFile != null)
		{
			if(myMusicFile.introMusic != null)
			{
				myAudioSource.clip = myMusicFile.introMusic;

				// The wait equals the intro's length in realtime seconds, so timeScale does not
				// delay the swap. The handle is kept so StopMusic can cancel it.
				delayLoopRoutine = StartCoroutine(DelayEnterLoop(myMusicFile.introMusic.length));
			}
			else
			{
				// With no intro the level clip is set directly and no coroutine is started.
				myAudioSource.clip = myMusicFile.levelMusic;
			}
		}

		// Called even when no song was found, so the source plays whatever clip it already holds.
		AdjustVolume(true);
	}

	public void AdjustVolume(bool playSong)
	{
		if(playSong)
		{
			fadingOrFaded = false;
		}

		if(!fadingOrFaded)
		{
			// Settings volume times song volume; for example, 0.6 × 0.5 gives 0.3.
			if(myAudioSource != null && SettingsManager.instance != null && myMusicFile != null)
			{
				myAudioSource.volume = SettingsManager.instance.musicVolume * myMusicFile.volume;
			}

			// Without a settings manager the saved musicIndex is read as tenths, so index 8 with
			// song volume 0.5 gives 0.4.
			if(SettingsManager.instance == null)
			{
				float myVol = SystemSaveSettings.instance.musicIndex;
			
				myAudioSource.volume = (myVol / 10) * myMusicFile.volume;
			}
		}

		if(playSong)
		{
			myAudioSource.Play();
		}
	}

	public void EnterLoop()
	{
		// Swaps to the level clip and starts it from its beginning; within this class it is
		// reached only through DelayEnterLoop.
		myAudioSource.clip = myMusicFile.levelMusic;
		myAudioSource.Play();
	}

	void CreateAudioSource()
	{
		// Builds a new GameObject with a looping, full-volume AudioSource that ignores reverb
		// zones, and makes it the source the other methods drive.
		GameObject newGameObject = new GameObject("SceneMusic");
		AudioSource newSource = newGameObject.AddComponent<AudioSource>();

		newSource.loop = true;
		newSource.volume = 1;
		newSource.bypassReverbZones = true;
		
		myAudioSource = newSource;
	}

	public void PlaySong(MusicFiles musicFile, float atTime)
	{
		if(musicFile != null)
		{

			if(musicFile.introMusic != null)
			{
				myAudioSource.clip = musicFile.introMusic;

				delayLoopRoutine = StartCoroutine(DelayEnterLoop(musicFile.introMusic.length));
			}
			else
			{
				myAudioSource.clip = musicFile.levelMusic;
			}

			// The offset applies to whichever clip was just assigned, so with an intro it is a
			// position within the intro, not within the level clip.
			myAudioSource.time = atTime;

			

			// Recorded before the AdjustVolume call below, so the volume is scaled by the new
			// song's multiplier.
			if(myMusicFile != musicFile)
			{
				myMusicFile = musicFile;	
			}
		}

		AdjustVolume(true);
	}

	IEnumerator DelayEnterLoop(float t)
	{
		yield return new WaitForSecondsRealtime(t);

		EnterLoop();
	}

	public void StartFadeCoroutine(bool fadeIn)
	{
		if(fadeIn)
		{
			// Any running fade is stopped first so two fades never step the same volume at once.
			if(fadeCoroutine != null)
			{
				StopCoroutine(fadeCoroutine);
			}
			
			// The fade-in target is the current settings music volume, so SettingsManager.instance
			// must exist here.
			fadeCoroutine = StartCoroutine(FadeUpSong(SettingsManager.instance.musicVolume));
		}
		else
		{
			if(fadeCoroutine != null)
			{
				StopCoroutine(fadeCoroutine);
			}
			fadeCoroutine = StartCoroutine(FadeDownSong());
		}
	}

	public IEnumerator FadeDownSong()
	{
		fadingOrFaded = true;
		// Fixed fade-out of 100 steps of 0.01. AudioSource volume stays within 0–1, so stepping
		// past zero stops at zero. Each wait lasts at least a frame, so at 60 fps the fade takes
		// about 1.7 seconds.
		for (int j = 0; j < 100; j++) 
		{
			if (myAudioSource.volume > 0) 
			{
				myAudioSource.volume -= 0.01f;
			}

			yield return new WaitForSecondsRealtime(0.01f);
		}
	}

	public IEnumerator FadeDownSong(float targetVolume)
	{
		fadingOrFaded = true;
		// Spreads the gap evenly. From 0.8 down to a target of 0.5 × song volume 0.4 = 0.2, the
		// range is 0.6 and each step is 0.006. The else branch and the final assignment pin the
		// volume exactly on the target.
		float fadeRange = myAudioSource.volume - (targetVolume * myMusicFile.volume);
		float fadeStep = fadeRange / 100;

		for (int j = 0; j < 100; j++) 
		{
			if (myAudioSource.volume > targetVolume * myMusicFile.volume) 
			{
				myAudioSource.volume -= fadeStep;
			}
			else
			{
				myAudioSource.volume = targetVolume * myMusicFile.volume;
			}
			yield return new WaitForSecondsRealtime(0.01f);
		}

		myAudioSource.volume = (targetVolume * myMusicFile.volume);
	}

	public IEnumerator FadeDownSong(float timeBetweenEachFade, float fadeStep)
	{
		// Open-ended fade that steps down by fadeStep every timeBetweenEachFade seconds until the
		// volume reaches 0. With a fadeStep of 0 the volume never falls and the loop runs until
		// the coroutine is stopped.
		fadingOrFaded = true;
		while (true) 
		{
			if (myAudioSource.volume > 0) 
			{
				myAudioSource.volume -= fadeStep;
			} 
			else 
			{
				break;
			}

			yield return new WaitForSecondsRealtime(timeBetweenEachFade);
		}
	}

	public IEnumerator FadeUpSong(float targetVolume)
	{
		// From 0 up to a target of 1 × song volume 0.7, each of the 100 steps adds 0.007. Only
		// this fade clears fadingOrFaded at the end, which hands volume control back to
		// AdjustVolume.
		float fadeRange = (targetVolume * myMusicFile.volume) - myAudioSource.volume;
		float fadeStep = fadeRange / 100;

		for (int j = 0; j < 100; j++) 
		{
			if (myAudioSource.volume < targetVolume * myMusicFile.volume) 
			{
				myAudioSource.volume += fadeStep;
			}
			else
			{
				myAudioSource.volume = targetVolume * myMusicFile.volume;
			}
			yield return new WaitForSecondsRealtime(0.01f);
		}

		myAudioSource.volume = (targetVolume * myMusicFile.volume);

		fadingOrFaded = false;
	}

	public void PlaySong(MusicFiles musicFile)
	{
		// Clears the fade flag before delegating with a zero offset, so playback starts at the
		// beginning of the intro or level clip.
		fadingOrFaded = false;
		Debug.Log("playing song");
		PlaySong(musicFile, 0f);
	}

	public void StopMusic()
	{
		myAudioSource.Stop();
		// Cancels any pending swap to the level clip, whether it was scheduled by Invoke or by the
		// DelayEnterLoop coroutine.
		CancelInvoke("EnterLoop");

		if(delayLoopRoutine != null)
		{
			StopCoroutine(delayLoopRoutine);
		}
	}

	MusicFiles GetFile(string mySceneName)
	{
		// The main-menu song is the default for any scene name not listed below.
		myFile = mainMenuSong;

		if(mySceneName == "Town")
		{
			myFile = townSong;
			return myFile;
		}
		else if(mySceneName == "Dungeon1")
		{
			myFile = dungeonOne;
			return myFile;
		}
		else if(mySceneName == "Dungeon2")
		{
			myFile = dungeonTwo;
			return myFile;
		}
		else if(mySceneName == "Dungeon4")
		{
			myFile = dungeonFour;
			return myFile;
		}
		else if(mySceneName == "Bridge")
		{
			myFile = bridge;
			return myFile;
		}
		else if(mySceneName == "Catacombs")
		{
			myFile = catacombs;
			return myFile;
		}
		else if(mySceneName == "Dungeon3")
		{
			myFile = dungeonThree;
			return myFile;
		}
		else if(mySceneName == "Garden")
		{
			myFile = garden;
			return myFile;
		}
		else if(mySceneName == "MainMenu")
		{
			myFile = mainMenuSong;
			return myFile;
		}
		else if(mySceneName == "Tower" || mySceneName == "IntroSequence")
		{
			myFile = tower;
			return myFile;
		}
		else if(mySceneName == "Valley")
		{
			myFile = valley;
			return myFile;
		}
		else if(mySceneName == "Village")
		{
			myFile = village;
			return myFile;
		}
		else if(mySceneName == "Mire")
		{
			myFile = mire;
			return myFile;
		}
		else if(mySceneName == "Central")
		{
			myFile = central;
			return myFile;
		}
		else if(mySceneName == "Mountains")
		{
			myFile = mountains;
			return myFile;
		}
		else if(mySceneName == "Fortress")
		{
			myFile = fortress;
			return myFile;
		}
		else if(mySceneName == "Lydian")
		{
			myFile = lydian;
			return myFile;
		}
		else if(mySceneName == "Vortex4")
		{
			myFile = vortex;
			return myFile;
		}
		else if(mySceneName == "Outro")
		{
			myFile = outro;
			return myFile;
		}
		else if(mySceneName == "Credits")
		{
			myFile = ending;
			return myFile;
		}
		else 
		{
			return myFile;
		}
	}
}
