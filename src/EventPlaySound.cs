/*
 * Plays a sound effect on each trigger, except during an optional lock-out period that starts when
 * the scene begins.
 */
using UnityEngine;

public class EventPlaySound : EventBase
{
    public AudioFiles soundEffect;

    public float allowSoundAfterDelay;

    private float timer;
    private bool allowSound;
    private void Start()
    {
        // A delay of zero unlocks the sound at once.
        if(allowSoundAfterDelay == 0) { allowSound = true; }
    }

    public override void Trigger()
    {
        // A trigger during the lock-out skips the sound but still continues the chain.
        if (allowSound == true)
        {
            SoundEffectManager.instance.PlaySound(soundEffect, SettingsManager.instance.soundEffectVolume);
        }
        NextInLine();
    }



    private void Update()
    {
        if(allowSoundAfterDelay > 0)
        {
            // The timer counts from this component's first Update, not from any trigger.
            timer += Time.deltaTime;
            
            if (timer >= allowSoundAfterDelay)
            {
                allowSound = true;
            }

        }

        
    }
}
