/*
 * Puts objectToBeParented under parentToBe, or moves it to the scene root when parentToBe is
 * unassigned, then continues the chain.
 */
using UnityEngine;

public class EventParentObject : EventBase
{

    public Transform parentToBe;
    public Transform objectToBeParented;

    public override void Trigger()
    {
        if (parentToBe != null)
        {
           objectToBeParented.parent = parentToBe;
        } else
        {
            objectToBeParented.parent = null;
        }

        NextInLine();
    }
}
