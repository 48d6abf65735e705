/*
 * Detaches itself from its parent at start. When its trigger touches an object on layer 17 while
 * the player's hangingDelay has expired and the pendant value is 1, it hands that object's
 * transform to pl_Movement and calls EnterHangingState.
 */
using UnityEngine;

public class HangingTrigger : MonoBehaviour
{
    private pl_Movement plMovement;
    private Transform plTransform;

    // Start is called before the first frame update
    void Start()
    {
        plMovement = pl_Movement.instance;
        plTransform = plMovement.gameObject.transform;
        gameObject.transform.parent = null;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 17 && plMovement.hangingDelay <= 0 && InventoryManager.instance.pendant == 1)
        {
            plMovement.hangingObject = collision.transform;
            plMovement.EnterHangingState();
        }
    }
}
