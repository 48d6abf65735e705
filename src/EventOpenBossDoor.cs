/*
 * Asks the boss manager to open its doors, then continues the chain.
 */
using UnityEngine;


public class EventOpenBossDoor : EventBase
{

    public BossManager bossManager;

    public override void Trigger()
    {
        bossManager.OpenDoors();

        NextInLine();
    }
}
