/*
 * Moves a boss projectile in a straight line along its right axis, keeping a separate visual copy
 * in step with it. It disables itself after ten seconds, on hitting the player, or on hitting a
 * block, which it also destroys.
 */
using UnityEngine;

public class StoneFaceProjectile : MonoBehaviour, ICollidableWithBlock
{
    GameObject myVisualSprite;
    public Vector2 targetPos;
    public float movementSpeed = 5;
    public int damageValue = 1;

    private void Start()
    {
        // Clones itself as the visible copy. The clone's script is disabled at once, so its Start
        // does not run and spawn another, and its collider is off. This object keeps the collider
        // and hides its own sprite.
        myVisualSprite = Instantiate(gameObject, transform.position, Quaternion.identity);
        myVisualSprite.GetComponent<StoneFaceProjectile>().enabled = false;
        myVisualSprite.GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<OneClipSpriteAnimationScript>().enabled = false;
        GetComponent<SpriteRenderer>().enabled = false;
        Invoke("Breaking", 10f);
    }

    public void SetTarget(Vector2 myTargetPos, float speed)
    {
        targetPos = myTargetPos;
        Vector2 me = transform.position;
        Vector2 direction = targetPos - me;
        // Converts radians to degrees. A target straight above gives 90, which turns
        // transform.right to point up.
        float angle = Mathf.Atan2(direction.y, direction.x) * 57.29578f;
        transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        movementSpeed = speed;
    }

    public void BulletHell(float speed)
    {
        movementSpeed = speed;
    }

    private void Update()
    {

    }

    private void LateUpdate()
    {
        if(myVisualSprite != null)
        {
            myVisualSprite.transform.position = transform.position;
        }
        // The copy is moved before this step, so it trails one frame behind. Speed scales with the
        // global slowdown.
        transform.position += transform.right * movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    void Breaking()
    {
        if (myVisualSprite != null)
            myVisualSprite.SetActive(false);
        gameObject.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Damage is skipped in the ironFeet magic state or when player health is already zero.
        if (collision.gameObject.layer == 11 && pl_MagicCircle.instance.specialMagicState != pl_MagicCircle.SpecialMagicStates.ironFeet && pl_Health.instance.healthValue > 0)
        {
            pl_Health.instance.TakeDamage(damageValue);
            Breaking();
        }

        if (collision.gameObject.GetComponent<GenericBlockScript>() != null)
            CollideWithBlock(collision.gameObject.GetComponent<GenericBlockScript>());
    }
    public void CollideWithFlyingBlock(GenericBlockScript genericBlockScript)
    {
        CollideWithBlock(genericBlockScript);
    }

    public void CollideWithBlock(GenericBlockScript genericBlockScript)
    {
        genericBlockScript.StartCoroutine(genericBlockScript.DestroyBlock(false));
        Breaking();
    }
}
