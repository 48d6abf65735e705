/*
 * Reports each layer-11 collider that enters this trigger to the DemonCollisionListener on this
 * object or a parent, tagged with this collider's configured type.
 */
using UnityEngine;

public class DemonCollision : MonoBehaviour {
    public enum ColliderType {
        innerCircle,
        attackTrigger
    }
    public ColliderType myType;

    DemonCollisionListener listener;

    private void Awake() {
        listener = GetComponentInParent<DemonCollisionListener>();
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if(collision.gameObject.layer == 11) {
            listener.CollisionTriggered(myType);
        }
    }
}
