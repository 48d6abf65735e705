/*
 * Heart pickup that falls under physics, rests on walkable ground and flies to the health display
 * once the player touches it. While airborne or flying it uses the falling sprite with normal
 * gravity; when grounded it freezes in place and shows the landing sprite. After contact it moves
 * from the contact point to the health UI over 0.4 seconds, then adds one health if the player is
 * alive and below maximum. It deactivates whenever it leaves the camera view, and FixedUpdate caps
 * its falling speed at 5.
 */
using UnityEngine;

public class HeartPickup : MonoBehaviour
{
    public Sprite landSprite;
    public Transform groundCheck;
    private Sprite fallSprite;
    private SpriteRenderer sprRen;
    private Rigidbody2D myRigid;
    private Collider2D myCollider;

    private Vector2 startPos;

    private bool onGround;
    private bool lerping;
    private float gravityValue;
    private float lerpValue;

    [Header("Audio Files")]
    public AudioFiles pickedUpAudio;

    // Start is called before the first frame update
    void Start()
    {
        myRigid = GetComponent<Rigidbody2D>();
        sprRen = GetComponent<SpriteRenderer>();
        myCollider = GetComponent<Collider2D>();
        fallSprite = sprRen.sprite;
        gravityValue = myRigid.gravityScale;
    }

    // Update is called once per frame
    void Update()
    {
        onGround = false;
        // A linecast whose start and end are the same tests only the groundCheck point against the
        // player's walkable layers.
        onGround |= Physics2D.Linecast(groundCheck.position, groundCheck.position, pl_Movement.instance.walkableLayers.value);
        // Checking lerping as well lifts the resting freeze and zero gravity while the heart flies
        // to the UI.
        if (!onGround || lerping)
        {
            sprRen.sprite = fallSprite;
            myRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
            myRigid.gravityScale = gravityValue;
        }
        else
        {
            myRigid.gravityScale = 0f;
            myRigid.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
            sprRen.sprite = landSprite;
        }

        if (lerping)
        {
            LerpToHealth();
        }

        if (!InsideCameraView.IsInsideView(transform))
        {
            gameObject.SetActive(false);
        }
    }

    private void LerpToHealth()
    {
        lerpValue += Time.deltaTime * 2.5f;
        // The target is read again every frame, so the heart follows the UI position as the camera
        // moves. For example, after 0.2 seconds lerpValue is 0.5, which puts the heart halfway
        // along.
        transform.position = Vector2.Lerp(startPos, UIHealthPosition.instance.GetWorldPosition(), lerpValue);
        if (lerpValue >= 1f)
        {
            Pickup();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)//player layer
        {
            myCollider.enabled = false;
            // The sound plays only on the first contact, because lerping is set right after it.
            if (!lerping)
            {
                SoundEffectManager.instance.PlaySound(pickedUpAudio, SettingsManager.instance.soundEffectVolume);
            }
            lerping = true;
            startPos = transform.position;
        }
    }

    private void Pickup()
    {
        if (pl_States.instance.state != pl_States.ZoeStates.dead)
        {
            int newHealth = pl_Health.instance.healthValue + 1;

            // At full health the heart is still used up. For example, health 5 with a maximum of 5
            // gives 6, which fails this check, so health stays the same and the object
            // deactivates.
            if (newHealth <= pl_Health.instance.maxHealthValue)
            {
                pl_Health.instance.SetHealth(newHealth);
            }
        }
        gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        Vector2 localVelocity = transform.InverseTransformDirection(myRigid.velocity);
        // Speed above 5 is clamped only while local vertical velocity is zero or downward, so
        // upward motion keeps its speed.
        if (myRigid.velocity.magnitude > 5 && localVelocity.y <= 0)
        {
            myRigid.velocity = myRigid.velocity.normalized * 5;
        }
    }
}
