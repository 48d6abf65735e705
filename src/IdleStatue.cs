/*
 * A dormant statue that, when a pl_Movement collider leaves its trigger, releases one pooled
 * StatueEnemy 3.5 units above itself, walking toward the side the player left on. It then shows
 * baseSprite and disables its collider so it fires once. Before each camera swipe it checks
 * visibility; when outside, it re-enables the collider, restores idleSprite if off-screen and
 * hides the enemy. The pool is created in Awake with size 1.
 */
using UnityEngine;

public class IdleStatue : EnemyBaseManager, IBeforeCameraSwipe
{
    [Header("Idle Statue Variables")]
    public Sprite idleSprite;
    public Sprite baseSprite;
    public GameObject statueEnemy;
    bool hasSpawned;
    GameObject spawnedEnemy;
    ObjectPool objectPool;

    void Awake()
    {
        boxCol = GetComponent<BoxCollider2D>();
        sprRen = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        // Any inspector value is overwritten by the sprite the renderer starts with.
        idleSprite = sprRen.sprite;
        startPos = transform.position;
        ObjectPoolStatue();
        showDuringSwipe = true;
    }

    void ObjectPoolStatue()
    {
        objectPool = new ObjectPool(statueEnemy, 1);
        // spawnedEnemy is set here so ResetStatue has an object to hide even before the first
        // SpawnStatue.
        spawnedEnemy = objectPool.SpawnObject();
    }

    public void SpawnStatue(int direction)
    {
        // Together with the disabled collider, this keeps the spawn to once until ResetStatue
        // clears the flag.
        if (hasSpawned) return;
        hasSpawned = true;
        boxCol.enabled = false;

        spawnedEnemy = objectPool.SpawnObject(transform.position + (Vector3.up * 3.5f));
        spawnedEnemy.GetComponent<StatueEnemy>().enemyState = EnemyStates.normal;

        // A negative direction comes from a player left of the statue, so the enemy walks left,
        // toward the player; zero or positive walks right.
        if (direction < 0)
        {
            spawnedEnemy.GetComponent<StatueEnemy>().walkRight = false;
        }
        else
        {
            spawnedEnemy.GetComponent<StatueEnemy>().walkRight = true;
        }
        // A null parent makes the enemy a root object, so moving its former parent no longer
        // carries it.
        spawnedEnemy.transform.parent = null;

        sprRen.sprite = baseSprite;
    }

    public void BeforeCameraSwipe()
    {
        // Resetting depends on the state CheckIfInsideCamera leaves in enemyState.
        CheckIfInsideCamera();
        if (enemyState == EnemyStates.outsideCamera)
        {
            ResetStatue();
        }
    }

    public void ResetStatue()
    {
        hasSpawned = false;
        boxCol.enabled = true;

        // A statue still in view keeps the base sprite, so no visible swap happens.
        if (!InsideCamera())
        {
            sprRen.sprite = idleSprite;
        }
        spawnedEnemy.SetActive(false);
    }

    bool InsideCamera()
    {
        // Horizontal and vertical states count as inside right away, so only other states reach
        // the bounds test below.
        if (CameraScript.instance.cameraState == CameraScript.cameraStates.camHorizontal 
            || CameraScript.instance.cameraState == CameraScript.cameraStates.camVertical)
        { return true; }


        // ll is in screen pixels, so the default bounds are 0 to Screen.width and 0 to
        // Screen.height.
        ll = Camera.main.WorldToScreenPoint(transform.position);
        float rightValue = Screen.width;
        float topValue = Screen.height;

        float minX = 0f;
        float minY = 0f;
        switch (CameraScript.instance.cameraState)
        {
            case CameraScript.cameraStates.camStatic:
                ll = Camera.main.WorldToScreenPoint(transform.position);
                rightValue = Screen.width;
                topValue = Screen.height;

                break;

            case CameraScript.cameraStates.camHorizontal:
                ll.x = transform.position.x;
                minX = CameraScript.instance.minX - 20;
                rightValue = CameraScript.instance.maxX + 20;
                break;
            case CameraScript.cameraStates.camVertical:
                ll.y = transform.position.y;
                minY = CameraScript.instance.minY - 11;
                topValue = CameraScript.instance.maxY + 11;
                break;
            default:
                rightValue = Screen.width;
                topValue = Screen.height;

                break;
        }

        // Bounds are inclusive, e.g. on a 1920 by 1080 screen x 1920 is inside and 1921 is
        // outside.
        if (ll.x < minX || ll.x > rightValue || // x axis
                ll.y < minY || ll.y > topValue)    // y axis
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.gameObject.GetComponent<pl_Movement>())
        {
            return;
        }
        if (ignorePlayer)
        {
            return;
        }
        // A player exactly level with the statue counts as right of it and gives direction 1.
        if (collision.gameObject.transform.position.x < transform.position.x)
        {
            SpawnStatue(-1);
        }
        else
        {
            SpawnStatue(1);
        }
    }
}
