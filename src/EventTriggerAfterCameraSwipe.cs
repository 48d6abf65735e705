/*
 * Trigger is not overridden here; the public coroutine AfterEveryCameraSwipe waits lerpTime
 * seconds and then advances the chain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventTriggerAfterCameraSwipe : EventBase 
{
    public IEnumerator AfterEveryCameraSwipe(float lerpTime)
    {
        yield return new WaitForSeconds(lerpTime);
        NextInLine();
    }
}
