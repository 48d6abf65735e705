/*
 * Stores which of three pillar placements is active and has no behaviour of its own.
 */
using UnityEngine;

public class NelsonZoePlacements : MonoBehaviour {
    public enum ZoePlacements { leftPillar, midPillar, rightPillar }
    public ZoePlacements activeZoePlacement;
}
