/*
 * Trigger only hands control to the next event in the chain.
 */
using UnityEngine;

public class EventPauseGameplayTimerDuringThisScene : EventBase
{
    public override void Trigger()
    {
        NextInLine();
    }
}
