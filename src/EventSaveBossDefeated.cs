/*
 * Records the boss as defeated through the boss manager, then continues the chain.
 */
using UnityEngine;


public class EventSaveBossDefeated : EventBase
{
    public override void Trigger()
    {
        BossManager.instance.BossDefeated();

        NextInLine();
    }
}
