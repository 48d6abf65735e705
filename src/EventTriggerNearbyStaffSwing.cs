/*
 * Each frame, advances the chain when the player is in usingStaff state within
 * requiredDistanceToPlayer, then waits one second before it can fire again.
 */
using UnityEngine;

public class EventTriggerNearbyStaffSwing : EventBase 
{
    float distance;
    public float requiredDistanceToPlayer;
    private float delay;

    void Update()
    {
        distance = Vector2.Distance(transform.position, pl_Movement.instance.transform.position);
        delay -= Time.deltaTime;

        if (pl_States.instance.state == pl_States.ZoeStates.usingStaff && distance <= requiredDistanceToPlayer && delay <= 0)
        {
            delay = 1;
            NextInLine();
        }
    }
}
