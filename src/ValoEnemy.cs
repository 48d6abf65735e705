/*
 * Controls an enemy that picks its animator from the active scene name and stays passive until the
 * player has moved. After that, it launches its linked projectile whenever the player is within a
 * 20-unit circle and a cooldown has passed. Update runs an idle/attack machine in myState. It then
 * clears ignorePlayer once IsPlayerIdle returns false and advances the cooldown while the
 * projectile is inactive. FireProjectile only marks the projectile active and starts the Attack
 * animation; SpawnProjectile is what enables it. Camera swipes disable the enemy for 1.5 seconds
 * and make it ignore the player again until the player moves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ValoEnemy : EnemyBaseManager, IBeforeCameraSwipe, IAfterCameraSwipe
{
    /// <summary>
    /// disabled has no Update case, so only the trailing ignorePlayer and cooldown steps run while
    /// ScreenSwipeCooldown holds it.
    /// </summary>
    public enum ValoState { idle, attack, disabled };

    // Private references
    private const string animTriggerIdle = "Idle";
    private const string animTriggerAttack = "Attack";

    // Ptublic Variables
    [Header("Valo Variables")]
    public Transform playerCheck;
    private bool playerBool;

    [Space]
    public ValoProjectile projectile;
    private bool wallFound;
    private float cooldownTimer;
    /// <summary>
    /// Slowdown-scaled seconds the projectile must stay inactive before the next shot.
    /// </summary>
    [SerializeField] private float coolDownTime = 1f;

    // State variables
    public ValoState myState;

    [Header("Valo Variations")]
    public RuntimeAnimatorController dungeonOne;
    public AnimatorOverrideController dungeonFour;
    public AnimatorOverrideController fortress;

    [Header("Valo Animations")]
    public AnimationClip walkClip;
    public AnimationClip takeDamageClip;
    public AnimationClip attackClip;
    public AnimationClip dieClip;
    public AnimationClip stunnedClip;
    private float clipLength; // Animation Clip length
    private float stunnedClipLength;
    private float timer;

    // Start is called before the first frame update
    void Start()
    {
        AssignComponents();
        // Runs before AssignStartValues so the Fortress offset is already part of startPos.
        SetDungeonVariation();
        AssignStartValues();

        // State START
        myState = ValoState.idle;
        ignorePlayer = true;
        playerIdlePosition = pl_Movement.instance.transform.position;
    }

    void AssignStartValues()
    {
        startHealth = healthValue;
        startPos = transform.position;
        startSpeed = movementSpeed;
        startRotation = transform.rotation;
        startDirection = true;

        invincible = true;
    }

    void AssignComponents()
    {
        sprRen = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        boxCol = GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Unknown scene names fall back to the dungeonOne controller. Only the Fortress layout also
    /// shifts the enemy by (-1, -0.5).
    /// </summary>
    void SetDungeonVariation()
    {
        switch (SceneManager.GetActiveScene().name)
        {
            // Dungeon 1
            case "Dungeon1":
                anim.runtimeAnimatorController = dungeonOne;
                break;

            // Dungeon 4
            case "Dungeon4":
                anim.runtimeAnimatorController = dungeonFour;
                break;

            // Fortress
            case "Fortress":
                anim.runtimeAnimatorController = fortress;
                transform.position += new Vector3(-1f, -0.5f);
                break;

            default:
                anim.runtimeAnimatorController = dungeonOne;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch (myState)
        {
            case ValoState.idle:
                // If not inside camera dont do anything
                if (InsideCamera() == false)
                {
                    // Returning here also skips the ignorePlayer and cooldown steps at the end of
                    // Update, so an off-screen idle enemy builds no cooldown.
                    return;
                }

                // Reset animation
                anim.SetTrigger(animTriggerIdle);

                // If projectile is active dont look for player
                if (projectile.active == false)
                {
                    // The Idle trigger above is set on every on-screen idle frame, whether or not
                    // the player is looked for.
                    LookForPlayer();
                }

                break;

            case ValoState.attack:

                // If it has gone outside the camera, set back to idle
                if (InsideCamera() == false)
                {
                    // The state drops to idle, but FireProjectile still runs this frame.
                    myState = ValoState.idle;
                }

                // Fire projectile
                FireProjectile();
                break;

            default:
                break;
        }

        // Stop ignoring player once the player is moving
        if (IsPlayerIdle() == false)
        {
            ignorePlayer = false;
        }

        // Timer before attacking
        if (projectile.active == false)
        {
            // Example: with coolDownTime 1 and a slowdown factor of 0.5, the projectile has to
            // stay inactive for 2 real seconds before the next shot.
            cooldownTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
    }

    /// <summary>
    /// A circle cast with zero direction and zero distance tests for overlap within radius 20
    /// around the enemy against layer mask 2048. Any hit selects attack, and none selects idle.
    /// </summary>
    void LookForPlayer()
    {
        if (ignorePlayer == true)
        {
            return;
        }

        // Player layer
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, 20f, Vector2.zero, 0f, 2048);

        // If circlecast hits player then change state
        if (hit)
        {
            myState = ValoState.attack;
        }

        // Else go to idle
        else
        {
            myState = ValoState.idle;
        }
    }

    void FireProjectile()
    {
        // Re-checking the player just before firing lets the enemy fall back to idle if the player
        // has left the radius.
        if (projectile.active == false && cooldownTimer > coolDownTime)
        {
            LookForPlayer();
        }

        if (projectile.active == false)
        {
            // Check cooldown
            if (myState == ValoState.attack && cooldownTimer > coolDownTime)
            {
                projectile.FadeInGlow();
                // Marking the projectile active here blocks further shots and pauses the cooldown;
                // the projectile itself is enabled later by SpawnProjectile.
                projectile.active = true;
                anim.SetTrigger(animTriggerAttack);
                // Resetting to 0 means the next shot needs a full coolDownTime of
                // inactive-projectile time.
                cooldownTimer = 0;
            }
        }
    }

    void SpawnProjectile()
    {
        if (sprRen.enabled)
        {
            SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
            projectile.EnableProjectile();
        }
    }

    /// <summary>
    /// Same screen-rectangle test for a static camera; horizontal and vertical tracking cameras
    /// always count as inside.
    /// </summary>
    bool InsideCamera()
    {
        // If camera is on tracking mode, (Horz or Vert)
        if (CameraScript.instance.cameraState == CameraScript.cameraStates.camHorizontal || CameraScript.instance.cameraState == CameraScript.cameraStates.camVertical)
        {
            return true;
        }

        // Mins and Maxes
        ll = Camera.main.WorldToScreenPoint(transform.position);
        float rightBorder = Screen.width; ;
        float topBorder = Screen.height;
        float leftBorder = 0;
        float bottomBorder = 0;

        switch (CameraScript.instance.cameraState)
        {
            case CameraScript.cameraStates.camStatic:
                ll = Camera.main.WorldToScreenPoint(transform.position);
                rightBorder = Screen.width;
                topBorder = Screen.height;
                break;

            case CameraScript.cameraStates.camHorizontal:
                ll.x = transform.position.x;
                leftBorder = CameraScript.instance.minX - 20f;
                rightBorder = CameraScript.instance.maxX + 20f;
                break;

            case CameraScript.cameraStates.camVertical:
                ll.y = transform.position.y;
                bottomBorder = CameraScript.instance.minY - 11f;
                topBorder = CameraScript.instance.maxY + 11f;
                break;
        }

        if (ll.x < leftBorder || ll.x > rightBorder || ll.y < bottomBorder || ll.y > topBorder)
        {
            return false;
        }

        return true;
    }

    // If the camera is about to swipe
    public void BeforeCameraSwipe()
    {
        // Stopping by name first restarts the 1.5-second window when swipes come in quick
        // succession, instead of running two coroutines at once.
        StopCoroutine("ScreenSwipeCooldown");
        StartCoroutine("ScreenSwipeCooldown");
        projectile.DisableProjectile();
    }

    // When camera finished swiping
    public void AfterCameraSwipe()
    {
        // The enemy waits for the player to move again before it can target them.
        ignorePlayer = true;

        if (InsideCamera() == false)
        {
            return;
        }
    }

    IEnumerator ScreenSwipeCooldown()
    {
        myState = ValoState.disabled;
        // Jumps straight to the start of the Idle state on the base layer rather than waiting for
        // a trigger transition.
        anim.Play(animTriggerIdle, -1, 0f);
        yield return new WaitForSeconds(1.5f);
        myState = ValoState.idle;
    }
}
