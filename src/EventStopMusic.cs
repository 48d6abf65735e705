/*
 * Stops the music manager's music, then continues the chain.
 */
using UnityEngine;

public class EventStopMusic : EventBase
{

    public override void Trigger()
    {
        MusicManager.instance.StopMusic();

        NextInLine();
    }
}
