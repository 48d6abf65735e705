/*
 * Starts the boss fight through BossManager, then continues the chain.
 */
using UnityEngine;

public class EventTriggerBossStart : EventBase
{
    bool triggered;
    [SerializeField] bool canOnlyTriggerOnce;
    public override void Trigger()
    {
        // With canOnlyTriggerOnce set, later triggers skip the boss start but still continue the
        // chain.
        if (canOnlyTriggerOnce)
        {
            if (!triggered)
            {
                BossManager.instance.TriggerStartBoss();
                triggered = true;
            }
        }
        else
        {
            BossManager.instance.TriggerStartBoss();
        }

        NextInLine();
    }
}//class
