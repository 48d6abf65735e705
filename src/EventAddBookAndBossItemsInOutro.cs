using UnityEngine;

public class EventAddBookAndBossItemsInOutro : EventBase
{
    public override void Trigger() // this method will be excecuted when the main script (EventManager) calls it 
    {
        InventoryManager inventoryManager = InventoryManager.instance;
        // The book count is set to 1 rather than added to.
        inventoryManager.book = 1;
        // Boss icons are copied from the saved values, so they match what SaveManager holds.
        inventoryManager.bossItemIconOne = SaveManager.instance.bossOne;
        inventoryManager.bossItemIconTwo = SaveManager.instance.bossTwo;
        inventoryManager.bossItemIconThree = SaveManager.instance.bossThree;
        inventoryManager.bossItemIconFour = SaveManager.instance.bossFour;
        NextInLine();
    }
}
