/*
 * Sets an animation trigger on the NPC's Animator, optionally dropping a pending TriggerIdle
 * trigger first, then advances.
 */
using UnityEngine;

public class EventTriggerNpcAnimation : EventBase 
{
    public NpcScript npc;
    public string animationToTrigger;
    public bool resetIdle;

    public override void Trigger()
    {
        if (resetIdle)
        {
            npc.anim.ResetTrigger("TriggerIdle");
        }
        npc.anim.SetTrigger(animationToTrigger);
        NextInLine();
    }
}
