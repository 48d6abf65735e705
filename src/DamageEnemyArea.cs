/*
 * On Start, casts one line from this object to each check transform against the Punchable layer
 * and damages what each line hits: enemies, bosses, destroyable objects, and bomb walls that are
 * not event walls. All of the damage is dealt in the same frame, because the coroutine yields only
 * once, after the loop has finished.
 */
using System.Collections;
using UnityEngine;

public class DamageEnemyArea : MonoBehaviour
{
    public Transform[] checksAround;
    [SerializeField]
    private bool checkPacifist;

    private RaycastHit2D hit;
    private int damageValue = 1;

    private void Start()
    {
        StartCoroutine(DamageEnemiesAround());
    }

    private IEnumerator DamageEnemiesAround()
    {
        for (int i = 0; i < checksAround.Length; i++)
        {
            // Linecast returns only the first collider along the line, so an object behind it on
            // the same line is not damaged.
            hit = Physics2D.Linecast(transform.position, checksAround[i].position, 1 << LayerMask.NameToLayer("Punchable"));
            // These checks are independent, so one collider that carries several of these
            // components receives each kind of damage.
            if (hit.collider != null && hit.collider.gameObject.GetComponent<EnemyBaseManager>() != null)
            {
                hit.collider.gameObject.GetComponent<EnemyBaseManager>().ReceiveDamage(damageValue, false, false, checkPacifist);
            }
            if (hit.collider != null && hit.collider.gameObject.GetComponent<BossBaseManager>() != null)
            {
                hit.collider.gameObject.GetComponent<BossBaseManager>().ReceiveDamage(damageValue, "DamageEnemyArea");
            }
            if (hit.collider != null && hit.collider.gameObject.GetComponent<Destroyable>() != null)
            {
                hit.collider.gameObject.GetComponent<Destroyable>().ReceiveDamage(damageValue, 1);
            }
            // Event walls are skipped. Other bomb walls start their explosion coroutine on this
            // component, so it runs only while this object stays active.
            if (hit.collider != null && hit.collider.gameObject.GetComponent<BombWallSetup>() != null && !hit.collider.gameObject.GetComponent<BombWallSetup>().isEventWall)
            {
                StartCoroutine(hit.collider.gameObject.GetComponent<BombWallSetup>().ExplosionDelay());
            }
        }
        yield return null;
    }
}
