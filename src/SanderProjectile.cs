/*
 * Reuses an energy orb that is switched off rather than destroyed. Awake detaches it from its
 * parent, keeps the parent reference, and records the starting downDelay, sideDelay and landings.
 * Each OnEnable restores those values, resets gravity to 8, copies the parent's scale and restarts
 * the animation. Die plays the death animation and deactivates the object after half a second.
 * timer counts slowed time since enabling, and block collisions are ignored until it passes 0.5.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class SanderProjectile : EnergyOrbScript, ICollidableWithBlock {

    private Transform sanderParent;
    private float defaultDownDelay;
    private float defaultSideDelay;
    private float defaultGravity;
    private float timer;
    private int defaultLandings;

    /// <summary>
    /// Runs before the first OnEnable, which needs sanderParent and the recorded defaults.
    /// </summary>
    private void Awake() {
        anim = GetComponent<Animator>();
        sanderParent = transform.parent;
        transform.parent = null;
        destroyGenericBlocks = true;
        defaultDownDelay = downDelay;
        defaultSideDelay = sideDelay;
        defaultGravity = 8;
        defaultLandings = landings;
    }

    public override void Start() {
        Invoke("ShowEffect", 0.2f); //Delayed to fix halting in beginning
    }
    protected override void Update() {
        base.Update();
        timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }


    private void OnEnable() {
        Invoke("ShowEffect", 0.2f); //Delayed to fix halting in beginning
        stopMoving = false;
        anim.Play("EnergyOrbNormal", -1, 0f); // Resets the animator play time to 0.
        // Copies the parent's scale, so a mirrored parent gives a mirrored orb.
        transform.localScale = sanderParent.localScale;
        timer = 0;
        downDelay = defaultDownDelay;
        sideDelay = defaultSideDelay;
        gravity = defaultGravity;
        landings = defaultLandings;
    }

    public override void DamageEnemies() {
        // Each enemyChecks point gets a linecast on the Punchable and Player layers. Each
        // component check is independent, so one collider can receive several effects.
        for (int i = 0; i < enemyChecks.Length; i++) {
            hit = Physics2D.Linecast(transform.position, enemyChecks[i].position, LayerMask.GetMask("Punchable", "Player"));
            if (hit.collider != null && hit.collider.gameObject.GetComponent<GenericBlockScript>() != null) {
                timedCollideWithBlock(hit.collider.gameObject.GetComponent<GenericBlockScript>());
            }
            if (hit.collider != null && hit.collider.gameObject.GetComponent<pl_Health>() != null) {
                hit.collider.gameObject.GetComponent<pl_Health>().TakeDamage(damageValue);
            }
            if (hit.collider != null && hit.collider.gameObject.GetComponent<BurnableDoor>() != null) {
                hit.collider.gameObject.GetComponent<BurnableDoor>().ReceiveDamage(damageValue, 1);
            }
            if (hit.collider != null && hit.collider.gameObject.GetComponent<BurnableVine>() != null) {
                hit.collider.gameObject.GetComponent<BurnableVine>().ReceiveDamage(damageValue, 1);
            }
            if (hit.collider != null && hit.collider.gameObject.GetComponent<PressurePlates>() != null) {
                hit.collider.gameObject.GetComponent<PressurePlates>().pressed = true;
            }
        }
    }

    public override void Die() {
        anim.SetTrigger("Die"); //Plays animation of the energyorb dying
        StartCoroutine(DisableSelf(0.5f)); //Counts down to disabling itself
        stopMoving = true; //Stops the energyorb from moving.
        effect.SetActive(false);
    }

    /// <summary>
    /// WaitForSeconds uses scaled game time, not the slowdown timer.
    /// </summary>
    private IEnumerator DisableSelf(float time) {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false); //Disables itself
    }

    public override void CollideWithFlyingBlock(GenericBlockScript genericBlockScript) {
        timedCollideWithBlock(genericBlockScript);
    }

    /// <summary>
    /// Block hits within the first 0.5 units of slowed time after enabling are dropped, not
    /// delayed.
    /// </summary>
    private void timedCollideWithBlock(GenericBlockScript genericBlockScript) {
        if (timer > 0.5f) {
            CollideWithBlock(genericBlockScript);
        }
    }
}
