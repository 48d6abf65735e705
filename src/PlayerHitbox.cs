/*
 * Trigger hitbox that damages the enemies or bosses it touches and notifies dragon hands. It skips
 * targets that are already taking damage or are invincible, and it can deactivate itself after a
 * hit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerHitbox : MonoBehaviour
{

    public int damageValue;
    public bool disableOnImpact;
    [Header("This is used with bubble projectiles to fix a bug. Keep at false otherwise")]
    [SerializeField]
    private bool dontCollideWithBouncers;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<EnemyBaseManager>() != null)
        {
            // && binds tighter than ||, so any FlyEnemy is always skipped, while a BouncerEnemy is
            // skipped only when dontCollideWithBouncers is set.
            if (collision.GetComponent<FlyEnemy>() != null || collision.GetComponent<BouncerEnemy>() != null && dontCollideWithBouncers)
            {
                return;
            }
            else
            {
                EnemyBaseManager enemy = collision.GetComponent<EnemyBaseManager>();
                // Targets that are mid-damage or invincible are ignored without disabling the
                // hitbox, so it can still hit something else.
                if (enemy.enemyState == EnemyBaseManager.EnemyStates.takeDamage || enemy.invincible)
                {
                    return;
                }
                else
                {
                    enemy.ReceiveDamage(damageValue, false, false, true);
                    if (disableOnImpact)
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }
        else if (collision.GetComponent<BossBaseManager>())
        {
            BossBaseManager boss = collision.GetComponent<BossBaseManager>();
            if (boss.bossState == BossBaseManager.BossStates.takeDamage || boss.invincible)
            {
                return;
            }
            else
            {
                boss.ReceiveDamage(damageValue, "AttackOrbs");
                if (disableOnImpact)
                {
                    gameObject.SetActive(false);
                }
            }
        }
        else if (collision.GetComponent<VicarDragonHand>())
        {
            VicarDragonHand dragonHand = collision.GetComponent<VicarDragonHand>();
            dragonHand.Attacked();
            // Unlike enemies and bosses, a dragon hand always deactivates the hitbox, regardless
            // of disableOnImpact.
            gameObject.SetActive(false);
        }

    }
}
