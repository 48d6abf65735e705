/*
 * Has the music manager adjust its volume with true, then continues the chain.
 */
using UnityEngine;

public class EventCheckMusicManager : EventBase
{
    public override void Trigger()
    {
        MusicManager.instance.AdjustVolume(true);
        NextInLine();
    }
}
