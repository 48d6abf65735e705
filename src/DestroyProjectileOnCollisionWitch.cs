/*
 * Replaces the base check: each front-check linecast tests the layer named Punchable, and the
 * projectile reacts only when the hit object or a parent has a BreakableDoor.
 */
using UnityEngine;

public class DestroyProjectileOnCollisionWitch : DestroyProjectileOnCollision
{
    protected override void RealUpdate()
    {
        

        for (int i = 0; i < frontChecks.Length; i++)
        {
            hit = Physics2D.Linecast(transform.position, frontChecks[i].position, LayerMask.GetMask("Punchable"));
            
            if (hit.collider != null && hit.collider.gameObject.GetComponentInParent<BreakableDoor>() != null)
            {
                DestroyProjectile();
            }

        }
    }
}
