/*
 * Calls Trigger on each listed event in array order, then advances this object's own chain.
 */
using UnityEngine;

public class EventTriggerOtherEvent : EventBase 
{
    public EventBase[] otherEventsToTrigger;

    public override void Trigger()
    {
        for (int i = 0; i < otherEventsToTrigger.Length; i++)
        {
            otherEventsToTrigger[i].Trigger();
        }

        NextInLine();
    }
}
