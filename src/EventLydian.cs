/*
 * Continues the chain only when checkpointPathIndex equals the number of activation goals;
 * otherwise it stops here.
 */
using UnityEngine;

public class EventLydian : EventBase
{
    public int correctNumbers;
    public override void Trigger()
    {
        if(SaveManager.instance.checkpointPathIndex == SaveManager.instance.checkpointActivationGoal.Count)
        {
            NextInLine();
        }
    }
}
