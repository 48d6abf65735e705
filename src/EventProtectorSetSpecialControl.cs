using UnityEngine;

/// <summary>
/// Calls TakeControl on the assigned ProtectorAttack with toggleValue, then continues the chain.
/// </summary>
public class EventProtectorSetSpecialControl : EventBase
{
    public ProtectorAttack protectorAttack;
    public bool toggleValue;
    public override void Trigger()
    {
        protectorAttack.TakeControl(toggleValue);
        NextInLine();
    }
}//class
