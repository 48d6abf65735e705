/*
 * Shared base for enemies. It holds health, speed and audio settings, applies damage and death
 * with a chance of dropping a health pickup, and freezes and restores an enemy around a camera
 * swipe. ReceiveDamage moves a normal enemy to takeDamage or through Die, which sets the dead
 * state so later damage is ignored. StartResetMyPositionCoroutine runs BeforeSwipe, waits out the
 * lerp time, then AfterSwipe resets position and facing and, once the camera lerp has finished,
 * re-enables the sprite, collider and speed. CheckIfInsideCamera marks living enemies
 * outsideCamera when their position leaves the camera's range.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBaseManager : MonoBehaviour
{
    [Header("Base Enemy Variables")]
    public int healthValue = 1;
    public int damageValue = 1;
    /// <summary>
    /// Chance from 0 to 1 of a health drop on death; lightning kills use upgradedDropRate instead.
    /// </summary>
    protected float healthDropRate = 0.12f;
    private static float upgradedDropRate = 0.5f;

    public float movementSpeed;
    public bool startDirection;
    public bool invincible;

    public EventBase eventOnDeath;

    public GameObject trappedVisuals;
    public GameObject explosionEffect;
    public GameObject healthDropObject;

    public bool canBeStunned;
    public bool colliderCooldown;
    public bool walkRight;

    [HideInInspector]
    public Animator anim;
    [HideInInspector]
    public int startHealth;
    [HideInInspector]
    public float startSpeed;
    [HideInInspector]
    public Vector2 startPos;
    [HideInInspector]
    public SpriteRenderer sprRen;
    [HideInInspector]
    public BoxCollider2D boxCol;
    [HideInInspector]
    public bool resettingBool;
    [HideInInspector]
    public bool ignorePlayer;
    [HideInInspector]
    public bool showDuringSwipe = true;
    [HideInInspector]
    public bool ignoreDamageAnim;
    public bool enemyExplosionOn = true;
    [HideInInspector]
    public Quaternion startRotation;
    public AudioFiles takeDamageAudio;
    public AudioFiles deadAudio;
    public AudioFiles attackAudio;
    public AudioFiles landAudio;
    [HideInInspector]
    public int attackType;

    [HideInInspector]
    public Glow glow;

    /// <summary>
    /// Extra wait added to the swipe lerp time in ResetMyPosition; zero here.
    /// </summary>
    private float spawnTimerAfterCameraStopped = 0f;

    public enum EnemySizes
    {
        small,
        large,
        warrior
    }

    public enum AttackTypes
    {
        none,
        sword,
        shootProjectile,
        falling,
        chuck,
        chomp,
        chucklingHide,
        stab,
        fireTorch,
        guardianPunch,
        batScrew,
        trapperAttack,
        eyeAttack,
        phishyAttack,
        critterAttack,
        sanderAttack
    }

    public enum EnemyStates
    {
        normal,
        takeDamage,
        stunned,
        dead,
        outsideCamera
    }

    protected Vector2 ll; //Used to get camera view + offset for outside check.
    protected Vector3 playerIdlePosition;
    public EnemySizes enemySize;
    public AttackTypes enemyAttack;
    public EnemyStates enemyState;
    /// <summary>
    /// True for 0.5 seconds after a turn; while it is set, ChangeDirection stops the enemy instead
    /// of turning.
    /// </summary>
    bool justTurned;

    private Coroutine resetMyPositionCoroutine;
    /// <summary>
    /// True while ResetMyPosition is between BeforeSwipe and AfterSwipe.
    /// </summary>
    private bool resetPositionActive;
    public EnemyStates lastActiveState;

    private void Awake()
    {
        glow = GetComponentInChildren<Glow>();
    }

    void Start()
    {
        CheckIfInsideCamera();
    }

    void Update()
    {
        // Runs every frame while dead, so the glow call repeats.
        if (enemyState == EnemyStates.dead && glow != null)
        {
            RemoveOrFadeOutGlow();
        }
    }

    public virtual void ReceiveDamage(int damage, bool deathByLightning, bool beStunned, bool checkPacifist)
    {
        // Invincible enemies ignore damage entirely, including the pacifist check.
        if (invincible)
            return;

        // Only the normal state takes damage; enemies in takeDamage, stunned, dead or
        // outsideCamera are unaffected. Nothing here returns takeDamage to normal.
        switch (enemyState)
        {
            case (EnemyStates.normal):

                #region DMG Enemy

                healthValue -= damage;

                // Example: health 3 hit for 1 leaves 2 and enters takeDamage; hit for 5, it leaves
                // -2 and dies.
                if (healthValue <= 0)
                {
                    if (checkPacifist)
                    {
                        pl_AttackMagic.instance.CheckEnemyPacifistFailed(this);
                    }

                    Die(deathByLightning);
                }
                else
                {
                    enemyState = EnemyStates.takeDamage;

                    // colliderCooldown stays true for 2 seconds after a non-lethal hit.
                    StartCoroutine(HitBoxCooldown());

                    if (takeDamageAudio != null)
                    {
                        SoundEffectManager.instance.PlaySound(takeDamageAudio, SettingsManager.instance.soundEffectVolume);
                    }

                    if (anim != null && ignoreDamageAnim == false)
                    {
                        anim.SetTrigger("TakeDamage");
                    }
                }

                #endregion

                break;
        }
    }

    public void Die(bool deathByLightning)
    {
        enemyState = EnemyStates.dead;

        RemoveOrFadeOutGlow();

        if (eventOnDeath != null)
        {
            eventOnDeath.Trigger();
        }

        if (deadAudio != null)
        {
            SoundEffectManager.instance.PlaySound(deadAudio, SettingsManager.instance.soundEffectVolume);
        }

        // Without an animator, the object is deactivated at once; the explosion and drop below
        // still spawn, since Instantiate does not depend on this object being active.
        if (anim != null)
        {
            anim.SetTrigger("Die");
        }

        else
        {
            gameObject.SetActive(false);
        }

        if (explosionEffect != null)
        {
            Instantiate(explosionEffect, transform.position, Quaternion.identity);
        }
        else
        {
            if (enemyExplosionOn == true)
            {
                Debug.LogError("EXPLOSION EFFECT HAS NOT BEEN ASSIGNED ON " + gameObject.name + ". Check the enemies advanced options!");
            }
        }

        float dropRate = healthDropRate;

        // A drop happens when ran <= dropRate: ran 0.3 drops nothing on a normal kill (0.12) but
        // drops on a lightning kill (0.5).
        float ran = Random.Range(0.0f, 1.0f);

        //Upgraded Drop Rate if the Lightning Spell kills the enemy.
        if (deathByLightning)
        {
            dropRate = upgradedDropRate;
        }

        if (ran <= dropRate && healthDropObject != null)
        {
            Instantiate(healthDropObject, transform.position, Quaternion.identity);
        }
    }

    protected void RemoveOrFadeOutGlow()
    {
        if (glow != null)
        {
            glow.RemoveOrFadeOutGlow();
        }
    }

    private IEnumerator HitBoxCooldown()
    {
        colliderCooldown = true;

        yield return new WaitForSeconds(2.0f);

        colliderCooldown = false;
    }

    public void StartResetMyPositionCoroutine(float lerptime)
    {
        // A new swipe during a running one stops the old wait and runs AfterSwipe at once, so the
        // restore still happens before BeforeSwipe runs again.
        if (resetPositionActive == true && resetMyPositionCoroutine != null)
        {
            StopCoroutine(resetMyPositionCoroutine);
            AfterSwipe();
        }

        resetMyPositionCoroutine = StartCoroutine(ResetMyPosition(lerptime));
    }

    public IEnumerator ResetMyPosition(float lerpTime)
    {
        resetPositionActive = true;
        BeforeSwipe();

        yield return new WaitForSeconds(lerpTime + spawnTimerAfterCameraStopped);

        resetPositionActive = false;
        AfterSwipe();
    }

    void BeforeSwipe()
    {
        UniqueEnemyTriggerAtStartOfCameraSwipe();

        // resettingBool stays true until an AfterSwipe finds the camera lerp finished.
        resettingBool = true;
        if (showDuringSwipe == false)
        {
            // sprRen has no null check here, so it must be assigned when showDuringSwipe is false.
            sprRen.enabled = false;
        }
        // Speed is zeroed here and restored from startSpeed in AfterSwipe or TurningCooldown.
        movementSpeed = 0.0f;

        if (boxCol != null)
        {
            boxCol.enabled = false;
        }

        CheckIfInsideCamera();
    }

    void AfterSwipe()
    {
        transform.position = startPos;
        transform.rotation = startRotation;

        // IsPlayerIdle later compares against this position to see whether the player has moved
        // since the swipe.
        playerIdlePosition = pl_Movement.instance.transform.position;

        if (startDirection == false)
        {
            Vector2 newScale = new Vector2(-1, 1);
            transform.localScale = newScale;
        }

        else
        {
            Vector2 newScale = new Vector2(1, 1);
            transform.localScale = newScale;
        }

        

        // If the camera is still lerping, the sprite, collider and speed stay off and
        // resettingBool stays true.
        if (CameraScript.instance.curLerp >= CameraScript.instance.lerpTime)
        {
            sprRen.enabled = true;
            movementSpeed = startSpeed;

            if (boxCol != null)
            {
                boxCol.enabled = true;
            }

            resettingBool = false;
        }

        UniqueEnemyTriggerAtEndOfCameraSwipe();
        // Enemies overlapping Water keep their current state unless they have a PhishyEnemy
        // component; the others return to normal and are checked against the camera again.
        if (IsUnderWater() == false || GetComponent<PhishyEnemy>() != null)
        {
            enemyState = EnemyStates.normal;
            CheckIfInsideCamera();
            ToggleGlow(true);
        }
    }

    private bool IsUnderWater()
    {
        bool underWater = false;

        // Start and end are the same point, so this asks whether a Water collider overlaps the
        // enemy's position; the hit converts to bool.
        underWater |= Physics2D.Linecast(transform.position, transform.position, LayerMask.GetMask("Water"));

        return underWater;
    }

    private void ToggleGlow(bool value)
    {
        if (glow != null)
        {
            glow.ToggleGlow(value);
        }
    }

    private void UniqueEnemyTriggerAtStartOfCameraSwipe()
    {
        if (GetComponent<IBeforeCameraSwipe>() != null)
        {
            GetComponent<IBeforeCameraSwipe>().BeforeCameraSwipe();
        }
    }

    private void UniqueEnemyTriggerAtEndOfCameraSwipe()
    {
        if (GetComponent<IAfterCameraSwipe>() != null)
        {
            GetComponent<IAfterCameraSwipe>().AfterCameraSwipe();
        }
    }

    public void SetStatusOnTrapped()
    {
        enemyState = EnemyStates.dead;
        sprRen.enabled = false;
    }

    public virtual void CheckIfInsideCamera()
    {
        // Screen position in pixels for the static case; the moving-camera cases replace one axis
        // with world units.
        ll = Camera.main.WorldToScreenPoint(transform.position);

        float rightMax = Screen.width;
        float topMax = Screen.height;

        //The ll.x and y values on screen usually don't go below 0 when outside the camera, but we can add a small value if that becomes a problem.
        float leftMin = 0.0f;
        float downMin = 0.0f;

        if (CameraScript.instance == null)
        {
            return;
        }

        switch (CameraScript.instance.cameraState)
        {
            case (CameraScript.cameraStates.camStatic):
                ll = Camera.main.WorldToScreenPoint(transform.position);
                rightMax = Screen.width;
                topMax = Screen.height;
                break;

            // Horizontal camera: x is world x, checked against the camera bounds widened by 20
            // (minX 0 and maxX 50 give -20 to 70), while y is still checked in screen pixels.
            case (CameraScript.cameraStates.camHorizontal):
                ll.x = transform.position.x;
                leftMin = CameraScript.instance.minX - 20f;
                rightMax = CameraScript.instance.maxX + 20f;
                break;

            // Vertical camera: the same, using y and a margin of 11.
            case (CameraScript.cameraStates.camVertical):
                ll.y = transform.position.y;
                downMin = CameraScript.instance.minY - 11f;
                topMax = CameraScript.instance.maxY + 11f;
                break;

            default:
                rightMax = Screen.width;
                topMax = Screen.height;
                break;
        }

        // Only ever sets outsideCamera; nothing here sets an enemy back to normal, and dead
        // enemies stay dead.
        if (ll.x < leftMin || ll.x > rightMax || ll.y < downMin || ll.y > topMax)
        {
            if (enemyState != EnemyStates.dead)
            {
                enemyState = EnemyStates.outsideCamera;
            }
        }
    }

    public void ChangeDirection()
    {
        // A second turn within the cooldown halts the enemy instead of turning; TurningCooldown
        // restores startSpeed when it ends.
        if (justTurned) { movementSpeed = 0; return; }

        walkRight = !walkRight;

        StartCoroutine(TurningCooldown());
    }

    IEnumerator TurningCooldown()
    {
        justTurned = true;

        yield return new WaitForSeconds(.5f);

        justTurned = false;
        movementSpeed = startSpeed;
    }

    protected virtual void FlipMe()
    {
        if (enemyState == EnemyStates.outsideCamera) return;
        // Resets y scale to 1 and sets x from walkRight.
        Vector2 theScale = new Vector2(1, 1);

        if (walkRight == false) theScale = new Vector2(-1, 1);
        transform.localScale = theScale;

    }

    public bool IsPlayerIdle()
    {
        // Vector3 == is Unity's approximate comparison, so very small moves still count as idle.
        if (pl_Movement.instance.transform.position == playerIdlePosition)
        {
            return true;
        }

        return false;
    }

    public void SetIgnorePlayer(bool value)
    {
        ignorePlayer = value;
        // Ignoring the player also disables the box collider, so boxCol must be assigned.
        boxCol.enabled = !value;
    }
}
