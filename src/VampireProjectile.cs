/*
 * A falling projectile whose ConstantMovement speed and direction are set once in Start from the
 * Direction value, along with the matching animation. Left mirrors the sprite through a negative x
 * scale. It destroys itself when it leaves the screen under a static camera, and it destroys any
 * block whose trigger it enters.
 */
using UnityEngine;

public class VampireProjectile : MonoBehaviour, ICollidableWithBlock
{
    [SerializeField]
    private ConstantMovement constantMovement;
    [SerializeField]
    private float speed;

    public enum Direction { left, down, right };
    public Direction direction;

    [SerializeField]
    Animator animator;
    void Start()
    {
        constantMovement.speed = speed;
        // direction must be set before Start runs. Later changes do not reach ConstantMovement.
        switch (direction)
        {
            case Direction.down:
                constantMovement.direction = new Vector3(0, -1, 0);
                animator.SetTrigger("Down");
                break;
            case Direction.left:
                constantMovement.direction = new Vector3(-1, -1, 0);
                transform.localScale = new Vector3(-1, 1, 1);
                animator.SetTrigger("Side");
                break;
            case Direction.right:
                constantMovement.direction = new Vector3(1, -1, 0);
                animator.SetTrigger("Side");
                break;
            default:
                break;
        }
    }

    void Update()
    {
        InsideCameraCheck();
    }

    void InsideCameraCheck()
    {
        // In horizontal or vertical camera states this check never destroys the projectile.
        if (CameraScript.instance.cameraState == CameraScript.cameraStates.camHorizontal ||
            CameraScript.instance.cameraState == CameraScript.cameraStates.camVertical)
        {
            return;
        }

        var enemyScreenPos = Camera.main.WorldToScreenPoint(transform.position);
        float max_width = Screen.width;
        float max_height = Screen.height;

        if (enemyScreenPos.x < 0 || enemyScreenPos.x > max_width || enemyScreenPos.y < 0 || enemyScreenPos.y > max_height)
        {
            Destroy(gameObject);
            return;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Every block trigger is routed as a flying block, and both routes end in DestroyBlock.
        if (collision.GetComponent<GenericBlockScript>())
        {
            CollideWithFlyingBlock(collision.GetComponent<GenericBlockScript>());
        }
    }

    public void CollideWithFlyingBlock(GenericBlockScript genericBlockScript)
    {
        CollideWithBlock(genericBlockScript);
    }

    public void CollideWithBlock(GenericBlockScript genericBlockScript)
    {
        // The coroutine runs on the block, so it does not depend on this projectile staying alive.
        genericBlockScript.StartCoroutine(genericBlockScript.DestroyBlock(false));
    }
}
