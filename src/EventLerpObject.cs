/*
 * Moves an object in a straight line between two transforms' positions over a set time, and
 * continues the event chain only when the move ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventLerpObject : EventBase
{
    public GameObject objectToMove;
    public Transform startPosition;
    public Transform endPosition;
    public float howLongShouldItTake = 2f;
    protected float timer;
    public override void Trigger()
    {
        StartCoroutine(Move());
    }

    protected virtual IEnumerator Move()
    {
        timer = 0f;
        // Both positions are read once, so moving the marker transforms during the move has no
        // effect.
        Vector3 startPos = startPosition.position;
        Vector3 endPos = endPosition.position;

        while (true)
        {
            timer += Time.deltaTime;
            // With howLongShouldItTake at 2, perc is 0.25 after 0.5 s; a duration of 0 makes perc
            // infinite on the first frame, so the object snaps to the end.
            float perc = timer / howLongShouldItTake;

            if(perc >= 1f)
            {
                objectToMove.transform.position = endPos;
                timer = 0f;
                NextInLine();
                break;
            }

            objectToMove.transform.position = Vector3.Lerp(startPos, endPos, perc);
            yield return null;
        }
    }
}
