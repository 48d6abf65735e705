/*
 * When a collider on layer 11 enters, copies this trigger's configured placement into
 * nelsonEnemy's activeZoePlacement. Does nothing if no enemy is set.
 */
using UnityEngine;

public class NelsonZoePlacementTrigger : MonoBehaviour {
    [SerializeField]
    private NelsonEnemy nelsonEnemy;
    [SerializeField]
    private NelsonEnemy.ZoePlacementStates placementTrigger;

    private void OnTriggerEnter2D(Collider2D collision) {
        if (nelsonEnemy != null && collision.gameObject.layer == 11) {
            nelsonEnemy.activeZoePlacement = placementTrigger;
        }
    }
}
