/*
 * Starts the OpenDoor coroutine by name on every listed door, then continues the chain without
 * waiting for any of them.
 */
using UnityEngine;

public class EventOpenDoor : EventBase
{

    public LockedDoors[] doorsToOpen;

    public override void Trigger()
    {
        for (int i = 0; i < doorsToOpen.Length; i++)
        {
            doorsToOpen[i].StartCoroutine("OpenDoor");
        }

        NextInLine();
    }
}
