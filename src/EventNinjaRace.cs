/*
 * Starts the ninja race manager's race and continues the chain.
 */
using UnityEngine;

public class EventNinjaRace : EventBase
{
    public EventNinjaRaceManager ninjaManager;
    public override void Trigger()
    {
        ninjaManager.StartRace();
        NextInLine();
    }
}
