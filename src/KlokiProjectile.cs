/*
 * Fires a projectile from its parent toward the player's position at activation, moves it in a
 * straight line each frame, and deactivates it when it leaves the screen, overlaps layer 8 while
 * breakOnWall is set, damages the player on layer 11, or strikes a block.
 */
using UnityEngine;

public class KlokiProjectile : MonoBehaviour, ICollidableWithBlock
{
    public float speed;
    public int damageValue;
    public bool breakOnWall;

    public Transform moveDirection;

    private void Awake() {
        // The aiming helper is a separate scene object, so it stays put after the projectile
        // detaches from its parent.
        moveDirection = new GameObject().transform;
        moveDirection.name = "direction";
        // Unity calls OnEnable again after Awake, but by then the parent is null, so aiming
        // happens only once.
        OnEnable();
    }

    private void OnEnable()
    {
        // A reused projectile with no parent keeps its previous direction.
        if (moveDirection == null || transform.parent == null) { return; }
        // The aim origin sits 1.9 units along the parent's x scale, for example a parent at x=5
        // with scale.x=-1 gives x=3.1, and z is 0.
        moveDirection.position = new Vector3(transform.parent.position.x + transform.parent.localScale.x * 1.9f, transform.parent.position.y);
        moveDirection.LookAt(pl_Movement.instance.transform);
        transform.parent = null;
    }

    private void Update() {
        Move();
        InsideCameraCheck();

        if (breakOnWall)
            WallCheck();
    }

    private void Move() {
        // Step per frame is forward × deltaTime × speed × slowdownGlobalTimer, so a factor of 0.5
        // halves the speed and 0 freezes it.
        transform.position += moveDirection.forward * Time.deltaTime * speed * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    private void InsideCameraCheck()
    {
        if (CameraScript.instance.cameraState == CameraScript.cameraStates.camHorizontal || CameraScript.instance.cameraState == CameraScript.cameraStates.camVertical) { return; }

        var viewPos = Camera.main.WorldToScreenPoint(transform.position);
        float width = Screen.width;
        float height = Screen.height;
        // Screen-pixel bounds, so anything outside the current view counts as gone.
        if (viewPos.x < 0 || viewPos.x > width || viewPos.y < 0 || viewPos.y > height) { 
             gameObject.SetActive(false); 
            return; 
        }
    }

    private void WallCheck() {
        // A zero-direction cast acts as an overlap test of radius 0.4 at the current position.
        RaycastHit2D[] collisions = Physics2D.CircleCastAll(transform.position, 0.4f, Vector2.zero);
        foreach (RaycastHit2D circle in collisions) {
            if (circle.collider.gameObject.layer == 8) {
                gameObject.SetActive(false);
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision) {
        // The health check stops damage once health has reached 0.
        if (collision.gameObject.layer == 11 && pl_Health.instance.healthValue > 0) {
            pl_Health.instance.TakeDamage(damageValue);
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.GetComponent<GenericBlockScript>() != null) {
            CollideWithBlock(collision.gameObject.GetComponent<GenericBlockScript>());
        }
    }

    public void CollideWithFlyingBlock(GenericBlockScript genericBlockScript)
    {
        // The coroutine runs on the block because coroutines on this projectile stop when it is
        // deactivated on the next line.
        genericBlockScript.StartCoroutine(genericBlockScript.DestroyBlock(false));
        gameObject.SetActive(false);
    }

    public void CollideWithBlock(GenericBlockScript genericBlockScript)
    {
        genericBlockScript.GotHitByEnemy();
        gameObject.SetActive(false);
    }
}
