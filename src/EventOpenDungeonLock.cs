/*
 * Unlocks the linked dungeon door lock, then moves on to the next event.
 */
using UnityEngine;

public class EventOpenDungeonLock : EventBase
{

    public DungeonDoorLock doorLock;


    public override void Trigger()
    {
        doorLock.UnlockDoor();

        NextInLine();
    }
}
