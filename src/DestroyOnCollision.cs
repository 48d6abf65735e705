/*
 * Destroys this object when it enters a trigger whose object is on any layer in layerMask.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class DestroyOnCollision : MonoBehaviour
{
    public LayerMask layerMask;

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Tests the mask bit for the other object's layer.
        if ((layerMask & 1 << collision.gameObject.layer) == (1 << collision.gameObject.layer))
        {
            Destroy(gameObject);
        }
    }
}
