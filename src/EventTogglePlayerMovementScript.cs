/*
 * Enables or disables the pl_Movement component to match toggleOn, then continues the chain.
 */
using UnityEngine;

public class EventTogglePlayerMovementScript : EventBase 
{
    [SerializeField] private bool toggleOn = false;
    public override void Trigger()
    {
        pl_Movement.instance.enabled = toggleOn;
        NextInLine();
    }
}
