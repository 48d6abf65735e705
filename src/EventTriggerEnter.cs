/*
 * Fires the chain when a layer 11 collider enters this box, and can turn the box off afterwards so
 * it fires once. Start forces the collider into trigger mode. The editor gizmo draws a translucent
 * red cube sized by localScale.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class EventTriggerEnter : EventBase 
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

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            Trigger();
            if (turnColliderOffOnTrigger)
            {
                // The box is disabled after Trigger has run, so the chain has already advanced
                // before it goes off.
                myCol.enabled = false;
            }
        }
    }
}
