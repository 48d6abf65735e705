/*
 * Moves a pooled energy projectile through three states: charging until launchTime passes,
 * shooting in a straight line or toward the player, and breaking, which deactivates the object.
 * OnEnable clears its fields so each reuse starts fresh, and spawners overwrite them afterwards.
 * Each frame it also destroys enabled lightning bolts it overlaps. It breaks after 2 seconds
 * outside the camera view, once its timer passes 10 seconds while shooting, or when it hits a
 * block or damages an object on layer 11.
 */
using UnityEngine;

public class EnergyOrb : MonoBehaviour, ICollidableWithBlock
{
    public enum OrbState
    {
        charging,
        shooting,
        breaking
    }

    /// <summary>
    /// Direction toward the player, captured once; Vector2.zero means it has not been captured yet.
    /// </summary>
    Vector2 angle;

    public OrbState myState;
    public int damageValue = 1;
    public float movementSpeed = 8;

    public int facing;

    public float launchTime;

    float timer;

    public bool shouldPlaySound;

    public AudioFiles fireballShootAudio;

    public bool targetZoe;

    private void OnEnable()
    {
        timer = 0;
        launchTime = 0;
        myState = OrbState.charging;
        shouldPlaySound = false;
        targetZoe = false;
        angle = Vector2.zero;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        switch (myState)
        {
            case OrbState.charging:
                {
                    Charging();
                }
                break;
            case OrbState.shooting:
                {
                    Shooting();
                }
                break;
            case OrbState.breaking:
                {
                    Breaking();
                }
                break;
            default:
                break;
        }

        BreakLightning();                   

        // This runs after the state step, so breaking takes effect on the next frame, when
        // Breaking deactivates the orb.
        if (timer > 2 && !InsideCameraView.IsInsideView(transform))
        {
            myState = OrbState.breaking;
            return;
        }
    }

    void BreakLightning()
    {
        // A zero-distance circle cast tests whether a circle of radius 0.5 at the orb's position
        // overlaps anything on the LightningBolt layer only.
        RaycastHit2D hit = Physics2D.CircleCast(transform.position, .5f, Vector2.right, 0, 1 << LayerMask.NameToLayer("LightningBolt"));
        if (hit && hit.collider.GetComponent<LightningScript>().enabled == true)
        {
            hit.collider.GetComponent<LightningScript>().DestroyMe(true);
        }
    }

    void Charging()
    {
        if (timer > launchTime)
        {
            if (shouldPlaySound)
            {
                SoundEffectManager.instance.PlaySound(fireballShootAudio, SettingsManager.instance.soundEffectVolume);
            }
            myState = OrbState.shooting;
        }
    }

    void Shooting()
    {
        if (targetZoe)
        {
            // Aiming only once keeps a homing shot on a straight line toward where the player was
            // on its first shooting frame.
            if (angle == Vector2.zero)
            {
                angle = (pl_Movement.instance.transform.position - transform.position).normalized;
            }
            // Speed is scaled by pl_MagicCircle's slowdownGlobalTimer on top of frame time.
            transform.position += (Vector3)angle * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
        else
        {
            transform.position += transform.right * facing * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }

        if (timer > 10)
        {
            myState = OrbState.breaking;
        }
    }

    void Breaking()
    {
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 11)
        {
            // Damage is dealt only while the player has health left. Otherwise the orb passes
            // through without breaking.
            if (pl_Health.instance.healthValue > 0)
            {
                pl_Health.instance.TakeDamage(damageValue);
                myState = OrbState.breaking;
            }
        }

        if (collision.gameObject.GetComponent<GenericBlockScript>() != null)
        {
            GenericBlockScript genericBlockScript = collision.gameObject.GetComponent<GenericBlockScript>();
            CollideWithBlock(genericBlockScript);
        }
    }

    public void CollideWithFlyingBlock(GenericBlockScript genericBlockScript)
    {
        Debug.Log("Collided with flying block!");
        CollideWithBlock(genericBlockScript);
    }

    public void CollideWithBlock(GenericBlockScript genericBlockScript)
    {
        Debug.Log("Collided with genericblock");
        genericBlockScript.StartCoroutine(genericBlockScript.DestroyBlock(false));
        myState = OrbState.breaking;
    }
}
