/*
 * Only passes the chain on to the next event.
 */
using UnityEngine;

public class EventStartMusic : EventBase
{

    public override void Trigger()
    {
        NextInLine();
    }
}
