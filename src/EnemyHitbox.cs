/*
 * A trigger hitbox that damages pl_Health while overlapping a layer 11 collider and can optionally
 * break blocks it touches. Awake adds its own trigger BoxCollider2D, and Initialize places, scales
 * and configures it. Start reads lifeTime to schedule removal, so a lifetime from Initialize only
 * counts if Initialize runs before Start. Block hits arrive through OnTriggerEnter2D or from a
 * block calling CollideWithFlyingBlock, and both honour destroyBlockOnCollision.
 */
using UnityEngine;

public class EnemyHitbox : MonoBehaviour, ICollidableWithBlock
{
	public bool destroyAfterDamage;
	public BoxCollider2D boxCollider;
    [SerializeField]
    bool destroyBlockOnCollision;
    public float lifeTime = 0.2f;
	public int damageValue = 1;
    /// <summary>
    /// Unity's built-in Ignore Raycast layer has index 2.
    /// </summary>
    private const int ignoreRaycastLayer = 2;

    [Header("These are used to destroy the block with projectiles (See witch/vampire)")]
    [SerializeField]
    bool ignoreRayCast = true;

    private void Awake()
    {
        // Added rather than looked up, so boxCollider is always a new component, not one already
        // on the object.
        boxCollider = gameObject.AddComponent<BoxCollider2D>();
        boxCollider.isTrigger = true;
        
        
        if(ignoreRayCast)
            gameObject.layer = ignoreRaycastLayer;
    }

    public void Initialize(Vector2 position, Vector2 size, int damageValue, bool destroyAfterDamage, float lifeTime)
	{
		gameObject.transform.position = position;
		gameObject.transform.localScale = size;
		this.damageValue = damageValue;
		this.destroyAfterDamage = destroyAfterDamage;
		// Scaled by the global slowdown factor, e.g. 0.2 with a factor of 2 gives 0.4 seconds.
		this.lifeTime = lifeTime * pl_MagicCircle.instance.slowdownGlobalTimer;
	}

    private void OnTriggerStay2D(Collider2D collision)
    {
        // This runs on every physics step of the overlap, so damage repeats each step unless
        // destroyAfterDamage removes the hitbox.
        if (collision.gameObject.layer == 11 && pl_Health.instance.healthValue > 0)
        {
            pl_Health.instance.TakeDamage(damageValue);
            if (destroyAfterDamage)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (destroyBlockOnCollision && collision.GetComponent<GenericBlockScript>())
        {
            CollideWithBlock(collision.GetComponent<GenericBlockScript>());
        }
    }

    void Start()
    {
        // Without destroyAfterDamage nothing here removes the hitbox over time.
        if (destroyAfterDamage)
        {
            Destroy(gameObject, lifeTime);
        }
        
    }

    public void CollideWithFlyingBlock(GenericBlockScript genericBlockScript)
    {
        if (destroyBlockOnCollision)
            CollideWithBlock(genericBlockScript);
    }


    public void CollideWithBlock(GenericBlockScript genericBlockScript)
    {
        // The coroutine belongs to the block, so it keeps running if this hitbox is destroyed.
        genericBlockScript.StartCoroutine(genericBlockScript.DestroyBlock(false));
    }
}
