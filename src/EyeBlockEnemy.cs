/*
 * Runs a block enemy through three states each frame: closed, looking and attacking. In the closed
 * state a timer scaled by pl_MagicCircle.instance.slowdownGlobalTimer counts up until the Open
 * trigger fires. In the looking state it waits for the player to come within attackRange. In the
 * attacking state it plays a left or right attack animation once. GoToLooking, GoToIdle and
 * SpikeAttack are public, so other code can move it through the cycle, and Attacked sends it back
 * to closed with a fresh timer. Around camera swipes the rigidbody is frozen, and the block
 * returns to its start position if it lies outside the camera.
 */
using UnityEngine;

public class EyeBlockEnemy : EnemyBaseManager, IAttackable, IBeforeCameraSwipe, IAfterCameraSwipe
{
    #region Animator constants
    private const string animTriggerIdle = "Idle";
    private const string animTriggerOpen = "Open";
    private const string animTriggerAttackLeft = "AttackLeft";
    private const string animTriggerAttackRight = "AttackRight";
    #endregion

    public enum EyeBlockStates { closed, looking, attacking}

    public GenericBlockScript blockScript;
    public float attackCooldown;
    public float attackRange;
    public EyeBlockStates myState;
    /// <summary>
    /// Closed time scaled by the global slowdown factor. It is compared against attackCooldown and
    /// zeroed by ResetClosedTimer.
    /// </summary>
    float closedTimer;

    Rigidbody2D rb;

    private void Reset()
    {
        blockScript = GetComponent<GenericBlockScript>();
    }

    private void Start()
    {
        anim = GetComponent<Animator>();
        sprRen = GetComponent<SpriteRenderer>();
        startPos = transform.position;
        startSpeed = movementSpeed;
        startRotation = transform.rotation;

        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        switch (myState)
        {
            case EyeBlockStates.closed:
                Idle();
                break;
            case EyeBlockStates.looking:
                Looking();
                break;
            case EyeBlockStates.attacking:
                Attack();
                break;
            default:
                break;
        }
    }

    void Idle()
    {
        // Once past the cooldown, the Open trigger is set again on every closed frame until
        // something changes state. For example, with attackCooldown 2 and a factor of 1, the block
        // waits about two seconds.
        if(closedTimer > attackCooldown)
        {
            anim.SetTrigger(animTriggerOpen);
        }
        closedTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    void Looking()
    {
        if (Vector2.Distance(transform.position, pl_Movement.instance.transform.position) < attackRange)
        {
            Attack();
        }
    }

    void Attack()
    {
        // This check fires the direction trigger only on the frame the block enters attacking.
        // While attacking, Update keeps calling this method, but it only reassigns the state.
        if (myState != EyeBlockStates.attacking)
        {
            // A player strictly to the left gets the left attack. An equal x counts as right.
            if (pl_Movement.instance.transform.position.x < transform.position.x)
            {
                anim.SetTrigger(animTriggerAttackLeft);
            }
            else
            {
                anim.SetTrigger(animTriggerAttackRight);
            }
        }

        myState = EyeBlockStates.attacking;
    }

    public void GoToIdle()
    {
        ResetClosedTimer();
        anim.SetTrigger(animTriggerIdle);
        // Clearing a pending Open trigger stops one set during the last closed frame from
        // reopening the block straight away.
        anim.ResetTrigger(animTriggerOpen);
        myState = EyeBlockStates.closed;
    }

    public void GoToLooking()
    {
        myState = EyeBlockStates.looking;
    }

    public void ResetClosedTimer()
    {
        closedTimer = 0;
        anim.ResetTrigger(animTriggerIdle);
        myState = EyeBlockStates.closed;
    }

    public void SpikeAttack(int direction)
    {
        // Casts 2 units horizontally, with the sign of direction choosing the side, and only
        // colliders on the Player layer count. The sound below plays whether or not anything was
        // hit.
        var hit = Physics2D.Raycast(transform.position, Vector2.right * direction, 2, 1 << LayerMask.NameToLayer("Player"));
        if (hit)
        {
            Debug.Log(hit.collider.name);
            pl_Health.instance.TakeDamage(1);
        }

        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
    }
    
    public void Attacked()
    {
        GoToIdle();
    }

    public void BeforeCameraSwipe()
    {
        // A static body cannot be moved by physics during the swipe. AfterCameraSwipe restores
        // Dynamic.
        rb.bodyType = RigidbodyType2D.Static;
        // enemyState is read right after this call, so the call has to come first.
        CheckIfInsideCamera();
        if (enemyState == EnemyStates.outsideCamera)
        {
            transform.position = startPos;
        }
    }
    public void AfterCameraSwipe()
    {
        rb.bodyType = RigidbodyType2D.Dynamic;
    }
}
