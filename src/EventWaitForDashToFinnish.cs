/*
 * Keeps the player at the position captured by Trigger for as long as pl_States stays in dash,
 * resetting it each frame, then advances once the dash ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventWaitForDashToFinnish : EventBase 
{
    Vector3 playerStartPosition;

    public override void Trigger()
    {
        playerStartPosition = pl_Movement.instance.transform.position;
        StartCoroutine(WaitForDash());
    }
    IEnumerator WaitForDash()
    {
        while (pl_States.instance.state == pl_States.ZoeStates.dash)
        {
            pl_Movement.instance.transform.position = playerStartPosition;
            yield return new WaitForEndOfFrame();
        }
        NextInLine();
        yield return null;
    }
}
