/*
 * Zeroes all four boss item counts in both the inventory and the save manager, so the live and
 * saved states match.
 */
using UnityEngine;


public class EventRemoveAllBossItems : EventBase
{
    public override void Trigger()
    {
        InventoryManager.instance.bossOne = 0;
        SaveManager.instance.bossOne = 0;

        InventoryManager.instance.bossTwo = 0;
        SaveManager.instance.bossTwo = 0;

        InventoryManager.instance.bossThree = 0;
        SaveManager.instance.bossThree = 0;

        InventoryManager.instance.bossFour = 0;
        SaveManager.instance.bossFour = 0;

        NextInLine();
    }
}
