/*
 * Sets the music manager's tower track to musicFile, then continues the chain.
 */
using UnityEngine;

public class EventChangeTowerMusic : EventBase
{
    [SerializeField] MusicFiles musicFile;

    public override void Trigger()
    {
        MusicManager.instance.tower = musicFile;
        NextInLine();
    }
}
