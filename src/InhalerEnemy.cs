/*
 * Runs a stationary enemy that scans ahead for bubble objects and, when one has a clear line to
 * it, fires its InhalerBubble at it and destroys it. Start records start values, picks an animator
 * controller from the scene name and sets facing from startDirection. It then runs both
 * camera-swipe hooks, which leave the enemy disabled unless it starts inside the camera view.
 * Update moves between idle and attack: idle scans with LookForBubble, and the first frame of
 * attack fires and destroys the target. currentState records which state has already been entered,
 * and the disabled state does nothing until AfterCameraSwipe finds the enemy on camera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InhalerEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
    const string animTriggerIdle = "Idle";
    const string animTriggerAttack = "Attack";

    const string playerMask = "Player";
    const string groundMask = "Ground";

    [Header("Inhaler Variables")]

    public LayerMask collisionMask;
    public float lookRange;
    public InhalerBubble bubble;

    public AudioFiles inhaleSound;

    private bool playerBool;
    private bool wallFound;

    public enum InhalerState { idle, attack, disabled }
    public InhalerState myState;
    public InhalerState currentState;

    private GameObject targetObject;
    private AudioSource activeSound;

    [Header("Inhaler Variations")]

    public RuntimeAnimatorController dungeonOne;
    public AnimatorOverrideController dungeonTwo;
    public AnimatorOverrideController dungeonThree;
    public AnimatorOverrideController dungeonFour;
    public AnimatorOverrideController mountains;
    public AnimatorOverrideController fortress;
    public AnimatorOverrideController central;
    public AnimatorOverrideController valley;
    public AnimatorOverrideController tower;
    public AnimatorOverrideController catacombs;

    private static Dictionary<string, int> lm;

    private void Start()
    {
        AssignStartValues();
        AssignComponents();
        SetDungeonVariation();
        SetOffset();

        myState = InhalerState.idle;
        currentState = myState;

        BeforeCameraSwipe();
        AfterCameraSwipe();
    }

    /// <summary>
    /// The sign of localScale.x is the facing LookForBubble casts along: 1 when startDirection is
    /// true, -1 otherwise.
    /// </summary>
    private void SetOffset()
    {
        //This will flip the enemy accoridng to its start direction
        if(startDirection)
        {
            Vector2 scale = new Vector2(1, 1);
            transform.localScale = scale;
        }
        else
        {
            Vector2 scale = new Vector2(-1, 1);
            transform.localScale = scale;
        }
        startPos = transform.position;
    }

    private void AssignStartValues()
    {
        startHealth = healthValue;

        startSpeed = movementSpeed;

        startRotation = transform.rotation;

        // Nothing in this class clears invincible, so this enemy stays invincible.
        invincible = true;
    }

    private void AssignComponents()
    {
        sprRen = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        boxCol = GetComponent<BoxCollider2D>();
    }

    private void SetDungeonVariation()
    {
        // Garden shares the central controller, and any unlisted scene falls back to dungeonOne.
        string sceneName = SceneManager.GetActiveScene().name;
        switch (sceneName)
        {
            case "Dungeon1":
                anim.runtimeAnimatorController = dungeonOne;
                break;
            case "Dungeon2":
                anim.runtimeAnimatorController = dungeonTwo;
                break;
            case "Dungeon3":
                anim.runtimeAnimatorController = dungeonThree;
                break;
            case "Dungeon4":
                anim.runtimeAnimatorController = dungeonFour;
                break;
            case "Mountains":
                anim.runtimeAnimatorController = mountains;
                break;
            case "Fortress":
                anim.runtimeAnimatorController = fortress;
                break;
            case "Garden":
                anim.runtimeAnimatorController = central;
                break;
            case "Central":
                anim.runtimeAnimatorController = central;
                break;
            case "Valley":
                anim.runtimeAnimatorController = valley;
                break;
            case "Tower":
                anim.runtimeAnimatorController = tower;
                break;
            case "Catacombs":
                anim.runtimeAnimatorController = catacombs;
                break;
            default:
                anim.runtimeAnimatorController = dungeonOne;
                break;
        }
    }

    private void Update()
    {
        switch (myState)
        {
            case InhalerState.idle:
                if(bubble.active)
                {
                    myState = InhalerState.attack;
                }
                if(currentState != myState)
                {
                    currentState = myState;
                }
                LookForBubble();
                break;
            // The currentState comparison makes the attack entry run once: it triggers the attack
            // animation, fires, and destroys the target. The enemy then stays in attack until the
            // bubble reports inactive.
            case InhalerState.attack:
                if(currentState != myState)
                {
                    currentState = myState;
                    anim.SetTrigger(animTriggerAttack);
                    FireProjectile();
                    Destroy(targetObject);
                }
                if(!bubble.active)
                {
                    myState = InhalerState.idle;
                }
                break;
        }
    }

    private void LookForBubble()
    {
        Vector2 boxSize = new Vector2(1, 5);
        // Casts a 1 by 5 box 30 units along the facing, starting 2 units in front of the enemy,
        // against collisionMask.
        RaycastHit2D[] hit = Physics2D.BoxCastAll(transform.position + transform.right * transform.localScale.x * 2, boxSize, 0, Vector2.right * transform.localScale.x, 30, collisionMask.value);
        if (hit.Length < 1)
            return;
        foreach (RaycastHit2D h in hit)
        {
            if (h.transform.GetComponent<BubbleScript>() == null)
                continue;
            RaycastHit2D wallHit = Physics2D.Linecast(h.point, transform.position + transform.right * transform.localScale.x * 1, collisionMask.value);
            // A bubble counts when the line from its hit point back to a point 1 unit in front of
            // the enemy hits nothing, or first hits a collider carrying BubbleScript. If several
            // bubbles qualify, the last one in the hit array becomes the target.
            if (!wallHit || ((bool)wallHit == (bool)h && wallHit.collider.GetComponent<BubbleScript>() != null))
            {
                targetObject = h.transform.gameObject;
                myState = InhalerState.attack;
            }
        }
    }

    private void FireProjectile()
    {
        // Any running shot is cancelled first: the idle trigger is set, the bubble is disabled and
        // the previous inhale sound is muted. The second block then fires at the target only if
        // bubble.active reads false afterwards.
        if(bubble.active || myState == InhalerState.attack)
        {
            anim.SetTrigger(animTriggerIdle);
            bubble.DisableProjectile();
            if(activeSound != null)
            {
                activeSound.volume = 0;
            }
        }
        if(!bubble.active && myState == InhalerState.attack)
        {
            bubble.EnableProjectile(targetObject.transform.position);
            activeSound = SoundEffectManager.instance.PlaySound(inhaleSound, SettingsManager.instance.soundEffectVolume);
        }
    }

    private bool InsideCamera()
    {
        // Example for the horizontal camera: with minX 0 and maxX 100, the world x must lie
        // between -20 and 120, while y is still compared in screen pixels.
        ll = Camera.main.WorldToScreenPoint(transform.position);
        float rightMax = Screen.width;
        float topMax = Screen.height;
        float xMin = 0;
        float yMin = 0;
        switch (CameraScript.instance.cameraState)
        {
            case CameraScript.cameraStates.camStatic:
                ll = Camera.main.WorldToScreenPoint(transform.position);
                rightMax = Screen.width;
                topMax = Screen.height;
                break;
            case CameraScript.cameraStates.camHorizontal:
                ll.x = transform.position.x;
                xMin = CameraScript.instance.minX - 20;
                rightMax = CameraScript.instance.maxX + 20;
                break;
            case CameraScript.cameraStates.camVertical:
                ll.y = transform.position.y;
                yMin = CameraScript.instance.minY - 11;
                topMax = CameraScript.instance.maxY + 11;
                break;
        }

        if (ll.x < xMin || ll.x > rightMax || ll.y < yMin || ll.y > topMax)
        {
            return false;
        }
        return true;
    }

    public void BeforeCameraSwipe()
    {
        // Disabled halts Update's state machine until AfterCameraSwipe makes the enemy idle.
        myState = InhalerState.disabled;
        bubble.DisableProjectile();
    }

    public void AfterCameraSwipe()
    {
        // An enemy outside the camera view stays disabled.
        if (!InsideCamera())
            return;
        myState = InhalerState.idle;
        bubble.DisableProjectile();
    }
}
