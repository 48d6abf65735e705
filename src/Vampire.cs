/*
 * Runs an enemy that flies a figure-eight around its start position and releases bats from an
 * object pool into a fixed number of slots. It shoots when the player is directly below and turns
 * briefly invincible after each hit. Update runs the vampire's own state machine only while the
 * base enemyState is normal or takeDamage. Within it, ChangeState swaps activeVampireState and
 * sets exitState. The handler that called it turns that into enterState at the end of the same
 * frame, so the new state's entry block runs on the next frame. Before a camera swipe the last
 * projectile is destroyed and bats are marked off-screen; afterwards the flight path, health and
 * bats are reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Vampire : EnemyBaseManager, IBeforeCameraSwipe, IAfterCameraSwipe
{
    [Space]
    [Header("Vampire Parameters")]
    [SerializeField] private bool debugStates = false; 
    /// <summary>
    /// Seconds between downward shot checks, counted down only in the movement state; 0 lets a
    /// check run every frame.
    /// </summary>
    [SerializeField] private float timeBetweenShots = 0;
    [SerializeField] private float timeBetweenBatSpawn = 0;
    /// <summary>
    /// Size of the bat slot array; 0 leaves no slots, so no bat is ever spawned.
    /// </summary>
    [SerializeField] private int maxAmountOfBatsToSpawn = 0;
    [Header("Vampire Movement Parameters")]
    [SerializeField] private float lowerMovementSpeed = 1;
    /// <summary>
    /// x is the horizontal amplitude, and the vertical swing is half of y, so (15, 7.5) spans 30
    /// units wide and 7.5 high.
    /// </summary>
    [SerializeField] private Vector2 figure8MovementScale = new Vector2(15, 7.5f);
    [SerializeField] private float extraInvisibleTime = 1;
    /// <summary>
    /// At this phase cos(t)*15 is about 0.009 and sin(2t)/2*7.5 about -0.005, so the path starts
    /// within a hundredth of a unit of startPos.
    /// </summary>
    private float figure8MovementStartStep = 4.713f;

    //BATS
    private ObjectPool batPool;
    [SerializeField] private GameObject batPrefab;
    /// <summary>
    /// One slot per bat the vampire may have out; a slot stays null until its first spawn.
    /// </summary>
    BatEnemy[] batEnemies;

    [Header("Vampire Components")]
    [SerializeField] private GameObject vampireProjectileD;
    [SerializeField] private GameObject bulletSpawnPosition;
    [SerializeField] private GameObject bulletSpawnSidePosition;
    [SerializeField] private Animator vampireAnimator;
    [SerializeField] private SpriteRenderer vampireSpriterenderer;
    [SerializeField] private Collider2D enemyHitBox;

    //SOUND
    [SerializeField] private PlaySoundOnCall vampireSounds;

    //VampireStates
    enum VampireStates
    {
        idle,
        figure8Movement,
        shoot,
        takeDamage
    }

    /// <summary>
    /// Entry and exit flags shared by all state handlers; ChangeState raises exitState and each
    /// handler converts it into enterState.
    /// </summary>
    bool enterState, exitState;
    VampireStates activeVampireState;
    /// <summary>
    /// State to resume after the takeDamage flinch ends.
    /// </summary>
    VampireStates lastVampireState;
    //GENEREL
    float betweenShotsTimer;
    float betweenBatSpawnTimer;

    Vector3 movementTargetPosition;
    float figure8MovementStep;
    /// <summary>
    /// Animation speed tracked by Figure8Movement and reapplied when movement resumes, because
    /// ChangeState sets anim.speed back to 1.
    /// </summary>
    float animationSpeedStep;

    enum ShootingDirection
    {
        down,
        left,
        right
    }
    /// <summary>
    /// Keeps one shoot state to a single projectile even while the animator stays in a hold state
    /// for several frames.
    /// </summary>
    bool shouldBeShooting;
    ShootingDirection shootingDirection;
    /// <summary>
    /// Last spawned projectile, destroyed by BeforeCameraSwipe.
    /// </summary>
    GameObject activeVampireProjectile;

    void Start()
    {
        boxCol = GetComponent<BoxCollider2D>();
        sprRen = vampireSpriterenderer;
        anim = vampireAnimator;
        startHealth = healthValue;
        startSpeed = movementSpeed;
        startPos = transform.position;
        // Called after startHealth is taken, because it copies startHealth back into healthValue.
        SetStartValues();

        batPool = new ObjectPool(batPrefab);
        batEnemies = new BatEnemy[maxAmountOfBatsToSpawn];
    }

    /// <summary>
    /// Puts the vampire back at the start of movement with its entry block pending and the bat
    /// timer full. The first bat then comes one full timeBetweenBatSpawn after movement resumes.
    /// </summary>
    void SetStartValues()
    {
        sprRen.enabled = true;
        figure8MovementStep = figure8MovementStartStep;
        enterState = true;
        exitState = false;
        healthValue = startHealth;
        activeVampireState = VampireStates.figure8Movement;
        lastVampireState = VampireStates.figure8Movement;
        betweenBatSpawnTimer = timeBetweenBatSpawn;
    }

    void Update()
    {
        switch (enemyState)
        {
            case EnemyStates.normal:
                VampireStateHandler();
                break;
            case EnemyStates.takeDamage:
                // takeDamage still runs the vampire handler, where DamageTakenChangeState sees it
                // and switches to the flinch state.
                VampireStateHandler();
                break;
            case EnemyStates.dead:
                DeathState();
                break;
            case EnemyStates.outsideCamera:
                // Off screen the vampire state machine pauses and its sound loop is turned off;
                // entering movement turns it on again.
                vampireSounds.active = false;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// idle has no case here, so that state does nothing.
    /// </summary>
    void VampireStateHandler()
    {
        switch (activeVampireState)
        {
            case VampireStates.figure8Movement:
                MoveAndAimState();
                break;
            case VampireStates.shoot:
                ShootState();
                break;
            case VampireStates.takeDamage:
                TakeDamageState();
                break;
        }
    }

    /// <summary>
    /// Does not run the new state's entry block itself; the caller clears exitState and sets
    /// enterState at the end of its own handler.
    /// </summary>
    void ChangeState(VampireStates newState)
    {
        if (debugStates)
        {
            Debug.Log("Going from" + activeVampireState);
            Debug.Log("Going to: " + newState);
        }

        anim.speed = 1;
        lastVampireState = activeVampireState;
        activeVampireState = newState;
        exitState = true;
    }

    void MoveAndAimState()
    {
        if (enterState)
        {
            enterState = false;
            // The shot timer restarts on each entry, so after a shot or a hit a full
            // timeBetweenShots passes before the next check.
            betweenShotsTimer = timeBetweenShots;
            anim.ResetTrigger("GoBackToEntry");
            anim.speed = animationSpeedStep;
            vampireSounds.active = true;
        }
        betweenBatSpawnTimer -= Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        betweenShotsTimer -= Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

        // A bat attempt is made on each expiry even when all slots are busy, and the timer resets
        // either way.
        if (betweenBatSpawnTimer <= 0)
        {
            TryToSpawnBat();
            betweenBatSpawnTimer = timeBetweenBatSpawn;
        }
        Figure8Movement();

        // The call is made for its side effect; a pending hit takes priority over shooting this
        // frame.
        if (DamageTakenChangeState()) { }
        else if(betweenShotsTimer <= 0)
        {
            TryToShootPlayer();
        }

        if (exitState)
        {
            exitState = false;
            enterState = true;
        }
    }

    /// <summary>
    /// Fills at most one slot per call. The first empty slot spawns a new bat, and the first slot
    /// whose bat is dead, inactive or off-screen is deactivated and refilled from the pool.
    /// Example: slots [alive, dead, null] refill slot 1, while all slots holding living on-screen
    /// bats spawn nothing.
    /// </summary>
    void TryToSpawnBat()
    {

        for (int i = 0; i < batEnemies.Length; i++)
        {
            if (batEnemies[i] != null)
            {

                if (batEnemies[i].currentState == BatEnemy.BatStates.dead || batEnemies[i].enemyState == EnemyStates.dead || batEnemies[i].gameObject.activeSelf == false || batEnemies[i].enemyState == EnemyStates.outsideCamera)
                {
                    Debug.Log("Spawned bat through re-use");
                    batEnemies[i].gameObject.SetActive(false);
                    batEnemies[i] = batPool.SpawnObject(transform.position).GetComponent<BatEnemy>();
                    batEnemies[i].ResetBatForVampire();
                    break;
                }
            }
            else
            {
                Debug.Log("Spawned bat through spawn");
                batEnemies[i] = batPool.SpawnObject(transform.position).GetComponent<BatEnemy>();
                batEnemies[i].SetBatForVampire();
                // Body two orders below the vampire and pupil one below, so both draw behind the
                // vampire and the pupil over the body.
                batEnemies[i].sprRen.sortingOrder = vampireSpriterenderer.sortingOrder - 2;
                batEnemies[i].pupilSprite.sortingOrder = vampireSpriterenderer.sortingOrder - 1;
                break;
            }
        }
    }

    void TryToShootPlayer()
    {
        // Linecast 50 units straight down on the Player layer; the hit must also carry a
        // pl_Movement component.
        RaycastHit2D hit = Physics2D.Linecast(transform.position, new Vector2(transform.position.x, transform.position.y - 50), LayerMask.GetMask("Player"));
        if (hit.collider != null)
        {
            if(hit.collider.gameObject.GetComponent<pl_Movement>() != null)
            {
                ChangeState(VampireStates.shoot);
                shootingDirection = ShootingDirection.down;
                vampireAnimator.SetTrigger("ShootNormal");
            }
        }
    }

    void Figure8Movement()
    {
        // With the vertical swing of about 3.75 units, only the lowest parts of the loops fall
        // below startPos.y - 2.5. There the vampire slows by 0.05 per frame and its animation
        // speeds up towards 2; elsewhere both drift back.
        if (movementTargetPosition.y < startPos.y - 2.5f)
        {
            if (movementSpeed >= lowerMovementSpeed)
            {
                movementSpeed -= 0.05f;
                if (anim.speed < 2)
                {
                    animationSpeedStep = anim.speed += 0.05f;
                }
            }
        }
        else
        {
            if (movementSpeed <= startSpeed)
            {
                movementSpeed += 0.05f;
                if (anim.speed > 1)
                {
                    animationSpeedStep = anim.speed -= 0.05f;
                }
            }
        }

        figure8MovementStep += Time.deltaTime * movementSpeed * pl_MagicCircle.instance.slowdownGlobalTimer;
        float xCord = Mathf.Cos(figure8MovementStep) * figure8MovementScale.x;
        float yCord = (Mathf.Sin(2 * figure8MovementStep) / 2) * figure8MovementScale.y;

        movementTargetPosition = new Vector3(startPos.x + xCord, startPos.y + yCord, 0);

        transform.position = movementTargetPosition;
    }

    /// <summary>
    /// Entry mirrors the sprite for left shots and arms the single-shot guard. The projectile fires
    /// once the animator reaches either hold state, and the state ends when the animator is back in
    /// VampireFlying, so its timing comes from the animator's transitions.
    /// </summary>
    void ShootState()
    {
        if (enterState)
        {
            if(shootingDirection == ShootingDirection.left)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
            shouldBeShooting = false;
            enterState = false;
        }
        if (DamageTakenChangeState()) { }
        else
        {
            if (!shouldBeShooting && (vampireAnimator.GetCurrentAnimatorStateInfo(0).IsName("VampireShootStay") || vampireAnimator.GetCurrentAnimatorStateInfo(0).IsName("VampireShootSideStay")))
            {
                Shoot();

                vampireAnimator.SetTrigger("Movement");
                shouldBeShooting = true;
            }
            else if (vampireAnimator.GetCurrentAnimatorStateInfo(0).IsName("VampireFlying"))
            {
                ChangeState(VampireStates.figure8Movement);
            }
        }

        if (exitState)
        {
            // Restores the facing that entry may have flipped.
            transform.localScale = new Vector3(1, 1, 1);
            exitState = false;
            enterState = true;
        }
    }

    /// <summary>
    /// The direction is written on the template's VampireProjectile before Instantiate so the clone
    /// starts with it; side shots use the side spawn point.
    /// </summary>
    void Shoot()
    {
        switch(shootingDirection)
        {
            case ShootingDirection.down:
                vampireProjectileD.GetComponent<VampireProjectile>().direction = VampireProjectile.Direction.down;
                activeVampireProjectile = Instantiate(vampireProjectileD, bulletSpawnPosition.transform.position, bulletSpawnPosition.transform.rotation);
                break;
            case ShootingDirection.left:
                vampireProjectileD.GetComponent<VampireProjectile>().direction = VampireProjectile.Direction.left;
                activeVampireProjectile = Instantiate(vampireProjectileD, bulletSpawnSidePosition.transform.position, bulletSpawnSidePosition.transform.rotation);
                break;
            case ShootingDirection.right:
                vampireProjectileD.GetComponent<VampireProjectile>().direction = VampireProjectile.Direction.right;
                activeVampireProjectile = Instantiate(vampireProjectileD, bulletSpawnSidePosition.transform.position, bulletSpawnSidePosition.transform.rotation);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Entry makes the vampire invincible, disables its hit box and starts the TakeDamage
    /// animation. On later frames, once the animator is no longer in VampireTakeDamage, the base
    /// state goes back to normal and the previous vampire state resumes.
    /// </summary>
    void TakeDamageState()
    {
        if (enterState)
        {
            invincible = true;
            enemyHitBox.enabled = false;
            vampireAnimator.SetTrigger("TakeDamage");
            enterState = false;
        }
        else if (!vampireAnimator.GetCurrentAnimatorStateInfo(0).IsName("VampireTakeDamage"))
        {
            enemyState = EnemyStates.normal;
            ChangeState(lastVampireState);
        }

        if (exitState)
        {
            // With health at 0 the hit box stays off and invincibility stays on.
            if(healthValue != 0)
            {
                StartCoroutine(InvisibleDelay());
            }
            exitState = false;
            enterState = true;

        }
    }

    /// <summary>
    /// Keeps the vampire unhittable for extraInvisibleTime after the flinch ends.
    /// </summary>
    IEnumerator InvisibleDelay()
    {
        yield return new WaitForSeconds(extraInvisibleTime);
        enemyHitBox.enabled = true;
        invincible = false;
        yield return null;
    }

    /// <summary>
    /// Checked by the movement and shoot states each frame; true means the switch to takeDamage has
    /// just been made.
    /// </summary>
    bool DamageTakenChangeState()
    {
        if (enemyState == EnemyStates.takeDamage)
        {
            ChangeState(VampireStates.takeDamage);
            return true;
        }
        else
        {
            return false;
        }
    }

    void DeathState()
    {
        // Both colliders are turned off so the dead vampire no longer registers hits.
        if (boxCol.enabled == true || enemyHitBox.enabled == true)
        {
            boxCol.enabled = false;
            enemyHitBox.enabled = false;
        }
    }
    /// <summary>
    /// Resets flight, health and state, and rewinds the animator with GoBackToEntry, which is
    /// cleared again on movement entry. It also hides every spawned bat and rechecks camera
    /// visibility.
    /// </summary>
    public void AfterCameraSwipe()
    {
        vampireSounds.active = false;
        SetStartValues();
        figure8MovementStep = figure8MovementStartStep;
        animationSpeedStep = 1;
        anim.SetTrigger("GoBackToEntry");
        for (int i = 0; i < batEnemies.Length; i++)
        {
            if(batEnemies[i] != null)
            {
                batEnemies[i].gameObject.SetActive(false);
            }
        }
        CheckIfInsideCamera();
    }

    /// <summary>
    /// Marking bats outsideCamera lets TryToSpawnBat treat their slots as free for reuse.
    /// </summary>
    public void BeforeCameraSwipe()
    {
        Destroy(activeVampireProjectile);
        for (int i = 0; i < batEnemies.Length; i++)
        {
            if (batEnemies[i] != null)
            {
                batEnemies[i].enemyState = EnemyBaseManager.EnemyStates.outsideCamera;
            }
        }
    }
    public void PlayFlapSound()
    {

    }
}
