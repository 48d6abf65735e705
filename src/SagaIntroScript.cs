/*
 * Exposes two parameterless methods that each play one clip through the shared sound manager at
 * the settings' effect volume.
 */
using UnityEngine;

public class SagaIntroScript : MonoBehaviour
{

    public AudioFiles walkSfx;
    [SerializeField]
    private AudioFiles landSfx;

    public void PlayWalkSound()
    {
        SoundEffectManager.instance.PlaySound(walkSfx, SettingsManager.instance.soundEffectVolume);
    }

    public void PlayLandSound()
    {
        SoundEffectManager.instance.PlaySound(landSfx, SettingsManager.instance.soundEffectVolume);
    }
}
