using UnityEngine;

/// <summary>
/// Opens the book through PauseManager's event entry point, then continues.
/// </summary>
public class EventTriggerOpenBookEvent : EventBase
{
    public override void Trigger()
    {
        PauseManager.instance.OpenBookEvent();
        NextInLine();
    }
}
