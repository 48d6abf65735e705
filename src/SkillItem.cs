/*
 * Drives one skill tree node that spends and refunds orbs. The orb pool lives in
 * InventoryManager.availableOrbsToSpend, and each change is copied to SaveManager. ManageSkill
 * also copies a 1 or 0 flag for the node's skillType. Update redraws the icon and frame every
 * frame from myState, BeingPressed toggles between locked and unlocked, and ResetMySkill forces a
 * refund. Start must run before the other methods, since it caches the Image and the sprite that
 * Image first showed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillItem : MonoBehaviour
{
    public string skillDescription;

    public bool unlocked = false;
    public bool ableToUnlock = false;

    public int orbCost = 1;

    public Sprite coloredSprite;
    public Sprite greySprite;
    public Sprite lockSprite;
    public Sprite backgroundFrame;
    public Sprite backgroundNoFrame;

    /// <summary>
    /// The sprite set on the Image in the scene, captured in Start and shown by CheckUnlockStatus
    /// for locked skills.
    /// </summary>
    private Sprite lockedSprite;
    public SkillStates myState = SkillStates.locked;
    public SkillTypes skillType;

    private InventoryManager invMng;
    private TextAsset myTextFile;
    private string[] lines;
    private string[] fullId;
    private string[] strings;

    [HideInInspector]
    public LabelLocalization myLabelLocalization;
    private Image myImage;
    public Image myBackgroundImage;

    [Header("Numbers")]
    public Image[] numbers;
    public Sprite[] whiteNumbers;
    public Sprite[] greyNumbers;

    // Start is called before the first frame update
    void Start()
    {
        invMng = InventoryManager.instance;

        myLabelLocalization = GetComponent<LabelLocalization>();
        // Invoke looks the method up by name, so renaming LabelCustomStart breaks this delayed
        // call without a compile error.
        Invoke("LabelCustomStart", 0.2f);
        myImage = GetComponent<Image>();
        lockedSprite = myImage.sprite;

    }

    /// <summary>
    /// BeingPressed ignores unavailable and noRefund, while CheckUnlockStatus draws noRefund the
    /// same as unlocked.
    /// </summary>
    public enum SkillStates
    {
        unavailable,
        locked,
        unlocked,
        noRefund
    }

    /// <summary>
    /// none has no case in ManageSkill, so a node of that type writes no flag.
    /// </summary>
    public enum SkillTypes
    {
        none,
        bubbleOne,
        bubbleTwo,
        bubbleThree,
        bubbleFour,
        blockOne,
        blockTwo,
        blockThree,
        blockFour,
        lightOne,
        lightTwo,
        lightThree,
        lightFour
    }

    void LabelCustomStart()
    {
        myLabelLocalization.CustomStart();
        // Index 1 of the translations is taken as the description, so the label needs at least two
        // entries.
        skillDescription = myLabelLocalization.multipleTranslations[1];
    }

    void Update()
    {
        // noRefund has no case here, so its sprites change only through CheckUnlockStatus.
        switch (myState)
        {
            case SkillStates.unavailable:
                myImage.sprite = lockSprite;
                myBackgroundImage.sprite = backgroundNoFrame;
                break;
            case SkillStates.locked:
                // Checked on every frame, so the icon turns grey or coloured as soon as the orb
                // pool changes; for example, with cost 2 and 1 orb left it is grey.
                if(InventoryManager.instance.availableOrbsToSpend >= orbCost)
                {
                    ableToUnlock = true;
                    myImage.sprite = coloredSprite;
                }
                else
                {
                    ableToUnlock = false;
                    myImage.sprite = greySprite;
                }
                myBackgroundImage.sprite = backgroundNoFrame;
                break;
            case SkillStates.unlocked:
                myImage.sprite = coloredSprite;
                myBackgroundImage.sprite = backgroundFrame;
                break;
        }
    }

    public void BeingPressed()
    {
        switch (myState)
        {
            case SkillStates.locked:
                // Pressing a locked skill without enough orbs does nothing.
                if(InventoryManager.instance.availableOrbsToSpend >= orbCost)
                {
                    // Inventory is updated first and SaveManager copies from it, which keeps both
                    // totals equal. With 3 orbs and cost 1, both become 2 and the skill flag
                    // becomes 1.
                    InventoryManager.instance.availableOrbsToSpend -= orbCost;
                    SaveManager.instance.availableOrbsToSpend = InventoryManager.instance.availableOrbsToSpend;
                    myState = SkillStates.unlocked;
                    myImage.sprite = coloredSprite;
                    myBackgroundImage.sprite = backgroundFrame;

                    ManageSkill(1);
                }   
                break;

            case SkillStates.unlocked:
                // Pressing an unlocked skill refunds its full cost and clears its flag.
                InventoryManager.instance.availableOrbsToSpend += orbCost;
                SaveManager.instance.availableOrbsToSpend = InventoryManager.instance.availableOrbsToSpend;
                myState = SkillStates.locked;
                myImage.sprite = coloredSprite;
                myBackgroundImage.sprite = backgroundNoFrame;

                ManageSkill(0);
                break;
        }
    }

    /// <summary>
    /// Writes value (1 for bought, 0 for not) to the InventoryManager field that matches skillType
    /// and mirrors it into SaveManager.
    /// </summary>
    private void ManageSkill(int value)
    {
        switch (skillType)
        {
            case SkillTypes.bubbleOne:
                InventoryManager.instance.skillBubbleOne = value;
                SaveManager.instance.skillBubbleOne = InventoryManager.instance.skillBubbleOne;
                break;

            case SkillTypes.bubbleTwo:
                InventoryManager.instance.skillBubbleTwo = value;
                SaveManager.instance.skillBubbleTwo = InventoryManager.instance.skillBubbleTwo;
                break;

            case SkillTypes.bubbleThree:
                InventoryManager.instance.skillBubbleThree = value;
                SaveManager.instance.skillBubbleThree = InventoryManager.instance.skillBubbleThree;
                break;

            case SkillTypes.bubbleFour:
                InventoryManager.instance.skillBubbleFour = value;
                SaveManager.instance.skillBubbleFour = InventoryManager.instance.skillBubbleFour;
                break;

            case SkillTypes.blockOne:
                InventoryManager.instance.skillBlockOne = value;
                SaveManager.instance.skillBlockOne = InventoryManager.instance.skillBlockOne;
                break;

            case SkillTypes.blockTwo:
                InventoryManager.instance.skillBlockTwo = value;
                SaveManager.instance.skillBlockTwo = InventoryManager.instance.skillBlockTwo;
                break;

            case SkillTypes.blockThree:
                InventoryManager.instance.skillBlockThree = value;
                SaveManager.instance.skillBlockThree = InventoryManager.instance.skillBlockThree;
                break;

            case SkillTypes.blockFour:
                InventoryManager.instance.skillBlockFour = value;
                SaveManager.instance.skillBlockFour = InventoryManager.instance.skillBlockFour;
                break;

            case SkillTypes.lightOne:
                InventoryManager.instance.skillLightningOne = value;
                SaveManager.instance.skillLightningOne = InventoryManager.instance.skillLightningOne;
                break;

            case SkillTypes.lightTwo:
                InventoryManager.instance.skillLightningTwo = value;
                SaveManager.instance.skillLightningTwo = InventoryManager.instance.skillLightningTwo;
                break;

            case SkillTypes.lightThree:
                InventoryManager.instance.skillLightningThree = value;
                SaveManager.instance.skillLightningThree = InventoryManager.instance.skillLightningThree;
                break;

            case SkillTypes.lightFour:
                InventoryManager.instance.skillLightningFour = value;
                SaveManager.instance.skillLightningFour = InventoryManager.instance.skillLightningFour;
                break;

        }
    }

    /// <summary>
    /// Applies the sprites for myState, then picks white or grey digits depending on whether this
    /// object's Image is enabled.
    /// </summary>
    public void CheckUnlockStatus()
    {
        switch (myState)
        {
            case SkillStates.locked:
                myImage.sprite = lockedSprite;
                break;

            case SkillStates.unlocked:
                myImage.sprite = coloredSprite;
                myBackgroundImage.sprite = backgroundFrame;
                break;

            case SkillStates.noRefund:
                myImage.sprite = coloredSprite;
                myBackgroundImage.sprite = backgroundFrame;
                break;
        }

        if (!GetComponent<Image>().enabled)
        {
            ColorText(false);
        }
        else
        {
            ColorText(true);
        }
    }

    public void ResetMySkill()
    {
        // Refunds orbCost whatever myState is, so the total only stays right when the skill was
        // bought.
        InventoryManager.instance.availableOrbsToSpend += orbCost;
        SaveManager.instance.availableOrbsToSpend = InventoryManager.instance.availableOrbsToSpend;
        myState = SkillStates.locked;
        myImage.sprite = coloredSprite;
        myBackgroundImage.sprite = backgroundNoFrame;

        ManageSkill(0);
    }

    /// <summary>
    /// numbers, whiteNumbers and greyNumbers are parallel arrays; both sprite arrays need at least
    /// as many entries as numbers.
    /// </summary>
    void ColorText(bool colorMe)
    {
        for(int a = 0; a < numbers.Length; a++)
        {
            if (colorMe)
            {
                numbers[a].sprite = whiteNumbers[a];
            }
            else
            {
                numbers[a].sprite = greyNumbers[a];
            }
        }
    }
}
