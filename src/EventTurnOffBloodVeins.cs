using UnityEngine;

/// <summary>
/// Turns off the assigned fortress veins, then continues.
/// </summary>
public class EventTurnOffBloodVeins : EventBase
{
    [SerializeField] private FortressVeinsManager veinsManager;
    public override void Trigger()
    {
        veinsManager.TurnOffVeins();
        NextInLine();
    }
}//class
