/*
 * Controls a ground enemy that walks left or right, turns at walls, ledges and the screen edge,
 * and attacks when its line checks reach the Player layer. Update makes the decisions (turning,
 * attacking, and timing the damage and stun recovery by clip length), and LateUpdate then moves
 * the walker. The shared timer and the Walk animator bool connect these steps. Camera swipe hooks
 * reset the facing and health, and a chuck found under water is set to dead.
 */
using UnityEngine;

public class ChuckEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
    #region Animator Names
    private const string animBoolWalk = "Walk";
    private const string animTriggerAttack = "Attack";
    #endregion

    [Header("Chuck Variables")]
    public Transform[] wallchecks;
    public Transform edgeCheck;
    public Transform[] attackChecks;
    bool wallBool;
    bool edgeBool;
    bool attackBool;

    [Space]
    public LayerMask collisionMask;

    /// <summary>
    /// Includes this object's own box colliders as well as its children's. Index 1 is the one
    /// toggled together with boxCol.
    /// </summary>
    BoxCollider2D[] childCollision;

    public ChuckState myState;

    public GameObject damageTrigger;

    [Header("Chuck Animations")]
    public AnimationClip walkClip;
    public AnimationClip takeDamageClip;
    public AnimationClip attackClip;
    public AnimationClip dieClip;
    public AnimationClip stunnedClip;

    float clipLength;
    float stunnedClipLength;
    /// <summary>
    /// Shared by the damage and stun recoveries and reset to 0 only when one of them completes.
    /// </summary>
    float timer;

    public enum ChuckState { walk, attack, takeDamage, stunned, dead }

    private void Start()
    {
        startHealth = healthValue;
        walkRight = startDirection;
        startPos = transform.position;
        startSpeed = movementSpeed;
        startRotation = transform.rotation;
        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        childCollision = GetComponentsInChildren<BoxCollider2D>();
        myState = ChuckState.walk;
        FlipMe();
        clipLength = takeDamageClip.length;
        stunnedClipLength = stunnedClip.length;
    }

    private void Update()
    {
        #region State switch
        switch (enemyState)
        {
            case EnemyStates.normal:
                #region chuck switch
                switch (myState)
                {
                    case ChuckState.walk:
                        Walking();
                        break;
                    case ChuckState.attack:
                        break;
                    default:
                        break;
                }
                #endregion
                break;
            case EnemyStates.takeDamage:
                ChangeState(ChuckState.takeDamage);
                // The timer is not scaled by the slowdown factor. For example, a 0.5 s clip ends
                // the recovery after about 30 frames at 60 fps, and the chuck then turns to face
                // the player.
                timer += Time.deltaTime;

                if (timer >= clipLength)
                {
                    ChangeState(ChuckState.walk);
                    timer = 0;
                    enemyState = EnemyStates.normal;
                    FacePlayer();
                }
                break;
            case EnemyStates.stunned:
                ChangeState(ChuckState.stunned);
                timer += Time.deltaTime;

                if (timer >= stunnedClipLength)
                {
                    ChangeState(ChuckState.walk);
                    timer = 0;
                    enemyState = EnemyStates.normal;
                }
            break;
            case EnemyStates.dead:
                ChangeState(ChuckState.dead);
                if (boxCol.enabled)
                {
                    boxCol.enabled = false;
                    childCollision[1].enabled = false;
                }
                break;
            default:
                break;
        }
        #endregion

        CheckIfInsideCamera();
    }

    public void ChangeState(ChuckState newState)
    {
        // Always clears Walk. Walking sets it again on each frame that the chuck is walking.
        anim.SetBool(animBoolWalk, false);
        myState = newState;
    }

    private void Walking()
    {
        anim.SetBool(animBoolWalk, true);
        wallBool = false;
        edgeBool = false;

        #region linecasts
        wallBool |= Physics2D.Linecast(wallchecks[0].position, wallchecks[1].position, collisionMask.value);
        // The start and end are the same, so this only tests for collision at the edgeCheck point.
        // No hit means there is no ground ahead.
        edgeBool |= Physics2D.Linecast(edgeCheck.position, edgeCheck.position, collisionMask.value);

        var posOnScreenEdge = Camera.main.WorldToScreenPoint(edgeCheck.transform.position);

        // Turns at the screen edge only when the camera is in neither of the two listed states and
        // the enemy is not marked outside the camera.
        if (posOnScreenEdge.x < 0 || posOnScreenEdge.x > Screen.width || posOnScreenEdge.y < 0 || posOnScreenEdge.y > Screen.height)
        {
            if (CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal && CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical)
            {
                if (enemyState != EnemyStates.outsideCamera)
                {
                    ChangeDirection();
                    FlipMe();
                }
            }
        }

        // Each check can turn the chuck. If two fire in the same frame, two turns are requested.
        if (wallBool)
        {
            ChangeDirection();
            FlipMe();
        }
        if (!edgeBool)
        {
            ChangeDirection();
            FlipMe();
        }

        attackBool = false;

        for (int i = 0; i < attackChecks.Length; i++)
        {
            // Every line starts at attackChecks[0]. When i is 0, the line has zero length and acts
            // as a point check.
            attackBool |= Physics2D.Linecast(attackChecks[0].position, attackChecks[i].position, 1 << LayerMask.NameToLayer("Player"));
        }
        if (attackBool)
        {
            if (ignorePlayer)
            {
                return;
            }

            // Once the state is attack, the walk branch stops running, so Attack is not triggered
            // again on later frames.
            ChangeState(ChuckState.attack);
            Attack();
        }
        #endregion
    }

    private void LateUpdate()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                // Turns the colliders back on after a death, once the state has returned to
                // normal.
                if (!boxCol.enabled)
                {
                    boxCol.enabled = true;
                    childCollision[1].enabled = true;
                }

                #region chuck switch
                switch (myState)
                {
                    case ChuckState.walk:
                        MoveWalk();
                        FlipMe();
                        break;
                    case ChuckState.attack:
                        break;
                    default:
                        break;
                }
                #endregion
                break;
            default:
                break;
        }
    }

    void MoveWalk()
    {
        if (walkRight) //right
        {
             // Moves along transform.right, so the object's rotation sets the walking axis.
             transform.position += transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
        if (!walkRight)
        {
            transform.position -= transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
    }

    bool IsUnderWater()
    {
        bool linecast = false;
        
        // A zero-length linecast at the chuck's own position tests for water. On a hit, the
        // sprite, the glow and the child collider are hidden.
        linecast |= Physics2D.Linecast(transform.position, transform.position, LayerMask.GetMask("Water"));

        if (linecast)
        {
            sprRen.enabled = false;
            glow.sprRen.enabled = false;
            childCollision[1].enabled = false;
        }

        return linecast;
    }

    public void BeforeCameraSwipe()
    {
        // Only a chuck outside the view gets its starting direction back before the swipe.
        if (enemyState == EnemyStates.outsideCamera)
        {
            walkRight = startDirection;
            FlipMe();
        }
    }

    public void AfterCameraSwipe()
    {
        ChangeState(ChuckState.walk);
        healthValue = startHealth;
        anim.SetBool(animBoolWalk, true);
        CheckIfInsideCamera();
        walkRight = startDirection;
        FlipMe();

        // A chuck under water is marked dead. Update's dead branch then disables its colliders.
        if (IsUnderWater())
        {
            this.enemyState = EnemyStates.dead;
            ChangeState(ChuckState.dead);
        }
    }

    void Attack()
    {
        anim.SetTrigger(animTriggerAttack);
    }

    public void SpawnHitbox(int lifeTimeInFrames)
    {
        // Multiplying by localScale.x places the box on the facing side. For example, scale -1
        // puts it 1.9 units to the left, and it is set 0.55 units below.
        Vector2 offset = new Vector2((transform.position.x + transform.localScale.x * 1.9f), transform.position.y - 0.55f);
        Vector2 size = new Vector2(3, 1);

        #region Audio
        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
        #endregion

        var tmpGO = new GameObject("Hitbox");
        EnemyHitbox hitbox = tmpGO.AddComponent<EnemyHitbox>();
        // Converts a frame count to seconds at 60 frames per second. For example, 30 frames gives
        // 0.5 s.
        hitbox.Initialize(offset, size, 1, true, lifeTimeInFrames / 60f);
    }

    void FacePlayer()
    {
        GameObject plr = pl_Health.instance.gameObject;

        // When the x positions are equal, the chuck faces left.
        if (plr.transform.position.x > transform.position.x)
        {
            walkRight = true;
        }
        else
        {
            walkRight = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            // Contact damage from layer 11 is skipped while the chuck is recovering from damage.
            if (myState != ChuckState.takeDamage)
            {
                pl_Health.instance.TakeDamage(1);
            }
        }
    }
}
