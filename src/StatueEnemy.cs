using UnityEngine;

public class StatueEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
    //animation strings
    const string animBoolWalk = "Walk";
    const string animTriggerSpawn = "Spawn";
    const string animTriggerAttack = "Attack";

    //the behavior for the statue enemy in the game

    //VARIABLES
    [Header("Statue Variables")]
    public Transform[] wallchecks;
    public Transform edgeCheck;
    public Transform[] attackChecks;
    public Transform playerCheck;

    //checks to see if the statue bumps into anything
    bool wallBool;
    bool edgeBool;
    bool attackBool;
    bool playerBool;

    [Space]
    public AudioFiles jumpSound;//sound for jumping
    [Space]
    public AudioFiles chargeSound;
    [Space]
    public AudioFiles blockPushedSound;

    //character specific stuff here
    public GameObject damageTrigger;//trigger object
    public LayerMask collisionMask;//what the statue collides with
    public float backUpSpeed;//how fast the enemy backs up when it finds a player
    public float chargeSpeed;//how fast the enemy runs when it's attacking

    public float blockPushForce = 6.0f;//how strong the force for pushing the block is

    //pushing cooldown stuff
    float pushBlockCooldownTimer = 1.0f;

    AudioSource chargeAudioSource; //sound effect for charging

    //for colliders
    BoxCollider2D[] childCollision;//[0] = spear, [1] = self

    //fall down
    float fallSpeed = 2.0f;//how fast the statue falls down when it spawns
    float fallAcceleration = -3f; //how fast the statue accelerates before hitting the ground
    float startFallAcceleration;

    //wind up timer
    float windUpTimer = 0f;

    //timer for taking damage and being stunned
    float timer;

    //states
    public StatueState myState; // the state for the statue
    public StatueState currentState; //the current state for the statue

    public enum StatueState
    {
        spawn,
        walk,
        attack,
        takeDamage,
        windUp,
        charge,
        stunned,
        dead,
        empty
    }

    [Header("Statue Animations")]
    //for animations
    public AnimationClip walkClip;//animation for patrolling
    public AnimationClip takeDamageClip;//when the statue is hit
    public AnimationClip attackClip;//when the statue attacks
    public AnimationClip dieClip;//when the statue dies
    public AnimationClip stunnedClip;
    float clipLength;//the length of the current clip
    float stunnedClipLength;//the length of the stunned clip

    void OnEnable()
    {
        AssignStartValues();
        AssignComponents();

        invincible = true;

        myState = StatueState.spawn;
        currentState = StatueState.empty;
        FlipMe();
        anim.SetTrigger(animTriggerSpawn);

        clipLength = takeDamageClip.length;//set the time for the take damage clip
        stunnedClipLength = stunnedClip.length;//set the time for the stunned clip
    }


    private void AssignStartValues()
    {
        //the starting vlaues
        startHealth = healthValue;
        startDirection = walkRight;
        startPos = transform.position;
        startSpeed = movementSpeed;
        startRotation = this.transform.rotation;

        //the start fall acceleration
        startFallAcceleration = fallAcceleration;
    }

    void AssignComponents()
    {
        //assigns the components
        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();

        //assign hitbox childCollider
        childCollision = GetComponentsInChildren<BoxCollider2D>();
    }

    void Update()
    {
        //what happens in each state
        switch (enemyState)
        {
            //normal started state
            case EnemyStates.normal:
                switch (myState)
                {
                    case StatueState.spawn:
                        DropDown();
                        break;

                    case StatueState.walk:

                        //if state has changed, instantiate new state
                        if (currentState != myState)
                        {
                            currentState = myState;
                        }

                        //for setting the speed of the animation
                        anim.speed = 1;

                        Walking();//caluclate the walking

                        if (ignorePlayer)
                            break;

                        LookForPlayer();//check to see if there's a player
                        break;

                    case StatueState.windUp:
                        WindUp();
                        break;

                    case StatueState.charge:
                        Charge();
                        break;
                }
                break;

            //take damage
            case EnemyStates.takeDamage:

                ChangeState(StatueState.takeDamage);//change the state

                timer += Time.deltaTime;

                if (timer >= clipLength)
                {
                    ChangeState(StatueState.walk);
                    timer = 0;
                    enemyState = EnemyStates.normal;

                    FacePlayer();

                }

                if (chargeAudioSource != null && chargeAudioSource.isPlaying)
                {
                    chargeAudioSource.Stop();
                    chargeAudioSource = null;
                }
                break;

            //stunned
            case EnemyStates.stunned:
                ChangeState(StatueState.stunned);//change the state

                timer += Time.deltaTime;

                if (timer >= stunnedClipLength)
                {
                    ChangeState(StatueState.walk);
                    timer = 0;
                    enemyState = EnemyStates.normal;
                }

                if (chargeAudioSource != null && chargeAudioSource.isPlaying)
                {
                    chargeAudioSource.Stop();
                    chargeAudioSource = null;
                }
                break;

            //dead
            case EnemyStates.dead:

                ChangeState(StatueState.dead);//turn off all movements

                //dont have a box collider anymore
                if (this.boxCol.enabled)
                {
                    this.boxCol.enabled = false;
                    childCollision[1].enabled = false;
                }

                if (chargeAudioSource != null && chargeAudioSource.isPlaying)
                {
                    chargeAudioSource.Stop();
                    chargeAudioSource = null;
                }
                break;
        }

        CheckIfInsideCamera();
    }

    //change the state
    public void ChangeState(StatueState newState)
    {
        anim.SetBool(animBoolWalk, false);
        myState = newState;
    }

    void DropDown()
    {
        //if state has changed, instantiate new state
        if (currentState != myState)
        {
            currentState = myState;
            SoundEffectManager.instance.PlaySound(jumpSound, SettingsManager.instance.soundEffectVolume);
        }

        JumpMovement();

        edgeBool = false;
        // A linecast from a point to itself tests only whether a collider overlaps that point, so
        // this is true once the edge check touches anything in the collision mask.
        edgeBool = Physics2D.Linecast(edgeCheck.position, edgeCheck.position, collisionMask.value);

        if (edgeBool)
        {
            //check to see if the statue has landed on top of a block and delete it
            if (!LandedOnFloor())
                return;

            //the statue has landed on the ground
            AlignWithFloor();//make sure the statue is level with the ground

            ChangeState(StatueState.walk);

            invincible = false;

            SoundEffectManager.instance.PlaySound(landAudio, SettingsManager.instance.soundEffectVolume);
        }
    }

    bool LandedOnFloor()
    {
        //check where does it fall on
        RaycastHit2D fallHit = Physics2D.Linecast(edgeCheck.position, edgeCheck.position, collisionMask.value);

        //for when it landed on an indestructable/destructable(just for now) block
        if (fallHit.collider.GetComponent<GenericBlockScript>())
        {
            //breaks the block
            StartCoroutine(fallHit.collider.GetComponent<GenericBlockScript>().DestroyBlock(true));
            // Returning false keeps the statue in the spawn state, so it keeps falling through the
            // space the broken block leaves and checks again next frame.
            return false;
        }
        //bubble
        else if (fallHit.collider.GetComponent<BubbleScript>())
        {
            StartCoroutine(fallHit.collider.GetComponent<BubbleScript>().DestroyBubble());
            // Same as for blocks: the bubble is popped and the fall continues until solid floor is
            // reached.
            return false;
        }

        return true;
    }

    void JumpMovement()
    {
        // The acceleration starts negative and grows by 5 per second, so the statue first drifts
        // upward and starts falling after about 0.6 seconds; e.g. from -3 it is -0.5 after half a
        // second and +2 after one second.
        fallAcceleration += Time.deltaTime * 5.0f * pl_MagicCircle.instance.slowdownGlobalTimer;//acceleraion during jump
        transform.position += (Vector3.down) * Time.deltaTime * fallSpeed * fallAcceleration * pl_MagicCircle.instance.slowdownGlobalTimer;//jump movement
    }

    void AlignWithFloor()
    {
        //find the top of the floor and align with that
        RaycastHit2D floor = Physics2D.Raycast(new Vector2(transform.position.x, edgeCheck.position.y), Vector2.zero, 0.0f, 1 << LayerMask.NameToLayer("Ground"));
        // Assumes a Ground collider overlaps that point; with none, the collider is null and this
        // throws.
        float floorY = floor.collider.bounds.max.y;
        // Half the statue's height, so its centre sits this far above the floor top; e.g. a floor
        // top at 4.0 puts the statue at y 5.37.
        float halfBounds = 1.37f; //the statues bounds on the y axis
        float floorYResult = floorY + halfBounds;

        //set y position
        transform.position = new Vector3(transform.position.x, 0, 0);
        transform.position += Vector3.up * floorYResult;
    }

    //statue state is walk
    void Walking()
    {
        // Set every frame because ChangeState clears the walk bool on each state change.
        anim.SetBool(animBoolWalk, true);//tells anim that im walking, have to call it everytime to stay in sync

        //reset collider bools
        wallBool = false;
        edgeBool = false;

        // A hit anywhere along the segment between the two wall checks counts as a wall.
        wallBool = Physics2D.Linecast(wallchecks[0].position, wallchecks[1].position, collisionMask.value);
        edgeBool = Physics2D.Linecast(edgeCheck.position, edgeCheck.position, collisionMask.value);

        //turn around at ledges
        Vector3 screenPos = Camera.main.WorldToScreenPoint(edgeCheck.transform.position); //find out what the camera sees

        //only if the enemy cant walk forward
        if (screenPos.x < 0 || screenPos.x > Screen.width || screenPos.y < 0 || screenPos.y > Screen.height)
        {
            // During horizontal or vertical camera scrolling the screen edge moves, so turning at
            // it would make the statue flip while the view slides.
            if (CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal
                && CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical
                && enemyState != EnemyStates.outsideCamera)
            {
                ChangeDirection();
                FlipMe();
            }
        }

        //change direction if walks into a wall
        if (wallBool)
        {
            movementSpeed = startSpeed;
            myState = StatueState.walk;
            ChangeDirection();
            FlipMe();
        }

        //change direction if ledge ahead
        if (edgeBool == false)
        {
            movementSpeed = startSpeed;
            myState = StatueState.walk;
            ChangeDirection();
            FlipMe();
        }

        int dir = 1;

        if (walkRight)
        {
            dir = 1;
        }
        else
        {
            dir = -1;
        }

        // Uses every layer and only reaches 0.1 ahead, so only something directly in front is
        // tested for being a block.
        RaycastHit2D forwardHit = Physics2D.Raycast(wallchecks[1].position, Vector2.right * dir, 0.1f);

        pushBlockCooldownTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

        if (forwardHit.collider != null && forwardHit.collider.GetComponent<GenericBlockScript>())
        {
            //cooldown for the block pushing
            if (pushBlockCooldownTimer > 1.0f)
            {
                ChangeState(StatueState.attack);
                movementSpeed = startSpeed;
                AttackPhase();
                pushBlockCooldownTimer = 0;
            }
            else
            {
                movementSpeed = startSpeed;
                myState = StatueState.walk;
                ChangeDirection();
                FlipMe();
            }
        }

        //finds player
        attackBool = false;
        for (int i = 0; i < attackChecks.Length; i++)
        {
            // Every line starts at the first attack check and fans out to each of the others, so a
            // player crossing any of those lines triggers an attack; the first pass is a
            // zero-length point test.
            attackBool |= Physics2D.Linecast(attackChecks[0].position, attackChecks[i].position, 1 << LayerMask.NameToLayer("Player"));//checks to see if the enemy needs to 'attack'
        }

        if (attackBool)
        {
            if (ignorePlayer)
                return;

            ChangeState(StatueState.attack);
            AttackPhase();
        }
    }

    //looks out for a player and notifies the statue to wind up
    void LookForPlayer()
    {
        if (myState == StatueState.attack)
            return;

        if (ignorePlayer)
            return;

        //for the player
        playerBool = false;
        // Looks from the statue's centre to the player check point; only the Player layer is
        // tested, so walls in between do not block the sight line.
        playerBool = Physics2D.Linecast(this.transform.position, playerCheck.position, 1 << LayerMask.NameToLayer("Player"));//check for the player

        if (playerBool)
        {
            myState = StatueState.windUp;
        }
    }

    public void WindUp()
    {
        //if state has changed, instantiate new state
        if (currentState != myState)
        {
            currentState = myState;
            chargeAudioSource = SoundEffectManager.instance.PlaySound(chargeSound, SettingsManager.instance.soundEffectVolume);
        }

        windUpTimer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;//slight cooldown

        int dir = 1;

        if (!walkRight)
        {
            dir = -1;
        }

        //reset collider bools
        wallBool = false;
        edgeBool = false;

        // The checks are shifted 2 units behind the statue, testing where it would back into, not
        // where it faces.
        wallBool = Physics2D.Linecast(wallchecks[0].position + (Vector3.left) * dir * 2.0f, wallchecks[1].position + (Vector3.left) * dir * 2.0f, collisionMask.value);
        edgeBool = Physics2D.Linecast(edgeCheck.position + (Vector3.left) * dir * 2.0f, edgeCheck.position + (Vector3.left) * dir * 2.0f, collisionMask.value);

        //back up
        if (wallBool || !edgeBool)
        {
            // With no room behind (a wall or a ledge), dir becomes 0 and the statue winds up in
            // place.
            dir = 0;
        }

        transform.position += (Vector3.left) * dir * Time.deltaTime * backUpSpeed * pl_MagicCircle.instance.slowdownGlobalTimer;

        //change animation speed
        anim.speed = 2;

        Debug.DrawLine(wallchecks[0].position + (Vector3.left) * dir * 2.0f, wallchecks[1].position + (Vector3.left) * dir * 2.0f, Color.green);

        // After one second of slowdown-scaled time the statue charges at chargeSpeed;
        // movementSpeed is later reset to startSpeed on walls, ledges, blocks or attacks.
        if (windUpTimer > 1.0f)
        {
            windUpTimer = 0;
            movementSpeed = chargeSpeed;
            myState = StatueState.charge;
        }
    }

    public void Charge()
    {
        //if state has changed, instantiate new state
        if (currentState != myState)
        {
            currentState = myState;
        }

        // Charging reuses the walk checks, so walls, ledges and the player still turn it or start
        // an attack at charge speed.
        Walking();
    }

    void LateUpdate()
    {
        //what happens in each state
        switch (enemyState)
        {
            //normal started state
            case EnemyStates.normal:
                // Colliders switched off while dead are switched back on once the enemy is normal
                // again.
                if (!this.boxCol.enabled)
                {
                    this.boxCol.enabled = true;
                    childCollision[1].enabled = true;
                }

                switch (myState)
                {
                    case StatueState.walk:
                        MoveWalk();
                        FlipMe();
                        break;

                    case StatueState.charge:
                        MoveWalk();
                        FlipMe();
                        break;
                }
                break;
        }
    }

    //moving the statue
    void MoveWalk()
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
    //attempts to delete itself
    /// </summary>
    public void BeforeCameraSwipe()
    {
        //change the state for the enemy - lock it in place
        myState = StatueState.empty;

        //check if the project is in your camera bounds
        if (enemyState == EnemyStates.outsideCamera)
        {
            walkRight = startDirection;
            FlipMe();
            //you are turned off, yeet yourself out of existence
            this.gameObject.SetActive(false);
        }
    }

    //after the camera swipe - turns back on..though it shouldnt be on to begin with
    public void AfterCameraSwipe()
    {
        // Resetting the fall values lets a later OnEnable drop start from the same initial upward
        // drift.
        fallAcceleration = startFallAcceleration;
        ChangeState(StatueState.walk);
        currentState = StatueState.empty;
        healthValue = startHealth;
        anim.SetBool(animBoolWalk, true);

        CheckIfInsideCamera();

        walkRight = startDirection;
        FlipMe();
    }

    //attack phase
    private void AttackPhase()
    {
        anim.speed = 1;
        movementSpeed = startSpeed;
        anim.SetTrigger(animTriggerAttack);
    }

    //create the hitbox
    public void SpawnHitbox(int lifeTimeInFrames)
    {
        //create number position - in front of the enemy
        Vector2 pos = new Vector2(transform.position.x + transform.localScale.x * 1.9f, transform.position.y - 0.55f);
        Vector2 size = new Vector2(3.0f, 1.0f);
        GameObject hitbox = new GameObject("Hitbox");
        hitbox.AddComponent<EnemyHitbox>().Initialize(pos, size, 1, true, lifeTimeInFrames / 60.0f);

        //SFX
        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);

        LookForCubes();
    }

    void LookForCubes()
    {
        float dist = 2.4f;
        //forward facing raycast
        int dir = 1;
        if (walkRight)
        {
            dir = 1;
        }
        else
        {
            dir = -1;
        }

        // Reaches 2.4 units ahead on the Punchable layer only, further than the 0.1 check used
        // while walking.
        RaycastHit2D forwardHit = Physics2D.Raycast(wallchecks[1].position, Vector2.right * dir, dist, 1 << LayerMask.NameToLayer("Punchable"));

        if (forwardHit.collider != null && forwardHit.collider.GetComponent<GenericBlockScript>())
        {
            PushBlock(forwardHit.collider.GetComponent<GenericBlockScript>(), dir);
        }
    }

    void BreakBlock(GenericBlockScript block)
    {
        StartCoroutine(block.DestroyBlock(false));
    }

    //push the block
    void PushBlock(GenericBlockScript block, int direction)
    {
        //SFX
        SoundEffectManager.instance.PlaySound(blockPushedSound, SettingsManager.instance.soundEffectVolume);

        // Sets the block's velocity directly, so any earlier motion is replaced by blockPushForce
        // in the facing direction.
        block.GetComponent<Rigidbody2D>().velocity = new Vector2(blockPushForce * (direction), 0.0f);

        block.StartStopWhenHittingPlayerCoroutine();
    }

    //turn towards the player
    void FacePlayer()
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

    //for when enemy runs into player
    void OnTriggerEnter2D(Collider2D collision)
    {
        //only when the statue is not in take damage state
        if (collision.gameObject.layer == 11 && myState != StatueState.takeDamage)
        {
            //no damage while ignoring the player or on collider cooldown
            if (ignorePlayer || colliderCooldown)
                return;

            pl_Health.instance.TakeDamage(1);
        }
    }
}
