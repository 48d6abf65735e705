/*
 * Each frame, a linecast between the first two ground checks sets grounded; with no hit the object
 * moves against its up axis at 5 units per second.
 */
using UnityEngine;

public class AttachToGroundBelow : MonoBehaviour
{
    public Transform[] groundChecks;
    bool grounded;
    public LayerMask collisionLayers;

    public void Update()
    {
        grounded = false;

        grounded |= Physics2D.Linecast(groundChecks[0].position,groundChecks[1].position,collisionLayers.value);

        if (!grounded)
        {
            transform.position -= transform.up * 5 * Time.deltaTime;
        }
    }
}
