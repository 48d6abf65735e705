/*
 * Hands its collider to the bridge manager, which decides whether the achievement is earned, then
 * continues the chain.
 */
using UnityEngine;

public class EventBridgeAchievement : EventBase
{
    public BoxCollider2D boxColToSend;

    public override void Trigger()
    {        
        EventBridgeManager.instance.RegisterBox(boxColToSend);
        NextInLine();
    }
}
