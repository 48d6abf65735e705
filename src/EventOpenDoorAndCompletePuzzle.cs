/*
 * Marks the linked locked door's puzzle complete, then continues the event chain.
 */
using UnityEngine;

public class EventOpenDoorAndCompletePuzzle : EventBase
{
    [SerializeField] private LockedDoors lockedDoor;

    public override void Trigger()
    {

        lockedDoor.CompleteDoorPuzzle();

        NextInLine();
    }
}
