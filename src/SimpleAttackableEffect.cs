/*
 * Implements IAttackable by playing the configured sound effect at the settings' effect volume
 * when attacked. If no sound is set, it does nothing.
 */
using UnityEngine;

public class SimpleAttackableEffect : MonoBehaviour, IAttackable
{
    [SerializeField] private AudioFiles audioFileOnAttacked;

 

   public void Attacked()
    {
        if (audioFileOnAttacked != null)
        {
            SoundEffectManager.instance.PlaySound(audioFileOnAttacked, SettingsManager.instance.soundEffectVolume);
        }
    }
}
