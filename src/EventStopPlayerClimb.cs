/*
 * Makes the player leave the ladder, then continues the chain.
 */
using UnityEngine;


public class EventStopPlayerClimb : EventBase
{
    public override void Trigger()
    {
        pl_Movement.instance.LeaveLadder();

        NextInLine();
    }
}
