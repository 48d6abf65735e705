/*
 * Breakable gem that counts toward opening the chest. Start hides its sprite, collider and glow if
 * the save already lists gemId as destroyed. Attacked fades the glow, plays the sound, disables
 * the collider, triggers the destroy animation and the configured event, and stops the wobble.
 * While the wobble is on, Update bobs the gem around its starting height along wobbleCurve.
 */
using UnityEngine;

public class GemScript : MonoBehaviour, IAttackable
{
    public int gemId;
    private GemChestScript gemChest;

    public bool destroyed;
    private Animator anim;
    public EventBase eventOnDestroyed;

    public AudioFiles destroySfx;

    [SerializeField] private Glow glow;

    [Header("Wobble")]
    [SerializeField] private bool useWobble;
    [SerializeField] private AnimationCurve wobbleCurve;
    private float timer;
    private float startPosY;

    private void Start()
    {
        gemChest = FindObjectOfType<GemChestScript>();
        anim = GetComponent<Animator>();

        if (SaveManager.instance.destroyedGems.Contains(gemId))
        {
            GetComponent<SpriteRenderer>().enabled = false;
            GetComponent<BoxCollider2D>().enabled = false;
            if(glow != null)
            {
                glow.gameObject.SetActive(false);
            }
        }

        startPosY = transform.position.y;
    }

    public void Attacked()
    {
        if (glow != null)
        {
            glow.RemoveOrFadeOutGlow();
        }

        SoundEffectManager.instance.PlaySound(destroySfx, SettingsManager.instance.soundEffectVolume);

        GetComponent<BoxCollider2D>().enabled = false;
        anim.SetTrigger("Destroy");
        eventOnDestroyed.Trigger();
        destroyed = true;
        useWobble = false;
    }

    private void Update()
    {
        if (useWobble)
        {
            // The timer advances at half speed and wraps at 1. One bob cycle therefore takes two
            // seconds, and the curve is only sampled between 0 and 1.
            timer += 0.5f * Time.deltaTime;

            if (timer >= 1f)
            {
                timer = 0f;
            }
            transform.position = new Vector2(transform.position.x, startPosY + wobbleCurve.Evaluate(timer));
        }
    }
}
