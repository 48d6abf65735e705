/*
 * Throws a shield piece in an arc and removes it after 4 seconds of slowed time. Start picks
 * fallSpeed between -10 and -8. Because movement adds down × fallSpeed, a negative value first
 * carries the piece upward until gravityForce raises fallSpeed past 0; for example, -8 with
 * gravity 8 turns after one second. Horizontal speed is 4 × launchDirection. With fadeOut set,
 * alpha falls by fadeOutSpeed per slowed second.
 */
using UnityEngine;

public class ShielderShield : MonoBehaviour {

    public int launchDirection;
    public float gravityForce = 8f;
    public float fallSpeedLower = -8f;
    public float fallSpeedHigher = -10f;
    private float fallSpeed;
    private float timer;
    [SerializeField]
    private bool fadeOut;
    private SpriteRenderer spriteRenderer;
    private float alphaValue;
    [SerializeField]
    private float fadeOutSpeed = 1f;
    [SerializeField]
    private Animator animator;
    
    private float animatorSpeedMin = 1f;
    private float animatorSpeedMax = 1.5f;

    private void Start() {
        fallSpeed = Random.Range(fallSpeedLower, fallSpeedHigher);
        if (animator != null) {
            SetRandomAnimatorSpeed();
        }
        if (fadeOut) {
            spriteRenderer = GetComponent<SpriteRenderer>();
            alphaValue = 1;
        }
    }

    private void Update() {
        fallSpeed += gravityForce * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;

        timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        Vector3 moveDirection = Vector3.right * launchDirection * 4;
        moveDirection += Vector3.down * fallSpeed;
        transform.position += moveDirection * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
        if (timer > 4) {
            Destroy(gameObject);
        }
        if (fadeOut) {
            spriteRenderer.color = new Color(255, 255, 255, alphaValue);
            alphaValue -= Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * fadeOutSpeed;
        }
    }
    public void SetAnimationBackwards() {
        if (animator != null) {
            animator.SetBool("backwards", true);
        }
    }

    public void SetRandomAnimatorSpeed() {
        // Picks a playback speed between 1 and 1.5, so separate pieces play at different speeds.
        animator.speed = Random.Range(animatorSpeedMin, animatorSpeedMax);
    }
}
