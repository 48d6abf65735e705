/*
 * Tells raiseObject to move; after 0.1 seconds it advances the chain only if raiseObject reports a
 * moving direction.
 */
using UnityEngine;

public class EventTriggerWaterRaise : EventBase
{
    public RaiseObject raiseObject;
    
    public override void Trigger()
    {
        raiseObject.UpOrDown();
     
        Invoke("DelayCheck", 0.1F);
    }

    void DelayCheck()
    {
        if (raiseObject.myDirection != RaiseObject.movingDirections.none)
        {
            NextInLine();
        }
    }
}
