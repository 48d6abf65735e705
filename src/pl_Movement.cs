/*
 * Drives a 2D platformer character every frame. It reads the Rewired axes and jump button, then,
 * depending on the state held by pl_States, handles horizontal input and crouching, slope probing,
 * platform following, wall and spike checks, jumping, dashing, ladders, hanging and the tangled
 * struggle. Update decides intent and sets shared flags such as grounded, jumping, collWall,
 * slopeInfront, slopeBehind and climbing; FixedUpdate caps fall speed and applies the held-jump
 * velocity from those flags; LateUpdate then writes walking, slope, dash and platform movement
 * straight into transform.position. During dash, hanging and climbing the Rigidbody2D position is
 * frozen so gravity does not fight those transform moves. Water, upside-down gravity, block
 * pushing and the assist air spawn swap speeds, jump values, gravity and sprites on top of this
 * loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rewired;

public class pl_Movement : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake so other components can reach it from their Start; if
    /// several copies awaken, the last one wins.
    /// </summary>
    public static pl_Movement instance;

    private InputManager inputMng;
    private pl_States plStates;
    /// <summary>
    /// The Rewired player and the axis and button ids are copied from InputManager once in Start,
    /// so InputManager.instance must already be set when this Start runs.
    /// </summary>
    Player rewiredPlayer;
    private int horizontalInt;
    private int jumpInt;
    private int verticalInt;

    [Header("Movement")]
    public float movementSpeed = 3;
    /// <summary>
    /// Crouching shrinks the box collider to 1x1 with its centre at -0.8; standing restores 1x2.3
    /// at -0.1, and PlayerHorizontalMovement also sets an x offset of 0.06 when standing.
    /// </summary>
    private Vector2 crouchSize = new Vector2(1f, 1f);
    private Vector2 standSize = new Vector2(1f, 2.3f);
    private float crouchOffsettY = -0.8f;
    private float standOffsettY = -0.1f;
    public float airMovement = 2.5f;
    [HideInInspector] public Animator anim;
    [HideInInspector] public Rigidbody2D myRigid;
    BoxCollider2D myCol;
    /// <summary>
    /// Walking speed captured in Start, because movementSpeed itself is overwritten with air, water
    /// or block push speeds and needs this value to return to on the ground.
    /// </summary>
    float storedMovementSpeed;
    public bool crouching;
    public float jumpForce = 6;
    /// <summary>
    /// Jump velocity actually applied in FixedUpdate; it is jumpForce on land, waterJumpForce in
    /// water and 0 while on a ladder.
    /// </summary>
    private float myJumpForce;
    public float jumpHeight = 0.23f;
    /// <summary>
    /// Longest time in seconds the jump button may be held to keep rising; jumpTimer is compared
    /// against it.
    /// </summary>
    private float myJumpHeight;
    /// <summary>
    /// Seconds the current jump has been held, grown by deltaTime while rising; putting it at or
    /// past myJumpHeight ends the rise, which is how ceilings and the water surface cut a jump
    /// short.
    /// </summary>
    public float jumpTimer;
    /// <summary>
    /// Time since takeoff. It is set to 0 on a jump and grows only in the held-jump branch, so the
    /// ground linecast is ignored until it passes 0.03 s and a landing clears the jump only after
    /// 0.05 s; releasing in the air sets it to 0.06 so both checks resume at once. Start seeds it
    /// with 1.
    /// </summary>
    public float jumpDelay;
    /// <summary>
    /// Seconds spent off the ground, zeroed while grounded; a jump press is still accepted while it
    /// is under 0.07 s.
    /// </summary>
    private float coyoteJump;
    public Transform[] wallChecks;
    public Transform[] aboveChecks;
    public Transform behindWallCheck;
    public Transform pushCheck;
    GenericBlockScript pushingBlock;
    RaycastHit2D pushHit;
    Vector2 deltaMove;
    Vector2 groundLeftVector;
    Vector2 groundRightVector;
    public Vector2 localX;
    /// <summary>
    /// Extra depth, 1 on slopes and 0 otherwise, by which the ground linecast is lowered so a
    /// sloped floor still registers.
    /// </summary>
    float slopeGroundFloat;
    public Transform[] groundChecks;
    public LayerMask walkableLayers;
    public bool jumping;
    public bool pushing;
    public bool collWall;
    private bool jumpBtnDwn;
    private bool jumpBtn;
    private bool groundAbove;
    public bool grounded;
    public bool upsideDown;
    public GameObject landDust;
    /// <summary>
    /// True once a landing has been handled; cleared on every airborne frame so landing sound and
    /// dust fire once per touchdown.
    /// </summary>
    bool landSfxBool = true;
    public float timeSinceLastDialog;
    public float tangledTimer;
    public float climbSpeed = 6;
    /// <summary>
    /// Position of the object stood on at the last sample; LateUpdate adds the change since then to
    /// the player, so a moving platform carries the player along.
    /// </summary>
    private Vector3 lastPlatformPosition = Vector3.zero;
    private Vector3 currentPlatformDelta = Vector3.zero;
    /// <summary>
    /// Seconds airborne in the current fall; a landing after 1.2 s or more is a high landing with
    /// dust and the heavier sound. Being above 0 on the first grounded frame is also what lets the
    /// attack-landing check in PlayerJump fire.
    /// </summary>
    private float landDustTimer;
    private float inputBuffer;
    /// <summary>
    /// Counts down from 0.5 s; walk, climb, jump and normal land sounds are skipped until it goes
    /// negative.
    /// </summary>
    private float audioFirstDelay = 0.5f;
    LadderScript selectedLadder;
    public bool climbing;
    public float verMove;
    public float horMove;
    public float gripDelay;
    public float ladderToDashDelay;
    public Transform ladderPushCheck;
    [HideInInspector]
    public Transform currentPlatform;

    [Header("Audio Files")]
    public AudioFiles jump;
    public AudioFiles land;
    public AudioFiles highLand;
    public AudioFiles dash;
    public AudioFiles walk;
    public AudioFiles climb;
    [HideInInspector] public AudioSource jumpSoundFile;

    [Header("Water Variables")]
    public bool inWater;
    public float waterJumpHeight;
    public float waterJumpForce;
    public float waterMovementSpeed;
    public float waterAirMovementSpeed;
    public float waterGravity;
    public GameObject myBreatheTrigger;
    public int waterMaxFallSpeed = 5;
    /// <summary>
    /// Raised while the head is submerged in water and consumed on the first frame out of water to
    /// pre-spend part of the next held jump.
    /// </summary>
    private bool justWentOutFromWaterSurfaceTrigger;
    /// <summary>
    /// Percentage of jumpHeight written into jumpTimer when leaving the water surface.
    /// </summary>
    [SerializeField] private float waterSurfaceTimerPercentageSet = 75;

    [Header("Dash Variables")]
    public float dashTimer;
    public float maxDashTime = 1.5f;
    public float dashSpeed = 15f;
    public bool dashed;
    [SerializeField] ObjectPool dashSparkPool;
    [SerializeField] GameObject dashSpark;
    [SerializeField] Transform[] dashSparkSpawnPositions;
    /// <summary>
    /// Index and counter together walk dashSparkSpawnPositions in order from a random start; see
    /// SpawnDashSpark.
    /// </summary>
    int dashSparkSpawnIndex;
    int dashSparkCounter;

    [Header("Hanging Variables")]
    public Transform hangingObject;
    public GameObject myHangingTrigger;
    public float hangingDelay;
    public bool blueActive;
    public bool greenActive;

    [Header("Assist Variables")]
    public SpriteRenderer assistSpriteAir;

    [Header("WARNING, THIS SHOULD BE PLACED TO FALSE AT ALL TIMES AND IS ONLY USED AS A BAD FIX")]
    public bool dontPlayLandSoundDuringEvent;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        inputMng = InputManager.instance;
        plStates = pl_States.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        horizontalInt = inputMng.horizontalInt;
        verticalInt = inputMng.verticalInt;
        jumpInt = inputMng.aButton;
        anim = GetComponent<Animator>();
        myRigid = GetComponent<Rigidbody2D>();
        myCol = GetComponent<BoxCollider2D>();
        // Effective jump values start as the inspector values and are swapped later for water or
        // climbing.
        myJumpForce = jumpForce;
        storedMovementSpeed = movementSpeed;
        myJumpHeight = jumpHeight;
        // A jumpDelay above 0.05 lets ground contact count normally from the first frame.
        jumpDelay = 1;
        // The pool is built at runtime from the dashSpark prefab, replacing any pool value held in
        // the serialized field.
        dashSparkPool = new ObjectPool(dashSpark, null); 
    }

    void Update()
    {
        // Decremented without limit, so after the first half second it stays negative and stops
        // gating sounds.
        audioFirstDelay -= Time.deltaTime;
        verMove = rewiredPlayer.GetAxis(verticalInt);
        horMove = rewiredPlayer.GetAxis(horizontalInt);

        // Zeroing the axes stops movement and crouch, but PlayerJump still reads the jump button
        // itself and rejects jump starts with the same CheckDisabledInput test.
        if (plStates.CheckDisabledInput() == true)
        {
            verMove = 0;
            horMove = 0;
        }

        // Horizontal handling, slope probing and platform tracking run only in navigating,
        // climbing and takeDamage and never during the magic circle's recharge; staff and magic
        // use are added in the next block so they still get wall checks and jumping.
        if (plStates.state == pl_States.ZoeStates.navigating || plStates.state == pl_States.ZoeStates.climbing || plStates.state == pl_States.ZoeStates.takeDamage)
        {
            if (plStates.state != pl_States.ZoeStates.duplicateState && pl_MagicCircle.instance.rechargeActive == false)
            {
                PlayerHorizontalMovement();
                SlopeCheck();
                FollowObjectBelow();
            }
        }

        if (plStates.state == pl_States.ZoeStates.navigating || plStates.state == pl_States.ZoeStates.climbing || plStates.state == pl_States.ZoeStates.takeDamage || plStates.state == pl_States.ZoeStates.usingStaff || plStates.state == pl_States.ZoeStates.usingMagic)
        {
            if (plStates.state != pl_States.ZoeStates.duplicateState && pl_MagicCircle.instance.rechargeActive == false)
            {
                CheckCollisionOnWalls();
                PlayerJump();
            }
        }

        // In event and circleMagic states only ground detection and landing effects run, so
        // scripted falls still land with animation and sound.
        if (plStates.state == pl_States.ZoeStates.eventState || plStates.state == pl_States.ZoeStates.circleMagic)
        {
            JumpManagementDuringEvent();
        }

        // Ladder handling and the land or water jump values are kept current in every state except
        // cheat, menu and dialog.
        if (plStates.state != pl_States.ZoeStates.cheatState && plStates.state != pl_States.ZoeStates.menu && plStates.state != pl_States.ZoeStates.dialog)
        {
            PlayerClimbing();
            if (inWater == false)
            {
                SetJumpWhenNotInWater();
            }
            else 
            {
                SetJumpWhenInWater();
            }
        }

        // While tangled, the timer drains by frame time, and each key press drains 0.1 more and
        // lifts the player 0.1 units; at zero the state returns to navigating. Example: 1 s on the
        // timer with five presses ends after about 0.5 s, 0.5 units higher. Any other state clears
        // the timer and the animation flag.
        if (plStates.state == pl_States.ZoeStates.tangled)
        {
            anim.SetBool("tangledBool", true);
            tangledTimer -= Time.deltaTime;
            if (Input.anyKeyDown)
            {
                tangledTimer -= 0.1f;
                transform.position += Vector3.up * 0.1f;
            }
            if (tangledTimer <= 0)
            {
                anim.SetBool("tangledBool", false);
                anim.SetTrigger("TriggerIdle");
                pl_States.instance.ChangeState(pl_States.ZoeStates.navigating);
            }
        }
        else
        {
            anim.SetBool("tangledBool", false);
            tangledTimer = 0;
        }

        // While hanging, PlayerJump still runs so a jump press can let go, and the body is pinned
        // below the hanging object each frame: 0.9 units left of it when facing right, 0.1 left
        // when facing left, and 1 unit down in both cases.
        if (plStates.state == pl_States.ZoeStates.hanging)
        {
            PlayerJump();
            if (hangingObject != null)
            {
                anim.SetBool("Hanging", true);
                if (localX.x == 1) transform.position = new Vector2(hangingObject.transform.position.x - 0.9f, hangingObject.transform.position.y - 1);
                else transform.position = new Vector2(hangingObject.transform.position.x - 0.1f, hangingObject.transform.position.y - 1);
            }
        }
        // Counts down to zero; PlayerJump sets it to 0.4 when letting go of a hang.
        if (hangingDelay > 0)
        {
            hangingDelay -= Time.deltaTime;
        }

        // Unscaled time, so the short ladder-to-dash lock expires even when the time scale
        // changes.
        ladderToDashDelay -= Time.unscaledDeltaTime;

        // Dash timing, trigger following and slope spike checks run every frame regardless of
        // state; Dashing itself acts only in the dash state.
        Dashing();

        ManageExtraTriggersWhenClimbing();

        CheckSpikeCollisionOnFloorWhileInSlope();
    }

    /// <summary>
    /// Keeps the breathe and hanging trigger objects on the player; the hanging trigger is enabled
    /// on navigating frames and disabled while climbing, and other states leave it as it was.
    /// </summary>
    private void ManageExtraTriggersWhenClimbing()
    {
        myBreatheTrigger.transform.position = transform.position;
        myHangingTrigger.transform.position = transform.position;

        if (plStates.state == pl_States.ZoeStates.navigating)
        {
            myHangingTrigger.SetActive(true);
        }
        if (plStates.state == pl_States.ZoeStates.climbing)
        {
            myHangingTrigger.SetActive(false);
        }
    }

    /// <summary>
    /// Writes the hanging state directly, bypassing ChangeState, and freezes both position axes so
    /// gravity cannot pull the body away; Update pins the position only while hangingObject is set.
    /// </summary>
    public void EnterHangingState()
    {
        hangingDelay = 0;
        plStates.state = pl_States.ZoeStates.hanging;
        myRigid.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX;
        anim.SetBool("Dashing", false);
    }
    /// <summary>
    /// Linecasts between the two wallChecks points to set collWall, which blocks horizontal
    /// movement in LateUpdate. The test is skipped when a slope is ahead, so a slope is not read as
    /// a wall. A hit whose parent is named Spikes or AM-Spikes costs 1 damage; with ironFeet,
    /// damage only happens when a second line to a point 1 unit above the lower check also hits, so
    /// low spikes are ignored. A wall also snaps the body flush unless wallOnSlope is set.
    /// </summary>
    void CheckCollisionOnWalls()
    {
        collWall = false;
        RaycastHit2D hit = new RaycastHit2D();
        if (!slopeInfront)
        {
            hit = Physics2D.Linecast(wallChecks[0].transform.position, wallChecks[1].transform.position, walkableLayers.value);
            if (hit != false)
            {
                if (hit.transform.parent != null)
                {
                    if (hit.transform.parent.name == "AM-Spikes" || hit.transform.parent.name == "Spikes")
                    {
                        if (pl_MagicCircle.instance.specialMagicState == pl_MagicCircle.SpecialMagicStates.ironFeet)
                        {
                            float divergeY = 1.0f;
                            Vector2 wallChecks1CheckY = new Vector2(wallChecks[1].transform.position.x, wallChecks[1].transform.position.y + divergeY);
                            RaycastHit2D hit2 = Physics2D.Linecast(wallChecks[0].transform.position, wallChecks1CheckY, walkableLayers.value);
                            if (hit2 != false)
                            {
                                Debug.Log("Damaged by spike on wall, with ironfeet");
                                pl_Health.instance.TakeDamage(1);
                            }
                            else
                            {
                                Debug.Log("Didnt get damaged by spike on wall, with ironfeet");
                            }                           
                        }
                        else 
                        {
                            pl_Health.instance.TakeDamage(1);
                            Debug.Log("Damaged by spike on wall, no ironfeet");
                        }
                        collWall = true;
                    }
                }
                collWall = true;
            }
        }
        // If the wall is a block more than 1 unit below the player, coyote time is zeroed so a
        // jump press at its edge stays valid. Example: block at y 2, player at y 3.5 gives 3 <
        // 3.5, which qualifies.
        if (collWall == true)
        {
            GenericBlockScript newBlock = hit.transform.GetComponent<GenericBlockScript>();
            if (newBlock != null)
            {
                if (newBlock.transform.position.y + 1f < transform.position.y)
                {
                    coyoteJump = 0;
                }
            }
        }

        if (collWall == true && wallOnSlope == false)
        {
            AlignWithWall();
        }           
    }

    /// <summary>
    /// On each side where a slope is flagged, probes the point 0.1 above that ground check and
    /// deals 1 damage when the collider's parent or grandparent is named Spikes or AM-Spikes.
    /// ironFeet and the dash state both prevent the damage. The behind probe is skipped once the
    /// front one has dealt damage, so this method costs at most 1 point per frame.
    /// </summary>
    void CheckSpikeCollisionOnFloorWhileInSlope()
    {
        bool takingSpikeDamage = false;
        if (slopeInfront == true)
        {
            Vector2 wallChecks1ChecK = new Vector2(groundChecks[1].transform.position.x, groundChecks[1].transform.position.y + 0.1f);
            RaycastHit2D hit = Physics2D.Linecast(wallChecks1ChecK, wallChecks1ChecK, walkableLayers.value);
            if (hit != false)
            {
                if (pl_MagicCircle.instance.specialMagicState != pl_MagicCircle.SpecialMagicStates.ironFeet && plStates.state != pl_States.ZoeStates.dash)
                {
                    if (hit.transform.parent != null)
                    {
                        if (hit.transform.parent.name == "AM-Spikes" || hit.transform.parent.name == "Spikes")
                        {
                            Debug.Log("Taking damage");
                            pl_Health.instance.TakeDamage(1);
                            takingSpikeDamage = true;
                        }
                        else if (hit.transform.parent.parent != null)
                        {
                            if (hit.transform.parent.parent.name == "AM-Spikes" || hit.transform.parent.parent.name == "Spikes")
                            {
                                Debug.Log("Taking damage");
                                pl_Health.instance.TakeDamage(1);
                                takingSpikeDamage = true;
                            }
                        }
                    }
                }
            }
        }
        if (slopeBehind == true && takingSpikeDamage == false)
        {
            Vector2 wallChecks0Check = new Vector2(groundChecks[0].transform.position.x, groundChecks[0].transform.position.y + 0.1f);
            RaycastHit2D hit = Physics2D.Linecast(wallChecks0Check, wallChecks0Check, walkableLayers.value);
            if (hit != false)
            {
                if (pl_MagicCircle.instance.specialMagicState != pl_MagicCircle.SpecialMagicStates.ironFeet && plStates.state != pl_States.ZoeStates.dash)
                {
                    if (hit.transform.parent != null)
                    {
                        if (hit.transform.parent.name == "AM-Spikes" || hit.transform.parent.name == "Spikes")
                        {
                            Debug.Log("Taking damage");
                            pl_Health.instance.TakeDamage(1);
                        }
                        else if (hit.transform.parent.parent != null)
                        {
                            if (hit.transform.parent.parent.name == "AM-Spikes" || hit.transform.parent.parent.name == "Spikes")
                            {
                                Debug.Log("Taking damage");
                                pl_Health.instance.TakeDamage(1);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Casts 1 unit forward on the Ground layer from 1.1 units below the centre, with that offset
    /// flipped by the vertical scale, and moves the body back against its facing by the horizontal
    /// gap between the hit and wallChecks[0]. Example: facing right, hit at x 10.3 and
    /// wallChecks[0] at x 10.5 give a 0.2 shift left.
    /// </summary>
    void AlignWithWall()
    {
        RaycastHit2D hit = Physics2D.Raycast(transform.position + Vector3.down * 1.1f * transform.localScale.y, Vector2.right * transform.localScale.x, 1f,LayerMask.GetMask("Ground"));
        if (hit.collider)
        {
            float dist = Vector2.Distance(hit.point, new Vector2(wallChecks[0].position.x, hit.point.y));
            if (dist > 0)
            {
                transform.position -= Vector3.right * transform.localScale.x * dist;
            }
        }
    }

    /// <summary>
    /// Runs the wall check, then sets the Movement animation, crouching and the camera's flip delay
    /// from the stick; the position changes themselves happen in LateUpdate.
    /// </summary>
    void PlayerHorizontalMovement()
	{
        CheckCollisionOnWalls();

        //Movement VFX & Animation on x axis
        if (((horMove > 0.5f && verMove > -0.5f) || (horMove < -0.5f) && verMove > -0.5f))
        {
            // Movement is 1 when the stick is past 0.5 either way and not held down past -0.5.
            anim.SetFloat("Movement",1);
        }
        else
        {
            anim.SetFloat("Movement",0);
        }

        // Holding down cancels the jumping flag and shows the crouch pose, but the collider only
        // shrinks when grounded. The standing box bottom sits at -0.1 - 2.3/2 = -1.25 and the
        // crouch box bottom at -0.8 - 1/2 = -1.3, so lifting the body 0.05 keeps the feet level;
        // standing up drops it by the same amount.
        if (verMove < -0.5f && pl_MagicCircle.instance.rechargeActive == false)
        {
            jumping = false;
            anim.SetBool("Crouch",true);
            if (crouching == false && grounded)
            {
                myCol.size = crouchSize;
                myCol.offset = new Vector2(0, crouchOffsettY);
                transform.position = new Vector2(transform.position.x, transform.position.y + 0.05f);

                // PushLogic(0) lets go of any block being pushed.
                PushLogic(0);
                crouching = true;
            }
        }
        else
        {
            anim.SetBool("Crouch",false);
            if (crouching == true)
            {
                myCol.size = standSize;
                myCol.offset = new Vector2(0.06f, standOffsettY);
                transform.position = new Vector2(transform.position.x, transform.position.y - 0.05f);
            }
            crouching = false;
        }

        // Pressing against the current facing zeroes the camera's flippedDelay.
        if (horMove > 0.5f && localX.x == -1)
        {
            CameraScript.instance.flippedDelay = 0;
        }
        else if (horMove < -0.5f && localX.x == 1)
        {
            CameraScript.instance.flippedDelay = 0;
        }
    }
    
    /// <summary>
    /// Plays the clip at the settings volume, except in the cheat state or during the first half
    /// second; the climb variant below follows the same rule.
    /// </summary>
    public void PlayWalkSound()
    {
        if (pl_States.instance.state != pl_States.ZoeStates.cheatState && audioFirstDelay < 0)
        {
            SoundEffectManager.instance.PlaySound(walk, SettingsManager.instance.soundEffectVolume);
        }
    }

    public void PlayClimbSound()
    {
        if (pl_States.instance.state != pl_States.ZoeStates.cheatState && audioFirstDelay < 0)
        {
            SoundEffectManager.instance.PlaySound(climb, SettingsManager.instance.soundEffectVolume);
        }
    }

    /// <summary>
    /// Flips the sprite vertically and sets gravity to -5 when upside down, or restores scale 1 and
    /// gravity 5. Because it runs on every frame out of water, it also undoes the water gravity of
    /// 2. FixedUpdate multiplies jump force by localScale.y, so upside-down jumps push downward.
    /// </summary>
    void UpsideDown()
    {
        if (upsideDown == true)
        {
            transform.localScale = new Vector2(transform.localScale.x, -1);
            myRigid.gravityScale = -5;
        }
        else
        {
            transform.localScale = new Vector2(transform.localScale.x, 1);
            myRigid.gravityScale = 5;
        }
    }

    private void SetJumpWhenInWater()
    {        
        myRigid.gravityScale = 2;
        //if water is coming down from ceiling
        if(myRigid.velocity.y > 0)myJumpHeight = waterJumpHeight;
        myJumpForce = waterJumpForce;

        // The surface flag is only raised when not crouching and not in event or dialog, so
        // leaving the water in those cases gives a full-length jump.
        if (pl_Health.instance.headInWater == true && crouching == false && plStates.state != pl_States.ZoeStates.eventState && plStates.state != pl_States.ZoeStates.dialog)
        {
            justWentOutFromWaterSurfaceTrigger = true;
        }
    }

    private void SetJumpWhenNotInWater()
    {
        SetExtraJumpTimeIfLeavingWaterSurface();
        myJumpHeight = jumpHeight;
        myJumpForce = jumpForce;
        UpsideDown();
    }

    /// <summary>
    /// Example with jumpHeight 0.23 and the default 75: jumpTimer becomes 0.23 / 100 * 75 = 0.1725,
    /// leaving about 0.0575 s of held rise.
    /// </summary>
    void SetExtraJumpTimeIfLeavingWaterSurface()
    {
        if (justWentOutFromWaterSurfaceTrigger == true)
        {
            jumpTimer = jumpHeight / 100 * waterSurfaceTimerPercentageSet;
            justWentOutFromWaterSurfaceTrigger = false;
        }
    }

    /// <summary>
    /// Ground and landing part of PlayerJump for scripted states. grounded comes from the ground
    /// linecast alone, lowered by the last slopeGroundFloat; landDustTimer grows while airborne; a
    /// touchdown after 1.2 s of air plays dust, the Land trigger and the high sound, and otherwise
    /// the normal sound. This method never clears landSfxBool or landDustTimer, so their values
    /// carry back into PlayerJump.
    /// </summary>
    void JumpManagementDuringEvent()
    {
        grounded = false;
        groundLeftVector = new Vector2(groundChecks[0].position.x, groundChecks[0].position.y - slopeGroundFloat);
        groundRightVector = new Vector2(groundChecks[1].position.x, groundChecks[1].position.y - slopeGroundFloat);
        grounded |= Physics2D.Linecast(groundLeftVector, groundRightVector, walkableLayers.value);
        if (grounded == false)
        {
            landDustTimer += Time.deltaTime;
        }
        anim.SetBool("Grounded", grounded);

        //so when u land u go to idle or move animation again
        if (grounded == true && landSfxBool == false)
        {
            landSfxBool = true;
            if (landDustTimer >= 1.2f)
            {
                Vector2 landDustPlacement = new Vector2(transform.position.x, wallChecks[1].position.y);
                Instantiate(landDust, landDustPlacement, Quaternion.identity);
                anim.SetTrigger("Land");
                if (dontPlayLandSoundDuringEvent == false)
                {
                    SoundEffectManager.instance.PlaySound(highLand, SettingsManager.instance.soundEffectVolume);
                }
                jumpSoundFile = null;
            }
            else if (audioFirstDelay < 0)
            {
                if (dontPlayLandSoundDuringEvent == false)
                {
                    SoundEffectManager.instance.PlaySound(land, SettingsManager.instance.soundEffectVolume);
                }
                jumpSoundFile = null;
            }
        }
    }

    /// <summary>
    /// Core of jumping, called from Update. The order matters: ground and ceiling probes, speed
    /// choice, landing effects, jump start, release, drop-through and bubble actions, the held-jump
    /// timer, and finally the air dash, which shares the jump button. The upward velocity is
    /// applied in FixedUpdate from the flags set here.
    /// </summary>
    void PlayerJump()
    {
        //When ground check collides
        jumpBtn = rewiredPlayer.GetButton(jumpInt);
        // Button states are stored in fields so FixedUpdate and PlayerClimbing see the same
        // values.
        bool jumpBtnUp = rewiredPlayer.GetButtonUp(jumpInt);
        jumpBtnDwn = rewiredPlayer.GetButtonDown(jumpInt);
        inputBuffer += Time.deltaTime;
        grounded = false;

        //Set groundSlopeVector if zoe is on a slopfloor
        if (slopeInfront == true || slopeBehind == true)slopeGroundFloat = 1;
        else slopeGroundFloat = 0;

        groundLeftVector = new Vector2(groundChecks[0].position.x, groundChecks[0].position.y - slopeGroundFloat);
        groundRightVector = new Vector2(groundChecks[1].position.x, groundChecks[1].position.y - slopeGroundFloat);

        // A ceiling between the two aboveChecks sets jumpTimer to its limit; FixedUpdate also
        // refuses the upward push while groundAbove is true, and the next held frame takes
        // jumpTimer past the limit.
        groundAbove = false;
        groundAbove |= Physics2D.Linecast(aboveChecks[0].position, aboveChecks[1].position, walkableLayers.value);

        if (groundAbove == true)
        {
            jumpTimer = myJumpHeight;
        }

        // Ground is ignored for 0.03 s after takeoff so feet still touching the floor do not
        // cancel the jump.
        if (jumpDelay > .03f)
        {
            grounded |= Physics2D.Linecast(groundLeftVector, groundRightVector, walkableLayers.value);
        }

        //if on slope

        if (slopeInfront == true || slopeBehind == true)
        {
            grounded = true;
        }
        // Rising while jumping always counts as airborne, even on a slope.
        if (myRigid.velocity.y > 0 && jumping == true)
        {
            grounded = false;
        }

        anim.SetBool("Grounded", grounded);

        // Skipped while pushing, because PushLogic has set movementSpeed to the block's push
        // speed.
        if (pushingBlock == null) //MovementSpeed logic
        {
            if (grounded == false)
            {
                if (inWater == false)
                {
                    movementSpeed = airMovement;
                }
                else
                {
                    movementSpeed = waterAirMovementSpeed;
                }
            }
            else
            {
                if (inWater == false)
                {
                    movementSpeed = storedMovementSpeed;
                }
                else
                {
                    movementSpeed = waterMovementSpeed;
                }
            }
        }

        Debug.DrawLine(groundLeftVector, groundRightVector, Color.red);
        // Only after 0.05 s of jump time does ground contact clear the jump flag, timer and
        // Jumping animation.
        if (grounded == true && jumpDelay > 0.05f)
        {
            jumping = false;
            jumpTimer = 0;
            anim.SetBool("Jumping", false);
        }

        if (grounded == true && landSfxBool == false)
        {
            landSfxBool = true;
            if (landDustTimer >= 1.2f)
            {
                Vector2 landDustPlacement = new Vector2(transform.position.x, wallChecks[1].position.y);
                Instantiate(landDust, landDustPlacement, Quaternion.identity);
                anim.SetTrigger("Land");
                SoundEffectManager.instance.PlaySound(highLand, SettingsManager.instance.soundEffectVolume);
                jumpSoundFile = null;
            }
            else if (audioFirstDelay < 0)
            {
                SoundEffectManager.instance.PlaySound(land, SettingsManager.instance.soundEffectVolume);
                jumpSoundFile = null;
            }
        }

        // Landing during an attack: after more than 0.2 s of attackTimer the attack ends and the
        // state returns to navigating; before that, an air staff swing is replaced by the ground
        // swing at the same normalized time, so it continues without restarting.
        if (pl_AttackMagic.instance.attackTimer > 0.2f && landDustTimer > 0 && grounded == true)
        {
            pl_AttackMagic.instance.attacking = false;
            pl_States.instance.ChangeState(pl_States.ZoeStates.navigating);
        }
        else if (pl_AttackMagic.instance.attackTimer <= 0.2f && landDustTimer > 0 && grounded == true)
        {
            if (anim.GetCurrentAnimatorStateInfo(0).IsName("SwingStaff_Air"))
            { 
                anim.Play("SwingStaff", -1, anim.GetCurrentAnimatorStateInfo(0).normalizedTime);
            }
        }

        // Touching ground clears coyote time, air time and the used dash.
        if (grounded == true)
        {
            coyoteJump = 0;
            landDustTimer = 0;
            dashed = false;
        }
        else
        {
            coyoteJump += Time.deltaTime;
            landDustTimer += Time.deltaTime;
        }

        if (jumpBtnDwn)
        {
            inputBuffer = 0;
        }

        // A jump starts on a press when grounded, within 0.07 s of leaving ground, or while
        // hanging; holding down past -0.5 blocks the first two, since down plus jump is used for
        // drop-through and bubbles. Disabled input or staff use returns from the whole method,
        // which also skips release, drop-through and dash handling for that frame.
        if (((jumpBtnDwn && grounded == true && verMove > -0.5f) && pl_MagicCircle.instance.rechargeActive == false)
        || ((jumpBtnDwn && verMove > -0.5f && coyoteJump < .07) && pl_MagicCircle.instance.rechargeActive == false) 
        || ((hangingObject != null && jumpBtnDwn) && pl_MagicCircle.instance.rechargeActive == false))
        {
            if (plStates.CheckDisabledInput() == true || plStates.state == pl_States.ZoeStates.usingStaff)
            {
                return;
            }
            // Jumping off a spike floor without ironFeet costs 1 damage.
            RaycastHit2D hit = Physics2D.Linecast(groundLeftVector, groundRightVector, walkableLayers.value);
            if (hit != false)
            {
                if (hit.transform.parent != null && pl_MagicCircle.instance.specialMagicState != pl_MagicCircle.SpecialMagicStates.ironFeet)
                {
                    if (hit.transform.parent.name == "AM-Spikes" || hit.transform.parent.name == "Spikes")
                    {
                        Debug.Log("Damaged by spike on floor, no ironfeet");
                        pl_Health.instance.TakeDamage(1);
                    }
                }
            }

            jumping = true;
            grounded = false;
            // Restarts the takeoff grace window described on the jumpDelay field.
            jumpDelay = 0;
            if (audioFirstDelay < 0)
            {
                jumpSoundFile = SoundEffectManager.instance.PlaySound(jump, SettingsManager.instance.soundEffectVolume);
            }
            landSfxBool = false;
            // Jumping from a hang clears it, restores navigating and leaves only rotation frozen
            // so gravity works again; hangingDelay starts at 0.4.
            if(hangingObject != null)
            {
                plStates.state = pl_States.ZoeStates.navigating;
                anim.SetBool("Hanging", false);
                hangingObject = null;
                hangingDelay = 0.4f;

                myRigid.constraints = RigidbodyConstraints2D.None;
                myRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
            }
        }

        // Releasing ends the rise at once; in the air jumpDelay becomes 0.06 so ground checks
        // apply on the next frame.
        if (jumpBtnUp)
        {
            jumping = false;
            jumpTimer = 0;
            if (grounded == false)
            {
                jumpDelay = .06f;
            }
            anim.ResetTrigger("JumpButton");
            anim.SetBool("Jumping", false);
        }

        // Down plus jump on a CloudTiles collider in the LadderTopPlayerCheck layer between the
        // ground checks calls its ChangeLayer.
        if (jumpBtnDwn && verMove < -0.5f)
        {
            RaycastHit2D cloudHit = Physics2D.Linecast(groundChecks[0].transform.position, groundChecks[1].transform.position, 1 << LayerMask.NameToLayer("LadderTopPlayerCheck"));
            if (cloudHit.collider != null)
            {
                if (cloudHit.collider.gameObject.GetComponent<CloudTiles>() != null)
                {
                    cloudHit.collider.gameObject.GetComponent<CloudTiles>().ChangeLayer();
                }
            }
        }

        // Down plus jump on a Ground-layer bubble: a green bubble turns the magic circle green;
        // any other bubble turns it blue only when skillBubbleOne is 1. In both cases the bubble's
        // DestroyBubble coroutine is started on this component.
        if (jumpBtnDwn && verMove < -0.5f)
        {
            RaycastHit2D bubbleHit = Physics2D.Linecast(groundChecks[0].transform.position, groundChecks[1].transform.position, 1 << LayerMask.NameToLayer("Ground"));
            if (bubbleHit.collider != null)
            {
                if (bubbleHit.collider.gameObject.GetComponent<BubbleScript>() != null)
                {
                    BubbleScript newBubble = bubbleHit.collider.gameObject.GetComponent<BubbleScript>();

                    if (!newBubble.inGreenBubbleState && InventoryManager.instance.skillBubbleOne == 1)
                    {
                        blueActive = true;
                        pl_MagicCircle.instance.TurnBlue(true);
                    }
                    if (newBubble.inGreenBubbleState)
                    {
                        greenActive = true;
                        pl_MagicCircle.instance.TurnGreen(true);                        
                    }
                    StartCoroutine(bubbleHit.collider.gameObject.GetComponent<BubbleScript>().DestroyBubble());
                }
            }
        }

        // While the button is held within the height limit, jumpTimer and jumpDelay grow by frame
        // time; the second branch keeps this running inside the coyote window even when grounded
        // is true. Example: with myJumpHeight 0.23 at 60 frames per second, the rise lasts about
        // 14 frames.
        if (jumpBtn && jumpTimer <= myJumpHeight && jumping == true && verMove > -0.5f && grounded == false && pl_MagicCircle.instance.rechargeActive == false)
        {
            anim.SetTrigger("JumpButton");
            anim.SetBool("Jumping", true);
            jumpTimer += Time.deltaTime;
            jumpDelay += Time.deltaTime;
        }
        else if (jumpBtn && jumpTimer <= myJumpHeight && jumping == true && verMove > -0.5f && coyoteJump < .07 && pl_MagicCircle.instance.rechargeActive == false)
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

        // A press in the air after the jump button was released starts a dash, once per airtime,
        // when the feather is owned and the ladder lock has expired; staff, damage and magic
        // states block it.
        if (grounded == false && jumpBtnDwn && jumping == false && dashed == false && hangingObject == null && InventoryManager.instance.feather == 1 && ladderToDashDelay <= 0)
        {
            if (plStates.state == pl_States.ZoeStates.usingStaff || plStates.state == pl_States.ZoeStates.takeDamage || plStates.state == pl_States.ZoeStates.usingMagic)
            {
                return;
            }
            dashTimer = 0;
            dashed = true;
            anim.SetBool("Dashing", true);
            plStates.state = pl_States.ZoeStates.dash;
            SoundEffectManager.instance.PlaySound(dash, SettingsManager.instance.soundEffectVolume);
        }
    }

    /// <summary>
    /// In the dash state the wall check runs, both position axes stay frozen while LateUpdate moves
    /// the body, and the dash cancels after maxDashTime. Example with the defaults: 15 units per
    /// second for 1.5 s covers up to 22.5 units.
    /// </summary>
    void Dashing()
    {
        switch (plStates.state)
        {
            case pl_States.ZoeStates.dash:
                CheckCollisionOnWalls();
                dashTimer += Time.deltaTime;
                myRigid.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX;
                if (dashTimer >= maxDashTime)
                {
                    CancelDash();
                }
                break;
        }      
    }

    /// <summary>
    /// Ends a dash: constraints return to rotation-only so gravity resumes, and the state is forced
    /// to navigating; the variant below does the same but leaves the state alone.
    /// </summary>
    public void CancelDash()
    {
        anim.SetBool("Dashing", false);
        dashTimer = 0;
        myRigid.constraints = RigidbodyConstraints2D.None;
        myRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
        plStates.state = pl_States.ZoeStates.navigating;
    }

    public void CancelDashWithoutStateChange()
    {
        anim.SetBool("Dashing", false);
        dashTimer = 0;
        myRigid.constraints = RigidbodyConstraints2D.None;
        myRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    /// <summary>
    /// Each round of Length calls starts at a random index, then spawns at the current index and
    /// advances it with wraparound, so every position is used once per round. Example with 3
    /// positions and a random start of 2: spawns go 2, 0, 1, then a new random start.
    /// </summary>
    void SpawnDashSpark()
    {
        //Spawn the spark here
        if (dashSparkCounter == 0)
        {
            dashSparkSpawnIndex = Random.Range(0, dashSparkSpawnPositions.Length);
        }
        dashSparkCounter++;
        if (dashSparkCounter >= dashSparkSpawnPositions.Length)
        {
            dashSparkCounter = 0;
        }
        dashSparkPool.SpawnObject(dashSparkSpawnPositions[dashSparkSpawnIndex].position);
        dashSparkSpawnIndex++;
        if (dashSparkSpawnIndex  >= dashSparkSpawnPositions.Length)
        {
            dashSparkSpawnIndex = 0;
        }
    }

    /// <summary>
    /// Updates the ClimbState animation and grip timer every frame. While climbing, outside
    /// circleMagic, it snaps x to 1 unit right of the ladder, resets facing, clears the used dash
    /// and holds the dash lock at 0.02 s, which only starts running out after leaving the ladder.
    /// </summary>
    void PlayerClimbing()
    {
        anim.SetBool("ClimbState",climbing);
        gripDelay -= Time.deltaTime;
        if (climbing == true && plStates.state != pl_States.ZoeStates.circleMagic)
        {
            landDustTimer = 0;
            ladderToDashDelay = 0.02f;
            dashed = false;
            if (selectedLadder != null)
            {
                Vector2 ladderPos = new Vector2(selectedLadder.transform.position.x + 1, transform.position.y);
                transform.position = ladderPos;
                transform.localScale = Vector3.one;
            }

            // Up past 0.8 climbs at climbSpeed; down past -0.8 descends only while not grounded,
            // so reaching the floor stops the descent.
            if (verMove > 0.8f)
            {
                transform.position += transform.up * climbSpeed * Time.deltaTime;
                anim.SetFloat("Climbing",1);
            }
            else if (verMove < -0.8f && grounded == false)
            {
                transform.position -= transform.up * climbSpeed * Time.deltaTime;
                anim.SetFloat("Climbing",1);
            }
            else if ((verMove < 0.8f && verMove > -0.8f)||grounded == true)
            {
                anim.SetFloat("Climbing",0);
            }
            else
            {
                anim.SetFloat("Climbing",0);
            }

            // Once gripDelay has expired, sideways input with the vertical stick inside ±0.8, or a
            // jump press, lets go.
            if (horMove > 0.5f && gripDelay <= 0 && (verMove > -0.8f && verMove < 0.8f)|| (horMove < -0.5f && gripDelay <= 0 && (verMove > -0.8f && verMove < 0.8f)|| jumpBtnDwn && gripDelay <= 0))
            {
                LeaveLadder();
            }
        }
    }

    /// <summary>
    /// selectedLadder is recorded on every qualifying overlap before the stick test, which is what
    /// DelayedPutZoeOnLadder waits for. A grab needs up with the ladder top above the player, or
    /// down while airborne or standing above the top.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Ladder") && climbing == false && gripDelay <= 0 && plStates.state != pl_States.ZoeStates.cheatState && upsideDown == false && plStates.state != pl_States.ZoeStates.dash && plStates.state != pl_States.ZoeStates.circleMagic && pl_MagicCircle.instance.rechargeActive == false)
        {
            selectedLadder = other.gameObject.GetComponent<LadderScript>();
            if ((verMove > 0.8f && selectedLadder.ladderTop.transform.position.y > transform.position.y) || (verMove < -0.8f && (grounded == false || selectedLadder.ladderTop.transform.position.y < transform.position.y)))
            {
                PutZoeOnLadder();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Leaving the ladder trigger while climbing lets go, except in the cheat, dash and
        // circleMagic states.
        if (other.CompareTag("Ladder") && climbing == true && plStates.state != pl_States.ZoeStates.cheatState && plStates.state != pl_States.ZoeStates.dash && plStates.state != pl_States.ZoeStates.circleMagic)
        {            
                LeaveLadder();
        }
    }

    /// <summary>
    /// Freezes the body so only transform moves apply while climbing, and sets gripDelay 0.3 so
    /// PlayerClimbing cannot let go straight away.
    /// </summary>
    void PutZoeOnLadder()
    {
        climbing = true;
        selectedLadder.ChangeLayerOnTop();
        myRigid.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX;
        myJumpForce = 0f;
        plStates.ChangeState(pl_States.ZoeStates.climbing);
        gripDelay = 0.3f;
    }

    /// <summary>
    /// Coroutine that holds the player 2 units above the assist start point at each end of frame
    /// until an overlap sets selectedLadder, then grabs that ladder.
    /// </summary>
    public IEnumerator DelayedPutZoeOnLadder()
    {
        while (selectedLadder == null)
        {
            transform.position = new Vector2(SaveManager.instance.assistPlayerStartX, SaveManager.instance.assistPlayerStartY + 2);
            yield return new WaitForEndOfFrame();
        }
        PutZoeOnLadder();
    }

    /// <summary>
    /// Leaving above the ladder top lifts the player to 1.25 units above it. gripDelay 0.2 keeps
    /// OnTriggerStay2D from grabbing again at once, and the jump force is restored. The state goes
    /// back to navigating unless a dialog is running.
    /// </summary>
    public void LeaveLadder()
    {
        if (climbing == true)
        {
            if (transform.position.y > selectedLadder.ladderTop.transform.position.y)
            {
                transform.position = new Vector2(transform.position.x, selectedLadder.ladderTop.transform.position.y + 1.25f);
            }
        }
        climbing = false;
        myRigid.constraints = RigidbodyConstraints2D.None;
        myRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
        gripDelay = 0.2f;
        myJumpForce = jumpForce;
        if (plStates.state != pl_States.ZoeStates.dialog)
        {
            plStates.ChangeState(pl_States.ZoeStates.navigating);
        }
        bool collisionOnTopLayer = false;
        // A point probe at ladderPushCheck against LadderTopLayer; when it touches while the stick
        // is pushed sideways, the same lift to the top plus 1.25 applies.
        collisionOnTopLayer |= Physics2D.Linecast(ladderPushCheck.position, ladderPushCheck.position, 1 << LayerMask.NameToLayer("LadderTopLayer"));

        //extra top ladder layer when going from top layer to non collision area
        if (collisionOnTopLayer == true && horMove > 0.5f || collisionOnTopLayer == true && horMove < -0.5f)
        {
            transform.position = new Vector2(transform.position.x, selectedLadder.ladderTop.transform.position.y + 1.25f);
        }
    }

    /// <summary>
    /// Runs on the physics step and uses the flags PlayerJump left in Update.
    /// </summary>
    void FixedUpdate()
	{
        // Speed is capped only when the body is not rising in its local frame, so upside-down
        // falls are capped too. Example on land: (0, -25) has magnitude 25, above 19, and becomes
        // (0, -19); the whole vector is scaled, so horizontal speed shrinks in proportion.
        Vector2 localVelocity = transform.InverseTransformDirection(myRigid.velocity);
        if (inWater == false)
        {
            if (myRigid.velocity.magnitude > 19 && localVelocity.y <= 0)
            {
                myRigid.velocity = myRigid.velocity.normalized * 19;
            }
        }
        else
        {
            if (myRigid.velocity.magnitude > waterMaxFallSpeed && localVelocity.y <= 0)
            {
                myRigid.velocity = myRigid.velocity.normalized * waterMaxFallSpeed;
            }
        }
        
        // Held jump: velocity is set, not added, to the jump force along local up with x zeroed,
        // on every physics step while the conditions hold. This gives a constant-speed rise that
        // stops at the time limit, on release or under a ceiling. Example: jumpForce 6 gives (0,
        // 6), or (0, -6) upside down.
        if (plStates.state == pl_States.ZoeStates.navigating || plStates.state == pl_States.ZoeStates.climbing || plStates.state == pl_States.ZoeStates.takeDamage || plStates.state == pl_States.ZoeStates.usingMagic || plStates.state == pl_States.ZoeStates.usingStaff)
        {
            if ((jumpBtn && jumpTimer <= myJumpHeight && jumping == true && verMove > -0.5f && grounded == false && groundAbove == false)
            || ((coyoteJump < .07 && jumpBtn && jumpTimer <= myJumpHeight&& jumping == true && verMove > -0.5f && groundAbove == false)))
            {
                myRigid.velocity = new Vector2(0, transform.localScale.y * myJumpForce);
            }
        }
    }

    private void LateUpdate()
    {
        // Rotation-only constraints are reapplied on flat ground while navigating and left alone
        // on slopes; with slopes on both sides the body rises by half the walking speed.
        if (plStates.state == pl_States.ZoeStates.navigating)
        {
            if (slopeInfront == true || slopeBehind == true)
            {
                    //no longer in use setting restraints of constrains
            }
            else
            {
                myRigid.constraints = RigidbodyConstraints2D.FreezeRotation;
            }

            if (slopeInfront == true && slopeBehind == true)
            {
                transform.position += transform.up * (movementSpeed / 2) * Time.deltaTime;
            }
        }
        
        //horizontal movement
        if (plStates.state == pl_States.ZoeStates.navigating || plStates.state == pl_States.ZoeStates.climbing || plStates.state == pl_States.ZoeStates.takeDamage)
		{
            // Right input moves at movementSpeed unless a wall or a wall on a slope blocks it; a
            // slope ahead adds half that speed upward and a slope behind subtracts a third
            // downward. Example at speed 3: 3 units per second right, plus 1.5 up or minus 1 down.
            // Crouching on the ground returns from LateUpdate, which also skips dash and platform
            // movement that frame.
            if (horMove > 0.5f && plStates.state != pl_States.ZoeStates.usingStaff && plStates.state != pl_States.ZoeStates.usingMagic && pl_MagicCircle.instance.rechargeActive == false && climbing == false)
            {
                if (grounded == true && verMove < -0.5f)
                {
                    return;
                }
                if (collWall != true && wallOnSlope != true)
                {
                    transform.position += transform.right * movementSpeed * Time.deltaTime;
                    if (slopeInfront == true)
                    {
                        transform.position += transform.up * (movementSpeed / 2) * Time.deltaTime;
                    }
                    if (slopeBehind == true)
                    {
                        transform.position -= transform.up * (2 * (movementSpeed / 6)) * Time.deltaTime;
                    }
                }
                // Facing and push handling update even when a wall blocks the move.
                localX = new Vector2(1, transform.localScale.y);
                transform.localScale = localX;
                PushLogic((int)localX.x);
            }
            // Same handling for left input, with the move and facing mirrored.
            if (horMove < -.5 && plStates.state != pl_States.ZoeStates.usingStaff && plStates.state != pl_States.ZoeStates.usingMagic && pl_MagicCircle.instance.rechargeActive == false && climbing == false)
            {
                if (grounded == true && verMove < -0.5f)
                {
                    return;
                }
                if (collWall != true && wallOnSlope != true)
                {
                    transform.position -= transform.right * movementSpeed * Time.deltaTime;
                    if (slopeInfront == true)
                    {
                        transform.position += transform.up * (movementSpeed / 2) * Time.deltaTime;
                    }
                    if (slopeBehind == true)
                    {
                        transform.position -= transform.up * (2 * (movementSpeed / 6)) * Time.deltaTime;
                    }
                }
                localX = new Vector2(-1, transform.localScale.y);
                transform.localScale = localX;
                PushLogic((int)localX.x);
            }
            // A stick in the dead zone lets go of any pushed block.
            if (horMove < 0.5f && horMove > -0.5f && verMove > -0.5f)
            {
                PushLogic(0);
            }
        }

        // Dash movement follows the facing at dashSpeed and stops at a wall.
        if (plStates.state == pl_States.ZoeStates.dash)
        {
            localX = new Vector2(transform.localScale.x, transform.localScale.y);
            if (collWall == false)
            {
                if (localX.x == 1)
                {
                    transform.position += transform.right * dashSpeed * Time.deltaTime;
                }
                if (localX.x == -1)
                {
                    transform.position -= transform.right * dashSpeed * Time.deltaTime;
                }
            }
        }

        // Adds the platform's movement since the last frame, then resamples it; FollowObjectBelow
        // chooses the platform. This is gated on the camera's curLerp being at most lerpTime.
        if (currentPlatform != null && CameraScript.instance.curLerp <= CameraScript.instance.lerpTime)
        {
            currentPlatformDelta = currentPlatform.position - lastPlatformPosition;

            transform.position += currentPlatformDelta;

            lastPlatformPosition = currentPlatform.position;
        }

        // Air control during staff or magic use: the same left and right moves, without slope
        // handling.
        if (((plStates.state == pl_States.ZoeStates.usingMagic && grounded == false) || (plStates.state == pl_States.ZoeStates.usingStaff && grounded == false)))
        {
            if (horMove > 0.5f && verMove > -0.5f)
            {
                if (collWall != true)
                {
                    transform.position += transform.right * movementSpeed * Time.deltaTime;
                }
                localX = new Vector2(1, transform.localScale.y);
                transform.localScale = localX;
                PushLogic((int)localX.x);
            }
            if (horMove < -.5 && verMove > -0.5f)
            {
                if (collWall != true)
                {
                    transform.position -= transform.right * movementSpeed * Time.deltaTime;
                }
                localX = new Vector2(-1, transform.localScale.y);
                transform.localScale = localX;
                PushLogic((int)localX.x);
            }
            if (horMove < 0.5f && horMove > -0.5f && verMove > -0.5f)
            {
                PushLogic(0);
            }
        }
    }

    /// <summary>
    /// Tracks the collider under the feet. On a change it zeroes the delta and samples the new
    /// platform's position, so the first frame on a platform adds no jump in position; stepping off
    /// sets currentPlatform to null.
    /// </summary>
    void FollowObjectBelow()
    {
        RaycastHit2D groundHit = Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, walkableLayers.value);

        if (currentPlatform != groundHit.transform)
        {
            currentPlatform = groundHit.transform;
            currentPlatformDelta = Vector3.zero;

            if (currentPlatform != null)
            {
                lastPlatformPosition = currentPlatform.position;
            }
        }
    }

    /// <summary>
    /// Reports whether the ground line between the two ground checks hits an object with a
    /// BubbleScript.
    /// </summary>
    public bool BubbleUnderPlayer()
    {
        RaycastHit2D groundHit = Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, walkableLayers.value);
        if (groundHit.transform != null)
        {
            if (groundHit.transform.GetComponent<BubbleScript>() != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the block component found on the ground line, or null.
    /// </summary>
    public GenericBlockScript BlockUnderPlayer()
    {
        RaycastHit2D groundHit = Physics2D.Linecast(groundChecks[0].position, groundChecks[1].position, walkableLayers.value);
        if (groundHit.transform != null)
        {
            if (groundHit.transform.GetComponent<GenericBlockScript>() != null)
            {
                return groundHit.transform.GetComponent<GenericBlockScript>();
            }
        }
        return null;
    }

    /// <summary>
    /// Sets the animator to standing idle on the ground without touching physics.
    /// </summary>
    public void StopMovement()
    {
        anim.SetFloat("Movement", 0);
        anim.SetBool("Grounded", true);
        anim.SetBool("Crouch", false);
    }

    /// <summary>
    /// Resets to idle only when grounded, so pausing in mid-air keeps the air pose.
    /// </summary>
    public void EnterPause()
    {
        if (grounded == true)
        {
            anim.SetFloat("Movement", 0);
            anim.SetBool("Grounded", true);
        }
    }

    /// <summary>
    /// Chooses the block to push. Left and right cast from pushCheck with a signed length of 0.1,
    /// and direction 0 casts from the centre. Any hit carrying a GenericBlockScript replaces the
    /// default single cast. The first block found is latched in pushingBlock and kept until
    /// released.
    /// </summary>
    void PushLogic(int myDirection) //-1 = left and 1 = right
    {
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, transform.right, -0.1f, 1 << LayerMask.NameToLayer("Punchable"));
        if (myDirection == 1)
        {
            hits = Physics2D.RaycastAll(pushCheck.position, transform.right, 0.1f, 1 << LayerMask.NameToLayer("Punchable"));
        }
        if (myDirection == -1)
        {
            hits = Physics2D.RaycastAll(pushCheck.position, transform.right, -0.1f, 1 << LayerMask.NameToLayer("Punchable"));
        }
        if (myDirection == 0)
        {
            hits = Physics2D.RaycastAll(transform.position, transform.right, -0.1f, 1 << LayerMask.NameToLayer("Punchable"));
        }

        pushHit = Physics2D.Raycast(transform.position, transform.right, -0.1f, 1 << LayerMask.NameToLayer("Punchable"));

        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider.GetComponent<GenericBlockScript>() != null)
            {
                pushHit = hit;
            }
        }

        if (pushHit.collider != null && pushHit.collider.gameObject.GetComponent<GenericBlockScript>() != null && pushingBlock == null)
        {
            pushingBlock = pushHit.collider.gameObject.GetComponent<GenericBlockScript>();
        } //determine right block to push from raycastall

        // Releases the block when nothing is hit, there is no direction, the hit has no block, or
        // the player is taking damage; the latched block gets StopBlockAndNextBlock.
        if (pushHit.collider == null || myDirection == 0 || pushHit.collider.gameObject.GetComponent<GenericBlockScript>() == null || plStates.state == pl_States.ZoeStates.takeDamage)
        {
            if (pushingBlock != null)
            {
                pushingBlock.StopBlockAndNextBlock();
            }
            pushingBlock = null;
            anim.SetBool("Pushing", false);
            pushing = false;
        }

        // Pushing needs a pushable block that is not sliding; the player's speed becomes the
        // block's push speed, which PlayerJump leaves alone while pushingBlock is set.
        if (pushingBlock != null && pushingBlock.canBePushed == true && pushingBlock.slideDirection == 0 && pushHit.collider.gameObject.GetComponent<GenericBlockScript>() != null && plStates.state != pl_States.ZoeStates.takeDamage)
        {
            movementSpeed = pushingBlock.pushSpeed;
            pushingBlock.pushDirection = myDirection;
            anim.SetBool("Pushing", true);
            pushing = true;
            AlignWithBlock();
        }
    }

    /// <summary>
    /// With sideBool set, the player is placed spacing units behind the block along the facing.
    /// Example: block at x 5, spacing 1.2, facing right gives x 3.8.
    /// </summary>
    void AlignWithBlock()
    {
        if (pushingBlock.sideBool == true)
        {
            transform.position = new Vector2(pushingBlock.transform.position.x - pushingBlock.spacing * localX.x, transform.position.y);
        }
    }

    /////////////////////////////////////////////
    /// 
    /// SLOPE STUFF
    bool slopeInfront = false;
    /// <summary>
    /// The three slope flags are rebuilt by each SlopeCheck and read by the wall checks, jumping,
    /// LateUpdate movement and the spike checks.
    /// </summary>
    bool slopeBehind = false;
    bool wallOnSlope = false;
    /// <summary>
    /// Probes only when something walkable lies within 2 units below the centre and the player is
    /// not jumping; otherwise all three flags stay false for the frame.
    /// </summary>
    void SlopeCheck()
    {
        slopeInfront = false;
        slopeBehind = false;
        wallOnSlope = false;

        Vector2 down = new Vector2(transform.position.x, transform.position.y - 2f);
        Debug.DrawLine(transform.position, down, Color.green);

        //if is on floor
        if (Physics2D.Raycast(transform.position, -Vector2.up, 2f, walkableLayers.value).collider != null)
        {
            if (jumping == false)
            {
                //Slope in front is when the slope goes up away from you
                Vector2 slopeInFrontDivergeHighY = new Vector2(wallChecks[1].position.x + 0.3f * localX.x, wallChecks[1].position.y + 0.9f);
                // Slope in front: a low probe 0.2 ahead of the lower wall check finds ground while
                // a probe 0.9 higher and 0.3 ahead finds none. Pushable blocks are excluded, so
                // they act as walls rather than slopes.
                RaycastHit2D divergeHighY = Physics2D.Raycast(slopeInFrontDivergeHighY, Vector2.up, 0.1f, walkableLayers.value);

                Vector2 slopeInFrontDivergeLowY = new Vector2(wallChecks[1].position.x + 0.2f * localX.x, wallChecks[1].position.y);
                RaycastHit2D divergeLowY = Physics2D.Raycast(slopeInFrontDivergeLowY, Vector2.up, 0.1f, walkableLayers.value);
                if (divergeHighY.collider == null && divergeLowY.collider != null)
                {
                    if (divergeLowY.collider.gameObject.GetComponent<GenericBlockScript>() == null)
                    {
                        slopeInfront = true;
                    }
                }

                //Slope behind is after check
                Vector2 slopeInFrontDivergeHighYBehind = new Vector2(behindWallCheck.position.x - 0.2f * localX.x, behindWallCheck.position.y + 0.9f);
                // Slope behind uses the same low and high pair at behindWallCheck, offset 0.2
                // against the facing.
                RaycastHit2D divergeHighYBehind = Physics2D.Raycast(slopeInFrontDivergeHighYBehind, Vector2.up, 0.1f, walkableLayers.value);
                Vector2 slopeInFrontDivergeLowYBehind = new Vector2(behindWallCheck.position.x - 0.2f * localX.x, behindWallCheck.position.y);
                RaycastHit2D divergeLowYBehind = Physics2D.Raycast(slopeInFrontDivergeLowYBehind, Vector2.up, 0.1f, walkableLayers.value);
                Debug.DrawLine(transform.position, slopeInFrontDivergeLowYBehind, Color.red);
                Debug.DrawLine(transform.position, slopeInFrontDivergeHighYBehind, Color.blue);
                Debug.DrawLine(transform.position, slopeInFrontDivergeLowY, Color.red);
                Debug.DrawLine(transform.position, slopeInFrontDivergeHighY, Color.blue);
                if (divergeHighYBehind.collider == null && divergeLowYBehind.collider != null)
                {
                    if (divergeLowYBehind.collider.gameObject.GetComponent<GenericBlockScript>() == null)
                    {
                        slopeBehind = true;
                    }
                }

                //WALL ON SLOPE

                Vector2 wallOnSlopeHigh = new Vector2(wallChecks[0].position.x + 0.1f * localX.x, wallChecks[0].position.y);
                // Wall on slope: probes 0.1 ahead of the upper wall check and 0.2 above the lower
                // one both hit, while the probe just under behindWallCheck finds nothing. The flag
                // blocks walking in LateUpdate and skips AlignWithWall.
                RaycastHit2D wallHigh = Physics2D.Raycast(wallOnSlopeHigh, Vector2.up, 0.1f, walkableLayers.value);

                Vector2 wallOnSlopeLow = new Vector2(wallChecks[1].position.x + 0.1f * localX.x, wallChecks[1].position.y + 0.2f); ;
                RaycastHit2D wallLow = Physics2D.Raycast(wallOnSlopeLow, Vector2.up, 0.1f, walkableLayers.value);

                Vector2 wallOnSlopeInFluenceBehind = new Vector2(behindWallCheck.position.x - 0.2f * localX.x, behindWallCheck.position.y - 0.1f);
                RaycastHit2D wallInfluenceBehind = Physics2D.Raycast(wallOnSlopeInFluenceBehind, Vector2.up, 0.1f, walkableLayers.value);
                Debug.DrawLine(transform.position, wallOnSlopeHigh, Color.green);
                Debug.DrawLine(transform.position, wallOnSlopeLow, Color.green);
                Debug.DrawLine(transform.position, wallOnSlopeInFluenceBehind, Color.green);
                if (wallHigh.collider != null && wallLow.collider != null && wallInfluenceBehind.collider == null)
                {
                    wallOnSlope = true;
                    RaycastHit2D hit = Physics2D.Raycast(transform.position, Vector2.right * transform.localScale.x, 1f, walkableLayers.value);
                    if (hit.collider)
                    {
                        float dist = Vector2.Distance(hit.point, new Vector2(wallOnSlopeHigh.x, hit.point.y));
                        if (dist > 0)
                        {
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The assist air spawn applies when the save marks an air spawn, assist respawn is 1 and an
    /// assist area is recorded. A true toggle enters the event state unless climbing, and in the
    /// air variant it also swaps sprites and freezes the body. A false toggle only acts for the air
    /// variant.
    /// </summary>
    public void FreezeAtStartDuringFade(bool toggle)
    {
        bool assistSpawnActive = (SaveManager.instance.assistSpawnInAir == true && SystemSaveSettings.instance.assistModeRespawn == 1 && SaveManager.instance.assistArea != string.Empty);

        if (toggle == true && pl_States.instance.state != pl_States.ZoeStates.climbing)
        {
            if (assistSpawnActive == true)
            {
                FreezeAtStartAssistAir();
            }
            else
            {
                plStates.ChangeState(pl_States.ZoeStates.eventState);
            }
        }
        if (toggle == false && assistSpawnActive == true)
        {
            UnfreezeAtStartAssistAir();
        }
    }

    /// <summary>
    /// Hides the normal sprite and shows the assist air sprite while the body is frozen.
    /// </summary>
    void FreezeAtStartAssistAir()
    {
        plStates.ChangeState(pl_States.ZoeStates.eventState);
        gameObject.GetComponent<SpriteRenderer>().enabled = false;
        assistSpriteAir.enabled = true;
        FreezeZoe(true);
    }

    /// <summary>
    /// Restores the normal sprite and physics, returns to navigating and fires the AssistFall
    /// animation.
    /// </summary>
    void UnfreezeAtStartAssistAir()
    {
        FreezeZoe(false);
        GetComponent<SpriteRenderer>().enabled = true;
        assistSpriteAir.enabled = false;
        plStates.ChangeState(pl_States.ZoeStates.navigating);
        anim.SetTrigger("AssistFall");
    }

    /// <summary>
    /// Freezing zeroes velocity, makes the body kinematic and disables this component, so Update,
    /// FixedUpdate and LateUpdate stop. Unfreezing therefore has to come through a public call such
    /// as FreezeAtStartDuringFade, not from this component's own loop.
    /// </summary>
    public void FreezeZoe(bool toggle)
    {
        if (toggle == true)
        {
            myRigid.velocity = Vector2.zero;
            myRigid.isKinematic = true;
            enabled = false;
        }
        else
        {
            enabled = true;
            myRigid.velocity = Vector2.zero;
            myRigid.isKinematic = false;
        }
    }
}
