/*
 * At start, checks for a Punchable-layer collider overlapping a 0.1-radius circle at this object's
 * position. If that object has a Destroyable, this object joins its containedObjects list and is
 * deactivated.
 */
using UnityEngine;

public class AddCollectibleToBoxOrBarrelOnCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, 0.1f, Vector2.up, 0, 1 << LayerMask.NameToLayer("Punchable"));

        if(hit)
        if (hit.collider.gameObject.GetComponent<Destroyable>())
        {
            HideOrbAndPlaceInDestroyableObject(hit.collider);
        }
    }

    private void HideOrbAndPlaceInDestroyableObject(Collider2D collision)
    {
        Destroyable destroyable = collision.gameObject.GetComponent<Destroyable>();
        destroyable.containedObjects.Add(gameObject);
        gameObject.SetActive(false);
    }


}
