/*
 * Runs a ground enemy that waits hidden until the player comes within detectionRange or popUpTimer
 * passes 3 seconds, then pops out. Once TriggerStartWalking is called, it patrols left and right.
 * Update first keeps the body on the ground, then acts on the inherited enemyState. Normal drives
 * the ChucklingState machine, takeDamage and stunned hold their state for the length of their clip
 * before returning to walking, and dead switches off collision. LateUpdate does the walking
 * movement, while Walking turns the enemy at walls and screen edges and lets it fall when no
 * ground lies ahead. The camera-swipe methods freeze it in the empty state, then reset it to
 * hidden with its start health and facing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GroundlingEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
    #region Variables

    [Header("Chuckling Variables")]

    // fetch locations of sprites
    public Transform[] wallchecks;
    public Transform[] edgeChecks;
    public Transform[] attackChecks;

    public float detectionRange;    // range to detect player
    private bool wallBool;
    private bool edgeBool;
    private bool attackBool;
    [Space]
    // collision layers
    public LayerMask collisionMask;

    private BoxCollider2D[] childCollision;

    // used for aligning downward with ground
    // current and last position
    private Vector2 previousPos, nextPos;

    #endregion

    #region StateMachines
    public enum ChucklingState
    {
        grounded,
        spawn,
        walk,
        attack,
        takeDamage,
        stunned,
        dead,
        empty
    }

    public ChucklingState myState;
    #endregion

    public GameObject damageTrigger;
    public AudioFiles popOutSound;

    [Header("Chuckling Animations")]
    // animators
    public AnimationClip walkClip;
    public AnimationClip takeDamageClip;
    public AnimationClip attackClip;
    public AnimationClip dieClip;
    public AnimationClip stunnedClip;

    /// <summary>
    /// Lengths of the damage and stunned clips, read once in Start, which set how long those states
    /// last.
    /// </summary>
    private float clipLength;
    private float stunnedClipLength;
    /// <summary>
    /// Seconds spent in takeDamage or stunned; shared by both and reset to 0 when either ends.
    /// </summary>
    private float timer;

    private Rigidbody2D rb;

    private bool falling;
    /// <summary>
    /// Seconds of scaled time the rigidbody has been dynamic; AlignWithGround plays the landing
    /// sound only when this exceeds 0.1.
    /// </summary>
    private float fallTime;
    /// <summary>
    /// Starts at 0, so a freshly started enemy pops out after 3 seconds unless the player comes
    /// near first; AfterCameraSwipe starts it between 1 and 2.
    /// </summary>
    private float popUpTimer;

    private void Start()
    {
        // grab components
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

        // get child box collider
        childCollision = GetComponentsInChildren<BoxCollider2D>();

        // set state to grounded
        myState = ChucklingState.grounded;
        anim.SetTrigger("Idle");
        FlipMe();

        // animation clips
        clipLength = takeDamageClip.length;
        stunnedClipLength = stunnedClip.length;
    }

    private void Update()
    {
        // Runs before the state machine, so a falling enemy lands before any state logic reads its
        // position.
        AlignWithGround();

        #region Enemy States

        switch (enemyState)
        {
            case EnemyStates.normal:
                
                switch (myState)
                {
                    case ChucklingState.grounded:
                        bool found = LookForPlayer();
                        // Counts unscaled time, unlike movement. With popUpTimer started at 1.5
                        // after a swipe, the enemy pops out 1.5 seconds later.
                        popUpTimer += Time.deltaTime;

                        if (found || popUpTimer > 3)
                        {
                            anim.ResetTrigger("Idle");
                            anim.SetTrigger("Spawn");
                            SoundEffectManager.instance.PlaySound(popOutSound, SettingsManager.instance.soundEffectVolume);

                            ChangeState(ChucklingState.spawn);
                            // Returning here skips CheckIfInsideCamera for this frame.
                            return;
                        }
                        break;
                    case ChucklingState.spawn:
                        // Spawn waits here until TriggerStartWalking switches it to walk.
                        break;
                    case ChucklingState.walk:
                        Walking();
                        break;
                }
                
                break;
            case EnemyStates.takeDamage:
                // Stops a running AttackPhase; it was started by name, so stopping it by the same
                // name works.
                StopCoroutine("AttackPhase");
                // Re-applied each frame, which also keeps the walk animation bool off throughout.
                ChangeState(ChucklingState.takeDamage);
                timer += Time.deltaTime;
                // With a 0.5-second damage clip, the enemy resumes walking on the first frame
                // timer reaches 0.5, turned toward the player.
                if (timer >= clipLength)
                {
                    ChangeState(ChucklingState.walk);
                    timer = 0;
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
                    timer = 0;
                    enemyState = EnemyStates.normal;
                }
                break;
            case EnemyStates.dead:
                StopCoroutine("AttackPhase");
                ChangeState(ChucklingState.dead);
                // kill object
                if (boxCol.enabled)
                {
                    boxCol.enabled = false;
                    // Guarded by boxCol.enabled, so the main collider and the child collider at
                    // index 1 are switched off only once.
                    childCollision[1].enabled = false;
                }
                break;
        }

        #endregion

        CheckIfInsideCamera();
    }

    #region Grounded State Methods
    // check distance between player and self
    private bool LookForPlayer()
    {
        if (Vector2.Distance(transform.position, pl_Movement.instance.transform.position) < detectionRange)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    #endregion

    #region Normal State Methods
    // changes the state of the chuckler and sets booleans where applicable
    public void ChangeState(ChucklingState newState)
    {
        anim.SetBool("Walk", false);
        myState = newState;
    }

    // enables when grounded
    private void Walking()
    {
        anim.SetBool("Walk", true);

        #region Collision Checks
        wallBool = false;
        edgeBool = false;
        // used if enemy is on screen and is at the countryside edge
        Vector2 minScreen = Camera.main.WorldToScreenPoint(wallchecks[0].transform.position);
        // When wallchecks[0] is off screen, the camera is neither scrolling horizontally nor
        // vertically, and the enemy counts as on screen, it turns back to stay in view.
        if(minScreen.x < 0 || minScreen.x > Screen.width ||
            minScreen.y < 0 || minScreen.y > Screen.height)
        {
            if (CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal &&
                CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical &&
                enemyState != EnemyStates.outsideCamera)
            {
                ChangeDirection();
                FlipMe();
            }
        }

        // if enemy is about to reach ledge, turn
        edgeBool |= Physics2D.Linecast(edgeChecks[0].position, edgeChecks[1].position, collisionMask.value); //Edge Collision

        // No ground found along the edge check: the body becomes dynamic and falls under physics
        // until AlignWithGround snaps it down.
        if(!edgeBool)
        {
            rb.bodyType = RigidbodyType2D.Dynamic;
        }

            // if enemy is about to reach wall, turn
            wallBool |= Physics2D.Linecast(wallchecks[0].position, wallchecks[1].position, collisionMask.value); //Wall Collision
        if (wallBool)
        {
            ChangeDirection();
            FlipMe();
        }
        #endregion

        // if player is relatively close, attack
        attackBool = false; //Attack Collision
        if (attackBool)
        {
            if (ignorePlayer)
            {
                return;
            }

            ChangeState(ChucklingState.attack);
            StartCoroutine("AttackPhase");
        }
    }

    /// <summary>
    /// Movement runs here, after Update has settled direction and state for the frame.
    /// </summary>
    private void LateUpdate()
    {
        switch(enemyState)
        {
            case EnemyStates.normal:

                // if normal, move walk
                switch(myState)
                {
                    case ChucklingState.walk:

                        MoveWalk();
                        FlipMe();
                        break;
                }

                break;
        }
    }
    #endregion

    #region Utilities
    // moves chuckler when they're walking
    private void MoveWalk()
    {
        // Moves along the object's own right axis; at movementSpeed 2 and slowdownGlobalTimer 0.5
        // it covers 1 unit per second.
        if (walkRight)
        {
            // move right
            transform.position += transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
        if (!walkRight)
        {
            // move left
            transform.position -= transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
    }

    // while the rigidbody2d is dynamic, snap back onto the ground once it is reached
    // be aware of slopes
    private void AlignWithGround()
    {
        if (rb.bodyType == RigidbodyType2D.Dynamic)
        {
            // nextPos takes the edge check's height, the foot level, at the current x.
            nextPos = new Vector2(transform.position.x, edgeChecks[0].position.y);

            // Casting from last frame's foot point to this frame's catches ground passed through
            // between frames, even in a fast fall.
            RaycastHit2D hit = Physics2D.Linecast(previousPos, nextPos, 1 << LayerMask.NameToLayer("Ground"));
            if (hit.collider != null)
            {
                // get hit position and offset by colliders extents
                Vector2 hitPos = hit.point + Vector2.up * 1.14f;
                // A ground hit at y 2.0 puts the transform at y 3.14.
                transform.position = hitPos;
                rb.bodyType = RigidbodyType2D.Kinematic;

                // if falling for short period, ignore audio
                if (fallTime > .1f)
                {
                    SoundEffectManager.instance.PlaySound(landAudio, SettingsManager.instance.soundEffectVolume);
                }
            }
            // Still counts on the landing frame; the else branch clears it on the next frame, once
            // the body is kinematic.
            fallTime += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
        else
        {
            fallTime = 0;
        }
        // Stored every frame, dynamic or not, so the first falling frame casts from the last
        // grounded foot position.
        previousPos = new Vector2(transform.position.x, edgeChecks[0].position.y);
    }
    #endregion

    #region Interface Methods
    // triggers before camera swipe
    // preps on screen entity for dormant state
    public void BeforeCameraSwipe()
    {
        // The empty state matches no case in Update or LateUpdate, so the enemy stands still
        // during the swipe, and kinematic stops it from falling.
        ChangeState(ChucklingState.empty);
        anim.ResetTrigger("Attack");
        rb.bodyType = RigidbodyType2D.Kinematic;

        if (enemyState == EnemyStates.outsideCamera)
        {
            // restore starting values
            walkRight = startDirection;
            FlipMe();
        }
    }

    // triggers after camera swipe
    // alter entity becuase they are off screen
    public void AfterCameraSwipe()
    {
        ChangeState(ChucklingState.grounded);
        healthValue = startHealth;
        anim.SetBool("Walk", false);
        anim.SetTrigger("Idle");

        CheckIfInsideCamera();

        walkRight = startDirection;
        // Starts partway toward the 3-second pop-up, so it emerges 1 to 2 seconds after the swipe
        // unless the player is near first.
        popUpTimer = Random.Range(1f, 2f);
        FlipMe();
    }
    #endregion

    private IEnumerator AttackPhase()
    {
        anim.SetTrigger("Attack");
        // Dividing by slowdownGlobalTimer stretches the wait when the game is slowed: a 0.5-second
        // clip at 0.5 waits 1 second.
        yield return new WaitForSeconds(attackClip.length / pl_MagicCircle.instance.slowdownGlobalTimer);
        // Set directly rather than through ChangeState; Walking turns the walk animation back on
        // during the next Update.
        myState = ChucklingState.walk;
    }

    public void TriggerHideSound()
    {
        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
    }


    // overwrites attack animations, face the player after an attack
    private void FacePlayer()
    {
        // Sets walkRight only; the sprite flip follows from FlipMe in LateUpdate while walking.
        GameObject player = pl_Health.instance.gameObject;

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
        // on player hit
        if (collision.gameObject.layer == 11)
        {
            // No attack cooldown applies here, so each new entry into the trigger deals 1 damage
            // unless colliderCooldown is set.
            if (ignorePlayer || colliderCooldown)
            {
                return;
            }
            pl_Health.instance.TakeDamage(1);
        }
    }

    public void TriggerStartWalking()
    {
        // Ends the spawn state; Walking then sets the walk animation on the next Update.
        ChangeState(ChucklingState.walk);
    }
}
