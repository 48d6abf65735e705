using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class TentacleProjectileSpawner : MonoBehaviour
{
    public bool fireProjectiles;
    public GameObject projectile;

    private ObjectPool objectPool;
    private TentacleBoss boss;
    private bool attacking;
    public projectilePattern pattern;


    // Grabs the boss the tentacle belongs too
    private void Awake()
    {
        boss = GetComponentInParent<TentacleBoss>();
        // Pool of 20 projectiles; up to 16 are spawned per pattern.
        objectPool = new ObjectPool(projectile, 20);
    }

    // Disables the spawner when starting
    void Start()
    {
        // Stays off until SetupForProjectiles turns it on.
        enabled = false;
    }

    // Starts a random projectile pattern when the boss is hit during the projectile attack
    void Update()
    {
        // Ignores hits while a pattern is still running, so patterns never overlap.
        if (attacking) return;

        if (boss.bossState   != BossBaseManager.BossStates.takeDamage) return;

        if (boss.tentacleState == TentacleBoss.TentacleStates.Projectile) {
            // The integer overload excludes the upper bound, so any value of the enum can be
            // drawn.
            pattern = (projectilePattern) Random.Range(0, System.Enum.GetNames(typeof(projectilePattern)).Length);
            attacking = true;
            fireProjectiles = true;
        
        }

        if(fireProjectiles) {
            boss.skeleton.anim.ResetTrigger("Projectile");
            boss.skeleton.anim.SetTrigger("ProjectileAttack");
            // Holds off the orb in TentacleMovement until the pattern resets the cooldown.
            boss.movement.attackCooldown = -10;
            // The delay lets the skeleton attack animation start before shots begin.
            Invoke("StartPattern", 1.5f);
            fireProjectiles = false;
        }
    }

    public enum projectilePattern
    {
        wave,
        circle
    }

    // Calls the correct pattern for the spawner to use and start the coroutine
    public void StartPattern()
    {
        switch (pattern) {
            case projectilePattern.wave:
                StartCoroutine(WavePattern());
                break;
            case projectilePattern.circle:
                StartCoroutine(CirclePattern());
                break;
            default:
                break;
        }
    }

    // Creates a wave projectile pattern for the enemy to do
    private IEnumerator WavePattern()
    {
        // Starts at -10 degrees so the first step of +10 lines the first shot up with zero.
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -10));

        yield return null;

        //Spawn projectile moving along a wave pattern
        for (int i = 0; i < 2; i++) {
            for (int j = 0; j < 4; j++) {
                transform.Rotate(Vector3.forward * 10);
                SoundEffectManager.instance.PlaySound(boss.projectilesound, SettingsManager.instance.soundEffectVolume);
                objectPool.SpawnObject(transform.position).transform.rotation = transform.rotation;
                yield return new WaitForSeconds(0.25f);
            }
            for (int j = 0; j < 4; j++) { 
                transform.Rotate(Vector3.forward * -10);
                SoundEffectManager.instance.PlaySound(boss.projectilesound, SettingsManager.instance.soundEffectVolume);
                objectPool.SpawnObject(transform.position).transform.rotation = transform.rotation;
                yield return new WaitForSeconds(0.25f);
            }
        }

        ResetSpawner();
    }

    // Creates a circle projectile pattern for the enemy to do
    private IEnumerator CirclePattern()
    {
        // From -125 the 15 steps of 10 degrees sweep the shots out to +25.
        transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -125));

        yield return null;

        for(int i = 0; i < 15; i++) {
            transform.Rotate(Vector3.forward * 10);
            SoundEffectManager.instance.PlaySound(boss.projectilesound, SettingsManager.instance.soundEffectVolume);
            objectPool.SpawnObject(transform.position).transform.rotation = transform.rotation;
            yield return new WaitForSeconds(0.25f);
        }

        ResetSpawner();
    }

    // Resets the spawning projectile gameobject but keeps the reactions for the skeleton
    private void ResetSpawner()
    {
        fireProjectiles = false;
        attacking = false;
        transform.localRotation = Quaternion.Euler(Vector3.zero);
        boss.skeleton.anim.ResetTrigger("ProjectileAttack");
        boss.skeleton.anim.SetTrigger("Projectile");
        // Zero lets the orb fire again two seconds after the pattern ends.
        boss.movement.attackCooldown = 0;
    }
}
