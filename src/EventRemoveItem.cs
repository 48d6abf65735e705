/*
 * Removes one kind of item by zeroing its count in both the inventory and the save manager, then
 * can refresh an inventory slot. Choosing the book also clears the four boss item icons.
 */
using UnityEngine;

public class EventRemoveItem : EventBase
{
    public enum Items
    {
        none,
        goldNugget,
        goldBell,
        staff,
        book
    }

    public Items itemsToRemove;

    [Space]
    public InventoryItem inventoryItemToUpdate;

    public override void Trigger()
    {
        // none matches no case, so nothing is removed and only the refresh and the chain run.
        switch (itemsToRemove) 
        { 
            case Items.goldNugget:
                InventoryManager.instance.goldNugget = 0;
                SaveManager.instance.goldNugget = 0;

                break;

            case Items.goldBell:
                // Removing the bell also zeroes the gold nugget.
                InventoryManager.instance.goldNugget = 0;
                SaveManager.instance.goldNugget = 0;

                InventoryManager.instance.goldBell = 0;
                SaveManager.instance.goldBell = 0;

                break;

            case Items.staff:
                InventoryManager.instance.staff = 0;
                SaveManager.instance.staff = 0;

            break;

            case Items.book:
                InventoryManager.instance.book = 0;
                SaveManager.instance.book = 0;
                RemoveCollectedBossItemsToBookInPause();
                break;
        }

        // Refreshes the slot's unlock state after the counts change; an empty field skips this.
        if(inventoryItemToUpdate != null) {
            inventoryItemToUpdate.CheckUnlockStatus();
        }

            NextInLine();
    }



    /// <summary>
    /// Zeroes the four boss item icon values in both the inventory and the save manager.
    /// </summary>
    private void RemoveCollectedBossItemsToBookInPause()
    {
        InventoryManager inventoryManager = InventoryManager.instance;
        inventoryManager.bossItemIconOne = 0;
        SaveManager.instance.bossItemIconOne = 0;

        inventoryManager.bossItemIconTwo = 0;
        SaveManager.instance.bossItemIconTwo =0;

        inventoryManager.bossItemIconThree = 0;
        SaveManager.instance.bossItemIconThree = 0;

        inventoryManager.bossItemIconFour = 0;
        SaveManager.instance.bossItemIconFour = 0;
    }
}
