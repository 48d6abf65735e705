/*
 * Detaches objectToUnparent to the scene root, then advances the chain.
 */
using UnityEngine;

public class EventUnparentObject : EventBase 
{
    public Transform objectToUnparent;


    public override void Trigger()
    {
        objectToUnparent.parent = null;
        NextInLine();
    }
}
