/*
 * Sets dontPlayLandSoundDuringEvent to the inverse of toggle: false mutes landing sounds and true
 * restores them; then continues.
 */
using UnityEngine;

public class EventToggleLandingSound : EventBase 
{
    [Header("Remember to turn this on again after using it!")]
    [SerializeField] private bool toggle = true;

    public override void Trigger()
    {
        pl_Movement.instance.dontPlayLandSoundDuringEvent = !toggle;
        Debug.Log("Dont Play Land Sound during Event set to: " + pl_Movement.instance.dontPlayLandSoundDuringEvent);
        NextInLine();
    }
}
