/*
 * Animates a falling drop. It hangs for hangTime, then falls with growing speed, both scaled by
 * pl_MagicCircle's global slowdown factor. It falls until a probe point touches ground (layer 8)
 * or water (layer 4), then snaps to the surface, plays the Splash animation and plays a sound if
 * it is on screen. OnEnable resets the timer, position, speed and animation, so each re-enable
 * starts a fresh fall. isSplashing blocks further collision handling until that reset.
 */
using UnityEngine;

public class WaterDrop : MonoBehaviour
{
    public float hangTime;
    public float speed;
    public float acceleration;
    public Transform collisionPointGround;
    [SerializeField] Transform collisionPointWater;

    Vector3 waterOffset;

    float startSpeed;
    float timer;
    Animator anim;
    Vector2 startPos;
    Vector2 previousPos;
    protected bool isSplashing;
    Vector2 screenPos;
    public AudioFiles splashSfx;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        // Captured once in Awake, so every re-enable returns the drop to this first position.
        startPos = transform.position;
        startSpeed = speed;
        waterOffset = collisionPointWater.position;
    }
    private void OnEnable()
    {

        isSplashing = false;
        timer = 0;
        anim.Play("Drop", -1, 0);
        transform.position = startPos;
        speed = startSpeed;
    }
    protected virtual void Update()
    {
        // The slowdown factor scales elapsed time: 0.5 makes hangTime last twice as many real
        // seconds.
        timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        if (timer > hangTime)
        {
            speed += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * acceleration;
            MoveDrop();
            CheckForSurfaceCollission();
        }

    }
    void MoveDrop()
    {
        // Movement is multiplied by localScale.y, so a drop with y scale -1, as the spawner can
        // set, moves upward.
        transform.position += Vector3.down * transform.localScale.y * Time.deltaTime * speed * pl_MagicCircle.instance.slowdownGlobalTimer;
    }
    void CheckForSurfaceCollission()
    {
        // Ground is tested first, so if both probes hit in the same frame the ground branch wins.
        if (CollidedWithGround() && !isSplashing)
        {
            previousPos = collisionPointGround.position;
            // A linecast from the drop's centre to the probe finds the surface point to snap to. 1
            // << 8 masks layer 8 only.
            RaycastHit2D hits = Physics2D.Linecast(transform.position, collisionPointGround.position, 1 << 8);
            transform.position = hits.point;
            PlaySplashAnimation();
            isSplashing = true;

        }
        else if (CollidedWithWater() && !isSplashing)
        {
            previousPos = collisionPointWater.position;
            RaycastHit2D hits = Physics2D.Linecast(transform.position, collisionPointWater.position, 1 << 4);
            transform.position = hits.point;
            PlaySplashAnimation();
            isSplashing = true;
        }


    }
    bool CollidedWithGround()
    {

        // A linecast whose start and end are the same point acts as an overlap test at the probe.
        bool hit = Physics2D.Linecast(collisionPointGround.position, collisionPointGround.position, 1 << 8);

        if (hit)
            return true;
        else
            return false;
    }
    bool CollidedWithWater()
    {
        bool hit = Physics2D.Linecast(collisionPointWater.position, collisionPointWater.position, 1 << 4);

        if (hit)
            return true;
        else
            return false;
    }
    void AlignWithSurface(Vector3 collissionPoint, int layer)
    {

        Debug.DrawLine(previousPos, collissionPoint);

        RaycastHit2D hit = Physics2D.Linecast(previousPos, collissionPoint, (1 << layer));
        if (layer == 8)
        {
            transform.position = hit.point;
        }
        if (layer == 4)
        {
            transform.position = new Vector2(hit.point.x, hit.point.y);
        }
    }
    public void DeactivateSelf()
    {
        gameObject.SetActive(false);
    }
    void PlaySplashAnimation()
    {

        anim.SetTrigger("Splash");
        // Setting timer to -10 stops Update from moving the drop until the timer climbs back past
        // hangTime. With a non-negative hangTime, that takes at least hangTime + 10 scaled
        // seconds.
        timer = -10;
        InsideCameraCheck();
    }
    void InsideCameraCheck()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        float screenHeight = Screen.height;
        float screenWidth = Screen.width;
        // The sound plays only when the splash lies strictly inside the main camera's screen, for
        // example with 0 < x < Screen.width.
        if (screenPos.y > 0 && screenPos.y < screenHeight && screenPos.x > 0 && screenPos.x < screenWidth)
        {
            SoundEffectManager.instance.PlaySound(splashSfx, SettingsManager.instance.soundEffectVolume);
        }
    }
}
