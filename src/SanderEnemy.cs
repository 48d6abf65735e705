/*
 * Runs a ground enemy that walks back and forth on platforms. It turns at walls, ledges and the
 * screen edge, and attacks when the player or a pushable block is in front of it. Update picks
 * behaviour from the base class's enemyState and, while that is normal, from myState. LateUpdate
 * then moves the enemy in the walk and charge states, using the movementSpeed and walkRight that
 * Update left. The damage and stun states wait for their animation clip's length before returning
 * to walk. The public SpawnHitbox and SpawnProjectile methods carry out the attack itself, and the
 * camera-swipe callbacks freeze the enemy and then reset it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SanderEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
    private const string animBoolWalk = "Walk";
    private const string animTriggerSpawn = "Spawn";
    private const string animTriggerAttack = "Attack";

    [Header("Sander Variables")]
    public Transform[] wallchecks;
    public Transform edgeCheck;
    public Transform[] attackChecks;
    public Transform playerCheck;
    bool wallBool, edgeBool, attackBool, playerBool;
    [Space]
    public AudioFiles jumpSound;
    [Space]
    public AudioFiles chargeSound;
    public GameObject damageTrigger, projectile;
    public LayerMask collisionMask;

    public float backUpSpeed, chargeSpeed;

    /// <summary>
    /// Holds the BoxCollider2D components on this object and its children. Index 1 is switched off
    /// and on together with boxCol when the enemy dies and recovers.
    /// </summary>
    BoxCollider2D[] childCollision;

    public float blockPushForce = 6f;
    /// <summary>
    /// Keeps fallAcceleration's starting value so AfterCameraSwipe can restart the drop curve.
    /// </summary>
    float startFallAcceleration;
    float windUpTimer;

    public enum SanderState { spawn, walk, attack, takeDamage, windUp, charge, stunned, dead, empty};
    public SanderState myState;
    public SanderState currentState;
    [Header("Sander Animations")]
    public AnimationClip walkClip;
    public AnimationClip takeDamageClip;
    public AnimationClip attackClip;
    public AnimationClip dieClip;
    public AnimationClip stunnedClip;
    float clipLength,stunnedClipLength;
    float timer;
    /// <summary>
    /// Starts at 1 so the first block met is attacked at once: the timer passes 1 on its first
    /// increment.
    /// </summary>
    float pushBlockCooldownTimer = 1f;
    /// <summary>
    /// With fallSpeed 2 and fallAcceleration -3, a drop begins by moving up at 6 units per second
    /// (see JumpMovement).
    /// </summary>
    float fallSpeed=2;
    float fallAcceleration=-3;

    private void OnEnable()
    {
        // Components must be fetched before AssignStartValues, which uses sprRen.
        AssignComponents();
        AssignStartValues();
        myState = SanderState.walk;
        currentState = SanderState.empty;
        FlipMe();
        anim.SetBool(animBoolWalk, true);
        // These clip lengths set how long the takeDamage and stunned states last in Update.
        clipLength = takeDamageClip.length;
        stunnedClipLength = stunnedClip.length;
    }

    
    void AssignStartValues()
    {
        //Change Start Variables
        startHealth = healthValue;
        startDirection = walkRight;
        startPos = transform.position;
        startSpeed = movementSpeed;
        startRotation = transform.rotation;
        startFallAcceleration = fallAcceleration;
        // In the scene named Dungeon3, the sprite is drawn at sorting order -5.
        if(SceneManager.GetActiveScene().name == "Dungeon3")
        {
            sprRen.sortingOrder = -5;
        }
    }
    void AssignComponents()
    {
        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        childCollision = GetComponentsInChildren<BoxCollider2D>();

    }

    void Update()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                // There is no attack case. During an attack, neither Update nor LateUpdate moves
                // the enemy until something else changes myState.
                switch (myState)
                {
                    case SanderState.spawn:
                        DropDown();
                        break;
                    case SanderState.walk:
                        anim.speed = 1;
                        Walking();
                        LookForPlayer();
                        break;
                    case SanderState.windUp:
                        WindUp();
                        break;
                    case SanderState.charge:
                        Charge();
                        break;
                }
                break;
            case EnemyStates.takeDamage:
                // ChangeState runs every frame here, so the Walk bool stays cleared for the whole
                // clip.
                ChangeState(SanderState.takeDamage);
                // This uses unscaled deltaTime, unlike the movement timers, so damage recovery
                // ignores the global slowdown.
                timer += Time.deltaTime;
                if (timer >= clipLength)
                {
                    ChangeState(SanderState.walk);
                    timer = 0;
                    enemyState = EnemyStates.normal;
                    // After recovery, only walkRight turns toward the player. FlipMe in the next
                    // LateUpdate walk step shows the change.
                    FacePlayer();
                }
                break;
            case EnemyStates.stunned:
                ChangeState(SanderState.stunned);
                timer += Time.deltaTime;
                if (timer >= stunnedClipLength)
                {
                    ChangeState(SanderState.walk);
                    timer = 0;
                    enemyState = EnemyStates.normal;
                }
                break;
            case EnemyStates.dead:
                ChangeState(SanderState.dead);
                // The enabled test makes the disabling happen only once. LateUpdate turns both
                // colliders back on when enemyState returns to normal.
                if (boxCol.enabled)
                {
                    boxCol.enabled = false;
                    childCollision[1].enabled = false;
                }
                break;
        }

        CheckIfInsideCamera();
    }

    public void ChangeState(SanderState newState)
    {
        // Every state change clears the Walk bool. Walking and AfterCameraSwipe set it again.
        anim.SetBool(animBoolWalk, false);
        myState = newState;
    }

    void DropDown()
    {
        if (currentState != myState)
        {
            currentState = myState;
            SoundEffectManager.instance.PlaySound(jumpSound, SettingsManager.instance.soundEffectVolume);
        }
        
        JumpMovement();

        edgeBool = false;
        // A point test at edgeCheck: the drop ends once that point lies inside a collider on
        // collisionMask.
        edgeBool = Physics2D.Linecast(edgeCheck.position, edgeCheck.position, collisionMask.value);
        if (edgeBool)
        {
            AlignWithFloor();
            ChangeState(SanderState.walk);
            invincible = false;
            SoundEffectManager.instance.PlaySound(landAudio, SettingsManager.instance.soundEffectVolume);
        }
    }

    void JumpMovement()
    {
        // fallAcceleration rises by 5 per scaled second from -3, so the downward speed (fallSpeed
        // times fallAcceleration) starts at -6, which moves the enemy up. It reaches zero after
        // 0.6 scaled seconds and then grows downward, giving a jump arc.
        fallAcceleration += Time.deltaTime * 5 * pl_MagicCircle.instance.slowdownGlobalTimer;
        transform.position += Vector3.down * Time.deltaTime * fallSpeed * fallAcceleration * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    void AlignWithFloor()
    {
        // A zero-length raycast returns the collider under edgeCheck, the one DropDown has just
        // found.
        RaycastHit2D hit = Physics2D.Raycast(edgeCheck.position, Vector2.zero);
        float floorMaxY = hit.collider.bounds.max.y;
        float halfHeight = boxCol.size.y / 2;
        float offset = floorMaxY+ halfHeight;
        // y is set to 0 and then the offset is added, so the new y is the floor's top plus half
        // the box height. A floor top at 2 and a box height of 1.5 give 2.75.
        transform.position = new Vector3(transform.position.x, 0);
        transform.position += Vector3.up * offset;
    }
    void Walking()
    {
        anim.SetBool(animBoolWalk, true);

        wallBool = false;
        wallBool = Physics2D.Linecast(wallchecks[0].position, wallchecks[1].position, collisionMask.value);

        edgeBool = false;
        edgeBool = Physics2D.Linecast(edgeCheck.position, edgeCheck.position, collisionMask.value);
        
        // The enemy turns at the screen edge only when the camera is in neither camHorizontal nor
        // camVertical and the enemy is on camera, which keeps it inside the visible screen.
        Vector3 screenPos = Camera.main.WorldToScreenPoint(edgeCheck.transform.position);
        if (screenPos.x < 0 || screenPos.x > Screen.width || screenPos.y < 0 || screenPos.y > Screen.height)
        {
            if (CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal
            && CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical
            && enemyState != EnemyStates.outsideCamera)
            {
                ChangeDirection();
                FlipMe();
            }
        }
        
        // A wall ahead, or no ground under edgeCheck, turns the enemy. It also ends a charge by
        // restoring startSpeed and the walk state.
        if (wallBool == true)
        {
            movementSpeed = startSpeed;
            myState = SanderState.walk;
            ChangeDirection();
            FlipMe();
        }
        if (edgeBool == false)
        {
            movementSpeed = startSpeed;
            myState = SanderState.walk;
            ChangeDirection();
            FlipMe();
        }
        int direction = 1;
        if (walkRight)
        {
            direction = 1;
        }
        else
        {
            direction = -1;
        }
        RaycastHit2D raycastHitBlock = default(RaycastHit2D);
        // Looks 0.1 units past the front wall check, in the walking direction, for a block.
        raycastHitBlock = Physics2D.Raycast(wallchecks[1].position, Vector2.right * direction, 0.1f);
        pushBlockCooldownTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        if (raycastHitBlock.collider != null && raycastHitBlock.collider.GetComponent<GenericBlockScript>())
        {
            // At most one block attack per scaled second. In between, a block ahead just turns the
            // enemy around.
            if (pushBlockCooldownTimer > 1)
            {
                ChangeState(SanderState.attack);
                movementSpeed = startSpeed;
                AttackPhase();
                pushBlockCooldownTimer = 0;
            }
            else
            {
                movementSpeed = startSpeed;
                myState = SanderState.walk;
                ChangeDirection();
                FlipMe();
            }
        }

        attackBool = false;
        // Each line runs from attackChecks[0] to one check, so i = 0 is a point test at
        // attackChecks[0].
        for (int i = 0; i < attackChecks.Length; i++)
        {
            attackBool |= Physics2D.Linecast(attackChecks[0].position, attackChecks[i].position, (1 << LayerMask.NameToLayer("Player")));
        }
        if (attackBool)
        {
            // With ignorePlayer set, Walking stops here without attacking.
            if (ignorePlayer) return;
            ChangeState(SanderState.attack);
            AttackPhase();
        }
    }

    void LookForPlayer()
    {
        // Walking may already have started an attack this frame; returning here avoids triggering
        // it again.
        if (myState == SanderState.attack) return;
        if (ignorePlayer) return;
        Vector2 colliderStart;
        // While the projectile is out, the sight line ends at attackChecks[1] instead of
        // playerCheck.
        if (projectile.activeInHierarchy)
        {
            colliderStart = attackChecks[1].position;
        }
        else
        {
            colliderStart = playerCheck.position;
        }
        playerBool = false;
        playerBool |= Physics2D.Linecast(transform.position, colliderStart, (1 << LayerMask.NameToLayer("Player")));
        if (playerBool)
        {
            ChangeState(SanderState.attack);
            AttackPhase();
        }
    }

    public void WindUp()
    {
        if (currentState != myState)
        {
            currentState = myState;
            SoundEffectManager.instance.PlaySound(chargeSound, SettingsManager.instance.soundEffectVolume);
        }
        windUpTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        int direction = 1;
        // direction is +1 when facing right and -1 when facing left, so Vector3.left times
        // direction points behind the enemy.
        if (!walkRight)
        {
            direction = (-1);
        }
        wallBool = false;
        // Wall and ground are tested 2 units behind the enemy. A wall there, or no ground, stops
        // the backing up by setting direction to 0.
        wallBool = Physics2D.Linecast(wallchecks[0].position + Vector3.left*direction*2, wallchecks[1].position + Vector3.left * direction * 2, collisionMask.value);

        edgeBool = false;
        edgeBool = Physics2D.Linecast(edgeCheck.position + Vector3.left * direction * 2, edgeCheck.position + Vector3.left * direction * 2, collisionMask.value);

        if (wallBool || !edgeBool)
        {
            direction = 0;
        }

        transform.position += Vector3.left * direction * Time.deltaTime * backUpSpeed * pl_MagicCircle.instance.slowdownGlobalTimer;
        // The animation runs at double speed during the wind-up. AttackPhase and the walk case set
        // it back to 1.
        anim.speed = 2;

        Debug.DrawLine(wallchecks[0].position + Vector3.left * direction * 2, wallchecks[1].position + Vector3.left * direction * 2,Color.green);
        // After more than one scaled second the enemy charges. movementSpeed stays at chargeSpeed
        // until Walking meets a wall, ledge, block or the player and restores startSpeed.
        if (windUpTimer > 1)
        {
            windUpTimer = 0;
            movementSpeed = chargeSpeed;
            myState = SanderState.charge;
        }
    }

    public void Charge()
    {
        // A charge is walking at chargeSpeed; LateUpdate does the actual movement.
        Walking();
    }

    void LateUpdate()
    {
        // Movement runs here, after Update has chosen the state and direction for the frame.
        switch (enemyState)
        {
            case EnemyStates.normal:
                // Restores the colliders that the dead state switched off, once the enemy is back
                // to normal.
                if (!boxCol.enabled)
                {
                    boxCol.enabled = true;
                    childCollision[1].enabled = true;
                }
                    switch (myState)
                {
                    default:
                        break;
                    case SanderState.walk:
                        MoveWalk();
                        FlipMe();
                        break;
                    case SanderState.charge:
                        MoveWalk();
                        FlipMe();
                        break;
                }
                break;
        }
    }

    void MoveWalk()
    {
        // Movement follows transform.right, so the object's rotation sets the walking axis.
        if (walkRight)
        {
            transform.position += transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
        if (!walkRight)
        {
            transform.position -= transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
    }

    public void BeforeCameraSwipe()
    {
        // empty has no case in Update or LateUpdate, so the enemy stands still during the swipe.
        myState = SanderState.empty;
        if (enemyState == EnemyStates.outsideCamera)
        {
            walkRight = startDirection;
            FlipMe();
        }
    }

    public void AfterCameraSwipe()
    {
        // Resets the drop curve, state, health and direction. The Walk bool is set after
        // ChangeState because ChangeState clears it.
        fallAcceleration = startFallAcceleration;
        ChangeState(SanderState.walk);
        currentState = SanderState.empty;
        healthValue = startHealth;
        anim.SetBool(animBoolWalk, true);
        CheckIfInsideCamera();
        walkRight = startDirection;
        FlipMe();
    }
    //Animation Calls
    void AttackPhase()
    {
        //Reset
        anim.speed =1;
        // Restoring startSpeed ends any charge speed before the attack trigger fires.
        movementSpeed = startSpeed;
        anim.SetTrigger(animTriggerAttack);
    }

    public void SpawnHitbox(int lifeTimeInFrames)
    {
        // The hitbox is 3 by 1 units. It is placed 1.9 units to the side given by the sign of
        // localScale.x and 0.55 units below the pivot.
        Vector2 spawnPos = new Vector2(transform.position.x + transform.localScale.x * 1.9f, transform.position.y - .55f);
        Vector2 hitBoxDimensions = new Vector2(3, 1);
        GameObject hitbox = new GameObject("Hitbox");
        // The lifetime converts frames at 60 per second, so 12 frames last 0.2 seconds.
        hitbox.AddComponent<EnemyHitbox>().Initialize(spawnPos, hitBoxDimensions, 1, true, lifeTimeInFrames / 60f);
        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
        // Every hitbox also pushes any block within reach in front of the enemy.
        LookForCubes();
    }

    public void SpawnProjectile()
    {
        // A single projectile object is reused. While it is active a call does nothing; otherwise
        // it is moved to the hitbox's front position and switched on.
        if (projectile.activeInHierarchy)
        {
            return;
        }
        Vector2 spawnPos = new Vector2(transform.position.x + transform.localScale.x * 1.9f, transform.position.y - .55f);
        projectile.SetActive(true);
        projectile.transform.position = spawnPos;
    }

    void LookForCubes()
    {
        float direction = 2.4f;
        int dir = 1;
        if (walkRight)
        {
            dir = 1;
        }
        else
        {
            dir = -1;
        }
        RaycastHit2D raycastHitBlock = default(RaycastHit2D);
        // Only blocks on the Punchable layer within 2.4 units of the front wall check, in the
        // walking direction, are pushed.
        raycastHitBlock = Physics2D.Raycast(wallchecks[1].position, Vector2.right * dir, direction, 1 << LayerMask.NameToLayer("Punchable"));
        if (raycastHitBlock.collider != null && raycastHitBlock.collider.GetComponent<GenericBlockScript>())
        {
            PushBlock(raycastHitBlock.collider.GetComponent<GenericBlockScript>(), dir);
        }
    }

    void BreakBlock(GenericBlockScript block)
    {
        // The coroutine runs on this enemy, so it stops if this object is deactivated.
        StartCoroutine(block.DestroyBlock(false));
    }
    void PushBlock(GenericBlockScript block, int direction)
    {
        // Sets a horizontal velocity of blockPushForce times direction, which by default is 6 to
        // the right or -6 to the left, with zero vertical velocity.
        block.GetComponent<Rigidbody2D>().velocity = new Vector2(blockPushForce * direction, 0);
        block.StartStopWhenHittingPlayerCoroutine();
    }

    void FacePlayer()
    {
        GameObject player = pl_Health.instance.gameObject;
        // Only walkRight changes here; the sprite turns when FlipMe next runs.
        if (player.transform.position.x > transform.position.x)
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
        // There is no contact damage in the takeDamage state. Otherwise, contact with layer 11
        // costs 1 health unless ignorePlayer or colliderCooldown is set.
        if (collision.gameObject.layer == 11 && myState != SanderState.takeDamage)
        {
            if (ignorePlayer || colliderCooldown) return;
            pl_Health.instance.TakeDamage(1);
        }
    }
}
