/*
 * Fires the chain while a layer 11 collider stays in this box and pl_States reports climbing.
 * Start makes the collider a trigger, and the gizmo draws it in red.
 */
using UnityEngine;

public class EventTriggerOnClimbingLadder : EventBase
{
    public bool turnColliderOffOnTrigger;
    BoxCollider2D myCol;
    public bool showDebugBox = true;

    void Start()
    {
        myCol = GetComponent<BoxCollider2D>();
        myCol.isTrigger = true;
    }

    public override void Trigger()
    {
        NextInLine();
    }

    private void OnDrawGizmos()
    {
        if (showDebugBox)
        {
            Color DebugColor = Color.red;
            DebugColor.a = 0.4f;
            Gizmos.color = DebugColor;

            Vector3 DebugCubeSize = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
            
            Gizmos.DrawCube(transform.position, DebugCubeSize);
        }
    }

    /// <summary>
    /// OnTriggerStay2D runs on every physics step, so without turnColliderOffOnTrigger the chain
    /// advances again and again while the player climbs inside.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11 && pl_States.instance.state == pl_States.ZoeStates.climbing)
        {
            Trigger();
            if (turnColliderOffOnTrigger)
            {
                myCol.enabled = false;
            }
        }
    }

}
