/*
 * Walks the player horizontally to a placement marker over several frames, then gives the player a
 * chosen final facing. Trigger picks a stop range and starts the MovePlayer coroutine. The next
 * event fires either at once, while the walk is still running, or from the coroutine once the
 * player stops. The coroutine writes directly to the shared player singletons: pl_States for the
 * transform and Animator, and pl_Movement for the movement flags and speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventMovePlayer : EventBase
{

    public Transform playerPlacementPosition;
    public bool faceRight;
    public bool triggerNextAfterMoveIsDone;
    /// <summary>
    /// When set, the stop range is 0.1 units instead of 0.9.
    /// </summary>
    [SerializeField] private bool goToExactPosition;

    /// <summary>
    /// When set, the distance check is skipped and the walk ends only once the player's x reaches
    /// or crosses the marker's x.
    /// </summary>
    [HeaderAttribute("Used in cases where I did not get the intended effect, instead of using distance")]
    [SerializeField] private bool onlyContinueWhenMovedPastTarget;

    /// <summary>
    /// Set by the coroutine once the player's x reaches or passes the marker; cleared each time a
    /// walk starts.
    /// </summary>
    private bool movedPastTarget;

    private float distanceToPoint = 0.9f;
    public override void Trigger()
    {
        // The coroutine runs its first check at once, so the range is set before it starts.
        if(goToExactPosition ==true)
        {
            distanceToPoint = 0.1f;
        } else
        {
            distanceToPoint = 0.9f;
        }

        StartCoroutine(MovePlayer());

        // Without waiting, the next event runs in the same frame the walk begins.
        if(triggerNextAfterMoveIsDone == false)
        {
            NextInLine();
        }

    }

    private IEnumerator MovePlayer() {

        movedPastTarget = false;

        Vector2 startScale = Vector2.right;
        // startScale.x (+1 or -1) is the facing applied when the walk ends, whichever way the
        // player walked.
        if(faceRight == false)
        {
            startScale = Vector2.left;
        }

        // The direction is fixed once here and never re-evaluated, so overshooting the marker is
        // caught by the movedPastTarget checks rather than by turning back.
        bool moveRightPlayer;
        //flip transform of player so they face the correct way
        if (playerPlacementPosition.position.x < pl_States.instance.gameObject.transform.position.x)
        {
            moveRightPlayer = false;
            pl_States.instance.gameObject.transform.localScale = new Vector2(-1, 1);
        } else
        {
            moveRightPlayer = true;
            pl_States.instance.gameObject.transform.localScale = new Vector2(1, 1);
        }

        //set player movement
        pl_Movement.instance.crouching = false;
        pl_Movement.instance.jumping = false;
        pl_Movement.instance.grounded = true;
        pl_Movement.instance.verMove = 0;
        pl_Movement.instance.horMove = 0;

        //set animation values
        pl_States.instance.GetComponent<Animator>().SetFloat("Movement", 1);
        pl_States.instance.GetComponent<Animator>().SetBool("Grounded", true);

        while (true)
        {
            // The point takes the marker's y, so plDis is only the horizontal gap; for example,
            // player x 5 and marker x 2 give 3 whatever their heights.
            Vector2 plX = new Vector2(pl_States.instance.gameObject.transform.position.x, playerPlacementPosition.position.y);
            float plDis = Vector2.Distance(plX, playerPlacementPosition.position);
            
            //if player is close enough to target, stop moving
            if ((plDis < distanceToPoint && onlyContinueWhenMovedPastTarget == false) 
                || movedPastTarget == true)
            {
                // Example: with range 0.9 and the marker at x 2, a player walking left from x 5
                // stops on the first frame with x below 2.9; a crossing flagged in the previous
                // frame also ends the walk.
                pl_States.instance.GetComponent<Animator>().SetFloat("Movement", 0);
                pl_States.instance.gameObject.transform.localScale = new Vector2(startScale.x, 1);
                break;
            }

            //move towards target, left or right depending on moveRightPlayer
            if(moveRightPlayer== false)
            {
                // Steps movementSpeed units per second along this event object's own right axis,
                // not the player's. The crossing test runs after the step and takes effect on the
                // next loop pass.
                pl_States.instance.gameObject.transform.position -= transform.right * pl_Movement.instance.movementSpeed * Time.deltaTime;
                
                if(pl_States.instance.transform.position.x <= playerPlacementPosition.transform.position.x)
                {
                    movedPastTarget = true;
                }
            }   else
            {
                pl_States.instance.gameObject.transform.position += transform.right * pl_Movement.instance.movementSpeed * Time.deltaTime;
                
                if (pl_States.instance.transform.position.x >= playerPlacementPosition.transform.position.x)
                {
                    movedPastTarget = true;
                }

            }

            yield return null;
        }

        //end event and start next in line if triggerNextAfterMoveIsDone is checked
        if (triggerNextAfterMoveIsDone)
        {
            Debug.Log("Move done, triggered");
            NextInLine();
        }


    }
}
