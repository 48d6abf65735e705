/*
 * Appends eventId to the saved event list, even if it is already there, then continues the chain.
 */
using UnityEngine;

public class EventSetSaveEvent : EventBase
{

    public int eventId;

    public override void Trigger()
    {
        Debug.Log("Saving event " + eventId);
        SaveManager.instance.savedEventVariables.Add(eventId);
        NextInLine();
    }
}
