/*
 * Fires the named trigger parameter on targetAnimator, then advances without waiting for the
 * animation.
 */
using UnityEngine;


public class EventTriggerAnimation : EventBase 
{
    public Animator targetAnimator;
    public string animationTrigger;

    public override void Trigger()
    {
        targetAnimator.SetTrigger(animationTrigger);
        NextInLine();
    }
}
