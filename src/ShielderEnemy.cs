using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Patrolling enemy that blocks hits from the side it faces while it still holds its shield; losing
/// the shield swaps to the no-shield animations until the screen moves on.
/// </summary>
public class ShielderEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
    //Shielder specific variables
    [Header("Shielder Variables")]
    public Transform[] wallchecks;
    public Transform[] edgeChecks;
    public Transform[] attackChecks;
    private bool wallBool;
    private bool edgeBool;
    private bool attackBool;
    [Space]
    public LayerMask collisionMask;
    private BoxCollider2D[] childCollision;
    public GameObject shield;
    public bool blocking;
    public AudioFiles shieldHitSound;
    private bool holdingShield = true;

    //State
    public ShielderState myState;

    public enum ShielderState
    {
        walk, attack, takeDamage, stunned, block, dead
    }


    public void ChangeState(ShielderState newState)
    {
        anim.SetBool("Walk", false);
        myState = newState;
    }

    public GameObject damageTrigger;

    [Header("Shielder Animations")]
    public AnimationClip walkClip;
    public AnimationClip takeDamageClip;
    public AnimationClip attackClip;
    public AnimationClip dieClip;
    public AnimationClip stunnedClip;
    public AnimatorOverrideController defaultOverride;
    public AnimatorOverrideController noShieldOverride;
    private float clipLength;
    private float stunnedClipLength;
    private float timer;

    private void Start()
    {

        //Initial settings
        startHealth = healthValue;
        walkRight = startDirection;                                         //Get the start Direction

        startPos = this.transform.position;                                 //Get position at START + set the startPos variable
        startSpeed = movementSpeed;                                         //Set the startSpeed variable for later use
        startRotation = this.transform.rotation;                            // Set the startRotation variable for the spawn settings

        sprRen = GetComponent<SpriteRenderer>();                            //Set sprRen to the Component that belongs to this gameobject
        boxCol = GetComponent<BoxCollider2D>();                             //Set boxCol to the Component that belongs to this gameobject
        anim = GetComponent<Animator>();                                    //Set Animator to the Component that belongs to this gameobject
        childCollision = GetComponentsInChildren<BoxCollider2D>();        //get BoxCollider that are children of this gameobject
                                                                          //Set his state to WALK instantly
        myState = ShielderState.walk;

        //Initial check
        FlipMe();                                                           //Flip it based on walkRight

        clipLength = takeDamageClip.length;
        stunnedClipLength = stunnedClip.length;
    }

    // Update is called once per frame
    private void Update()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                switch (myState)
                {
                    case ShielderState.walk:

                        Walking();
                        break;
                }
                break;

            case EnemyStates.takeDamage:
                // Drop the shield only on the first frame of the hurt state, so one hit throws one
                // shield object.
                if (myState != ShielderState.takeDamage)
                {
                    DropShield();
                }
                // Stopped by name because it was started by name; a hit mid-swing cancels the
                // pending strike.
                StopCoroutine("AttackPhase");
                ChangeState(ShielderState.takeDamage);
                // This timer uses plain deltaTime, unlike the Skeleton, so the hurt recovery here
                // does not stretch with the global slowdown.
                timer += Time.deltaTime;                        //Add the time to the one above since update ive frames between each action, this is neeed
                if (timer >= clipLength)                        //If the duration of the "clip" is over, call the action and do the clip
                {
                    ChangeState(ShielderState.walk);
                    timer = 0f;
                    enemyState = EnemyStates.normal;
                    FacePlayer();
                }
                break;

            case EnemyStates.stunned:
                StopCoroutine("AttackPhase");
                ChangeState(ShielderState.stunned);
                timer += Time.deltaTime;                        //Add the time to the one above since update ive frames between each action, this is neeed
                if (timer >= stunnedClipLength)                        //If the duration of the "clip" is over, call the action and do the clip
                {
                    ChangeState(ShielderState.walk);
                    timer = 0f;
                    enemyState = EnemyStates.normal;
                }
                break;

            case EnemyStates.dead:
                StopCoroutine("AttackPhase");
                ChangeState(ShielderState.dead);
                if (boxCol.enabled == true)
                {
                    boxCol.enabled = false;
                    // Index 1 assumes GetComponentsInChildren put the root collider first and at
                    // least one child collider after it.
                    childCollision[1].enabled = false;
                }
                break;
        }

        // Runs after the state switch in every enemy state, so a dead or stunned enemy with its
        // shield still updates blocking.
        CheckIfShielding();
        CheckIfInsideCamera();
    }

    private void CheckIfShielding()
    {
        // Once the shield is dropped, blocking keeps the false value DropShield set and is not
        // recomputed here.
        if (!holdingShield)
        {
            return;
        }

        // Blocking only when the player is on the side the sprite faces: negative x scale with the
        // player to the left, or positive x scale with the player to the right.
        if (((this.transform.localScale.x < 0f) && (pl_Movement.instance.transform.position.x < this.transform.position.x)) ||
        ((this.transform.localScale.x > 0f) && (pl_Movement.instance.transform.position.x > this.transform.position.x)))
        {
            blocking = true;
        }
        else
        {
            blocking = false;
        }
    }

    //Move to set side based on what bool is = true
    private void Walking()
    {
        anim.SetBool("Walk", true);

        wallBool = false;
        edgeBool = false;
        wallBool |= Physics2D.Linecast(wallchecks[0].position, wallchecks[1].position, collisionMask); //If theres anything infront of them, including the end of a cliff, LC will pick it up
        edgeBool |= Physics2D.Linecast(edgeChecks[0].position, edgeChecks[1].position, collisionMask); //If theres anything infront of them, including the end of a cliff, LC will pick it up

        Vector3 screenPos = Camera.main.WorldToScreenPoint(wallchecks[0].transform.position);
        if (screenPos.x < 0 || screenPos.x > Screen.width || screenPos.y < 0 || screenPos.y > Screen.height)
        {
            // Screen-edge turning is skipped while the camera is panning and while the enemy is
            // flagged outside the camera, so it is not flipped back and forth during a scroll.
            if (CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal && CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical && enemyState != EnemyStates.outsideCamera)
            {
                ChangeDirection();
                FlipMe();
            }
        }

        // A wall hit and a missing ledge on the same frame turn it twice, ending up facing the
        // same way.
        if (wallBool == true)
        {
            ChangeDirection();
            FlipMe();
        }
        if (edgeBool == false)
        {
            ChangeDirection();
            FlipMe();
        }

        attackBool = false;

        for (int i = 0; i < attackChecks.Length; i++)
        {
            // Every ray starts at the first attack check, so entry 0 itself is a zero-length cast;
            // at least one entry is required.
            attackBool |= Physics2D.Linecast(attackChecks[0].position, attackChecks[i].position, 1 << LayerMask.NameToLayer("Player"));
        }
        if (attackBool == true)
        {
            // Returns before changing state, so the enemy keeps walking past a player it is told
            // to ignore.
            if (ignorePlayer)
            {
                return;
            }
            ChangeState(ShielderState.attack);
            // Walk state is left here, so Walking stops running and the coroutine is not restarted
            // every frame.
            StartCoroutine("AttackPhase");
        }
    }

    void LateUpdate()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                // Colliders switched off on death come back here once the enemy is set back to
                // normal.
                if (boxCol.enabled == false)
                {
                    boxCol.enabled = true;
                    childCollision[1].enabled = true;
                }
                switch (myState)
                {
                    case ShielderState.walk:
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
            // slowdownGlobalTimer scales speed; at 0.5 a speed of 4 moves 2 units per second.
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
        if (enemyState == EnemyStates.outsideCamera)
        {
            // Only enemies flagged outside the camera reset their animations and direction before
            // the swipe; every enemy is fully reset after it.
            anim.runtimeAnimatorController = defaultOverride as RuntimeAnimatorController;
            walkRight = startDirection;
            FlipMe();
        }
    }

    public void AfterCameraSwipe()
    {
        ChangeState(ShielderState.walk);
        anim.runtimeAnimatorController = defaultOverride as RuntimeAnimatorController;
        healthValue = startHealth;
        // The shield is recovered after the swipe, with full health and the default animations.
        holdingShield = true;
        anim.SetBool("Walk", true);
        CheckIfInsideCamera();
        walkRight = startDirection;
        FlipMe();
    }


    //------Attack Coroutines

    IEnumerator AttackPhase()
    {
        
        anim.SetTrigger("Attack");
        // Dividing by the slowdown factor lengthens the windup: 0.27 s at factor 0.5 becomes 0.54
        // s; a factor of zero makes the wait infinite.
        yield return new WaitForSeconds(0.27f / pl_MagicCircle.instance.slowdownGlobalTimer);           //Wait for some frames when th
       
        
        // A hit or block during the windup changed the state, so no damage trigger is spawned.
        if (myState != ShielderState.attack)
        {
            yield break;
        }

        // Scale x carries the facing sign, so the trigger lands 1.9 units ahead of the enemy times
        // its x scale.
        Vector2 spawnPos = new Vector2(transform.position.x + transform.localScale.x * 1.9f, transform.position.y);

        GameObject go = Instantiate(damageTrigger, spawnPos, Quaternion.identity);
        DamageTrigger trigger = go.GetComponent<DamageTrigger>();
        trigger.damageValue = damageValue;
        trigger.damageDuringShieldAbility = true;
        

        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
        
        yield return new WaitForSeconds(1 / pl_MagicCircle.instance.slowdownGlobalTimer);           //Time it take for the trigger to call the trigger from start to finish

        
        // Leave the state alone if something else took over during the recovery wait.
        if (myState != ShielderState.attack)
        {
            yield break;
        }
        myState = ShielderState.walk;
    }
    //blocks the attack from player
    IEnumerator BlockPhase()
    {
        // Clearing the attack trigger keeps a queued swing from playing after the block animation.
        anim.ResetTrigger("Attack");
        anim.SetTrigger("Block");
        yield return new WaitForSeconds(1.5f / pl_MagicCircle.instance.slowdownGlobalTimer);
        myState = ShielderState.walk;
    }

    //We want to face the player before going onto the attack, if he gets to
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

    public void Block()
    {
        SoundEffectManager.instance.PlaySound(shieldHitSound, SettingsManager.instance.soundEffectVolume);
        // The hit sound plays on every blocked hit, but a block already in progress is not
        // restarted.
        if (myState != ShielderState.block)
        {
            ChangeState(ShielderState.block);
            StartCoroutine("BlockPhase");
        }
    }

    public void DropShield()
    {
        if (!holdingShield)
        {
            return;
        }
        holdingShield = false;
        blocking = false;
        anim.runtimeAnimatorController = noShieldOverride as RuntimeAnimatorController;

        // The thrown shield flies away from the player: -1 when the player is to the right, 1
        // otherwise.
        GameObject go = Instantiate(shield, transform.position, Quaternion.identity);

        if (pl_Movement.instance.transform.position.x > transform.position.x)
        {
            go.GetComponent<ShielderShield>().launchDirection = -1;
        }
        else
        {
            go.GetComponent<ShielderShield>().launchDirection = 1;
        }
    }

    //Take Damage off Player on collider (OnTriggerEnter has a trigger) when the enemy has this collider account, whilst not having "takedamage" state
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Layer 11 is matched as the player's layer; contact damage is skipped while the enemy is
        // hurt.
        if (collision.gameObject.layer == 11 && myState != ShielderState.takeDamage)                         //If collider belongs to the player character
        {

            //Method that stops PLAYER from taking damage when being hit by the boxCol
            if (ignorePlayer || colliderCooldown)                                    //If there is a bool of the player colliding
            {
                return;                                         //return
            }
            pl_Health.instance.TakeDamage(1);                                               //Have the player take some damage

        }
    }
}
