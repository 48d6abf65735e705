/*
 * Drives a projectile that belongs to a parent TorneEnemy and is reused rather than destroyed.
 * EnableProjectile shows it 1.2 units in front of the parent and 0.2 below, restores its speed and
 * starts its animation. While active, Update moves it along the parent's facing and checks
 * overlaps and camera bounds. Every ending goes through StartDestroyProjectile, which stops it and
 * fades the glow. WaitAndDisable then parks it 1.5 units in front of the parent and sets the
 * parent back to idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TorneProjectile : MonoBehaviour, ICollidableWithBlock {
    [SerializeField]
    private Glow glow;
    public float speed;
    public bool active;
    public LayerMask collisionMask;
    private CircleCollider2D circleCol;
    private GameObject torneParent;
    private float startSpeed;
    private float timer;
    private SpriteRenderer spriteRenderer;
    private Animator anim;
    private const string animTriggerStart = "Start";


    private void Start() {
        circleCol = GetComponent<CircleCollider2D>();
        startSpeed = speed;
        // Requires a parent object. Move reads the parent's x scale every frame, so flipping the
        // parent turns a shot that is already in flight.
        torneParent = transform.parent.gameObject;
        spriteRenderer = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
    }
    private void Update() {
        if (!active) { return; }
        Move();
        CollisionCheck();
        if (!InsideCamera()) { StartDestroyProjectile(); }
        // This timer uses plain deltaTime, unaffected by the slowdown.
        timer += Time.deltaTime;
    }

    private void Move() {
        transform.position += Vector3.right * torneParent.transform.localScale.x * Time.deltaTime * speed * pl_MagicCircle.instance.slowdownGlobalTimer;

    }

    private void CollisionCheck() {
        // With a zero direction, the cast reports colliders overlapping the 0.5-radius circle on
        // every layer. Each collider is handled by the first matching component in this chain.
        RaycastHit2D[] rayHit = Physics2D.CircleCastAll(transform.position, 0.5f, Vector2.zero);
        foreach (RaycastHit2D hit in rayHit) {
            if (hit.collider != null) {
                if (hit.collider.GetComponent<BubbleScript>()) {
                    StartDestroyProjectile();
                } else if (hit.collider.GetComponent<GenericBlockScript>()) {
                    CollideWithBlock(hit.collider.GetComponent<GenericBlockScript>());
                } else if (hit.collider.GetComponent<BurnableDoor>()) {
                    hit.collider.GetComponent<BurnableDoor>().ReceiveDamage(1, 1);
                    StartDestroyProjectile();
                } else if (hit.collider.GetComponent<BreakableDoor>()) {
                    hit.collider.GetComponent<BreakableDoor>().BreakDoor();
                    StartDestroyProjectile();
                }
            }
        }
    }

    private bool InsideCamera() {
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        float maxX = Screen.width;
        float maxY = Screen.height;
        float minX = 0;
        float minY = 0;
        // The static state and any unlisted state use the screen rectangle. The horizontal state
        // compares world x against CameraScript minX - 20 to maxX + 20 while y stays in screen
        // pixels; for example, minX 0 and maxX 50 keep world x from -20 to 70 inside. The vertical
        // state does the same for y with a margin of 11.
        switch (CameraScript.instance.cameraState) {
            case CameraScript.cameraStates.camStatic:
                pos = Camera.main.WorldToScreenPoint(transform.position);
                maxX = Screen.width;
                maxY = Screen.height;
                break;
            case CameraScript.cameraStates.camHorizontal:
                pos.x = transform.position.x;
                minX = CameraScript.instance.minX - 20;
                maxX = CameraScript.instance.maxX + 20;
                break;
            case CameraScript.cameraStates.camVertical:
                pos.y = transform.position.y;
                minY = CameraScript.instance.minY - 11;
                maxY = CameraScript.instance.maxY + 11;
                break;
        }
        if (pos.x < minX || pos.x > maxX ||
            pos.y < minY || pos.y > maxY) {
            return false;
        }
        return true;
    }

    public void EnableProjectile() {
        glow.EnableOrFadeInGlow();
        active = true;
        spriteRenderer.enabled = true;
        circleCol.enabled = true;
        speed = startSpeed;
        transform.position = torneParent.transform.position + Vector3.right * torneParent.transform.localScale.x * 1.2f + Vector3.down * 0.2f;
        anim.SetTrigger(animTriggerStart);
        timer = 0;
    }

    public void StartDestroyProjectile() {
        anim.SetTrigger("DestroyThisProjectile");
        active = false;
        circleCol.enabled = false;
        speed = 0;
        glow.RemoveOrFadeOutGlow();
        StartCoroutine(WaitAndDisable());
    }
    private IEnumerator WaitAndDisable() {
        while (!glow.CheckHasFadedOut()) {
            yield return new WaitForEndOfFrame();
        }
        transform.position = torneParent.transform.position + Vector3.right * torneParent.transform.localScale.x * 1.5f;
        timer = 0;
        // The parent is set to idle only after the glow has faded.
        torneParent.GetComponent<TorneEnemy>().myState = TorneEnemy.TorneState.idle;
    }

    /// <summary>
    /// Hides the projectile without touching active, speed or the glow.
    /// </summary>
    public void HideProjectile() {
        spriteRenderer.enabled = false;
        circleCol.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.layer == 11) {
            pl_Health.instance.TakeDamage(1);
            StartDestroyProjectile();
        }
    }

    public void CollideWithFlyingBlock(GenericBlockScript genericBlockScript)
    {
        StartDestroyProjectile();
    }

    public void CollideWithBlock(GenericBlockScript genericBlockScript) {
        StartDestroyProjectile();
    }
}
