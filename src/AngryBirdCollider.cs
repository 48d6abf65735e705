/*
 * Relays attacks on this collider to the parent AngryBirdEnemy, deals one damage per dash on first
 * contact with a pl_Health object, and switches the bird to its hit state when it touches a
 * GenericBlockScript.
 */
using UnityEngine;

public class AngryBirdCollider : MonoBehaviour, IAttackable
{
    public AngryBirdEnemy birdParent;

    public void Attacked()
    {
        birdParent.Attacked();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (birdParent.hitPlayer == false && birdParent.myState == AngryBirdEnemy.BirdStates.dashing && collision.GetComponent<pl_Health>())
        {
            pl_Health.instance.TakeDamage(1);
            birdParent.hitPlayer = true;
        }

        if(collision.GetComponent<GenericBlockScript>() != null)
        {
            birdParent.myState = AngryBirdEnemy.BirdStates.hit;
        }
    }
}
