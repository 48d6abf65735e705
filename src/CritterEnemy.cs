/*
 * Drives a ground-walking enemy that patrols, turns at walls and screen edges, and drops off
 * ledges. When the player crosses its attack lines, it plays an attack that can tangle the player
 * in place. Update snaps a falling body onto ground first, then steps the base enemyState and,
 * when that is normal, the local CritterState. LateUpdate moves the enemy only while the two
 * states read normal and walk. Damage and stun hold it for the matching clip length, and the
 * camera swipe callbacks freeze it before a swipe and restore it after.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CritterEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe //important
{
    [Header("Critter Variables")]
    public Transform[] wallchecks;
    public Transform[] edgeChecks;
    public Transform[] attackChecks;
    /// <summary>
    /// Cleared at the start of Walking, then ORed with the wall and edge cast results.
    /// </summary>
    bool wallBool;
    bool edgeBool;
    bool attackBool;
    [Space]
    public LayerMask collisionMask;
    /// <summary>
    /// Index 1 is switched off together with boxCol on death and back on in LateUpdate.
    /// </summary>
    private BoxCollider2D[] childCollision;

    /// <summary>
    /// The previous frame's foot point, used as the start of the landing cast in AlignWithGround.
    /// </summary>
    Vector2 previousPos;
    Vector2 nextPos;
    float fallTime;

    /// <summary>
    /// Read only while the base enemyState is normal. Empty matches no case, so the enemy stands
    /// still during a camera swipe.
    /// </summary>
    public enum CritterState
    {
        walk,
        attack,
        takeDamage,
        stunned,
        dead,
        empty
    }
    public CritterState myState;
    /// <summary>
    /// Largest distance to the player at which AttackPlayer tangles them.
    /// </summary>
    public float attackRange;

    //damage trigger
    public GameObject damageTrigger;

    [Header("Critter Animations")]
    public AnimationClip walkClip;
    public AnimationClip takeDamageClip;
    public AnimationClip attackClip;
    public AnimationClip dieClip;
    public AnimationClip stunnedClip;
    /// <summary>
    /// Clip lengths read once in Start; Update holds the take-damage and stunned states for these
    /// durations.
    /// </summary>
    float clipLength;
    float stunnedClipLength;
    float timer;

    Rigidbody2D rb;
    bool falling;

    void Start()
    {
        //start values
        startHealth = healthValue;
        walkRight = startDirection;
        startPos = transform.position;
        startSpeed = movementSpeed;
        startRotation = transform.rotation;
        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();

        previousPos = transform.position;

        nextPos = transform.position;

        childCollision = GetComponentsInChildren<BoxCollider2D>();
        myState = CritterState.walk;
        FlipMe();

        clipLength = takeDamageClip.length;
        stunnedClipLength = stunnedClip.length;
    }

    void Update()
    {
        AlignWithGround();

        switch (enemyState) //.state machine
        {
            case EnemyStates.normal:
                switch (myState)
                {
                    case CritterState.walk:
                        Walking();

                        break;
                    case CritterState.attack:
                        break;
                    default:
                        break;
                }
                break;

            case EnemyStates.takeDamage:
                // Stops only a coroutine started by this name, matching the string-based start in
                // Walking, so a running attack cannot reset myState to walk afterwards.
                StopCoroutine("AttackPhase");
                ChangeState(CritterState.takeDamage);
                // Unscaled time, so slowdown does not extend the hold. Example: a 0.4 s clip ends
                // after about 24 frames at 60 fps.
                timer += Time.deltaTime;
                if (timer >= clipLength)
                {
                    ChangeState(CritterState.walk);
                    timer = 0f;
                    enemyState = EnemyStates.normal;

                    FacePlayer();
                }

                break;
            case EnemyStates.stunned:
                StopCoroutine("AttackPhase");
                ChangeState(CritterState.stunned);
                timer += Time.deltaTime;
                if (timer >= stunnedClipLength)
                {
                    ChangeState(CritterState.walk);
                    timer = 0f;
                    enemyState = EnemyStates.normal;
                }
                break;


            case EnemyStates.dead:
                StopCoroutine("AttackPhase");
                ChangeState(CritterState.dead);
                // Switches the colliders off once; LateUpdate turns them back on after a return to
                // normal.
                if (boxCol.enabled)
                {
                    boxCol.enabled = false;
                    childCollision[1].enabled = false;
                }
                break;
            default:
                break;
        }

        CheckIfInsideCamera(); 
    }

    /// <summary>
    /// Clears the Walk bool on every change. Walking sets it again each frame, so only walking
    /// keeps the walk animation.
    /// </summary>
    public void ChangeState(CritterState newState)
    {
        anim.SetBool("Walk", false);

        myState = newState;

    }

    void Walking()
    {
        anim.SetBool("Walk", true);

        wallBool = false;
        edgeBool = false; 

        //don't change direction if outside the camera
        Vector3 screenPos = Camera.main.WorldToScreenPoint(wallchecks[0].transform.position);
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

        //start falling when there is no ground ahead
        edgeBool |= Physics2D.Linecast(edgeChecks[0].position, edgeChecks[1].position, collisionMask.value);

        // No ground between the edge points hands the body to physics so it falls.
        if (edgeBool == false)
        {
            rb.bodyType = RigidbodyType2D.Dynamic;
        }

        //reverse when near a wall
        wallBool |= Physics2D.Linecast(wallchecks[0].position, wallchecks[1].position, collisionMask.value);
        if (wallBool)
        {
            ChangeDirection();
            FlipMe();
        }

        //attack when player is close
        attackBool = false;
        // All casts start at attackChecks[0], so index 0 is a zero-length cast. Any Player-layer
        // hit arms the attack.
        for (int i = 0; i < attackChecks.Length; i++)
        {
            attackBool |= Physics2D.Linecast(attackChecks[0].position, attackChecks[i].position, 1 << LayerMask.NameToLayer("Player"));
        }

        if (attackBool)
        {
            // Also skips attacking while the player's tangledTimer is positive, so a tangled
            // player is not attacked again until released.
            if (ignorePlayer || pl_Movement.instance.tangledTimer > 0f)
            {
                return;
            }
            // Leaving walk stops Walking from running, so the coroutine starts once per attack.
            ChangeState(CritterState.attack);
            StartCoroutine("AttackPhase");
        }
    }

    /// <summary>
    /// Moves after Update has settled the state, and restores the colliders disabled at death once
    /// the state is normal.
    /// </summary>
    private void LateUpdate()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:

                if(!boxCol.enabled)
                {
                    boxCol.enabled = true;
                    childCollision[1].enabled = true;
                }

                switch (myState)
                {
                    case CritterState.walk:
                        MoveWalk();
                        FlipMe();
                        break;
                    case CritterState.attack:
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// While dynamic, casts along the foot point's path since last frame against the Ground layer.
    /// A hit places the enemy at the ground and makes the body kinematic.
    /// </summary>
    void AlignWithGround()
    {
        if (rb.bodyType == RigidbodyType2D.Dynamic)
        {
            nextPos = new Vector2(transform.position.x, edgeChecks[0].position.y);

            RaycastHit2D hit = Physics2D.Linecast(previousPos, nextPos, 1 << LayerMask.NameToLayer("Ground"));
            if (hit.collider != null)
            {
                // Places the enemy 0.0625 units below the hit point.
                Vector2 correctedPos = hit.point + (Vector2.down * .0625f);
                transform.position = correctedPos;
                rb.bodyType = RigidbodyType2D.Kinematic;
                // Silent unless the fall lasted more than 0.1 scaled seconds. This frame's time is
                // added only after the check.
                if (fallTime > .1f)
                    SoundEffectManager.instance.PlaySound(landAudio, SettingsManager.instance.soundEffectVolume);
            }
            fallTime += (Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
        }
        else
        {
            fallTime = 0;

        }
        // Updated on every frame, so the first falling frame starts its cast from the last
        // grounded foot point.
        previousPos = new Vector2(transform.position.x, edgeChecks[0].position.y);
    }

    void MoveWalk()
    {
        if (walkRight)
        {
            // Direction comes from the object's right axis; distance per frame is movementSpeed
            // times frame time times the slowdown factor.
            transform.position += transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
        if (!walkRight)
        {
            transform.position -= transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
    }

    /// <summary>
    /// Stops walking and falling during a swipe and clears any queued Attack trigger. An off-camera
    /// enemy also faces its start direction again.
    /// </summary>
    public void BeforeCameraSwipe()
    {
        ChangeState(CritterState.empty);
        anim.ResetTrigger("Attack");
        rb.bodyType = RigidbodyType2D.Kinematic;
        if (enemyState == EnemyStates.outsideCamera)
        {
            walkRight = startDirection;
            FlipMe();
        }
    }

    /// <summary>
    /// Restores walking, full health and the start direction after a swipe.
    /// </summary>
    public void AfterCameraSwipe()
    {
        ChangeState(CritterState.walk);

        healthValue = startHealth;

        //set back animation of walking
        anim.SetBool("Walk", true);

        CheckIfInsideCamera();
        walkRight = startDirection;
        FlipMe();
    }


    /// <summary>
    /// Waits the clip length divided by the slowdown factor (a 1 s clip at 0.5 waits 2 s), then
    /// sets myState directly back to walk.
    /// </summary>
    IEnumerator AttackPhase()
    {
        //trigger attack anim
        anim.SetTrigger("Attack");
        yield return new WaitForSeconds(attackClip.length / pl_MagicCircle.instance.slowdownGlobalTimer);
        myState = CritterState.walk;
    }

    /// <summary>
    /// Always plays the attack sound. It then returns early if the player is in takeDamage state or
    /// has a running damage timer. Otherwise a player within attackRange has the dash cancelled, is
    /// tangled for 5 seconds and stopped. Example: with attackRange 2, a player 1.5 units away is
    /// tangled and one 2.5 away is not.
    /// </summary>
    public void AttackPlayer()
    {
        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);

        if (pl_States.instance.state == pl_States.ZoeStates.takeDamage || pl_Health.instance.getTakeDamageTimer() > 0f) return;

        if (Vector2.Distance(transform.position, pl_Movement.instance.transform.position) < attackRange)
        {
            pl_Movement.instance.CancelDashWithoutStateChange();
            pl_States.instance.ChangeState(pl_States.ZoeStates.tangled);
            pl_Movement.instance.tangledTimer = 5.0f;
            pl_Movement.instance.StopMovement();
        }
    }

    /// <summary>
    /// Equal x positions count as the player being on the left.
    /// </summary>
    void FacePlayer()
    {
        GameObject playerCheck = pl_Health.instance.gameObject;
        if (playerCheck.transform.position.x > transform.position.x)
        {
            walkRight = true;
        }
        else
        {
            walkRight = false;
        }
    }

    /// <summary>
    /// Touching an object on layer 11 deals one damage to the player unless ignorePlayer or
    /// colliderCooldown is set.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            //player can't take damage in these scenarios
            if (ignorePlayer)
                return;

            if (colliderCooldown)
                return;

            pl_Health.instance.TakeDamage(1);
        }
    }
}
