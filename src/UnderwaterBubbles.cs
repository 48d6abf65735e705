/*
 * Floats along its own up axis at upwardFloatSpeed units per second and destroys itself on leaving
 * a trigger on layer 4.
 */
using UnityEngine;

public class UnderwaterBubbles : MonoBehaviour
{
    public float upwardFloatSpeed;

    // Update is called once per frame
    void Update()
    {
        transform.position += transform.up * upwardFloatSpeed * Time.deltaTime;
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if(collision.gameObject.layer == 4) {
            Destroy(gameObject);
        }
    }
}
