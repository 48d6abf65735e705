/*
 * Loads the scene named nextArea after delayBeforeNextArea seconds and can fade sound effects,
 * music and ambience first. Before waiting, LoadLevel stores the player's health in SaveManager:
 * maxHealthValue when heading to Outro, the current health otherwise. The chain advances at once,
 * while the load happens later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventTriggerNextArea : EventBase
{
    public float delayBeforeNextArea;
    public string nextArea;
    [SerializeField] private bool turnDownAudio = true;

    public override void Trigger()
    {
        if (SoundEffectManager.instance != null && turnDownAudio)
        {
            StartCoroutine(SoundEffectManager.instance.TurnDownSounds());
        }
        if (MusicManager.instance != null && turnDownAudio)
        {
            StartCoroutine(MusicManager.instance.FadeDownSong());
        }
        if (AmbienceManager.instance != null && turnDownAudio)
        {
            StartCoroutine(AmbienceManager.instance.FadeDownAmbience());

        }
        // Started by name, so the delay is passed as the coroutine's single argument.
        StartCoroutine("LoadLevel", delayBeforeNextArea);
        NextInLine();
    }

    IEnumerator LoadLevel(float waitTime)
    {
        if (SaveManager.instance != null && pl_Health.instance != null)  
        {
            if (nextArea == "Outro")
            {
                SaveManager.instance.currentHealth = pl_Health.instance.maxHealthValue;
            }
            else
            {
                SaveManager.instance.currentHealth = pl_Health.instance.healthValue;
            }
        }
        

        yield return new WaitForSeconds(waitTime);

        DestroyMusicManagerIfStatsScreenToFixDestroyOnLoad();

        SceneManager.LoadScene(nextArea);
    }

    private void DestroyMusicManagerIfStatsScreenToFixDestroyOnLoad()
    {
        // GetActiveScene still returns the scene being left, so the music manager is destroyed
        // only when leaving StatsScreen.
        if (SceneManager.GetActiveScene().name == "StatsScreen")
        {
            if (MusicManager.instance != null)
            {
                Destroy(MusicManager.instance.gameObject);
            }
        }
    }
}
