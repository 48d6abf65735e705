/*
 * Adds one orb or one tear to the player's counts when its event fires, plays the pickup sound,
 * shows the matching info popup, records itemId as collected, runs the collectible achievement
 * check and continues the chain.
 */
using UnityEngine;

public class EventGiveOrb : EventBase
{
    public enum ItemToGive { orb, tear}
    public ItemToGive itemToGive;

    public int itemId;
    public AudioFiles pickedUpAudio;
    
    public override void Trigger()
    {
        switch (itemToGive)
        {
            case ItemToGive.orb:
                SoundEffectManager.instance.PlaySound(pickedUpAudio, SettingsManager.instance.soundEffectVolume);
                InfoPopup.instance.ShowMessage("InfoPopup_Orb", 2.0f, 2);
                // The total and the spendable count each rise by one in InventoryManager, and each
                // new value is copied to SaveManager so the two stay equal; for example, a total
                // of 4 with 2 spendable becomes 5 and 3.
                InventoryManager.instance.totalOrbCount++;
                SaveManager.instance.totalOrbCount = InventoryManager.instance.totalOrbCount;
                InventoryManager.instance.availableOrbsToSpend++;
                SaveManager.instance.availableOrbsToSpend = InventoryManager.instance.availableOrbsToSpend;

                SaveManager.instance.collectedOrbs.Add(itemId);
                SaveManager.instance.collectedItems.Add(itemId);
                
                break;
            
            // Tears follow the same steps as orbs, with their own counters, popup id and collected
            // list.
            case ItemToGive.tear:
                SoundEffectManager.instance.PlaySound(pickedUpAudio, SettingsManager.instance.soundEffectVolume);
                InfoPopup.instance.ShowMessage("InfoPopup_Tear", 2.0f, 2);
                InventoryManager.instance.totalTearCount++;
                SaveManager.instance.totalTearCount = InventoryManager.instance.totalTearCount;
                InventoryManager.instance.availableTearsToSpend++;
                SaveManager.instance.availableTearsToSpend = InventoryManager.instance.availableTearsToSpend;

                SaveManager.instance.collectedTears.Add(itemId);
                SaveManager.instance.collectedItems.Add(itemId);
                break;
        }

        PauseManager.instance.CollectibleAchievementCheck();
        NextInLine();
    }
}
