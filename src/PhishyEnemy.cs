/*
 * Drives a fish enemy that swims toward the player inside Water-layer areas, dashes at the player
 * when close, and flops when left outside water. Update branches first on the base class's
 * enemyState and then, while that is normal, on myState. currentState trails myState, so one-shot
 * actions such as animation triggers, the cooldown reset and the dash aim run only on the first
 * frame of a new state. Each movement step first saves lastPosition, and the surface, wall and
 * ceiling checks that follow roll x or y back to it. The camera-swipe callbacks restore health and
 * clear currentState so that entry actions fire again.
 */
using UnityEngine;

public class PhishyEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
    [Header("Phishy Variables")]
    public float attackRange;
    public float dashSpeed;
    public Transform[] wallPoints;
    public Transform[] ceilingFloorPoints;
    public enum PhishyState { swim, stranded, attack, takeDamage , dead, empty};
    /// <summary>
    /// myState is the state wanted now. currentState is the state whose entry actions last ran, and
    /// the value empty forces the next entry to run again.
    /// </summary>
    public PhishyState myState;
    public PhishyState currentState;
    Vector2 movementAngle;
    Vector2 lastPosition;
    /// <summary>
    /// Counts scaled seconds of the current dash. A value above 1 ends the dash, and the collision
    /// checks set it to 2 to end it early.
    /// </summary>
    float attackTimer;
    /// <summary>
    /// Counts scaled seconds since the last swim entry. A dash needs more than 2.
    /// </summary>
    float attackCooldown;
    PhishyStranded strandedBehavior ;
    void Start()
    {
        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        strandedBehavior = GetComponent<PhishyStranded>();

        startPos = transform.position;
        startSpeed = movementSpeed;
        // empty differs from every state Update acts on, so the first swim or stranded frame fires
        // its animation trigger.
        currentState = PhishyState.empty;

        
        CheckIfInsideCamera();
        // Fish that start off camera have the stranded behaviour switched off. AfterCameraSwipe
        // applies the same rule after a swipe.
        if (enemyState == EnemyStates.outsideCamera)
        {
            strandedBehavior.enabled = false;
        }
    }

    void Update()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                switch (myState)
                {
                    case PhishyState.swim:
                        if (currentState != myState)
                        {
                            currentState = myState;
                            anim.SetTrigger("Swim");
                            attackCooldown = 0;
                        }
                        // FollowPlayer runs first because the checks after it compare against the
                        // lastPosition it has just saved. CheckIfInWater goes last and can switch
                        // to stranded for the next frame.
                        FollowPlayer();
                        FacePlayer();
                        CheckDistanceToPlayer();
                        SurfaceCheck();
                        WallCheck();
                        CeilingFloorCheck();
                        CheckIfInWater();
                        break;
                    case PhishyState.stranded:
                        if (currentState != myState)
                        {
                            currentState = myState;
                            anim.SetTrigger("Flop");
                        }
                        CheckIfInWater();
                        break;
                    case PhishyState.attack:
                        DashAttack();
                        SurfaceCheck();
                        WallCheck();
                        CeilingFloorCheck();
                        break;
                    case PhishyState.takeDamage:
                        break;
                    case PhishyState.dead:
                        strandedBehavior.enabled = false;
                        break;
                    case PhishyState.empty:
                        break;
                    default:
                        break;
                }
                break;
            case EnemyStates.takeDamage:
                break;
            case EnemyStates.stunned:
                break;
            case EnemyStates.dead:
                // A dead fish loses its collider. BeforeCameraSwipe turns it back on for fish that
                // are off camera.
                boxCol.enabled = false;
                strandedBehavior.enabled = false;
                break;
            case EnemyStates.outsideCamera:
                break;
            default:
                break;
        }
        CheckIfInsideCamera();
    }

    void FollowPlayer()
    {
        lastPosition = transform.position;
        // The vertical offset is doubled before normalising, so the fish climbs and dives more
        // steeply than a straight line. An offset of (3, 2) becomes (3, 4) and then (0.6, 0.8).
        movementAngle = pl_Movement.instance.transform.position - transform.position;
        movementAngle = new Vector2(movementAngle.x, movementAngle.y * 2);
        movementAngle.Normalize();
        transform.position += (Vector3)movementAngle * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * movementSpeed;
    }

    void FacePlayer()
    {
        // When the player is to the right the x scale becomes -1. Otherwise, including equal x, it
        // becomes 1.
        if (pl_Movement.instance.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector2(-1, 1);
        }
        else
        {
            transform.localScale = new Vector2(1, 1);
        }
    }

    void CheckDistanceToPlayer()
    {
        float dist = Vector2.Distance(transform.position, pl_Movement.instance.transform.position);
        if (dist < attackRange)
        {
            // Both conditions must hold: the player is within attackRange, and more than 2 scaled
            // seconds have passed since swim was entered, because entering swim resets the
            // cooldown.
            if (attackCooldown > 2 )
            {
                myState = PhishyState.attack;
            }
        }
        attackCooldown += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    bool CheckIfInWater()
    {
        bool inWater = false;
        // A linecast from a point to itself only tests whether that point lies inside a Water
        // collider.
        inWater = Physics2D.Linecast(transform.position, transform.position, LayerMask.GetMask("Water"));
        if (!inWater)
        {
            // Out of water, the fish switches to stranded and PhishyStranded is enabled. Only the
            // next frame acts on the new state.
            myState = PhishyState.stranded;
            strandedBehavior.enabled = true;
        }
        else
        {
            if(myState == PhishyState.stranded)
            {
                // Back in water, stranded returns to swim. Because currentState now differs, the
                // next frame fires the Swim trigger and resets the cooldown.
                myState = PhishyState.swim;
                strandedBehavior.enabled=false;
            }
            else
            {
                strandedBehavior.enabled = false;
            }
        }
            // Every call in this class ignores this result.
            return inWater;
        
    }

    void SurfaceCheck()
    {
        bool touch = false;
        touch = Physics2D.Linecast(transform.position, transform.position, LayerMask.GetMask("Water"));
        if (!touch)
        {
            // Leaving the water is undone on y only, so the fish slides along the surface instead
            // of rising out of it.
            transform.position = new Vector3(transform.position.x, lastPosition.y);
        }
        
        if (!touch && myState == PhishyState.attack)
        {
            // A value of 2 passes DashAttack's "> 1" test, so the dash ends on the next frame.
            attackTimer = 2;
        }
    }

    void WallCheck()
    {
        bool touch = false;
        touch = Physics2D.Linecast(wallPoints[0].position, wallPoints[1].position, LayerMask.GetMask("Ground"));
        if (touch)
        {
            // Ground between the two wall points rolls back x only, so any vertical movement is
            // kept.
            transform.position = new Vector3(lastPosition.x, transform.position.y);
        }
        
        if (touch && myState == PhishyState.attack)
        {
            attackTimer = 2;
        }
    }

    void CeilingFloorCheck()
    {
        bool touch = false;
        touch = Physics2D.Linecast(ceilingFloorPoints[0].position, ceilingFloorPoints[1].position, LayerMask.GetMask("Ground"));
        if (touch)
        {
            // Ceiling or floor contact rolls back y only. Unlike the other checks, it does not end
            // a dash.
            transform.position = new Vector3(transform.position.x, lastPosition.y);
        }
    }

    void DashAttack()
    {
        if (currentState != myState)
        {
            // The aim is fixed once, at dash start, from the raw offset without FollowPlayer's
            // vertical doubling. The dash keeps this line even if the player moves.
            movementAngle = pl_Movement.instance.transform.position - transform.position;
            movementAngle.Normalize();
            anim.SetTrigger("Attack");
            attackTimer = 0;
            currentState = myState;

            SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
            
        }
        CheckIfInsideCamera();
        // A dash that leaves the camera takes one follow step, returns enemyState to normal, and
        // is ended at once by the timer being set to 2.
        if (enemyState == EnemyStates.outsideCamera)
        {
            FollowPlayer();
            enemyState = EnemyStates.normal;
            attackTimer = 2;
        }
        // If nothing ends it early, the dash lasts a little over one scaled second.
        if (attackTimer > 1)
        {
            attackTimer = 0;
            anim.ResetTrigger("Attack");
            myState = PhishyState.swim;
        }
        else
        {
            // lastPosition is saved before the dash step so the checks that run after DashAttack
            // can roll the step back.
            lastPosition = transform.position;
            transform.position += (Vector3)movementAngle * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * dashSpeed;
            attackTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
    }

    public void ChangeState(PhishyState newState)
    {
        if(newState == PhishyState.stranded)
        {
            
        }
        myState = newState;
    }

    public void BeforeCameraSwipe()
    {
        // A fish outside the camera gets an animation that matches whether it is in water, and its
        // collider back, before the swipe brings it into view.
        CheckIfInsideCamera();
        if (enemyState == EnemyStates.outsideCamera)
        {
            bool inWater = false;
            inWater = Physics2D.Linecast(transform.position, transform.position, LayerMask.GetMask("Water"));
            if(inWater)
            {
                anim.SetTrigger("Swim");
            }
            else
            {
                anim.SetTrigger("Flop");
            }
            boxCol.enabled = true;
        }
    }

    public void AfterCameraSwipe()
    {
        // Health is restored on every swipe. CheckIfInWater may then switch the fish between
        // stranded and swim, and clearing currentState makes the next state's entry actions run
        // again.
        healthValue = startHealth;
        CheckIfInsideCamera();
        CheckIfInWater();
        if (enemyState == EnemyStates.outsideCamera || enemyState == EnemyStates.dead)
        {
            strandedBehavior.enabled = false;
        }
        currentState = PhishyState.empty;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Contact with layer 11 costs the player 1 health unless ignorePlayer or colliderCooldown
        // is set.
        if (collision.gameObject.layer == 11)
        {
            if (ignorePlayer || colliderCooldown) return;
            pl_Health.instance.TakeDamage(1);
        }
    }
}
