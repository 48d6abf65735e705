using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sludge inherits EnemyBaseManager
/// </summary>
public class SludgeEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe, IAttackable
{
    [Header("Sludge Variables")]

    // Transforms for player check when in walk state
    public Transform[] attackChecks;

    // Transforms for wall check when in walk state
    public Transform[] wallchecks;

    // Transforms for edge check when in walk state
    public Transform[] edgeChecks;

    // If there is a wall or edge and the sludge is walking towards it, then the sludge will turn around
    private bool wallBool, edgeBool;

    // Attack check bool that detects the player
    private bool attackBool;

    // LayerMask for excluding collisions with any other layer than the ground and walls
    [Space]
    public LayerMask collisionMask;

    // Variable for playing the correct audio when the sludge is in ground morph and head up phases
    public AudioFiles morphSound;

    // Using this state diagram to dictate what the sludge should do (also using enemystates)
    public SludgeState myState;

    // Checks if the sludge has currently hit the player
    private bool hitPlayer;

    // Damage collider that uses an object pool to spawn projectiles
    public GameObject damageTrigger;

    // Prefab of projectile that the sludge fires
    public GameObject projectile;

    [Header("Sludge Animations")]
    public AnimationClip walkClip;
    public AnimationClip takeDamageClip;
    public AnimationClip attackClip;
    public AnimationClip dieClip;
    public AnimationClip stunnedClip;

    // Length of take damage animation
    private float clipLength;

    // Length of stunned animation
    private float stunnedClipLength;

    // Tiemr for knowing when to return to normal state from take damage state
    private float timer;

    // Object pool for projectile
    private ObjectPool objectPool;


    /// <summary>
    /// Base method for starting values
    /// </summary>
    void Start()
    {
        startHealth = healthValue;
        walkRight = startDirection;
        FindOrientation();
        startPos = this.transform.position;
        startSpeed = movementSpeed;
        startRotation = this.transform.rotation;
        sprRen = this.GetComponent<SpriteRenderer>();
        boxCol = this.GetComponent<BoxCollider2D>();
        anim = this.GetComponent<Animator>();
        // The pool is created with a size of 1.
        objectPool = new ObjectPool(projectile, transform, 1);
        myState = SludgeState.walk;
        // FlipMe runs after walkRight is set, so the sprite faces the start direction from the
        // first frame.
        FlipMe();
        // Damage and stun recovery times come from the clip lengths, so changing a clip changes
        // how long the state lasts.
        clipLength = takeDamageClip.length;
        stunnedClipLength = stunnedClip.length;
    }

    private void FindOrientation()
    {
        // Casts a ray from the sludge to find out what orientation it is currently facing

        // Facing up
        if (Physics2D.Raycast(transform.position + Vector3.up * 0.5f, Vector2.up, 1, LayerMask.GetMask("Ground")))
        {
            transform.Rotate(0, 0, 180);
            // A ceiling sludge is turned over and moved up 0.1875 units.
            transform.position = new Vector2(transform.position.x, transform.position.y + 0.1875f);
        }
    }

    /// <summary>
    /// Base method for deciding which state the sludge is in
    /// </summary>
    void Update()
    {
        switch (enemyState)
        {
            // When the enemy is in normal state
            case EnemyStates.normal:
                switch (myState)
                {
                    // When the enemy is in walk state
                    case SludgeState.walk:
                        Walking();
                        break;
                }
                break;

            // When the enemy takes damage
            case EnemyStates.takeDamage:
                // The coroutine is stopped by its string name. That only works because it was
                // started with StartCoroutine using the same name.
                StopCoroutine("AttackPhase"); // If sludge is in the middle of an attack and it gets hit, stop the attack
                ChangeState(SludgeState.takeDamage);
                timer += Time.deltaTime;

                // After taking damage, return to walking
                if (timer >= clipLength)
                {
                    ChangeState(SludgeState.walk);
                    timer = 0f;
                    enemyState = EnemyStates.normal;
                    // After recovering, the sludge turns toward the player instead of keeping its
                    // old direction.
                    FacePlayer();
                }
                break;

            // When the enemy is stunned
            case EnemyStates.stunned:
                StopCoroutine("AttackPhase"); // If sludge is in the middle of an attack and it gets stunned, stop the attack
                ChangeState(SludgeState.stunned);
                timer += Time.deltaTime;

                // After stunned is over, return to walk
                if (timer >= stunnedClipLength)
                {
                    ChangeState(SludgeState.walk);
                    timer = 0f;
                    enemyState = EnemyStates.normal;
                }
                break;

            // When the enemy is in dead state
            case EnemyStates.dead:
                StopCoroutine("AttackPhase"); // If sludge is in the middle of an attack and it gets hit to the target amount of hits needed, stop the attack
                ChangeState(SludgeState.dead);
                if (boxCol.enabled)
                    boxCol.enabled = false;
                break;
        }

        // Here the camera check runs after the state logic, while the slime runs it first.
        CheckIfInsideCamera();
    }

    /// <summary>
    /// Method for changing state
    /// </summary>
    /// <param name="newState"></param>
    public void ChangeState(SludgeState newState)
    {
        anim.SetBool("Walk", false);
        myState = newState;
    }

    /// <summary>
    /// Method for walk state and rest state
    /// </summary>
    private void Walking()
    {
        anim.SetBool("Walk", true);

        edgeBool = false;
        wallBool = false;

        // Checking if there are walls or edges in sludge's way
        wallBool |= Physics2D.Linecast(wallchecks[0].position, wallchecks[1].position, collisionMask);
        // The edge test uses edgeChecks[0] as both ends, so it is a point test and only the first
        // edge check is used.
        edgeBool |= Physics2D.Linecast(edgeChecks[0].position, edgeChecks[0].position, collisionMask);

        // If the position of the wall check transform's position in screen space is off
        // screen and the camera is not moving, then the enemy changes direction
        Vector3 screenPoint = Camera.main.WorldToScreenPoint(wallchecks[0].transform.position);
        // The screen test and the wall and edge checks form one else chain, so at most one turn
        // happens per frame.
        if (screenPoint.x < 0 || screenPoint.x > Screen.width || screenPoint.y < 0 || screenPoint.y > Screen.height)
        {
            if (CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal
                && CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical
                && enemyState != EnemyStates.outsideCamera
                )
            {
                ChangeDirection();
                FlipMe();
            }
        }

        // Changing direction if checks detect walls
        else if (wallBool)
        {
            ChangeDirection();
            FlipMe();
        }

        // Changing direction if checks detect edges
        else if (!edgeBool)
        {
            ChangeDirection();
            FlipMe();
        }

        // Checking if sludge has sensed the player
        attackBool = false;
        for (int i = 0; i < attackChecks.Length; i++)
        {
            // Every line starts at attackChecks[0], so index 0 is the origin and the others are
            // the ends. Index 0 on its own gives a point test.
            attackBool |= Physics2D.Linecast(attackChecks[0].position, attackChecks[i].position, 1 << LayerMask.NameToLayer("Player"));
        }
        // If the player has been sensed, stop the current (not needed but for safe use) coroutine of AttackPhase and start it again
        if (attackBool)
        {
            // Returning here while ignorePlayer is set leaves the sludge walking.
            if (ignorePlayer)
                return;
            ChangeState(SludgeState.attack);
            StopCoroutine("AttackPhase");
            // The sludge can be restarted each frame while the player is in range, but after
            // ChangeState(attack) Walking no longer runs, so the restart happens once per
            // sighting.
            StartCoroutine("AttackPhase");
        }
    }

    /// <summary>
    /// Method for walking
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
    /// Base method for moving the sludge
    /// </summary>
    void LateUpdate()
    {
        switch (enemyState)
        {
            // When the enemy is in normal state, update
            case EnemyStates.normal:
                switch (myState)
                {
                    // In walk state
                    case SludgeState.walk:
                        MoveWalk();
                        FlipMe();
                        break;
                }
                break;
        }
    }

    public void BeforeCameraSwipe()
    {
        // Active projectiles are hidden before the swipe so none carry over into the next screen.
        anim.SetTrigger("Down");

        foreach (GameObject thisObject in objectPool.activeObjects)
        {
            thisObject.SetActive(false);
        }

        if(enemyState == EnemyStates.outsideCamera)
        {
            walkRight = startDirection;
            FlipMe();
        }
    }

    public void AfterCameraSwipe()
    {
        ChangeState(SludgeState.walk);
        healthValue = startHealth;
        anim.ResetTrigger("Down");
        anim.SetBool("Walk", true);
        CheckIfInsideCamera();
        // The collider starts off after a swipe. The animation events EnableCollision and
        // DisableCollision decide when it is on.
        boxCol.enabled = false;

        walkRight = startDirection;
        FlipMe();
    }

    public void SetAnimTrigger(string trigger)
    {
        anim.SetTrigger(trigger);
    }

    public void ResetAnimTrigger(string trigger)
    {
        anim.ResetTrigger(trigger);
    }

    public void DecideAttack()
    {
        // The hitPlayer flag is used up by one decision: after a hit the sludge goes down instead
        // of attacking again.
        if (hitPlayer)
        {
            anim.SetTrigger("Down");
            hitPlayer = false;
            return;
        }

        anim.SetTrigger("Attack");
        FacePlayer();
        FlipMe();
    }

    /// <summary>
    /// Method for fires projectile when the sludge is in an attack state. Spawns projectile based on where the sludge is facing
    /// </summary>
    public void FireProjectile()
    {
        Vector2 startPos;
        int dir;

        // transform.rotation.z is the quaternion's z component, not an angle. It is 0 only for an
        // unturned sludge; a 180 degree turn gives 1.
        if (transform.rotation.z == 0)
        {
            // Upright, the projectile spawns 1.9 units on the facing side and travels that way.
            startPos = new Vector2(transform.position.x + transform.localScale.x * 1.9f, transform.position.y);
            dir = (int)transform.localScale.x;
        }
        else
        {
            // Upside down, both the spawn offset and the direction are mirrored, because facing is
            // reversed on the ceiling.
            startPos = new Vector2(transform.position.x + transform.localScale.x * -1.9f, transform.position.y);
            dir = (int)transform.localScale.x * -1;
        }

        GameObject pj = objectPool.SpawnObject(startPos);
        SludgeProjectile pjScript = pj.GetComponent<SludgeProjectile>();
        pjScript.damageValue = damageValue;
        pjScript.moveDirection = new Vector3(dir, 0, 0);

        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
    }

    /// <summary>
    /// Method for enabling collision
    /// </summary>
    public void EnableCollision()
    {
        SetCollision(true);
    }

    /// <summary>
    /// Mehtod for disabling collision
    /// </summary>
    public void DisableCollision()
    {
        SetCollision(false);
    }

    /// <summary>
    /// Method for setting box collider on or off (used when ground morph animation goes up and down)
    /// </summary>
    /// <param name="value"></param>
    public void SetCollision(bool value)
    {
        boxCol.enabled = value;
    }

    /// <summary>
    /// Coroutine for the attack phases (ground morph and head up animations)
    /// </summary>
    /// <returns></returns>
    private IEnumerator AttackPhase()
    {
       // Divided by the slowdown factor, so a factor of 0.5 stretches the wait to 1 s.
       yield return new WaitForSeconds(0.5f / pl_MagicCircle.instance.slowdownGlobalTimer);
        anim.SetTrigger("Up");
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

        if (transform.rotation.z != 0)
        {
            // On a ceiling, local right points the other way in the world, so the world-space
            // choice is inverted.
            walkRight = !walkRight;
        }
    }

    /// <summary>
    /// Base method for collision checking
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Check which layer the collison is
        if (collision.gameObject.layer == 11)
        {
            if (ignorePlayer || colliderCooldown)
                return;
            // In normal state, when touching the player
            pl_Health.instance.TakeDamage(1);
            hitPlayer = true;
        }

        // invincible is cleared only around this call, so a block can hurt the sludge while other
        // hits still cannot. It ends up true whatever value it had before.
        if (collision.gameObject.GetComponent<GenericBlockScript>())
        {
            invincible = false;
            ReceiveDamage(1, false, false, true);
            invincible = true;
        }
    }

    /// <summary>
    /// Methods that are called from projectile script
    /// </summary>
    public void Attacked()
    {
        anim.SetTrigger("Down");
    }

    public void PlayMorphSound()
    {
        SoundEffectManager.instance.PlaySound(morphSound, SettingsManager.instance.soundEffectVolume);
    }

    /// <summary>
    /// State diagram for sludge
    /// </summary>
    public enum SludgeState
    {
        walk,
        attack,
        takeDamage,
        stunned,
        dead
    }
}
