/*
 * Each frame, casts a line from the object to every front-check point against the chosen layers,
 * and on a hit runs one of four reactions: fire an animator trigger, destroy the object,
 * deactivate it, or disable a collider. Subclasses replace the check by overriding RealUpdate and
 * reuse DestroyProjectile. The destroyed flag is set by each reaction and cleared only by
 * ResetDestroyed.
 */
using UnityEngine;


public class DestroyProjectileOnCollision : MonoBehaviour
{
    [SerializeField]
    protected LayerMask layerMask;
    protected bool destroyed;
    [SerializeField]
    protected Transform[] frontChecks;
    /// <summary>
    /// Overwritten by each linecast, so after the loop it holds the result for the last front
    /// check.
    /// </summary>
    protected RaycastHit2D hit;

    [SerializeField]

    protected DestroyType destroyType;
    protected enum DestroyType
    {
        animation,
        disableObject,
        destroy,
        disableCollider,
    }

 
    [Header("Used if destroyed with Animator")]
    [SerializeField]
    protected Animator animator;
    [Header("Used if destroyed with Collider")]
    [SerializeField]
    protected Collider2D collider;
    [SerializeField]
    protected string animationDestroyTrigger = "Destroy";





    // Update is called once per frame
    void Update()
    {
        
        RealUpdate();
    }

    protected virtual void RealUpdate() {
        

        // The loop does not stop at a hit, so two front checks hitting in one frame call
        // DestroyProjectile twice.
        for (int i = 0; i < frontChecks.Length; i++)
        {
            hit = Physics2D.Linecast(transform.position, frontChecks[i].position, layerMask);
            if (hit.collider != null)
            {
                DestroyProjectile();
            }
            
        }
    }

    protected void DestroyProjectile()
    {
        switch (destroyType)
        {
            // Animation mode only sets the trigger; the object and its collider stay active.
            case DestroyType.animation:
                animator.SetTrigger(animationDestroyTrigger);
                break;
            case DestroyType.destroy:
                Destroy(gameObject);
                break;
            case DestroyType.disableObject:
                gameObject.SetActive(false);
                break;
            case DestroyType.disableCollider:
                collider.enabled = false;
                break;
        }
        

        // Set whichever mode ran, including none if destroyType matches no case.
        destroyed = true;
    }

    protected void ResetDestroyed()
    { 
        destroyed = false;
    }
}
