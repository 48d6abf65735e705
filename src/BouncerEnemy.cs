/*
 * Moves an enemy back and forth along one axis between the two walls around its spawn point,
 * playing a bounce animation and sound at each turn. Start picks the axis from raycasts and
 * measures the travel span. After that, Update feeds a growing timer into Mathf.PingPong to place
 * the enemy along that span. While the enemy is outside the camera, the timer stops. A camera
 * swipe resets the timer.
 */
using UnityEngine;

public class BouncerEnemy : EnemyBaseManager, IBeforeCameraSwipe, IAfterCameraSwipe
{
    public LayerMask collisionMask;
    public AudioFiles bounceSound;

    /// <summary>
    /// bounceDir is either up or right. startPoint and endPoint are the span's far and near ends,
    /// and endPoint is where PingPong's zero lies.
    /// </summary>
    Vector2 bounceDir, startPoint, endPoint;
    float travelDistance;
    float timer;
    int lastMoveDir = 0;

    // Start is called before the first frame update
    void Start()
    {
        sprRen = GetComponent<SpriteRenderer>();
        boxCol = GetComponent<BoxCollider2D>();
        anim = GetComponent<Animator>();
        startSpeed = movementSpeed;
        GetBounceDirection();   
        SetBounceArea();
        startPos = transform.position;
        CheckIfInsideCamera();
    }   

    void GetBounceDirection()
    {
        // A ray that misses leaves its point at (0,0), so its distance is measured to the world
        // origin.
        RaycastHit2D upDownHit = Physics2D.Raycast(transform.position, Vector2.up, 100f, collisionMask.value);
        RaycastHit2D downHit = Physics2D.Raycast(transform.position, Vector2.down, 100f, collisionMask.value);
        RaycastHit2D rightHit = Physics2D.Raycast(transform.position, Vector2.right, 100f, collisionMask.value);
        RaycastHit2D leftHit = Physics2D.Raycast(transform.position, Vector2.left, 100f, collisionMask.value);

        float upDownDistance = Mathf.Min(Vector2.Distance(transform.position, upDownHit.point), Vector2.Distance(transform.position, downHit.point));
        float leftRightDistance = Mathf.Min(Vector2.Distance(transform.position, rightHit.point), Vector2.Distance(transform.position, leftHit.point));

        // The axis with the nearer wall wins, and a tie goes to horizontal. For example, walls up
        // 2, down 5, right 3 and left 4 give min 2 against min 3, so the enemy bounces vertically.
        if (upDownDistance < leftRightDistance)
        {
            bounceDir = Vector2.up;
        }
        else
        {
            bounceDir = Vector2.right;
        }
    }
    
    void SetBounceArea()
    {
        RaycastHit2D tmpHit = Physics2D.Raycast(transform.position, bounceDir, Mathf.Infinity, collisionMask.value);
        // Both ends are pulled inward by a third of the collider size on both axes. For example, a
        // ceiling at y 10, a floor at y 0 and a size of 1.5 give ends at y 9.5 and 0.5, 0.5 either
        // side in x. The span is therefore about 9.06, not 9.
        startPoint = tmpHit.point - new Vector2(boxCol.size.x / 3, boxCol.size.y / 3);


        tmpHit = Physics2D.Raycast(transform.position, bounceDir * -1, Mathf.Infinity, collisionMask.value);
        endPoint = tmpHit.point + new Vector2(boxCol.size.x / 3, boxCol.size.y / 3);

        travelDistance = Vector2.Distance(startPoint, endPoint);
    }

    // Update is called once per frame
    void Update()
    {
        if (enemyState != EnemyStates.outsideCamera)
        {
            MoveBouncer();
        }
    }

    void MoveBouncer()
    {
        // The timer only grows. PingPong folds it into a range from 0 to travelDistance and back.
        timer += movementSpeed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

        Vector2 tmpPos;
        int moveDir;

        
        if (bounceDir.y > 0)
        {
            tmpPos = new Vector2(transform.position.x, endPoint.y + Mathf.PingPong(timer, travelDistance));
        }
        else
        {
            tmpPos = new Vector2(endPoint.x + Mathf.PingPong(timer, travelDistance), transform.position.y);
        }

        // The unused axis is copied from the current position, so only the moving axis decides the
        // sign.
        if (tmpPos.x < transform.position.x || tmpPos.y < transform.position.y)
        {
            moveDir = -1;
        }
        else if (tmpPos.x > transform.position.x || tmpPos.y > transform.position.y)
        {
            moveDir = 1;
        }
        else
        {
            moveDir = 0;
        }

        // lastMoveDir starts at 0, so the first movement also fires the trigger and the sound.
        // After that, they fire only when the direction reverses.
        if (lastMoveDir != moveDir)
        {
            if (moveDir != 0)
            {
                lastMoveDir = moveDir;
                if (bounceDir.y > 0)
                {
                    anim.SetTrigger("BounceVertical");
                }
                else
                {
                    anim.SetTrigger("BounceHorizontal");
                }
                SoundEffectManager.instance.PlaySound(bounceSound, SettingsManager.instance.soundEffectVolume);
            }
        }

        transform.position = tmpPos;
    }

    public void BeforeCameraSwipe()
    {
        CheckIfInsideCamera();
    }

    public void AfterCameraSwipe()
    {
        // PingPong returns this value unchanged while it is below travelDistance. As a result, the
        // enemy resumes near its spawn offset from endPoint and moves away from it.
        timer = Vector2.Distance(startPos, endPoint);
        CheckIfInsideCamera();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Damage applies only to colliders on layer 11, unless the player is ignored or the
        // collider cooldown is set.
        if (collision.gameObject.layer == 11)
        {
            if (ignorePlayer || colliderCooldown)
            {
                return;
            }

            pl_Health.instance.TakeDamage(damageValue);
        }
    }
}
