/*
 * Runs a pooled sludge shot that flies along moveDirection at speed until it hits something or
 * leaves the screen. OnEnable detaches it and resets the animator, the glow and the dead flag for
 * reuse. Every ending sets dead and the DestroyTheProjectile trigger. StartDestroyProjectile then
 * zeroes the direction, fades the glow, and deactivates the object once the fade ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SludgeProjectile : MonoBehaviour, ICollidableWithBlock {
    public Vector3 moveDirection;
    public float speed;
    public int damageValue;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private Glow glow;
    private bool dead;

    void Update() {
        if (!dead)
            Move();

        InsideCameraCheck();
    }

    private void Move() {
        transform.position += moveDirection * Time.deltaTime * speed * pl_MagicCircle.instance.slowdownGlobalTimer;
    }

    private void OnEnable() {
        Debug.Log("Enabled");
        gameObject.transform.parent = null;
        animator.SetTrigger("ResetTheProjectile");
        glow.enabled = true;
        glow.SetStartValues();
        glow.ToggleGlow(true);
        dead = false;
    }

    private void InsideCameraCheck() {
        // The horizontal and vertical camera states skip the check. Otherwise, a screen position
        // outside 0..Screen.width by 0..Screen.height ends the shot.
        if (CameraScript.instance.cameraState == CameraScript.cameraStates.camHorizontal ||
     CameraScript.instance.cameraState == CameraScript.cameraStates.camVertical) {
            return;
        }
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        float maxX = Screen.width;
        float maxY = Screen.height; 
        if (pos.x < 0 || pos.x > maxX ||
            pos.y < 0 || pos.y > maxY) {
            dead = true;
            animator.SetTrigger("DestroyTheProjectile");
            return;
        }
    }

    private void OnTriggerStay2D(Collider2D collision) {
        // dead makes the damage happen only once, and no damage is dealt when health is 0 or less.
        if (!dead && collision.gameObject.layer == 11 && pl_Health.instance.healthValue > 0) {
            pl_Health.instance.TakeDamage(damageValue);
            dead = true;
            animator.SetTrigger("DestroyTheProjectile");
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.GetComponent<GenericBlockScript>()) {
            CollideWithBlock(collision.GetComponent<GenericBlockScript>());
        }
    }
    private void StartDestroyProjectile() {
        StartCoroutine(DestroyProjectile());
    }
    private IEnumerator DestroyProjectile() {
        moveDirection = new Vector3(0, 0, 0);
        glow.RemoveOrFadeOutGlow();
        // Polls once per frame until the glow reports it has faded, so deactivation waits for the
        // fade.
        while (!glow.CheckHasFadedOut()) {
            yield return new WaitForEndOfFrame();
        }
        gameObject.SetActive(false);
    }
    /// <summary>
    /// A flying block is destroyed outright, while a normal contact only calls GotHitByEnemy.
    /// </summary>
    public void CollideWithFlyingBlock(GenericBlockScript genericBlockScript)
    {
        genericBlockScript.StartCoroutine(genericBlockScript.DestroyBlock(false));
        dead = true;
        animator.SetTrigger("DestroyTheProjectile");
    }

    public void CollideWithBlock(GenericBlockScript genericBlockScript)
    {
        genericBlockScript.GotHitByEnemy();
        dead = true;
        animator.SetTrigger("DestroyTheProjectile");
    }
}
