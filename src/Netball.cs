/*
 * Projectile that travels along its own right axis at 3 units per second until it touches a layer
 * 8 collider, then levels out, drops 0.2 units, switches to its grounded sprite and stops.
 */
using UnityEngine;

public class Netball : MonoBehaviour
{
    private bool onGround = false;
    public Sprite onGroundSprite;
    // Update is called once per frame
    void Update()
    {
        if (!onGround)
        {
            transform.position += transform.right * 3f * Time.deltaTime;
        }

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 8)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
            transform.position = new Vector2(transform.position.x, transform.position.y - 0.2f);
            GetComponent<SpriteRenderer>().sprite = onGroundSprite;

            onGround = true;
        }

    }
}
