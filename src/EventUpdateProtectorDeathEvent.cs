using UnityEngine;

/// <summary>
/// Replaces the boss's death event with newEvent, then continues.
/// </summary>
public class EventUpdateProtectorDeathEvent : EventBase
{
    public ProtectorBoss boss;
    public EventBase newEvent;
    public override void Trigger()
    {
        boss.deathEvent = newEvent;
        NextInLine();
    }
}
