/*
 * Coordinates a demon enemy whose movement and attacks live in separate components, turning
 * enemy-level events into their state fields. Update switches off the collider and both components
 * on death, and parks movement in waiting while the demon is outside the camera. Attack, Attacked
 * and ReturnToWalking move these states between moving, waiting, teleporting and hitting. Awake
 * caches components before OnEnable can use them, and OnEnable resets state only after Start has
 * recorded the spawn values. After a camera swipe the demon returns to full health, walking and
 * its start rotation.
 */
using UnityEngine;

public class DemonEnemy : EnemyBaseManager, IAfterCameraSwipe, IAttackable //important
{
    public AudioFiles morphSound;
    public AudioFiles gravitySound;

    DemonMovement movement;
    DemonCollision collision;
    DemonAttacks attacks;

    bool invertedGravity = false;

    /// <summary>
    /// Set at the end of Start, so the first OnEnable, which Unity runs before Start, skips the
    /// reset while later re-enables go through it.
    /// </summary>
    bool startHasBeenTriggered = false;

    private void Awake()
    {
        AssignComponents();
    }

    private void Start()
    {
        AssignStartValues();

        CheckIfInsideCamera();

        startHasBeenTriggered = true;
    }

    private void OnEnable()
    {
        if (startHasBeenTriggered)
        {
            enemyState = EnemyStates.normal;
            movement.myState = DemonMovement.MovementState.moving;
            CheckIfInsideCamera();
            CheckPlatforms();
        }
    }

    void AssignComponents()
    {
        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        movement = GetComponent<DemonMovement>();
        collision = GetComponentInChildren<DemonCollision>();
        attacks = GetComponent<DemonAttacks>();
    }

    void AssignStartValues()
    {
        startHealth = healthValue;
        startPos = transform.position;
        startSpeed = movementSpeed;
        startRotation = transform.rotation;
        // Starts invincible; this class only ever sets the flag to true.
        invincible = true;
    }

    void Update()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                break;
            case EnemyStates.takeDamage:
                break;
            case EnemyStates.stunned:
                break;
            case EnemyStates.dead:
                // Applied on every frame while dead; AfterCameraSwipe turns these back on.
                boxCol.enabled = false;
                movement.enabled = false;
                attacks.enabled = false;
                break;
            case EnemyStates.outsideCamera:
                movement.myState = DemonMovement.MovementState.waiting;
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Only starts from moving: movement waits while the attack component switches to hitting.
    /// </summary>
    public void Attack()
    {
        if (movement.myState != DemonMovement.MovementState.moving)
            return;

        movement.myState = DemonMovement.MovementState.waiting;
        attacks.myState = DemonAttacks.AttackState.hitting;
    }

    public void AfterCameraSwipe()
    {
        healthValue = startHealth;
        ReturnToWalking();
        boxCol.enabled = true;
        movement.enabled = true;
        attacks.enabled = true;
        attacks.myState = DemonAttacks.AttackState.waiting;
        transform.rotation = startRotation;
        CheckIfInsideCamera();
        CheckPlatforms();
    }

    void CheckPlatforms()
    {
        // Exact comparison: platforms are pruned only once curLerp is exactly 1 and the demon is
        // inside the camera.
        if (enemyState != EnemyStates.outsideCamera && CameraScript.instance.curLerp == 1)
        {
            movement.RemovePlatformsOutsideScreen();
        }
    }

    /// <summary>
    /// Does nothing if already moving, so repeated calls do not retrigger the Walk animation.
    /// </summary>
    public void ReturnToWalking()
    {
        if (movement.myState != DemonMovement.MovementState.moving)
        {
            enemyState = EnemyStates.normal;
            anim.SetTrigger("Walk");
            movement.myState = DemonMovement.MovementState.moving;
            movement.canDodge = true;
            attacks.myState = DemonAttacks.AttackState.waiting;
        }
    }

    public void Attacked()
    {
        // While moving or waiting and allowed to dodge, cancels any attack and starts a teleport,
        // with both alignment start and target set to the player's current position.
        if (movement.myState == DemonMovement.MovementState.moving || movement.myState == DemonMovement.MovementState.waiting)
        {
            if (movement.canDodge)
            {
                attacks.myState = DemonAttacks.AttackState.waiting;
                movement.alignmentStartPos = pl_Movement.instance.transform.position;
                movement.teleportPos = pl_Movement.instance.transform.position;
                movement.myState = DemonMovement.MovementState.teleporting;
            }
        }

    }

    public override void ReceiveDamage(int damage, bool deathByLightning, bool beStunned, bool checkPacifist)
    {
        // A dead player makes the demon invincible before base damage handling runs, and the flag
        // stays set afterwards.
        if(pl_States.instance.state == pl_States.ZoeStates.dead)
        {
            invincible = true;
        }
        base.ReceiveDamage(damage, deathByLightning, beStunned, checkPacifist);
    }

    public void TriggerAttackSound()
    {
        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
    }
}
