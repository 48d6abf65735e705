/*
 * Starts the ambience fade, up when fadeUp is set and down otherwise, then advances.
 */
using UnityEngine;

public class EventTurnDownAmbience : EventBase 
{
    [SerializeField] private bool fadeUp = false;

    public override void Trigger()
    {
        AmbienceManager.instance.StartFadeCoroutine(fadeUp);
        NextInLine();
    }

}
