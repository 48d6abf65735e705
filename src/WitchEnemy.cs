/*
 * A patrolling enemy walks back and forth, turns at walls, ledges and the screen border, and
 * attacks when the player crosses its attack lines. Update switches on the inherited enemyState.
 * Normal runs the walking checks, takeDamage and stunned hold their animation for the clip length
 * before returning to walk, and dead disables the colliders. LateUpdate does the movement and
 * re-enables the colliders in the normal state. Attack sets the animation trigger and a cooldown,
 * SpawnHitbox creates projectiles kept in a list, and the camera-swipe callbacks destroy those
 * projectiles and reset direction, state and health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WitchEnemy : EnemyBaseManager, IAfterCameraSwipe,IBeforeCameraSwipe
{
    /// <summary>
    /// Animation-level state, separate from the inherited enemyState that Update switches on; only
    /// walk has per-frame behaviour here.
    /// </summary>
    public enum WitchState
    {
        walk,
        attack,
        takeDamage,
        stunned,
        dead

    }

    #region Animation Strings
    const string animBoolWalk = "Walk";
    const string animTriggerAttack = "Attack";
    #endregion

    
    [Header("Witch Variables")]
    public Transform[] wallchecks;
    public Transform edgeCheck;
    public Transform[] attackChecks;
    bool wallBool;
    bool edgeBool;
    bool attackBool;

    [Space]
    public GameObject projectile; //The enemy projectile 
    public LayerMask collisionMask;

    /// <summary>
    /// Every BoxCollider2D on this object and its children; index 1 is the one toggled together
    /// with boxCol.
    /// </summary>
    BoxCollider2D[] childCollision;
    /// <summary>
    /// True during the cooldown started by Attack; while it is set, the walk loop does not attack
    /// again.
    /// </summary>
    bool attackCD;
    public WitchState myState;
    public GameObject damageTrigger;

    [Header("Witch Animations")]
    public AnimationClip walkClip;
    public AnimationClip takeDamageClip;
    public AnimationClip attackClip;
    public AnimationClip dieClip;
    public AnimationClip stunnedClip;
    float clipLength;
    float stunnedClipLength;
    /// <summary>
    /// Shared by the takeDamage and stunned branches, and reset to 0 when either one finishes.
    /// </summary>
    float timer;

    private List<GameObject> projectiles = new List<GameObject>();


    // Start is called before the first frame update
    void Start()
    {
        // startHealth and startDirection are what AfterCameraSwipe restores.
        startHealth = healthValue;
        walkRight = startDirection;

        startPos = transform.position;
        startSpeed = movementSpeed;
        startRotation = transform.rotation;

        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        childCollision = GetComponentsInChildren<BoxCollider2D>();

        myState = WitchState.walk;
        FlipMe();

        // These clip lengths, in seconds, decide how long the takeDamage and stunned states last.
        clipLength = takeDamageClip.length;
        stunnedClipLength = stunnedClip.length;
        CheckIfInsideCamera();

    }

    // Update is called once per frame
    void Update()
    {
        

        switch (enemyState)
        {
            #region NORMAL
            case EnemyStates.normal:
                {
                    switch (myState)
                    {
                        case WitchState.walk:
                            {
                                Walking();
                                break;
                            }

                    }
                    break;
                }
            #endregion
            #region DAMAGE
            case EnemyStates.takeDamage:
                {
                    ChangeState(WitchState.takeDamage);
                    timer += Time.deltaTime;
                    // Counts unscaled frame time, unlike movement. With a 0.6 s damage clip, the
                    // witch walks again after about 0.6 s and turns toward the player.
                    if (timer >= clipLength)
                    {
                        ChangeState(WitchState.walk);
                        timer = 0;
                        enemyState = EnemyStates.normal;
                        FacePlayer();
                    }
                    break;
                }
            #endregion
            #region STUNNED
            case EnemyStates.stunned:
                {
                    ChangeState(WitchState.stunned);
                    timer += Time.deltaTime;
                    if (timer >= stunnedClipLength)
                    {
                        ChangeState(WitchState.walk);
                        timer = 0;
                        enemyState = EnemyStates.normal;

                    }
                    break;
                }
            #endregion
            #region DEAD
            case EnemyStates.dead:
                {
                    ChangeState(WitchState.dead);
                    // This check makes the disabling happen once; LateUpdate re-enables both
                    // colliders when the state is normal again.
                    if (boxCol.enabled == true)
                    {
                        boxCol.enabled = false;
                        childCollision[1].enabled = false;
                    }
                    break;
                }
                #endregion
        }
        CheckIfInsideCamera();

    }

    /// <summary>
    /// Every state change first clears the Walk bool, and Walking sets it again each frame while
    /// walking.
    /// </summary>
    public void ChangeState(WitchState newState)
    {
        anim.SetBool(animBoolWalk, false);
        myState = newState;
    }

    private void Walking()
    {
        anim.SetBool(animBoolWalk, true);
        wallBool = false;
        edgeBool = false;
        // True if any collider in collisionMask lies on the line between the two wall check
        // points.
        wallBool |= Physics2D.Linecast(wallchecks[0].position, wallchecks[1].position, collisionMask.value);
        // A zero-length linecast tests only the edge check point itself, so edgeBool is false when
        // no collider in the mask is under it.
        edgeBool |= Physics2D.Linecast(edgeCheck.position, edgeCheck.position, collisionMask.value);

        #region EXIT OUTSIDE CAMERA
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(edgeCheck.gameObject.transform.position);
        // True when the edge check point's screen position lies outside the screen rectangle.
        bool onScreen = screenPoint.x < 0 || screenPoint.x > Screen.width || screenPoint.y < 0 || screenPoint.y > Screen.height;

        if (onScreen)
        {
            // Turning at the screen border is skipped while the camera scrolls horizontally or
            // vertically, or when the enemy is already flagged outsideCamera.
            if (CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal 
                && CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical
                && enemyState != EnemyStates.outsideCamera)
            {
                ChangeDirection();
                FlipMe();
            }

        }
        #endregion

        if (wallBool) { ChangeDirection(); FlipMe(); }
        if (!edgeBool) { ChangeDirection(); FlipMe(); }

        attackBool = false;

        for(int i = 0; i < attackChecks.Length; i++)
        {
            // Every line starts at attackChecks[0] and runs to each check point; the line for i =
            // 0 has zero length and tests only that point.
            attackBool |= Physics2D.Linecast(attackChecks[0].position, attackChecks[i].position, 1 << LayerMask.NameToLayer("Player"));
        }
        if (attackBool)
        {
            // Returning here leaves myState at walk, so detection is retried every frame until the
            // cooldown ends.
            if (ignorePlayer == true) { return; }
            if (attackCD) { return; }
            ChangeState(WitchState.attack);
            Attack();
        }
    }

    void LateUpdate()
    {
        switch (enemyState)
        {
            #region NORMAL
            case EnemyStates.normal:
                {

                    if(boxCol.enabled == false)
                    {
                        boxCol.enabled = true;
                        childCollision[1].enabled = true;
                    }

                    switch (myState)
                    {
                        case WitchState.walk:
                            {
                                MoveWalk();
                                FlipMe();
                                break;
                            }

                    }
                    break;
                }
                #endregion
        }
        
    }
    /// <summary>
    /// Moves along transform.right at movementSpeed, scaled by frame time and the global slowdown,
    /// with walkRight choosing the sign.
    /// </summary>
    private void MoveWalk()
    {
        if (walkRight)
        {
            transform.position += transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
        if (!walkRight)
        {
            transform.position -= transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
    }

    /// <summary>
    /// Besides returning the result, hides the sprite and glow and disables the second collider
    /// when the position overlaps a Water-layer collider.
    /// </summary>
    bool IsUnderWater()
    {
        bool isUnderWater = false;
        int layerMask = LayerMask.GetMask(new string[] { "Water" });

        isUnderWater |= Physics2D.Linecast(transform.position, transform.position, layerMask);
        if (isUnderWater)
        {
            sprRen.enabled = false;
            glow.sprRen.enabled = false;
            childCollision[1].enabled = false;
        }
        
        return isUnderWater;
    }

    #region CAMERA SWIPE

    /// <summary>
    /// Before a swipe, a witch flagged outsideCamera faces its start direction again, a witch in
    /// cooldown goes back to walk, and all spawned projectiles are destroyed.
    /// </summary>
    public void BeforeCameraSwipe()
    {
        if(enemyState == EnemyStates.outsideCamera)
        {
            walkRight = startDirection;
            FlipMe();
        }
        if (attackCD == true)
        {
            ChangeState(WitchState.walk);
        }
        foreach(GameObject g in projectiles)
        {
            Destroy(g);
        }
    }

    /// <summary>
    /// After a swipe, the witch is reset to walking with its start health and start direction; if
    /// it now stands in water, it is marked dead instead.
    /// </summary>
    public void AfterCameraSwipe()
    {
        ChangeState(WitchState.walk);
        healthValue = startHealth;
        anim.SetBool(animBoolWalk, true);
        CheckIfInsideCamera();
        walkRight = startDirection;
        FlipMe();
        if (IsUnderWater())
        {
            enemyState = EnemyStates.dead;
            ChangeState(WitchState.dead);
        }
        foreach (GameObject g in projectiles)
        {
            Destroy(g);
        }
    }

    #endregion

    #region ATTACKS
    /// <summary>
    /// Only the trigger and cooldown start here; the projectile itself is created in SpawnHitbox.
    /// </summary>
    private void Attack()
    {
        anim.SetTrigger(animTriggerAttack);
        StartCoroutine(StartCoolDown());
    }

    public void SpawnHitbox(int lifeTimeInFrames)
    {
        // Spawns 3.3 units ahead in the facing direction and 0.25 below the centre: with
        // localScale.x -1 at x 10, the hitbox appears at x 6.7.
        Vector2 _position = new Vector2(transform.position.x + transform.localScale.x * 3.3f, transform.position.y - 0.25f);
        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
        GameObject go = Instantiate(projectile, _position, Quaternion.identity);
        go.transform.localScale = transform.localScale;
        projectiles.Add(go);
    }

    /// <summary>
    /// Points walkRight toward the player; an equal x counts as left.
    /// </summary>
    private void FacePlayer()
    {
        GameObject player = pl_Health.instance.gameObject;
        if(player.transform.position.x > transform.position.x)
        {
            walkRight = true;
        }
        else
        {
            walkRight = false;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Contact with a collider on layer 11 costs the player one health unless the witch is in
        // its takeDamage state.
        if (collision.gameObject.layer == 11 && myState != WitchState.takeDamage)
        {
            pl_Health.instance.TakeDamage(1);
        }
    }

    #endregion

    /// <summary>
    /// Example: with slowdownGlobalTimer at 0.5, the cooldown lasts 4 seconds.
    /// </summary>
    IEnumerator StartCoolDown()
    {
        attackCD = true;
        // Two seconds divided by the slowdown factor, measured in scaled time.
        yield return new WaitForSeconds(2/pl_MagicCircle.instance.slowdownGlobalTimer);
        attackCD = false;
    }
}
