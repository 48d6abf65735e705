/*
 * A bouncing projectile. Start enables upgrades from InventoryManager skill flags. Update ticks
 * down the bounce cooldowns, applies gravity, probes four sides, bounces or flips, damages along
 * the enemy check lines and dies off screen. LateUpdate then moves it sideways by facing and
 * vertically by gravity. SetDirectionAtStart sets the facing and the first upward speed. Start,
 * Update, DamageEnemies, Die and CollideWithFlyingBlock are virtual for subclasses.
 */
using UnityEngine;

public class EnergyOrbScript : MonoBehaviour, ICollidableWithBlock
{
    /// <summary>
    /// Floor bounces so far. The third one destroys the orb.
    /// </summary>
    protected int landings;

    private float movementSpeed = 9;
    /// <summary>
    /// Each bounce sets its cooldown to 0.3 s, so one contact lasting several frames counts once.
    /// </summary>
    protected float downDelay;
    protected float sideDelay;
    protected float topDelay;

    protected Animator anim;

    protected bool stopMoving;

    public LayerMask collisionLayer;
    public Transform[] rightSide;
    public Transform[] leftSide;
    public Transform[] downSide;
    public Transform[] enemyChecks;
    public Transform[] topSide;

    private bool rightCheck;
    private bool leftCheck;
    private bool downCheck;
    private bool topCheck;

    /// <summary>
    /// Used as vertical velocity: positive moves up along transform.up, negative moves down.
    /// </summary>
    protected float gravity;

    public int damageValue;
    public bool hpDropUpgrade;
    public bool stunEnemyUpgrade;
    public bool doubleDamageUpgrade;
    public bool destroyThickWalls;
    public bool destroyGenericBlocks;

    public GameObject effect;
    public AudioFiles bounceSound;

    protected RaycastHit2D hit;

    public virtual void Start()
    {
        anim = GetComponent<Animator>();
        Invoke("ShowEffect", 0.2f);

        if (InventoryManager.instance.skillLightningOne == 1)
        {
            doubleDamageUpgrade = true;
        }
        if (InventoryManager.instance.skillLightningTwo == 1)
        {
            stunEnemyUpgrade = true;
        }
        if (InventoryManager.instance.skillLightningThree == 1)
        {
            hpDropUpgrade = true;
        }
        if (InventoryManager.instance.skillLightningFour == 1)
        {
            destroyThickWalls = true;
        }
        if (InventoryManager.instance.skillBlockFour == 1)
        {
            destroyGenericBlocks = true;
        }

        // Without this upgrade, damageValue keeps its inspector value.
        if (doubleDamageUpgrade)
        {
            damageValue = 2;
        }
    }

    public void ShowEffect()
    {
        effect.SetActive(true);
    }

    protected virtual void Update()
    {
        downDelay -= Time.deltaTime;
        sideDelay -= Time.deltaTime;
        topDelay -= Time.deltaTime;

        // Speeds downward at 19 units/s², capped at -11. For example, from a launch value of 10 it
        // reaches 0 after about 0.53 s and the cap after about 1.1 s.
        gravity -= 19f * Time.deltaTime;

        if (gravity <= -11)
        {
            gravity = -11;
        }

        rightCheck = false;
        leftCheck = false;
        downCheck = false;
        topCheck = false;

        // Start and end are the same point, so each probe tests one point against collisionLayer,
        // and only the first transform of each array is used.
        rightCheck |= Physics2D.Linecast(rightSide[0].position, rightSide[0].position, collisionLayer.value);
        leftCheck |= Physics2D.Linecast(leftSide[0].position, leftSide[0].position, collisionLayer.value);
        downCheck |= Physics2D.Linecast(downSide[0].position, downSide[0].position, collisionLayer.value);
        topCheck |= Physics2D.Linecast(topSide[0].position, topSide[0].position, collisionLayer.value);

        // Both sides share sideDelay, so a flip blocks any further flip for 0.3 s.
        if (rightCheck && sideDelay <= 0 || leftCheck && sideDelay <= 0)
        {
            FlipMe();
        }

        if (downCheck && downDelay <= 0)
        {
            Bounce();
        }

        if (topCheck && topDelay <= 0)
        {
            BounceTop();
        }

        // stopMoving is set by Die, so a dying orb deals no more damage.
        if (stopMoving == false)
        {
            DamageEnemies();
        }

        InsideCameraCheck();
    }

    private void InsideCameraCheck()
    {
        // The screen-bounds check is skipped entirely in horizontal and vertical camera states.
        if (CameraScript.instance.cameraState == CameraScript.cameraStates.camHorizontal || CameraScript.instance.cameraState == CameraScript.cameraStates.camVertical)
        {
            return;
        }

        float yPos = Camera.main.WorldToScreenPoint(transform.position).y;
        float xPos = Camera.main.WorldToScreenPoint(transform.position).x;
        float xWidth = Screen.width;
        float yHeight = Screen.height;

        // Positions are in screen pixels. Leaving the screen calls Die only if the orb is still
        // moving.
        if (xPos < 0 || xPos > xWidth || yPos < 0 || yPos > yHeight)
        {
            if (stopMoving == false)
            {
                Die();
            }
            return;
        }
    }

    public virtual void DamageEnemies()
    {
        for (int i = 0; i < enemyChecks.Length; i++)
        {
            // Casts against both the Punchable and Enemy layers. One collider can trigger several
            // of the branches below.
            hit = Physics2D.Linecast(transform.position, enemyChecks[i].position, LayerMask.GetMask(new string[] {"Punchable", "Enemy" }));
            if (hit.collider != null && hit.collider.gameObject.GetComponent<EnemyBaseManager>() != null)
            {
                hit.collider.gameObject.GetComponent<EnemyBaseManager>().ReceiveDamage(damageValue, hpDropUpgrade, stunEnemyUpgrade, true);
            }
            if (hit.collider != null && hit.collider.gameObject.GetComponent<BossBaseManager>() != null)
            {
                hit.collider.gameObject.GetComponent<BossBaseManager>().ReceiveDamage(damageValue, "Lightning");
            }
            // Destroyable objects take damage only with the thick-wall upgrade.
            if (hit.collider != null && hit.collider.gameObject.GetComponent<Destroyable>() != null && destroyThickWalls)
            {
                hit.collider.gameObject.GetComponent<Destroyable>().ReceiveDamage(damageValue, 1);
            }
            if (hit.collider != null && hit.collider.gameObject.GetComponent<BurnableDoor>() != null)
            {
                hit.collider.gameObject.GetComponent<BurnableDoor>().ReceiveDamage(damageValue, 1);
            }
            if (hit.collider != null && hit.collider.gameObject.GetComponent<BurnableVine>() != null)
            {
                hit.collider.gameObject.GetComponent<BurnableVine>().ReceiveDamage(damageValue, 1);
            }
            if (hit.collider != null && hit.collider.gameObject.GetComponent<PressurePlates>() != null)
            {
                hit.collider.gameObject.GetComponent<PressurePlates>().pressed = true;
            }
            // Hitting anything attackable ends the orb, but the loop still checks the remaining
            // lines.
            if (hit.collider != null && hit.collider.GetComponent<IAttackable>() != null)
            {
                hit.collider.GetComponent<IAttackable>().Attacked();
                Die();
            }
        }
    }

    private void Bounce()
    {
        downDelay = 0.3f;
        landings += 1;

        // The first landing relaunches at 10 and the second at 6. The third calls Die and returns
        // before the bounce animation and sound.
        if (landings == 1)
        {
            gravity = 10;
        }
        if (landings == 2)
        {
            gravity = 6;
        }
        if (landings == 3)
        {
            Die();
            return;
        }

        anim.SetTrigger("BounceDown");

        if (landings < 3)
        {
            SoundEffectManager.instance.PlaySound(bounceSound, SettingsManager.instance.soundEffectVolume);
        }
    }

    private void BounceTop()
    {
        topDelay = 0.3f;
        // A ceiling hit sends the orb down at 10 and does not count as a landing.
        gravity = -10;
        anim.SetTrigger("BounceDown");

        if (landings < 3)
        {
            SoundEffectManager.instance.PlaySound(bounceSound, SettingsManager.instance.soundEffectVolume);
        }
    }

    public virtual void Die()
    {
        anim.SetTrigger("Die");
        SoundEffectManager.instance.PlaySound(bounceSound, SettingsManager.instance.soundEffectVolume);
        // Destruction waits 0.5 s, leaving time for the die animation. Setting stopMoving halts
        // movement in LateUpdate and damage in Update.
        Destroy(gameObject, 0.5f);
        stopMoving = true;
        effect.SetActive(false);
    }

    private void FlipMe()
    {
        sideDelay = 0.3f;
        anim.SetTrigger("BounceSide");

        SoundEffectManager.instance.PlaySound(bounceSound, SettingsManager.instance.soundEffectVolume);

        // Flipping negates x scale and forces y back to 1. LateUpdate moves right only when x is
        // exactly 1, and left otherwise.
        transform.localScale = new Vector2(transform.localScale.x * -1, 1);
    }

    private void LateUpdate()
    {
        if (stopMoving==false)
        {
            if (transform.localScale.x == 1)
            {
                transform.position += transform.right * movementSpeed * Time.deltaTime;
            }
            else
            {
                transform.position -= transform.right * movementSpeed * Time.deltaTime;
            }

            transform.position += transform.up * gravity * Time.deltaTime;
        }
    }

    public void SetDirectionAtStart(int dir)
    {
        // Any dir other than 1 makes LateUpdate move the orb left. The orb starts rising at 10.
        transform.localScale = new Vector2(dir, 1);
        gravity = 10;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Any trigger on layer index 4 kills the orb.
        if (collision.gameObject.layer == 4)
        {
            Die();
        }
    }

    public virtual void CollideWithFlyingBlock(GenericBlockScript genericBlockScript)
    {
        CollideWithBlock(genericBlockScript);
    }

    public void CollideWithBlock(GenericBlockScript genericBlockScript)
    {
        // Player blocks are destroyed, and the argument depends on the skillBlockFour inventory
        // flag read here. Any other block kills the orb instead.
        if (genericBlockScript.CheckIfPlayerBlock())
        {
            if (InventoryManager.instance.skillBlockFour == 1)
            {
                StartCoroutine(genericBlockScript.DestroyBlock(true));
            }
            else
            {
                StartCoroutine(genericBlockScript.DestroyBlock(false));
            }
        }
        else
        {
            Die();
        }
    }
}
