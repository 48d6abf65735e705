/*
 * Runs a flying boss as a per-frame state machine. Update switches on the base class's bossState
 * and, while it is normal, on myState, calling one routine per state that moves the knight, fires
 * pooled EnergyOrb projectiles or sets animator triggers. Each routine calls StateUpdated so its
 * entry step runs once when myState changes. Several routines share timer and targetPosition, so
 * whatever one leaves behind is what the next one starts from. Damage checks set a flag that
 * UpdatePhase turns into a harder phase, with faster orbs and more ground blocks broken by the
 * next smash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class ChainKnightBoss : BossBaseManager
{
    [Header("Chain Knight Variables")]
    #region Variables
    public GameObject projectile;
    public GameObject worldPointsHolder;
    public UnityEngine.UI.Image healthBar;
    public CKRoomGround bossRoomGround;
    public AudioFiles fireballAppearAudio;
    public AudioFiles fireballShootAudio;
    public AudioFiles landAudio;
    public AudioFiles flapAudio;
    public CKCloudTiles cloudTiles;
    public Transform[] flyPoints;
    public Transform orbSpawnPoint;
    public Transform groundPositionLeft;
    public Transform groundPositionRight;
    public Transform flyShootPositionLeft;
    public Transform flyShootPositionRight;
    public Transform roomCenterPosition;
    public EventBase screenShake;
    /// <summary>
    /// Shared per-state clock: Fly and FlyAttack count it up, SetupFlyShooting zeroes it, and
    /// SpawnOrbWall and FlyAttack reset it each time they fire.
    /// </summary>
    public float timer;
    /// <summary>
    /// Base dive speed; Smash multiplies it by smashAcceleration, which grows while the dive lasts.
    /// </summary>
    public float smashSpeed;
    #endregion

    private const string animTriggerLanding = "Landing";
    private const string animTriggerFlying = "Flying";
    private const string animTriggerShooting = "Shooting";
    private const string animTriggerSmashing = "Smashing";
    private const string animTriggerVulnerable = "Vulnerable";
    private const string animTriggerTakeDamage = "TakeDamage";
    private const string animTriggerCharging = "Charging";
    private const string animTriggerDie = "Die";

    [Header("Chain Knight Materials")]
    public Material normalMaterial;
    public Material hitMaterial;

    /// <summary>
    /// Starting health captured in AssignComponents; the phase thresholds and the health bar
    /// fraction are measured against it.
    /// </summary>
    private int maxHealth;
    private float smashAcceleration;
    private float flyTimer;

    /// <summary>
    /// Slot in energyOrbs for the next SpawnGroundWall call; it cycles 0, 1, 2.
    /// </summary>
    private int energyOrbIndex;

    /// <summary>
    /// Set by CheckShouldUpdatePhase when health crosses a threshold and consumed by UpdatePhase,
    /// so the phase only advances when UpdatePhase is called.
    /// </summary>
    private bool shouldUpdatePhase = false;
    private Vector2 localX;
    private Vector2 myPos;

    private Transform targetPosition;

    private ObjectPool objectPool;

    /// <summary>
    /// 1 when unflipped, -1 when flipped; UpdateFacing rewrites it every frame and SpawnOrbWall
    /// uses it to place the orb column behind the knight.
    /// </summary>
    private int facingDirection = 1;

    private Canvas canvas;

    /// <summary>
    /// Top index of the two orbs removed from the previous orb wall, so the next wall can try to
    /// put its gap elsewhere.
    /// </summary>
    private int lastDestroyed;

    /// <summary>
    /// Blocks the next smash removes; BreakGround zeroes it and UpdatePhase sets it to 4, so after
    /// the first smash a nonzero count is passed only after a phase change.
    /// </summary>
    private int blocksToBreak = 2;

    public enum ChainKnightState
    {
        land,
        fly,
        shootFlySetup,
        shootFlyFire,
        flyAttack,

        energyCharge,
        smash,

        vulnerable,
        takeDamage,
        dead,
    }

    /// <summary>
    /// Public, so it can be changed from outside this class; the routines also set it themselves on
    /// transitions.
    /// </summary>
    public ChainKnightState myState;
    
    /// <summary>
    /// Last state StateUpdated has seen; it lags myState until the first call after a change, which
    /// is how entry steps are detected.
    /// </summary>
    private ChainKnightState currentState;

    /// <summary>
    /// Holds the orbs of the current ground wall, indexed by energyOrbIndex.
    /// </summary>
    GameObject[] energyOrbs = new GameObject[3];

    public enum ChainKnightPhaseState
    {
        first,
        second,
        third
    }

    public ChainKnightPhaseState phaseState;

    /// <summary>
    /// Components must be assigned before DetachRoomObjects, which needs the canvas found there.
    /// </summary>
    private void Awake()
    {
        AssignComponents();
        DetachRoomObjects();

        invincible = false;

        UpdateFacing();
    }

    private void Reset()
    {
        bossRoomGround = GetComponentInChildren<CKRoomGround>();
        cloudTiles = GetComponentInChildren<CKCloudTiles>();
    }

    private void OnEnable()
    {
        canvas.enabled = true;
    }

    private void OnDisable()
    {
        canvas.enabled = false;
    }

    /// <summary>
    /// Finds the sprite renderer, animator and child canvas and builds the projectile pool; the
    /// canvas is hidden here, but OnEnable runs after Awake and shows it again while the knight is
    /// active.
    /// </summary>
    private void AssignComponents()
    {
        #region Component Assignment
        sprRen = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        objectPool = new ObjectPool(projectile, 18);
        canvas = GetComponentInChildren<Canvas>();
        canvas.enabled = false;
        maxHealth = healthValue;
        #endregion
    }

    /// <summary>
    /// Moves the world points, ground, cloud tiles and health canvas up to the knight's own parent,
    /// so they no longer inherit the knight's position or the x flip UpdateFacing applies to its
    /// scale.
    /// </summary>
    private void DetachRoomObjects()
    {
        worldPointsHolder.transform.parent = transform.parent;
        bossRoomGround.transform.parent = transform.parent;
        cloudTiles.transform.parent = transform.parent;
        canvas.transform.parent = transform.parent;
    }

    private void Update()
    {
        UpdateFacing();
        anim.SetBool(animTriggerCharging, false);
        switch (bossState)
        {
            case (BossStates.normal):
                {
                    switch (myState)
                    {
                        case ChainKnightState.land:
                            Land();
                            break;

                        case ChainKnightState.fly:
                            Fly();
                            break;

                        case ChainKnightState.shootFlySetup:
                            SetupFlyShooting();
                            break;

                        case ChainKnightState.shootFlyFire:
                            SpawnOrbWall();
                            break;

                        case ChainKnightState.flyAttack:
                            FlyAttack();
                            break;

                        case ChainKnightState.energyCharge:
                            ChargeEnergyOrb();
                            break;

                        case ChainKnightState.smash:
                            Smash();
                            break;

                        case ChainKnightState.vulnerable:
                            Vulnerable();
                            break;

                        case ChainKnightState.takeDamage:
                            break;

                        case ChainKnightState.dead:
                            // Die and the achievement run only on the first frame spent in the
                            // dead state.
                            if (StateUpdated())
                            {
                                anim.SetTrigger(animTriggerDie);
                                Die();
                                PlatformScript.instance.RewardAchievement("KilledChainKnight");
                            }
                            break;
                    }
                    break;
                }
            case (BossStates.takeDamage):
                {
                    // Returning to normal at once means this branch runs for a single frame per
                    // hit.
                    bossState = BossStates.normal;
                    CheckShouldUpdatePhase();

                    // At zero or below, the bar is drawn empty, the knight enters its dead state
                    // and the canvas is hidden; otherwise the hit flash starts, which also makes
                    // the knight invincible while it lasts.
                    if (healthValue <= 0)
                    {
                        UpdateHealthBar();
                        myState = ChainKnightState.dead;
                        canvas.enabled = false;
                    }
                    else
                    {

                        StartCoroutine(HitFlash());
                        UpdateHealthBar();
                    }
                    break;
                }
            case (BossStates.dead):
                {
                    UpdateHealthBar();
                    // A kill through the base class's Die lands here: the knight's own death step runs once.
                    myState = ChainKnightState.dead;
                    // True only if myState was not already dead when this branch ran.
                    if (StateUpdated())
                    {
                        anim.SetTrigger(animTriggerDie);
                        PlatformScript.instance.RewardAchievement("KilledChainKnight");
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Flags a phase change once health drops below two-thirds (first phase) or one-third (second
    /// phase) of maxHealth; with maxHealth 30 the marks are 19.8 and 9.9, so 19 and 9 are the first
    /// values that qualify. Only the current phase's mark is tested, so a hit past both marks
    /// advances one phase, and the second advance waits for a later hit.
    /// </summary>
    private void CheckShouldUpdatePhase()
    {
        if (phaseState == ChainKnightPhaseState.first && healthValue < (maxHealth * 0.66f))
        {
            shouldUpdatePhase = true;
        }
        else if (phaseState == ChainKnightPhaseState.second && healthValue < (maxHealth * 0.33f))
        {
            shouldUpdatePhase = true;
        }
    }
    private void UpdateHealthBar()
    {
        // Both sides are cast to float so the fill is a 0 to 1 fraction rather than integer
        // division; 15 of 30 gives 0.5.
        healthBar.fillAmount = (float)healthValue / (float)maxHealth;
    }

    /// <summary>
    /// Does nothing unless a phase change was flagged, and clears the flag before switching.
    /// </summary>
    public void UpdatePhase()
    {
        if (shouldUpdatePhase)
        {
            shouldUpdatePhase = false;
        }
        else
        {
            return;
        }
        switch (phaseState)
        {
            case ChainKnightPhaseState.first:
                phaseState = ChainKnightPhaseState.second;
                // Each advance also makes the next smash break four blocks.
                blocksToBreak = 4;
                break;

            case ChainKnightPhaseState.second:
                phaseState = ChainKnightPhaseState.third;
                blocksToBreak = 4;
                break;

            case ChainKnightPhaseState.third:
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Rebuilds scale and facingDirection from scratch each frame: x scale and facingDirection
    /// become -1 when the knight is right of the player during flyAttack, or right of the room
    /// center otherwise.
    /// </summary>
    private void UpdateFacing()
    {
        Vector2 localScale = new Vector2(1, 1);
        facingDirection = 1;

        if (myState == ChainKnightState.flyAttack)
        {
            if (transform.position.x > pl_Movement.instance.transform.position.x)
            {
                localScale = new Vector2(-1, 1);
                facingDirection = -1;
            }
        }
        else if (transform.position.x > roomCenterPosition.position.x)
        {
            localScale = new Vector2(-1, 1);
            facingDirection = -1;
        }

        transform.localScale = localScale;
    }

    public void Fly()
    {
        if (StateUpdated())
        {
            anim.SetTrigger(animTriggerFlying);

            if (transform.position.x > roomCenterPosition.position.x)
            {
                targetPosition = flyPoints[1];
            }
            else
            {
                targetPosition = flyPoints[0];
            }
        }
        timer += Time.deltaTime;

        // Recomputed every frame, overriding the entry choice: any x above the center minus 5
        // heads for flyPoints[1], anything at or left of that heads for flyPoints[0]; with the
        // center at x 0, a knight at x -3 heads for flyPoints[1].
        if (transform.position.x > roomCenterPosition.position.x - 5)
        {
            targetPosition = flyPoints[1];
        }
        else if (transform.position.x < roomCenterPosition.position.x + 5)
        {
            targetPosition = flyPoints[0];
        }

        // MoveTowards caps the step at movementSpeed times frame time and stops exactly on the
        // target.
        transform.position = Vector2.MoveTowards(transform.position, targetPosition.position, Time.deltaTime * movementSpeed);
    }

    /// <summary>
    /// Runs every frame until a shooting point is reached: it keeps both timers at zero, picks the
    /// left or right point by the knight's side of the room center only if neither is already the
    /// target, and moves there; on arrival it plays the appear sound, shows the cloud tiles and
    /// hands over to shootFlyFire.
    /// </summary>
    public void SetupFlyShooting()
    {
        timer = 0;
        flyTimer = 0;

        if (targetPosition != flyShootPositionLeft && targetPosition != flyShootPositionRight)
        {
            if (transform.position.x < roomCenterPosition.position.x)
            {
                targetPosition = flyShootPositionLeft;
            }
            else
            {
                targetPosition = flyShootPositionRight;
            }
        }
        transform.position = Vector2.MoveTowards(transform.position, targetPosition.position, Time.deltaTime * movementSpeed);

        // Arrival can be tested by equality because MoveTowards lands on the target rather than
        // stepping past it.
        if (transform.position == targetPosition.position)
        {
            SoundEffectManager.instance.PlaySound(fireballAppearAudio, SettingsManager.instance.soundEffectVolume);
            myState = ChainKnightState.shootFlyFire;
            cloudTiles.ShowTiles();
        }
    }

    /// <summary>
    /// Bobs the knight up to 5 units above and below its shooting point along a sine of flyTimer,
    /// and every 0.5 s fires one pooled orb rightward from the left point or leftward from the
    /// right one.
    /// </summary>
    void FlyShooting()
    {
        if (StateUpdated())
        {
            anim.SetTrigger(animTriggerShooting);
        }
        flyTimer += Time.deltaTime;
        timer += Time.deltaTime;

        transform.position = targetPosition.position + (Vector3.up * Mathf.Sin(flyTimer) * 5);

        if (timer > 0.5f)
        {
            timer = 0;
            EnergyOrb energyOrb = objectPool.SpawnObject(orbSpawnPoint.transform.position).GetComponent<EnergyOrb>();
            if (targetPosition == flyShootPositionLeft)
            {
                energyOrb.facing = 1;
            }
            else
            {
                energyOrb.facing = -1;
            }
            energyOrb.launchTime = 0;
            energyOrb.myState = EnergyOrb.OrbState.shooting;
        }
    }

    /// <summary>
    /// Every second fires a vertical wall of 8 orbs toward the far side of the room, then removes
    /// two adjacent orbs to leave a gap.
    /// </summary>
    public void SpawnOrbWall()
    {
        if (StateUpdated())
        {
            anim.SetTrigger(animTriggerShooting);
        }
        timer += Time.deltaTime;
        int direction = 1;
        if (transform.position.x > roomCenterPosition.position.x)
        {
            direction = -1;
        }

        if (timer > 1)
        {
            timer = 0f;
            GameObject[] tempOrbs = new GameObject[8];
            SoundEffectManager.instance.PlaySound(fireballShootAudio, SettingsManager.instance.soundEffectVolume);
            int chosenDestroyed = 0;
            // Draws 3, 4 or 5 (the int overload's maximum is exclusive) and redraws up to five
            // times to differ from the previous wall; if all five draws match it, the same gap is
            // reused.
            for (int i = 0; i < 5; i++)
            {
                chosenDestroyed = Random.Range(3, 6);
                if (chosenDestroyed != lastDestroyed)
                {
                    break;
                }
            }
            lastDestroyed = chosenDestroyed;
            for (int i = 0; i < 8; i++)
            {
                // The column starts 6.5 units below the spawn point and 6 units behind the knight,
                // with orbs 2 units apart, so orb 7 sits 7.5 units above the spawn point.
                tempOrbs[i] = objectPool.SpawnObject(orbSpawnPoint.transform.position + (Vector3.down * 6.5f) + (Vector3.left * 6 * facingDirection) + (Vector3.up * 2 * i));
                EnergyOrb energyOrb = tempOrbs[i].GetComponent<EnergyOrb>();
                energyOrb.facing = direction;

                switch (phaseState)
                {
                    case ChainKnightPhaseState.first:
                        energyOrb.movementSpeed = 10;
                        break;

                    case ChainKnightPhaseState.second:
                        energyOrb.movementSpeed = 11;

                        break;

                    case ChainKnightPhaseState.third:
                        energyOrb.movementSpeed = 11.5f;
                        break;
                }
            }
            // Deactivates orbs chosenDestroyed and chosenDestroyed - 1; a draw of 4 removes orbs 3
            // and 4, which sit 0.5 below and 1.5 above the spawn point.
            for (int i = 0; i < 2; i++)
            {
                tempOrbs[(chosenDestroyed - i)].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shuttles between the two fly points at half speed, turning back within 0.05 units of the
    /// current one, and every second fires one orb with targetZoe set at speed 10; with no target
    /// yet it starts toward flyPoints[1].
    /// </summary>
    void FlyAttack()
    {
        if (StateUpdated())
        {
            anim.SetTrigger(animTriggerShooting);
            if (targetPosition == null)
            {
                targetPosition = flyPoints[1];
            }
        }
        timer += Time.deltaTime;

        if (Vector2.Distance(transform.position, targetPosition.position) < 0.05f)
        {
            if (targetPosition == flyPoints[0])
            {
                targetPosition = flyPoints[1];
            }
            else
            {
                targetPosition = flyPoints[0];
            }
        }

        transform.position = Vector2.MoveTowards(transform.position, targetPosition.position, Time.deltaTime * (movementSpeed / 2));

        if (timer > 1)
        {
            timer = 0;
            EnergyOrb energyOrb = objectPool.SpawnObject(orbSpawnPoint.transform.position).GetComponent<EnergyOrb>();
            SoundEffectManager.instance.PlaySound(fireballShootAudio, SettingsManager.instance.soundEffectVolume);

            energyOrb.targetZoe = true;
            energyOrb.launchTime = 0;
            energyOrb.movementSpeed = 10;
            energyOrb.myState = EnergyOrb.OrbState.shooting;
        }
    }

    public void Land()
    {
        if (StateUpdated())
        {
            anim.SetTrigger(animTriggerLanding);
        }
    }

    public void ChargeEnergyOrb()
    {
        if (StateUpdated())
        {
            anim.SetTrigger(animTriggerCharging);
        }
    }

    /// <summary>
    /// Each call adds one orb to a three-orb column 1.1 units apart (0, 1.1 and 2.2 above the spawn
    /// point), aimed away from the knight's side of the room; only the first orb of a column is
    /// told to play its sound, and the index wraps to 0 after the third.
    /// </summary>
    public void SpawnGroundWall()
    {
        energyOrbs[energyOrbIndex] = objectPool.SpawnObject(orbSpawnPoint.transform.position + (Vector3.up * 1.1f * energyOrbIndex));
        GameObject energyOrb = energyOrbs[energyOrbIndex];
        EnergyOrb energyOrbScript = energyOrb.GetComponent<EnergyOrb>();

        switch (phaseState)
        {
            case ChainKnightPhaseState.first:
                energyOrbScript.movementSpeed = 15;
                break;

            case ChainKnightPhaseState.second:
                energyOrbScript.movementSpeed = 16;

                break;

            case ChainKnightPhaseState.third:
                energyOrbScript.movementSpeed = 17;
                break;
        }

        if (transform.position.x > roomCenterPosition.position.x)
        {
            energyOrbScript.facing = -1;
        }
        else
        {
            energyOrbScript.facing = 1;
        }
        energyOrbScript.launchTime = 1;

        if (energyOrbIndex == 0)
        {
            energyOrbScript.shouldPlaySound = true;
        }

        energyOrbIndex++;
        if (energyOrbIndex >= 3)
        {
            energyOrbIndex = 0;
        }

    }

    /// <summary>
    /// Dives to the ground point on the knight's side, chosen once per dive because the target is
    /// only replaced when it is neither ground point; speed is smashSpeed times smashAcceleration,
    /// which rises by 2 per second, so after 0.5 s the dive moves at smashSpeed.
    /// </summary>
    public void Smash()
    {
        if (StateUpdated())
        {
            anim.SetTrigger(animTriggerSmashing);
        }
        if (targetPosition != groundPositionLeft && targetPosition != groundPositionRight)
        {
            if (transform.position.x < roomCenterPosition.position.x)
            {
                targetPosition = groundPositionLeft;
            }
            else
            {
                targetPosition = groundPositionRight;
            }
        }

        smashAcceleration += Time.deltaTime * 2;
        // Aims one unit below the ground point; HitGround then snaps the knight back onto the
        // point itself.
        transform.position = Vector2.MoveTowards(transform.position, targetPosition.position + Vector3.down, Time.deltaTime * smashSpeed * smashAcceleration);

        // On landing: sound, screen shake, ground break, half a second of controller vibration,
        // then the vulnerable state, in which contact damage is off.
        if (HitGround())
        {
            SoundEffectManager.instance.PlaySound(landAudio, SettingsManager.instance.soundEffectVolume);
            screenShake.Trigger();
            BreakGround();
            PlatformScript.instance.VibrateController(SettingsManager.instance.vibrationVolume, 0.5f);
            myState = ChainKnightState.vulnerable;
            
        }
    }

    /// <summary>
    /// Removes the pending number of blocks, hides the cloud tiles shown before the orb wall and
    /// zeroes the count.
    /// </summary>
    private void BreakGround()
    {
        bossRoomGround.RemoveRandomBlock(blocksToBreak);
        cloudTiles.HideTiles();
        blocksToBreak = 0;
    }

    /// <summary>
    /// Landing is judged against the left ground point's height for both sides; on landing it also
    /// resets smashAcceleration so the next dive starts slow.
    /// </summary>
    public bool HitGround()
    {
        if (transform.position.y <= groundPositionLeft.position.y)
        {
            
            transform.position = targetPosition.position;
            smashAcceleration = 0;
            return true;
        }
        return false;
    }
    public void Vulnerable()
    {
        if (StateUpdated())
        {
            anim.SetTrigger(animTriggerVulnerable);
        }
    }
    /// <summary>
    /// Edge detector: true on the first call after myState changes, false after that; all routines
    /// share it, so only the first caller in a new state sees true.
    /// </summary>
    private bool StateUpdated()
    {
        if (currentState != myState)
        {
            currentState = myState;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Swaps between hit and normal material four times at 0.15 s per swap, 1.2 s in all, with
    /// invincible set throughout.
    /// </summary>
    public IEnumerator HitFlash()
    {
        invincible = true;
        for (int i = 0; i < 4; i++)
        {
            sprRen.material = hitMaterial;
            yield return new WaitForSeconds(0.15f);
            sprRen.material = normalMaterial;
            yield return new WaitForSeconds(0.15f);
        }
        invincible = false;
    }
    public void PlayChargeSound()
    {
        SoundEffectManager.instance.PlaySound(fireballAppearAudio, SettingsManager.instance.soundEffectVolume);
    }

    public void PlayFlapSound()
    {
        SoundEffectManager.instance.PlaySound(flapAudio, SettingsManager.instance.soundEffectVolume);
    }

    /// <summary>
    /// Called every physics step while the overlap lasts, so a layer 11 collider keeps dealing
    /// damageValue to the player unless the player is at zero health or the knight is vulnerable.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            if (pl_Health.instance.healthValue > 0 && myState != ChainKnightState.vulnerable)
            {
                pl_Health.instance.TakeDamage(damageValue);
            }
        }
    }
}
