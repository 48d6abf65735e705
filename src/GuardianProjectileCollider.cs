/*
 * Hides a launched projectile when a linecast to its front check hits the chosen layers, skipping
 * the first 0.3 seconds after each enable. Touching a block starts the block's destroy coroutine
 * and hides the projectile too.
 */
using UnityEngine;

public class GuardianProjectileCollider : MonoBehaviour, ICollidableWithBlock
{
    public Transform frontCheck;
    public LayerMask layerMask;
    private float enableTimer;
    
    void OnEnable()
    {
        enableTimer = 0;
    }

    void Update()
    {
        enableTimer += Time.deltaTime;
        // No linecast is made until 0.3 seconds after each enable, so contacts at the start
        // position are not checked.
        if (enableTimer < .3f)
        {
            return;
        }

        RaycastHit2D hit = Physics2D.Linecast(transform.position, frontCheck.position, layerMask);
        if (hit)
        {
            gameObject.SetActive(false);
            return;
        }
        
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<GenericBlockScript>() != null)
        {
            CollideWithBlock(collision.GetComponent<GenericBlockScript>());
        }
    }

    public void CollideWithBlock(GenericBlockScript genericBlockScript)
    {
        genericBlockScript.StartCoroutine(genericBlockScript.DestroyBlock(false));
        // Hiding this object does not stop the coroutine, since it was started on the block.
        gameObject.SetActive(false);
    }

    public void CollideWithFlyingBlock(GenericBlockScript genericBlockScript)
    {
        CollideWithBlock(genericBlockScript);
    }
}
