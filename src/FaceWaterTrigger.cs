/*
 * Reports water contact for the player. At start it registers with pl_Health and detaches from its
 * parent. It then signals entering layer 4 colliders, unless the underwater ability is active, and
 * signals leaving them.
 */
using UnityEngine;

public class FaceWaterTrigger : MonoBehaviour
{
    pl_Health plHealth;
    Transform plTransform;

    public GameObject[] underwaterBubbles;

    void Start()
    {
        plHealth = pl_Health.instance;
        plTransform = plHealth.gameObject.transform;
        plHealth.myFaceWaterTrigger = this;

        transform.parent = null;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 4 && !pl_MagicCircle.instance.underWaterAbilityActive)
        {
            plHealth.ChangeStateOnWater(true, collision);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 4)
        {
            plHealth.ChangeStateOnWater(false, collision);
        }
    }

    public void SpawnUnderwaterBubble()
    {
        // The integer Random.Range excludes its upper bound, so the index always stays inside the
        // array.
        int spawnOrb = Random.Range(0, underwaterBubbles.Length);

        Instantiate(underwaterBubbles[spawnOrb], transform.position, Quaternion.identity);
    }
}
