/*
 * Continues the chain only when the water top sits at exactly the target's height, comparing the
 * two floats for equality. Otherwise it triggers the fallback event, or stops if none is set.
 */
using UnityEngine;

public class EventCheckWaterLevel : EventBase
{
    public Transform waterTop;
    public Transform targetPosition;
    [SerializeField] EventBase eventToTriggerOnFalse;
    public override void Trigger()
    {        
        if (waterTop.position.y == targetPosition.position.y)
        {
            NextInLine();
        }
        else if(eventToTriggerOnFalse != null)
        {
            eventToTriggerOnFalse.Trigger();
        }
    }
}
