/*
 * Gives, takes or checks a gold bell through a single Trigger whose behaviour is picked by
 * bellType. Give and take write both the live inventory and the save data so the two agree. The
 * two check modes continue the chain only when their condition holds and otherwise stop it there.
 */
using UnityEngine;

public class EventBellManagement : EventBase
{
    public enum BellTypes { valleyBellPlaced, pickUpBell, checkValleyBellPlacementAtStart, checkBellInventory }
    public BellTypes bellType;
    public InventoryItem inventoryItemToUpdate;
    /// <summary>
    /// Both give and take store this as the bell's placement, and the start-of-scene check compares
    /// the saved placement against it.
    /// </summary>
    public int areaIndex;

    public override void Trigger()
    {
        switch (bellType)
        {
            case BellTypes.pickUpBell:
                GiveItem();
                NextInLine();
                break;
            case BellTypes.valleyBellPlaced:
                TakeItem();
                NextInLine();
                break;
            case BellTypes.checkValleyBellPlacementAtStart:
                // Example: with areaIndex 2 the chain continues only if the saved placement is 2;
                // any other value ends it here.
                if (SaveManager.instance.bellPlacement == areaIndex)
                {
                    NextInLine();
                }
                break;
            case BellTypes.checkBellInventory:
                if (InventoryManager.instance.goldBell == 1)
                {
                    NextInLine();
                }
                break;
        }
    }

    void GiveItem()
    {
        InventoryManager.instance.goldBell = 1;
        SaveManager.instance.goldBell = 1;
        InventoryManager.instance.goldNugget = 1;
        SaveManager.instance.goldNugget = 1;
        SaveManager.instance.bellPlacement = areaIndex;
        inventoryItemToUpdate.CheckUnlockStatus();
    }

    void TakeItem()
    {
        InventoryManager.instance.goldBell = 0;
        SaveManager.instance.goldBell = 0;
        InventoryManager.instance.goldNugget = 0;
        SaveManager.instance.goldNugget = 0;
        inventoryItemToUpdate.CheckUnlockStatus();
        SaveManager.instance.bellPlacement = areaIndex;
    }
}
