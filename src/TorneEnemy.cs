using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TorneEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
    //animation strings
    const string animTriggerIdle = "Idle";
    const string animTriggerAttack = "Attack";

    //layer masks
    const string playerMask = "Player";
    const string groundMask = "Ground";

    //the behavior for the torne enemy in the game

    //VARIABLES
    [Header("Torne Variables")]
    public LayerMask collisionMask;//what the torne collides with
    public float lookRange;//the range for finding the player
    public SpriteRenderer smoke;
    public TorneProjectile projectile;//the part that is attached to the torne

    //for finding the player
    bool playerBool;
    bool wallFound;

    //for fading in the sprite
    float smokeLerpTime;

    //states
    public TorneState myState; // the state for the torne
    public TorneState currentState; //the current state for the torne
    public enum TorneState
    {
        idle,
        attack,
        disabled //during the camera swipe
    }

    [Header("Torne Variations")]
    //animator variations for each area
    public RuntimeAnimatorController dungeonOne;
    public AnimatorOverrideController dungeonTwo;
    public AnimatorOverrideController dungeonThree;
    public AnimatorOverrideController dungeonFour;
    public AnimatorOverrideController central;
    public AnimatorOverrideController mountains;
    public AnimatorOverrideController fortress;
    public AnimatorOverrideController valley;
    public AnimatorOverrideController tower;
    public AnimatorOverrideController catacombs;

    [Header("Torne Animations")]
    //for animations
    public AnimationClip walkClip;//animation for patrolling
    public AnimationClip takeDamageClip;//when the torne is hit
    public AnimationClip attackClip;//when the torne attacks
    public AnimationClip dieClip;//when the torne dies
    public AnimationClip stunnedClip;
    float clipLength;//the length of the current clip
    float stunnedClipLength;//the length of the stunned clip

    //timer for taking damage and attacking
    float timer;
    float cooldown;

    // Use this for initialization
    void Start()
    {
        AssignStartValues();
        AssignComponents();

        SetDungeonVariation();
        SetOffset();//set final position for the torne

        myState = TorneState.idle;
        currentState = myState;
    }

    //set the facing direction and the position offset for the torne
    void SetOffset()
    {
        //if its walking right
        if (startDirection)
        {
            Vector2 direction = new Vector2(1, 1);
            this.transform.localScale = direction;

            //fortress pos
            if (SceneManager.GetActiveScene().name == "Fortress")
            {
                this.transform.position += Vector3.up * 0.5f;
            }
        }
        //its walking left
        else
        {
            Vector2 direction = new Vector2(-1, 1);
            this.transform.localScale = direction;

            if (SceneManager.GetActiveScene().name == "Fortress")
            {
                this.transform.position += Vector3.up * 0.5f;
            }
        }

        // Start position is stored after the offset, so resets return to the adjusted spot.
        startPos = transform.position;
    }

    void AssignStartValues()
    {
        //the starting vlaues
        startHealth = healthValue;
        startSpeed = movementSpeed;
        startRotation = this.transform.rotation;
        invincible = true;
    }

    void AssignComponents()
    {
        //assigns the components
        sprRen = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        boxCol = GetComponent<BoxCollider2D>();
    }

    void SetDungeonVariation()
    {
        // Any scene name not listed falls back to the first dungeon's controller; Garden and
        // Central share one controller.
        switch (SceneManager.GetActiveScene().name)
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

    // Update is called once per frame
    void Update()
    {
        switch (myState)
        {
            case TorneState.idle:
                //checks to see if the projectile is being used
                if (projectile.active)
                {
                    myState = TorneState.attack;
                }

                //check for state changes for animations
                if (currentState != myState)
                {
                    currentState = myState;
                }

                LookForPlayer();
                break;

            case TorneState.attack:

                //check for state changes for animations
                if (currentState != myState)
                {
                    currentState = myState;
                }

                FireProjectile();
                break;
        }

        FadeSmoke();

        // -- timer for the new projectile cooldown
        if (projectile.active)
        {
            cooldown = 0;
        }
        else
        {
            cooldown += Time.deltaTime;
        }
    }

    //looks out for a player in front of the enemy
    void LookForPlayer()
    {
        // The look line starts one unit ahead in the facing direction and ends lookRange units
        // ahead; localScale.x carries the facing sign.
        List<RaycastHit2D> hits = new List<RaycastHit2D>(Physics2D.LinecastAll(transform.position + transform.right * transform.localScale.x, transform.position + transform.right * transform.localScale.x * lookRange, collisionMask.value));

        //gets rid of any blocks
        List<RaycastHit2D> forBlocks = new List<RaycastHit2D>();
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider.GetComponent<GenericBlockScript>())
            {
                forBlocks.Add(hit);
            }
        }

        //remove blocks
        foreach (RaycastHit2D hit in forBlocks)
        {
            hits.Remove(hit);
        }

        if (hits.Count > 0)
        {
            // Only the nearest non-block hit counts, so a wall in front of the player hides the
            // player; layer 11 is matched by number.
            if (hits[0].transform.gameObject.layer == 11)
            {
                myState = TorneState.attack;
                return;
            }
        }
    }

    //enables the projectile part for the torne
    void FireProjectile()
    {
        // Fires again only after the projectile has been inactive for at least one second.
        if (projectile.active || cooldown < 1.0f)
            return;

        if (!projectile.active && myState == TorneState.attack)
        {
            SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
            anim.SetTrigger(animTriggerAttack);
            projectile.EnableProjectile();
        }
    }

    //fade the smoke in and out
    void FadeSmoke()
    {
        float goalVal = 1.0f; //if true - visible, if not - background

        if (projectile.active)
        {
            goalVal = 0.0f;
        }

        //no need to change anything
        if (goalVal == smokeLerpTime)
            return;

        //CHANGE to goalVal
        if (smokeLerpTime < goalVal)
        {
            smokeLerpTime += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

            if (smokeLerpTime > goalVal)
            {
                smokeLerpTime = goalVal;
            }
        }
        //CHANGE to goalVal
        else if (smokeLerpTime > goalVal)
        {
            // The fade out runs at twice the fade-in rate: 0.5 seconds to vanish, 1 second to
            // reappear at normal time scale.
            smokeLerpTime -= Time.deltaTime * 2.0f * pl_MagicCircle.instance.slowdownGlobalTimer;//make the fade out faster
            if (smokeLerpTime < goalVal)
            {
                smokeLerpTime = goalVal;
            }
        }

        smoke.color = Color.Lerp(Color.clear, Color.white, smokeLerpTime);
    }

    //called in the animation
    void SpawnProjectile()
    {
        if (sprRen.enabled == true)
        {
            SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
            projectile.EnableProjectile();
        }
    }

    bool InsideCamera()
    {
        // Any scrolling camera counts as inside, so the switch below never reaches its horizontal
        // or vertical cases.
        if (CameraScript.instance.cameraState == CameraScript.cameraStates.camHorizontal
                || CameraScript.instance.cameraState == CameraScript.cameraStates.camVertical)
        {
            return true;
        }
        else
        {
            ll = Camera.main.WorldToScreenPoint(transform.position);
            float maxWidth = Screen.width;
            float maxHeight = Screen.height;
            float minWidth = 0;
            float minHeight = 0;

            switch (CameraScript.instance.cameraState)
            {
                case CameraScript.cameraStates.camStatic:
                    ll = Camera.main.WorldToScreenPoint(transform.position);
                    maxWidth = Screen.width;
                    maxHeight = Screen.height;
                    break;

                case CameraScript.cameraStates.camHorizontal:
                    ll.x = transform.position.x;
                    minWidth = CameraScript.instance.minX - 20f;
                    maxWidth = CameraScript.instance.maxX + 20f;
                    break;

                case CameraScript.cameraStates.camVertical:
                    ll.y = transform.position.y;
                    minHeight = CameraScript.instance.minY - 11f;
                    maxHeight = CameraScript.instance.maxY + 11f;
                    break;
            }

            if (ll.x < minWidth || ll.x > maxWidth || ll.y < minHeight || ll.y > maxHeight)
            {
                return false;
            }

            return true;
        }
    }

    /// <summary>
    //locks the torne during the camera swipe
    /// </summary>
    public void BeforeCameraSwipe()
    {
        //change the state for the enemy - lock it in place
        myState = TorneState.disabled;
        projectile.StartDestroyProjectile();
        //make it so the torne doesn't instantly enter attack mode
        cooldown = -3;
    }

    //after the camera swipe - turns back on..though it shouldnt be on to begin with
    public void AfterCameraSwipe()
    {
        // A torne outside the camera stays disabled after the swipe.
        if (!InsideCamera())
            return;

        //reinitiate
        cooldown = 1;
        myState = TorneState.idle;
        projectile.StartDestroyProjectile();//ends the projectiles life
    }
}
