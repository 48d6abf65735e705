/*
 * Drives a flying enemy that speeds up toward a target transform, the player by default, hurts the
 * player on contact and then hovers away for a moment. It first travels to startPos, then chases,
 * and switches between flight and attack animations as the target enters or leaves a 4-unit range.
 * Update measures distances and facing, and LateUpdate does the movement; the enemy stops acting
 * once it is off screen or dead.
 */
using UnityEngine;

public class JonnyCageEnemy : EnemyBaseManager, IAfterCameraSwipe
{
    #region Variables

    private pl_Movement plMove;
    private Transform plPos;
    public Transform flightTarget;
    public Vector2 startFlightPos;

    private float distanceToPlayer;
    private float distanceToStartPos;

    [Header("Jonny Cage Variables")]

    public float maxFlightSpeed = 5;
    /// <summary>
    /// Grows by 1 per second up to maxFlightSpeed; going from 2 to a top speed of 5 takes 3
    /// seconds.
    /// </summary>
    private float currentFlightSpeed = 2;

    private bool reachedStartPos;
    private Vector2 myRotation;

    public enum AnimationStates { spawn, flight, attack, die }
    private AnimationStates animState;

    #endregion

    #region Start/Update

    private void Start()
    {
        startHealth = healthValue;

        startPos = transform.position;

        startSpeed = movementSpeed;

        startRotation = transform.rotation;

        plMove = pl_Movement.instance;

        plPos = plMove.gameObject.transform;

        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();

        flightTarget = plPos;
        anim.SetTrigger("Spawn");

        // Each instance's top speed is picked within 0.2 of the inspector value.
        maxFlightSpeed = Random.Range(maxFlightSpeed - .2f, maxFlightSpeed + .2f);
    }

    private void Update()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                FlightTowardTarget();
                break;
        }

        CheckIfInsideCamera();
        if(enemyState == EnemyStates.dead && boxCol.enabled)
        {
            boxCol.enabled = false;
        }
    }

    private float attackedFlyAwayTimer;
    private float ranYPos;
    private float ranXPos;
    private void FlightTowardTarget()
    {
        if (flightTarget != null)
        {
            distanceToPlayer = Vector2.Distance(transform.position, flightTarget.position);
            // The target's position in local space; a negative x means it is on the enemy's left,
            // which flips the sprite.
            myRotation = transform.InverseTransformPoint(flightTarget.position);
        }

        distanceToStartPos = Vector2.Distance(transform.position, startPos);

        currentFlightSpeed += Time.deltaTime;

        if (currentFlightSpeed >= maxFlightSpeed)
        {
            currentFlightSpeed = maxFlightSpeed;
        }

        if (myRotation.x < 0)
        {
            sprRen.flipX = true;
        }
        else
        {
            sprRen.flipX = false;
        }
    }

    private void LateUpdate()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                if (reachedStartPos == false)
                {
                    transform.position = Vector2.MoveTowards(transform.position, startPos, currentFlightSpeed * Time.deltaTime);
                    // The 0.1-unit test uses the distance measured in Update, before this frame's
                    // move.
                    if (distanceToStartPos < .1f)
                    {
                        reachedStartPos = true;
                        ManageAnimations();
                    }
                }
                else
                {
                    // For 2.5 s after a hit, the enemy heads to a point offset from the target
                    // instead of to the target itself.
                    if (attackedFlyAwayTimer > 0)
                    {
                        attackedFlyAwayTimer -= Time.deltaTime;
                        Vector2 flyAway = new Vector2(flightTarget.position.x + ranXPos, flightTarget.position.y + ranYPos);
                        transform.position = Vector2.MoveTowards(transform.position, flyAway, currentFlightSpeed * Time.deltaTime);
                    }
                    else
                    {
                        transform.position = Vector2.MoveTowards(transform.position, flightTarget.position, currentFlightSpeed * Time.deltaTime);
                    }

                    // Beyond 4 units an attacking enemy returns to flight, and within 4 units a
                    // flying one attacks, so ManageAnimations changes state only when the range is
                    // crossed.
                    if (distanceToPlayer > 4)
                    {
                        switch (animState)
                        {
                            case AnimationStates.attack:
                                ManageAnimations();
                                break;
                        }
                    }
                    else
                    {
                        switch (animState)
                        {
                            case AnimationStates.flight:
                                ManageAnimations();
                                break;
                        }
                    }
                }
                break;
        }
    }

    private Vector2 myScreenPos;
    private void CheckIfInsideCamera()
    {
        // Only marks the enemy outsideCamera; nothing in this class sets it back to normal.
        myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
        float maxRight = Screen.width;
        float maxTop = Screen.height;
        if (myScreenPos.x < 0 || myScreenPos.x > maxRight || myScreenPos.y < 0 || myScreenPos.y > maxTop)
        {
            if (enemyState != EnemyStates.dead)
                enemyState = EnemyStates.outsideCamera;
        }
    }

    #endregion

    #region Functions

    public void ChangeFlightTarget(Transform newTarget)
    {
        flightTarget = newTarget;
    }

    /// <summary>
    /// Moves from spawn to flight once, then toggles between flight and attack, keeping the Walk
    /// flag in step.
    /// </summary>
    private void ManageAnimations()
    {
        switch (animState)
        {
            case AnimationStates.spawn:
                anim.SetBool("Walk", true);
                animState = AnimationStates.flight;
                break;
            case AnimationStates.flight:
                anim.SetTrigger("Attack");
                anim.SetBool("Walk", false);
                animState = AnimationStates.attack;
                break;
            case AnimationStates.attack:
                anim.SetBool("Walk", true);
                animState = AnimationStates.flight;
                break;
        }
    }

    #endregion

    #region Collisions

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            pl_Health.instance.TakeDamage(1);
            // Random.Range with integer arguments excludes the maximum, so ranXPos is -1 or 0;
            // ranYPos lies between 1.5 and 2.
            ranYPos = Random.Range(1.5f, 2f);
            ranXPos = Random.Range(-1, 1);
            attackedFlyAwayTimer = 2.5f;
        }
    }
    #endregion

    /// <summary>
    /// Targets the player again after a swipe, replacing any target set through ChangeFlightTarget.
    /// </summary>
    public void AfterCameraSwipe()
    {
        ChangeFlightTarget(pl_Movement.instance.transform);
    }
}
