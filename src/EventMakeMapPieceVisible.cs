/*
 * Marks the linked room visible on the map, then continues the event chain.
 */
using UnityEngine;

public class EventMakeMapPieceVisible : EventBase
{
    public ScrollCamRoom roomToMakeVisible;
    public override void Trigger()
    {
        roomToMakeVisible.MakeMyRoomVisible();
        NextInLine();
    }
}
