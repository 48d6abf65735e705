using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tentacle boss driven by the base class bossState; this class adds eye tracking, blinking, hit
/// flashing, the health bar and the death achievement.
/// </summary>
public class TentacleBoss : BossBaseManager
{
    public enum TentacleStates
    {
        Patrol,
        Projectile,
        Chomp,
        Stab,
        Animate,
    }
    public TentacleStates tentacleState;
    [Header("Tentacle Variables")]
    public bool stabbing;
    [Header("Tentacle components")]
    public TentacleArmManager armManager;             // used for controlling the skeletons and sprites in the tentacle frames
    public TentacleSkeleton skeleton;                 // skeleton for moving the tentacle to the target
    public TentacleMovement movement;                 // movement script for the tentacle overall
    public TentacleProjectileSpawner projectileSpawner;
    public Image healthBar;
    public GameObject projectile;                 // tentacle attack
    [Header("Tentacle sounds")]
    public AudioFiles swingSound;               // sound for the tentacle swinging
    public AudioFiles chompSound;               // sound for the tentacle chomp attack
    public AudioFiles eyeBlinkSound;            // sound for the eye blinking
    public AudioFiles projectilesound;          // sound when an eye is shooting a projectile
    [Header("Tentacle Eye")]
    public SpriteRenderer eyeRenderer;              // little eye in the middle of the tentacle creature
    public Sprite[] eyeSprites;                     // sprites for each of the eyes states
    public Sprite eyeDefaultSprite;                 // default eye state
    public Sprite eyeHitSprite;

    public Vector2 startPos { get; private set; }

    private float timer;
    private int maxHealth;

    private Coroutine flashRoutine;
    private bool triggeredAchievement;

    #region MonoBehavior methods
    private void Awake()
    {
        // grabbing components
        anim = GetComponent<Animator>();
        movement = GetComponent<TentacleMovement>();    // this is a base component so we don't need to search for it
        projectileSpawner = GetComponentInChildren<TentacleProjectileSpawner>();

        // variables
        maxHealth = healthValue;
        startPos = transform.position;
    }

    private void Update()
    {
        switch (bossState)
        {
            case BossBaseManager.BossStates.normal:
                LookAtPlayer();

                // eye blinking
                timer += Time.deltaTime;
                if (timer > 1.5f)
                {
                    anim.SetTrigger("Blink");
                    SoundEffectManager.instance.PlaySound(eyeBlinkSound, SettingsManager.instance.soundEffectVolume);
                    // Restarting between 0 and 1 instead of 0 makes the next blink land 0.5 to 1.5
                    // seconds later, so blinks are irregular.
                    timer = Random.Range(0f, 1f);
                }
                break;
            case BossBaseManager.BossStates.takeDamage:
                TakeDamage();
                break;
            case BossBaseManager.BossStates.dead:
                UpdateHealthBar();
                // The dead state runs every frame; the flag keeps the achievement from being
                // awarded more than once.
                if (!triggeredAchievement)
                {
                    triggeredAchievement = true;
                    PlatformScript.instance.RewardAchievement("KilledTentacle");
                    BossManager.instance.CheckAchievement();
                }
                break;
            default:
                break;
        }
    }
    #endregion

    private void TakeDamage()
    {
        // Runs every frame while in takeDamage; the null check keeps one flash running, and the
        // field stays set for the whole routine, cooldown included.
        if (flashRoutine == null)
        {
            flashRoutine = StartCoroutine(FlashEye());
        }
        UpdateHealthBar();
        // Integer division: with 10 max health this switches to Projectile at 5 or below.
        if (healthValue <= maxHealth/2)
        {
            tentacleState = TentacleStates.Projectile;
        }
    }

    // coroutine for flashing the eye on the tentacle boss
    private IEnumerator FlashEye()
    {
        // The boss is invincible for the 0.45 seconds of flashing only.
        invincible = true;
        eyeRenderer.sprite = eyeHitSprite;
        yield return new WaitForSeconds(0.15f);
        eyeRenderer.sprite = eyeDefaultSprite;
        yield return new WaitForSeconds(0.15f);
        eyeRenderer.sprite = eyeHitSprite;
        yield return new WaitForSeconds(0.15f);
        eyeRenderer.sprite = eyeDefaultSprite;
        invincible = false;

        // Only in the Projectile phase does this routine return the boss to normal; otherwise
        // another component must leave takeDamage.
        if (tentacleState == TentacleStates.Projectile)
        {
            bossState = BossStates.normal;
        }
        // Holds flashRoutine non-null so a new flash cannot start until about 2 seconds after the
        // hit.
        yield return new WaitForSeconds(1.55f);
        flashRoutine = null;
    }

    // a function to make the health bar equal the health value on the boss class
    private void UpdateHealthBar()
    {
        // Casts avoid integer division, which would show an empty bar for anything below full
        // health.
        healthBar.fillAmount = (float)healthValue / (float)maxHealth;
    }

    // calculates the orientation of the eye on the sprite parent
    private void LookAtPlayer()
    {
        // Converts the direction to the player into a clockwise angle from up in 0..360; for
        // example, 100 degrees picks sprite 2.
        float rotationAngle = (360 - Quaternion.FromToRotation(Vector2.up, pl_Movement.instance.transform.position - transform.position).eulerAngles.z);
        // Eight frames of 40 degrees cover 0..320; anything from 320 up would give 8 (or 9 at
        // 360), so it is clamped to the last frame.
        int spriteIndex = (int)(rotationAngle / 40);
        // some hackery, since spriteIndex was spitting out 8 when rotations got to 360 (frame index is from 0-7)
        if(spriteIndex > 7)
        {
            spriteIndex = 7;
        }
        eyeRenderer.sprite = eyeSprites[spriteIndex];
    }

    // play chomp sound
    public void PlayChompSound()
    {
        SoundEffectManager.instance.PlaySound(chompSound, SettingsManager.instance.soundEffectVolume);
    }
}
