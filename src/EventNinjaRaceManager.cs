/*
 * Runs a race of 120 seconds of SaveManager.gameplayTimer. StartRace sets the deadline and Trigger
 * marks the finish as reached. If the deadline passes first, Update fires loseRaceEvent once and
 * stops the race.
 */
using UnityEngine;

public class EventNinjaRaceManager : EventBase
{
    public EventBase loseRaceEvent;
    public bool started;
    public bool triggerEntered;
    public float finishTime;
    private void Update()
    {
        if (started && SaveManager.instance.gameplayTimer > finishTime && !triggerEntered)
        {
            loseRaceEvent.Trigger();
            started = false;
            finishTime = 0;
        }
    }
    public void StartRace()
    {
        started = true;
        finishTime = SaveManager.instance.gameplayTimer + 120f;
    }
    public override void Trigger()
    {
        triggerEntered = true;
    }
}//class
