/*
 * Deals damage equal to the player's current health value, then continues the chain.
 */
using UnityEngine;

public class EventKillPlayer : EventBase
{
    public override void Trigger()
    {
        pl_Health.instance.TakeDamage(pl_Health.instance.healthValue);
        NextInLine();
    }
}
