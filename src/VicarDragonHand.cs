/*
 * A dragon hand that loses one health per hit. It flashes a hit material during a stun window in
 * which further hits are ignored, and it swaps its claw sprites to damaged or broken as health
 * falls. At zero health it sets dead, which VicarDragon polls, and disables its collider.
 */
using UnityEngine;

public class VicarDragonHand : MonoBehaviour, IAttackable
{
    public int health;
    public float hitStunTime;
    public bool dead;

    public Material defaultMaterial;
    public Material hitMaterial;

    public AudioFiles hitSound;

    [Header("Claw Sprites")]
    public Sprite[] healed;
    public Sprite[] damaged;
    public Sprite[] broken;

    private BoxCollider2D boxCol;
    private SpriteRenderer[] spriteRenderers;
    private bool damageTriggered;
    private float takeDamageTimer;

    private void Awake()
    {
        boxCol = GetComponent<BoxCollider2D>();
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
    }

    void Update()
    {
        if (damageTriggered)
        {
            DamageCooldown();
        }
    }

    public void Attacked()
    {
        TakeDamage();
        // Starts the flash in the frame of the hit. Update carries it on in later frames while
        // damageTriggered is set.
        DamageCooldown();
    }

    private void DamageCooldown()
    {
        takeDamageTimer += Time.deltaTime;
        // Alternates materials on a 0.3 s cycle: the hit material for the first 0.15 s, the
        // default for the next.
        if (takeDamageTimer % 0.3f < 0.15f)
        {
            foreach (var spr in spriteRenderers)
            {
                spr.material = hitMaterial;
            }
        }
        else
        {
            foreach (var spr in spriteRenderers)
            {
                spr.material = defaultMaterial;
            }
        }
        // When the stun ends, the timer resets and the default material returns, so the next hit
        // starts a fresh cycle.
        if (takeDamageTimer > hitStunTime)
        {
            takeDamageTimer = 0;
            damageTriggered = false;
            foreach (var spr in spriteRenderers)
            {
                spr.material = defaultMaterial;
            }
        }
    }

    public void TakeDamage()
    {
        // Hits during the stun window are ignored, which limits damage to one per hitStunTime.
        if (damageTriggered) { return; }

        health--;
        SoundEffectManager.instance.PlaySound(hitSound, SettingsManager.instance.soundEffectVolume);

        if (health <= 0)
        {
            dead = true;
            boxCol.enabled = false;
            UpdateClawSprites(broken);
        }
        else if (health <= 3)
        {
            // Damaged sprites show from health 3 down to 1.
            UpdateClawSprites(damaged); 
        }

        damageTriggered = true;
    }

    private void UpdateClawSprites(Sprite[] clawArray)
    {
        // clawArray is indexed in the renderer order from GetComponentsInChildren, so each array
        // needs at least as many sprites as there are child renderers.
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].sprite = clawArray[i];
        }
    }
}
