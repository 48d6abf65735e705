/*
 * Fires eventToTrigger on Trigger or when any collider enters; only Trigger also advances this
 * chain.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class EventVortexCompleted : EventBase 
{
    public EventBase eventToTrigger;

    public override void Trigger()
    {
        eventToTrigger.Trigger();
        NextInLine();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        eventToTrigger.Trigger();
    }

}
