/*
 * Controls a bubble that rises, can carry the player, and pops. Each frame Update ramps the rise
 * speed toward mySpeed, runs line checks for the player on top, a roof above the player and
 * destroying layers, and chooses the pressured or normal sprite; LateUpdate then moves the bubble
 * up unless the player is on it under a roof. DestroyBubble pops it when it hits a destroying
 * layer, outlives aliveTimer or is attacked, releasing any trapped enemy and, with the bomb
 * upgrade, bursting into projectiles. For zoeBubble, Start reads upgrade flags from
 * InventoryManager, and one of them lets the bubble absorb the player's spawned block.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleScript : MonoBehaviour, IAttackable {

    public enum BubbleTypes { zoeBubble, environmentalBubble }

    public BubbleTypes bubbleType;

    CameraScript myCam;

    /// <summary>
    /// With the defaults (acceleration 1, mySpeed 5), speed grows by 1 per second from 0, so the
    /// bubble reaches only about 2 units per second before the 2-second aliveTimer pops it.
    /// </summary>
    public float mySpeed = 5.0f;
    float currentSpeed;
    public float acceleration = 1.0f;

    public Sprite pressuredSprite;
    SpriteRenderer sprRen;
    Sprite normalSprite;

    public Transform[] aboveChecks, abovePlayerRoofCheck;
    public bool playerAboveBool, groundAboveBool, groundAbovePlayerBool;

    Animator anim;
    float timer;

    [HideInInspector] public bool spawnedByAssist;

    [Space]
    public LayerMask destroyLayers;
    bool destroyLayerBool;

    [Space]
    public GameObject trappedObject;
    GameObject closestFlyingEnemy;
    public GameObject projectiles;

    [Header("Green Block Variables")]
	public Transform[] blockChecks;
	bool touchingBlock, checkForBlock;
	public AnimatorOverrideController greenCtrl;
    RaycastHit2D hit;
	public bool inGreenBubbleState;

    [Space]
    public bool trapEnemyUpgrade;
    public bool confuseEnemyUpgrade, bubbleBombUpgrade, noHeightLimitUpgrade;

    bool playedSfx;

    public float aliveTimer = 2.0f;

    [Header("Audio Files")]
    public AudioFiles destroyed;

    bool assistDelay;

    void Start () {

		myCam = CameraScript.instance;
        sprRen = GetComponent<SpriteRenderer>();
        normalSprite = sprRen.sprite;
        anim = GetComponent<Animator>();

        switch (bubbleType) {
            case BubbleTypes.zoeBubble:
                // Each skill flag equal to 1 enables one feature; the third turns on the per-frame
                // green block check rather than an upgrade field.
                if (InventoryManager.instance.skillBubbleOne == 1) {
                    trapEnemyUpgrade = true;
                }
                if (InventoryManager.instance.skillBubbleTwo == 1) {
                    bubbleBombUpgrade = true;
                }
                if (InventoryManager.instance.skillBubbleThree == 1) {
                    checkForBlock = true;
                } 
                if (InventoryManager.instance.skillBubbleFour == 1) {
                    noHeightLimitUpgrade = true;
                }
                // CheckUpgrades runs after the flags are copied because it reads them.
                CheckUpgrades();
                break;
        }

        if (spawnedByAssist) {
            StartCoroutine(DontDestroyAtStartDelay());
        }
    }
	
	void Update () {

        currentSpeed += acceleration * Time.deltaTime;
        if (currentSpeed >= mySpeed) {
            currentSpeed = mySpeed;
        }
       
        groundAbovePlayerBool = false;
        playerAboveBool = false;

        // Two separate line casts: one against the player's walkable layers to find a roof above
        // the player, one on the Player layer to find the player standing on the bubble.
        groundAbovePlayerBool |= Physics2D.Linecast(abovePlayerRoofCheck[0].position, abovePlayerRoofCheck[1].position, pl_Movement.instance.walkableLayers.value);

        //Player above
        playerAboveBool |= Physics2D.Linecast(aboveChecks[0].position, aboveChecks[1].position, 1 << LayerMask.NameToLayer("Player"));

        destroyLayerBool = false;
        // The hit is kept because its collider is inspected below; as a bool it is true only when
        // a collider was hit.
        RaycastHit2D destruction = Physics2D.Linecast(aboveChecks[0].position, aboveChecks[1].position, destroyLayers.value);
        destroyLayerBool = destruction;

        // During the assist window the bubble acts as if the player is on it, does not move or
        // age, and ignores destroying layers; DestroyBubble does nothing in this window either.
        if (assistDelay) {
            playerAboveBool = true;
            currentSpeed = 0.0f;
            timer = 0.0f;
            destroyLayerBool = false;
        }

        anim.SetBool("Pressured", playerAboveBool);
        if (playerAboveBool) {
            sprRen.sprite = pressuredSprite;
        } else {
            sprRen.sprite = normalSprite;
        }

        // Hits on objects carrying CloudTiles or LadderTopLayerChange are ignored, so the bubble
        // passes through those.
        if (destroyLayerBool && destruction.collider.GetComponent<CloudTiles>() == null && destruction.collider.GetComponent<LadderTopLayerChange>() == null) {
            Debug.Log("Bubble destroyed by hitting tiles");
            // This and the timer check can start DestroyBubble again on later frames; playedSfx
            // limits the pop sound to one play.
            StartCoroutine("DestroyBubble");
        }

        timer += Time.deltaTime;
        if(timer > aliveTimer) {
            Debug.Log("Bubble destroyed by timer");
            StartCoroutine("DestroyBubble");
        }

        switch (bubbleType) {
            case BubbleTypes.zoeBubble:
			    if(checkForBlock) {
				    GreenBubbleCheck();
			    }
                break;
        }
    }

	void GreenBubbleCheck() {
		touchingBlock = false;
		touchingBlock |=  Physics2D.Linecast(blockChecks[0].position, blockChecks[1].position, 1 << LayerMask.NameToLayer("Punchable"));
		// The ray starts at the first block check point and runs 1 unit along the bubble's right
		// axis on every layer. Only the block currently registered as spawned in pl_AttackMagic is
		// absorbed.
		hit = Physics2D.Raycast (blockChecks [0].position, transform.right, 1);

		if (hit.collider != null && hit.collider.gameObject.GetComponent<GenericBlockScript> () != null && hit.collider.gameObject == pl_AttackMagic.instance.spawnedBlock) {
			// Absorbing destroys the player's block, clears its reference and swaps the bubble to
			// the green animator controller.
			Destroy (pl_AttackMagic.instance.spawnedBlock);
			pl_AttackMagic.instance.spawnedBlock = null;
			inGreenBubbleState = true;
			GetComponent<Animator> ().runtimeAnimatorController = greenCtrl;
		}
	}

    void LateUpdate() {
        // With the player on the bubble and a roof above them, the bubble holds its height;
        // otherwise it rises at the current speed. Moving here uses the flags Update set earlier
        // in the same frame.
        if (groundAbovePlayerBool && playerAboveBool) {
            
        } else {
            transform.position += transform.up * currentSpeed * Time.deltaTime;
        }
    }

    public IEnumerator DestroyBubble() {
        if (!assistDelay) {
            Debug.Log("Bubble destroyed");
            if (bubbleBombUpgrade) {
                SpawnProjectiles();
                anim.SetTrigger("DestroyUpgraded");
            } else {
                anim.SetTrigger("Destroy");
            }
            if (!playedSfx) {
                SoundEffectManager.instance.PlaySound(destroyed, SettingsManager.instance.soundEffectVolume);
                playedSfx = true;
            }
            ManageTrappedEnemy();
            // Zeroing mySpeed makes Update clamp currentSpeed to 0, so the popping bubble stops
            // rising; the collider is disabled so it can't be hit again during the animation.
            mySpeed = 0.0f;
            GetComponent<BoxCollider2D>().enabled = false;
            yield return new WaitForSeconds(0.5f);
            // Unity's null check on this skips Destroy if the object is already gone when the 0.5
            // s wait ends.
            if (this != null) {
                Destroy(gameObject);
            }
        }
    }

    void SpawnProjectiles() {
        // Unparenting the projectiles keeps them alive when the bubble object is destroyed, and
        // pl_AttackMagic gets a reference to them.
        projectiles.transform.parent = null;
        projectiles.SetActive(true);
        pl_AttackMagic.instance.spawnedBubbleProjectiles = projectiles;
    }

    void CheckUpgrades() {
        if (!trapEnemyUpgrade) {
            // Without the trap upgrade the child trap object is deactivated, so this bubble can't
            // capture enemies.
            GetComponentInChildren<BubbleTrapScript>().gameObject.SetActive(false);
        }
        if (confuseEnemyUpgrade) {
            GetClosestFlyingEnemyAndLureThemToBubble();
        }
        if (noHeightLimitUpgrade) {
            // A 99999-second lifetime leaves only hits and attacks to pop the bubble.
            aliveTimer = 99999.0f;
        }
    }

    void ManageTrappedEnemy() {
        // The trapped visual is unparented before the bubble is destroyed so it can play its own
        // Destroy animation; a lured flying enemy is sent back toward the player.
        if (trappedObject != null) {
            trappedObject.GetComponent<Animator>().SetTrigger("Destroy");
            trappedObject.transform.parent = null;
            trappedObject = null;
        }
        if (closestFlyingEnemy != null) {
            closestFlyingEnemy.GetComponent<JonnyCageEnemy>().ChangeFlightTarget(pl_Movement.instance.transform);
        }
    }

    void GetClosestFlyingEnemyAndLureThemToBubble() {
        JonnyCageEnemy[] flyingEnemies = (JonnyCageEnemy[])FindObjectsOfType(typeof(JonnyCageEnemy));
        if (flyingEnemies.Length > 0) {
            // The first enemy seeds the search without a state check, while the loop skips enemies
            // that are outside the camera, so the winner's state is tested again before it is
            // lured.
            GameObject closestEnemy = flyingEnemies[0].gameObject;
            float shortestDistance = Vector2.Distance(transform.position, closestEnemy.transform.position);
            for (int i = 0; i < flyingEnemies.Length; i++) {
                if (flyingEnemies[i].enemyState != EnemyBaseManager.EnemyStates.outsideCamera) {
                    float distance = Vector2.Distance(transform.position, flyingEnemies[i].transform.position);
                    if (distance < shortestDistance) {
                        closestEnemy = flyingEnemies[i].gameObject;
                        shortestDistance = distance;
                    }
                }
            }
            if (closestEnemy.GetComponent<JonnyCageEnemy>().enemyState != EnemyBaseManager.EnemyStates.outsideCamera) {
                closestEnemy.GetComponent<JonnyCageEnemy>().ChangeFlightTarget(transform);
            }
        }
    }

    public void Attacked() {
        StartCoroutine(DestroyBubble());
    }

    public IEnumerator DontDestroyAtStartDelay() {
        // Set in Start when spawnedByAssist is true; cleared after 0.52 s.
        assistDelay = true;
        yield return new WaitForSeconds(0.52f);
        assistDelay = false;
    }
}
