/*
 * Maps collision reports from DemonCollision triggers to DemonEnemy actions: an attackTrigger
 * report calls Attack, while innerCircle and any other type do nothing.
 */
using UnityEngine;

public class DemonCollisionListener : MonoBehaviour {
    DemonEnemy demonEnemy;

    private void Awake() {
        demonEnemy = GetComponentInParent<DemonEnemy>();
    }

    public void CollisionTriggered(DemonCollision.ColliderType type) {
        switch(type) {
            case DemonCollision.ColliderType.innerCircle:
                break;
            case DemonCollision.ColliderType.attackTrigger:
                demonEnemy.Attack();
                break;
            default:
                break;
        }
    }
}
