/*
 * Tracks the player's health, damage, death and underwater breath, and draws the matching HUD
 * dots, bubble icons and sprite flashing. TakeDamage checks god mode, the current state and a
 * cooldown, then lowers health or pops the goldfish bubble. It updates the HUD and the saved
 * health, and then either calls Dead or starts a flash coroutine plus a coroutine that restores
 * the earlier state. Update counts the cooldown down and runs WaterManagement, which spends a
 * bubble at fixed intervals while headInWater is set and deals lethal damage when none remain.
 * ChangeStateOnWater and ChangeStateOnWaterBreathing set the water flags that this loop reads.
 */
using System.Collections;
using UnityEngine;

public class pl_Health : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so other scripts can reach it from Start onward; if several instances
    /// exist, the last one to wake wins.
    /// </summary>
    public static pl_Health instance;

    private pl_States plStates;

    public int healthValue;
    public int maxHealthValue;
    public float takeDamageCooldown;
    private Animator anim;
    /// <summary>
    /// Positive while the player is invulnerable after a hit; TakeDamage sets it and DamagedFlash
    /// runs until it falls to zero.
    /// </summary>
    private float takeDamageTimer;

    public GameObject bubbleObject;
    public GameObject waterSplashEffect;
    public bool inBubbleState;

    [Header("Under Water Variables")]
    public bool headInWater;
    public float underWaterTimer;
    public bool waterIsMoving;
    private float bubbleTimer;
    public FaceWaterTrigger myFaceWaterTrigger;
    public WaterBreathTrigger myBreathingWaterTrigger;
    public GameObject[] underwaterBubbles;
    /// <summary>
    /// Remaining breath; each spent bubble lowers it by one, and reaching zero triggers lethal
    /// damage in WaterManagement.
    /// </summary>
    public int visibleBubbles;
    private float bubbleRate;

    [Header("No Hud Health")]
    public GameObject noHudHealthParentNode;
    public GameObject[] healthDots;
    public Sprite emptyHealthDot;
    /// <summary>
    /// Copied from the first health dot in Start, so healthDots[0] must exist and show the filled
    /// sprite in the scene.
    /// </summary>
    private Sprite filledHealthDot;
    
    [Header("Audio Files")]
    public AudioFiles takeDamage;
    public AudioFiles death;
    public AudioFiles enterWater;
    public AudioFiles exitWater;
    public AudioFiles bubblePop;

    private ObjectPool objectPool;

    // Damage Flash Variables
    [Header("DamageFlash")]
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    [SerializeField]
    private Material flashWhiteMaterial;
    public Material colorSwapMaterial;
    private bool damageFlashToggle = true;
    [SerializeField]
    private int flashRate = 10;
    Coroutine damageFlashCoroutine;

    private void Awake() {
        instance = this;
        // Created in Awake with three splash objects, so SpawnWaterSplash can use it as soon as
        // Start begins.
        objectPool = new ObjectPool(waterSplashEffect, 3);
    }

    private void Start() {
        anim = GetComponent<Animator>();
        plStates = pl_States.instance;
        // Read before HideNoHudHealth deactivates the dots.
        filledHealthDot = healthDots[0].GetComponent<SpriteRenderer>().sprite;
        HideNoHudHealth();
        maxHealthValue = SaveManager.instance.maxHealth;
        // Until this runs 0.2 s later, healthValue keeps its inspector value.
        Invoke("SetHealthAtStart", 0.2f);
        bubbleObject.SetActive(false);
    }

    void SetHealthAtStart(){
        // A saved value of 0 is treated as "no saved health", so the player starts at maxHealth.
        if (SaveManager.instance.currentHealth != 0) {
            healthValue = SaveManager.instance.currentHealth;
        } else {
            healthValue = SaveManager.instance.maxHealth;
        }
        Debug.Log("Currently setting the health to " + healthValue);
        HudManager.instance.UpdateHealth();
    }

    void Update() {
        // Decremented only while positive, so the value stops at or just below zero, which the <=
        // 0 check in TakeDamage accepts.
        if (takeDamageTimer > 0) {
            takeDamageTimer -= Time.deltaTime;
        }
        WaterManagement();
    }

    // health takes damage
    public void TakeDamage(int dmgAmount) {
        if (!DebugManager.instance.godModeActive && plStates.state != pl_States.ZoeStates.takeDamage && takeDamageTimer <= 0f) {
            // Only these six states take damage at all; in any other state the hit is ignored and
            // no cooldown starts.
            if (plStates.state == pl_States.ZoeStates.navigating ||
                plStates.state == pl_States.ZoeStates.usingStaff ||
                plStates.state == pl_States.ZoeStates.climbing ||
                plStates.state == pl_States.ZoeStates.circleMagic ||
                plStates.state == pl_States.ZoeStates.dash ||
                plStates.state == pl_States.ZoeStates.usingMagic) {
                PlatformScript.instance.VibrateController(SettingsManager.instance.vibrationVolume, 0.1f);
                // Do not take damage if in bubbleState, just pop the bubble
                if(!inBubbleState) {
                    healthValue -= dmgAmount;
                } else {
                    LeaveGoldfish();
                }
                takeDamageTimer = takeDamageCooldown;
                StartCoroutine(HudManager.instance.FlashHealth());
                HudManager.instance.UpdateHealth();
                SaveManager.instance.currentHealth = healthValue;

                if (healthValue <= 0) {
                    Dead();
                } else {
                    // Stops an earlier flash so that only one coroutine switches the material.
                    if(!(damageFlashCoroutine == null)) {
                        StopCoroutine(damageFlashCoroutine);
                    }
                    damageFlashToggle = true;
                    damageFlashCoroutine = StartCoroutine(DamagedFlash());
                    StartCoroutine("SetStateAfterTakeDamage", 0.5f);

                    // A delay of 0 skips the Invoke; SetStateAfterTakeDamage hides the dots after
                    // its wait.
                    if (SystemSaveSettings.instance.noHudIndex == 1) {
                        ShowNoHudHealth(healthValue, 0f);
                    }
                }
            }
        }
    }

    private IEnumerator DamagedFlash() {
        Debug.Log("Started damageFlash");
        spriteRenderer.material = flashWhiteMaterial;
        // With a cooldown of 1 s and a flashRate of 10, the player stays white for 0.2 s, then
        // switches between null and colorSwapMaterial every 0.1 s until the timer ends, finishing
        // on colorSwapMaterial.
        yield return new WaitForSeconds(takeDamageCooldown / flashRate * 2);
        while (takeDamageTimer > 0f) {

            if (damageFlashToggle) {  
                spriteRenderer.material = null;
                damageFlashToggle = false; 
            } else {
                spriteRenderer.material = colorSwapMaterial;
                damageFlashToggle = true; 
            }
            yield return new WaitForSeconds(takeDamageCooldown / flashRate);
        }
        spriteRenderer.material = colorSwapMaterial;
        yield return null;
    }

    public float getTakeDamageTimer() {
        return takeDamageTimer;
    }

    /// <summary>
    /// healthDots needs at least maxHealthValue entries. With a maximum of 5 and a healthAmount of
    /// 3, five dots are shown empty and the first three are then filled.
    /// </summary>
    public void ShowNoHudHealth(int healthAmount, float showDelay) {
        // Shows all health dots as empty
        for(int i = 0; i < maxHealthValue; i++) {
            healthDots[i].SetActive(true);
            healthDots[i].GetComponent<SpriteRenderer>().sprite = emptyHealthDot;
        }

        // Show reached dots
        for(int i = 0; i < healthAmount; i ++) {
            healthDots[i].GetComponent<SpriteRenderer>().sprite = filledHealthDot;
        }

        if (showDelay > 0) {
            Invoke("HideNoHudHealth", showDelay);
        }
    }

    public void HideNoHudHealth(){
        for (int i = 0; i < healthDots.Length; i++) {
            healthDots[i].SetActive(false);
        }
    }

    // Just death instadeath
    public void InstaDeath(int dmgAmount) {
        healthValue -= dmgAmount;
        HudManager.instance.UpdateHealth();
        SaveManager.instance.currentHealth = healthValue;
        if (plStates.state != pl_States.ZoeStates.dead) {
            Dead();
        }
    }

    /// <summary>
    /// Does not clamp to maxHealthValue and does not write SaveManager.currentHealth.
    /// </summary>
    public void SetHealth(int amount) {
        healthValue = amount;
        HudManager.instance.UpdateHealth();
        StartCoroutine(HudManager.instance.FlashHealth());
    }

    /// <summary>
    /// Locks input, movement, collision and physics, then opens the game over screen after the 4.1
    /// s death sequence.
    /// </summary>
    void Dead() {
        plStates.disableInput = true;
        plStates.state = pl_States.ZoeStates.dead;
        HideBubbles();
        MusicManager.instance.StopMusic();
        SoundEffectManager.instance.PlaySound(death, SettingsManager.instance.soundEffectVolume);
        GetComponent<pl_Movement>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<Animator>().SetTrigger("Die");
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        SaveManager.instance.deathCount++;
        
        StartCoroutine(DelayGameOver(4.1f));
        
        // Stop all on-going/blocking abilities
        pl_MagicCircle.instance.StopAbilitiesOnDeath();
        
        // Reset domkyrka timer
        SaveManager.instance.domkyrkanTimer = 0f;
    }

    private IEnumerator SetStateAfterTakeDamage(float waitTime) {
        // Captured before the switch to takeDamage so the earlier state can be restored
        // afterwards.
        pl_States.ZoeStates savedState = plStates.state;
        SoundEffectManager.instance.PlaySound(takeDamage, SettingsManager.instance.soundEffectVolume);
        // A dash keeps its state; only other states play the hit animation and enter takeDamage.
        if (plStates.state != pl_States.ZoeStates.dash) {
            anim.SetTrigger("TakeDamage");
            plStates.state = pl_States.ZoeStates.takeDamage;
        }
        yield return new WaitForSeconds(waitTime);
        if (SystemSaveSettings.instance.noHudIndex == 1) {
            HideNoHudHealth();
        }
        
        // If something else changed the state during the wait, for example death, that state is
        // kept.
        if (plStates.state == pl_States.ZoeStates.takeDamage) {

            if(savedState == pl_States.ZoeStates.usingStaff || 
                savedState == pl_States.ZoeStates.usingMagic || 
                savedState == pl_States.ZoeStates.dash ||
                savedState == pl_States.ZoeStates.tangled) {
                plStates.state = pl_States.ZoeStates.navigating;
            } else {
                if (plStates.state == pl_States.ZoeStates.climbing) {
                    yield break;
                } else {
                    plStates.state = savedState;
                }
            }
        }
    }

    IEnumerator DelayGameOver(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        GameOverManager.instance.SetGameOver();
    }

    private void WaterManagement() {
        // Under water
        if (headInWater && plStates.state != pl_States.ZoeStates.cheatState && 
                plStates.state != pl_States.ZoeStates.eventState &&
                plStates.state != pl_States.ZoeStates.menu &&
                plStates.state != pl_States.ZoeStates.dialog &&
                !DebugManager.instance.flyModeActive &&
                !waterIsMoving &&
                !pl_MagicCircle.instance.underWaterAbilityActive &&
                CameraScript.instance.curLerp >= CameraScript.instance.lerpTime) {
            underWaterTimer += Time.deltaTime;
            bubbleRate = 2.0f;

            // Gears
            // Heavy gloves
            if (InventoryManager.instance.underwaterItem == 1) {
                bubbleRate = 4.5f;
            }
            // Underwater helmet
            else if (visibleBubbles > 3) {
                visibleBubbles = 3;
            }

            bubbleTimer += Time.deltaTime;

            // With a rate of 2 s and 3 bubbles, a bubble is spent at about 2, 4 and 6 s, and the
            // third one empties the count.
            if (bubbleTimer > bubbleRate && healthValue > 0) {
                bubbleTimer = 0;
                myFaceWaterTrigger.SpawnUnderwaterBubble();
                visibleBubbles--;
                BubbleProgressBar(visibleBubbles);
                SoundEffectManager.instance.PlaySound(bubblePop, SettingsManager.instance.soundEffectVolume);
                if (visibleBubbles <= 0) {
                    // Clearing the cooldown and forcing navigating lets TakeDamage pass its
                    // checks; damage equal to current health brings it to 0 unless the goldfish
                    // bubble absorbs the hit.
                    takeDamageTimer = 0f; // Ignore cooldown
                    plStates.state = pl_States.ZoeStates.navigating;
                    TakeDamage(healthValue);
                }
            }
        }
        // Surface
        if (!headInWater) {
            HideBubbles();
        }
    }

    /// <summary>
    /// The icons shown come from the visibleBubbles field; nothing changes once the player is dead.
    /// </summary>
    public void BubbleProgressBar(int index) {
        if (plStates.state != pl_States.ZoeStates.dead) {
            for (int i = 0; i < underwaterBubbles.Length; i++) {
                underwaterBubbles[i].SetActive(false);
            }
            for (int i = 0; i < visibleBubbles; i++) {
                underwaterBubbles[i].SetActive(true);
            }
        }
    }

    private void HideBubbles() {
        for (int i = 0; i < underwaterBubbles.Length; i++) {
            underwaterBubbles[i].SetActive(false);
        }
    }

    public void ChangeStateOnWater(bool inside, Collider2D waterCol) {
        // The splash and sounds play only when the in-water flag changes, but the flag is written
        // on every call.
        if (pl_Movement.instance.inWater != inside) {
            if(inside) {
                SpawnWaterSplash(waterCol);
                SoundEffectManager.instance.PlaySound(enterWater, SettingsManager.instance.soundEffectVolume);
            } else {
                SoundEffectManager.instance.PlaySound(exitWater, SettingsManager.instance.soundEffectVolume);
            }
        }
        pl_Movement.instance.inWater = inside;
    }

    private void SpawnWaterSplash(Collider2D waterCol) {
        // The splash appears at the player's x position, on the top edge of the water collider.
        Vector2 waterUpperBounds = new Vector2(transform.position.x, waterCol.bounds.max.y);
        objectPool.SpawnObject(waterUpperBounds);
    }

    public void ChangeStateOnWaterBreathing(bool underWater) {
        // The bubble timer is reset only on a real change, so repeated calls with the same value
        // do not restart the countdown.
        if (headInWater != underWater) {
            bubbleTimer = 0;
        }
        headInWater = underWater;

        // Surface
        if (!underWater) {
            HideBubbles();
        }
        // Underwater
        else {
            BubbleProgressBar(3);
        }
    }

    public void EnterGoldfish() {
        // While active, the next qualifying hit in TakeDamage pops the bubble instead of lowering
        // health.
        bubbleObject.SetActive(true);
        inBubbleState = true;
    }

    private void LeaveGoldfish() {
        bubbleObject.SetActive(false);
        inBubbleState = false;
    }

    public void ShowZoeSprite() {
        // Restores the normal material and full opacity, undoing HideZoeSprite.
        spriteRenderer.material = colorSwapMaterial;
        spriteRenderer.color = new Color (spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 1f);
    }

    public void HideZoeSprite() {
        // Sets alpha to 0 so the sprite is invisible while keeping its RGB color.
        spriteRenderer.material = flashWhiteMaterial;
        spriteRenderer.color = new Color (spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0f);
    }

}
