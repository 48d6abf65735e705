/*
 * Counts a slowdown-scaled timer up to burnTime and then fires the animator's End trigger; it
 * deals 1 damage whenever a layer 11 collider enters it, and DestroySelf removes the object.
 */
using UnityEngine;

public class GuardianTrail : MonoBehaviour
{
    public Animator anim;
    public float burnTime;
    public float timer;

    void Update()
    {
        timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        if (timer > burnTime)
        {
            // Set again every frame after expiry until the object is removed.
            anim.SetTrigger("End");
        }
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            pl_Health.instance.TakeDamage(1);
        }
    }
}
