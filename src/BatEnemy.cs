/*
 * Drives a flying enemy that homes in on the player and, once the player is close along one of
 * eight compass lines, locks that direction and drills straight along it. Update runs a two-level
 * switch: the outer level follows the shared enemy state, and the inner level follows the bat's
 * own state in myState. The drill path moves through three steps across frames. LookForPlayer
 * picks the direction and switches to drill, DrillStartup runs once and starts the windup
 * coroutine, and DrillAttack runs every frame after the coroutine sets drilling. After a camera
 * swipe, or when reused through the vampire hooks, the bat returns to flying.
 */
using System;
using System.Collections;
using UnityEngine;

public class BatEnemy : EnemyBaseManager, IBeforeCameraSwipe, IAfterCameraSwipe
{
    #region Animator Names

    private const string animTriggerFly = "Fly";
    private const string animTriggerDie = "Die";

    private const string animTriggerDrillUR = "DrillUR";
    private const string animTriggerDrillR = "DrillR";
    private const string animTriggerDrillDR = "DrillDR";
    private const string animTriggerDrillD = "DrillD";
    #endregion

    [Header("Bat Variables")]
    public float windUpTime;
    public float drillSpeed;
    public float detectionRadius;
    public GameObject pupil;
    public SpriteRenderer pupilSprite;
    public AudioFiles flapSound;

    /// <summary>
    /// Requested state; every change goes through ChangeState, so the Fly trigger and the pupil's
    /// visibility stay in step with it.
    /// </summary>
    public BatStates myState;
    /// <summary>
    /// Records which state DrillStartup has already run for, so the startup triggers, the sound and
    /// the windup happen once per drill rather than every frame.
    /// </summary>
    public BatStates currentState;

    /// <summary>
    /// False during the windup and true once DashWindup finishes; it picks DrillStartup or
    /// DrillAttack in Update.
    /// </summary>
    bool drilling;

    /// <summary>
    /// Kept so the dead branch can stop the drill sound while it is still playing.
    /// </summary>
    AudioSource attackSoundSource;

    public enum BatStates { fly, drill, dead, empty }
    enum Directions { u, ur, r, dr, d, dl, l, ul };
    /// <summary>
    /// Written by LookForPlayer before each ray and read by the drill methods. If no ray qualifies,
    /// it keeps the last value assigned in the loop, which is ul.
    /// </summary>
    Directions playerDirection;

    void Start()
    {
        startHealth = healthValue;
        startPos = transform.position;
        startSpeed = movementSpeed;
        startRotation = transform.rotation;
        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        pupilSprite = pupil.GetComponentInChildren<SpriteRenderer>();
        // Clearing the tracked state here lets a bat placed already in drill run the startup on
        // its first frame.
        currentState = BatStates.empty;
    }

    // Update is called once per frame
    void Update()
    {
        #region State switch
        switch (enemyState)
        {
            case EnemyStates.normal:
                #region BAT switch
                switch (myState)
                {
                    case BatStates.fly:
                        FlyTowardsPlayer();
                        LookForPlayer();
                        RotatePupilTowardsPlayer();
                        break;
                    case BatStates.drill:
                        if (!drilling)
                        {
                            DrillStartup();
                        }
                        else
                        {
                            DrillAttack();
                        }
                        break;
                    case BatStates.dead:

                        break;
                    default:
                        break;
                }
                #endregion
                break;
            case EnemyStates.dead:
                // Runs every frame while dead, which keeps the Fly trigger cleared and the pupil
                // hidden.
                ChangeState(BatStates.dead);
                // The enabled check makes the collider shut-off a one-time step.
                if (boxCol.enabled)
                {
                    boxCol.enabled = false;
                }

                #region Audio
                if (attackSoundSource != null)
                {
                    if (attackSoundSource.isPlaying)
                    {
                        attackSoundSource.Stop();
                        attackSoundSource = null;
                    }
                }
                #endregion
                break;
            case EnemyStates.outsideCamera:
                // A drilling bat that leaves the view is hidden and loses its collider, so it
                // cannot hit anything off-screen. AfterCameraSwipe turns the sprite back on.
                if (drilling)
                {
                    sprRen.enabled = false;
                    boxCol.enabled = false;
                }
                break;
            case EnemyStates.takeDamage:
                break;
            case EnemyStates.stunned:
                break;
            default:
                break;
        }
        #endregion

        // Runs after the state work each frame, so any change it makes to enemyState takes effect
        // on the next Update.
        CheckIfInsideCamera();
    }

    void RotatePupilTowardsPlayer()
    {
        // Points the pupil's up axis along the vector from the player to the bat.
        pupil.transform.up = transform.position - pl_Movement.instance.transform.position;
        // Resets the child's world rotation, so only the parent pivot turns and the child sprite
        // stays upright.
        pupil.transform.GetChild(0).transform.rotation = Quaternion.identity;
    }

    public void FlyTowardsPlayer()
    {
        // MoveTowards never overshoots the target. For example, with speed 3, a frame of 0.02 s
        // and a slowdown factor of 0.5, the bat moves 0.03 units toward the player.
        transform.position = Vector2.MoveTowards(transform.position, pl_Movement.instance.transform.position, movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
    }

    public void LookForPlayer()
    {
        // Checks the eight directions in order from up, clockwise. The first ray that finds the
        // player inside detectionRadius wins, and the break ends the loop.
        for (int i = 0; i < 8; i++)
        {
            Vector2 dir;

            switch (i)
            {
                case 0:
                    dir = Vector2.up;
                    playerDirection = Directions.u;
                    break;
                case 1:
                    dir = Vector2.up + Vector2.right;
                    playerDirection = Directions.ur;
                    break;
                case 2:
                    dir = Vector2.right;
                    playerDirection = Directions.r;
                    break;
                case 3:
                    dir = -Vector2.up + Vector2.right;
                    playerDirection = Directions.dr;
                    break;
                case 4:
                    dir = -Vector2.up;
                    playerDirection = Directions.d;
                    break;
                case 5:
                    dir = -Vector2.up - Vector2.right;
                    playerDirection = Directions.dl;
                    break;
                case 6:
                    dir = -Vector2.right;
                    playerDirection = Directions.l;
                    break;
                case 7:
                    dir = Vector2.up - Vector2.right;
                    playerDirection = Directions.ul;
                    break;
                default:
                    dir = Vector2.zero;
                    break;
            }

            RaycastHit2D hit;
            // The ray reaches 100 units, but only the Player layer counts, and the range is then
            // narrowed by detectionRadius below.
            hit = Physics2D.Raycast(transform.position, dir, 100f, 1 << LayerMask.NameToLayer("Player"));

            if (hit)
            {
                // Measures to the hit object's position, not to the point where the ray struck.
                float distance = Vector2.Distance(transform.position, hit.transform.position);

                if (distance < detectionRadius)
                {
                    ChangeState(BatStates.drill);
                    break;
                }
            }
        }
    }

    void DrillStartup()
    {
        // After the first call of a drill, currentState equals drill, so later frames in the
        // windup do nothing here.
        if (currentState != BatStates.drill)
        {
            switch (playerDirection)
            {
                // There is no upward clip, so the downward clip is flipped vertically.
                case Directions.u:
                    anim.SetTrigger(animTriggerDrillD);
                    sprRen.flipY = true;
                    break;
                case Directions.ur:
                    anim.SetTrigger(animTriggerDrillUR);
                    break;
                case Directions.r:
                    anim.SetTrigger(animTriggerDrillR);
                    break;
                case Directions.dr:
                    anim.SetTrigger(animTriggerDrillDR);
                    break;
                case Directions.d:
                    anim.SetTrigger(animTriggerDrillD);
                    break;
                // The left-hand directions reuse the right-hand clips with the sprite mirrored
                // horizontally. AfterCameraSwipe and ResetBatForVampire clear the flips.
                case Directions.dl:
                    anim.SetTrigger(animTriggerDrillDR);
                    sprRen.flipX = true;
                    break;
                case Directions.l:
                    anim.SetTrigger(animTriggerDrillR);
                    sprRen.flipX = true;
                    break;
                case Directions.ul:
                    anim.SetTrigger(animTriggerDrillUR);
                    sprRen.flipX = true;
                    break;
                default:
                    break;
            }

            #region Audio
            attackSoundSource = SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
            #endregion

            // myState is drill at this point, so this locks out repeat startups until currentState
            // is reset to empty or fly.
            currentState = myState;
            StartCoroutine(DashWindup());
        }
    }

    IEnumerator DashWindup()
    {
        // The pause comes from drilling staying false until the wait ends, because only
        // DrillAttack moves the bat during a drill.
        movementSpeed = 0;

        yield return new WaitForSeconds(windUpTime);

        movementSpeed = startSpeed;
        // From the next Update on, DrillAttack runs every frame.
        drilling = true;
    }

    void DrillAttack()
    {
        Vector2 dir;

        switch (playerDirection)
        {
            case Directions.u:
                dir = Vector2.up;
                break;
            case Directions.ur:
                dir = Vector2.up + Vector2.right;
                break;
            case Directions.r:
                dir = Vector2.right;
                break;
            case Directions.dr:
                dir = -Vector2.up + Vector2.right;
                break;
            case Directions.d:
                dir = -Vector2.up;
                break;
            case Directions.dl:
                dir = -Vector2.up - Vector2.right;
                break;
            case Directions.l:
                dir = -Vector2.right;
                break;
            case Directions.ul:
                dir = Vector2.up - Vector2.right;
                break;
            default:
                dir = Vector2.up;
                break;
        }

        // Normalizing keeps the diagonal speed equal to drillSpeed. For example, (1,1) becomes
        // about (0.707,0.707), where it would otherwise be about 1.41 times faster.
        dir.Normalize();

        transform.position += (Vector3)(dir * drillSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer);
    }

    public void ChangeState(BatStates newState)
    {
        switch (newState)
        {
            case BatStates.fly:
                anim.SetTrigger(animTriggerFly);
                pupilSprite.enabled = true;
                break;
            default:
                // Clearing a pending Fly trigger stops the animator from returning to the flying
                // clip after the bat has moved to another state.
                anim.ResetTrigger(animTriggerFly);
                pupilSprite.enabled = false;
                break;
        }
        myState = newState;
    }

    public void BeforeCameraSwipe()
    {

    }

    public void AfterCameraSwipe()
    {
        ChangeState(BatStates.fly);
        // Setting empty lets the next drill run its startup again.
        currentState = BatStates.empty;
        sprRen.enabled = true;
        drilling = false;
        movementSpeed = startSpeed;
        CheckIfInsideCamera();
        sprRen.flipX = false;
        sprRen.flipY = false;
    }

    public void SetBatForVampire()
    {
        // Takes the current movementSpeed as the restore value. The null checks fill in the
        // component references whether or not Start has run yet.
        startSpeed = movementSpeed;
        if (sprRen == null)
        {
            sprRen = GetComponent<SpriteRenderer>();
        }
        if (boxCol == null)
        {
            boxCol = GetComponent<BoxCollider2D>();
        }
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        if (pupilSprite == null)
        {
            pupilSprite = pupil.GetComponentInChildren<SpriteRenderer>();
        }
    }

    public void ResetBatForVampire()
    {
        ChangeState(BatStates.fly);
        // Any value other than drill would allow the next drill startup. Fly is used here, and the
        // base states are also forced back to normal.
        currentState = BatStates.fly;
        myState = BatStates.fly;
        enemyState = EnemyStates.normal;
        lastActiveState = EnemyStates.normal;
        sprRen.enabled = true;
        drilling = false;
        movementSpeed = startSpeed;
        sprRen.flipX = false;
        sprRen.flipY = false;
        // Unlike AfterCameraSwipe, this also turns the collider back on.
        boxCol.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only colliders on layer 11 deal damage, and none is dealt while the player is ignored or
        // the collider cooldown is set.
        if (collision.gameObject.layer == 11)
        {
            if (ignorePlayer || colliderCooldown)
            {
                return;
            }

            pl_Health.instance.TakeDamage(damageValue);
        }
    }

    public void PlayFlapSound()
    {
        // Skips the sound while the bat is outside the camera view.
        if (enemyState != EnemyStates.outsideCamera)
        {
            SoundEffectManager.instance.PlaySound(flapSound, SettingsManager.instance.soundEffectVolume);
        }
    }
}
