/*
 * Drives a player lightning bolt that moves horizontally in LateUpdate and, with the homing
 * upgrade, steers vertically toward a target. Every Update it line-casts from its center to each
 * front check point and applies damage or effects to whatever it hits. Upgrade flags are read from
 * inventory skills in Start, which also schedules the object's removal after 10 seconds. Every
 * ending goes through DestroyMe, which starts the destroy animation and disables this component,
 * halting both Update and LateUpdate.
 */
using UnityEngine;

public class LightningScript : MonoBehaviour
{
    public int damageValue;
    float movementSpeed = 15f;

    public float homingSpeed;
    public float homingSize;
    public Transform[] frontChecks;
    RaycastHit2D hit;

    Animator anim;

    bool touchingWall;
    public LayerMask destroyLayers;
    public LayerMask homingTargetLayers;

    public bool hpDropUpgrade;
    public bool stunEnemyUpgrade;
    public bool doubleDamageUpgrade;
    public bool homingUpgrade;
    public bool destroyGenericBlocks;

    private bool playedSfx;

    [Header("Audio Files")]
    public AudioFiles destroyed;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
        Destroy(gameObject, 10f);

        // Each skill counts only when its inventory value is exactly 1.
        if (InventoryManager.instance.skillLightningOne == 1)
        {
            hpDropUpgrade = true;
        }
        if (InventoryManager.instance.skillLightningTwo == 1)
        {
            stunEnemyUpgrade = true;
        }
        if (InventoryManager.instance.skillLightningThree == 1)
        {
            homingUpgrade = true;
        }
        if (InventoryManager.instance.skillLightningFour == 1)
        {
            doubleDamageUpgrade = true;
        }

        if (InventoryManager.instance.skillBlockFour == 1)
        {
            destroyGenericBlocks = true;
        }

        // The upgrade sets the damage to 2 rather than multiplying the inspector value.
        if (doubleDamageUpgrade)
        {
            damageValue = 2;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Leaving the camera view ends the bolt without a sound.
        if (InsideCameraView.IsInsideView(transform) == false)
        {
            DestroyMe(false);
            return;
        }

        if(homingUpgrade)
        {
            HomeProjectile();
        }

        for (int i = 0; i < frontChecks.Length; i++)
        {
            // Each cast runs from the bolt's center to one check point and only sees the Punchable
            // and Enemy layers. destroyLayers and homingTargetLayers play no part here.
            hit = Physics2D.Linecast(transform.position, frontChecks[i].position, LayerMask.GetMask("Punchable", "Enemy"));


            //if I hit a shield enemy
            if (hit.collider != null && hit.collider.gameObject.GetComponent<ShielderEnemy>() != null)
            {
                // Because the generic-enemy test is an else-if, an object with a ShielderEnemy
                // never reaches it. Shielders are passed false for the two flags where generic
                // enemies get hpDropUpgrade and stunEnemyUpgrade.
                ShielderEnemy shielder = hit.collider.gameObject.GetComponent<ShielderEnemy>();


                //if the shielder is blocking
                if (shielder.blocking == true)
                {
                    shielder.Block();
                    DestroyMe(true);
                }
                //if the shielder is not blocking
                else
                {
                    shielder.ReceiveDamage(damageValue, false, false, true);
                    DestroyMe(true);
                }
            }
            //if I hit a generic enemy
            else if (hit.collider != null && hit.collider.gameObject.GetComponent<EnemyBaseManager>() != null)
            {
                // Damage is applied before the invincible check. The bolt ends here only for
                // non-invincible enemies, but the catch-all check further down also ends it for
                // any hit that is not a DemonEnemy.
                hit.collider.gameObject.GetComponent<EnemyBaseManager>().ReceiveDamage(damageValue, hpDropUpgrade, stunEnemyUpgrade, true);
                EnemyBaseManager enemyManager = hit.collider.gameObject.GetComponent<EnemyBaseManager>();
                if (enemyManager.invincible == false)
                {
                    DestroyMe(true);
                }
            }

            //if I hit a boss
            if (hit.collider != null && hit.collider.gameObject.GetComponent<BossBaseManager>() != null)
            {
                // The checks from here on are separate ifs, so a collider carrying several of
                // these components gets every matching effect in the same cast.
                hit.collider.gameObject.GetComponent<BossBaseManager>().ReceiveDamage(damageValue, "Lightning");
                DestroyMe(true);
            }


            //If I hit an angry bird
            if (hit.collider != null && hit.collider.gameObject.GetComponent<AngryBirdCollider>() != null)
            {
                hit.collider.gameObject.GetComponent<AngryBirdCollider>().Attacked();
                DestroyMe(true);
            }

            //If I hit a sludge enemy
            if (hit.collider != null && hit.collider.gameObject.GetComponent<SludgeEnemy>() != null)
            {
                // Sludge enemies do not end the bolt in this branch; the catch-all check below
                // does.
                hit.collider.gameObject.GetComponent<SludgeEnemy>().Attacked();
            }

            //If I hit a destroyable
            if (hit.collider != null && hit.collider.gameObject.GetComponent<Destroyable>() != null)
            {
                hit.collider.gameObject.GetComponent<Destroyable>().ReceiveDamage(damageValue, 1);
                DestroyMe(true);
            }


            //If I hit a burnable door
            if (hit.collider != null && hit.collider.gameObject.GetComponent<BurnableDoor>() != null)
            {
                hit.collider.gameObject.GetComponent<BurnableDoor>().ReceiveDamage(damageValue, 1);
                DestroyMe(true);
            }

            //If I hit a burnable vine
            if (hit.collider != null && hit.collider.gameObject.GetComponent<BurnableVine>() != null)
            {
                hit.collider.gameObject.GetComponent<BurnableVine>().ReceiveDamage(damageValue, 1);
                DestroyMe(true);
            }

            //If I hit the vicar dragon
            if (hit.collider != null && hit.collider.gameObject.GetComponent<VicarDragonHand>() != null)
            {
                hit.collider.gameObject.GetComponent<VicarDragonHand>().Attacked();
                DestroyMe(true);
            }


            //If I hit a dagger pressure plate
            if (hit.collider != null && hit.collider.gameObject.GetComponent<PressurePlates>() != null)
            {
                hit.collider.gameObject.GetComponent<PressurePlates>().pressed = true;
                DestroyMe(true);
            }

            //If I hit Demon Enemy
            if (hit.collider != null && hit.collider.gameObject.GetComponent<DemonEnemy>() != null)
            {
                // Demon enemies are the only hit the bolt passes through, because the catch-all
                // check excludes them. The bolt keeps flying and can call Attacked on the same
                // demon on later frames while the cast still reaches it.
                hit.collider.gameObject.GetComponent<DemonEnemy>().Attacked();
            }


            //If lightning breaks a generic block
            if (hit.collider != null && hit.collider.gameObject.GetComponent<GenericBlockScript>() != null && destroyGenericBlocks == true)
            {
                // Generic blocks are destroyed only with the block upgrade. Without it they still
                // end the bolt through the catch-all check.
                StartCoroutine(hit.collider.gameObject.GetComponent<GenericBlockScript>().DestroyBlock(true));

                DestroyMe(true);
            }


            // Any hit ends the bolt unless it carries a DemonEnemy, including surfaces with none
            // of the components above. Repeated DestroyMe calls in one frame play the sound at
            // most once because of playedSfx.
            if(hit.collider != null && hit.collider.gameObject.GetComponent<DemonEnemy>() == null)
            {
                DestroyMe(true);
            }


            //Event Switch 
            if (hit.collider != null)
            {
                // Event switches fire in addition to any effect above and before the loop stops.
                if (hit.collider.gameObject.GetComponent<EventAttackable>())
                {
                    EventAttackable eventPressed = hit.collider.gameObject.GetComponent<EventAttackable>();
                    eventPressed.Trigger();
                }
            }

            // Once the bolt has ended, the remaining front checks must not hit again.
            if (this.enabled == false)
            {
                break;
            }
        }


        // This wall check runs even after the loop has ended the bolt. It needs at least two front
        // checks and casts only between the first two, against destroyLayers.
        touchingWall = false;

        touchingWall |= Physics2D.Linecast(frontChecks[0].position, frontChecks[1].position, destroyLayers.value);

        if (touchingWall)
        {
            DestroyMe(true);
        }
    }


    void HomeProjectile()
    {
        // Casts a square of homingSize per side up to 100 units in the facing direction, taken
        // from the sign of localScale.x, against homingTargetLayers.
        RaycastHit2D hit = Physics2D.BoxCast(transform.position, Vector2.one * homingSize, 0f, Vector2.right * transform.localScale.x, 100f, (int)homingTargetLayers);

        if (hit.transform != null)
        {
            // Steering stops once the bolt is within 0.02 units of the target's raw y, before any
            // collider offset is applied.
            if(Mathf.Abs(hit.transform.position.y - transform.position.y) < 0.02f)
            {
                return;
            }
            else if(hit.collider.GetComponent<EnemyBaseManager>() != null && hit.collider.GetComponent<EnemyBaseManager>().enemyState == EnemyBaseManager.EnemyStates.outsideCamera)
            {
                return;
            }
            else if (InsideCameraView.IsInsideView(hit.transform) == false)
            {
                return;
            }
            else
            {
                // The aim height is the target's y plus its collider offset, or minus the offset
                // when the player is upside down. For a target at y 5 with offset 0.5, the bolt
                // aims at 5.5 normally and 4.5 upside down, moving homingSpeed times deltaTime per
                // frame.
                if (pl_Movement.instance.upsideDown == true)
                {
                    if(hit.transform.position.y - hit.collider.offset.y > transform.position.y)
                    {
                        transform.position += Vector3.up * Time.deltaTime * homingSpeed;
                    }
                    else if(hit.transform.position.y - hit.collider.offset.y < transform.position.y)
                    {
                        transform.position += Vector3.down * Time.deltaTime * homingSpeed;
                    }
                }
                else
                {
                    if (hit.transform.position.y + hit.collider.offset.y > transform.position.y)
                    {
                        transform.position += Vector3.up * Time.deltaTime * homingSpeed;
                    }
                    else if (hit.transform.position.y + hit.collider.offset.y < transform.position.y)
                    {
                        transform.position += Vector3.down * Time.deltaTime * homingSpeed;
                    }
                }
            }
        }
    }



    public void DestroyMe(bool playSound)
    {
        // A call with playSound false leaves the flag unset, so a later call can still play the
        // sound.
        if(playedSfx == false && playSound == true)
        {
            SoundEffectManager.instance.PlaySound(destroyed, SettingsManager.instance.soundEffectVolume);
            playedSfx = true;
        }

        anim.SetTrigger("Destroy");
        movementSpeed = 0;
        // Requires a BoxCollider2D on this object.
        this.GetComponent<BoxCollider2D>().enabled = false;
        this.enabled = false;
    }

    void LateUpdate()
    {
        // Only a scale x of exactly 1 moves right; any other value, such as -1 from
        // SetDirectionAtStart, moves left.
        if (transform.localScale.x == 1f)
        {
            transform.position += transform.right * movementSpeed * Time.deltaTime;
        }
        else
        {
            transform.position -= transform.right * movementSpeed * Time.deltaTime;
        }
    }

    public void SetDirectionAtStart(int dir)
    {


        // dir becomes the x scale, so 1 faces right and -1 mirrors the bolt to the left. This also
        // sets the homing cast direction.
        Vector2 _dir = new Vector2(dir, 1);
        transform.localScale = _dir;
    }
}
