/*
 * Flies an object along an arc, then hides it after 4 scaled seconds. It moves sideways at 4 units
 * per second times launchDirection, while an upward start speed is turned into a fall by gravity.
 */
using UnityEngine;

public class KlokiLantern : MonoBehaviour
{
    public int launchDirection;

    private float fallSpeed;
    private float timer;
    private float gravityForce = 8;

    private void Start()
    {
        fallSpeed = Random.Range(-8, -10);
    }

    private void Update()
    {
        fallSpeed += gravityForce * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

        timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

        Vector3 pos = Vector3.right * launchDirection * 4;
        pos += Vector3.down * fallSpeed;

        transform.position += pos * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

        if (timer > 4f)
        {
            this.gameObject.SetActive(false);

        }
    }

    private void OnDisable()
    {
        transform.localPosition = Vector3.zero;
        timer = 0f;
        fallSpeed = Random.Range(-8, -10);
        // Resets to local zero with a fresh upward speed and a direction of 0, so whatever
        // reactivates the object must set launchDirection again, or it only rises and falls.
        launchDirection = 0;
    }
}
