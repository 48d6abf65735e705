/*
 * Breaks any block on layer 12 that enters this protector hitbox. It marks the block broken, sets
 * its hitDelay to 0.6 and calls GotHitByEnemy.
 */
using UnityEngine;

public class ProtectorHitbox : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 12)
        {
            if (collision.gameObject.GetComponent<GenericBlockScript>() != null)
            {
                GenericBlockScript genericBlockScript = collision.gameObject.GetComponent<GenericBlockScript>();
                genericBlockScript.broken = true;
                genericBlockScript.hitDelay = .6f;
                genericBlockScript.GotHitByEnemy();
            }
        }
    }
}
