using UnityEngine;

/// <summary>
/// Clears the first boss item and its icon in both the inventory and the save data, then continues.
/// </summary>
public class EventRemoveBossItem : EventBase
{
    public override void Trigger()
    {
        InventoryManager.instance.bossOne = 0;
        SaveManager.instance.bossOne = 0;
        InventoryManager.instance.bossItemIconOne = 0;
        SaveManager.instance.bossItemIconOne = 0;
        NextInLine();
    }
}
