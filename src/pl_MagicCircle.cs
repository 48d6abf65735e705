/*
 * Runs a four-slot ability wheel for the player. A shoulder button opens the wheel, either as a
 * toggle or while held, depending on a saved setting. Stick directions then move a marker between
 * the slots the player owns, and the chosen index is saved to SaveManager. A face button fires the
 * selected ability as a coroutine and clears recharged; holding that button on the ground for 2.5
 * seconds refills it. The flags usingMagic, recharged, rechargeActive and specialMagicState gate
 * each step, and InstantRecharge and StopAbilitiesOnDeath unwind whichever coroutine
 * specialMagicState names.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;
using SuperTiled2Unity;
using UnityEngine.UI;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// Scene singleton: Awake stores the last enabled instance in the static field, and Start looks up
/// InputManager, pl_States and the post-processing objects, so those must already exist and have
/// their own instances set.
/// </summary>
public class pl_MagicCircle : MonoBehaviour
{
    //Script Instance
    public static pl_MagicCircle instance;

    //Circle Will Be A Number of objects that you can toggle True or False
    //It should always be on
    //The Markers will always move around the circle
    public GameObject circleNode;

    //The marker is the object that will always Find the selected ability
    public GameObject markerObject;
    /// <summary>
    /// Hidden while no slot item is owned; otherwise it is shown each frame the wheel is open.
    /// </summary>
    private SpriteRenderer markerObjectSprRen;

    //An array with four objects
    //Top, Right, Bottom, Left
    public GameObject[] directionObjects;

    //Positions for everything
    private Vector2 topOutPos;
    /// <summary>
    /// Each In position is the slot's local position read in Start; each Out position is that
    /// position pushed 0.5 units away from the centre along the slot's axis.
    /// </summary>
    private Vector2 topInPos;
    private Vector2 rightOutPos;
    private Vector2 rightInPos;
    private Vector2 botOutPos;
    private Vector2 botInPos;
    private Vector2 leftOutPos;
    private Vector2 leftInPos;

    /// <summary>
    /// Recomputed every frame in ManageJuicePositionOfObjectsInCircle; only the selected slot's
    /// target is its Out position.
    /// </summary>
    private Vector2 topTargetPos;
    private Vector2 rightTargetPos;
    private Vector2 botTargetPos;
    private Vector2 leftTargetPos;

    /// <summary>
    /// Filled in Start in the same top, right, bottom, left order as directionObjects.
    /// </summary>
    private List<Vector2> outPositions = new List<Vector2>();

    /// <summary>
    /// 0 = top, 1 = right, 2 = bottom, 3 = left. The same value indexes directionObjects, picks the
    /// ability to fire, and is mirrored into SaveManager.instance.currentMarkerIndex on every
    /// change.
    /// </summary>
    public int markerIndex = 0;

    /// <summary>
    /// All renderers under circleNode plus one array per slot; Start fills them before the first
    /// ManageCircleSpriterenderers call.
    /// </summary>
    private SpriteRenderer[] circleSpriterenderes;
    private SpriteRenderer[] topCircle;
    private SpriteRenderer[] botCircle;
    private SpriteRenderer[] rightCircle;
    private SpriteRenderer[] leftCircle;

    /// <summary>
    /// Rewired action ids copied from InputManager in Start: the right shoulder opens the wheel and
    /// the y button fires or recharges.
    /// </summary>
    private InputManager inputMng;

    private Rewired.Player rewiredPlayer;

    private int verticalInt;
    private int horizontalInt;
    private int circleButtonInt;
    private int activateCircleMagicInt;

    //This controls the actual changes
    private float vertMove;

    //states for dis abling input
    private pl_States plStates;

    /// <summary>
    /// True from firing an ability until its coroutine ends or is cancelled; while true, no second
    /// ability can fire and recharging cannot start.
    /// </summary>
    private bool usingMagic;

    public ColorSwap colSwap;

    //State Mahicne
    public enum SpecialMagicStates
    {
        none,
        ironFeet,
        gravity,
        underwater,
        slowdown,
        ghost,
        attack
    }

    /// <summary>
    /// Set by each ability coroutine once it runs and reset to none at its end; InstantRecharge and
    /// StopAbilitiesOnDeath switch on it to decide what to stop.
    /// </summary>
    public SpecialMagicStates specialMagicState;

    //Ability Effects
    public GameObject abilityEffect;
    public GameObject rechargeObject;
    /// <summary>
    /// True while the recharge button is being held toward a refill; while it is set, the wheel
    /// cannot be opened.
    /// </summary>
    public bool rechargeActive = false;

    //Ability Variables that are objects in the scene
    [Space]
    public GameObject feetGlow;
    public GameObject feetSparkle;

    [Space]
    public GameObject ghostDuplicatePrefab;
    public GhostDuplicate ghostDuplicate;

    [Space]
    //Slowdown declarations
    public bool slowmotionActive = false;
    /// <summary>
    /// 0.5 while the slowdown ability runs, 1 otherwise; it is written straight into the animator
    /// speed of enemies.
    /// </summary>
    public float slowdownGlobalTimer = 1f;
    private float slowDownStrength = 0.3f;
    private float slowDownLength = 2f;

    private float timer;

    //Regular Attack Variables
    [Space]
    public GameObject attackAbilityPf;
    private GameObject spawnedAttackAbility;
    public bool underWaterAbilityActive;

    public SpriteRenderer attackAbilityNumber;
    public List<Sprite> attackAbilityNumbers = new List<Sprite>();

    //recharge stuff
    public bool recharged = true;
    /// <summary>
    /// Seconds the recharge button has been held. The bar width is rechargeTimer / 2.5, so 1.25 s
    /// gives a scale of 0.5 and 2.5 s triggers InstantRecharge.
    /// </summary>
    public float rechargeTimer;

    public GameObject progressNode;
    public GameObject progressBar;
    private Vector2 progressScale;

    //ghost variables
    [Space]
    public bool ghostActive = false;
    /// <summary>
    /// Counts ghost dashes since the player last stood on the ground; Update clears it on every
    /// grounded frame and LerpGhost awards an achievement at three.
    /// </summary>
    private float ghostLerpTimer = 0.5f;
    public GameObject ghostSwiftEffect;
    private int ghostAmountOfTimes = 0;

    //sepia for super speed ups
    private float saturation = 0f;
    public PostProcessVolume ppv;
    private PostProcessLayer ppl;
    private ColorGrading colorGrading;
    private ChromaticAberration chromaticAberration;
    private Vignette vignette;

    /// <summary>
    /// Target values the slowdown coroutines change; Update copies them into the shared
    /// post-processing profile every frame.
    /// </summary>
    private float colorGradingValue;
    private float chromaticAberrationValue;
    private float vignetteValue;

    [Header("Audio Files")]
    public AudioFiles shieldSfx;
    public AudioFiles waterSfx;
    public AudioFiles timeSfx;
    public AudioFiles refilledSfx;
    public AudioFiles ghostSfx;
    public AudioFiles attackSfx;
    public AudioFiles rechargeSfx;
    public AudioFiles abilityOverSfx;
    public AudioFiles colorOverSfx;

    public AudioSource abilityAudioSource;
    public AudioSource rechargeAudioSource;
    /// <summary>
    /// Holds the warning sound an ability plays near its end, so a recharge or death can cut it
    /// off.
    /// </summary>
    private AudioSource abilityOverAudioSource;

    /// <summary>
    /// State saved by EnterState and restored by LeaveState, which returns the player to navigating
    /// or climbing.
    /// </summary>
    private pl_States.ZoeStates stateBeforeMagicCircle;
    /// <summary>
    /// Set on entering the wheel and cleared on leaving it; in hold mode, a button release only
    /// closes the wheel while this is true.
    /// </summary>
    private bool circleOpen;

    private float effectTimer;
    private float ghostTimer;
    private float ghostPerc;

    private void Awake()
    {
        // Other scripts reach this component through instance; a second copy in the scene would
        // overwrite it.
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Start relies on InputManager.instance already being set, so InputManager must run its
        // own setup first.
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        verticalInt = inputMng.verticalInt;
        horizontalInt = inputMng.horizontalInt;
        circleButtonInt = inputMng.rightShoulder;
        activateCircleMagicInt = inputMng.yButton;

        plStates = pl_States.instance;

        //we need to get the sprite renderers of all those direction objects
        circleSpriterenderes = circleNode.GetComponentsInChildren<SpriteRenderer>();

        // directionObjects must hold four entries in top, right, bottom, left order; a shorter
        // array throws here.
        topCircle = directionObjects[0].GetComponentsInChildren<SpriteRenderer>();
        rightCircle = directionObjects[1].GetComponentsInChildren<SpriteRenderer>();
        botCircle = directionObjects[2].GetComponentsInChildren<SpriteRenderer>();
        leftCircle = directionObjects[3].GetComponentsInChildren<SpriteRenderer>();

        markerObjectSprRen = markerObject.GetComponent<SpriteRenderer>();

        // Hides the wheel at load. The second argument picks the slot tint: white when recharged
        // and grey when not.
        ManageCircleSpriterenderers(false, recharged);

        ////Save positions of all the objects in the circle
        topInPos = directionObjects[0].transform.localPosition;
        // Example: a top slot at local (0, 1) gets an Out position of (0, 1.5); right adds 0.5 to
        // x, bottom subtracts 0.5 from y and left subtracts 0.5 from x.
        topOutPos = new Vector2(directionObjects[0].transform.localPosition.x, directionObjects[0].transform.localPosition.y + 0.5f);

        rightInPos = directionObjects[1].transform.localPosition;
        rightOutPos = new Vector2(directionObjects[1].transform.localPosition.x + 0.5f, directionObjects[1].transform.localPosition.y);

        botInPos = directionObjects[2].transform.localPosition;
        botOutPos = new Vector2(directionObjects[2].transform.localPosition.x, directionObjects[2].transform.localPosition.y - 0.5f);

        leftInPos = directionObjects[3].transform.localPosition;
        leftOutPos = new Vector2(directionObjects[3].transform.localPosition.x - 0.5f, directionObjects[3].transform.localPosition.y);

        outPositions.Add(topOutPos);
        outPositions.Add(rightOutPos);
        outPositions.Add(botOutPos);
        outPositions.Add(leftOutPos);

        progressNode.SetActive(false);

        colSwap = GetComponent<ColorSwap>();

        slowdownGlobalTimer = 1f;

        feetGlow.SetActive(false);
        feetSparkle.SetActive(false);

        // Only the first PostProcessVolume and PostProcessLayer found are used. Settings come from
        // sharedProfile, so any volume using that profile sees the changes.
        ppv = GameObject.FindObjectOfType<PostProcessVolume>();
        ppl = FindObjectOfType<PostProcessLayer>();

        colorGrading = ppv.sharedProfile.GetSetting<ColorGrading>();
        vignette = ppv.sharedProfile.GetSetting<Vignette>();

        colorGradingValue = 0f;
        vignetteValue = 0f;

        // Both stay off until Slowdown enables them, and the slowdown coroutines disable them
        // again when their fade reaches zero.
        ppv.enabled = false;
        ppl.enabled = false;

        // Restores the slot chosen in an earlier session.
        CheckSelectedAbility();
    }

    private void CheckSelectedAbility()
    {
        // No ownership check is made here; the saved index is used as it is.
        markerIndex = SaveManager.instance.currentMarkerIndex;
        Debug.Log("Markerindex set to: " + markerIndex);
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame, so the coroutines only need to change the two float fields to animate
        // the effect.
        colorGrading.saturation.value = colorGradingValue;
        vignette.intensity.value = vignetteValue;

        //turn off all
        vertMove = rewiredPlayer.GetAxis(verticalInt);
        float horiMove = rewiredPlayer.GetAxis(horizontalInt);
        bool holdMagicCircleButton = rewiredPlayer.GetButton(circleButtonInt);
        bool holdMagicCircleButtonUp = rewiredPlayer.GetButtonUp(circleButtonInt);
        bool holdMagicCircleButtonDown = rewiredPlayer.GetButtonDown(circleButtonInt);

        // While pl_States reports disabled input, all wheel movement and button edges are treated
        // as released.
        if (plStates.CheckDisabledInput() == true)
        {
            vertMove = 0;
            horiMove = 0;
            holdMagicCircleButton = false;
            holdMagicCircleButtonUp = false;
            holdMagicCircleButtonDown = false;
        }

        // Lets the ghost counter run only across dashes made without touching the ground.
        if (pl_Movement.instance.grounded == true)
        {
            ghostAmountOfTimes = 0;
        }

        inputDelay -= Time.deltaTime;

        // Shows a number sprite only while the medallion is owned and the wheel is open. The list
        // needs five sprites: fewer than 25 orbs picks 0, 25–49 picks 1, 50–74 picks 2, 75–98
        // picks 3, and 99 or more picks 4. Example: 60 orbs gives index 2.
        if (InventoryManager.instance.medallion == 1 && plStates.state == pl_States.ZoeStates.circleMagic)
        {
            attackAbilityNumber.gameObject.SetActive(true);

            if (InventoryManager.instance.totalOrbCount < 25)
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[0];
            }
            else if (InventoryManager.instance.totalOrbCount < 50)
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[1];
            }
            else if (InventoryManager.instance.totalOrbCount < 75)
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[2];
            }
            else if (InventoryManager.instance.totalOrbCount < 99)
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[3];
            }
            else
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[4];
            }
        }
        else
        {
            attackAbilityNumber.gameObject.SetActive(false);
        }

        // Toggle mode: one press opens the wheel from navigating or climbing unless a recharge is
        // in progress. enteredCircle stops that same press from matching the close branch below,
        // since the state is already circleMagic by then.
        if (SystemSaveSettings.instance.abilityToggle == 1)
        {
            if (InventoryManager.instance.ring == 1 || InventoryManager.instance.medallion == 1 || InventoryManager.instance.necklace == 1 || InventoryManager.instance.slowdown == 1)
            {
                //For Toggling this needs to be on the down button
                //go into state
                bool enteredCircle = false;

                if (holdMagicCircleButtonDown)
                {
                    if (plStates.state == pl_States.ZoeStates.navigating || plStates.state == pl_States.ZoeStates.climbing)
                    {
                        if (!rechargeActive)
                        {
                            inputDelay = 0.1f;

                            EnterState();
                            enteredCircle = true;
                        }
                    }
                }

                if (!enteredCircle && holdMagicCircleButtonDown && plStates.state == pl_States.ZoeStates.circleMagic)
                {
                    LeaveState();
                }
            }
        }

        // Hold mode: EnterState runs on every frame the button is down and the state is navigating
        // or climbing. On release, the wheel closes only if it is open and the player is not in
        // any of the listed states.
        if (SystemSaveSettings.instance.abilityToggle == 0)
        {
            if (InventoryManager.instance.ring == 1 || InventoryManager.instance.medallion == 1 || InventoryManager.instance.necklace == 1 || InventoryManager.instance.slowdown == 1)
            {
                //HOLD BUTTOn
                if (holdMagicCircleButton)
                {
                    if (plStates.state == pl_States.ZoeStates.navigating || plStates.state == pl_States.ZoeStates.climbing)
                    {
                        if (!rechargeActive)
                        {
                            EnterState();
                        }
                    }
                }
                //Release BUTTON
                if (holdMagicCircleButtonUp && circleOpen && plStates.state != pl_States.ZoeStates.duplicateState && plStates.state != pl_States.ZoeStates.menu && plStates.state != pl_States.ZoeStates.elevatorRiding && plStates.state != pl_States.ZoeStates.dialog && plStates.state != pl_States.ZoeStates.dead && plStates.state != pl_States.ZoeStates.eventState)
                {
                    LeaveState();
                }
            }
        }
        

        // Runs every frame the wheel is open: it shows the circle, keeps MagicIndicator's timer at
        // 2, moves the marker, reads the stick and animates the slots.
        if (plStates.state == pl_States.ZoeStates.circleMagic)
        {
            ManageCircleSpriterenderers(true, recharged);
            MagicIndicator.instance.timer = 2f;

            if (InventoryManager.instance.ring == 0 && InventoryManager.instance.slowdown == 0 && InventoryManager.instance.medallion == 0 && InventoryManager.instance.necklace == 0)
            {
                markerObjectSprRen.enabled = false;
            }
            else
            {
                markerObjectSprRen.enabled = true;
            }
            
            // The marker follows the selected slot's world position. Each direction below needs
            // more than 0.1 on one axis while the other stays within ±0.1. A diagonal such as
            // (0.5, 0.5) therefore selects nothing. Each slot also needs its item flag set in
            // SaveManager.
            markerObject.transform.position = directionObjects[markerIndex].transform.position;

            //Ring is always index 0 top point
            if (vertMove > 0.1f && horiMove < 0.1f && horiMove > -0.1f)
            {
                if (SaveManager.instance.ring == 1)
                {
                    markerIndex = 0;

                    SaveManager.instance.currentMarkerIndex = markerIndex;
                }
            }

            if (horiMove > 0.1f && vertMove > -0.1f && vertMove < 0.1f)
            {
                if (SaveManager.instance.necklace == 1)
                {
                    markerIndex = 1;

                    SaveManager.instance.currentMarkerIndex = markerIndex;
                }
            }

            if (vertMove < -0.1f && horiMove < 0.1f && horiMove > -0.1f)
            {
                if (SaveManager.instance.medallion == 1)
                {
                    markerIndex = 2;

                    SaveManager.instance.currentMarkerIndex = markerIndex;
                }
            }

            if (horiMove < -0.1f && vertMove > -0.1f && vertMove < 0.1f)
            {
                if (SaveManager.instance.slowdown == 1)
                {
                    markerIndex = 3;

                    SaveManager.instance.currentMarkerIndex = markerIndex;
                }
            }

            // Must run after markerIndex is updated so the newly selected slot starts easing
            // outward on the same frame.
            ManageJuicePositionOfObjectsInCircle();
        }
        //invisible if state != circle state

        //---Recharge

        bool usingMagicInput = rewiredPlayer.GetButtonDown(activateCircleMagicInt);

        // Reads the fire button again, separately from the wheel inputs above, and applies the
        // same disabled-input rule.
        if (plStates.CheckDisabledInput() == true)
        {
            usingMagicInput = false;
        }

        //Use Ability
        if (usingMagicInput && usingMagic == false && recharged)
        {
            // Firing is refused in dialog or menu and at zero health. The wheel does not need to
            // be open; the last selected slot fires.
            if (plStates.state != pl_States.ZoeStates.dialog && plStates.state != pl_States.ZoeStates.menu && pl_Health.instance.healthValue != 0)
            {
                if (InventoryManager.instance.ring == 1 || InventoryManager.instance.medallion == 1 || InventoryManager.instance.necklace == 1 || InventoryManager.instance.slowdown == 1)
                {
                    // recharged is cleared before any coroutine starts; Ghost gives it back if no
                    // dash is possible.
                    usingMagic = true;
                    recharged = false;
                    inputDelay = 0.2f;

                    // Indexes 0, 2 and 3 notify the HUD here. Index 1 leaves that to Ghost, which
                    // only does so when a dash will happen.
                    if (markerIndex == 0)
                    {
                        HudManager.instance.UseSpecialMagic();
                        HudManager.instance.coolDownMultiplier = 2f;

                        // Started by name so that StopCoroutine("IronFeet") in InstantRecharge and
                        // StopAbilitiesOnDeath can stop it; Ghost is started from an IEnumerator
                        // and cannot be stopped that way.
                        StartCoroutine("IronFeet");
                    }
                    if (markerIndex == 1)
                    {
                        StartCoroutine(Ghost());
                    }
                    if (markerIndex == 2)
                    {
                        HudManager.instance.UseSpecialMagic();
                        HudManager.instance.coolDownMultiplier = 2f;

                        StartCoroutine("Attack");
                    }

                    if (markerIndex == 3)
                    {
                        HudManager.instance.UseSpecialMagic();
                        HudManager.instance.coolDownMultiplier = 2f;

                        StartCoroutine("Slowdown");
                    }
                }
            }

        }

        // Holding the same fire button later, while no ability runs and recharged is false, fills
        // the gauge.
        bool rechargeInput = rewiredPlayer.GetButton(activateCircleMagicInt);
        bool rechargeUpInput = rewiredPlayer.GetButtonUp(activateCircleMagicInt);

        if (plStates.CheckDisabledInput() == true)
        {
            rechargeInput = false;
            rechargeUpInput = false;
        }

        // Recharging only advances while navigating and grounded, and not while climbing or
        // crouching; if any of these fails, the timer pauses rather than resetting.
        if (rechargeInput && recharged == false && usingMagic == false && pl_States.instance.state == pl_States.ZoeStates.navigating && pl_Movement.instance.climbing == false && pl_Movement.instance.crouching == false && pl_Movement.instance.grounded == true)
        {
            progressNode.SetActive(true);
            // Example: after 1 s held, the bar's x scale is 1 / 2.5 = 0.4.
            float timerNow = rechargeTimer / 2.5f;
            progressScale.y = 1f;
            progressScale.x = timerNow;
            progressBar.transform.localScale = progressScale;

            //spawn the particle effect
            if (rechargeTimer == 0)
            {
                //rechargeEffect
                rechargeEffect = Instantiate(rechargeObject, transform.position + new Vector3(-0.5f * transform.localScale.x, 0.8f), transform.rotation, transform);
            }

            // The movement animation is set to idle each frame so the player stands still while
            // recharging.
            rechargeActive = true;
            pl_Movement.instance.anim.SetFloat("Movement", 0f);
            rechargeTimer += Time.deltaTime;
            pl_Movement.instance.anim.SetBool("Recharging", true);

            // The null check starts the loop sound once per hold; the release and refill paths
            // stop it and set the field back to null.
            if (rechargeAudioSource == null)
            {
                rechargeAudioSource = SoundEffectManager.instance.PlaySound(rechargeSfx, SettingsManager.instance.soundEffectVolume);
            }

            // At 2.5 s, InstantRecharge finishes the refill, resets the timer and hides the bar.
            if (rechargeTimer >= 2.5f)
            {
                InstantRecharge(true);
            }
        }

        // Releasing before the refill throws away all progress: the timer, bar, sound and particle
        // effect are reset.
        if (rechargeUpInput && recharged == false && usingMagic == false)
        {
            rechargeTimer = 0;
            pl_Movement.instance.anim.SetBool("Recharging", false);

            if (rechargeAudioSource != null)
            {
                rechargeAudioSource.Stop();
                rechargeAudioSource = null;
            }

            //reset the particle system if there is one
            if (rechargeEffect != null)
            {
                // The effect is detached from the player before it is destroyed.
                rechargeEffect.transform.parent = null;
                Destroy(rechargeEffect.gameObject);
            }

            progressScale.y = 1f;
            progressScale.x = 0;
            progressBar.transform.localScale = progressScale;
            progressNode.SetActive(false);

            rechargeActive = false;
        }

        // After death, the ability sound is muted by volume rather than stopped.
        if (abilityAudioSource != null)
        {
            //player died, stop audio
            if (plStates.state == pl_States.ZoeStates.dead)
            {
                abilityAudioSource.volume = 0f;
            }
        }
    }

    /// <summary>
    /// Marks the ability as ready and tears down both a recharge in progress and any ability still
    /// running. It is called when the hold reaches 2.5 s, and it is public. playSound only controls
    /// the refilled sound on the branch where a recharge effect exists.
    /// </summary>
    public void InstantRecharge(bool playSound)
    {
        recharged = true;
        rechargeTimer = 0;
        HudManager.instance.specialMagicIcon.color = Color.white;

        pl_Movement.instance.anim.SetBool("Recharging", false);

        if (rechargeAudioSource != null)
        {
            rechargeAudioSource.Stop();
            rechargeAudioSource = null;
        }

        //reset the particle system if there is one
        if (rechargeEffect != null)
        {
            // With an existing effect, the effect is detached so it stays where it is while its
            // Animator plays the Finished trigger. Without one, a new effect is spawned by
            // DelayedRechargeEffectWhenCameraHasFinishedMoving one second later, which always
            // plays the refilled sound.
            rechargeEffect.transform.parent = null;
            rechargeEffect.GetComponent<Animator>().SetTrigger("Finished");

            if (playSound)
            {
                SoundEffectManager.instance.PlaySound(refilledSfx, SettingsManager.instance.soundEffectVolume);
            }

            if (abilityOverAudioSource != null)
            {
                abilityOverAudioSource.Stop();
                abilityOverAudioSource = null;
            }
        }
        else
        {
            //If no recharge was made before, we cannot just instantiate the instant particle effect
            //because that could spawn it at the wrong position
            //we cannot wait for the decending to be completed, so we need to delay it for like another () seconds

            Invoke("DelayedRechargeEffectWhenCameraHasFinishedMoving", 1f);
        }

        rechargeActive = false;

        progressScale.y = 1f;
        progressScale.x = 0;
        progressBar.transform.localScale = progressScale;
        progressNode.SetActive(false);

        // Only ironFeet, slowdown and attack have cleanup here. Ghost and none fall through, since
        // the ghost coroutine ends by itself after one second.
        switch (specialMagicState)
        {
            case SpecialMagicStates.ironFeet:

                StopCoroutine("IronFeet");
                feetGlow.SetActive(false);
                feetSparkle.SetActive(false);
                break;

            case SpecialMagicStates.slowdown:
                StopCoroutine("SlowdownEffects");
                StopCoroutine("Slowdown");
                // Slowdown is stopped before its own reset runs, so CancelSlowdown restores enemy
                // speed and fades the colour effects back to normal.
                StartCoroutine(CancelSlowdown());
                break;
            case SpecialMagicStates.attack:
                StopCoroutine("Attack");

                if (spawnedAttackAbility != null)
                {
                    Destroy(spawnedAttackAbility);
                }
                
                break;
        }

        // Runs after the switch so that any ability's looping sound is stopped, whichever branch
        // ran.
        if ((abilityAudioSource != null))
        {
            abilityAudioSource.Stop();
            abilityAudioSource = null;
        }

        usingMagic = false;
        specialMagicState = SpecialMagicStates.none;

    }

    /// <summary>
    /// Same teardown as InstantRecharge, with three differences: recharged is left as it is, the
    /// recharge effect is deactivated instead of detached, and no refill sound is played.
    /// </summary>
    public void StopAbilitiesOnDeath()
    {
        pl_Movement.instance.anim.SetBool("Recharging", false);

        if (rechargeAudioSource != null)
        {
            rechargeAudioSource.Stop();
            rechargeAudioSource = null;
        }

        if (abilityOverAudioSource != null)
        {
            abilityOverAudioSource.Stop();
            abilityOverAudioSource = null;
        }

        //reset the particle system if there is one
        if (rechargeEffect != null)
        {
            rechargeEffect.GetComponent<Animator>().SetTrigger("Finished");
            rechargeEffect.SetActive(false);
        }

        rechargeActive = false;

        progressScale.y = 1f;
        progressScale.x = 0;
        progressBar.transform.localScale = progressScale;
        progressNode.SetActive(false);

        switch (specialMagicState)
        {
            case SpecialMagicStates.ironFeet:

                StopCoroutine("IronFeet");
                feetGlow.SetActive(false);
                feetSparkle.SetActive(false);
                break;

            case SpecialMagicStates.slowdown:
                StopCoroutine("SlowdownEffects");
                StopCoroutine("Slowdown");
                StartCoroutine(CancelSlowdown());
                break;
            case SpecialMagicStates.attack:
                StopCoroutine("Attack");

                if (spawnedAttackAbility != null)
                {
                    Destroy(spawnedAttackAbility);
                }

                break;
        }

        if ((abilityAudioSource != null))
        {
            abilityAudioSource.Stop();
            abilityAudioSource = null;
        }

        usingMagic = false;
        specialMagicState = SpecialMagicStates.none;
    }

    /// <summary>
    /// The current recharge particle object, parented to the player while charging. It is null
    /// after a destroy, so the null checks use Unity's destroyed-object comparison.
    /// </summary>
    private GameObject rechargeEffect;

    /// <summary>
    /// Spawns the recharge effect at the player, detaches it and triggers its Finished animation at
    /// once, so only the ending plays.
    /// </summary>
    private void DelayedRechargeEffectWhenCameraHasFinishedMoving()
    {
        // The x offset flips with facing: with localScale.x = 1 it sits 0.5 units left of the
        // player, with -1 it sits 0.5 units right; it is always 0.8 units up.
        rechargeEffect = Instantiate(rechargeObject, transform.position + new Vector3(-0.5f * transform.localScale.x, 0.8f), transform.rotation, transform);
        rechargeEffect.transform.parent = null;
        rechargeEffect.GetComponent<Animator>().SetTrigger("Finished");
        SoundEffectManager.instance.PlaySound(refilledSfx, SettingsManager.instance.soundEffectVolume);

        if (abilityOverAudioSource != null)
        {
            abilityOverAudioSource.Stop();
            abilityOverAudioSource = null;
        }
    }

    /// <summary>
    /// Counts down every frame in Update and is set to 0.1 or 0.2 when the wheel opens, closes or
    /// an ability fires.
    /// </summary>
    private float inputDelay;

    /// <summary>
    /// Does nothing unless at least one slot item is owned. Otherwise it saves the current state
    /// for LeaveState, switches to circleMagic and cancels a jump in progress.
    /// </summary>
    private void EnterState()
    {
        if (InventoryManager.instance.ring == 1 || InventoryManager.instance.medallion == 1 || InventoryManager.instance.necklace == 1 || InventoryManager.instance.slowdown == 1)
        {
            stateBeforeMagicCircle = plStates.state;
            plStates.state = pl_States.ZoeStates.circleMagic;
            circleOpen = true;
            pl_Movement.instance.jumping = false;
        }
    }
    /// <summary>
    /// Restores the state saved by EnterState, hides the wheel and updates the HUD icon to match
    /// the selected slot.
    /// </summary>
    private void LeaveState()
    {
        inputDelay = 0.1f;
        circleOpen = false;
        plStates.state = stateBeforeMagicCircle;
        ManageCircleSpriterenderers(false, recharged);

        HudManager.instance.ChangeSpecialMagicIcon(markerIndex);
    }

    /// <summary>
    /// Public way to hide the wheel from outside. Unlike LeaveState, it reads ownership from
    /// SaveManager and does not change the player state.
    /// </summary>
    public void HideCircle()
    {
        if (SaveManager.instance.ring == 1 || SaveManager.instance.necklace == 1 || SaveManager.instance.medallion == 1 || SaveManager.instance.slowdown == 1)
        {
            ManageCircleSpriterenderers(false, recharged);

            HudManager.instance.ChangeSpecialMagicIcon(markerIndex);
        }
    }

    /// <summary>
    /// First enables or disables every renderer under circleNode. Then, whatever visible says, it
    /// switches off the renderers of each slot whose item is not owned, so unowned slots stay
    /// hidden. greyState true tints all slots white and false tints them grey.
    /// </summary>
    private void ManageCircleSpriterenderers(bool visible, bool greyState)
    {
        //with this method function we can make the circle visible or not
        //set all visible to false

        for (int i = 0; i < circleSpriterenderes.Length; i++)
        {
            circleSpriterenderes[i].enabled = visible;
        }

        if (InventoryManager.instance.ring == 0)
        {
            for (int i = 0; i < topCircle.Length; i++)
            {
                topCircle[i].enabled = false;
            }
        }
        if (InventoryManager.instance.medallion == 0)
        {
            for (int i = 0; i < botCircle.Length; i++)
            {
                botCircle[i].enabled = false;
            }
        }
        if (InventoryManager.instance.necklace == 0)
        {
            for (int i = 0; i < rightCircle.Length; i++)
            {
                rightCircle[i].enabled = false;
            }
        }
        if (InventoryManager.instance.slowdown == 0)
        {
            for (int i = 0; i < leftCircle.Length; i++)
            {
                leftCircle[i].enabled = false;
            }
        }

        for (int i = 0; i < topCircle.Length; i++)
        {
            if (greyState)
            {
                topCircle[i].color = Color.white;
            }
            else
            {
                topCircle[i].color = Color.grey;
            }
        }
        
        for (int i = 0; i < rightCircle.Length; i++)
        {
            if (greyState)
            {
                rightCircle[i].color = Color.white;
            }
            else
            {
                rightCircle[i].color = Color.grey;
            }
        }

        for (int i = 0; i < botCircle.Length; i++)
        {
            if (greyState)
            {
                botCircle[i].color = Color.white;
            }
            else
            {
                botCircle[i].color = Color.grey;
            }
        }

        for (int i = 0; i < leftCircle.Length; i++)
        {
            if (greyState)
            {
                leftCircle[i].color = Color.white;
            }
            else
            {
                leftCircle[i].color = Color.grey;
            }
        }
    }

    /// <summary>
    /// Timeline: foot effects on for 2.5 s, then the ending sound, then 0.5 s more, then frame
    /// delay cut from 0.15 to 0.03 for faster animation, then 1.8 s and 0.6 s of waits. The effect
    /// ends about 5.4 s after it starts.
    /// </summary>
    IEnumerator IronFeet()
    {
        float waitTime = 4f;

        specialMagicState = SpecialMagicStates.ironFeet;

        abilityAudioSource = SoundEffectManager.instance.PlaySound(shieldSfx, SettingsManager.instance.soundEffectVolume);

        feetGlow.SetActive(true);
        feetSparkle.SetActive(true);

        SpriteRenderer glowSprRen = feetGlow.GetComponent<SpriteRenderer>();
        SpriteRenderer sparkleSprRen = feetSparkle.GetComponent<SpriteRenderer>();

        OneClipSpriteAnimationScript glowClip = feetGlow.GetComponent<OneClipSpriteAnimationScript>();
        OneClipSpriteAnimationScript feetClip = feetSparkle.GetComponent<OneClipSpriteAnimationScript>();

        glowClip.newFrameDelay = 0.15f;
        feetClip.newFrameDelay = 0.15f;

        // waitTime - 1.5 gives the 2.5 s before the ending sound.
        yield return new WaitForSeconds(waitTime - 1.5f);

        abilityOverAudioSource = SoundEffectManager.instance.PlaySound(abilityOverSfx, SettingsManager.instance.soundEffectVolume);

        yield return new WaitForSeconds(0.5f);

        glowClip.newFrameDelay = 0.03f;
        feetClip.newFrameDelay = 0.03f;

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.3f);
            yield return new WaitForSeconds(0.3f);
        }

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.1f);
            yield return new WaitForSeconds(0.1f);
        }

        feetGlow.SetActive(false);
        feetSparkle.SetActive(false);

        abilityAudioSource = null;
        abilityOverAudioSource = null;

        usingMagic = false;

        specialMagicState = SpecialMagicStates.none;
    }

    /// <summary>
    /// Spawns the attack prefab at the player and keeps it for the same 5.4 s timeline as IronFeet,
    /// slowing its rotation to a third at the 3 s mark.
    /// </summary>
    IEnumerator Attack()
    {
        float waitTime = 4f;

        specialMagicState = SpecialMagicStates.attack;

        abilityAudioSource = SoundEffectManager.instance.PlaySound(attackSfx, SettingsManager.instance.soundEffectVolume);

        // Removes a leftover instance so only one attack object exists at a time.
        if (spawnedAttackAbility != null)
        {
            Destroy(spawnedAttackAbility);
        }

        spawnedAttackAbility = Instantiate(attackAbilityPf);
        spawnedAttackAbility.transform.position = this.transform.position;

        AttackAbility aa = spawnedAttackAbility.GetComponent<AttackAbility>();

        yield return new WaitForSeconds(waitTime - 1.5f);

        abilityOverAudioSource = SoundEffectManager.instance.PlaySound(abilityOverSfx, SettingsManager.instance.soundEffectVolume);

        yield return new WaitForSeconds(0.5f);

        // Example: a rotationSpeed of 90 becomes 30 for the last 2.4 s.
        aa.SetLowerSpeed(aa.rotationSpeed / 3f);

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.3f);
            yield return new WaitForSeconds(0.3f);
        }
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.1f);
            yield return new WaitForSeconds(0.1f);
        }

        if (spawnedAttackAbility != null)
        {
            Destroy(spawnedAttackAbility);
        }

        abilityAudioSource = null;
        abilityOverAudioSource = null;

        usingMagic = false;

        specialMagicState = SpecialMagicStates.none;
    }

    /// <summary>
    /// Enables post-processing, starts the colour fade, and sets the animator speed to 0.5 for
    /// every enemy present at this moment. Enemies that appear later keep normal speed. The same
    /// array is restored after the 5.4 s timeline.
    /// </summary>
    IEnumerator Slowdown()
    {
        ppv.enabled = true;
        ppl.enabled = true;

        float waitTime = 4f;

        StartCoroutine("SlowdownEffects");

        slowdownGlobalTimer = 0.5f;

        abilityAudioSource = SoundEffectManager.instance.PlaySound(timeSfx, SettingsManager.instance.soundEffectVolume);

        EnemyBaseManager[] allEnemies = FindObjectsOfType(typeof(EnemyBaseManager)) as EnemyBaseManager[];

        foreach (EnemyBaseManager enemy in allEnemies)
        {
            enemy.anim.speed = slowdownGlobalTimer;
        }

        specialMagicState = SpecialMagicStates.slowdown;

        slowmotionActive = true;

        yield return new WaitForSeconds(waitTime - 1.5f);

        abilityOverAudioSource = SoundEffectManager.instance.PlaySound(abilityOverSfx, SettingsManager.instance.soundEffectVolume);

        yield return new WaitForSeconds(0.5f);

        // The HUD is told about the time ability only at the 3 s mark, and told again at the end
        // that nothing is active.
        HudManager.instance.activeAbility = HudManager.ActiveAbility.timeAbility;

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.3f);
            yield return new WaitForSeconds(0.3f);
        }

        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.1f);
            yield return new WaitForSeconds(0.1f);
        }

        slowdownGlobalTimer = 1f;

        for (int i = 0; i < allEnemies.Length; i++)
        {
            // Enemies destroyed during the slowdown are skipped so the reset does not touch
            // missing objects.
            if (allEnemies[i] == null || allEnemies[i].anim == null)
            {
                continue;
            }
            allEnemies[i].anim.speed = slowdownGlobalTimer;
            Debug.Log(allEnemies[i].gameObject.name + " is now reset");
        }

        abilityAudioSource = null;
        abilityOverAudioSource = null;

        slowmotionActive = false;

        usingMagic = false;

        specialMagicState = SpecialMagicStates.none;

        HudManager.instance.activeAbility = HudManager.ActiveAbility.none;
    }

    /// <summary>
    /// Phase one lasts 4 s: saturation falls 90 per second to a floor of -99 (reached in about 1.1
    /// s) and the vignette rises 1 per second to 0.45. Phase two raises saturation 40 per second
    /// until it reaches 0 (about 2.5 s from -99) while the vignette fades 0.2 per second. After
    /// that, post-processing is switched off, so the visual effect outlasts the 5.4 s slowdown
    /// itself.
    /// </summary>
    IEnumerator SlowdownEffects()
    {
        effectTimer = 0f;
        colorGradingValue = 0f;
        vignetteValue = 0f;

        while (true)
        {
            effectTimer += Time.deltaTime;

            // The 4 s limit is counted from this coroutine's own start.
            if (effectTimer > 4f)
            {
                break;
            }
            
            colorGradingValue -= 90f * Time.deltaTime;

            if (colorGradingValue < -99f)
            {
                colorGradingValue = -99f;
            }

            vignetteValue += Time.deltaTime;

            if (vignetteValue >= 0.45f)
            {
                vignetteValue = 0.45f;
            }

            yield return null;
        }

        // The loop ends only when saturation reaches 0; the vignette is just clamped, so it may
        // still be above 0 when the loop exits and is zeroed below.
        while (true)
        {
            colorGradingValue += 40f * Time.deltaTime;

            if (colorGradingValue >= 0f)
            {
                colorGradingValue = 0f;
                break;
            }

            vignetteValue -= 0.2f * Time.deltaTime;

            if (vignetteValue <= 0f)
            {
                vignetteValue = 0f;
            }
            yield return null;
        }

        colorGradingValue = 0f;
        vignetteValue = 0f;

        // Turning both components off here ends the effect even if another coroutine still changes
        // the values.
        ppv.enabled = false;
        ppl.enabled = false;
    }

    //This is for instantly canceling the slowdown after death
    IEnumerator CancelSlowdown()
    {
        // Faster fade than SlowdownEffects: 60 per second brings saturation from -99 to 0 in about
        // 1.65 s. Only after that are enemy speeds restored, using a fresh search of the scene.
        while (true)
        {
            colorGradingValue += 60f * Time.deltaTime;

            if (colorGradingValue >= 0f)
            {
                colorGradingValue = 0f;
                break;
            }

            vignetteValue -= 0.5f * Time.deltaTime;

            if (vignetteValue <= 0f)
            {
                vignetteValue = 0f;
            }
            yield return null;
        }

        colorGradingValue = 0f;
        vignetteValue = 0f;

        slowdownGlobalTimer = 1f;
        // Enemies are searched for again, so every enemy present at the end gets normal speed,
        // including ones spawned during the slowdown.
        EnemyBaseManager[] allEnemies = FindObjectsOfType(typeof(EnemyBaseManager)) as EnemyBaseManager[];

        foreach (EnemyBaseManager enemy in allEnemies)
        {
            enemy.anim.speed = slowdownGlobalTimer;
        }

        abilityAudioSource = null;

        slowmotionActive = false;

        ppv.enabled = false;
        ppl.enabled = false;

        usingMagic = false;

        specialMagicState = SpecialMagicStates.none;

        HudManager.instance.activeAbility = HudManager.ActiveAbility.none;
    }

    /// <summary>
    /// Public coroutine; the caller has to start it with StartCoroutine. It restores enemy speed at
    /// once and then fades the colours at 120 per second, about 0.8 s from -99.
    /// </summary>
    public IEnumerator CancelSlowdownDirectly()
    {
        StopCoroutine("Slowdown");

        slowdownGlobalTimer = 1f;
        EnemyBaseManager[] allEnemies = FindObjectsOfType(typeof(EnemyBaseManager)) as EnemyBaseManager[];

        foreach (EnemyBaseManager enemy in allEnemies)
        {
            enemy.anim.speed = slowdownGlobalTimer;
        }

        while (true)
        {
            colorGradingValue += 120f * Time.deltaTime;

            if (colorGradingValue >= 0f)
            {
                colorGradingValue = 0f;
                break;
            }

            vignetteValue -= 1f * Time.deltaTime;

            if (vignetteValue <= 0f)
            {
                vignetteValue = 0f;
            }
            yield return null;
        }

        colorGradingValue = 0f;
        vignetteValue = 0f;

        abilityAudioSource = null;

        slowmotionActive = false;

        ppv.enabled = false;
        ppl.enabled = false;

        usingMagic = false;

        specialMagicState = SpecialMagicStates.none;

        HudManager.instance.activeAbility = HudManager.ActiveAbility.none;

        yield return null;
    }

    /// <summary>
    /// GhostIsPossible both decides and starts the dash. When it fails, the charge is given back.
    /// When it succeeds, specialMagicState stays ghost for one second.
    /// </summary>
    IEnumerator Ghost()
    {
        if (GhostIsPossible())
        {
            abilityAudioSource = SoundEffectManager.instance.PlaySound(ghostSfx, SettingsManager.instance.soundEffectVolume);
            HudManager.instance.UseSpecialMagic();
            HudManager.instance.coolDownMultiplier = 2f;
        }
        else
        {
            usingMagic = false;
            recharged = true;
            inputDelay = 0f;
            yield break;
        }
        specialMagicState = SpecialMagicStates.ghost;
        yield return new WaitForSeconds(1f);

        abilityAudioSource = null;
        specialMagicState = SpecialMagicStates.none;
        usingMagic = false;
    }

    /// <summary>
    /// Returns true only after starting LerpGhost toward a free point ahead. Checks run in order:
    /// overlap at the wall-check x behind, search for a free landing point, camera range, special
    /// wall types, blood walls on the path, tilemap ownership, spike and damage colliders, then any
    /// collider near the landing point.
    /// </summary>
    private bool GhostIsPossible()
    {
        //Wall behind check
        Transform[] wallChecks = pl_Movement.instance.wallChecks;
        // A zero-length linecast at the first wall check's x and the player's y acts as an overlap
        // test on layer mask 256.
        Vector2 graceChecker = new Vector2(wallChecks[0].transform.position.x, transform.position.y);
        RaycastHit2D wallCheck = Physics2D.Linecast(graceChecker, graceChecker, 256);

        //Wall in front of us check (is not endless)
        Vector2 targetPos = (Vector2)transform.position + Vector2.right * transform.localScale.x * 3f;

        // Starts 3 units ahead in the facing direction and steps one unit while the point overlaps
        // mask 256, up to 20 steps. Example: player at x 10 facing right tests 13; if 13 and 14
        // are blocked and 15 is free, the target is 15.
        for (int i = 0; i < 20; i++)
        {
            if (Physics2D.Linecast(targetPos, targetPos, 256))
            {
                targetPos += Vector2.right * transform.localScale.x;
            }
            else
            {
                break;
            }
        }

        // A target more than 20 units from the camera's x is rejected, for example when the search
        // ran through 20 blocked points.
        if (targetPos.x < CameraScript.instance.transform.position.x - 20f || targetPos.x > CameraScript.instance.transform.position.x + 20f)
        {
            return false;
        }

        // A FortressGhostWall gets special handling: Random.Range(0, 100) below 30 is a 30% chance
        // to warp while the boss counter is at most 2, and otherwise the dash starts without the
        // checks below.
        if (wallCheck.collider)
        {
            if (wallCheck.collider.GetComponent<FortressGhostWall>() != null)
            {
                int warpInt = Random.Range(0, 100);

                if (warpInt < 30 && SaveManager.instance.defeatedCentralFortressWarpBoss <= 2)
                {
                    wallCheck.collider.GetComponent<FortressGhostWall>().WarpToLevel();
                    return false;
                }
                else
                {
                    StartCoroutine(LerpGhost(targetPos));
                    return true;
                }
            }
            else if (wallCheck.collider.GetComponent<BloodWall>() != null)
            {
                return false;
            }
        }

        // Any BloodWall between the player and the target cancels the dash.
        RaycastHit2D[] mainWallCheck = Physics2D.LinecastAll(transform.position, targetPos, 256);
        foreach (RaycastHit2D wallCheckCast in mainWallCheck)
        {
            if (wallCheckCast.collider.GetComponent<BloodWall>())
            {
                return false;
            }
        }
        //We are only able to ghost walk, if the wall is part of the tilemap layer

        if (!wallCheck || wallCheck.collider.GetComponentInParent<SuperObjectLayer>() == null)
        {
            // Reached when nothing in mask 256 overlaps at the wall-check point, or the collider
            // found there has no SuperObjectLayer parent.
            return false;
        }

        // Colliders whose parent is named AM-Spikes, and colliders that carry a DamageTrigger,
        // cannot be passed through.
        if (wallCheck.collider.transform.parent.name == "AM-Spikes" || wallCheck.collider.GetComponent<DamageTrigger>())
        {
            return false;
        }

        // A vertical line from 1 unit above to 1 unit below the landing point must be clear of
        // mask 256, or the dash is refused.
        RaycastHit2D spikeCheck = Physics2D.Linecast(targetPos + Vector2.up * 1f, targetPos + Vector2.down * 1f, 256);

        if (spikeCheck)
        {
            return false;
        }

        //Falling check
        StartCoroutine(LerpGhost(targetPos));
        return true;
    }

    /// <summary>
    /// Holds the player at the start point for 0.35 s, then for 0.6 s snaps the position to endPos
    /// each frame and keeps the state at dash, unless the player has started climbing. Afterwards
    /// it returns to navigating unless climbing.
    /// </summary>
    IEnumerator LerpGhost(Vector2 endPos)
    {
        pl_States.instance.ChangeState(pl_States.ZoeStates.dash);
        Vector2 startPos = transform.position;
        ghostTimer = 0f;
        ghostPerc = 0;

        GetComponent<Animator>().SetTrigger("GhostDash");

        while (ghostTimer < 0.35f)
        {
            ghostTimer += Time.deltaTime;
            transform.position = startPos;
            yield return null;
        }

        ghostTimer = 0f;

        while (ghostTimer < 0.6f)
        {
            ghostTimer += Time.deltaTime;
            if (pl_States.instance.state != pl_States.ZoeStates.climbing)
            {
                pl_States.instance.ChangeState(pl_States.ZoeStates.dash);
                transform.position = endPos;
            }
            yield return null;
        }

        if (pl_States.instance.state != pl_States.ZoeStates.climbing)
        {
            pl_States.instance.ChangeState(pl_States.ZoeStates.navigating);
        }

        // Three dashes without touching the ground, since Update resets the counter on grounded
        // frames, unlock the achievement.
        ghostAmountOfTimes++;

        if (ghostAmountOfTimes >= 3)
        {
            PlatformScript.instance.RewardAchievement("GhostFallThreeTimes");
        }
    }

    /// <summary>
    /// Spawns the swift effect at the player's current position, unrotated and without a parent.
    /// </summary>
    public void SpawnGhostEffect()
    {
        Instantiate(ghostSwiftEffect, transform.position, Quaternion.identity);
    }

    /// <summary>
    /// Both colour methods switch off the other colour's flag, set the new hoodie colour and
    /// restart FlashBack. The restart gives each call a fresh 9 s timer.
    /// </summary>
    public void TurnBlue(bool blue)
    {
        StopCoroutine("FlashBack");
        pl_Movement.instance.greenActive = false;

        colSwap.newHoodieColor = colSwap.blueHoodieColor;
        StartCoroutine("FlashBack");
    }

    public void TurnGreen(bool green)
    {
        StopCoroutine("FlashBack");
        pl_Movement.instance.blueActive = false;

        colSwap.newHoodieColor = colSwap.greenHoodieColor;

        StartCoroutine("FlashBack");
    }

    /// <summary>
    /// Keeps the colour active for 9 s, then plays a sound and flashes between purple and that
    /// colour four times at 0.25 s each (2 s). It then settles on purple and clears both colour
    /// flags, 11 s after the start.
    /// </summary>
    public IEnumerator FlashBack()
    {
        Color[] currentColor = colSwap.newHoodieColor;

        yield return new WaitForSeconds(9f);

        SoundEffectManager.instance.PlaySound(colorOverSfx, SettingsManager.instance.soundEffectVolume);

        for(int i = 0; i < 4; i++)
        {
            colSwap.newHoodieColor = colSwap.purpleHoodieColor;
            yield return new WaitForSeconds(0.25f);
            colSwap.newHoodieColor = currentColor;
            yield return new WaitForSeconds(0.25f);
        }

        colSwap.newHoodieColor = colSwap.purpleHoodieColor;
        pl_Movement.instance.greenActive = false;
        pl_Movement.instance.blueActive = false;
    }

    /// <summary>
    /// The selected slot eases toward its Out position at rate 3 × deltaTime while the others ease
    /// back at 20 × deltaTime. Example at 60 fps (deltaTime about 0.0167): the selected slot covers
    /// about 5% of the remaining gap per frame and the others about 33%. Selecting another slot
    /// pulls the old one in quickly.
    /// </summary>
    private void ManageJuicePositionOfObjectsInCircle()
    {
        topTargetPos = topInPos;
        rightTargetPos = rightInPos;
        botTargetPos = botInPos;
        leftTargetPos = leftInPos;

        //this works like a state machine, that tells the objects aroud the circle where to go back to.
        //make decision where to go after that, the magic happens immediately...no need to wait for all to go to initial positions..that can happen
        //after the bool has been set to false, like its a animation thats not active anymore
        if (markerIndex == 0)
        {
            topTargetPos = topOutPos;
        }
        if (markerIndex == 1)
        {
            rightTargetPos = rightOutPos;
        }
        if (markerIndex == 2)
        {
            botTargetPos = botOutPos;
        }
        if (markerIndex == 3)
        {
            leftTargetPos = leftOutPos;
        }

        //TOP OBJ MOVE
        if (markerIndex == 0)
        {
            directionObjects[0].transform.localPosition = Vector2.Lerp(directionObjects[0].transform.localPosition, topTargetPos, 3f * Time.deltaTime);
        }
        else
        {
            directionObjects[0].transform.localPosition = Vector2.Lerp(directionObjects[0].transform.localPosition, topTargetPos, 20f * Time.deltaTime);
        }

        if (markerIndex == 1)
        {
            directionObjects[1].transform.localPosition = Vector2.Lerp(directionObjects[1].transform.localPosition, rightTargetPos, 3f * Time.deltaTime);
        }
        else
        {
            directionObjects[1].transform.localPosition = Vector2.Lerp(directionObjects[1].transform.localPosition, rightTargetPos, 20f * Time.deltaTime);
        }

        if (markerIndex == 2)
        {
            directionObjects[2].transform.localPosition = Vector2.Lerp(directionObjects[2].transform.localPosition, botTargetPos, 3f * Time.deltaTime);
        }
        else
        {
            directionObjects[2].transform.localPosition = Vector2.Lerp(directionObjects[2].transform.localPosition, botTargetPos, 20f * Time.deltaTime);
        }

        if (markerIndex == 3)
        {
            directionObjects[3].transform.localPosition = Vector2.Lerp(directionObjects[3].transform.localPosition, leftTargetPos, 3f * Time.deltaTime);
        }
        else
        {
            directionObjects[3].transform.localPosition = Vector2.Lerp(directionObjects[3].transform.localPosition, leftTargetPos, 20f * Time.deltaTime);
        }
    }
}
