/*
 * Teleports an object to a target transform's position, optionally setting its scale, then
 * continues the chain. A trigger that arrives during the start delay skips the move, but the chain
 * still advances.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventMoveObjectToPosition : EventBase
{
    public GameObject objectToMove;
    public Transform movePosition;
    public Vector2 setDirection;
    [SerializeField] float allowMoveAfterStartDelay;
    private float timer;

    bool allowMove = true;

    void Start()
    {
        Debug.Log("move after start delay was: " + allowMoveAfterStartDelay);
        if(allowMoveAfterStartDelay > 0f)
        {
            allowMove = false;
            StartCoroutine(DelayAtStart());
        }
        else
        {
            allowMove = true;
        }
    }

    public override void Trigger()
    {
        Debug.Log("Allow move was: " + allowMove);
        if(allowMove)
        {
            objectToMove.transform.position = movePosition.position;
            // setDirection becomes the localScale only when its x is nonzero; as a Vector2, it
            // sets z to 0.
            if(setDirection.x != 0f)
            {
            objectToMove.transform.localScale = setDirection;
            }
        }
        NextInLine();
    }

    IEnumerator DelayAtStart()
    {
        timer = allowMoveAfterStartDelay;

        // The countdown uses frame time, so a delay of 1.5 allows moves after about 1.5 seconds.
        while (timer > 0f)
        {
            timer -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        allowMove = true;
    }
}
