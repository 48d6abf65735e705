/*
 * Drives an enemy projectile in one of two modes set by followPlayer. In the straight mode,
 * ConstantMovement carries it: Start holds its speed at 0, Aim sets the direction, Fire restores
 * the speed, and hits can set the speed back to 0. In the following mode, Update turns
 * targetDirection toward the pl_Movement.instance object and moves along it, and KillProjectile
 * fades it out before the Destroy trigger. Hits set the public hitPlayer, hitBlock and
 * hitLightning flags, and block hits and lightning hits share triggeredOnceBool.
 */
using UnityEngine;

public class NelsonProjectile : MonoBehaviour, ICollidableWithBlock
{
    [SerializeField]
    protected ConstantMovement constantMovement;
    [SerializeField]
    protected float speed;
    [SerializeField]
    Vector3 projectileAimOffset = new Vector3(0, 0, 0);
    [SerializeField]
    private Collider2D collider;
    [SerializeField]
    private Animator animator;


    public bool followPlayer;
    private float sightDistance = 100f;
    private bool firstFind;
    private bool trackingPlayer;
    [SerializeField]
    private Transform targetDirection;
    [SerializeField]
    private float turningSpeed = 1f;
    private GameObject player;
    private Vector3 startPos;
    public bool moveTowardsPlayer = true;

    public float followTime = 5f;
    private bool triggeredMoveOut;
    private bool killed;
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    private float alphaValue = 1f;
    [SerializeField]
    private float fadeOutSpeed = 1f;
    public bool hitPlayer;
    public bool hitBlock;
    public bool hitLightning;
    private float circleSpeed = 1f;
    private float circleSize = 1f;
    private float circleGrowSpeed = 0.1f;
    /// <summary>
    /// Set by the first lightning or block hit. After that, neither BreakLightning nor
    /// CollideWithBlock acts on another target.
    /// </summary>
    private bool triggeredOnceBool;
    [SerializeField]
    private bool destroyProjectileOnBlockHit = true;
    [SerializeField]
    private bool destroyBlockDirectly;

    private void Start() {
        startPos = transform.position;
        // Holds a straight projectile still until Fire. In this mode Aim, Fire and the hit
        // handlers need constantMovement to be set.
        if (!followPlayer && constantMovement != null) {
            constantMovement.speed = 0;
        }
        if (followPlayer) {
            player = pl_Movement.instance.gameObject;
        }
    }


    /// <summary>
    /// For example, aiming from (0,0,0) at a player at (3,4,0) with zero offset gives the direction
    /// (0.6,0.8,0).
    /// </summary>
    public virtual void Aim() {
        if (!followPlayer) {
            Vector3 projectileAimDirection = Vector3.Normalize((pl_Movement.instance.transform.position + projectileAimOffset) - transform.position);
            constantMovement.direction = projectileAimDirection;
        }
    }
    public virtual void Aim(float xDirection) {

    }

    public virtual void Fire() {

        if (!followPlayer) {
            constantMovement.speed = speed;
        }
    }

    void Update() {

        if (followPlayer) {
            Rotate();
            Move();
            if (followTime > 0)
                followTime -= Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        }
        // Alpha drops by deltaTime × slowdown × fadeOutSpeed per frame. At fadeOutSpeed 1 with no
        // slowdown it reaches 0 in about a second, and then Destroy is triggered.
        if (killed && followPlayer) {
            speed = 0;
            spriteRenderer.color = new Color(255, 255, 255, alphaValue);
            alphaValue -= Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * fadeOutSpeed;
            if (alphaValue <= 0) {
                animator.SetTrigger("Destroy");
            }

        }
        BreakLightning();


    }

    protected void BreakLightning() {
        // A circle cast of radius 0.5 with zero distance acts as an overlap test on the
        // LightningBolt layer only.
        RaycastHit2D rayHit = Physics2D.CircleCast(transform.position, 0.5f, Vector2.right, 0, 1 << LayerMask.NameToLayer("LightningBolt"));
        if (rayHit && rayHit.collider.GetComponent<LightningScript>() != null && rayHit.collider.GetComponent<LightningScript>().enabled)
        {
            Debug.Log("Hit projectile!");
            if (!triggeredOnceBool) {
                rayHit.collider.GetComponent<LightningScript>().DestroyMe(true);
                triggeredOnceBool = true;
            }
            if (destroyProjectileOnBlockHit) {
                hitLightning = true;
                if (!followPlayer) {
                    constantMovement.speed = 0;
                }
            }

        }
    }
    /// <summary>
    /// The horizontal and vertical camera states skip the check. Otherwise, leaving the screen
    /// rectangle destroys the object and returns false.
    /// </summary>
    public bool InsideCameraCheck() {
        if (CameraScript.instance.cameraState == CameraScript.cameraStates.camHorizontal ||
     CameraScript.instance.cameraState == CameraScript.cameraStates.camVertical) {
            return true;
        }
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        float maxX = Screen.width;
        float maxY = Screen.height;
        if (pos.x < 0 || pos.x > maxX ||
            pos.y < 0 || pos.y > maxY) {
            Destroy(gameObject);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Disabling the collider stops further trigger callbacks. A following projectile only sets
    /// killed, so Update fades it before Destroy.
    /// </summary>
    public void KillProjectile() {
        collider.enabled = false;
        if (!followPlayer) {
            animator.SetTrigger("Destroy");
        }
        if (constantMovement != null) {
            constantMovement.speed = 0;
        }
        killed = true;
    }

    private void DestroyProjectile() {
        Destroy(gameObject);
    }

    private void FollowProjectileDeath() {

    }

    /// <summary>
    /// Runs on every physics step of an overlap. A collider on layer 11 takes precedence over a
    /// block component.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision) {
        Debug.Log("Collided with: " + collision.gameObject.name);
        if (collision.gameObject.layer == 11) {
            hitPlayer = true;
            if (!followPlayer) {
                constantMovement.speed = 0;
            }

        } else if (collision.GetComponent<GenericBlockScript>()) {
            GenericBlockScript genericBlock = collision.GetComponent<GenericBlockScript>();
            CollideWithBlock(genericBlock);

        }
    }
    private void DamageBlock(GenericBlockScript genericBlock) {
    }

    private void Rotate() {
        Debug.DrawRay(transform.position, Vector3.right * sightDistance, Color.red);
        RaycastHit2D hitPlayer = Physics2D.CircleCast(transform.position, sightDistance, Vector2.zero, 0, (1 << 11));
        if (!hitPlayer) { trackingPlayer = false; return; }
        if (!firstFind) { trackingPlayer = true; }
        if (trackingPlayer && !firstFind) { firstFind = true; }
        // If the target is found and then missed for one frame, trackingPlayer stays false and the
        // heading stays fixed, even if the target comes back into range.
        if (!trackingPlayer && firstFind) { return; }
        Quaternion targetRot = GetTargetRotation();
        // Each frame covers deltaTime × turningSpeed × slowdown of the remaining turn. That is
        // about 0.017 at 60 fps with both factors at 1, so the turn eases out.
        targetDirection.rotation = Quaternion.Lerp(targetDirection.rotation, targetRot, Time.deltaTime * turningSpeed * pl_MagicCircle.instance.slowdownGlobalTimer);
    }
    private Quaternion GetTargetRotation() {
        Vector3 dir = player.transform.position - targetDirection.position;
        // A direction of (0,1) gives 90 degrees, so targetDirection.right ends up pointing at the
        // player.
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        Quaternion quat = Quaternion.AngleAxis(angle, Vector3.forward);
        return quat;
    }

    private void Move() {
        transform.position += targetDirection.right * Time.deltaTime * speed * pl_MagicCircle.instance.slowdownGlobalTimer;
    }
    public void SetAnimationBackwards() {
        if (animator != null) {
            animator.SetBool("backwards", true);
            if (spriteRenderer != null) {
                spriteRenderer.gameObject.transform.localScale = new Vector3(-1, 1, 1);

            } else {
                transform.localScale = new Vector3(-1, 1, 1);

            }
        }
    }

    public void CollideWithFlyingBlock(GenericBlockScript genericBlockScript) {
        CollideWithBlock(genericBlockScript);
    }

    /// <summary>
    /// destroyBlockDirectly chooses between DestroyBlock and GotHitByEnemy.
    /// destroyProjectileOnBlockHit alone decides whether the projectile reports the hit and stops.
    /// </summary>
    public void CollideWithBlock(GenericBlockScript genericBlockScript) {
        if (!triggeredOnceBool) {
            if (destroyBlockDirectly) {
                StartCoroutine(genericBlockScript.DestroyBlock(false));
            } else {
                genericBlockScript.GotHitByEnemy();
            }

            triggeredOnceBool = true;
        }
        if (destroyProjectileOnBlockHit) {
            hitBlock = true;
            if (!followPlayer) {
                constantMovement.speed = 0;
            }
        }
    }
}
