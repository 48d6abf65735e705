/*
 * A projectile that belongs to its parent TrapperEnemy and is reused rather than destroyed.
 * EnableProjectile places it 1.5 units in front of the parent, on the side given by the sign of
 * the parent's x scale. Update then moves it sideways, checks overlaps with bubbles and blocks,
 * and linecasts for ground along the path it covered that frame. Hitting ground plays Hit, stops
 * it and makes it fall. Leaving the camera calls DisableProjectile, which resets every field and
 * puts the parent back to idle. HideProjectile only makes it invisible and non-colliding, so it
 * keeps flying until it is disabled.
 */
using UnityEngine;

public class TrapperProjectile : MonoBehaviour, ICollidableWithBlock
{
    private const string animTriggerIdle = "Idle";
    private const string animTriggerHit = "Hit";

    [SerializeField]
    private Glow glow;
    public AudioFiles wallHitSound;

    public float speed;
    public bool active;
    public bool falling;

    public LayerMask collisionMask;
    
    Animator anim;
    GameObject trapperParent;
    SpriteRenderer spriteRenderer;
    CircleCollider2D circleCol;

    private Vector2 lastPos;
    float startSpeed;
    float fallSpeed = 5f;
    float timer;

    private void Start()
    {
        circleCol = GetComponent<CircleCollider2D>();
        startSpeed = speed;
        // Start needs the projectile to sit under a parent; trapperParent is used for direction,
        // respawn position and the TrapperEnemy lookup.
        trapperParent = transform.parent.gameObject;
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }

    void Update()
    {
        // Inactive projectiles skip movement, checks and the camera test alike.
        if (!active) { return; }

        if (falling)
        {
            Fall();
        }
        else
        {
            Move();
            CollisionCheck();
            WallCheck();
        }
        
        if (!InsideCamera())
        {
            DisableProjectile();
        }
        
        timer += Time.deltaTime;
    }

    void Move()
    {
        // Stored before moving so WallCheck can linecast over exactly this frame's path. This lets
        // a fast projectile that passes thin ground in one step still register the wall.
        lastPos = transform.position;
        // The parent's x scale gives direction and size. For example, a scale of -1, speed 4 and
        // factor 1 moves the projectile 4 units left per second.
        transform.position += Vector3.right * trapperParent.transform.localScale.x * Time.deltaTime * speed * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    void Fall()
    {
        // fallSpeed starts at 5 and grows by scaled delta time. The projectile therefore hangs for
        // about one scaled second after a wall hit, then drops faster each frame from just over 6
        // units per second.
        if (fallSpeed > 6f)
        {
            transform.position += Vector3.down * Time.deltaTime * fallSpeed * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
        fallSpeed += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    void CollisionCheck()
    {
        // A cast with zero direction works as an overlap test of radius 0.5 on all layers. Every
        // hit is handled, so one frame can hit both a bubble and a block.
        var hits = Physics2D.CircleCastAll(transform.position, 0.5f, Vector2.zero);

        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider != null)
            {
                if (hit.collider.GetComponent<BubbleScript>() != null)
                {
                    HideProjectile();
                }

                else if (hit.collider.GetComponent<GenericBlockScript>() != null)
                {
                    CollideWithBlock(hit.collider.GetComponent<GenericBlockScript>());
                }
            }
        }
    }

    void WallCheck()
    {
        var wallHit = Physics2D.Linecast(lastPos, transform.position, LayerMask.GetMask("Ground"));
        if (wallHit)
        {
            // The sound plays only while the projectile is visible, so a hidden projectile hits
            // ground silently.
            if (spriteRenderer.enabled)
                SoundEffectManager.instance.PlaySound(wallHitSound, SettingsManager.instance.soundEffectVolume);

            // Snapping to the hit point leaves the projectile resting on the wall surface.
            transform.position = wallHit.point;
            HitWall();
        }
    }
    
    private bool InsideCamera()
    {
        // In horizontal or vertical camera states the projectile always counts as inside. Only the
        // screen-rectangle test for the static camera can return false.
        if (CameraScript.instance.cameraState == CameraScript.cameraStates.camHorizontal ||
            CameraScript.instance.cameraState == CameraScript.cameraStates.camVertical)
        {
            return true;
        }
        
        // Screen space runs from 0 to Screen.width and Screen.height in pixels. A point outside
        // that rectangle is treated as off camera.
        var enemyScreenPos = Camera.main.WorldToScreenPoint(transform.position);
        float max_width = Screen.width;
        float max_height = Screen.height;
        float minX = 0;
        float minY = 0;

        switch (CameraScript.instance.cameraState)
        {
            case CameraScript.cameraStates.camStatic:
                enemyScreenPos = Camera.main.WorldToScreenPoint(transform.position);
                max_width = Screen.width;
                max_height = Screen.height;
                break;
            case CameraScript.cameraStates.camHorizontal:
                enemyScreenPos.x = transform.position.x;
                minX = CameraScript.instance.minX - 20;
                max_width = CameraScript.instance.maxX + 20;
                break;
            case CameraScript.cameraStates.camVertical:
                enemyScreenPos.y = transform.position.y;
                minY = CameraScript.instance.minY - 11;
                max_height = CameraScript.instance.maxY + 11;
                break;
        }

        if (enemyScreenPos.x < minX || enemyScreenPos.x > max_width || enemyScreenPos.y < minY || enemyScreenPos.y > max_height)
        {
            return false;
        }
        return true;
    }

    public void EnableProjectile()
    {
        // The glow is re-enabled only after it has fully faded out.
        if (glow.CheckHasFadedOut())
            glow.EnableOrFadeInGlow();
        active = true;
        spriteRenderer.enabled = true;
        circleCol.enabled = true;
        speed = startSpeed;
        transform.position = trapperParent.transform.position + Vector3.right * trapperParent.transform.localScale.x * 1.5f;
        // Hit is cleared before Idle so a leftover Hit from the previous flight does not play.
        anim.ResetTrigger(animTriggerHit);
        anim.SetTrigger(animTriggerIdle);
        timer = 0;
    }

    public void DisableProjectile()
    {
        active = false;
        spriteRenderer.enabled = false;
        circleCol.enabled = false;
        falling = false;
        speed = 0;
        fallSpeed = 5;
        transform.position = trapperParent.transform.position + Vector3.right * trapperParent.transform.localScale.x * 1.5f;
        timer = 0;
        // Assumes the parent carries a TrapperEnemy.
        var trapper = trapperParent.GetComponent<TrapperEnemy>();
        
        // A disabled trapper stays disabled. Only other states are reset to idle when the
        // projectile comes back.
        if (trapper.myState != TrapperEnemy.TrapperState.disabled)
        {
            trapper.myState = TrapperEnemy.TrapperState.idle;
        }
    }

    public void HideProjectile()
    {
        spriteRenderer.enabled = false;
        circleCol.enabled = false;
        glow.RemoveOrFadeOutGlow();
    }

    public void HitWall()
    {
        anim.SetTrigger(animTriggerHit);
        // With the collider off, the falling projectile can no longer damage anything through
        // OnTriggerEnter2D.
        circleCol.enabled = false;
        speed = 0;
        falling = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Contact with a layer 11 object deals 1 damage and hides the projectile. It stays active
        // until it leaves the camera.
        if(collision.gameObject.layer == 11)
        {
            pl_Health.instance.TakeDamage(1);
            HideProjectile();
        }
    }
    
    public void CollideWithFlyingBlock(GenericBlockScript genericBlockScript)
    {
        CollideWithBlock(genericBlockScript);
    }

    public void CollideWithBlock(GenericBlockScript genericBlockScript)
    {
        HideProjectile();
    }
}
