/*
 * Flies an NPC in a straight line from the inherited start marker to the end marker over
 * howLongShouldItTake seconds. Trigger sets the facing and an animator trigger before starting the
 * flight. The chain continues only when the flight finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventSagaFlyAway : EventLerpObject
{
    public NpcScript npc;
    [SerializeField] private bool idleFlying;
    [SerializeField] private bool moveRight;

    [SerializeField] private bool retriggerIdleAfterMove;

    public override void Trigger()
    {



        // Sets the facing by the sign of the x scale: +1 when moving right, -1 otherwise.
        if(moveRight == true)
        {
            objectToMove.transform.localScale = new Vector3(1, 1, 1);
        } else
        {
            objectToMove.transform.localScale = new Vector3(-1, 1, 1);
        }

        if(idleFlying == true)
        {
            npc.anim.SetTrigger("FlyIdle");
        }
        else
        {
            npc.anim.SetTrigger("FlyAway");
        }

        


        // NextInLine is not called here; NewMove calls it on arrival.
        StartCoroutine(NewMove());
    }


    protected virtual IEnumerator NewMove()
    {
        timer = 0;
        // Both positions are copied once, so moving the markers mid-flight does not change the
        // path.
        Vector3 startPos = startPosition.position;
        Vector3 endPos = endPosition.position;

        while (true)
        {
            timer += Time.deltaTime;

            // Linear progress; for example, with 2 seconds set, 1 second gives 0.5 and the object
            // is halfway. With 0 seconds the result is infinite and the flight snaps to the end on
            // the first frame.
            float perc = timer / howLongShouldItTake;

            if (perc >= 1)
            {
                objectToMove.transform.position = endPos;

                timer = 0;

                NextInLine();

                if (retriggerIdleAfterMove == true)
                {
                    // Returns the NPC to its idle flying animation after the move, if set.
                    npc.anim.SetTrigger("FlyIdle");
                }

                break;
            }

            Vector3 goTowards = Vector3.Lerp(startPos, endPos, perc);

            objectToMove.transform.position = goTowards;


            yield return null;

        }
    }


}
