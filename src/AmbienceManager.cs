/*
 * Picks an ambience asset for a scene by its name, puts that asset's first clip on one AudioSource
 * and sets the volume from the player's ambience setting times the asset's own volume. Start waits
 * one second and then calls StartAmbience for the active scene; other code can call the overload
 * with any scene name. The chosen asset is kept in myFile, which AdjustVolume and the fade-up
 * coroutine both read, so GetFile must have run before either of them. Fades run as one coroutine,
 * and each new fade request stops the running one and replaces it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AmbienceManager : MonoBehaviour
{
    #region Instance
    public static AmbienceManager instance;
    #endregion

    public AudioSource myAudioSource;
    /// <summary>
    /// Asset picked by the last GetFile call; null when the scene name matched no case.
    /// </summary>
    AudioFiles myFile;

    [Space]
    public AudioFiles town;
    public AudioFiles dungeonOne;
    public AudioFiles dungeonTwo;
    public AudioFiles dungeonThree;
    public AudioFiles dungeonFour;
    public AudioFiles farm;
    public AudioFiles bridge;
    public AudioFiles catacombs;
    public AudioFiles garden;
    public AudioFiles valley;
    public AudioFiles tower;
    public AudioFiles village;
    public AudioFiles mire;
    public AudioFiles central;
    public AudioFiles mountains;
    public AudioFiles fortress;
    public AudioFiles lydian;
    public AudioFiles vortex;
    public AudioFiles outro;
    public AudioFiles ending;

    /// <summary>
    /// Handle to the running fade, kept so a new fade can stop it and only one fade moves the
    /// volume at a time.
    /// </summary>
    private Coroutine fadeCoroutine;
    private static Dictionary<string, int> lu;

    private void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        // Invoke calls the method by name with no arguments one second after Start.
        Invoke("StartAmbience", 1f);
    }

    public void StartAmbience()
    {
        Scene activeScene = SceneManager.GetActiveScene();
        string sceneGetName = activeScene.name;
        GetFile(sceneGetName);
        // With no matching asset the previous clip stays on the source, but AdjustVolume below
        // still plays it.
        if (myFile != null)
        {
            myAudioSource.clip = myFile.audioClip[0];
        }
        AdjustVolume(true);     
        return;
    }

    public void StartAmbience(string sceneToGetFrom, bool setToCorrectVolume)
    {
        GetFile(sceneToGetFrom);
        if (myFile != null)
        {
            myAudioSource.clip = myFile.audioClip[0];
        }
        AdjustVolume(true);
        return;
    }

    /// <summary>
    /// Volume is the settings scale times the asset scale. When SettingsManager exists its
    /// ambienceVolume is used directly; otherwise the saved ambienceIndex is read as tenths, so
    /// index 7 with asset volume 0.5 gives 0.7 × 0.5 = 0.35. If myFile is null neither branch runs
    /// and the volume stays as it was.
    /// </summary>
    public void AdjustVolume(bool playSound)
    {
        if (myAudioSource != null && SettingsManager.instance != null && myFile != null)
        {
            myAudioSource.volume = SettingsManager.instance.ambienceVolume * myFile.volume;
        }
        if(SettingsManager.instance == null && myFile != null)
        {
            float mySetting = SystemSaveSettings.instance.ambienceIndex;
            myAudioSource.volume = (mySetting / 10f) * myFile.volume;
        }
        if (playSound)
        {
            myAudioSource.Play();
        }
    }

    /// <summary>
    /// Matches exact, case-sensitive scene names; IntroSequence shares the tower asset and any
    /// unlisted name sets myFile to null.
    /// </summary>
    private void GetFile(string mySceneName)
    {
        switch (mySceneName)
        {
            case "Town":
                myFile = town;
                break;
            case "Dungeon1":
                myFile = dungeonOne;
                break;
            case "Dungeon2":
                myFile = dungeonTwo;
                break;
            case "Dungeon3":
                myFile = dungeonThree;
                break;
            case "Dungeon4":
                myFile = dungeonFour;
                break;
            case "Farm":
                myFile = farm;
                break;
            case "Bridge":
                myFile = bridge;
                break;
            case "Catacombs":
                myFile = catacombs;
                break;
            case "Garden":
                myFile = garden;
                break;
            case "Tower":
                myFile = tower;
                break;
            case "IntroSequence":
                myFile = tower;
                break;
            case "Valley":
                myFile = valley;
                break;
            case "Village":
                myFile = village;
                break;
            case "Mire":
                myFile = mire;
                break;
            case "Central":
                myFile = central;
                break;
            case "Mountains":
                myFile = mountains;
                break;
            case "Fortress":
                myFile = fortress;
                break;
            case "Lydian":
                myFile = lydian;
                break;
            case "Vortex4":
                myFile = vortex;
                break;
            case "Outro":
                myFile = outro;
                break;

            default:
                myFile = null;
                break;
        }
    }

    public void StartFadeCoroutine(bool fadeIn)
    {
        if(fadeIn)
        {
            if(fadeCoroutine != null)
            {
                StopCoroutine(fadeCoroutine);
            }
            // Passes the settings ambience volume as the target; FadeUpAmbience multiplies it by
            // the asset volume.
            fadeCoroutine = StartCoroutine(FadeUpAmbience(SettingsManager.instance.ambienceVolume));
        }
        else
        {
            if(fadeCoroutine != null)
            {
                StopCoroutine(fadeCoroutine);
            }
            fadeCoroutine = StartCoroutine(FadeDownAmbience());
        }
    }

    /// <summary>
    /// Lowers the volume by 0.1 every 0.1 s for ten steps, about one second, which is enough to
    /// take a full 1.0 to zero. It waits in scaled time, so it stalls while Time.timeScale is 0,
    /// unlike the fade-up.
    /// </summary>
    public IEnumerator FadeDownAmbience()
    {
        for (int i = 0; i < 10; i++)
        {
            if (myAudioSource.volume > 0)
            {
                myAudioSource.volume -= 0.1f;
                
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Splits the gap from the current volume to the target into 100 steps of 0.01 s realtime, so
    /// it takes about one second even while paused. With target 0.8 and asset volume 0.5 the goal
    /// is 0.4, and starting from 0.1 each step adds 0.003. If the source is already louder, the
    /// else branch sets it straight to the goal. The last assignment removes any float drift.
    /// </summary>
    private IEnumerator FadeUpAmbience(float targetVolume)
    {
        float fadeRange = (targetVolume * myFile.volume) - myAudioSource.volume;
        float fadeStep = fadeRange / 100;

        for (int i = 0; i < 100; i++)
        {
            if (myAudioSource.volume < targetVolume * myFile.volume)
            {
                myAudioSource.volume += fadeStep;
            }
            else
            {
                myAudioSource.volume = targetVolume * myFile.volume;
            }

            yield return new WaitForSecondsRealtime(0.01f);
        }       
        myAudioSource.volume = targetVolume * myFile.volume;
    }
}
