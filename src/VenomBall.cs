/*
 * Moves a projectile along its own right axis toward the player. It either aims once at spawn or
 * re-aims on each frame for its first 1.2 seconds. Contact with layer 11 damages the player. A
 * ball that has a slime sprite and touches layer 8 after its first second becomes a still slime
 * with a fresh 10 second despawn timer.
 */
using UnityEngine;

public class VenomBall : MonoBehaviour
{
    private GameObject playerGO;
    private pl_States plState;

    public Sprite slimeSprite;
    public float movementSpeed = 6;

    private Vector2 v_diff;
    private float atan2;
    private float followDelay;

    public bool onlyFindPlayerOnStart;

    void Start()
    {
        plState = pl_States.instance;
        playerGO = plState.gameObject;
        // Caps the lifetime: the ball is destroyed 10 s after spawn unless landing restarts the
        // timer.
        Invoke(nameof(Despawn), 10);
        if (onlyFindPlayerOnStart)
        {
            v_diff = (playerGO.transform.position - transform.position);
            atan2 = Mathf.Atan2(v_diff.y, v_diff.x);
            transform.rotation = Quaternion.Euler(0.0f, 0.0f, atan2 * Mathf.Rad2Deg);
        }
    }

    // Update is called once per frame
    void Update()
    {
        followDelay += Time.deltaTime;
        // followDelay keeps counting after 1.2 s because the landing check reads it too.
        if (followDelay < 1.2f && !onlyFindPlayerOnStart)
        {

            v_diff = (playerGO.transform.position - transform.position);
            // Atan2 gives the angle from +x, so rotating by it points transform.right, which
            // LateUpdate moves along, at the player.
            atan2 = Mathf.Atan2(v_diff.y, v_diff.x);
            transform.rotation = Quaternion.Euler(0.0f, 0.0f, atan2 * Mathf.Rad2Deg);
        }
    }

    private void LateUpdate()
    {
        // Runs after Update, so the move uses the aim set this frame.
        transform.position += transform.right * movementSpeed * Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == 11)
        {
            playerGO.GetComponent<pl_Health>().TakeDamage(1);
            // A ball with a slime sprite is not destroyed by a player hit and keeps flying.
            if (slimeSprite == null)
            {
                Destroy(gameObject);
            }
        }
        if (other.gameObject.layer == 8)
        {
            // Lands only after more than 1 s of flight, so it cannot turn into slime right after
            // it spawns.
            if (followDelay > 1 && slimeSprite != null)
            {
                movementSpeed = 0;
                transform.rotation = Quaternion.Euler(0.0f, 0.0f, 0);
                transform.position = new Vector2(transform.position.x, transform.position.y - 0.4f);
                GetComponent<SpriteRenderer>().sprite = slimeSprite;
                CancelInvoke(nameof(Despawn));
                Invoke(nameof(Despawn), 10);
            }
        }
    }

    private void Despawn()
    {
        Destroy(this.gameObject);
    }
}
