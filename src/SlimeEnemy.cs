using UnityEngine;

/// <summary>
/// Slime inherits from EnemyBaseManager
/// </summary>
public class SlimeEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe, ITrappable
{
    // Animation variables
    private const string animBoolWalk = "Walk";
    private const string animTriggerSprint = "Sprint";
    private const string animTriggerSprintLoop = "SprintLoop";
    private const string animTriggerJump = "Jump";
    private const string animTriggerLand = "Land";

    private const string groundMask = "Ground";

    [Header("Slime Variables")]

    // Sprint speed variable
    public float sprintSpeed;

    // Transform for checking if there is a wall in front of it
    public Transform wallCheck;

    // Transform for checking if there is an edge forward
    public Transform edgeCheck;

    // Transform for checking if the player is sensed
    public Transform playerCheck;

    // Bool for checking if the slime hits against a wall
    private bool wallBool;

    // Bool for checking if the slime is near an edge
    private bool edgeBool;

    // LayerMask for excluding collisions with any other layer than the ground and walls
    public LayerMask collisionMask;

    // Variable for playing the correct sound when the slime is in jump state
    public AudioFiles jumpSound;

    // If there are walls on the bottom of the ground blocks then the slime can move on top of the ground and the wall combined
    public Transform stickableWallCheck;

    // If a wall is close below the currently walking edge check then the slime will sense there is ground instead of thinking there is an edge
    public Transform anotherWallCloseBelowEdgeCheck;

    // Bool for knowing if the slime is jumping
    private bool jumping;

    // This timer stores how long the slime has been jumping
    private float jumpTimer;

    // Transforms that is used to check if the slime can align with anything else than the ground below or a wall in front
    [SerializeField] private Transform[] alignmentCheckForEdge;


    public SlimeStates myState;

    public SlimeStates currentState;

    // LayerMask that is used to check which layers the slime can align with
    [SerializeField] private LayerMask alignmentMask;

    // Variable for delaying the check if the slime can align with anything else than the ground below or a wall in front
    private float rotationDelay = 0.2f;

    private float offScreenOffsetY = 5f;

    /// <summary>
    /// Base method for starting values and also choosing what kind of state the slime is going to have
    /// </summary>
    private void Start()
    {
        // Start snapshots health, direction, speed and pose as start values, so it must run before
        // anything changes them.
        startHealth = healthValue;
        walkRight = startDirection;
        // Orientation is fixed before startPos and startRotation are read, so the stored start
        // values are the corrected pose.
        FindOrientation();
        startPos = this.transform.position;
        startSpeed = movementSpeed;
        startRotation = this.transform.rotation;
        sprRen = this.GetComponent<SpriteRenderer>();
        boxCol = this.GetComponent<BoxCollider2D>();
        anim = this.GetComponent<Animator>();
        // Setting currentState to myState means the first Update frame does not fire the entry
        // animation for the starting state.
        currentState = myState;
    }

    private void FindOrientation()
    {
        // Casts a ray from the slime to find out what orientation it is currently facing

        // Facing up
        if (Physics2D.Raycast(transform.position + Vector3.up * 0.5f, Vector2.up, 1, LayerMask.GetMask(groundMask)))
        {
            // Ground above means the slime starts on a ceiling, so it is turned upside down and
            // shifted up one unit onto that surface.
            transform.Rotate(0, 0, 180);
            transform.position = new Vector2(transform.position.x, transform.position.y + 1f);
        }

        // Facing right
        else if (Physics2D.Raycast(transform.position + Vector3.up * 0.5f, Vector2.right, 1.3f, LayerMask.GetMask(groundMask)))
        {
            // Only one orientation is applied: the checks run in order up, right, left, and the
            // first hit wins.
            transform.Rotate(0, 0, 90);
            transform.position = new Vector2(transform.position.x + 1f, transform.position.y);
        }

        // Facing left
        else if (Physics2D.Raycast(transform.position + Vector3.up * 0.5f, Vector2.left, 1.3f, LayerMask.GetMask(groundMask)))
        {
            transform.Rotate(0, 0, -90);
            transform.position = new Vector2(transform.position.x - 1f, transform.position.y);
        }
    }

    /// <summary>
    /// Method for deciding which state the enemy currently has
    /// </summary>
    void Update()
    {
        CheckIfInsideCamera();

        switch (enemyState)
        {
            // When the enemy is in normal state
            case EnemyBaseManager.EnemyStates.normal:
                switch (myState)
                {
                    // When the enemy is in walk state
                    case SlimeStates.walk:
                        // The entry block runs once per state change because currentState only
                        // catches up to myState inside it.
                        if (myState != currentState)
                        {
                            anim.SetBool(animBoolWalk, true);
                            currentState = myState;
                        }
                        Walking();
                        LookForPlayer();
                        break;

                    // When the enemy is in sprint state
                    case SlimeStates.sprint:
                        if (myState != currentState)
                        {
                            anim.SetBool(animBoolWalk, false);
                            anim.SetTrigger(animTriggerSprint);
                            // Both sprint triggers are set in the same frame, so the animator can
                            // go straight from the sprint start into its loop.
                            anim.SetTrigger(animTriggerSprintLoop);
                            currentState = myState;
                        }
                        Sprinting();
                        break;

                    // When the enemy is in jump state
                    case SlimeStates.jump:
                        // Jump reuses Sprinting, which hands off to Jump while the jumping flag is
                        // set.
                        Sprinting();
                        break;

                    // When the enemy is in land state
                    case SlimeStates.land:
                        if (myState != currentState)
                        {
                            anim.SetTrigger(animTriggerLand);
                            SoundEffectManager.instance.PlaySound(landAudio, SettingsManager.instance.soundEffectVolume);
                            currentState = myState;
                        }
                        // Land lasts a little over one second of unscaled time before walking
                        // resumes. jumpTimer is zero here because Jump resets it on landing.
                        if (jumpTimer > 1)
                        {
                            ChangeState(SlimeStates.walk);
                        }
                        jumpTimer += Time.deltaTime;
                        break;

                    // When the enemy is in dead state
                    case SlimeStates.dead:
                        // A normal enemy left in the dead slime state is put back to walk, which
                        // covers a revive through the base state.
                        ChangeState(SlimeStates.walk);
                        break;
                }
                break;

            // When the enemy is in dead state
            case EnemyBaseManager.EnemyStates.dead:
                // The collider is switched off once on death so the body stops hurting the player
                // and blocking checks.
                ChangeState(SlimeStates.dead);
                if (boxCol.enabled)
                    boxCol.enabled = false;
                break;
        }
    }

    /// <summary>
    /// Method for handling the sprint and jump logic when in sprint or jump state
    /// </summary>
    private void Sprinting()
    {
        if (jumping)
        {
            // While airborne, the screen, edge and wall handling below is skipped entirely.
            Jump();
            return;
        }

        // If the position of the wall check transform's position in screen space is off
        // screen and the camera is not moving, then the enemy changes direction
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(wallCheck.transform.position);
        // The vertical bounds are pulled in by offScreenOffsetY (5 pixels) at the top and bottom,
        // so the turn happens just before the check point leaves the view.
        if (screenPoint.x < 0 || screenPoint.x > Screen.width ||
            screenPoint.y < offScreenOffsetY || screenPoint.y > Screen.height - offScreenOffsetY)
        {
            // During a horizontal or vertical camera move the turn is suppressed, or the slime
            // would flip at the moving screen edge.
            if (CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal 
                && CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical
                && enemyState != EnemyBaseManager.EnemyStates.outsideCamera
                )
            {
                ChangeDirection();
                FlipMe();
                return;
            }
        }

        // Checking if the slime is near an edge
        edgeBool = false;
        // A linecast from a point to the same point tests only whether a collider covers that
        // point.
        edgeBool |= Physics2D.Linecast(edgeCheck.transform.position, edgeCheck.transform.position, collisionMask);

        // Starting the jump phases if there isn't ground below the edge check
        if (!edgeBool)
        {
            // Running out of floor while sprinting starts a leap instead of a turn.
            Jump();
        }

        // Checking if there is a wall in front of the slime
        wallBool = false;
        wallBool |= Physics2D.Linecast(wallCheck.transform.position, wallCheck.transform.position, collisionMask);

        if (wallBool)
        {
            ChangeDirection();
            FlipMe();
            // Hitting a wall while sprinting ends the charge, and the slime walks back the other
            // way.
            ChangeState(SlimeStates.walk);
        }
    }

    /// <summary>
    /// Method for handling the jump phases
    /// </summary>
    private void Jump()
    {
        if (!jumping)
        {
            // The start block runs only on the first call of a leap. It also syncs currentState so
            // Update's entry logic does not fire again.
            jumping = true;
            jumpTimer = 0;
            ChangeState(SlimeStates.jump);
            currentState = myState;
            anim.SetTrigger(animTriggerJump);
        }

        edgeBool = false;
        wallBool = false;
        edgeBool |= Physics2D.Linecast(edgeCheck.transform.position, edgeCheck.transform.position, collisionMask);
        wallBool |= Physics2D.Linecast(wallCheck.transform.position, wallCheck.transform.position, collisionMask);

        // First jump phase (Sort of anticipation before jump move starts)
        if (jumpTimer <= 0.5f)
        {
            // Nothing happens in the first jump phase
        }

        // Second jump phase (Sort of forward moves to the sides)
        else if (jumpTimer > 0.5f && jumpTimer < 1.5f)
        {
            if (walkRight)
            {
                // Movement is along the slime's local right axis, so a leap also works from a wall
                // or ceiling orientation.
                transform.position += transform.right * 7 * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
                Vector2 localScale = new Vector2(1, 1);
                transform.localScale = localScale;
            }
            else
            {
                transform.position -= transform.right * 7 * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
                Vector2 localScale = new Vector2(-1, 1);
                transform.localScale = localScale;
            }
        }

        // Third jump phase (Downwards phase)
        else
        {
            transform.position -= transform.up * 5 * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
            if (walkRight)
            {
                Vector2 localScale = new Vector2(1, 1);
                transform.localScale = localScale;
            }
            else
            {
                Vector2 localScale = new Vector2(-1, 1);
                transform.localScale = localScale;
            }
        }

        // Checking if there is an edge in front of the slime in third jump phase
        if (edgeBool && jumpTimer > 1.5f)
        {
            // Ground under the edge check after 1.5 s does not land the slime; it kills it.
            // Landing only comes from the branch below it.
            Die(false);
        }

        // Checking if there is a wall in front of the slime in third jump phase
        else if (wallBool && jumpTimer < 1.5f)
        {
            // Meeting a wall in the forward phase kills the slime.
            Die(false);
        }

        // Checking if there is ground below in third jump phase
        else if (edgeBool)
        {
            // The else chain means this branch runs only when jumpTimer is exactly 1.5 s, with
            // ground under the edge check and no wall.
            jumping = false;
            jumpTimer = 0f;
            ChangeState(SlimeStates.land);
        }

        // The timer is scaled by the global slowdown, like the movement, so a slowed leap keeps
        // its shape.
        jumpTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    public override void CheckIfInsideCamera()
    {
        base.CheckIfInsideCamera();

        // If the slime is in jump state and outside camera, the slime dies
        if (myState == SlimeStates.jump && enemyState == EnemyBaseManager.EnemyStates.outsideCamera)
        {
            // A leap that carries the slime out of view kills it, so no jump is left hanging off
            // screen.
            Die(false);
        }
    }

    /// <summary>
    /// Method for handling movement and checks when in walk state
    /// </summary>
    private void Walking()
    {
        // rotationDelay counts down every walk frame, but nothing shown here reads it.
        rotationDelay -= Time.deltaTime;

        // Bool for checking if there is a wall in front of the slime
        wallBool = false;

        // Bool for checking if there is an edge in front of the slime
        edgeBool = false;

        // Bool for checking if the slime can stick to a wall
        bool stickableWallBool = false;

        // Bool for knowing if the slime needs to change direction
        bool anotherWallCloseBelowEdgeBool = false;

        // Checking raw collisions from wall and edge checks, and also checking if the slime can stick to a wall
        wallBool |= Physics2D.Linecast(wallCheck.transform.position, wallCheck.transform.position, collisionMask);
        edgeBool |= Physics2D.Linecast(edgeCheck.transform.position, edgeCheck.transform.position, collisionMask);
        stickableWallBool |= Physics2D.Linecast(stickableWallCheck.transform.position, stickableWallCheck.transform.position, collisionMask);
        anotherWallCloseBelowEdgeBool |= Physics2D.Linecast(anotherWallCloseBelowEdgeCheck.transform.position, anotherWallCloseBelowEdgeCheck.transform.position, collisionMask);


        // If the position of the wall check transform's position in screen space is off
        // screen and the camera is not moving, then the enemy changes direction
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(wallCheck.transform.position);
        if (screenPoint.x < 0 || screenPoint.x > Screen.width ||
            screenPoint.y < offScreenOffsetY || screenPoint.y > Screen.height - offScreenOffsetY)
        {
            if (CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal
                && CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical)
            {
                ChangeDirection();
                FlipMe();
                // Returning right after turning skips the wall and edge checks for the frame with
                // the old facing.
                return;
            }
        }

        // If there is a possibility that the slime could stick to a wall
        if (stickableWallBool)
        {
            // If the slime is walking to the right, rotate it 90 degrees to the right
            if (walkRight)
            {
                transform.Rotate(0, 0, 90);
                // Turning onto a wall shifts the slime by -0.85 up and ±0.8 right along its new
                // axes. This places it on the new surface.
                transform.position += transform.up * -0.85f + transform.right * 0.8f;
            }

            // If the slime is walking to the left, rotate it 90 degrees to the left
            else
            {
                transform.Rotate(0, 0, -90);
                transform.position += transform.up * -0.85f + transform.right * -0.8f;
            }
        }

        // If there is a wall in front of the slime to stop it from walking
        else if (wallBool)
        {
            // The wall turn is skipped whenever a stickable wall is found, so climbing takes
            // priority.
            ChangeDirection();
            FlipMe();
        }        

        // If there is no ground below the edge check, the slime will trun around
        if (edgeBool == false)
        {
            // Checking if there is a wall below the edge check, and if so, the slime turns around
            if (anotherWallCloseBelowEdgeBool)
            {
                // A wall just under the edge means a step, not a corner to wrap around, so the
                // slime turns back.
                ChangeDirection();
                FlipMe();
            }

            // Since there was no ground below the edge check, the slime will rotate downwards
            else if (walkRight)
            {
                // Rolling over an outside corner turns the slime -90 or +90 degrees according to
                // facing, then snaps it onto the surface.
                transform.Rotate(0, 0, -90);
                AlignWithGround();
            }

            // Since there was no ground below the edge check, the slime will rotate downwards
            else
            {
                transform.Rotate(0, 0, 90);
                AlignWithGround();
            }
        }
    }

    /// <summary>
    /// Method for aligning the slime to any object
    /// </summary>
    private void AlignWithGround()
    {
        // If the ground below edgecheck is null then there is no ground below anymore
        if (Physics2D.Linecast(transform.position, transform.position, alignmentMask).collider == null)
        {
            // This needs at least two alignment points. The hit point along the line between them
            // becomes the new position.
            RaycastHit2D hit = Physics2D.Linecast(alignmentCheckForEdge[0].position, alignmentCheckForEdge[1].position, alignmentMask);
            Debug.DrawLine(alignmentCheckForEdge[0].position, alignmentCheckForEdge[1].position);
            if (hit.collider != null)
            {
                Debug.DrawLine(hit.point, hit.point);
                Debug.Log(hit.point);
                transform.position = hit.point;
            }
        }
    }

    /// <summary>
    /// Method for looking if player is sensed. If so then current enemy state is set to sprint state
    /// </summary>
    private void LookForPlayer()
    {
        // If in walk state and the enemy is on the ground
        if (myState != SlimeStates.walk || transform.rotation != Quaternion.Euler(0f, 0f, 0f))
        {
            return;
        }

        bool playerSensed = false;

        // Checking if player is sensed
        playerSensed |= Physics2D.Linecast(transform.position, playerCheck.position, 1 << LayerMask.NameToLayer("Player"));

        if (playerSensed)
        {
            if (ignorePlayer)
                return;
            // myState is set directly without ChangeState, so Update's sprint entry block sets the
            // animator instead.
            myState = SlimeStates.sprint;
        }
    }

    /// <summary>
    /// Method for changing state
    /// </summary>
    /// <param name="newState"></param>
    public void ChangeState(SlimeStates newState)
    {
        if (newState != SlimeStates.walk)
        {
            // Every state other than walk clears the walk bool, so the animator leaves walk
            // whatever the new state is.
            anim.SetBool(animBoolWalk, false);
        }
        else
        {
            anim.SetBool(animBoolWalk, true);
        }

        myState = newState;
    }

    /// <summary>
    /// The method that plays the correct audio when slime is in mid jump
    /// </summary>
    public void TriggerJumpSound()
    {
        SoundEffectManager.instance.PlaySound(jumpSound, SettingsManager.instance.soundEffectVolume);
    }

    /// <summary>
    /// Base method for moving slime
    /// </summary>
    void LateUpdate()
    {
        // Movement happens in LateUpdate, after Update has made the turn and state decisions for
        // the frame.
        switch (enemyState)
        {
            // When the enemy is in normal state
            case EnemyBaseManager.EnemyStates.normal:
                switch (myState)
                {
                    // When the enemy is in walk state
                    // A move script for the slime when in walk state
                    case SlimeStates.walk:
                        if (walkRight)
                        {
                            transform.position += transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
                            Vector2 localScale = new Vector2(1, 1);
                            // Local scale x of +1 or -1 mirrors the sprite to match the direction
                            // of travel.
                            transform.localScale = localScale;
                        }
                        else
                        {
                            transform.position -= transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
                            Vector2 localScale = new Vector2(-1, 1);
                            transform.localScale = localScale;
                        }
                        break;

                    // When the enemy is in sprint state
                    case SlimeStates.sprint:
                        // Normal sprint script for slime
                        if (walkRight)
                        {
                            transform.position += transform.right * sprintSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
                            Vector2 localScale = new Vector2(1, 1);
                            transform.localScale = localScale;
                        }
                        else
                        {
                            transform.position -= transform.right * sprintSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
                            Vector2 localScale = new Vector2(-1, 1);
                            transform.localScale = localScale;
                        }
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Base method for checking if the slime collides with the enemy trigger
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Layer 11 is treated as the player. The hit is skipped while ignorePlayer or
        // colliderCooldown is set.
        if (collision.gameObject.layer == 11)
        {
            if (ignorePlayer || colliderCooldown)
                return;
            pl_Health.instance.TakeDamage(1);
        }
    }

    public void BeforeCameraSwipe()
    {
        // The empty state matches no case in Update or LateUpdate, so the slime stays still during
        // the swipe.
        ChangeState(SlimeStates.empty);
        jumping = false;
        walkRight = startDirection;
        if (enemyState == EnemyBaseManager.EnemyStates.outsideCamera)
        {
            walkRight = startDirection;
            // walkRight is set to startDirection both before and inside this branch.
            FlipMe();
        }
    }

    public void AfterCameraSwipe()
    {
        ChangeState(SlimeStates.walk);
        jumping = false;
        CheckIfInsideCamera();
        walkRight = startDirection;
        // After a swipe the slime always walks again in its start direction, with any leap
        // cancelled.
        FlipMe();
    }

    /// <summary>
    /// States diagram for slime
    /// </summary>
    public enum SlimeStates
    {
        walk,
        dead,
        sprint,
        jump,
        land,
        empty
    }
}
