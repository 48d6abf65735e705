/*
 * Plays audioFiles[soundToPlay] through the shared sound manager at the settings' effect volume,
 * but only while active is set.
 */
using UnityEngine;

public class PlaySoundOnCall : MonoBehaviour
{
    [SerializeField]
    private AudioFiles[] audioFiles;
    public bool active;

    public void PlaySound(int soundToPlay)
    {
        if (active)
        {
            SoundEffectManager.instance.PlaySound(audioFiles[soundToPlay], SettingsManager.instance.soundEffectVolume);  
        }
     
    }
}
