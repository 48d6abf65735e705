/*
 * Moves a flying enemy in short eased hops toward a target point. The target lies within 1 unit of
 * its start when idle, or within 2 units of the player when following. lerpTime is both the
 * interpolation factor and the hop clock: it grows with unscaled time, and each frame closes that
 * fraction of the remaining gap. At 1 a new target is drawn and lerpTime restarts near zero, and
 * the camera-swipe methods force idle and restart this cycle.
 */
using UnityEngine;

public class FlyEnemy : EnemyBaseManager, IBeforeCameraSwipe, IAfterCameraSwipe
{
    #region Variables

    public AudioFiles moveSound;

    // position we lerp toward
    public Vector2 targetPos;

    #endregion

    #region StateMachines
    public enum FlyState
    {
        idle,
        follow
    }
    public FlyState myState;
    #endregion

    /// <summary>
    /// Vector2.Lerp clamps this to the range 0 to 1, so negative values hold the enemy still until
    /// it climbs back above zero.
    /// </summary>
    private float lerpTime;

    private void Start()
    {
        startPos = transform.position;
        targetPos = startPos;
        startHealth = healthValue;

        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        sprRen = GetComponent<SpriteRenderer>();

        CheckIfInsideCamera();
    }

    private void Update()
    {
        if(enemyState == EnemyStates.dead)
        {
            anim.SetBool("Walk", false);
            return;
        }

        if (enemyState != EnemyStates.outsideCamera)
        {
            LerpToTargetPosition();
        }
    }

    // over time, move enemy to target position
    private void LerpToTargetPosition()
    {
        if (myState == FlyState.follow)
        {
            // In follow, targetPos is an offset from the player's position rather than a world
            // point.
            transform.position = Vector2.Lerp(transform.position, (Vector2)pl_Movement.instance.transform.position + targetPos, lerpTime);
        }
        else
        {
            transform.position = Vector2.Lerp(transform.position, targetPos, lerpTime);
        }
        

        // At lerpTime 1 the Lerp above lands exactly on the target, so a new target is only picked
        // after arrival.
        if (lerpTime >= 1)
        {
            GetNewTargetPosition();
        }

        // Unscaled time, so hops ignore slowdownGlobalTimer.
        lerpTime += Time.deltaTime;
    }

    // get new target position from world space
    private void GetNewTargetPosition()
    {
        if(myState == FlyState.follow)
        {
            targetPos = Random.insideUnitCircle * 2;

            // rotate if the direction is different
            if (pl_Movement.instance.transform.position.x + targetPos.x < transform.position.x)
            {
                // A negative x scale mirrors the sprite to face the new target.
                transform.localScale = new Vector2(-1, 1);
            }
            else
            {
                transform.localScale = new Vector2(1, 1);
            }
        }
        else
        {
            targetPos = startPos + Random.insideUnitCircle;

            // rotate if the direction is different
            if (targetPos.x < transform.position.x)
            {
                transform.localScale = new Vector2(-1, 1);
            }
            else
            {
                transform.localScale = new Vector2(1, 1);
            }
        }
        
        // Restarting slightly below or above zero varies the length of each hop.
        lerpTime = Random.Range(-.1f, .1f);
    }

    #region Interface Methods
    public void BeforeCameraSwipe()
    {
        myState = FlyState.idle;
        GetNewTargetPosition();
        // A lerpTime of -10, with targetPos set to the current position, keeps the enemy parked;
        // lerpTime needs about 11 seconds to reach 1 again.
        lerpTime = -10;
        targetPos = transform.position;
    }

    public void AfterCameraSwipe()
    {
        myState = FlyState.idle;
        GetNewTargetPosition();
        healthValue = startHealth;
        anim.SetBool("Walk", true);
        lerpTime = Random.Range(-.1f, .1f);

        CheckIfInsideCamera();
    }
    #endregion

    private void OnTriggerEnter2D(Collider2D collision)
    {
        
    }
}
