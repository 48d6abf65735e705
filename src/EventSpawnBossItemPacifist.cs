/*
 * Spawns a copy of the boss item prefab at a marker and can attach a pickup event to it.
 */
using UnityEngine;

public class EventSpawnBossItemPacifist : EventBase
{
    [SerializeField] private Transform bossItemSpawnPos;
    [SerializeField] private GameObject bossItem;
    [SerializeField] private EventBase eventOnPickupToBePlacedOnBossItem;

    public override void Trigger()
    {
        SpawnBossItem();

        NextInLine();
    }

    private void SpawnBossItem()
    {
        Vector3 spawnPos = bossItemSpawnPos.position;

        // Spawned with no rotation.
        GameObject lastSpawned = Instantiate(bossItem, spawnPos, Quaternion.identity);

        if(eventOnPickupToBePlacedOnBossItem != null)
        {
            // The pickup script is looked for on the spawned root first, then on its children; if
            // neither has it, only a log line notes that the event was not attached.
            if (lastSpawned.GetComponent<BossItemPickup>())
            {
                lastSpawned.GetComponent<BossItemPickup>().eventOnPickup = eventOnPickupToBePlacedOnBossItem;
            }
            else if (lastSpawned.GetComponentInChildren<BossItemPickup>())
            {
                lastSpawned.GetComponentInChildren<BossItemPickup>().eventOnPickup = eventOnPickupToBePlacedOnBossItem;
            }
            else
            {
                Debug.Log("Couldn't put event on boss item");
            }
        }

    }
}
