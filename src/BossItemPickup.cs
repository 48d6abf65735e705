using UnityEngine;

/// <summary>
/// The reward a boss leaves behind (spawned by BossBaseManager or EventSpawnBossItemPacifist).
/// Touching it gives the player that boss's item in the inventory and the save, saves as
/// ItemPickup does, and fires eventOnPickup, which the spawner may hand it. The book shows the
/// item's icon once the book is collected.
/// </summary>
public class BossItemPickup : MonoBehaviour
{
    public enum BossItems
    {
        bossOne,
        bossTwo,
        bossThree,
        bossFour
    }

    public BossItems bossItem;
    public EventBase eventOnPickup;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Layer 11 is the player's layer.
        if (collision.gameObject.layer == 11)
        {
            switch (bossItem)
            {
                case BossItems.bossOne:
                    InventoryManager.instance.bossOne = 1;
                    SaveManager.instance.bossOne = 1;
                    break;
                case BossItems.bossTwo:
                    InventoryManager.instance.bossTwo = 1;
                    SaveManager.instance.bossTwo = 1;
                    break;
                case BossItems.bossThree:
                    InventoryManager.instance.bossThree = 1;
                    SaveManager.instance.bossThree = 1;
                    break;
                case BossItems.bossFour:
                    InventoryManager.instance.bossFour = 1;
                    SaveManager.instance.bossFour = 1;
                    break;
            }

            // Deactivated at once, so the pickup is taken only once.
            gameObject.SetActive(false);
            SaveManager.instance.Save();

            if (eventOnPickup != null)
            {
                eventOnPickup.Trigger();
            }
        }
    }
}
