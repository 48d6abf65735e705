/*
 * Sets the linked audio source's mute flag to the configured value, then continues the chain.
 */
using UnityEngine;

public class EventToggleAudioSource : EventBase
{
    public AudioSource audioSource;
    public bool mute;

    public override void Trigger()
    {
        audioSource.mute = mute;

        NextInLine();
    }
}
