using UnityEngine;

/// <summary>
/// Trigger only hands control to the next event in the chain.
/// </summary>
public class EventResetDungeon2Values : EventBase
{
    public override void Trigger()
    {
        NextInLine();
    }
}
