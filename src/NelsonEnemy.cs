/*
 * Runs a boss enemy as a per-frame state machine. Update calls UpdateBase, which first prunes and
 * resolves the projectile lists and then runs NelsonStateHandler (in the normal or takeDamage
 * enemy state) or DeathState (once dead). Each state method shares the enterState and exitState
 * flags: its enter branch runs once, ChangeState switches activeNelsonState and raises exitState,
 * and the caller's exit block resets the flags so the new state's enter branch runs on the next
 * frame. Most transitions poll the Animator's current state name or tag. Loaded projectiles are
 * kept in the downward and forward lists and move to spawnedProjectiles once fired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NelsonEnemy : EnemyBaseManager
{
    /// <summary>
    /// The states dispatched by NelsonStateHandler; lastNelsonState keeps the one interrupted by
    /// takeDamage so it can be resumed.
    /// </summary>
    protected enum NelsonStates
    {
        intro,
        idle,
        jump,
        longJump,
        singleShot,
        successiveShot,
        rest,
        takeDamage,
        jumpAttack,
    }

    /// <summary>
    /// The order matters: leftExit, middlePillar and rightExit are 0, 1 and 2, which
    /// PickNextPlacement cycles through and which are sent to the Animator as integers.
    /// </summary>
    protected enum PlacementStates
    {
        leftExit,
        middlePillar,
        rightExit
    }

    /// <summary>
    /// Declared in the same order as PlacementStates, so ChooseWhereToJump can compare the two by
    /// casting both to int.
    /// </summary>
    public enum ZoePlacementStates
    {
        leftExit,
        middlePillar,
        rightExit
    }

    [Space]
    [Header("Nelson Parameters")]
    [SerializeField] protected bool debugStates;

    /// <summary>
    /// enterState makes a state's setup branch run once; exitState is raised by ChangeState so that
    /// the old state's exit block runs in the same frame.
    /// </summary>
    protected bool enterState;
    protected bool exitState;

    /// <summary>
    /// lastNelsonState is overwritten on every ChangeState, so after TakeDamageState resumes it, it
    /// holds takeDamage.
    /// </summary>
    protected NelsonStates activeNelsonState;
    protected NelsonStates lastNelsonState;
    protected PlacementStates nextPlacementState;
    /// <summary>
    /// Read by IdleState and ChooseWhereToJump to steer jumps away from the player's spot and to
    /// pick the jump attack.
    /// </summary>
    [Header("MISC")] public ZoePlacementStates activeZoePlacement = ZoePlacementStates.rightExit;
    public ZoePlacementStates extraActiveNelsonPlacementState = ZoePlacementStates.middlePillar;
    protected PlacementStates activePlacementState = PlacementStates.middlePillar;

    [Header("Nelson Movement Parameters")] 
    [SerializeField] protected float timeBeforeNextMove;
    protected float nextMoveTimer;
    /// <summary>
    /// Jumps between special attacks; CheckIfSpecialAttack lowers the reload to healthValue when
    /// health is at or below this number.
    /// </summary>
    [SerializeField] protected int jumpsBeforeSpecialAttack = 4;
    protected int jumpsBeforeSpecialAttackCounter;
    /// <summary>
    /// Distances are compared strictly, so a target exactly at this range does not count as too
    /// close.
    /// </summary>
    [SerializeField] protected float rangeFromZoeBeforeJump = 15f;
    [SerializeField] protected float rangeFromAttackBeforeJump = 15f;
    [SerializeField] protected float restTimeAfterSpecialAttack = 3f;
    protected float restTimer;
    /// <summary>
    /// Set when damage interrupts a jump attack, successive shot or rest, so that when that state
    /// resumes it jumps instead of resting.
    /// </summary>
    protected bool damagedGoToJump;

    [Header("Nelson Components")] 
    [SerializeField] protected Animator nelsonAnimator;
    [SerializeField] protected SpriteRenderer nelsonSpriteRenderer;
    [SerializeField] protected Animator damageAnimator;
    [SerializeField] protected SpriteRenderer damageSpriteRenderer;
    [SerializeField] protected Collider2D enemyHitBox;
    [SerializeField] protected EventBase eventAfterDeathAnimation;
    /// <summary>
    /// Captured in SetStartValues; CheckAchievement compares the player's health at death to this
    /// value.
    /// </summary>
    private float playerHealthAtStart;

    [Header("Projectiles")] 
    [SerializeField] protected GameObject[] nelsonProjectileDown;
    [SerializeField] protected GameObject[] nelsonProjectileForward;
    private int nelsonProjectileForwardType;
    [SerializeField] protected Transform[] bulletSpawnPositions;
    /// <summary>
    /// Projectiles loaded but not fired; the list's Count picks the spawn position of the next one,
    /// and firing removes the last entry, so slots are reused.
    /// </summary>
    protected List<NelsonProjectile> forwardProjectiles = new List<NelsonProjectile>();
    /// <summary>
    /// Fired projectiles still tracked for hit checks and camera culling.
    /// </summary>
    protected List<NelsonProjectile> spawnedProjectiles = new List<NelsonProjectile>();

    [SerializeField] private Transform downardBulletSpawnPosition;
    private int nelsonProjectileDownType;
    protected int lastNelsonProjectileDownType;
    /// <summary>
    /// All downward projectiles loaded in one batch; FireDownwardProjectiles empties the whole
    /// list.
    /// </summary>
    protected List<NelsonProjectile> downwardProjectiles = new List<NelsonProjectile>();
    
    [Header("Audio Files")]
    [SerializeField] protected AudioFiles nelsonJump;
    [SerializeField] protected AudioFiles nelsonLand;
    [SerializeField] protected AudioFiles nelsonLaugh;
    [SerializeField] protected AudioFiles nelsonFireProjectile;
    [SerializeField] protected AudioFiles nelsonLaughAir;
    
    [SerializeField] private GameObject nelsonIntroLaugh; 
    protected List<NelsonProjectile> introLaughs = new List<NelsonProjectile>();
    /// <summary>
    /// While true, the air laugh plays only for the first downward projectile of a batch.
    /// </summary>
    protected bool playSoundAtFirstLaughFix = true;

    [SerializeField] private BossDeathSlowDown bossDeathSlowDown; 
    /// <summary>
    /// Cleared on the first DeathState frame; the spawn methods check it, so spawn calls that come
    /// after death create nothing.
    /// </summary>
    protected bool haventEnteredDeathState = true;
    protected bool haveFinishedTakeDamageStateAfterDeath;

    protected float invisibilityTimer;
    [SerializeField] protected Material hitMaterial;
    protected Material startMaterial;
    [SerializeField] protected float extraInvisibleTime = 1f;
    
    [SerializeField] protected GameObject landingDust;

    /// <summary>
    /// Starts as takeDamage so that the intro state differs from it on the first frame and gets
    /// logged.
    /// </summary>
    private NelsonStates activeStateLastFrameDebug = NelsonStates.takeDamage;
    
    void Start()
    {
        SetStartValues();
    }

    /// <summary>
    /// Public so the boss can be reset. It copies Nelson's renderer and animator into the base
    /// fields and records the start material that InvisibilityFlash toggles back to. It also reads
    /// pl_Health.instance, so that instance must already exist.
    /// </summary>
    public void SetStartValues()
    {
        startMaterial = nelsonSpriteRenderer.material;
        damageAnimator.enabled = false;
        damageSpriteRenderer.enabled = false;
        boxCol = GetComponent<BoxCollider2D>();
        sprRen = nelsonSpriteRenderer;
        sprRen.enabled = true;
        anim = nelsonAnimator;
        startHealth = healthValue;
        startSpeed = movementSpeed;
        startPos = transform.position;
        healthValue = startHealth;
        // The first special attack comes after a full count of jumps.
        jumpsBeforeSpecialAttackCounter = jumpsBeforeSpecialAttack;
        // Recorded so CheckAchievement can tell whether the player lost any health during the
        // fight.
        playerHealthAtStart = pl_Health.instance.healthValue;
        SetStartStates();
    }

    /// <summary>
    /// Nelson starts in the intro on the middle pillar, with the left exit as the first candidate
    /// for the next jump.
    /// </summary>
    void SetStartStates()
    {
        enterState = true;
        exitState = false;
        activeNelsonState = NelsonStates.intro;
        lastNelsonState = NelsonStates.intro;
        enemyState = EnemyStates.normal;
        activePlacementState = PlacementStates.middlePillar;
        nextPlacementState = PlacementStates.leftExit;
    }

    void Update()
    {
        UpdateBase();
    }

    /// <summary>
    /// Projectile bookkeeping runs before the state logic on every frame, including while dead, so
    /// hits and culling keep working after death.
    /// </summary>
    public void UpdateBase()
    {
        RemoveBulletsWhenOutsideCamera();
        DestroyBulletsHitBySomething();
        // The normal and takeDamage enemy states run the same handler; the difference is picked up
        // inside DamageTakenChangeState.
        switch (enemyState)
        {
            case EnemyStates.normal:
                NelsonStateHandler();
                break;
            case EnemyStates.takeDamage:
                NelsonStateHandler();
                break;
            case EnemyStates.dead:
                DeathState();
                break;
        }
    }

    protected void NelsonStateHandler()
    {
        // Logs only on the first frame of a new state, by comparing against the state seen on the
        // previous frame.
        if (debugStates && activeStateLastFrameDebug != activeNelsonState)
        {
            Debug.Log("Active state is: " + activeNelsonState);
        }
        
        switch (activeNelsonState)
        {
            case NelsonStates.intro:
                IntroState();
                break;
            case NelsonStates.idle:
                IdleState();
                break;
            case NelsonStates.jump:
                JumpState();
                break;
            case NelsonStates.jumpAttack:
                JumpAttackState();
                break;
            case NelsonStates.singleShot:
                SingleShotState();
                break;
            case NelsonStates.successiveShot:
                SuccessiveShotState();
                break;
            case NelsonStates.rest:
                RestState();
                break;
            case NelsonStates.takeDamage:
                TakeDamageState();
                break;
        }

        if (debugStates)
        {
            activeStateLastFrameDebug = activeNelsonState;
        }
    }

    /// <summary>
    /// ChangeState runs no enter or exit code itself. It raises exitState so the calling state
    /// method runs its exit block in the same frame, which sets enterState, and on the next frame
    /// the new state's enter branch runs. For example, when Idle calls ChangeState(jump), Idle's
    /// exit block runs at once, and on the next frame JumpState lowers the jump counter and picks a
    /// spot.
    /// </summary>
    protected void ChangeState(NelsonStates newState)
    {
        if (debugStates)
        {
            Debug.Log("Going from" + activeNelsonState);
            Debug.Log("Going to: " + newState);
        }

        
        lastNelsonState = activeNelsonState;
        activeNelsonState = newState;
        exitState = true;
    }

    /// <summary>
    /// Faces Nelson toward the player by flipping localScale.x: -1 when Nelson is to the right of
    /// the player, 1 otherwise (including equal x). This also resets the y and z scale to 1.
    /// </summary>
    protected void SetDirectionOfNelsonTowardsPlayer()
    {
        if (transform.position.x - pl_Movement.instance.transform.position.x > 0)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(1,1,1);
        }
    }

    void DebugEnter()
    {
        if (debugStates)
        {
            Debug.Log("Entered state: " + activeNelsonState);
        }
    }

    void DebugExit(NelsonStates stateToDebug)
    {
        if (debugStates)
        {
            Debug.Log("Exited state: " + stateToDebug);
        }
    }

    /// <summary>
    /// Nelson is invincible while the NelsonIntro animation plays. The animation is checked only
    /// from the second frame on, because the first frame runs the enter branch, and leaving the
    /// intro always leads to a jump.
    /// </summary>
    void IntroState()
    {
        if (enterState)
        {
            DebugEnter();
            enterState = false;
            invincible = true;
        }
        else if (!nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsName("NelsonIntro"))
        {
            ChangeState(NelsonStates.jump);
        }
        SetDirectionOfNelsonTowardsPlayer();
        if(exitState)
        {
            DebugExit(NelsonStates.intro);
            invincible = false;
            enterState = true;
            exitState = false;
        }
    }
    /// <summary>
    /// After timeBeforeNextMove, scaled by the global slowdown factor, Idle picks the next action
    /// by priority. It jumps away if the player or magic is too close. Otherwise, if the jump
    /// counter has run out, it picks a special attack: the jump attack when the player is on the
    /// middle pillar and Nelson is not, otherwise the successive shot. Failing both, it fires a
    /// single shot.
    /// </summary>
    public virtual void IdleState()
    {
        if (enterState)
        {
            DebugEnter();
            enterState = false;
            nextMoveTimer = timeBeforeNextMove;
        }

        // When damage was taken this frame, the state has already been switched to takeDamage and
        // the timer is left untouched for when Idle resumes.
        if (DamageTakenChangeState())
        {
            
        }
        else
        {
            SetDirectionOfNelsonTowardsPlayer();
            nextMoveTimer -= Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
            if (nextMoveTimer <= 0)
            {
                if (ZoeOrMagicIsTooClose())
                {
                    ChangeState(NelsonStates.jump);
                }
                else if(CheckIfSpecialAttack())
                {
                    if (activeZoePlacement == ZoePlacementStates.middlePillar && activePlacementState != PlacementStates.middlePillar)
                    {
                        ChangeState(NelsonStates.jumpAttack);
                    }
                    else
                    {
                        ChangeState(NelsonStates.successiveShot);
                    }
                }
                else
                {
                    ChangeState(NelsonStates.singleShot);
                }
            }

        }

        if (exitState)
        {
            DebugExit(NelsonStates.idle);
            enterState = true;
            exitState = false;
        }
    }

    /// <summary>
    /// Returns true if the player is within rangeFromZoeBeforeJump, or if the most recent
    /// lightning, or failing that the most recent orb, is within rangeFromAttackBeforeJump and its
    /// script is enabled. Only the last entry of each list is looked at.
    /// </summary>
    protected bool ZoeOrMagicIsTooClose()
    {
        //Test if player is too close
        if (rangeFromZoeBeforeJump > Vector2.Distance(transform.position, pl_Movement.instance.transform.position))
        {
            return true;
        }
        //Test if lightning is too close
        if (pl_AttackMagic.instance.spawnedLightnings.Count > 0 && pl_AttackMagic.instance.spawnedLightnings[pl_AttackMagic.instance.spawnedLightnings.Count-1] != null)
        {
            if (rangeFromAttackBeforeJump > Vector2.Distance(transform.position, pl_AttackMagic.instance.spawnedLightnings[pl_AttackMagic.instance.spawnedLightnings.Count-1].transform.position))
            {
                if (pl_AttackMagic.instance.spawnedLightnings[pl_AttackMagic.instance.spawnedLightnings.Count - 1].GetComponent<LightningScript>().enabled)
                {
                    Debug.Log("Lightning got too close");
                    return true;
                }
                return false;
            }

            return false;
        }
        //Test if orb is too close
        if (pl_AttackMagic.instance.spawnedOrbs.Count > 0 && pl_AttackMagic.instance.spawnedOrbs[pl_AttackMagic.instance.spawnedOrbs.Count-1] != null)
        {
            if (rangeFromAttackBeforeJump > Vector2.Distance(transform.position, pl_AttackMagic.instance.spawnedOrbs[pl_AttackMagic.instance.spawnedOrbs.Count-1].transform.position))
            {
                if (pl_AttackMagic.instance.spawnedOrbs[pl_AttackMagic.instance.spawnedOrbs.Count - 1].GetComponent<OrbScript>().enabled)
                {
                    Debug.Log("orb got too close");
                    return true;
                }
                return false;
            }

            return false;
        }
        return false;
    }
    
    /// <summary>
    /// Returns false while jumps remain. At zero or below, it reloads the counter with the smaller
    /// of healthValue and jumpsBeforeSpecialAttack and returns true. For example, with 4 jumps and
    /// a healthValue of 2, the next special attack comes after 2 jumps; with a healthValue of 6, it
    /// comes after 4.
    /// </summary>
    protected bool CheckIfSpecialAttack()
    {
        if (jumpsBeforeSpecialAttackCounter > 0)
        {
            return false;
        }
        if (healthValue <= jumpsBeforeSpecialAttack)
        {
            jumpsBeforeSpecialAttackCounter = healthValue;
        }
        else
        {
            jumpsBeforeSpecialAttackCounter = jumpsBeforeSpecialAttack;
        }
        return true;
    }
    
    /// <summary>
    /// Each entry counts one jump toward the special attack and starts the jump animation. When the
    /// animation with the "jump" tag ends, Nelson jumps again if something is still too close,
    /// otherwise he idles. Jumping again goes back through the enter branch, so it counts as
    /// another jump.
    /// </summary>
    protected void JumpState()
    {
        if (enterState)
        {
            DebugEnter();
            jumpsBeforeSpecialAttackCounter--;
            enterState = false;
            ChooseWhereToJump();
        }
        else if (DamageTakenChangeState())
        {
            
        }
        else
        {
            if (!nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsTag("jump"))
            {
                if (ZoeOrMagicIsTooClose())
                {
                    ChangeState(NelsonStates.jump);
                }
                else
                {
                    ChangeState(NelsonStates.idle);
                }
            }
        }
        SetDirectionOfNelsonTowardsPlayer();
        if (exitState)
        {
            DebugExit(NelsonStates.jump);
            exitState = false;
            enterState = true;
        }
    }

    /// <summary>
    /// Only entered from Idle when Nelson is on an exit, so the target is always the opposite exit.
    /// When the long jump, its firing and any idle animation are all over, Nelson rests, or he
    /// jumps if damage was taken along the way.
    /// </summary>
    public virtual void JumpAttackState()
    {
        if (enterState)
        {
            DebugEnter();
            enterState = false;
            nelsonAnimator.speed = 1;
            damagedGoToJump = false;
            if (activePlacementState == PlacementStates.leftExit)
            {
                nextPlacementState = PlacementStates.rightExit;
            }
            else if (activePlacementState == PlacementStates.rightExit)
            {
                nextPlacementState = PlacementStates.leftExit;
            }

            nelsonAnimator.SetInteger("nextPlacementState", (int)nextPlacementState);
            nelsonAnimator.SetBool("longJumpAttack", true);
            Debug.Log("activePlacementState set at: JumpAttack");
            // Moves the next candidate on, so the following normal jump starts its search from a
            // different placement.
            PickNextPlacement();
        }
        else if (DamageTakenChangeState())
        {
            // Requires a healthValue of at least 2. Because DamageTakenChangeState has already
            // switched to takeDamage, the flag is read when this state resumes.
            if (healthValue-1 > 0)
            {
                damagedGoToJump = true;
                Debug.Log("DamagedGoToJump set to true");
            }
        }
        else
        {
            if (!nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsTag("LongJumpAttack"))
            {
                if (!nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsTag("LongJumpAttackFire"))
                {
                    if (!nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsName("NelsonIdle"))
                    {
                        if (damagedGoToJump)
                        {
                            ChangeState(NelsonStates.jump);
                            damagedGoToJump = false;
                        }
                        else
                        {
                            nelsonAnimator.SetBool("resting", true);
                            ChangeState(NelsonStates.rest);
                        }
                    }
                }
            }
        }
        SetDirectionOfNelsonTowardsPlayer();
        if (exitState)
        {
            DebugExit(NelsonStates.jumpAttack);
            nelsonAnimator.SetBool("longJumpAttack", false);
            nelsonAnimator.speed = 1;
            exitState = false;
            enterState = true;
        }
    }

    /// <summary>
    /// Steps the candidate until it differs from both the player's placement and Nelson's own. Only
    /// three placements exist and at most two are excluded, so the loop ends. For example, if
    /// Nelson is on middle (1), the player is on right (2) and the candidate is right (2), the
    /// candidate steps to 1 and then to 0, so Nelson jumps to the left exit. The candidate is then
    /// stepped once more.
    /// </summary>
    protected void ChooseWhereToJump()
    {
        while ((int) nextPlacementState == (int) activeZoePlacement || nextPlacementState == activePlacementState)
        {
            PickNextPlacement();
        }
        nelsonAnimator.SetInteger("nextPlacementState", (int)nextPlacementState);
        nelsonAnimator.SetTrigger("jump");
        Debug.Log("activePlacementState set at: Choose where to jump");
        PickNextPlacement();
    }

    /// <summary>
    /// Keeps the field and the Animator's activePlacementState parameter in step.
    /// </summary>
    protected void SetPlacementState(PlacementStates placementState)
    {
        activePlacementState = placementState;
        nelsonAnimator.SetInteger("activePlacementState", (int) activePlacementState);
    }
    
    /// <summary>
    /// Cycles the candidate 2, 1, 0, then wraps back to 2.
    /// </summary>
    protected void PickNextPlacement()
    {
        if ((int) nextPlacementState > 0)
        {
            nextPlacementState--;
        }
        else
        {
            nextPlacementState = PlacementStates.rightExit;
        }
    }

    /// <summary>
    /// Waits restTimeAfterSpecialAttack, scaled by the global slowdown factor, and then jumps.
    /// Damage taken while resting marks damagedGoToJump, so when the state resumes after
    /// TakeDamageState, Nelson jumps at once.
    /// </summary>
    protected virtual void RestState()
    {
        if (enterState)
        {
            DebugEnter();
            enterState = false;
            restTimer = restTimeAfterSpecialAttack;
        }
        else if (DamageTakenChangeState())
        {
            damagedGoToJump = true;
        }
        else
        {
            if (restTimer <= 0 || damagedGoToJump)
            {
                ChangeState(NelsonStates.jump);
                damagedGoToJump = false;
            }
        }
        // Counts down on every frame of the state, including the enter frame.
        restTimer -= Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        SetDirectionOfNelsonTowardsPlayer();
        if (exitState)
        {
            DebugExit(NelsonStates.rest);
            sprRen.color = new Color(255,255,255);
            nelsonAnimator.SetBool("resting", false);
            nelsonAnimator.speed = 1;
            exitState = false;
            enterState = true;
        }
    }
    
    /// <summary>
    /// Fires one shot animation facing the player, and always jumps once the SingleShot animation
    /// is no longer playing.
    /// </summary>
    public virtual void SingleShotState()
    {
        if (enterState)
        {
            DebugEnter();
            SetDirectionOfNelsonTowardsPlayer();
            enterState = false;
            nelsonAnimator.SetTrigger("singleShot");
        }
        else
        {
            if (DamageTakenChangeState())
            {

            }
            else
            {
                if (!nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsName("SingleShot"))
                {
                    ChangeState(NelsonStates.jump);
                }
            }
        }
        if(exitState)
        {
            DebugExit(NelsonStates.singleShot);
            exitState = false;
            enterState = true;
        }
    }

    /// <summary>
    /// Holds the successiveShot Animator flag until neither a SuccessiveShot-tagged animation nor
    /// NelsonIdle is playing, then rests, or jumps if damage was marked.
    /// </summary>
    protected virtual void SuccessiveShotState()
    {
        if (enterState)
        {
            DebugEnter();
            damagedGoToJump = false;
            SetDirectionOfNelsonTowardsPlayer();
            enterState = false;
            nelsonAnimator.SetBool("successiveShot", true);
            nelsonAnimator.speed = 1;
        }
        else if (DamageTakenChangeState())
        {
            if (healthValue-1 > 0)
            {
                damagedGoToJump = true;
            }
        }
        else
        {
            if (!nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsTag("SuccessiveShot"))
            {
                if (!nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsName("NelsonIdle"))
                {
                    if (damagedGoToJump)
                    {
                        ChangeState(NelsonStates.jump);
                        damagedGoToJump = false;
                    }
                    else
                    {
                        nelsonAnimator.SetBool("resting", true);
                        ChangeState(NelsonStates.rest);
                    }
                }
            }
        }
        if(exitState)
        {
            DebugExit(NelsonStates.successiveShot);
            nelsonAnimator.SetBool("successiveShotFire", false);
            nelsonAnimator.SetBool("successiveShot", false);
            nelsonAnimator.speed = 1;
            exitState = false;
            enterState = true;
        }
    }

    //Event to be called to either spawn the projectiles to be loaded before firing, or to fire a projectile if it's already spawned
    protected void SpawnForwardProjectiles()
    {
        // Does nothing once death has begun, so no new projectiles appear after the boss dies.
        if (haventEnteredDeathState)
        {
            if (nelsonLaugh != null)
            {
                if (nelsonLaugh.audioClip != null)
                {
                    SoundEffectManager.instance.PlaySound(nelsonLaugh, SettingsManager.instance.soundEffectVolume);
                }
            }
        
            // The n-th loaded projectile spawns at the n-th spawn position, so
            // bulletSpawnPositions needs at least as many entries as there can be loaded
            // projectiles at once.
            GameObject tmpProjectileGameObject = Instantiate(nelsonProjectileForward[nelsonProjectileForwardType],
                bulletSpawnPositions[forwardProjectiles.Count].position, transform.rotation);
            forwardProjectiles.Add(tmpProjectileGameObject.GetComponent<NelsonProjectile>());
        
            // Rotates through the forward prefabs; with three prefabs the types go 0, 1, 2, 0.
            if (nelsonProjectileForward.Length > 1)
            {
                if (nelsonProjectileForwardType < nelsonProjectileForward.Length - 1)
                {
                    nelsonProjectileForwardType++;
                }
                else
                {
                    nelsonProjectileForwardType = 0;
                }
            }
        }

    }

    /// <summary>
    /// Fires only the most recently loaded projectile, and only when that entry is not null. The
    /// projectile is aimed, fired and moved to spawnedProjectiles, which frees its spawn slot for
    /// the next load.
    /// </summary>
    protected virtual void FireForwardProjectiles()
    {
        if (forwardProjectiles.Count > 0)
        {
            if (forwardProjectiles[forwardProjectiles.Count-1] != null)
            {
                if (nelsonFireProjectile.audioClip != null)
                {
                    SoundEffectManager.instance.PlaySound(nelsonFireProjectile, SettingsManager.instance.soundEffectVolume);
                }
            
                forwardProjectiles[forwardProjectiles.Count - 1].Aim();
                forwardProjectiles[forwardProjectiles.Count - 1].Fire();
                spawnedProjectiles.Add(forwardProjectiles[forwardProjectiles.Count-1]);
                forwardProjectiles.RemoveAt(forwardProjectiles.Count - 1);
            }
        }

    }

    /// <summary>
    /// Loads one downward projectile at the single downward spawn point and advances the downward
    /// prefab type. lastNelsonProjectileDownType keeps the type used just before that advance.
    /// </summary>
    protected void SpawnDownwardProjectiles()
    {
        if (haventEnteredDeathState)
        {
            GameObject tmpProjectileGameObject = Instantiate(nelsonProjectileDown[nelsonProjectileDownType],
            downardBulletSpawnPosition.position, downardBulletSpawnPosition.rotation);
            downwardProjectiles.Add(tmpProjectileGameObject.GetComponent<NelsonProjectile>());
            
        
            //Small audio-fix as the first "laugh" have a different delay than all the others
            if (nelsonLaughAir != null)
            {
                if (nelsonLaughAir.audioClip != null)
                {
                    if (playSoundAtFirstLaughFix && downwardProjectiles.Count == 1)
                    {
                        SoundEffectManager.instance.PlaySound(nelsonLaughAir, SettingsManager.instance.soundEffectVolume);
                    }
                    else if (!playSoundAtFirstLaughFix)
                    {
                        SoundEffectManager.instance.PlaySound(nelsonLaughAir, SettingsManager.instance.soundEffectVolume);
                    }
                }
            }
        
            if (nelsonProjectileDown.Length > 1)
            {
                // Recorded before the advance, so it holds the type of the projectile spawned in
                // this call.
                lastNelsonProjectileDownType = nelsonProjectileDownType;
                if (nelsonProjectileDownType < nelsonProjectileDown.Length - 1)
                {
                    nelsonProjectileDownType++;
                }
                else
                {
                    nelsonProjectileDownType = 0;
                }
            }
        }

    }

    /// <summary>
    /// Plays the fire sound once, then fires every loaded downward projectile from last to first.
    /// Null entries are moved to spawnedProjectiles too, so the downward list always ends up empty.
    /// </summary>
    protected virtual void FireDownwardProjectiles()
    {
        if (nelsonFireProjectile.audioClip != null)
        {
            SoundEffectManager.instance.PlaySound(nelsonFireProjectile, SettingsManager.instance.soundEffectVolume);
        }
        while (downwardProjectiles.Count > 0)
        {
            if (downwardProjectiles[downwardProjectiles.Count-1] != null)
            {
                downwardProjectiles[downwardProjectiles.Count-1].Aim();
                downwardProjectiles[downwardProjectiles.Count-1].Fire();

            }
            spawnedProjectiles.Add(downwardProjectiles[downwardProjectiles.Count-1]);
            downwardProjectiles.RemoveAt(downwardProjectiles.Count-1);

        }
    }

    /// <summary>
    /// Unlike the projectile spawns, this has no death check. The k-th laugh uses the k-th spawn
    /// position.
    /// </summary>
    protected void SpawnIntroLaughs()
    {
        if (nelsonLaugh.audioClip != null)
        {
            SoundEffectManager.instance.PlaySound(nelsonLaugh, SettingsManager.instance.soundEffectVolume);
        }
        
        GameObject tmpProjectileGameObject = Instantiate(nelsonIntroLaugh,
            bulletSpawnPositions[introLaughs.Count].position, transform.rotation);
        introLaughs.Add(tmpProjectileGameObject.GetComponent<NelsonProjectile>());
    }

    /// <summary>
    /// Freezes Nelson's animator and shows the damage sprite and animation instead. When the damage
    /// animation ends, it returns to the interrupted state. The exit block does not set enterState,
    /// so that state resumes without rerunning its enter branch: a jump is not counted twice, and
    /// the idle timer keeps its value.
    /// </summary>
    protected void TakeDamageState()
    {
        if (enterState)
        {
            Debug.Log("Healthvalue is: " + healthValue);
            DebugEnter();
            invincible = true;
            enemyHitBox.enabled = false;
            damageAnimator.SetTrigger("takeDamage");
            damageAnimator.enabled = true;
            nelsonAnimator.speed = 0;
            damageSpriteRenderer.enabled = true;
            nelsonSpriteRenderer.enabled = false;
            enterState = false;
        }
        else
        {
            if (!damageAnimator.GetCurrentAnimatorStateInfo(0).IsName("TakeDamage"))
            {
                // The enemy state goes back to normal so that DamageTakenChangeState does not fire
                // again on the resumed state.
                enemyState = EnemyStates.normal;
                ChangeState(lastNelsonState);
            }
        }

        if (exitState)
        {
            DebugExit(NelsonStates.takeDamage);
            // At zero health the flash and the re-enable are skipped, so the hitbox stays off and
            // Nelson stays invincible.
            if (healthValue != 0)
            {
                StartCoroutine(InvisibilityFlash(extraInvisibleTime, 6));
                StartCoroutine(InvisibleDelay());
            }

            damageAnimator.enabled = false;
            nelsonAnimator.speed = 1;
            damageSpriteRenderer.enabled = false;
            nelsonSpriteRenderer.enabled = true;
            exitState = false;
        }
    }

    /// <summary>
    /// Handles a hit during a firing animation without leaving the state. It gives the same
    /// invincibility window, flash and hitbox re-enable as TakeDamageState.
    /// </summary>
    protected void TakeDamageDuringAttack()
    {
        invincible = true;
        enemyHitBox.enabled = false;
        if (healthValue != 0)
        {
            StartCoroutine(InvisibilityFlash(extraInvisibleTime, 6));
            StartCoroutine(InvisibleDelay());
        }
    }

    /// <summary>
    /// On the first dead frame, the guard flag drives a one-time teardown: achievement check,
    /// Animator flags cleared, slowdown effect, projectiles destroyed, music stopped, colliders
    /// off, and the damage animation played with a one-second flash. Once that animation ends, the
    /// die flag is set and Nelson's renderer returns. The later block has no guard, so it repeats
    /// those assignments on every frame after that.
    /// </summary>
    protected virtual void DeathState()
    {
        if (haventEnteredDeathState)
        {
            CheckAchievement();
            nelsonAnimator.SetBool("longJumpAttack", false);
            nelsonAnimator.SetBool("successiveShot", false);
            nelsonAnimator.SetBool("resting", false);

            Instantiate(bossDeathSlowDown);
            
            Debug.Log("Turned deathstate to true");
            DestroyAllSpawnedProjectilesOnDeath();
            MusicManager.instance.StopMusic();

            invincible = true;

            if (boxCol.enabled || enemyHitBox.enabled)
            {
                boxCol.enabled = false;
                enemyHitBox.enabled = false;
            }

            damageAnimator.SetTrigger("takeDamage");
            StartCoroutine(InvisibilityFlash(1f, 6));
            damageAnimator.enabled = true;
            nelsonAnimator.speed = 0;
            damageSpriteRenderer.enabled = true;
            nelsonSpriteRenderer.enabled = false;
            haventEnteredDeathState = false;
        }
        else
        {
            if (!damageAnimator.GetCurrentAnimatorStateInfo(0).IsName("TakeDamage"))
            {
                nelsonAnimator.SetBool("die", true);
                haveFinishedTakeDamageStateAfterDeath = true;
                damageAnimator.enabled = false;
                nelsonAnimator.speed = 1;
                damageSpriteRenderer.enabled = false;
                nelsonSpriteRenderer.enabled = true;
            }
        }
    }

    /// <summary>
    /// The achievement is granted only when the player's health now equals the value recorded in
    /// SetStartValues.
    /// </summary>
    public void CheckAchievement()
    {
        if (playerHealthAtStart == pl_Health.instance.healthValue)
        {
            PlatformScript.instance.RewardAchievement("NotBeingHitBoss");
        }
    }
    /// <summary>
    /// Checks only the newest fired projectile and drops at most one entry per frame, whether it is
    /// null or outside the camera. The entry only stops being tracked; the projectile itself is not
    /// destroyed.
    /// </summary>
    protected void RemoveBulletsWhenOutsideCamera()
    {
        if (spawnedProjectiles.Count > 0)
        {
            if (spawnedProjectiles[spawnedProjectiles.Count-1] == null || !spawnedProjectiles[spawnedProjectiles.Count-1].InsideCameraCheck())
            {
                spawnedProjectiles.RemoveAt(spawnedProjectiles.Count-1);
            }
        }
    }

    /// <summary>
    /// Scans all three lists. A projectile that hit the player is killed and deals one damage, but
    /// only while the player's health is above zero. A projectile that hit a block or lightning is
    /// killed. In the downward list, a follow-player projectile whose followTime is no longer
    /// positive is killed as well. The i-- after each RemoveAt makes the loop recheck the element
    /// that moved into slot i.
    /// </summary>
    protected void DestroyBulletsHitBySomething()
    {
        if (downwardProjectiles.Count > 0)
        {
            for (int i = 0; i < downwardProjectiles.Count; i++)
            {
                if (downwardProjectiles[i] != null)
                {
                    // When the player's health is already zero, a hit on the player falls through
                    // to the block and lightning check.
                    if (downwardProjectiles[i].hitPlayer && pl_Health.instance.healthValue > 0)
                    {
                        downwardProjectiles[i].KillProjectile();
                        pl_Health.instance.TakeDamage(1);
                        downwardProjectiles.RemoveAt(i);
                        i--;
                    }
                    else if (downwardProjectiles[i].hitBlock || downwardProjectiles[i].hitLightning)
                    {
                        downwardProjectiles[i].KillProjectile();
                        downwardProjectiles.RemoveAt(i);
                        i--;
                    }
                    else if (!(downwardProjectiles[i].followTime > 0) && downwardProjectiles[i].followPlayer)
                    {
                        downwardProjectiles[i].KillProjectile();
                        downwardProjectiles.RemoveAt(i);
                        i--;
                    }
                } 
            }
            
        }
        if (forwardProjectiles.Count > 0)
        {
            for (int i = 0; i < forwardProjectiles.Count; i++)
            {
                if (forwardProjectiles[i] != null)
                {
                    if (forwardProjectiles[i].hitPlayer && pl_Health.instance.healthValue > 0)
                    {
                        forwardProjectiles[i].KillProjectile();
                        pl_Health.instance.TakeDamage(1);
                        forwardProjectiles.RemoveAt(i);
                        i--;
                    }
                    else if (forwardProjectiles[i].hitBlock || forwardProjectiles[i].hitLightning)
                    {
                        forwardProjectiles[i].KillProjectile();
                        forwardProjectiles.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
        if (spawnedProjectiles.Count > 0)
        {
            for (int i = 0; i < spawnedProjectiles.Count; i++)
            {
                if (spawnedProjectiles[i] != null)
                {
                    if (spawnedProjectiles[i].hitPlayer && pl_Health.instance.healthValue > 0)
                    {
                        spawnedProjectiles[i].KillProjectile();
                        pl_Health.instance.TakeDamage(1);
                        spawnedProjectiles.RemoveAt(i);
                        i--;
                    }
                    else if (spawnedProjectiles[i].hitBlock || spawnedProjectiles[i].hitLightning)
                    {
                        spawnedProjectiles[i].KillProjectile();
                        spawnedProjectiles.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Empties all three lists from the end, killing each projectile that still exists, and removes
    /// null entries as well.
    /// </summary>
    protected void DestroyAllSpawnedProjectilesOnDeath()
    {
        while (downwardProjectiles.Count > 0)
        {
            if (downwardProjectiles[downwardProjectiles.Count-1] != null)
            {
                downwardProjectiles[downwardProjectiles.Count-1].KillProjectile();

            }
            downwardProjectiles.RemoveAt(downwardProjectiles.Count-1);

        }
        while (forwardProjectiles.Count > 0)
        {
            if (forwardProjectiles[forwardProjectiles.Count-1] != null)
            {
                forwardProjectiles[forwardProjectiles.Count-1].KillProjectile();

            }
            forwardProjectiles.RemoveAt(forwardProjectiles.Count-1);

        }
        
        while (spawnedProjectiles.Count > 0)
        {
            if (spawnedProjectiles[spawnedProjectiles.Count-1] != null)
            {
                spawnedProjectiles[spawnedProjectiles.Count-1].KillProjectile();

            }
            spawnedProjectiles.RemoveAt(spawnedProjectiles.Count-1);
        }
    }

    /// <summary>
    /// Gives the hitbox and damage back after extraInvisibleTime. It runs alongside
    /// InvisibilityFlash, which spreads six toggles over the same span.
    /// </summary>
    protected IEnumerator InvisibleDelay()
    {
        yield return new WaitForSeconds(extraInvisibleTime);
        enemyHitBox.enabled = true;
        invincible = false;
        yield return null;
    }

    /// <summary>
    /// Toggles between the hit material and the start material timesToFlash times, waiting
    /// flashTime / timesToFlash between toggles. For example, 1 second and 6 toggles give a swap
    /// about every 0.167 seconds, and an even count ends on the material it started with.
    /// </summary>
    protected IEnumerator InvisibilityFlash(float flashTime, int timesToFlash)
    {
        int timesToFlashCounter = timesToFlash;

        while (timesToFlashCounter > 0)
        {
            if (nelsonSpriteRenderer.material == startMaterial)
            {
                nelsonSpriteRenderer.material = hitMaterial;
            }
            else
            {
                nelsonSpriteRenderer.material = startMaterial;
            }
            timesToFlashCounter--;
            yield return new WaitForSeconds(flashTime/timesToFlash);
        }
        yield return null;
    }

    /// <summary>
    /// Returns true and switches to takeDamage when a hit is pending. It clears exitState so the
    /// caller's exit block is skipped and the interrupted state's Animator flags stay as they are
    /// for the resume. Hits during SuccessiveShot or LongJumpAttackFire animations are absorbed
    /// instead: the enemy state is reset, the invincibility window starts, and false is returned so
    /// the attack continues.
    /// </summary>
    protected virtual bool DamageTakenChangeState() 
    {
        if (enemyState == EnemyStates.takeDamage)
        {
            Debug.Log("Healthvalue on take damage: " + healthValue);
            if (nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsTag("SuccessiveShot") || nelsonAnimator.GetCurrentAnimatorStateInfo(0).IsTag("LongJumpAttackFire"))
            {
                enemyState = EnemyStates.normal;
                TakeDamageDuringAttack();
                return false;
            }

            ChangeState(NelsonStates.takeDamage);
            exitState = false;
            enterState = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Fires the configured event only if one is assigned.
    /// </summary>
    protected void TriggerEventAfterDeathAnimation()
    {
        if (eventAfterDeathAnimation != null)
        {
            eventAfterDeathAnimation.Trigger();
        }
    }

    /// <summary>
    /// Plays the land sound and spawns dust at Nelson's x and y; going through Vector2 sets z to 0.
    /// </summary>
    protected void InstantiateLandingDust()
    {
        PlayLandSound();
        Instantiate(landingDust, new Vector2(transform.position.x, transform.position.y), transform.rotation);
    }

    /// <summary>
    /// Plays only when the AudioFiles entry has a clip.
    /// </summary>
    protected void PlayJumpSound()
    {
        if (nelsonJump.audioClip != null)
        {
            SoundEffectManager.instance.PlaySound(nelsonJump, SettingsManager.instance.soundEffectVolume);
        }
    }
    
    /// <summary>
    /// Plays only when the AudioFiles entry has a clip.
    /// </summary>
    protected void PlayLandSound()
    {
        if (nelsonLand.audioClip != null)
        {
            SoundEffectManager.instance.PlaySound(nelsonLand, SettingsManager.instance.soundEffectVolume);
        }
    }
}
