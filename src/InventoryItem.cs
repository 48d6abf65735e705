/*
 * Drives one inventory slot whose Image shows lockedSprite or unlockedSprite depending on flags
 * read from InventoryManager. Its name, description and pickup text come from translating the ids
 * in the attached LabelLocalization's multipleStrings. Start captures the sprites and, after a 0.2
 * second delay, translates the strings. CheckUnlockStatus is the refresh entry point: it first
 * applies any upgrade and then chooses the sprite. An upgrade swaps in the upgraded strings and
 * sprite and sets upgraded.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour
{
    public string itemName;
    public string itemDescription;
    public string itemPickup;

    public bool unlocked;
    public Sprite unlockedSprite;
    /// <summary>
    /// The sprite the Image has at Start, so the Image sprite set in the editor serves as the
    /// locked look.
    /// </summary>
    Sprite lockedSprite;
    /// <summary>
    /// The unlocked sprite as set at Start; the breathingFluid case restores it when the head is
    /// out of water.
    /// </summary>
    Sprite originalSprite;

    public bool upgraded;

    public ItemTypes itemType;
    [Header("Upgraded Item")]
    public string upgradedItemName;
    public string upgradedItemDescription;
    public string upgradedItemPickup;
    public Sprite upgradedUnlockedSprite;

    public enum ItemTypes
    {
        none,
        map,
        ring,
        goldNugget,
        medallion,
        goldenBell,
        feather,
        pendant,
        necklace,
        greenGemstone,
        blueGemstone,
        yellowGemstone,
        breathingFluid,
        musicBox,
        lantern,
        catacombsKey,
        bossOne,
        bossTwo,
        bossThree,
        bossFour,
        staff,
        rose,
        slowdown,
        letter,
        book,
        unlockedFromStart,
    }

    InventoryManager invMng;
    TextAsset myTextFile;
    string[] lines, fullId, strings;
    LabelLocalization myLabel;

    // Start is called before the first frame update
    void Start()
    {
        invMng = InventoryManager.instance;
        myLabel = GetComponent<LabelLocalization>();
        originalSprite = unlockedSprite;
        lockedSprite = GetComponent<Image>().sprite;
        // Runs 0.2 seconds after Start and is invoked by name, so the method name must stay
        // StringsCustomStart.
        Invoke("StringsCustomStart", 0.2f);
    }

    void StringsCustomStart()
    {
        myLabel.CustomStart();
        TranslateItemStrings(upgraded);
    }

    /// <summary>
    /// When used, multipleStrings is laid out as 0 name, 1 description, 2 upgraded name, 3 upgraded
    /// description, 4 pickup text and 5 upgraded pickup text. Any non-empty array must hold at
    /// least six ids. An empty array leaves the three fields unchanged.
    /// </summary>
    public void TranslateItemStrings(bool upgraded)
	{
        if(myLabel.multipleStrings.Length > 0)
		{
            if(upgraded)
			{
                itemName = TranslationsManager.instance.FindOutput(myLabel.multipleStrings[2]);
                itemDescription = TranslationsManager.instance.FindOutput(myLabel.multipleStrings[3]);
                itemPickup = TranslationsManager.instance.FindOutput(myLabel.multipleStrings[5]);   
			}
			else
			{
                itemName = TranslationsManager.instance.FindOutput(myLabel.multipleStrings[0]);
                itemDescription = TranslationsManager.instance.FindOutput(myLabel.multipleStrings[1]);
                itemPickup = TranslationsManager.instance.FindOutput(myLabel.multipleStrings[4]);    
            }


        }
	}

    public void CheckUnlockStatus()
    {
        // Any item with a non-empty upgradedItemName runs the upgrade check, so an upgraded sprite
        // is already in unlockedSprite when it is applied below.
        if(upgradedItemName != string.Empty)
        {
            CheckUpgradedItems();
        }
        // The InventoryManager flags are ints, and only the value 1 counts as owned. Some slots
        // read a differently named flag; for example, greenGemstone reads blockMagic and letter
        // reads realLetter.
        unlocked = false;
        switch (itemType)
        {
            case ItemTypes.book:
                if (invMng.book == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.staff:
                if (invMng.staff == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.map:
                if (invMng.invMap == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.ring:
                if (invMng.ring == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.feather:
                if (invMng.feather == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.goldNugget:
                if (invMng.goldNugget == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.medallion:
                if (invMng.medallion == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.slowdown:
                if (invMng.slowdown == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.pendant:
                if (invMng.pendant == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.necklace:
                if (invMng.necklace == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.greenGemstone:
                if (invMng.blockMagic == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.blueGemstone:
                if (invMng.bubbleMagic == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.yellowGemstone:
                if (invMng.lightningMagic == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.breathingFluid:
                if (invMng.underwaterItem == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.lantern:
                if (invMng.lantern == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.musicBox:
                if (invMng.musicBox == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.rose:
                if (invMng.rose == 1)
				{
                    unlocked = true;
                }
                break;
            case ItemTypes.letter:
                if (invMng.realLetter == 1)
                {
                    unlocked = true;
                }
                break;
            case ItemTypes.bossOne:
                // Boss slots need both the boss flag and its item-icon flag set to 1.
                if (invMng.bossOne == 1)
                {
                    if (invMng.bossItemIconOne == 1)
                    {
                        unlocked = true;
                    }
                }
                break;
            case ItemTypes.bossTwo:
                if (invMng.bossTwo == 1)
                {
                    if (invMng.bossItemIconTwo == 1)
                    {
                        unlocked = true;
                    }
                }
                break;
            case ItemTypes.bossThree:
                if (invMng.bossThree == 1)
                {
                    if (invMng.bossItemIconThree == 1)
                    {
                        unlocked = true;
                    }
                }
                break;
            case ItemTypes.bossFour:
                if (invMng.bossFour == 1)
                {
                    if (invMng.bossItemIconFour == 1)
                    {
                        unlocked = true;
                    }
                }
                break;
            case ItemTypes.unlockedFromStart:
                unlocked = true;
                break;
            // Types with no case here (none, goldenBell, catacombsKey) fall through to this branch
            // and show as unlocked.
            default:
                unlocked = true;
                break;
        }

        // The color is reset to white on every check, whatever the result.
        GetComponent<Image>().color = Color.white;
        if (unlocked == true)
        {
            GetComponent<Image>().sprite = unlockedSprite;
        }
        if (unlocked == false)
        {
            GetComponent<Image>().sprite = lockedSprite;
        }
    }

    /// <summary>
    /// Upgrades here are one-way: nothing clears upgraded or restores the base strings.
    /// breathingFluid is the exception and is switched on each call, using upgradedUnlockedSprite
    /// while pl_Health reports the head in water and the original sprite otherwise; its strings
    /// never change.
    /// </summary>
    void CheckUpgradedItems()
	{
        switch (itemType)
        {
            case ItemTypes.goldNugget:
                // The gold nugget upgrades once goldBell is 1, and the letter once catacombsKey is
                // 1.
                if (invMng.goldBell == 1)
                {
                    Upgrade();
                }
                break;
            case ItemTypes.letter:
                if (invMng.catacombsKey == 1)
                {
                    Upgrade();
                }
                break;
            case ItemTypes.rose:
                if (invMng.rose == 1)
                {
                    // The rose upgrades only when brokenRose is 1, pacifistModeEnabled is 1 and
                    // pacifistComplete is 0, all at once.
                    if(SaveManager.instance.brokenRose == 1 && SaveManager.instance.pacifistModeEnabled == 1 && SaveManager.instance.pacifistComplete == 0)
					{
                        Upgrade();
                    }
                }
                break;
            case ItemTypes.breathingFluid:
                if (pl_Health.instance.headInWater == true)
                {
                    unlockedSprite = upgradedUnlockedSprite;
                }
                else
                {
                    unlockedSprite = originalSprite;
                }
                break;
            case ItemTypes.staff:
                if (invMng.staffUpgrade == 1)
                {
                    Upgrade();
                }
                break;
        }
    }
    /// <summary>
    /// Needs at least six entries in multipleStrings, since indexes 2, 3 and 5 hold the upgraded
    /// ids.
    /// </summary>
    void Upgrade()
    {
        itemName = TranslationsManager.instance.FindOutput(myLabel.multipleStrings[2]);
        itemDescription = TranslationsManager.instance.FindOutput(myLabel.multipleStrings[3]);
        itemPickup = TranslationsManager.instance.FindOutput(myLabel.multipleStrings[5]);
        unlockedSprite = upgradedUnlockedSprite;
        upgraded = true;
    }
}
