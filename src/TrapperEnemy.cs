/*
 * Drives an enemy that only acts once the dungeon-three event manager leaves its start state. It
 * swaps between present and past sprites to match that manager, scans ahead along its facing for
 * the player, and fires its single linked projectile. Update reads the manager's state each frame,
 * then runs a small idle/attack machine held in myState, with currentState mirroring it. The
 * camera-swipe hooks set the enemy to disabled before a swipe. Afterwards they return it to idle
 * only if its position passes the InsideCamera check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrapperEnemy : EnemyBaseManager, IBeforeCameraSwipe, IAfterCameraSwipe
{
    /// <summary>
    /// disabled has no case in Update, so it leaves the enemy inert until AfterCameraSwipe sets
    /// idle again.
    /// </summary>
    public enum TrapperState { idle, attack, disabled };

    // Private masks
    private const string playerMask = "Player";
    private const string groundMask = "Ground";

    [Header("Torne Variables")]
    public LayerMask collisionMask;
    public float lookRange;
    public TrapperProjectile projectile;
    public Sprite pastSprite;
    public Sprite presentSprite;
    private bool playerBool;
    private bool wallFound;
    /// <summary>
    /// Last event-manager state this enemy has seen. It stays 0 (the default) when the manager is
    /// absent or starts in state 0, and 0 keeps Update from running the state machine.
    /// </summary>
    private int dungeonState;

    // State variables
    public TrapperState myState;
    /// <summary>
    /// Copy of myState, brought in line inside each case of Update's switch.
    /// </summary>
    public TrapperState currentState;

    // Start is called before the first frame update
    void Start()
    {
        AssignComponents();
        AssignStartValues();

        myState = TrapperState.idle;
        currentState = myState;
    }

    void SetOffset()
    {
        if (startDirection == true)
        {
            transform.position += Vector3.left;
            Vector2 offestViz = new Vector2(1f, 1f);
            transform.localScale = offestViz;
        }
        else
        {
            transform.position += Vector3.right * 2;
            Vector2 offestViz = new Vector2(-1f, 1f);
            transform.localScale = offestViz;
        }

        startPos = transform.position;
    }

    /// <summary>
    /// Records the base-class reset values and keeps the enemy invincible. With no event manager,
    /// the sprite is left as set on the renderer and dungeonState stays 0.
    /// </summary>
    void AssignStartValues()
    {
        startHealth = healthValue;
        startSpeed = movementSpeed;
        startPos = transform.position;
        startRotation = transform.rotation;

        invincible = true;

        if (EventDungeonThreeManager.instance == null)
        {
            return;
        }

        // Set sprite depending on state
        if (EventDungeonThreeManager.instance.currentState == 0)
        {
            sprRen.sprite = presentSprite;
        }
        else
        {
            sprRen.sprite = pastSprite;
            // Only a non-zero state is copied here; state 0 matches the default, so Update stays
            // inactive until the manager changes.
            dungeonState = EventDungeonThreeManager.instance.currentState;
        }
    }

    void AssignComponents()
    {
        sprRen = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        boxCol = GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // If dungeon state and my dungeon state are not the same, change stuff
        if (EventDungeonThreeManager.instance != null && dungeonState != EventDungeonThreeManager.instance.currentState)
        {
            // Adopting the new state at once makes this check fire only once per change, while the
            // sprite follows 4 seconds later through the coroutine.
            dungeonState = EventDungeonThreeManager.instance.currentState;
            StartCoroutine(ChangeSprite());
        }

        // Dont do anything while the dungeon is in its start state
        if (dungeonState == 0)
        {
            return;
        }

        switch (myState)
        {
            case TrapperState.idle:
                // An already-active projectile moves the enemy straight to attack, where
                // FireProjectile waits for the projectile to become inactive before firing again.
                if (projectile.active == true)
                {
                    myState = TrapperState.attack;
                }

                // Set State to match
                if (currentState != myState)
                {
                    currentState = myState;
                }

                // Still runs on the frame the state switched, and may also set attack.
                LookForPlayer();
                break;

            case TrapperState.attack:

                // Set State to match
                if (currentState != myState)
                {
                    currentState = myState;
                }

                FireProjectile();
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Each change starts its own coroutine. After the wait, the sprite follows whatever
    /// dungeonState is at that moment, so two quick changes both end on the latest state's sprite.
    /// </summary>
    IEnumerator ChangeSprite()
    {
        yield return new WaitForSeconds(4f);

        // If my dungeon state is at the start state
        if (dungeonState == 0)
        {
            sprRen.sprite = presentSprite;
        }
        else
        {
            sprRen.sprite = pastSprite;
        }
    }

    /// <summary>
    /// localScale.x is the facing sign. With the enemy at (0,0), scale x of -1 and lookRange 8, the
    /// line runs from (-1,0) to (-8,0), skipping the first unit in front. Only the first entry of
    /// the hits array decides, and any other layer in that entry means no attack.
    /// </summary>
    void LookForPlayer()
    {
        Vector2 vecMe = transform.position + transform.right * transform.localScale.x;
        Vector2 vecEnd = transform.position + transform.right * transform.localScale.x * lookRange;
        RaycastHit2D[] groundHit = Physics2D.LinecastAll(vecMe, vecEnd, collisionMask.value);

        if (groundHit.Length > 0 && groundHit[0])
        {
            // Is player
            if (groundHit[0].transform.gameObject.layer == 11)
            {
                myState = TrapperState.attack;
            }
            // Not player
            else
            {
                return;
            }
        }
    }

    /// <summary>
    /// While the projectile is active this returns. Otherwise it enables the projectile, plays
    /// attackAudio and starts the Attack animation; myState stays attack afterwards.
    /// </summary>
    void FireProjectile()
    {
        if (projectile.active == true)
        {
            return;
        }

        if (projectile.active == false)
        {
            if (myState == TrapperState.attack)
            {
                projectile.EnableProjectile();
                SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
                anim.SetTrigger("Attack");
            }
        }
    }

    /// <summary>
    /// Plays attackAudio and enables the projectile only while the sprite renderer is enabled.
    /// </summary>
    void SpawnProjectile()
    {
        if (sprRen.enabled)
        {
            SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
            projectile.EnableProjectile();
        }
    }

    /// <summary>
    /// For a static camera, converts the position to screen pixels and tests it against the screen
    /// rectangle; on a 1920x1080 screen a point at x 1950 returns false. Horizontal and vertical
    /// tracking cameras return true at the first check.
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
        // Disabled has no case in Update, so the state machine stops here.
        myState = TrapperState.disabled;
        projectile.DisableProjectile();
    }

    // When camera finished swiping
    public void AfterCameraSwipe()
    {
        // An enemy left outside the view stays disabled from BeforeCameraSwipe.
        if (InsideCamera() == false)
        {
            return;
        }

        myState = TrapperState.idle;
        projectile.DisableProjectile();
    }
}
