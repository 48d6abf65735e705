/*
 * Drives a ground enemy that patrols back and forth, leaves fire trails under it, attacks the
 * player in melee when the player is in front of it, and fires a projectile when the player is far
 * away. Update chooses behaviour from the inherited enemyState and, in the normal state, from the
 * local myState. Walking and the trail and projectile checks run only while myState is walk, and
 * LateUpdate then moves the guardian along its facing. The attack and projectile coroutines set
 * myState back to walk when their clip time has passed, and the camera swipe hooks cancel
 * projectiles, put out tracked trails and reset direction and health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuardianEnemy : EnemyBaseManager, IAfterCameraSwipe, IBeforeCameraSwipe
{
    [Header("Guardian Variables")]

    public Transform[] wallchecks;  // check points for walls
    public Transform[] edgeChecks;  // check points for edges
    public Transform[] attackChecks;    // check points for attacking

    private bool wallBool;  // check if wall is detected
    private bool edgeBool;  // check if edge is detected
    private bool attackBool;    // check if player is detected

    public enum GuardianState { walk, attack, takeDamage, stunned, dead }
    public GuardianState myState;   // reference to current state

    [Space]
    public SpriteRenderer torsoSprite;  // reference to torso sprite

    /// <summary>
    /// Trails spawned by this guardian; destroyed trail objects compare equal to null and are
    /// pruned before the list is read.
    /// </summary>
    public List<GameObject> trails = new List<GameObject>();
    public LayerMask collisionMask; // what layer the enemy traverses on
    public bool deathHealthScaling;
    public GameObject trailPrefab;  // reference to trail prefab
    /// <summary>
    /// Distance the guardian must travel from lastTrailPos before a new trail is considered, and
    /// also the radius within which an existing trail blocks a new one.
    /// </summary>
    public float trailGapSize;  // gap betweem trails
    public GameObject damageTrigger;    // reference to damage trigger
    public GameObject projectileHolder; // reference to projectile holder

    public AudioSource flameSound;
    public AudioFiles flameFile;
    public AudioFiles projectileFile;

    [Header("Guardian Materials")]

    public Material normalMaterial; // reference to normal material
    public Material hitMaterial;    // reference to hit material

    [Header("Guardian Animations")]

    public AnimationClip walkClip;  // reference to walking clip
    public AnimationClip takeDamageClip;    // reference to take damage clip
    public AnimationClip attackClip;    // reference to attack clip
    public AnimationClip dieClip;   // reference to die clip
    public AnimationClip stunnedClip;   // reference to stunned clip
    public AnimationClip projectileClip;    // reference to projectile clip

    private float clipLength;   // length of clip
    private float stunnedClipLength;    // length of stunned clip

    private float timer;

    /// <summary>
    /// Includes this object's own colliders as well as its children's; indices 1 and 2 are switched
    /// along with boxCol, so the hierarchy order decides which colliders those are.
    /// </summary>
    private BoxCollider2D[] childCollision; // reference to child collision
    private Vector2 lastTrailPos;   // reference to last trail pos
    /// <summary>
    /// Length of the invincibility window that ReceiveDamage opens after a hit.
    /// </summary>
    [SerializeField] private float extraInvisibleTime = 0.25f;

    /// <summary>
    /// Seconds since the last projectile trigger; it grows every frame in every state and must pass
    /// 6 before another projectile attack.
    /// </summary>
    private float projectileCD; // timer between projectile attacks
    /// <summary>
    /// Non-null while ProjectilePhase runs, which keeps CheckProjectileDistance from starting a
    /// second one.
    /// </summary>
    private Coroutine projectileRoutine;    // routine spawning projectiles

    private void Start()
    {
        SetHealth();

        healthDropRate = -1;

        walkRight = startDirection;
        startPos = transform.position;

        startSpeed = movementSpeed;

        startRotation = transform.rotation;

        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        childCollision = GetComponentsInChildren<BoxCollider2D>();

        ignoreDamageAnim = true;

        lastTrailPos = transform.position;

        myState = GuardianState.walk;

        FlipMe();

        flameSound.clip = flameFile.audioClip[0];
        flameSound.volume = flameFile.volume;
        flameSound.bypassReverbZones = flameFile.bypassReverb;
        flameSound.pitch = flameFile.pitch;
        flameSound.reverbZoneMix = flameFile.reverbZoneMix;

        clipLength = takeDamageClip.length;
        stunnedClipLength = stunnedClip.length;

        // Detaching the holder leaves it in world space, so it does not follow the guardian as it
        // walks.
        projectileHolder.transform.parent = null;
    }

    private void SetHealth()
    {
        if(deathHealthScaling)
        {
            // Example: 47 deaths give 4.7, which truncates to 4 extra health; counts above 100 are
            // capped, so the bonus is at most 10.
            float j = SaveManager.instance.deathCount;
            if (j > 100)
                j = 100;
            j = j / 10;
            healthValue += (int)j;
        }
        // startHealth includes the bonus, so AfterCameraSwipe restores the scaled value.
        startHealth = healthValue;
    }

    private void Update()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:

                // For attack, stunned and takeDamage this switch does nothing, so walking, trails
                // and projectile checks pause until a coroutine or the stun timer sets walk again.
                switch (myState)
                {
                    case GuardianState.walk:
                        Walking();
                        SpawnFireTrail();
                        CheckProjectileDistance();
                        break;
                    case GuardianState.dead:
                        enemyState = EnemyStates.dead;
                        break;
                }
                break;
            // The hit is handled in a single frame. The state returns to normal and the torso
            // flashes. walkRight is pointed at the player and then inverted, so the guardian turns
            // away from the player before Walking runs.
            case EnemyStates.takeDamage:
                enemyState = EnemyStates.normal;
                ChangeState(GuardianState.walk);
                StartCoroutine(HitFlash());
                FacePlayer();
                walkRight = !walkRight;
                Walking();
                break;
            case EnemyStates.stunned:
                // The string overload matches how AttackPhase is started, and it stops a melee
                // attack that would otherwise set walk during the stun.
                StopCoroutine("AttackPhase");
                ChangeState(GuardianState.stunned);
                timer += Time.deltaTime;
                // Example: with a 1.2 s stunned clip the guardian stays stunned for about 72
                // frames at 60 fps, then resumes walking.
                if(timer >= stunnedClipLength)
                {
                    ChangeState(GuardianState.walk);
                    timer = 0;
                    enemyState = EnemyStates.normal;
                }
                break;
            case EnemyStates.dead:
                StopCoroutine("AttackPhase");
                // Storing the death position and facing as start values means a later reset of
                // walkRight from startDirection uses the facing it died with.
                startPos = transform.position;
                startDirection = walkRight;
                ChangeState(GuardianState.dead);
                // Checking boxCol.enabled makes the collider shutdown and KillAllFlames run only
                // on the first dead frame.
                if(boxCol.enabled)
                {
                    boxCol.enabled = false;
                    childCollision[1].enabled = false;
                    childCollision[2].enabled = false;
                    KillAllFlames();
                }
                break;
        }
        CheckIfInsideCamera();
        if(enemyState == EnemyStates.outsideCamera || enemyState == EnemyStates.dead)
        {
            flameSound.enabled = false;
        }
        else
        {
            flameSound.enabled = true;
            flameSound.volume = flameFile.volume * SettingsManager.instance.soundEffectVolume;
        }
        projectileCD += Time.deltaTime;
    }

    /// <summary>
    /// Walk is cleared here and set again in Walking, so the walk animation stays on only in frames
    /// where Walking actually runs.
    /// </summary>
    public void ChangeState(GuardianState newState)
    {
        anim.SetBool("Walk", false);
        myState = newState;
    }

    private void Walking()
    {
        anim.SetBool("Walk", true);
        wallBool = false;
        edgeBool = false;
        // Each check is a line between two points tested against collisionMask; a hit on the edge
        // line means ground is still ahead.
        wallBool |= Physics2D.Linecast(wallchecks[0].position, wallchecks[1].position, collisionMask.value);  // check if wall is infront enemy
        edgeBool |= Physics2D.Linecast(edgeChecks[0].position, edgeChecks[1].position, collisionMask.value);    // check if edge is infront of enemy
        Vector3 pos = Camera.main.WorldToScreenPoint(wallchecks[0].gameObject.transform.position);
        // When the front wall point leaves the screen while the camera is not scrolling, the
        // guardian turns back.
        if(pos.x < 0 || pos.x > Screen.width || pos.y < 0 || pos.y > Screen.height)
        {
            if (CameraScript.instance.cameraState != CameraScript.cameraStates.camHorizontal &&
                CameraScript.instance.cameraState != CameraScript.cameraStates.camVertical &&
                enemyState != EnemyStates.outsideCamera)
            {
                ChangeDirection();
                FlipMe();
            }
        }
        if (wallBool)   // if wall is ahead
        {
            ChangeDirection();  // change direction
            FlipMe();
        }
        if (!edgeBool)  // if edge is ahead
        {
            ChangeDirection();  // change direction
            FlipMe();
        }
        attackBool = false;
        // Casts from the first attack point to each point in turn, so any line that touches the
        // Player layer starts the melee attack.
        for (int j = 0; j < attackChecks.Length; j++)
        {
            attackBool |= Physics2D.Linecast(attackChecks[0].position, attackChecks[j].position, 1 << LayerMask.NameToLayer("Player"));    // check if player is infront of enemy
        }
        if (attackBool) // if player is ahead
        {
            if (ignorePlayer)
                return;
            // Switching to attack stops Update from calling Walking, so AttackPhase is started
            // only once per sighting.
            ChangeState(GuardianState.attack);  // change to attack
            StartCoroutine("AttackPhase");  // attack
        }
    }

    private void CheckProjectileDistance()
    {
        // Example: with the player 20 units away and 7 s since the last trigger, a projectile
        // attack starts; the cooldown resets even if a ProjectilePhase is still running.
        if (Vector2.Distance(transform.position, pl_Movement.instance.transform.position) > 15f &&
            projectileCD > 6f)
        {
            FacePlayer();
            FlipMe();
            ChangeState(GuardianState.attack);
            if (projectileRoutine == null)
            {
                projectileRoutine = StartCoroutine(ProjectilePhase());
            }
            projectileCD = 0f;
        }
    }

    private void SpawnFireTrail()
    {
        // Trails sit 2.5 units below the pivot; the +2.5 up offset in CheckNearbyTrails maps them
        // back to guardian height for distance checks.
        Vector2 trailPos = transform.position + Vector3.down * 2.5f;    // take down from position

        float dist = Vector2.Distance(transform.position, lastTrailPos);    // distance since last spawn
        // Example: with trailGapSize 1, moving from x = 0 to x = 1.2 passes this check, and a
        // trail is placed at x = 1.2 unless an existing one lies within 1 unit.
        if (dist > trailGapSize)    // if the distance is greater than trail gap size
        {
            RemoveDestroyedtrails();
            if (CheckNearbyTrails())
            {
                GameObject g = Instantiate(trailPrefab, trailPos, Quaternion.identity); // spawn fire trail
                trails.Add(g);
                lastTrailPos = transform.position;  // update last trail position
            }
        }
    }

    private void RemoveDestroyedtrails()
    {
        // Rebuilding the list drops destroyed trails before any of their transforms is read.
        List<GameObject> newTrails = new List<GameObject>();
        foreach(GameObject g in trails)
        {
            if(g != null)
            {
                newTrails.Add(g);
            }
        }
        trails = newTrails;
    }

    /// <summary>
    /// On finding a trail within trailGapSize, it zeroes that trail's timer, moves lastTrailPos
    /// onto it so spacing restarts there, and returns false.
    /// </summary>
    private bool CheckNearbyTrails()
    {
        bool spawn = true;
        foreach (GameObject g in trails)
        {
            float dist = Vector2.Distance(transform.position, g.transform.position + Vector3.up * 2.5f);  // get distance
            if (dist < trailGapSize)
            {
                g.GetComponent<GuardianTrail>().timer = 0f;
                spawn = false;
                lastTrailPos = g.transform.position + Vector3.up * 2.5f;
                break;  // break out of loop
            }
        }
        return spawn;
    }

    private void LateUpdate()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                // make sure enemy box collider is active
                if (!boxCol.enabled)
                {
                    // Restores colliders turned off by death or BeforeCameraSwipe once the
                    // guardian is normal again.
                    boxCol.enabled = true;
                    childCollision[1].enabled = true;
                }

                switch (myState)
                {
                    case GuardianState.walk:
                        // Movement runs in LateUpdate, after Update has settled this frame's
                        // direction and state.
                        MoveWalk();
                        FlipMe();
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Moves along transform.right, so the guardian's rotation sets the walking axis;
    /// slowdownGlobalTimer scales speed, and 0.5 halves it.
    /// </summary>
    private void MoveWalk()
    {

        if (walkRight)   // if moving towards right
        {
            transform.position += transform.right* movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;   // move to the right
        }
        if (!walkRight)   // if moving towards left
        {
            transform.position -= transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer; // move towards left
        }
    }

    /// <summary>
    /// A dead guardian stays dead with its colliders off. Otherwise trails are put out, and any
    /// projectile attack is cancelled and hidden before the camera moves.
    /// </summary>
    public void BeforeCameraSwipe()
    {
        if(myState == GuardianState.dead)
        {
            enemyState = EnemyStates.dead;
            boxCol.enabled = false;
            childCollision[1].enabled = false;
            return;
        }
        if (enemyState == EnemyStates.outsideCamera)
        {
            walkRight = startDirection;
            FlipMe();
        }
        KillAllFlames();
        if (projectileRoutine != null)
        {
            StopCoroutine(projectileRoutine);
        }
        projectileRoutine = null;
        projectileHolder.SetActive(false);
    }

    /// <summary>
    /// Returns a living guardian to a fresh patrol with full startHealth, its start facing and the
    /// walk animation, and measures trail spacing from where it stands now.
    /// </summary>
    public void AfterCameraSwipe()
    {
        if (myState == GuardianState.dead)
        {
            enemyState = EnemyStates.dead;
            boxCol.enabled = false;
            childCollision[1].enabled = false;
            return;
        }
        ChangeState(GuardianState.walk);
        healthValue = startHealth;
        anim.SetBool("Walk", true);
        CheckIfInsideCamera();
        walkRight = startDirection;
        FlipMe();
        lastTrailPos = transform.position;
        if (projectileRoutine != null)
        {
            StopCoroutine(projectileRoutine);
        }
        projectileRoutine = null;
        projectileHolder.SetActive(false);
    }

    /// <summary>
    /// The two waits add up to the attack clip length divided by slowdownGlobalTimer. Example: a
    /// 1.5 s clip at factor 0.5 waits 1.8 s plus 1.2 s, 3 s in all.
    /// </summary>
    private IEnumerator AttackPhase()
    {
        anim.SetTrigger("Attack");
        yield return new WaitForSeconds(0.9f / pl_MagicCircle.instance.slowdownGlobalTimer);
        yield return new WaitForSeconds((attackClip.length - 0.9f) / pl_MagicCircle.instance.slowdownGlobalTimer);
        myState = GuardianState.walk;
    }

    private void PlayAttackSound()  // for animation
    {
        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
    }

    /// <summary>
    /// Clearing projectileRoutine at the end lets CheckProjectileDistance start the next projectile
    /// attack once the cooldown passes.
    /// </summary>
    private IEnumerator ProjectilePhase()
    {
        anim.SetTrigger("Attack2");
        yield return new WaitForSeconds(projectileClip.length / pl_MagicCircle.instance.slowdownGlobalTimer);
        myState = GuardianState.walk;
        projectileHolder.SetActive(true);
        projectileRoutine = null;
    }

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

    /// <summary>
    /// Setting each timer to 10 and clearing the list also keeps CheckNearbyTrails from refreshing
    /// these trails later.
    /// </summary>
    private void KillAllFlames()
    {
        RemoveDestroyedtrails();
        foreach(GameObject g in trails)
        {
            g.GetComponent<GuardianTrail>().timer = 10;
        }
        trails.Clear();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Contact with layer 11 costs the player 1 health, unless the guardian is taking damage,
        // ignoring the player or on collider cooldown.
        if (collision.gameObject.layer == 11 && myState != GuardianState.takeDamage)   // check if game object is player and enemy is not taking damage
        {
            if (ignorePlayer)
                return;
            if (colliderCooldown)
                return;
            pl_Health.instance.TakeDamage(1);   // deal damage to player
        }
    }

    public void PlayProjectileSound()
    {
        SoundEffectManager.instance.PlaySound(projectileFile, SettingsManager.instance.soundEffectVolume);
    }

    public IEnumerator HitFlash()
    {
        torsoSprite.material = hitMaterial;
        yield return new WaitForSeconds(0.15f);
        torsoSprite.material = normalMaterial;
    }

    /// <summary>
    /// The base applies the damage first. If the guardian is already invincible, no new window
    /// starts; otherwise InvisibleDelay gives extraInvisibleTime seconds of invincibility.
    /// </summary>
    public override void ReceiveDamage(int damage, bool deathByLightning, bool beStunned, bool checkPacifist)
    {       
        base.ReceiveDamage(damage, deathByLightning, beStunned, checkPacifist);
        if (invincible)
            return;
        StartCoroutine(InvisibleDelay());
    }

    private IEnumerator InvisibleDelay()
    {
        invincible = true;
        yield return new WaitForSeconds(extraInvisibleTime);
        invincible = false;
        yield return null;
    }
}
