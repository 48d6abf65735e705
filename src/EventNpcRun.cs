/*
 * Gives the NPC a destination, starts its TriggerWalk coroutine by name and continues the chain
 * without waiting for arrival.
 */
using UnityEngine;


public class EventNpcRun : EventBase
{
   public NpcScript npc;
   public Transform destination;

    public override void Trigger()
    {
        npc.endPos = destination.position;
        npc.StartCoroutine("TriggerWalk");

        NextInLine();
    }
}
