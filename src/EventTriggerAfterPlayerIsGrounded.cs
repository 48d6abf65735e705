/*
 * Holds the chain until pl_Movement reports grounded, checking once per frame; if the player is
 * already grounded it continues immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventTriggerAfterPlayerIsGrounded : EventBase  
{
    public override void Trigger()
    {
        StartCoroutine(WaitUntilPlayerIsGrounded());
    }

    IEnumerator WaitUntilPlayerIsGrounded()
    {
        while (pl_Movement.instance.grounded == false)
        {
            yield return new WaitForEndOfFrame();
        }

        NextInLine();
    }
}
