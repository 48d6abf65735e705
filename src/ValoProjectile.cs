/*
 * A projectile that homes in on the player and returns to its parent's position when disabled.
 * Start disables it, picks the animator and sight distance from the active scene name, and
 * collects every CatacombsLight. Each frame, Rotate steers targetDirection toward the player while
 * the player is within sightDistance, and Move advances along targetDirection.right. Collision
 * checks run only while active. The off-camera check runs only if disableOutsideOfCamera is set.
 * Any light within 0.5 units is lit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ValoProjectile : MonoBehaviour, ICollidableWithBlock
{
    public float speed;
    public float turningSpeed;

    public float sightDistance;

    public bool disableOutsideOfCamera;
    public bool active;
    public bool isDungeonFour;
    public bool isFortress;

    public LayerMask collisionMask;

    public Transform targetDirection;

    SpriteRenderer spriteRenderer;
    Animator anim;

    private GameObject player;

    [Header("Projectile Variations")]
    public RuntimeAnimatorController dungeonOne;
    public AnimatorOverrideController dungeonFour;
    public AnimatorOverrideController fortress;

    float targetSpeed;
    float startSpeed;
    float timer;

    float catacombsLightDistance;

    bool firstFind;
    bool trackingPlayer;

    public CatacombsLight[] lightsNearby;

    [SerializeField]
    private GlowLargeFades glow;
    void Start()
    {
        startSpeed = speed;
        player = pl_Movement.instance.gameObject;
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        // DisableProjectile uses spriteRenderer, so it must follow the GetComponent calls. It also
        // leaves the projectile inactive until EnableProjectile is called.
        DisableProjectile();
        // Must follow the Animator lookup, since it assigns anim.runtimeAnimatorController.
        SetDungeonVariation();
        lightsNearby = FindObjectsOfType<CatacombsLight>();
    }

    void SetDungeonVariation()
    {
        switch (SceneManager.GetActiveScene().name)
        {
            case "Dungeon1":
                anim.runtimeAnimatorController = dungeonOne;
                sightDistance = 0f;
                break;
            case "Dungeon4":
                anim.runtimeAnimatorController = dungeonFour;
                isDungeonFour = true;
                sightDistance = 0f;
                break;
            case "Fortress":
                anim.runtimeAnimatorController = fortress;
                isFortress = true;
                sightDistance = 100f;
                speed *= 1.1f;
                break;
            // Other scenes use the dungeon one animator but keep the inspector sightDistance.
            default:
                anim.runtimeAnimatorController = dungeonOne;
                break;
        }
    }

    void Update()
    {
        Rotate();
        Move();

        if (active) { CollisionCheck(); }

        if (disableOutsideOfCamera)
        {
            if (!InsideCamera())
            {
                DisableProjectile();
            }
        }

        timer += Time.deltaTime;

        LookForLights();
    }

    void LookForLights()
    {
        // Every light is checked each frame, even while the projectile is inactive. A light within
        // 0.5 units gets LitByEvent on every frame it stays in range.
        for (int i = 0; i < lightsNearby.Length; i++)
        {
            catacombsLightDistance = Vector2.Distance(transform.position, lightsNearby[i].transform.position);

            if(catacombsLightDistance < 0.5f)
            {
                lightsNearby[i].LitByEvent();
            }
        }
    }

    void Rotate()
    {
        Debug.DrawRay(transform.position, Vector3.right * sightDistance, Color.red);

        // With zero direction, the cast is an overlap test of radius sightDistance against layer
        // 11 only.
        var hit = Physics2D.CircleCast(transform.position, sightDistance, Vector2.zero, 0 , 1 << 11);

        if (!hit)
        {
            trackingPlayer = false;
            return;
        }

        // The first sight sets both flags. Once the player drops out of sight, trackingPlayer
        // stays false because firstFind is already true, so steering never resumes until
        // DisableProjectile clears the flags.
        if(!firstFind)
        {
            trackingPlayer = true;
        }
        if(trackingPlayer && !firstFind)
        {
            firstFind = true;
        }

        if(!trackingPlayer && firstFind)
        {
            return;
        }

        var targetRotation = GetTargetRotation();

        // Eases toward the target angle. For example, turningSpeed 2 at 60 frames per second and
        // factor 1 closes about a thirtieth of the remaining angle each frame.
        targetDirection.rotation = Quaternion.Lerp(targetDirection.rotation, targetRotation, Time.deltaTime * turningSpeed * pl_MagicCircle.instance.slowdownGlobalTimer);
    }

    Quaternion GetTargetRotation()
    {
        Vector3 vectorToTarget = player.transform.position - targetDirection.position;
        // Atan2 gives the angle in degrees from the x axis. A player directly above gives 90, and
        // one directly left gives 180.
        float angle = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;
        Quaternion targetRotation = Quaternion.AngleAxis(angle, Vector3.forward);

        return targetRotation;
    }

    void Move()
    {
        // Moving along targetDirection's right axis is what lets Rotate steer. After
        // DisableProjectile, speed is 0, so this keeps the projectile in place.
        transform.position += targetDirection.right * Time.deltaTime * speed * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    void CollisionCheck()
    {
        var hit = Physics2D.CircleCast(transform.position, 0.5f, Vector2.zero);

        // CircleCast returns only one hit. Its collider is checked in order: layer 11, then
        // BurnableDoor, then block, then a BubbleScript in its parents.
        if(hit.collider != null && hit.collider.gameObject.layer == 11)
        {
            // In Dungeon4, touching a layer 11 object flips pl_Movement's upsideDown instead of
            // dealing damage.
            if (isDungeonFour) { ChangePolarity(); }
            else { DamagePlayer(hit.collider); }
        }
        else if(hit.collider != null && hit.collider.GetComponent<BurnableDoor>() != null )
        {
            // The door's coroutine is started by name on the door itself, so it keeps running
            // after this projectile is disabled.
            hit.collider.GetComponent<BurnableDoor>().StartCoroutine("StartBurning");
            DisableProjectile();
        }
        else if(hit.collider != null)
        {
            if (hit.collider.GetComponent<GenericBlockScript>() != null) { CollideWithBlock(hit.collider.GetComponent<GenericBlockScript>()); }
            else if (hit.collider.GetComponentInParent<BubbleScript>() != null) { DisableProjectile(); }
        }
    }

    void ChangePolarity()
    {
        pl_Movement.instance.upsideDown = !pl_Movement.instance.upsideDown;
        DisableProjectile();
    }

    void DamagePlayer(Collider2D collider)
    {
        // Assumes the touched collider carries pl_Health.
        collider.GetComponent<pl_Health>().TakeDamage(1);
        DisableProjectile();
    }

    bool InsideCamera()
    {
        var enemyScreenPos = Camera.main.WorldToScreenPoint(transform.position);
        float max_width = Screen.width;
        float max_height = Screen.height;

        // Unlike the trapper projectile, this test ignores the camera state.
        if (enemyScreenPos.x < 0 || enemyScreenPos.x > max_width || enemyScreenPos.y < 0 || enemyScreenPos.y > max_height)
        {
            return false;
        }
        return true;
    }

    public void DisableProjectile()
    {
        TurnOffGlow();
        active = false;
        spriteRenderer.enabled = false;
        firstFind = false;
        trackingPlayer = false;
        speed = 0;
        transform.position = transform.parent.position;
        timer = 0;
    }

    public void EnableProjectile()
    {
        active = true;
        spriteRenderer.enabled = true;
        speed = startSpeed;
        transform.position = transform.parent.position;
        // Aims straight at the player at launch, so the first flight frame faces the player even
        // before Rotate finds them.
        targetDirection.rotation = GetTargetRotation();
        timer = 0;
    }

    public void TurnOffGlow()
    {
        glow.newState = GlowLargeFades.FadeStates.off;
    }

    public void FadeInGlow()
    {
        glow.newState = GlowLargeFades.FadeStates.fadeIn;
    }
    public void CollideWithFlyingBlock(GenericBlockScript genericBlockScript)
    {
        Debug.Log("Collided with flying block");
        // A flying block is destroyed outright. A resting block only receives GotHitByEnemy in
        // CollideWithBlock.
        genericBlockScript.StartCoroutine(genericBlockScript.DestroyBlock(false));
        DisableProjectile();
    }

    public void CollideWithBlock(GenericBlockScript genericBlockScript)
    {
        genericBlockScript.GotHitByEnemy();
        DisableProjectile();
    }
}
