/*
 * Attaches a feeder spawner to nearby ground, turning it to face away from a roof or a side wall.
 * Once its timer runs out while it is on screen, it plays a Shoot animation, and SpawnFeeder takes
 * the pooled FeederEnemy, aims it along spawnDirection and releases it. Awake builds a one-object
 * pool and fetches the feeder at once, so ResetFeeder always has an object to deactivate.
 * hasSpawned stops the timer and any further spawns until BeforeCameraSwipe resets the spawner,
 * and AfterCameraSwipe keeps a spawner standing in water out of play.
 */
using UnityEngine;

public class FeederEnemySpawner : EnemyBaseManager, IBeforeCameraSwipe, IAfterCameraSwipe
{
    #region Variables

    // layer masks
    private const string groundMask = "Ground";

    // animation triggers
    private const string animTriggerShoot = "Shoot";

    [Header("Feeder Spawner Variables")]

    // spawnable object
    public GameObject feederEnemy;

    // timer between spawns
    [HideInInspector]
    public float minRange, maxRange;

    private GameObject spawnedEnemy;
    private FeederEnemy spawnedFeeder;

    private bool hasSpawned;
    private float timer;

    // spawn direction
    private Vector3 spawnDirection = Vector3.up;
    private ObjectPool objectPool;

    #endregion

    private void Awake()
    {
        // grab components
        boxCol  = GetComponent<BoxCollider2D>();
        sprRen  = GetComponent<SpriteRenderer>();
        anim    = GetComponent<Animator>();

        // A pool of one means every spawn reuses the FeederEnemy fetched here.
        objectPool = new ObjectPool(feederEnemy, 1);
        spawnedEnemy = objectPool.SpawnObject();
        spawnedFeeder = spawnedEnemy.GetComponent<FeederEnemy>();

        FindOrientation();

        // set start position
        startPos = transform.position;
        startRotation = transform.rotation;

        CheckIfInsideCamera();

        if (glow == null)
        {
            glow = GetComponentInChildren<Glow>();
        }
    }

    // find where a feeder can spawn
    private void FindOrientation()
    {
        // if able to attach to roof or floor, then rotate the spawner 180 degrees and spawn downwards
        if (Physics2D.Raycast(transform.position + Vector3.up * .5f, Vector3.up, 1f, LayerMask.GetMask(groundMask)))
        {
            // Ground within 1 unit above a point half a unit over the spawner flips it upside down
            // so feeders launch downward.
            transform.Rotate(0, 0, 180);
            spawnDirection = Vector3.down;
            return;
        }

        else if (Physics2D.Raycast(transform.position + Vector3.up * .5f, Vector3.right, 1.3f, LayerMask.GetMask(groundMask)))
        {
            // Checks run in the order up, right, left, and only the first hit counts; ground
            // within 1.3 units to the right turns the spawner so feeders go left, away from it.
            transform.Rotate(0, 0, 90);
            spawnDirection = Vector3.left;
            return;
        }
        else if (Physics2D.Raycast(transform.position + Vector3.up * .5f, Vector3.left, 1.3f, LayerMask.GetMask(groundMask)))
        {
            transform.Rotate(0, 0, -90);
            spawnDirection = Vector3.right;
            return;
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (ignorePlayer)
        {
            return;
        }

        // Once a feeder is out, or while the spawner is off screen, the timer stops counting.
        if (hasSpawned || enemyState == EnemyStates.outsideCamera)
        {
            return;
        }
        timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        SpawnDelay();

        CheckIfInsideCamera();
    }

    public void SpawnFeeder()
    {
        // hasSpawned allows only one feeder per reset cycle; ResetFeeder clears it.
        if (hasSpawned || enemyState == EnemyStates.outsideCamera)
        {
            return;
        }

        hasSpawned = true;
        boxCol.enabled = false;

        // spawn feeder pod then play plopping animation
        spawnedEnemy = objectPool.SpawnObject(transform.position + spawnDirection * 0);
        spawnedEnemy.transform.rotation = transform.rotation;
        FeederEnemy feeder = spawnedEnemy.GetComponent<FeederEnemy>();
        feeder.enemyState = EnemyStates.normal;
        feeder.spawnDirection = spawnDirection;
        // Drawn one step behind the spawner until FeederEnemy.FinishedSpawning raises its order.
        feeder.sprRen.sortingOrder = sprRen.sortingOrder-1;
        spawnedEnemy.transform.parent = null;

        SoundEffectManager.instance.PlaySound(attackAudio, SettingsManager.instance.soundEffectVolume);
    }

    private void SpawnDelay()
    {
        // After the Shoot trigger the timer drops to -10, so it cannot reach 4 again for 14
        // seconds of scaled time. A timer reset to 1 by ResetFeeder fires Shoot after 3 seconds.
        if (timer >= 4)
        {
            anim.SetTrigger(animTriggerShoot);
            timer = -10;
        }
    }

    public void BeforeCameraSwipe()
    {
        ResetFeeder();
    }

    public void ResetFeeder()
    {
        hasSpawned = false;
        // A random starting value staggers spawners; a higher value shortens the wait before the
        // 4-second threshold.
        timer = Random.Range(minRange, maxRange);
        boxCol.enabled = true;
        spawnedEnemy.SetActive(false);
    }

    public void AfterCameraSwipe()
    {
        CheckIfInsideCamera();

        // Only on-screen spawners get a new random timer.
        if (enemyState != EnemyStates.outsideCamera)
        {
            timer = Random.Range(minRange, maxRange);
        }

        // A spawner in water is marked outside the camera, which stops both Update and SpawnFeeder
        // for it.
        if (IsUnderWater())
        {
            enemyState = EnemyStates.outsideCamera;
        }
    }

    private bool IsUnderWater()
    {
        bool res = false;
        // Tests the spawner's position against the Water layer; on a hit, both its sprite and its
        // glow are hidden.
        res |= Physics2D.Linecast(transform.position, transform.position, LayerMask.GetMask("Water"));

        if (res)
        {
            sprRen.enabled = false;
            glow.sprRen.enabled = false;
        }

        return res;
    }
}
