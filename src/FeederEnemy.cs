/*
 * Drives a flying enemy that first drifts out along spawnDirection at a falling speed. It then
 * chases the player in a straight line and hurts them on contact. Update reads the inherited
 * enemyState, and for normal or dead it hands off to NormalState, which switches on myState.
 * StateUpdated compares myState with currentState, so a state's entry actions run on its first
 * frame only. Contact damage is limited by attackCooldown, and AfterCameraSwipe puts the enemy
 * back into spawning with its starting health, spawn speed and facing.
 */
using UnityEngine;

public class FeederEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
    #region Variables

    // animator
    private const string animBoolWalk       = "Walk";
    private const string animTriggerAttack  = "Attack";
    private const string animTriggerIdle    = "Idle";
    private const string animTriggerSpawn   = "Spawn";
    private const string animTriggerLand    = "Land";

    // layer masks
    private const string playerMask = "Player";

    [Header("Faller Variables")]
    // fetch locations of sprites
    public Transform[] wallchecks;
    public Transform edgeCheck;
    public Transform[] attackChecks;

    private bool wallBool;
    private bool edgeBool;
    private bool attackBool;

    public float spawnSpeed = 5f;
    // offset to move shadow to the right place
    public float waterHeightOffset;

    // collision layers
    [Space]
    public LayerMask collisionMask;

    private BoxCollider2D[] childCollision;

    public float spawnDeceleration;
    public Vector3 spawnDirection;

    // sounds
    public AudioFiles flapSound;

    private GameObject player;
    private Rigidbody2D rigidBody;
    /// <summary>
    /// Captured once in AssignStartValues so each later Start or AfterCameraSwipe can rebuild
    /// spawnSpeed after SpawnMovement has run it down below zero.
    /// </summary>
    private float startSpawnSpeed;
    /// <summary>
    /// Seconds of scaled time since the last hit on the player; OnTriggerEnter2D deals damage only
    /// once this reaches 2, then sets it back to 0.
    /// </summary>
    private float attackCooldown;
    /// <summary>
    /// False until the first Start, so components and start values are gathered once; later Starts
    /// only restore spawn speed and health.
    /// </summary>
    private bool spawned;
    #endregion

    #region StateMachines
    public enum FeederState
    {
        spawning,
        flying,
        attacking,
        dead
    }
    public FeederState myState;
    /// <summary>
    /// Last state whose entry actions have run; StateUpdated copies myState into it.
    /// </summary>
    public FeederState currentState;
    #endregion

    public GameObject damageTrigger;

    /// <summary>
    /// Re-enabling an object that has already started replays Start, which puts it back into
    /// spawning with fresh health and spawn speed.
    /// </summary>
    private void OnEnable()
    {
        if (spawned)
        {
            Start();
        }
    }

    private void Start()
    {
        if (!spawned)
        {
            AssignStartValues();
            AssignComponents();
            spawned = true;
        }
        else
        {
            spawnSpeed = startSpawnSpeed;
            healthValue = startHealth;
        }

        ChangeState(FeederState.spawning);
        FlipMe();
        anim.SetTrigger(animTriggerSpawn);
    }

    private void AssignStartValues()
    {
        startHealth      = healthValue;
        startDirection   = walkRight;
        startPos         = transform.position;
        startSpeed       = movementSpeed;
        startRotation    = transform.rotation;
        startSpawnSpeed  = spawnSpeed;
    }

    private void AssignComponents()
    {
        sprRen           = GetComponent<SpriteRenderer>();
        boxCol           = GetComponent<BoxCollider2D>();
        anim             = GetComponent<Animator>();
        childCollision   = GetComponentsInChildren<BoxCollider2D>();
        // Cached target for FollowPlayer; FacePlayer reads the player position through pl_Health
        // instead.
        player           = pl_Movement.instance.gameObject;
    }

    private void Update()
    {
        #region Enemy States

        switch (enemyState)
        {
            case EnemyStates.normal:
                NormalState();
                break;
            // Switching myState to dead makes NormalState do nothing and fails the collider
            // re-enable check below, so the body stays without collision.
            case EnemyStates.dead:
                ChangeState(FeederState.dead);
                NormalState();
                if (boxCol.enabled)
                {
                    boxCol.enabled = false;
                }
                break;
        }

        #endregion

        // Scaled by slowdownGlobalTimer, so the 2-second attack cooldown slows along with the
        // feeder's movement.
        attackCooldown += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

        // Puts the collider back every frame for a live feeder; the myState check keeps it off
        // after death.
        if (!ignorePlayer && myState != FeederState.dead)
        {
            boxCol.enabled = true;
        }

        FacePlayer();

        CheckIfInsideCamera();
    }

    #region Normal State Stuff

    private void NormalState()
    {
        switch (myState)
        {
            case FeederState.spawning:
                // Fires the Spawn trigger when spawning has not yet been marked as entered, as
                // after Start; AfterCameraSwipe marks it itself, so this is skipped there.
                if (StateUpdated())
                {
                    anim.SetTrigger(animTriggerSpawn);
                }
                SpawnMovement();
                break;
            case FeederState.flying:
                if (StateUpdated())
                {
                    transform.rotation = Quaternion.Euler(Vector3.zero);
                    anim.SetBool(animBoolWalk, true);
                }

                if (ignorePlayer)
                {
                    break;
                }

                FollowPlayer();
                break;
            // Attacking lasts a single NormalState pass: it hands straight back to flying, whose
            // entry then turns the walk animation back on and clears the rotation.
            case FeederState.attacking:
                ChangeState(FeederState.flying);
                break;
            case FeederState.dead:
                break;
        }
    }

    // changes the state of the feeder and sets booleans where applicable
    public void ChangeState(FeederState newState)
    {
        anim.SetBool(animBoolWalk, false);
        myState = newState;
    }

    // flips the sprite to face the player
    private void FacePlayer()
    {
        if (ignorePlayer)
        {
            return;
        }

        GameObject player = pl_Health.instance.gameObject;

        if (player.transform.position.x > transform.position.x)
        {
            walkRight = true;
        }
        else
        {
            walkRight = false;
        }

        FlipMe();
    }

    /// <summary>
    /// Moves along spawnDirection while spawnSpeed drops by spawnDeceleration per second; once
    /// speed reaches -0.6 the state becomes flying. With spawnSpeed 5 and spawnDeceleration 10 this
    /// takes 0.56 seconds, and the net travel is about (25 - 0.36) / 20 = 1.23 units, the last part
    /// slightly backwards.
    /// </summary>
    private void SpawnMovement()
    {
        if (spawnSpeed <= -.6f)
        {
            myState = FeederState.flying;
        }

        transform.position += spawnDirection * Time.deltaTime * spawnSpeed * pl_MagicCircle.instance.slowdownGlobalTimer;
        spawnSpeed -= Time.deltaTime * spawnDeceleration * pl_MagicCircle.instance.slowdownGlobalTimer;

    }

    // chase the player
    private void FollowPlayer()
    {
        // MoveTowards never steps past the player, so the feeder stops on top of them instead of
        // overshooting.
        transform.position = Vector3.MoveTowards(transform.position,
            player.transform.position, Time.deltaTime * movementSpeed * pl_MagicCircle.instance.slowdownGlobalTimer);
    }

    /// <summary>
    /// Returns true once per change of myState, on the first call after the change, and false on
    /// every later call.
    /// </summary>
    private bool StateUpdated()
    {
        if (currentState != myState)
        {
            currentState = myState;
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The spawner sets the feeder one sorting step below itself, so raising the order by 2 draws
    /// it one step above the spawner.
    /// </summary>
    public void FinishedSpawning()
    {
        sprRen.sortingOrder += 2;
        transform.rotation = Quaternion.Euler(Vector3.zero);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // on player hit
        if (collision.gameObject.layer == 11)
        {
            // Damage is skipped while ignorePlayer or colliderCooldown is set, or less than 2
            // seconds after the last hit.
            if (ignorePlayer || attackCooldown < 2 || colliderCooldown)
            {
                return;
            }
            attackCooldown = 0;
            pl_Health.instance.TakeDamage(1);

            ChangeState(FeederState.attacking);
            // Marks attacking as already entered; NormalState then switches back to flying on the
            // next frame.
            StateUpdated();

            anim.SetTrigger(animTriggerAttack);
            SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
        }
    }

    #endregion

    #region Interface Methods
    // triggers before camera swipe
    // preps on screen entity for dormant state
    public void BeforeCameraSwipe()
    {
        // Only an enemy outside the camera gets its starting facing back before the swipe.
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
        // Calling StateUpdated here marks spawning as entered, so NormalState will not fire the
        // Spawn trigger again, while spawnSpeed is restored for a new spawn run.
        myState = FeederState.spawning;
        StateUpdated();
        healthValue = startHealth;
        anim.SetBool(animBoolWalk, false);
        spawnSpeed = startSpawnSpeed;

        CheckIfInsideCamera();

        walkRight = startDirection;
        FlipMe();
    }
    #endregion

    // sound trigger in animation
    public void PlayFlapSound()
    {
        // Skips the flap sound while the enemy is outside the camera, so off-screen feeders stay
        // silent.
        if (enemyState != EnemyStates.outsideCamera)
        {
            SoundEffectManager.instance.PlaySound(flapSound, SettingsManager.instance.soundEffectVolume);
        }
    }
}
