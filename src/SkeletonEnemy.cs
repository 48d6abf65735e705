using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Patrolling enemy that turns at walls, ledges and the screen border and swings at a player in
/// reach.
/// </summary>
public class SkeletonEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
    //Skeleton specific variables
    [Header("Skeleton Variables")]
    public Transform[] wallchecks;
    public Transform[] edgeChecks;
    public Transform[] attackChecks;
    private bool wallBool;
    private bool edgeBool;
    private bool attackBool;
    [Space]
    public LayerMask collisionMask;
    private BoxCollider2D[] childCollision;

    //State
    public SkeletonState myState;

    public enum SkeletonState
    {
        walk, attack, takeDamage, stunned, dead
    }


    public void ChangeState(SkeletonState newState)
    {
        anim.SetBool("Walk", false);
        myState = newState;
    }

    public GameObject damageTrigger;

    [Header("Skeleton Animations")]
    public AnimationClip walkClip;
    public AnimationClip takeDamageClip;
    public AnimationClip attackClip;
    public AnimationClip dieClip;
    public AnimationClip stunnedClip;
    private float clipLength;
    private float stunnedClipLength;
    private float timer;



    // Start is called before the first frame update
    void Start()
    {

        //Initial settings
        startHealth = healthValue;
        walkRight = startDirection;//Get the start Direction

        startPos = this.transform.position;//Get position at START + set the startPos variable
        startSpeed = movementSpeed;//Set the startSpeed variable for later use
        startRotation = this.transform.rotation;// Set the startRotation variable for the spawn settings

        sprRen = GetComponent<SpriteRenderer>();//Set sprRen to the Component that belongs to this gameobject
        boxCol = GetComponent<BoxCollider2D>();//Set boxCol to the Component that belongs to this gameobject
        anim = GetComponent<Animator>();//Set Animator to the Component that belongs to this gameobject
        childCollision = GetComponentsInChildren<BoxCollider2D>();//get BoxCollider that are children of this gameobject (WillCollide and edgeCollider)
                                                                  //Set his state to WALK instantly
        myState = SkeletonState.walk;

        //Initial check
        FlipMe();//Flip it based on walkRight

        clipLength = takeDamageClip.length;
        stunnedClipLength = stunnedClip.length;
    }

    // Update is called once per frame
    public void Update()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                switch (myState)
                {
                    case SkeletonState.walk:

                        Walking();
                        break;
                }
                break;

            case EnemyStates.takeDamage:
                StopCoroutine("AttackPhase");
                ChangeState(SkeletonState.takeDamage);
                // Hurt and stun timers scale with the global slowdown, so recovery takes longer
                // when time is slowed.
                timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;                        //Add the time to the one above since update ive frames between each action, this is neeed
                if (timer >= clipLength)                        //If the duration of the "clip" is over, call the action and do the clip
                {
                    ChangeState(SkeletonState.walk);
                    timer = 0f;
                    enemyState = EnemyStates.normal;
                    FacePlayer();
                }
                break;

            case EnemyStates.stunned:
                StopCoroutine("AttackPhase");
                ChangeState(SkeletonState.stunned);
                timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;                        //Add the time to the one above since update ive frames between each action, this is neeed
                if (timer >= stunnedClipLength)                        //If the duration of the "clip" is over, call the action and do the clip
                {
                    ChangeState(SkeletonState.walk);
                    timer = 0f;
                    enemyState = EnemyStates.normal;
                }
                break;

            case EnemyStates.dead:
                StopCoroutine("AttackPhase");
                ChangeState(SkeletonState.dead);
                if(boxCol.enabled == true)
                {
                    boxCol.enabled = false;
                    // Index 1 relies on the root collider coming first in the
                    // GetComponentsInChildren result.
                    childCollision[1].enabled = false;
                }
                break;
        }

        CheckIfInsideCamera();
    }

    //Move to set side based on what bool is = true
    private void Walking()
    {
        anim.SetBool("Walk", true);

        wallBool = false;
        edgeBool = false;
        wallBool |= Physics2D.Linecast(wallchecks[0].position, wallchecks[1].position, collisionMask);//If theres anything infront of them, including the end of a cliff, LC will pick it up
        edgeBool |= Physics2D.Linecast(edgeChecks[0].position, edgeChecks[1].position, collisionMask);//If theres anything infront of them, including the end of a cliff, LC will pick it up

        Vector3 screenPos = Camera.main.WorldToScreenPoint(wallchecks[0].transform.position);
        if (screenPos.x < 0 || screenPos.x > Screen.width || screenPos.y < 0 || screenPos.y > Screen.height)
        {
            // While the camera pans, and while flagged outside the camera, leaving the screen does
            // not turn the enemy.
            if (CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal && CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical && enemyState != EnemyStates.outsideCamera)
            {
                ChangeDirection();
                FlipMe();
            }
        }

        if (wallBool == true)
        {
                ChangeDirection();
                FlipMe();
        }
        // No ground ahead means a ledge; this check does not look at the wall result, so both
        // together cancel out.
        if (edgeBool == false)
        {
                ChangeDirection();
                FlipMe();
        }

        attackBool = false;

        for (int i = 0; i < attackChecks.Length; i++)
        {
            // Each ray runs from the first attack check to entry i; the array must not be empty.
            attackBool |= Physics2D.Linecast(attackChecks[0].position, attackChecks[i].position, 1 << LayerMask.NameToLayer("Player"));
        }
        if (attackBool == true)
        {
            if (ignorePlayer)
            {
                return;
            }

            ChangeState(SkeletonState.attack);
            // Leaving walk state stops Walking from starting the coroutine again each frame.
            StartCoroutine("AttackPhase");
        }
    }

    void LateUpdate()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                // Turns colliders back on when the enemy returns to normal after being switched
                // off on death.
                if (boxCol.enabled == false)
                {
                    boxCol.enabled = true;
                    childCollision[1].enabled = true;
                }
                switch (myState)
                {
                    case SkeletonState.walk:

                        MoveWalk();
                        FlipMe();
                        break;
                }
                break;
        }
    }

    //Walk, obviously
    private void MoveWalk()
    {
        if (walkRight == true)
        {
            transform.position += transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
        if (walkRight == false)
        {
            transform.position -= transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
    }

    //Reset the Enemy Back to its walk state when the Screen Swipes
    public void BeforeCameraSwipe()
    {
        // Only enemies outside the camera get their facing reset before the swipe;
        // AfterCameraSwipe resets every one.
        if (enemyState == EnemyStates.outsideCamera)
        {
            walkRight = startDirection;
            FlipMe();
        }
    }

    public void AfterCameraSwipe()
    {
        ChangeState(SkeletonState.walk);
        healthValue = startHealth;
        anim.SetBool("Walk", true);
        CheckIfInsideCamera();
        walkRight = startDirection;
        FlipMe();
    }


//------Attack Coroutines

    IEnumerator AttackPhase()
    {
        anim.SetTrigger("Attack");

        // The windup wait grows as the slowdown factor shrinks; this version spawns the trigger
        // even if the enemy was hit meanwhile.
        yield return new WaitForSeconds(0.27f / pl_MagicCircle.instance.slowdownGlobalTimer);//Wait for some frames when th

        // Scale x sign sets the side, so the trigger is placed 1.9 units times x scale from the
        // centre.
        Vector2 spawnPos = new Vector2(transform.position.x + transform.localScale.x * 1.9f, transform.position.y);

        GameObject go = Instantiate(damageTrigger, spawnPos, Quaternion.identity);
        DamageTrigger trigger = go.GetComponent<DamageTrigger>();
        trigger.damageValue = damageValue;
        trigger.damageDuringShieldAbility = true;



        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);

        yield return new WaitForSeconds(1 / pl_MagicCircle.instance.slowdownGlobalTimer);//Time it take for the trigger to call the trigger from start to finish

        // Set directly, not through ChangeState, so the Walk flag is set again by Walking on the
        // next frame.
        myState = SkeletonState.walk;
    }

    //We want to face the player before going onto the attack, if he gets to
    private void FacePlayer()
    {
        GameObject player = pl_Health.instance.gameObject;
        // A player at exactly the same x makes the enemy face left.
        if (player.transform.position.x > transform.position.x)
        {
            walkRight = true;

        }
        else
        {
            walkRight = false;
        }
    }


    //Take Damage off Player on collider (OnTriggerEnter has a trigger) when the enemy has this collider account, whilst not having "takedamage" state
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Layer 11 is matched as the player; no contact damage during the hurt state.
        if (collision.gameObject.layer == 11 && myState != SkeletonState.takeDamage )                         //If collider belongs to the player character
        {
            if (ignorePlayer || colliderCooldown)                                    //If there is a bool of the player colliding
            {
                return;                                         //return
            }
            pl_Health.instance.TakeDamage(1);                                               //Have the player take some damage

        }
    }
}
