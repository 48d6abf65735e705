/*
 * Tells VicarManager to start the boss, then advances the event chain.
 */
using UnityEngine;

public class EventTriggerVicarStart : EventBase 
{
    public override void Trigger()
    {
        VicarManager.instance.TriggerStartBoss();
        NextInLine();
    }
}
