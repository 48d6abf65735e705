/*
 * Plays effects from a fixed pool of AudioSource holders that travel with the main camera.
 * PlaySound takes the first idle holder, picks a random clip from the given AudioFiles, and
 * records that entry in audioFiles at the holder's index. UpdateVolumes later reads that entry to
 * reapply volume. Entries flagged fadeIn start silent and are raised in Update, while the two
 * coroutines lower volume or reverb mix over about a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundEffectManager : MonoBehaviour
{
    public static SoundEffectManager instance;
    public AudioReverbZone reverbZone;

    [SerializeField]
    private AudioFiles[] audioFiles;

    public List<AudioSource> availableSoundHolders = new List<AudioSource>();
    public List<AudioSource> fadeInSounds = new List<AudioSource>();

    private int frameCount;

    private void Start()
    {
        // Set in Start rather than Awake, so the reference is null until this Start has run.
        instance = this;
        transform.parent = Camera.main.gameObject.transform;
        transform.position = Camera.main.gameObject.transform.position;

        // Holds one slot per holder, kept parallel to availableSoundHolders.
        audioFiles = new AudioFiles[availableSoundHolders.Count];
    }

    private Coroutine fadeCoroutine;



    /// <summary>
    /// Returns the holder used, or null when every holder is busy or null. The clip array must not
    /// be empty, or indexing the random clip fails.
    /// </summary>
    public AudioSource PlaySound(AudioFiles _clip, float _volume)
    {
        for (int i = 0; i < availableSoundHolders.Count; i++)
        {
            if (availableSoundHolders[i] != null)
            {
                if (!availableSoundHolders[i].isPlaying)
                {
                    var randomIndex = Random.Range(0, _clip.audioClip.Length);
                    availableSoundHolders[i].clip = _clip.audioClip[randomIndex];
                    availableSoundHolders[i].bypassReverbZones = _clip.bypassReverb;
                    availableSoundHolders[i].pitch = _clip.pitch;
                    availableSoundHolders[i].reverbZoneMix = _clip.reverbZoneMix;
                    availableSoundHolders[i].loop = _clip.loop;

                    // The final volume is the caller's volume times the entry's volume; for
                    // example, 0.8 × 0.5 gives 0.4.
                    if (!_clip.fadeIn) availableSoundHolders[i].volume = _volume * _clip.volume;
                    else
                    {
                        availableSoundHolders[i].volume = 0; fadeInSounds.Add(availableSoundHolders[i]);
                    }

                    availableSoundHolders[i].Play();

                    audioFiles[i] = _clip;
                    return availableSoundHolders[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Ten steps of 0.1 volume, 0.1 s apart, take a holder from full volume to 0 in about one
    /// second.
    /// </summary>
    public IEnumerator TurnDownSounds()
    {
        int breakout = 0;

        while (breakout < 10)
        {
            for (int i = 0; i < availableSoundHolders.Count; i++)
            {
                if (availableSoundHolders[i].volume > 0)
                {
                    availableSoundHolders[i].volume -= 0.1f;
                }
            }

            yield return new WaitForSeconds(0.1f);
            breakout++;
        }
    }

    public IEnumerator TurnDownReverb()
    {
        int breakout = 0;

        while (breakout < 10)
        {
            for (int i = 0; i < availableSoundHolders.Count; i++)
            {
                if (availableSoundHolders[i].reverbZoneMix > 0)
                {
                    availableSoundHolders[i].reverbZoneMix -= 0.1f;
                    Debug.Log("REverbzone is: " + availableSoundHolders[i].reverbZoneMix);
                }
            }

            yield return new WaitForSeconds(0.1f);
            breakout++;
        }
    }

    public void UpdateVolumes()
    {
        for (int i = 0; i < availableSoundHolders.Count; i++)
        {
            if (availableSoundHolders[i].isPlaying)
            {
                // Applies the current settings volume, not the volume passed to PlaySound, times
                // the entry recorded for that slot.
                availableSoundHolders[i].volume = SettingsManager.instance.soundEffectVolume * audioFiles[i].volume;
            }
        }
    }

    public void PauseAllSound()
    {
        for (int i = 0; i < availableSoundHolders.Count; i++)
        {
            if (availableSoundHolders[i].isPlaying)
            {
                availableSoundHolders[i].Pause();
            }
        }
    }

    public void UnPauseAllSound()
    {
        for (int i = 0; i < availableSoundHolders.Count; i++)
        {
            if (!availableSoundHolders[i].isPlaying)
            {
                availableSoundHolders[i].UnPause();
            }
        }
    }

    /// <summary>
    /// Every 15th frame, each fading source gains 0.1 volume and leaves the list once it reaches
    /// the settings volume. At a setting of 0.5 that takes five steps, about 75 frames.
    /// </summary>
    private void Update()
    {
        frameCount++;

        if (fadeInSounds.Count > 0)
        {
            if (frameCount % 15 == 0)
            {
                if (SettingsManager.instance != null)
                {


                    for (int i = 0; i < fadeInSounds.Count; i++)
                    {
                        fadeInSounds[i].volume += 0.1f;
                        if (fadeInSounds[i].volume >= SettingsManager.instance.soundEffectVolume) fadeInSounds.RemoveAt(i);
                    }

                    frameCount = 0;

                    Debug.Log("Faded down audios");
                }
            }
        }
    }
}
