/*
 * Drives a patrolling enemy that walks back and forth, turns at walls or at the screen edge, and
 * fires a burst of three pooled projectiles when a sight linecast reaches the player. Update
 * branches on the inherited enemyState, and LateUpdate moves the enemy only while that state is
 * normal and myState is walk. The take-damage and stunned branches count one shared timer up to
 * their cached clip lengths and then return to walking. The camera-swipe callbacks stop the burst
 * and hide its projectiles before the swipe, then restore health, facing and the death objects
 * after it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class KlokiEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
    [Header("Kloki Variables")]
    public Transform[] wallchecks;
    /// <summary>
    /// Index 0 is the origin of every sight linecast, and each entry, including index 0, is used as
    /// an endpoint.
    /// </summary>
    public Transform[] attackChecks;
    private bool wallBool;
    private bool attackBool;
    [Space]
    public LayerMask collisionMask;
    private BoxCollider2D[] childCollision;
    ObjectPool objectPool;

    [Header("Kloki Death Objects")]
    public GameObject cloak;
    public GameObject lantern;

    /// <summary>
    /// Kept apart from the inherited enemyState: enemyState picks the Update branch, while myState
    /// tracks the sub-behaviour, and only walk moves or looks for the player.
    /// </summary>
    public KlokiState myState;


    public GameObject projectile;

    [Header("Kloki Animations")]
    public AnimationClip walkClip;
    public AnimationClip takeDamageClip;
    public AnimationClip attackClip;
    public AnimationClip dieClip;
    public AnimationClip stunnedClip;

    float clipLength;
    float stunnedClipLength;
    /// <summary>
    /// Shared by the takeDamage and stunned branches and reset only when one of them finishes, so
    /// time already counted carries into the other branch if enemyState switches first.
    /// </summary>
    float timer;

    public enum KlokiState
    {
        walk,
        follow,
        attack,
        takeDamage,
        stunned,
        dead
    }
    void Start()
    {
        startHealth = healthValue;
        walkRight = startDirection;
        startPos = transform.position;
        startSpeed = movementSpeed;
        startRotation = transform.rotation;
        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        // Three pooled objects, one for each shot of an AttackPhase burst.
        objectPool = new ObjectPool(projectile, transform, 3);
        childCollision = GetComponentsInChildren<BoxCollider2D>();
        //Initial State
        myState = KlokiState.walk;
        FlipMe();
        // Cached clip lengths set how long each state lasts; with a 0.6 s damage clip, the first
        // frame where timer reaches 0.6 ends the state.
        clipLength = takeDamageClip.length;
        stunnedClipLength = stunnedClip.length;
    }

    // Update is called once per frame
    void Update()
    {
        switch (enemyState)
        {
            case (EnemyStates.normal):
                if (myState == KlokiState.walk)
                {
                    Walking();
                }
            
                break;

            case (EnemyStates.takeDamage):
                // Stopping by name only affects coroutines started by name, as Walking does with
                // StartCoroutine("AttackPhase").
                StopCoroutine("AttackPhase");
                ChangeState(KlokiState.takeDamage);
                timer += Time.deltaTime;
                if (timer >= clipLength)
                {
                    ChangeState(KlokiState.walk);
                    timer = 0;
                    enemyState = EnemyStates.normal;
                    // After being hit, the enemy resumes walking toward the player.
                    FacePlayer();
                }
                break;

            case (EnemyStates.stunned):
                StopCoroutine("AttackPhase");
                ChangeState(KlokiState.stunned);
                timer += Time.deltaTime;
                if (timer >= stunnedClipLength)
                {
                    ChangeState(KlokiState.walk);
                    timer = 0;
                    enemyState = EnemyStates.normal;
                }
                break;
            case (EnemyStates.dead):
                StopCoroutine("AttackPhase");
                ChangeState(KlokiState.dead);

                //Turns off collider without prefab deletetion
                if (boxCol.enabled)
                {

                    boxCol.enabled = false;

                    //the childCollision[1] is the damageable box
                    childCollision[1].enabled = false;
                }
                break;
        }
        // Runs in every state, so the inherited camera-visibility check stays current even while
        // dead or stunned.
        CheckIfInsideCamera();
    }
    public void ChangeState(KlokiState newState)
    {
        // Every state change clears Walk; Walking sets it again on each frame the enemy is
        // walking.
        anim.SetBool("Walk", false);

        myState = newState;
    }

    void Walking()
    {
        anim.SetBool("Walk", true);
        //Checks for Collisions next to Kloki
        wallBool = false;
        // Because wallBool was just cleared, this simply stores whether the line between the two
        // wall checks hits collisionMask.
        wallBool |= Physics2D.Linecast(wallchecks[0].position,
                wallchecks[1].position, collisionMask.value);
        //WorldToScreenPoint returns a Vector3 coordinate in the Screen
        //For this code, we are checking to see if Kloki's wallcheck remains within the main camera
        Vector3 bridgePos = Camera.main.WorldToScreenPoint(wallchecks[0].transform.position);
        if (bridgePos.x < 0 || bridgePos.x > Screen.width || bridgePos.y < 0 || bridgePos.y > Screen.height)
        {
            // The screen edge acts as a wall only while the camera is not scrolling and the enemy
            // is not already marked outside the camera.
            if(CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal && CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical && enemyState != EnemyStates.outsideCamera)
            {
                ChangeDirection();
                FlipMe();
            }
            
        }

        if (wallBool)
        {
            ChangeDirection();
            FlipMe();
        }
        //This is where Kloki initiates and attacks the player
        //These attackchecks will define how far Kloki can "see" the player
        attackBool = false;
        // ORs together the hits of lines from attackChecks[0] to each check point on the Player
        // layer.
        for (int _i = 0; _i < attackChecks.Length; _i++)
        {
            //Ignores the player while sliding/ crouching
            if (pl_Movement.instance.crouching)
            {
                // Leaves Walking entirely, so turning has already happened this frame but no
                // attack can start while the player crouches.
                return;
            }
            attackBool = attackBool | Physics2D.Linecast(attackChecks[0].position, attackChecks[_i].position, 1 << LayerMask.NameToLayer("Player"));
        }
        //But there's a caveat, if the ground is in the way, the player will be ignored
        if (attackBool)
        {
            //Ignores player if ignore player parameter is set to true
            if(ignorePlayer || Physics2D.Linecast(attackChecks[0].position, pl_Movement.instance.transform.position, 1 << LayerMask.NameToLayer("Ground")))
            {
                return;
            }
            // Once myState is attack, Update stops calling Walking, so this runs once per
            // sighting, and the stop before the start keeps a single burst running.
            ChangeState(KlokiState.attack);
            StopCoroutine("AttackPhase");
            StartCoroutine("AttackPhase");
        }


    }

    void LateUpdate()
    {
        switch (enemyState)
        {
            case (EnemyStates.normal):


                // these things will enable kloki's collision when he goes back within the camera
                if (!boxCol.enabled)
                {
                    boxCol.enabled = true;
                    //the childCollision[1] is a child of kloki prefab
                    childCollision[1].enabled = true;
                }

                if (myState == KlokiState.walk)
                {
                    // Movement runs after Update has chosen the direction for this frame.
                    MoveWalk();
                    FlipMe();
                }
                break;
        }
    }
    void MoveWalk()
    {
        if (walkRight)
        {
            // Speed is scaled by the global slowdown factor; speed 2 with factor 0.5 moves 1 unit
            // per second.
            transform.position += transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
        if (!walkRight)
        {
            transform.position -= transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
    }
    public void BeforeCameraSwipe()
    {
        StopCoroutine("AttackPhase");

        foreach (GameObject _gameObject in objectPool.activeObjects)
        {
            _gameObject.SetActive(false);
        }

        // Direction resets here only for an enemy already outside the camera; AfterCameraSwipe
        // resets it for every enemy.
        if (enemyState == EnemyStates.outsideCamera)
        {
            walkRight = startDirection;
            FlipMe();
        }
        

    }
    public void AfterCameraSwipe()
    {
        ChangeState(KlokiState.walk);
        healthValue = startHealth;
        anim.SetBool("Walk", true);
        CheckIfInsideCamera();

        //Resets Kloki's starting direction
        walkRight = startDirection;
        //This flips Kloki to his starting direction
        FlipMe();
        cloak.SetActive(false);
        lantern.SetActive(false);
    }
    /// <summary>
    /// At factor 1 a full burst lasts 0.5 + 3 × 0.3 + 1 = 2.4 s before returning to walk, and each
    /// wait is divided by the slowdown factor, so factor 0.5 doubles it.
    /// </summary>
    IEnumerator AttackPhase()
    {
        anim.SetTrigger("Attack");

        if (EventBridgeManager.instance != null)
        {
            EventBridgeManager.instance.noticedByKloki = true;
            Debug.Log("Noticed by kloki in kloki attack");
        }
        yield return new WaitForSeconds(.5f / pl_MagicCircle.instance.slowdownGlobalTimer);
        //Calculates Spawn point
        Vector2 spawnPos = new Vector2(transform.position.x + transform.localScale.x * 1.9f, transform.position.y);
        //Creates Projectile

        for (int i = 0; i < 3; i++)
        {
            // Checked before each shot, so taking damage, being stunned or dying cuts the burst
            // short.
            if (myState != KlokiState.attack)
            {
                StopCoroutine("AttackPhase");
                yield return null;
            }
            GameObject go = objectPool.SpawnObject(spawnPos);

            // Each projectile carries the inherited damageValue.
            go.GetComponent<KlokiProjectile>().damageValue = damageValue;
            
            SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
            yield return new WaitForSeconds(.3f / pl_MagicCircle.instance.slowdownGlobalTimer);
        }
        yield return new WaitForSeconds(1f / pl_MagicCircle.instance.slowdownGlobalTimer);
        // Setting myState directly skips ChangeState, so the Walk flag is set by the next Walking
        // call.
        myState = KlokiState.walk;



    }
    private void FacePlayer()
    {
        GameObject player = pl_Health.instance.gameObject;
        if (player.transform.position.x > transform.position.x)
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
        // Contact damage of 1 to the player, skipped while this enemy is in its take-damage state.
        if (collision.gameObject.layer == 11 && myState != KlokiState.takeDamage)
        {
            if (ignorePlayer || colliderCooldown)
            {
                return;
            }
            pl_Health.instance.TakeDamage(1);
        }
    }
    void SpawnCloak()
    {
        cloak.SetActive(true);
    }

    void SpawnLantern()
    {
        float playerPosX = pl_Movement.instance.transform.position.x;
        KlokiLantern klokiLantern = lantern.GetComponent<KlokiLantern>();
        lantern.SetActive(true);
        // The lantern is launched away from the player: with the player on the left,
        // launchDirection is 1.
        if (playerPosX < transform.position.x)
        {
            klokiLantern.launchDirection = 1;
        }
        else
        {
            klokiLantern.launchDirection = -1;
        }
    }

    /// <summary>
    /// Marks the enemy as having noticed the player before the base class applies damage, stun or
    /// death.
    /// </summary>
    public override void ReceiveDamage(int damage, bool deathByLightning, bool beStunned, bool checkPacifist)
    {
        if (EventBridgeManager.instance != null)
        {
            EventBridgeManager.instance.noticedByKloki = true;
            Debug.Log("Noticed by kloki in recievedamage");
        }
        base.ReceiveDamage(damage, deathByLightning, beStunned, checkPacifist);
    }
}
