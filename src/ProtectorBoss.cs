/*
 * Runs one of several protector bosses through damage and death, leaving movement and attacks to
 * ProtectorMovement and ProtectorAttack. A hit runs TakeDamage once, then DamageCooldown flashes
 * the sprite until hitStunTime passes and returns bossState to normal. When a hit leaves a
 * protector that is not the last one below 1 health, it refills, fires deathEvent, moves the music
 * to the next phase and gets faster. The last protector's death shuts off its attacks and movement
 * and checks an achievement.
 */
using UnityEngine;

public class ProtectorBoss : BossBaseManager
{
    #region Variables
    public EventBase deathEvent;
    [Header("Protector Variables")]
    public ProtectorMovement movementManager;
    public ProtectorAttack attackManager;
    public UnityEngine.UI.Image healthBar;
    public SpriteRenderer spriteRenderer;
    public GameObject bodyHitbox;

    [Space]
    public float hitStunTime;
    /// <summary>
    /// When false, health below 1 refills the protector instead of ending the fight.
    /// </summary>
    public bool lastProtector;

    #region Sound Variables
    [Header("Protector Sounds")]
    public AudioFiles swingSound;
    public AudioFiles chargeSound;
    public AudioFiles projectileSound;
    public AudioFiles spinSound;
    public AudioFiles dashSound;
    public AudioFiles jumpSound;
    public AudioFiles landSound;
    public AudioFiles stepSound;
    #endregion

    #region Music Variables
    [Header("Protector Music")]
    public MusicFiles[] phases; 
    #endregion

    #region Materials
    [Header("Protector Materials")]
    public Material defaultMaterial;
    public Material hitMaterial; 
    #endregion

    #region Controllers
    [Header("Protector Controllers")]
    public AnimatorOverrideController redAnim;
    public AnimatorOverrideController greenAnim;
    public AnimatorOverrideController brownAnim;
    public AnimatorOverrideController blueAnim;

    [Header("Protector Sprite Controllers")]
    public AnimatorOverrideController redSpriteAnim;
    public AnimatorOverrideController greenSpriteAnim;
    public AnimatorOverrideController brownSpriteAnim;
    public AnimatorOverrideController blueSpriteAnim;
    #endregion

    private float takeDamageTimer;
    private int maxHealth;
    private bool damageTriggered;

    private bool dead;

    private bool triggeredSpecial;

    private Canvas canvas;

    private int currentPhase;

    #region Transforms
    [SerializeField]
    private Transform vicarCutsceneSpriteTransform;
    [SerializeField]
    private Transform vicarSpriteTransform;
    #endregion
    #endregion

    private void Awake()
    {
        anim = GetComponent<Animator>();
        maxHealth = healthValue;
        canvas = healthBar.canvas;
        // Moves the health bar's canvas to the boss's parent so it no longer follows the boss's
        // transform.
        canvas.transform.parent = transform.parent;
    }

    private void OnEnable()
    {
        canvas.enabled = true;
    }

    private void OnDisable()
    {
        canvas.enabled = false;
    }

    void Update()
    {
        switch (bossState)
        {
            case (BossStates.normal):
                {
                    break;
                }
            case (BossStates.takeDamage):
                {
                    TakeDamage();
                    DamageCooldown();
                    break;
                }
            case (BossStates.dead):
                {
                    // Attacks and movement are shut off every frame in this state, while the
                    // achievement check and deathEvent are latched by dead and run once.
                    if (lastProtector)
                    {
                        RemoveAttackControl();
                        DisableMovement();
                    }
                    if (!dead)
                    {
                        if (lastProtector)
                        {
                            BossManager.instance.CheckAchievement();
                        }
                        dead = true;
                        deathEvent.Trigger();
                    }
                    break;
                }
            default:
                break;
        }
    }

    private void DamageCooldown()
    {
        takeDamageTimer += Time.deltaTime;
        // The modulo splits the stun into 0.3 s cycles: hit material for the first 0.15 s of each,
        // default for the rest.
        if (takeDamageTimer % 0.3f < 0.15f)
        {
            spriteRenderer.material = hitMaterial;
        }
        else
        {
            spriteRenderer.material = defaultMaterial;
        }
        // When the stun ends, the state, timer, damage latch and material are all restored.
        if (takeDamageTimer > hitStunTime)
        {
            bossState = BossStates.normal;
            takeDamageTimer = 0;
            damageTriggered = false;
            spriteRenderer.material = defaultMaterial;
        }
    }

    public void TakeDamage()
    {
        // The latch makes this body run once per hit, although Update calls it on every frame of
        // the stun.
        if (!damageTriggered)
        {
            if(vicarCutsceneSpriteTransform != null)
            {
                vicarCutsceneSpriteTransform.position = vicarSpriteTransform.position;
            }
            healthBar.fillAmount = (float)healthValue / (float)maxHealth;

            damageTriggered = true;
            movementManager.fleeing = true;

            // Integer division: with maxHealth 16 the special fires at 8 or below, once per phase,
            // since a refill clears triggeredSpecial; a refill to 8 therefore sets it up to fire
            // on the next hit.
            if (healthValue <= maxHealth/2 && !triggeredSpecial)
            {
                attackManager.TriggerSpecialAttack();
                triggeredSpecial = true;
            }

            if(healthValue < 1 && !lastProtector)
            {
                healthValue = 8;
                healthBar.fillAmount = (float)healthValue / (float)maxHealth;
                deathEvent.Trigger();
                triggeredSpecial = false;
                // currentPhase rises before indexing, so the first refill plays phases[1],
                // starting at the current song's playback time.
                currentPhase++;
                if(phases !=null)
                {
                    MusicManager.instance.PlaySong(phases[currentPhase], MusicManager.instance.myAudioSource.time);
                }

                IncreaseDifficultyValues();
            }
        }
    }

    private void IncreaseDifficultyValues()
    {
        // Each refill adds 0.33 to speed and takes 0.33 off the attack cooldown.
        movementManager.speed += 0.33f;
        movementManager.attackCooldown -= 0.33f;
    }

    public void RemoveAttackControl()
    {
        attackManager.TakeControl(false);
    }

    public void DisableMovement()
    {
        movementManager.enabled = false;
    }

    public void FireHomingProjectile()
    {
        attackManager.FireHomingProjectile();
    }

    public void StartSpinningSound()
    {
        attackManager.StartSpinningSound();
    }
    public void StopSpinningSound()
    {
        attackManager.StopSpinningSound();
    }

    public void PlayJumpSound()
    {
        SoundEffectManager.instance.PlaySound(jumpSound, SettingsManager.instance.soundEffectVolume);
    }

    public void PlayLandSound()
    {
        SoundEffectManager.instance.PlaySound(landSound, SettingsManager.instance.soundEffectVolume);
    }
}
