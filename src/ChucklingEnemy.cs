/*
 * Drives a ground-walking enemy that patrols back and forth, turns at walls and screen edges,
 * drops off ledges, and plays an attack animation when the player crosses its attack lines. Each
 * frame, Update first snaps a falling body onto ground. It then steps the base enemyState and,
 * when that is normal, the local ChucklingState. LateUpdate moves the enemy only while the two
 * states read normal and walk. Damage and stun hold the enemy for the matching clip length. The
 * camera swipe callbacks freeze it before a swipe, and afterwards restore health, direction and
 * walking, killing it if it ends up in water.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChucklingEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe //important
{
    [Header("Chuckling Variables")]
    public Transform[] wallchecks;
    public Transform[] edgeChecks;
    public Transform[] attackChecks;
    /// <summary>
    /// Hit results of the wall and edge linecasts; Walking clears them at its start and then ORs in
    /// the cast result.
    /// </summary>
    bool wallBool;
    bool edgeBool;
    bool attackBool;
    [Space]
    public LayerMask collisionMask;
    /// <summary>
    /// Every BoxCollider2D on this object and its children; index 1 is switched off together with
    /// boxCol on death and when hidden in water, and back on in LateUpdate.
    /// </summary>
    private BoxCollider2D[] childCollision;

    /// <summary>
    /// Foot point from the previous frame. AlignWithGround casts from it to the current foot point,
    /// so ground crossed within a single frame of falling is still found.
    /// </summary>
    Vector2 previousPos;
    Vector2 nextPos;
    /// <summary>
    /// Scaled seconds spent as a dynamic body, reset to zero on any frame the body is kinematic.
    /// </summary>
    float fallTime;

    /// <summary>
    /// Local behaviour, read only while the base enemyState is normal. No switch case handles
    /// empty, so that state, set before a camera swipe, neither runs Walking nor moves the enemy.
    /// </summary>
    public enum ChucklingState
    {
        walk,
        attack,
        takeDamage,
        stunned,
        dead,
        empty,
    }
    public ChucklingState myState;

    //damage trigger
    public GameObject damageTrigger;

    [Header("Chuckling Animations")]
    public AnimationClip walkClip;
    public AnimationClip takeDamageClip;
    public AnimationClip attackClip;
    public AnimationClip dieClip;
    public AnimationClip stunnedClip;
    /// <summary>
    /// Read once in Start and used as the time Update holds the take-damage and stunned states.
    /// </summary>
    float clipLength;
    float stunnedClipLength;
    /// <summary>
    /// Shared by both hold states and zeroed when either of them ends.
    /// </summary>
    float timer;

    Rigidbody2D rb;
    bool falling;

    /// <summary>
    /// Records the spawn values the base class restores later, caches components, and begins
    /// walking in the start direction.
    /// </summary>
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
        myState = ChucklingState.walk;
        FlipMe();

        clipLength = takeDamageClip.length;
        stunnedClipLength = stunnedClip.length;
    }

    void Update()
    {
        // Runs before the state switch, so a landing is applied in any state, including stunned or
        // dead.
        AlignWithGround();

        switch (enemyState) //.state machine
        {
            case EnemyStates.normal:
                switch (myState)
                {
                    case ChucklingState.walk:
                        Walking();

                        break;
                    case ChucklingState.attack:
                        break;
                    default:
                        break;
                }
                break;

            case EnemyStates.takeDamage:
                // StopCoroutine with a string stops only coroutines started by that name, which
                // matches StartCoroutine("AttackPhase") in Walking. If the coroutine were left
                // running, it would later set myState back to walk in the middle of the hit.
                StopCoroutine("AttackPhase");
                ChangeState(ChucklingState.takeDamage);
                // Counts unscaled frame time, so the slowdown factor does not lengthen the hold.
                // Example: a 0.5 s clip at 60 fps ends after about 30 frames.
                timer += Time.deltaTime;
                if (timer >= clipLength)
                {
                    ChangeState(ChucklingState.walk);
                    timer = 0f;
                    enemyState = EnemyStates.normal;

                    FacePlayer();
                }

                break;
            case EnemyStates.stunned:
                StopCoroutine("AttackPhase");
                ChangeState(ChucklingState.stunned);
                timer += Time.deltaTime;
                if (timer >= stunnedClipLength)
                {
                    ChangeState(ChucklingState.walk);
                    timer = 0f;
                    enemyState = EnemyStates.normal;
                }
                break;


            case EnemyStates.dead:
                StopCoroutine("AttackPhase");
                ChangeState(ChucklingState.dead);
                // The guard switches the colliders off only once. LateUpdate switches them back on
                // when enemyState returns to normal.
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
    /// Every state change clears the Walk animator bool. Walking sets it again on each frame it
    /// runs, so any other state drops the walk animation.
    /// </summary>
    public void ChangeState(ChucklingState newState)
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

        // A hit between the two edge points means ground lies ahead. With no hit the body turns
        // dynamic so physics drops it, and AlignWithGround makes it kinematic again on landing.
        if (edgeBool == false)
        {
            rb.bodyType = RigidbodyType2D.Dynamic;
        }

        //reverse when near a wall
        wallBool |= Physics2D.Linecast(wallchecks[0].position, wallchecks[1].position, collisionMask.value);
        // The turn happens in the same frame the wall line is hit.
        if (wallBool)
        {
            ChangeDirection();
            FlipMe();
        }

        //attack when player is close
        attackBool = false;
        // Every cast starts at attackChecks[0], so the first pass is a zero-length cast at that
        // point. A hit on the Player layer from any pass sets attackBool.
        for (int i = 0; i < attackChecks.Length; i++)
        {
            attackBool |= Physics2D.Linecast(attackChecks[0].position, attackChecks[i].position, 1 << LayerMask.NameToLayer("Player"));
        }

        if (attackBool)
        {
            // Wall and edge handling have already run, so with ignorePlayer set this return only
            // skips the attack.
            if (ignorePlayer)
            {
                return;
            }
            // Once myState is attack, Update stops calling Walking. The coroutine therefore starts
            // once per attack rather than on every frame.
            ChangeState(ChucklingState.attack);
            StartCoroutine("AttackPhase");
        }
    }

    /// <summary>
    /// Runs after Update, so movement uses the states settled this frame. It also re-enables the
    /// colliders switched off at death once enemyState is back to normal.
    /// </summary>
    private void LateUpdate()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:

                if (!boxCol.enabled)
                {
                    boxCol.enabled = true;
                    childCollision[1].enabled = true;
                }

                switch (myState)
                {
                    case ChucklingState.walk:
                        MoveWalk();
                        FlipMe();
                        break;
                    case ChucklingState.attack:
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
    /// While the body is dynamic, casts against the Ground layer along the path the foot point took
    /// since the last frame. On a hit it places the enemy on the ground and stops physics.
    /// </summary>
    void AlignWithGround()
    {
        if (rb.bodyType == RigidbodyType2D.Dynamic)
        {
            nextPos = new Vector2(transform.position.x, edgeChecks[0].position.y);

            RaycastHit2D hit = Physics2D.Linecast(previousPos, nextPos, 1 << LayerMask.NameToLayer("Ground"));
            if (hit.collider != null)
            {
                // Places the enemy 1.14 units above the hit point.
                Vector2 correctedPos = hit.point + (Vector2.up * 1.14f);
                transform.position = correctedPos;
                rb.bodyType = RigidbodyType2D.Kinematic;
                // The landing sound needs more than 0.1 scaled seconds of falling. fallTime is
                // added after this check, so a one-frame drop at 60 fps (about 0.017 s) lands
                // silently.
                if (fallTime > .1f)
                    SoundEffectManager.instance.PlaySound(landAudio, SettingsManager.instance.soundEffectVolume);
            }
            fallTime += (Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
        }
        else
        {
            fallTime = 0;

        }
        // Saved on every frame, not only while falling, so the first falling frame casts from the
        // last grounded foot point.
        previousPos = new Vector2(transform.position.x, edgeChecks[0].position.y);
    }

    /// <summary>
    /// Moves along the object's own right axis, so its rotation sets the world direction. Speed is
    /// movementSpeed per second times the global slowdown factor.
    /// </summary>
    void MoveWalk()
    {
        if (walkRight)
        {
            transform.position += transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
        if (!walkRight)
        {
            transform.position -= transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
    }

    /// <summary>
    /// The empty state stops walking and moving, the queued Attack trigger is cleared, and the
    /// kinematic body cannot fall during the swipe. An enemy outside the camera also faces its
    /// start direction again.
    /// </summary>
    public void BeforeCameraSwipe()
    {
        ChangeState(ChucklingState.empty);
        anim.ResetTrigger("Attack");
        rb.bodyType = RigidbodyType2D.Kinematic;
        if (enemyState == EnemyStates.outsideCamera)
        {
            walkRight = startDirection;
            FlipMe();
        }
    }

    /// <summary>
    /// Restores walk, full health and the start direction. CheckIfInsideCamera runs before the
    /// direction reset.
    /// </summary>
    public void AfterCameraSwipe()
    {
        ChangeState(ChucklingState.walk);

        healthValue = startHealth;

        //set back animation of walking
        anim.SetBool("Walk", true);

        CheckIfInsideCamera();
        walkRight = startDirection;
        FlipMe();

        // An enemy left in water after the swipe is put into both dead states at once.
        if (IsUnderWater())
        {
            enemyState = EnemyStates.dead;
            ChangeState(ChucklingState.dead);
        }
    }

    bool IsUnderWater()
    {
        bool isUnderWater = false;
        // A linecast whose start and end are the same point reports whether that point lies inside
        // a Water-layer collider.
        isUnderWater |= Physics2D.Linecast(transform.position, transform.position, LayerMask.GetMask("Water"));
        if (isUnderWater)
        {
            // As a side effect of the check, the sprite, glow and child collider are hidden.
            sprRen.enabled = false;
            glow.sprRen.enabled = false;
            childCollision[1].enabled = false;
        }
        return isUnderWater;
    }


    /// <summary>
    /// Fires the Attack trigger and waits for the clip length stretched by the slowdown factor; for
    /// example, a 1 s clip at slowdown 0.5 waits 2 s. It then sets myState directly rather than
    /// through ChangeState, so the Walk bool is not cleared here.
    /// </summary>
    IEnumerator AttackPhase()
    {
        //trigger attack anim
        anim.SetTrigger("Attack");
        yield return new WaitForSeconds(attackClip.length / pl_MagicCircle.instance.slowdownGlobalTimer);
        myState = ChucklingState.walk;
    }

    public void TriggerHideSound()
    {
        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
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
    /// Contact with an object on layer 11 costs the player one point of health unless ignorePlayer
    /// or colliderCooldown is set.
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
