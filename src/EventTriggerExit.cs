/*
 * Fires the chain when a layer 11 collider leaves this trigger box, and can disable the box
 * afterwards; Start makes the box a trigger, and the gizmo shows it in red.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class EventTriggerExit : EventBase 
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

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Exits of other layers are ignored, so other objects passing through never advance the
        // chain.
        if(collision.gameObject.layer  == 11)
        {
            Trigger();
            if (turnColliderOffOnTrigger)
            {
                myCol.enabled = false;
            }
        }
    }
}
