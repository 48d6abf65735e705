/*
 * Opens the pause screen through PauseManager, passing the marker sound flag, then continues the
 * event chain.
 */
using UnityEngine;

public class EventOpenPauseScreen : EventBase
{
    [SerializeField] private bool playMarkerSound;
    public override void Trigger()
    {
        PauseManager.instance.OpenPauseEvent(playMarkerSound);
        NextInLine();
    }
}//class
