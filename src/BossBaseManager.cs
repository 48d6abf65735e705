/*
 * Tracks a boss's health and handles its death. ReceiveDamage ignores hits while invincible or
 * already in the takeDamage state; otherwise it records the attack type, subtracts damage and
 * calls Die once health reaches zero, unless vicarProtector or ignoreDeath is set. Die disables
 * colliders, shows the explosion, plays audio, stops music and may grant an achievement. The boss
 * item spawns two seconds later through a coroutine, started either by Die or by
 * StartSpawnBossItemCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossBaseManager : MonoBehaviour
{
    public float movementSpeed;
    [Header("Base Boss Variables")]
    public int healthValue = 1;
    public int damageValue = 1;
    public AudioFiles takeDamageAudio;
    public AudioFiles explodeAudio;
    public SpriteRenderer sprRen;
    public Animator anim;
    public bool invincible;
    public bool vicarProtector;
    public bool ignoreDeath;
    public BossStates bossState;

    [Space]
    public GameObject bossItem;         
    public Transform bossSpawnPos;      
    public GameObject bossExplode;      
    /// <summary>
    /// When false, the item spawns only when StartSpawnBossItemCoroutine is called.
    /// </summary>
    [SerializeField] protected bool spawnBossItemDirectlyOnDeath = true;
    [SerializeField] protected BossDeathSlowDown bossDeathSlowDown;

    Vector2 spawnPos;

    List<string> attackTypeList = new List<string>();

    GameObject explosionObject;

    public EventBase eventOnPickupToBePlacedOnBossItem;

    private int orbAttacksIndex;

    public AudioSource postBossSong;

    public enum BossStates
    {
        normal,
        takeDamage,
        dead
    }
    private void Awake()
    {
        // Created up front at the boss position; Die recreates it only if it has since been
        // destroyed.
        explosionObject = Instantiate(bossExplode, transform.position, Quaternion.identity);
    }
    public void ReceiveDamage(int damage, string attackType)
    {
        if (invincible)
            return;

        // Hits in this state change neither health nor the recorded attack list.
        if (bossState == BossStates.takeDamage)
            return;

        attackTypeList.Add(attackType);

        healthValue -= damage;
        pl_AttackMagic.instance.CheckBossPacifistFailed(this);
        // With vicarProtector or ignoreDeath set, health may drop to zero or below and the hit
        // still counts as ordinary damage.
        if (healthValue <= 0 && vicarProtector == false && ignoreDeath == false)
        {
            Die();
        }
        else
        {
            SoundEffectManager.instance.PlaySound(takeDamageAudio, SettingsManager.instance.soundEffectVolume);
            bossState = BossStates.takeDamage;
        }
    }
    public void Die()
    {
        if (vicarProtector)
            return;
        if (ignoreDeath)
            return;

        bossState = BossStates.dead;

        if(GetComponent<BoxCollider2D>() != null)
        {
            GetComponent<BoxCollider2D>().enabled = false;
        }
        if (GetComponent<CircleCollider2D>() != null)
        {
            GetComponent<CircleCollider2D>().enabled = false;
        }

        if (spawnBossItemDirectlyOnDeath)
            StartCoroutine(SpawnBossItem());

        if (explosionObject == null)
        {
            explosionObject = Instantiate(bossExplode);
        }

        explosionObject.transform.position = transform.position;

        explosionObject.SetActive(true);

        if(bossDeathSlowDown != null)
            Instantiate(bossDeathSlowDown);

        SoundEffectManager.instance.PlaySound(explodeAudio, SettingsManager.instance.soundEffectVolume);
        BossManager.instance.CheckAchievement();
        MusicManager.instance.StopMusic();

        if (postBossSong != null)
            postBossSong.Play();

        for (int i = 0; i < attackTypeList.Count; i++)
        {
            if (attackTypeList[i] == "AttackOrbs")
            {
                orbAttacksIndex++;
            }
        }

        // Grants the achievement only when every recorded hit was AttackOrbs, e.g. 3 of 3 passes
        // and 2 of 3 fails; with no hits recorded both counts are zero, so it is also granted.
        if (orbAttacksIndex == attackTypeList.Count)
        {
            PlatformScript.instance.RewardAchievement("BossAttackAbility");
        }
    }
    public void StartSpawnBossItemCoroutine()
    {
        if (!spawnBossItemDirectlyOnDeath)
            StartCoroutine(SpawnBossItem());
    }

    IEnumerator SpawnBossItem()
    {
        // Deactivating the boss during this wait would stop the coroutine, so it is hidden only at
        // the end.
        yield return new WaitForSeconds(2);

        if (bossSpawnPos == null)
        {
            // Without a spawn transform the item appears 4 units above the boss, e.g. (10, 2)
            // gives (10, 6).
            spawnPos = new Vector2(transform.position.x, transform.position.y + 4);
        }
        else
        {
            spawnPos = bossSpawnPos.position;
        }       
        GameObject go = Instantiate(bossItem, spawnPos, Quaternion.identity);


        if (eventOnPickupToBePlacedOnBossItem != null)
        {
            if (go.GetComponent<BossItemPickup>())
            {
                // Root component first, then children.
                go.GetComponent<BossItemPickup>().eventOnPickup = eventOnPickupToBePlacedOnBossItem;
            }
            else if (go.GetComponentInChildren<BossItemPickup>())
            {
                go.GetComponentInChildren<BossItemPickup>().eventOnPickup = eventOnPickupToBePlacedOnBossItem;
            }
            else
            {
                Debug.Log("Couldn't put event on boss item");
            }
        }

        gameObject.SetActive(false);
    }
}
