/*
 * Freezes the player's Animator by setting its speed to 0, or resumes it at speed 1 when play is
 * set, then continues the event chain.
 */
using UnityEngine;


public class EventPauseAnimation : EventBase
{
    [SerializeField] private bool  play;
    public override void Trigger()
    {

        if(play ==false)
        {
            pl_States.instance.GetComponent<Animator>().speed = 0;
        } else
        {
            pl_States.instance.GetComponent<Animator>().speed = 1;
        }
        

        NextInLine();
    }
}
