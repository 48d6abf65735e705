/*
 * Drives a second body that reads the same Rewired input as the main character but only walks and
 * jumps while the shared pl_States state is duplicateState; in any other state it is tinted grey
 * and stays idle. Update reads the axes, then runs wall checks, grounding and jump input, slope
 * probing, ladder climbing and gravity flipping. FixedUpdate caps falling speed and applies jump
 * velocity. LateUpdate moves the transform directly and sets rigidbody constraints. FixedUpdate
 * and LateUpdate act on flags that Update wrote earlier (jumpBtn, grounded, coyoteJump, collWall,
 * slopeInfront, slopeBehind), and the ladder trigger callbacks switch climbing on and off.
 */
using UnityEngine;
using Rewired;

public class GhostDuplicate : MonoBehaviour
{	
	private InputManager inputMng;
	private pl_States plStates;
	
    [Header("Movement")]
    public float movementSpeed = 3f;
    public float airMovement = 2.5f;
    public float jumpForce = 6f;
    /// <summary>
    /// Seconds of held jump during which upward velocity keeps being applied; jumpTimer is compared
    /// against it, so 0.5 allows up to half a second of rise.
    /// </summary>
    public float jumpHeight = 0.5f;
    /// <summary>
    /// True once the landing sound has played; cleared while airborne, so the first grounded frame
    /// after a fall plays the land sound exactly once.
    /// </summary>
    private bool landSfxBool = true;
    public float climbSpeed = 6f;

    private Player rewiredPlayer;
    private int horizontalInt, jumpInt, verticalInt;

    private Animator anim;

    private Rigidbody2D myRigid;
    private SpriteRenderer sprRen;
    /// <summary>
    /// Ground speed captured in Start; PushLogic restores movementSpeed from it after air or push
    /// speeds have overwritten it.
    /// </summary>
    private float storedMovementSpeed;
    /// <summary>
    /// Working jump force used by FixedUpdate; set to 0 while climbing and reset from jumpForce in
    /// LeaveLadder.
    /// </summary>
    private float myJumpForce;
    private float jumpTimer;
    /// <summary>
    /// Time since the jump started. The ground linecast is skipped while it is at most 0.03, so the
    /// ground still under the feet does not cancel the takeoff, and jump state is only reset on
    /// ground once it passes 0.05. Start sets it to 1 so grounding works from the first frame.
    /// </summary>
    private float jumpDelay;
    /// <summary>
    /// Seconds since last grounded; a jump press is still accepted while this is below 0.07 (coyote
    /// time).
    /// </summary>
    private float coyoteJump;
    public Transform[] wallChecks;
    public Transform[] aboveChecks;
    public Transform behindWallCheck;
    public Transform pushCheck;
    private GenericBlockScript pushingBlock;
    private RaycastHit2D pushHit;
    /// <summary>
    /// Last facing written in LateUpdate: x is 1 or -1 and y copies the scale y. It is the zero
    /// vector until the first horizontal move, so slope probes then use no forward offset.
    /// </summary>
    private Vector2 localX;
    private Vector2 deltaMove;
    private Vector2 groundLeftVector;
    private Vector2 groundRightVector;
    /// <summary>
    /// Distance the ground line is lowered while on a slope, so the check still reaches the slanted
    /// surface.
    /// </summary>
    private float slopeGroundFloat = 0f;
    public Transform[] groundChecks;
    public LayerMask walkableLayers;
    public bool jumping;
    private bool collWall, jumpBtnDwn, jumpBtn, groundAbove;
    public bool grounded, upsideDown;

    private LadderScript selectedLadder;
    private bool ladderTopIsBelow = false;
    public bool climbing;
    private float verMove;
    private float horMove;
    /// <summary>
    /// Ladder cooldown counted down each frame in PlayerClimbing; grabbing and voluntarily leaving
    /// both need it at or below 0. Set to 0.3 on grab and 0.1 on leave.
    /// </summary>
    private float gripDelay;

    [Header("Audio Files")]
    public AudioFiles jump;
    public AudioFiles land;
    private bool slopeInfront;
    private bool slopeBehind;


    void Start()
    {
		// InputManager assigns its instance in Awake, so it is available here when both objects
		// exist at load.
		inputMng = InputManager.instance;
		plStates = pl_States.instance;

        rewiredPlayer = inputMng.rewiredPlayer;
        horizontalInt = inputMng.horizontalInt;
        verticalInt = inputMng.verticalInt;
        jumpInt = inputMng.aButton;

        anim = GetComponent<Animator>();

        myRigid = GetComponent<Rigidbody2D>();
        sprRen = GetComponent<SpriteRenderer>();
        myJumpForce = jumpForce;
        storedMovementSpeed = movementSpeed;
        jumpDelay = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        verMove = rewiredPlayer.GetAxis(verticalInt);
        horMove = rewiredPlayer.GetAxis(horizontalInt);
        // Grey by default each frame and switched to white only in duplicateState, so the body
        // reads as inactive in every other state.
        sprRen.color = Color.grey;

        if (plStates.state == pl_States.ZoeStates.duplicateState)
        {
            PlayerHorizontalMovement();
            PlayerJump();
            // Runs after PlayerJump, so the slope lowering of the ground line uses the slope flags
            // from the previous frame.
            SlopeCheck();
            sprRen.color = Color.white;
        }

        if (plStates.state != pl_States.ZoeStates.cheatState && plStates.state == pl_States.ZoeStates.duplicateState)
        {
            PlayerClimbing();
            UpsideDown();
        }

        // Using the staff cancels any jump in progress; jumpDelay 0.06 re-enables the ground check
        // and the grounded reset right away.
        if (plStates.state == pl_States.ZoeStates.usingStaff)
        {
            jumping = false;
            jumpTimer = 0;
            jumpDelay = 0.06f;
            anim.SetBool("Jumping", false);
        }
    }

    void PlayerHorizontalMovement()
    {
        // Only sets the wall flag, the animation and the camera flip; the actual displacement
        // happens in LateUpdate.
        collWall = false;
        // The wall linecast is skipped when a slope is ahead, otherwise the rising ground would
        // count as a wall and block walking up it.
        if (!slopeInfront)
        {
            collWall = collWall || Physics2D.Linecast(wallChecks[0].transform.position, wallChecks[1].transform.position, walkableLayers.value);
        }

        if ((horMove > 0.1f && verMove > -0.5f) || (horMove < -0.1f && verMove > -0.5f))
        {
            anim.SetFloat("Movement", 1);
        }
        else
        {
            anim.SetFloat("Movement", 0);
        }

        // Input pointing against the current facing, e.g. localX.x == -1 with horMove 0.5, resets
        // the camera's flippedDelay.
        if (horMove > 0.1f && localX.x == -1)
        {
            CameraScript.instance.flippedDelay = 0;
        }
        else if (horMove < -0.1f && localX.x == 1)
        {
            CameraScript.instance.flippedDelay = 0;
        }

    }

    /// <summary>
    /// Flips the body vertically and reverses gravity together; FixedUpdate multiplies the jump by
    /// localScale.y so jumps go away from the current floor.
    /// </summary>
    void UpsideDown()
    {

        if (upsideDown)
        {
            transform.localScale = new Vector2(transform.localScale.x, -1);
            myRigid.gravityScale = -5f;
        }
        else
        {
            transform.localScale = new Vector2(transform.localScale.x, 1);
            myRigid.gravityScale = 5f;
        }
    }

    void PlayerJump()
    {
        jumpBtn = rewiredPlayer.GetButton(jumpInt);
        bool btnUp = rewiredPlayer.GetButtonUp(jumpInt);
        jumpBtnDwn = rewiredPlayer.GetButtonDown(jumpInt);

        grounded = false;
        if (slopeInfront || slopeBehind)
        {
            slopeGroundFloat = 1f;
        }
        else
        {
            slopeGroundFloat = 0f;
        }
        // Ground line runs between the two groundChecks, lowered by slopeGroundFloat (1 unit on a
        // slope).
        groundLeftVector = new Vector2(groundChecks[0].position.x, groundChecks[0].position.y - slopeGroundFloat);
        groundRightVector = new Vector2(groundChecks[1].position.x, groundChecks[1].position.y - slopeGroundFloat);

        groundAbove = false;
        groundAbove = groundAbove || Physics2D.Linecast(aboveChecks[0].position, aboveChecks[1].position, walkableLayers.value);


        if (jumpDelay > 0.03f)
        {
            // Not evaluated during the first 0.03 s of a jump, so grounded stays false while
            // leaving the floor.
            grounded = grounded || Physics2D.Linecast(groundLeftVector, groundRightVector, walkableLayers.value);
        }

        anim.SetBool("Grounded", grounded);

        Debug.DrawLine(groundLeftVector, groundRightVector, Color.yellow);

        if (grounded == true)
        {
            coyoteJump = 0f;
        }
        else
        {
            coyoteJump += Time.deltaTime;
        }

        if (grounded == true && jumpDelay > 0.05f)
        {
            jumping = false;
            jumpTimer = 0f;
            anim.SetBool("Jumping", false);
        }

        if (grounded == true && landSfxBool == false)
        {
            landSfxBool = true;
            SoundEffectManager.instance.PlaySound(land, SettingsManager.instance.soundEffectVolume);
        }

        // A jump starts on press when grounded or within 0.07 s of leaving the ground, unless the
        // stick is held down. Example: walking off an edge and pressing 0.05 s later gives
        // coyoteJump 0.05 < 0.07, so the jump is taken.
        if ((jumpBtnDwn && grounded == true && verMove > -0.1f) ||
            (jumpBtnDwn && verMove > -0.1 && coyoteJump < 0.07f))
        {
            jumping = true;
            grounded = false;
            jumpDelay = 0f;
            SoundEffectManager.instance.PlaySound(jump, SettingsManager.instance.soundEffectVolume);
            landSfxBool = false;
        }
        // Releasing the button ends the rise early; if airborne, jumpDelay 0.06 lets the next
        // ground contact reset jump state immediately.
        if (btnUp == true)
        {
            jumping = false;
            jumpTimer = 0f;
            if (grounded == false)
            {
                jumpDelay = 0.06f;
            }
            anim.SetBool("Jumping", false);
        }
        // Pressing jump while holding down casts 1 unit along transform.right on the
        // LadderTopPlayerCheck layer and asks any CloudTiles hit to change its layer.
        if (jumpBtnDwn && verMove < -0.1f)
        {
            RaycastHit2D hit = Physics2D.Raycast(groundChecks[0].transform.position, transform.right, 1f, 1 << LayerMask.NameToLayer("LadderTopPlayerCheck"));
            if (hit.collider != null)
            {
                if (hit.collider.gameObject.GetComponent<CloudTiles>() != null)
                {
                    hit.collider.gameObject.GetComponent<CloudTiles>().ChangeLayer();
                }
            }
        }
        // While the button stays held and jumpTimer has not passed jumpHeight, the timers advance;
        // FixedUpdate applies the velocity under the same conditions plus no ceiling above.
        if ((jumpBtn && jumpTimer <= jumpHeight && jumping == true && verMove > -0.1f && grounded == false) ||
            (jumpBtn && jumpTimer <= jumpHeight && jumping == true && verMove > -0.1f && coyoteJump < 0.07f))
        {
            anim.SetTrigger("JumpButton");
            anim.SetBool("Jumping", true);
            jumpTimer += Time.deltaTime;
            jumpDelay += Time.deltaTime;
        }

        if (grounded == false)
        {
            landSfxBool = false;
        }
    }

    void PlayerClimbing()
    {
        // Cleared each frame and recomputed only when not climbing; OnTriggerStay2D reads it to
        // refuse grabbing upward from a ladder top under the feet.
        ladderTopIsBelow = false;
        anim.SetBool("ClimbState", climbing);
        gripDelay -= Time.deltaTime;

        if (climbing == true)
        {
            if (selectedLadder != null)
            {
                // Locks x to 1.1 units right of the ladder's origin while keeping the current
                // height.
                Vector2 posX = new Vector2(selectedLadder.transform.position.x + 1.1f, transform.position.y);
                transform.position = posX;
            }

            if (verMove > 0.1f)
            {
                transform.position += transform.up * climbSpeed * Time.deltaTime;
                anim.SetFloat("Climbing", 1);
            }
            // Climbing down stops once grounded, which also sets the climb animation to idle
            // below.
            if (verMove < -0.1f && grounded == false)
            {
                transform.position -= transform.up * climbSpeed * Time.deltaTime;
                anim.SetFloat("Climbing", 1);
            }


            if (verMove < 0.1f && verMove > -0.1f || grounded == true)
            {
                anim.SetFloat("Climbing", 0);
            }

            // Horizontal input or a jump press lets go of the ladder, but only after gripDelay has
            // run out, so the grab input cannot release it at once.
            if ((horMove > 0.1f && gripDelay <= 0) || (horMove < -0.1f && gripDelay <= 0) || (jumpBtnDwn && gripDelay <= 0))
            {
                LeaveLadder();
            }
        }
        if (climbing == false)
        {
            ladderTopIsBelow = ladderTopIsBelow || Physics2D.Linecast(groundChecks[0].transform.position, groundChecks[1].transform.position, 1 << LayerMask.NameToLayer("LadderTopPlayerCheck"));
        }    
    }

    void OnTriggerStay2D(Collider2D other)
    {
        // Grabbing needs a Ladder-tagged trigger, not already climbing, the cooldown expired, not
        // cheatState and not upside down.
        if (other.CompareTag("Ladder") == true && climbing == false && gripDelay <= 0 && plStates.state != pl_States.ZoeStates.cheatState && upsideDown == false)
        {
            // Pressing up grabs only when no ladder top lies below; pressing down grabs anywhere,
            // which lets the body climb down from a ladder top.
            if ((verMove > 0.1f && ladderTopIsBelow == false) || verMove < -0.1f)
            {
                climbing = true;
                selectedLadder = other.gameObject.GetComponent<LadderScript>();
                selectedLadder.ChangeLayerOnTop();
                // Position is frozen so physics does not move the body; climbing moves the
                // transform directly.
                myRigid.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX;
                myJumpForce = 0;
                // The shared state is switched to climbing only outside duplicateState.
                if (plStates.state != pl_States.ZoeStates.duplicateState)
                {
                    plStates.ChangeState(pl_States.ZoeStates.climbing);
                }
                gripDelay = 0.3f;
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Ladder") == true && plStates.state != pl_States.ZoeStates.cheatState)
        {
            LeaveLadder();
        }
    }

    /// <summary>
    /// Restores physics to rotation-only freezing and the normal jump force; gripDelay 0.1 blocks
    /// an immediate regrab from OnTriggerStay2D.
    /// </summary>
    void LeaveLadder()
    {
        climbing = false;
        myRigid.constraints = RigidbodyConstraints2D.None;
        myRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
        gripDelay = 0.1f;
        myJumpForce = jumpForce;
        if (plStates.state != pl_States.ZoeStates.duplicateState)
        {
            plStates.ChangeState(pl_States.ZoeStates.navigating);
        }
    }
    
    void FixedUpdate()
    {
        Vector2 relativeVelocity = transform.InverseTransformDirection(myRigid.velocity);

        // Caps speed at 19 whenever the body is not rising in its own local frame, e.g. velocity
        // (0, -25) becomes (0, -19).
        if (myRigid.velocity.magnitude > 19f && relativeVelocity.y <= 0f)
        {
            myRigid.velocity = myRigid.velocity.normalized * 19f;
        }
        if (plStates.state == pl_States.ZoeStates.duplicateState)
        {
            if ((jumpBtn && jumpTimer <= jumpHeight && jumping == true && verMove > -0.1f && grounded == false && groundAbove == false)
                || ((coyoteJump < 0.07f && jumpBtn && jumpTimer <= jumpHeight && jumping == true && verMove > -0.1f && groundAbove == false)))
            {
                // Sets x velocity to 0 and y to scale y times jump force, e.g. -6 when upside down
                // with force 6. Walking still works because LateUpdate moves the transform, not
                // the velocity.
                myRigid.velocity = new Vector2(0, transform.localScale.y * myJumpForce);
            }
        }
    }

    void LateUpdate()
    {
        if (plStates.state == pl_States.ZoeStates.duplicateState)
        {
            // On a slope both axes are frozen so gravity cannot slide the body; position then
            // changes only through the transform moves below.
            if (slopeInfront || slopeBehind)
            {
                myRigid.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionX;
            }
            else
            {
                myRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            // Between two slopes the body is lifted by half the move speed per second.
            if (slopeInfront && slopeBehind)
            {
                transform.position += transform.up * (movementSpeed/2f) * Time.deltaTime;
            }
        }

        if (plStates.state == pl_States.ZoeStates.duplicateState)
        {

            if (horMove > 0.1f && verMove > -0.5f)
            {

                if (collWall == false)
                {
                    // Each frame moves speed*deltaTime along facing; on a slope ahead it also
                    // rises by half that, and on a slope behind it drops by 2/7 of speed. Example:
                    // speed 3, deltaTime 0.02 gives 0.06 forward, 0.03 up or about 0.017 down.
                    transform.position += transform.right * movementSpeed * Time.deltaTime;
                    if (slopeInfront)
                    {
                        transform.position += transform.up * ((movementSpeed / 2f) * Time.deltaTime);                        
                    }
                    if (slopeBehind)
                    {
                        transform.position -= transform.up * ((2f * (movementSpeed / 7f)) * Time.deltaTime);
                    }                   

                }
                localX = new Vector2(1, transform.localScale.y);
                transform.localScale = localX;
                PushLogic((int)localX.x);
            }

            if (horMove < -0.1 && verMove > -0.5f)
            {

                if (collWall == false)
                {
                    transform.position -= transform.right * movementSpeed * Time.deltaTime;
                    if (slopeInfront)
                    {
                        transform.position += transform.up * ((movementSpeed / 2f) * Time.deltaTime);
                    }
                    if (slopeBehind)
                    {
                        transform.position -= transform.up * ((2f * (movementSpeed / 7f)) * Time.deltaTime);
                    }

                }

                localX = new Vector2(-1, transform.localScale.y);
                transform.localScale = localX;
                PushLogic((int)localX.x);
            }

            // With no horizontal input, PushLogic(0) releases any block being pushed and restores
            // the normal speed.
            if (horMove < 0.1f && horMove > -0.1f && verMove > -0.5f)
            {
                PushLogic(0);
            }
        }
    }
    /// <summary>
    /// Forces the animator into idle, grounded values; the physics state is left as it is.
    /// </summary>
    public void StopMovement()
    {
        anim.SetFloat("Movement", 0);
        anim.SetBool("Grounded", true);
    }

    /// <summary>
    /// Casts a short ray from pushCheck for direction 1 or -1, or from the body's position for 0,
    /// and latches the first GenericBlockScript it hits. The block is kept until the cast hits
    /// nothing or direction is 0; then it is stopped and movementSpeed reverts to airMovement or
    /// the stored ground speed. While a pushable block is held, the body moves at the block's
    /// pushSpeed and passes it the direction.
    /// </summary>
    void PushLogic(int myDirection)
    {
        if (myDirection == 1)
        {
            pushHit = Physics2D.Raycast(pushCheck.position, transform.right, 0.1f);
        }
        if (myDirection == -1)
        {
            pushHit = Physics2D.Raycast(pushCheck.position, transform.right, -0.1f);
        }
        if (myDirection == 0)
        {
            pushHit = Physics2D.Raycast(transform.position, transform.right, -0.1f);
        }

        if (pushHit.collider != null)
        {
            if (pushHit.collider.gameObject.GetComponent<GenericBlockScript>() != null)
            {
                if (pushingBlock == null)
                {
                    pushingBlock = pushHit.collider.gameObject.GetComponent<GenericBlockScript>();
                }
            }
        }

        if (pushHit.collider == null || myDirection == 0)
        {
            if (grounded == false)
            {
                movementSpeed = airMovement;
            }
            else
            {
                movementSpeed = storedMovementSpeed;
            }
            if (pushingBlock != null)
            {
                pushingBlock.StopBlockAndNextBlock();
            }
            pushingBlock = null;
            anim.SetBool("Pushing", false);
        }

        if (pushingBlock != null && pushingBlock.canBePushed == true)
        {
            movementSpeed = pushingBlock.pushSpeed;
            pushingBlock.pushDirection = myDirection;
            anim.SetBool("Pushing", true);
        }
    }

    /// <summary>
    /// Probes only when ground lies within 2 units below and no jump is active. Each side uses two
    /// short upward casts 0.2 units beyond a wall check, one at that check's height and one 0.9
    /// above it. A hit on the low cast only, on something that is not a GenericBlockScript, marks a
    /// slope; blocks count as walls for pushing instead.
    /// </summary>
    void SlopeCheck()
    {
        slopeInfront = false;
        slopeBehind = false;

        Vector2 posLine = new Vector2(transform.position.x, transform.position.y - 2f);
        Debug.DrawLine(transform.position, posLine, Color.magenta);

        RaycastHit2D hitGround = Physics2D.Raycast(transform.position, -Vector2.up, 2f, walkableLayers.value);
        if (hitGround.collider != null && jumping == false)
        {
            Vector2 firstUpLine = new Vector2(wallChecks[1].position.x + 0.2f*localX.x, wallChecks[1].position.y + 0.9f);
            RaycastHit2D hit1Up = Physics2D.Raycast(firstUpLine, Vector2.up, 0.1f, walkableLayers.value);
            Vector2 secondUpLine = new Vector2(wallChecks[1].position.x + 0.2f*localX.x, wallChecks[1].position.y);
            RaycastHit2D hit2Up = Physics2D.Raycast(secondUpLine, Vector2.up, 0.1f, walkableLayers.value);

            if (hit1Up.collider == null && hit2Up.collider != null && jumping == false && hit2Up.collider.gameObject.GetComponent<GenericBlockScript>() == null)
            {
                slopeInfront = true;
            }

            // The behind probe uses behindWallCheck and offsets opposite to the facing.
            Vector2 firstUpBLine = new Vector2(behindWallCheck.position.x - 0.2f * localX.x, behindWallCheck.position.y + 0.9f);
            RaycastHit2D hit1BUp = Physics2D.Raycast(firstUpBLine, Vector2.up, 0.1f, walkableLayers.value);
            Vector2 secondUpBLine = new Vector2(behindWallCheck.position.x - 0.2f * localX.x, behindWallCheck.position.y);
            RaycastHit2D hit2BUp = Physics2D.Raycast(secondUpBLine, Vector2.up, 0.1f, walkableLayers.value);

            if (hit1BUp.collider == null && hit2BUp.collider != null && jumping == false && hit2BUp.collider.gameObject.GetComponent<GenericBlockScript>() == null)
            {
                slopeBehind = true;
            }

        }

    }


}
