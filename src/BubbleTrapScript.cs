/*
 * Trap trigger on a bubble's child object that captures the first trappable enemy to enter it,
 * marks the enemy as trapped and hangs a copy of its trapped visuals on the parent bubble.
 */
using UnityEngine;

public class BubbleTrapScript : MonoBehaviour {

    BubbleScript myBubble;

	void Start () {
        myBubble = GetComponentInParent<BubbleScript>();
	}

    void OnTriggerEnter2D(Collider2D collision) {
        // The enabled check matters because Unity still delivers trigger messages to a disabled
        // script.
        if (enabled && collision.gameObject.layer == 12 && collision.gameObject.GetComponent<ITrappable>() != null) {
            collision.gameObject.GetComponent<EnemyBaseManager>().SetStatusOnTrapped();
            AttachToBubble(collision.gameObject.GetComponent<EnemyBaseManager>().trappedVisuals);
        }
    }

    void AttachToBubble(GameObject visualObject) {
        GameObject obj = Instantiate(visualObject, transform.position, Quaternion.identity);
        obj.transform.parent = myBubble.transform;
        myBubble.trappedObject = obj;
        // Disabling the script marks the trap as used, so each bubble traps only one enemy.
        enabled = false;
    }
}
