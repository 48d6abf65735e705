/*
 * Grants one fixed key item when its event fires. Trigger first lets an optional ItemOverrideFiles
 * asset replace the chosen item and its sprite and text ids. It then sets the matching flag to 1
 * in both InventoryManager and SaveManager, and for most items records a fixed id in
 * SaveManager.collectedItems. Finally it plays the pickup sound, refreshes a linked inventory
 * slot, shows the pickup popup when its text and sprite are set, runs the collectible achievement
 * check and continues the chain through NextInLine.
 */
using UnityEngine;

public class EventGiveItem : EventBase
{
    public enum Items { ring, map, lightning, bell, goldNugget, musicBox, letter, catacombsKey, rose, waterAbility, cloak, book };
    /// <summary>
    /// This is set in the inspector, but OverrideItem writes to this field, so an override stays in
    /// effect for any later trigger on the same component.
    /// </summary>
    public Items itemToGive;

    [Space]
    public string itemNameId;
    public string itemDescriptionId;
    public string itemSecondDescriptionId;
    public Sprite sprite;
    [Space]
    public InventoryItem inventoryItemToUpdate;
    public AudioFiles itemPickupAudio;

    [Header("Override Variables, only in Random Mode")]
    public int itemOverrideId;
    public ItemOverrideFiles itemOverrideFile;
    
    public override void Trigger()
    {
        // The override runs before the switch so that both the switch and the popup check below
        // use the replaced item and texts.
        if(itemOverrideFile != null)
        {
            OverrideItem();
        }
        
        // Each case writes the same flag to InventoryManager for the running game and to
        // SaveManager so that it persists; the numbers added to collectedItems are fixed ids.
        switch (itemToGive)
        {
            case Items.ring:
                InventoryManager.instance.ring = 1;
                SaveManager.instance.ring = 1;
                break;

            case Items.map:
                InventoryManager.instance.invMap = 1;
                SaveManager.instance.map = 1;
                SaveManager.instance.collectedItems.Add(2);
                PauseManager.instance.RevealVisibleMap();
                break;

            case Items.lightning:
                InventoryManager.instance.lightningMagic = 1;
                HudManager.instance.PickUpMagic(2);
                SaveManager.instance.lightningMagic = 1;
                SaveManager.instance.collectedItems.Add(5);
                break;

            case Items.bell:
                InventoryManager.instance.goldBell = 1;
                SaveManager.instance.goldBell = 1;
                SaveManager.instance.collectedItems.Add(20);
                break;

            case Items.goldNugget:
                InventoryManager.instance.goldNugget = 1;
                SaveManager.instance.goldNugget = 1;
                break;

            case Items.musicBox:
                InventoryManager.instance.musicBox = 1;
                SaveManager.instance.musicBox = 1;
                SaveManager.instance.collectedItems.Add(17);
                break;

            case Items.letter:
                InventoryManager.instance.realLetter = 1;
                SaveManager.instance.realLetter = 1;
                SaveManager.instance.collectedItems.Add(21);
                break;

            case Items.catacombsKey:
                InventoryManager.instance.catacombsKey = 1;
                SaveManager.instance.catacombsKey = 1;
                SaveManager.instance.collectedItems.Add(15);
                break;

            case Items.rose:
                InventoryManager.instance.rose = 1;
                SaveManager.instance.rose = 1;
                SaveManager.instance.collectedItems.Add(22);
                break;

            case Items.waterAbility:
                InventoryManager.instance.underwaterItem = 1;
                SaveManager.instance.underwaterItem = 1;
                SaveManager.instance.collectedItems.Add(14);
                break;

            case Items.cloak:
                InventoryManager.instance.necklace = 1;
                SaveManager.instance.necklace = 1;
                SaveManager.instance.collectedItems.Add(13);
                HudManager.instance.AddSpecialMagicSprite("Item_Necklace");
                // The marker index is set to 1 on the magic circle and copied to SaveManager, so
                // the saved index matches the live one.
                pl_MagicCircle.instance.markerIndex = 1;
                SaveManager.instance.currentMarkerIndex = pl_MagicCircle.instance.markerIndex;
                break;

            case Items.book:
                InventoryManager.instance.book = 1;
                break;
        }

        if (itemPickupAudio != null)
        {
            SoundEffectManager.instance.PlaySound(itemPickupAudio, SettingsManager.instance.soundEffectVolume);
        }

        // With no slot linked this is skipped; otherwise the slot rechecks its unlock state after
        // the flags above are already set.
        if (inventoryItemToUpdate != null)
        {
            inventoryItemToUpdate.CheckUnlockStatus();
        }

        // The popup needs a name id, a description id and a sprite, and any one of them being
        // empty or missing skips it; an empty second description id is still passed on. The
        // coroutine runs on this component, so it stops if this object is disabled or destroyed.
        if(itemNameId != "" && itemDescriptionId != "" && sprite != null)
        {
            StartCoroutine(ItemPickupGui.instance.ShowPopUp(sprite, itemNameId, itemDescriptionId, itemSecondDescriptionId));
        }

        // NextInLine runs at once and does not wait for the popup coroutine.
        PauseManager.instance.CollectibleAchievementCheck();
        NextInLine();
    }

    void OverrideItem()
    {
        // Override values not listed here leave itemToGive unchanged, but the sprite and text ids
        // below are still replaced.
        switch (itemOverrideFile.overrideItemToGive)
        {
           //If there's an item override file the item to give for 'abilityOne' should be 'ring'
           case ItemOverrideFiles.OverrideItems.abilityOne:
                itemToGive = Items.ring;
                break;
           
           //If there's an item override file the item to give for 'bell' should be 'bell'
           case ItemOverrideFiles.OverrideItems.bell:
                itemToGive = Items.bell;
                break;
        
           //If there's an item override file the item to give for 'catacombskey' should be 'catacombsKey'
           case ItemOverrideFiles.OverrideItems.catacombsKey:
                itemToGive = Items.catacombsKey;
                break;
                
           //If there's an item override file the item to give for 'cloak' should be 'cloak'
           case ItemOverrideFiles.OverrideItems.cloak:
                itemToGive = Items.cloak;
                break;
        
           //If there's an item override file the item to give for 'goldnugget' should be 'goldNugget'
           case ItemOverrideFiles.OverrideItems.goldNugget:
                itemToGive = Items.goldNugget;
           break;
        }
        
        // These fields are overwritten from the asset in every case, so the popup check in Trigger
        // tests the asset's values.
        sprite = itemOverrideFile.sprite;
        itemNameId = itemOverrideFile.nameId;
        itemDescriptionId = itemOverrideFile.descriptionId;
        itemSecondDescriptionId = itemOverrideFile.secondDescriptionId;
    }
}
