/*
 * Checks the puzzle nodes after each change. When every node's current letter matches its goal, it
 * fires the finish event and sound and dips the music for the length of the sound. With at least
 * six but not all nodes correct, it reveals the next top-row slot after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LydianManager : MonoBehaviour
{
    public static LydianManager instance;
    public EventLockAndDeactivateBlocks[] allEventNodes;
    public EventLockAndDeactivateBlocks[] topRow;
    int amountOfCorrectNodes;
    public AudioFiles finishSound;
    public EventBase finishEvent;
    int nextTopPos = 0;

    Coroutine musicFadeCoroutine;

    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so code that reads instance before this runs gets no value from this
        // object.
        instance = this;
    }
    public void CheckFinish()
    {
        amountOfCorrectNodes = 0;
        for (int i = 0; i < allEventNodes.Length; i++)
        {
            if (allEventNodes[i].goalLetter == allEventNodes[i].currentLetter)
            {
                amountOfCorrectNodes += 1;
            }
        }
        // An empty node array counts as finished.
        if (amountOfCorrectNodes == allEventNodes.Length)
        {
            Debug.Log("finished");
            finishEvent.Trigger();
            SoundEffectManager.instance.PlaySound(finishSound, SettingsManager.instance.soundEffectVolume);
            StartCoroutine(FadeMusic());
        } 
        else
        {
            Debug.Log("not finished");
        }
        // From six correct nodes up, each check shows one more top-row slot. Slots stop being
        // shown once the end of topRow is reached.
        if(amountOfCorrectNodes >= 6 && amountOfCorrectNodes < allEventNodes.Length)
        {
            StartCoroutine(EnableNextSlot());
        }
    }
    IEnumerator EnableNextSlot()
    {
        yield return new WaitForSeconds(1);
        if (nextTopPos < topRow.Length)
        {
            topRow[nextTopPos].gameObject.SetActive(true);
            nextTopPos += 1;
        }
    }

    IEnumerator FadeMusic()
    {
        // Captured before fading so the music can be brought back to the player's setting.
        float baseMusicValue = SettingsManager.instance.musicVolume;
        musicFadeCoroutine = StartCoroutine(MusicManager.instance.FadeDownSong(0.00001f, 1));

        yield return new WaitForSeconds(finishSound.audioClip.Length);

        yield return new WaitForSeconds(2.5f);
        // Stops the fade-down if it is still running, so it does not work against the fade-up.
        if (musicFadeCoroutine != null)
        {
            StopCoroutine(musicFadeCoroutine);
        }
        musicFadeCoroutine = StartCoroutine(MusicManager.instance.FadeUpSong(baseMusicValue));
    }
}
