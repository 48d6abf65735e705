/*
 * Waits until InfoPopup's message list is empty, then waits a further broadcastTimer plus two lerp
 * times before advancing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventWaitForInfoPopupsToFinish : EventBase 
{
    public override void Trigger()
    {
        StartCoroutine(WaitForPopups());
    }

    IEnumerator WaitForPopups()
    {
        while (InfoPopup.instance.messageList.Count > 0)
        {
            yield return new WaitForEndOfFrame();
        }
        // Example: broadcastTimer 3 and publicLerpTime 0.5 give a 4 second wait.
        yield return new WaitForSeconds(InfoPopup.instance.broadcastTimer + (InfoPopup.instance.publicLerpTime * 2));
        NextInLine();
    }
}
