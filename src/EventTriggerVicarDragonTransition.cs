using UnityEngine;

/// <summary>
/// Starts the dragon-phase coroutine on VicarManager and continues without waiting for it to
/// finish.
/// </summary>
public class EventTriggerVicarDragonTransition : EventBase
{
    public override void Trigger()
    {
        VicarManager.instance.StartCoroutine(VicarManager.instance.SwitchToDragonPhase());
        NextInLine();
    }
}
