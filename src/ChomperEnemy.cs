/*
 * Runs a stationary enemy that snaps at anything on layer 11 staying inside its trigger, then
 * stays open for a timed vulnerable window. Its enemy state and its own currentChomperState are
 * checked every frame. The attack is started from OnTriggerStay2D, the vulnerable phase starts a
 * timer coroutine that sends the animator back to idle, and death disables both colliders once.
 * AfterCameraSwipe restores health, colliders, state and animator triggers.
 */
using System.Collections;
using UnityEngine;

public class ChomperEnemy : EnemyBaseManager, IAfterCameraSwipe
{
    [Header("Chomper Variables")]
    [SerializeField] private BoxCollider2D attackCollider;

    [SerializeField] float vulnerableTime = 3.0f;

    public ChomperState currentChomperState;

    /// <summary>
    /// Latches after the first attack, so OnTriggerStay2D does not set the Attack trigger again
    /// while it is true.
    /// </summary>
    [SerializeField] bool triggeredAttack;
    /// <summary>
    /// Stops Update from starting a new timer coroutine on every frame of the vulnerable state.
    /// </summary>
    bool vulnerableTimerStarted = false;

    public enum ChomperState { idle, attack, vulnerable, backToIdle, dead }

    private void Start()
    {
        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        startPos = transform.position;
        currentChomperState = ChomperState.idle;
    }

    private void Update()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                #region chomperstate switch
                switch (currentChomperState)
                {
                    case ChomperState.idle:
                        // Clears a Revive trigger left over from AfterCameraSwipe once the chomper
                        // is idle.
                        anim.ResetTrigger("Revive");

                        break;
                    case ChomperState.attack:

                        break;
                    case ChomperState.vulnerable:
                        if (!vulnerableTimerStarted) {
                            vulnerableTimerStarted = true;
                            StartCoroutine("VulnerableTimer");
                        }
                        
                        break;
                }
                #endregion
                break;
            case EnemyStates.dead:
                // The collider's enabled flag serves as a one-time guard, so Die is triggered only
                // once.
                if (boxCol.enabled)
                {
                    anim.SetTrigger("Die");
                    boxCol.enabled = false;
                    attackCollider.enabled = false;
                }
                        break;
        }
    }

    private IEnumerator VulnerableTimer()
    {        
        yield return new WaitForSeconds(vulnerableTime);
        anim.SetTrigger("BackToIdle");
        // If the state is still vulnerable after this, the next Update starts a new timer.
        vulnerableTimerStarted = false;
        yield return null;
    }

    /// <summary>
    /// OnTriggerStay should be better than OnTriggerEnter
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (currentChomperState == ChomperState.idle)
        {
            if (!triggeredAttack)
            {
                if (collision.gameObject.layer == 11)
                {
                    if (ignorePlayer || colliderCooldown)
                    {
                        return;
                    }

                    triggeredAttack = true;
                    anim.SetTrigger("Attack");
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Any collider leaving clears a pending Attack trigger that the animator has not used yet.
        anim.ResetTrigger("Attack");
    }

    public void AfterCameraSwipe()
    {
        // Coroutines started by name can only be stopped by name, which is why both calls use a
        // string.
        StopCoroutine("VulnerableTimer");
        vulnerableTimerStarted = false;
        healthValue = startHealth;
        enemyState = EnemyStates.normal;
        boxCol.enabled = true;
        attackCollider.enabled = true;
        currentChomperState = ChomperState.idle;
        anim.SetTrigger("Revive");
        anim.ResetTrigger("Attack");
        anim.ResetTrigger("Die");
        anim.ResetTrigger("Vulnerable");
        anim.ResetTrigger("BackToIdle");
    }

    private void SetLayerForInvinsibilityOn()
    {
        this.gameObject.layer = 2;
    }

    private void SetLayerForInvinsibilityOff()
    {
        this.gameObject.layer = 18;
    }

    public void TriggerAttackSound()
    {
        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
    }
}
