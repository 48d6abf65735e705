/*
 * Sets whether the given NPC adjusts its position at start, then continues the chain.
 */
using UnityEngine;

public class EventNpcPositioningAtStart : EventBase
{

    public NpcScript npc;
    public bool positionAtStart;

    public override void Trigger()
    {

        npc.adjustNpcPositionAtStart = positionAtStart;

        NextInLine();
    }
}
