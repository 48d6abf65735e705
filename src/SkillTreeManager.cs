/*
 * Drives the skill tree screen. Populate borrows the shared skill tree object from the pause menu,
 * gathers every SkillItem from skillRows into allSkills and rebuilds their states. While
 * skillTreeActive is set, Update sends pad input to SkillTreeNavigating each frame. That method
 * moves a cursor over the row grid, refreshes the texts for the selected item, and lets the player
 * unlock, refund or reset all skills. ChangeUnlockStatus derives every item's state from the
 * InventoryManager flags, so it runs after each change. Pressing B hands the object back and
 * restores the navigating state a tenth of a second later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillTreeManager : MonoBehaviour
{

    /// <summary>
    /// Singleton reference, assigned in Awake.
    /// </summary>
    public static SkillTreeManager instance;
    /// <summary>
    /// Moved to outPos while closed and to the origin while open; the shared skill tree object is
    /// parented here only while the tree is open.
    /// </summary>
    public Transform parentNode;
    /// <summary>
    /// Grid of rows: skillIndexY picks a row and skillIndexX a dot in its horizontalDots. Rows may
    /// differ in length, so X is clamped after every move.
    /// </summary>
    public InventoryNavigation[] skillRows;


    /// <summary>
    /// ChangeUnlockStatus reads each of these lists at indexes 0 to 3, so each needs at least four
    /// items assigned.
    /// </summary>
    public List<SkillItem> blockRow = new List<SkillItem>();
    public List<SkillItem> bubbleRow = new List<SkillItem>();
    public List<SkillItem> lightningRow = new List<SkillItem>();

    /// <summary>
    /// Snapped each frame to the world position of the selected dot.
    /// </summary>
    public Image skillMarker;


    private int skillIndexX;
    private int skillIndexY;

    /// <summary>
    /// Seconds since the last cursor move. A move needs more than 0.2 s, so holding the stick steps
    /// roughly five times a second.
    /// </summary>
    private float skillInputDelay;

    [Header("Orb upgrades")]
    [SerializeField]
    private Text enoughOrbsForUpgradeText;

    public Text skillDescText;
    public Text orbCountText;
    public Text availableOrbCountText;
    public Text unlockText;
    public Text enoughOrbText;
    public Text skillCostText;

    private LabelLocalization orbCountLabel;
    private LabelLocalization availableOrbCountLabel;
    private LabelLocalization skillCostLabel;

    private LabelLocalization myLabel;

    private InputManager inputMng;
    private Rewired.Player rewiredPlayer;
    private int verticalInt;
    private int horizontalInt;
    private int pauseInt;
    private int leftShldInt;
    private int rightShldInt;
    private int aButtonInt;
    private int bButtonInt;
    private int xButtonInt;
    private int yButtonInt;

    /// <summary>
    /// Local position of parentNode while the tree is closed, applied in Start and LeaveSkillTree.
    /// </summary>
    private Vector2 outPos = new Vector2(0, 360);

    /// <summary>
    /// Flat list of all SkillItems, rebuilt on each Populate. It stays empty until Populate first
    /// runs, so ChangeUnlockStatus and reset-all do nothing to it before then.
    /// </summary>
    private List<SkillItem> allSkills = new List<SkillItem>();


    /// <summary>
    /// Gate for Update: true from Populate until LeaveSkillTree.
    /// </summary>
    public bool skillTreeActive;

    public Text[] buttonPromptTexts;

    [Header("Audio Files")]
    public AudioFiles placeUpgradeAudio;
    public AudioFiles removeUpgradeAudio;

    //-----------------


    private void Awake()
    {
        instance = this;

        
    }

    void Start()
    {
        // InputManager.instance is dereferenced here, so it must already be set when this Start
        // runs.
        myLabel = GetComponent<LabelLocalization>();

        //Player things
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        horizontalInt = inputMng.horizontalInt;
        verticalInt = inputMng.verticalInt;
        aButtonInt = inputMng.aButton;
        bButtonInt = inputMng.bButton;
        xButtonInt = inputMng.xButton;
        yButtonInt = inputMng.yButton;


        availableOrbCountLabel = availableOrbCountText.GetComponent<LabelLocalization>();
        skillCostLabel = skillCostText.GetComponent<LabelLocalization>();

        // The tree starts in its closed position.
        parentNode.transform.localPosition = outPos;

    }


    private bool canUpgradeOrb;

    /// <summary>
    /// Opens the tree. Items are gathered into allSkills before ChangeUnlockStatus, because that
    /// method resets states through allSkills. Each item then applies its new state through
    /// CheckUnlockStatus. skillTreeActive is set last, so navigation starts on the next Update.
    /// </summary>
    public void Populate()
    {
        DialogGui.instance.EndDialog();

        skillIndexX = 0;
        skillIndexY = 0;

        enoughOrbText.text = string.Empty;

        // The object is parented here and centred; LeaveSkillTree returns it to skillTreeNode.
        PauseManager.instance.movableSkillTreeObject.transform.parent = parentNode.transform;
        PauseManager.instance.movableSkillTreeObject.transform.localPosition = Vector2.zero;

        parentNode.transform.localPosition = Vector2.zero;

        for (int i = 0; i < buttonPromptTexts.Length; i++)
        {
            // Prompts become visible with their translated text; LeaveSkillTree hides them again
            // by setting their colour to clear.
            buttonPromptTexts[i].text = buttonPromptTexts[i].GetComponent<LabelLocalization>().translatedText;
            buttonPromptTexts[i].color = Color.white;
        }

        // Cleared first so that opening the tree again does not add duplicate entries.
        allSkills.Clear();

        for (int x = 0; x < skillRows.Length; x++)
        {
            for (int i = 0; i < skillRows[x].horizontalDots.Length; i++)
            {
                allSkills.Add(skillRows[x].horizontalDots[i].GetComponent<SkillItem>());
            }

        }




        HudManager.instance.ManageHudPositions(false);

        ChangeUnlockStatus();

        for (int i = 0; i < allSkills.Count; i++)
        {
            allSkills[i].CheckUnlockStatus();
        }

        pl_States.instance.ChangeState(pl_States.ZoeStates.dialog);
        PauseManager.instance.ChangeUnlockStatus();

        skillTreeActive = true;


    }

    /// <summary>
    /// Reverses Populate: prompts are hidden, parentNode is parked at outPos, the object goes back
    /// to the pause menu and the HUD is restored.
    /// </summary>
    void LeaveSkillTree()
    {
        for (int i = 0; i < buttonPromptTexts.Length; i++)
        {
            buttonPromptTexts[i].color = Color.clear;
        }


        parentNode.transform.localPosition = outPos;
        PauseManager.instance.movableSkillTreeObject.transform.parent = PauseManager.instance.skillTreeNode.transform;
        PauseManager.instance.movableSkillTreeObject.transform.localPosition = Vector2.zero;

        skillTreeActive = false;

        HudManager.instance.ManageHudPositions(true);

        // The player state changes 0.1 s later through Invoke, and the string must match the
        // DelayLeave method name exactly.
        Invoke("DelayLeave", 0.1f);
    }


    void DelayLeave()
    {
        pl_States.instance.ChangeState(pl_States.ZoeStates.navigating);
    }

    // Update is called once per frame
    void Update()
    {
        if (skillTreeActive)
        {
            SkillTreeNavigating();
            // B is read after navigation in the same frame, so that frame's A, X and Y presses are
            // still handled before leaving.
            bool quit = rewiredPlayer.GetButtonDown(bButtonInt);
            if (quit) LeaveSkillTree();
        }
    }

    /// <summary>
    /// Runs every frame while open. It reads input and moves the cursor, then updates the texts and
    /// performs the action for the selected item. Last, it refreshes the orb counters and the
    /// flashing upgrade hint.
    /// </summary>
    void SkillTreeNavigating()
    {
        float verticalInput = rewiredPlayer.GetAxis(verticalInt);
        float horizontalInput = rewiredPlayer.GetAxis(horizontalInt);
        bool menuSelect = rewiredPlayer.GetButtonDown(aButtonInt);
        bool deactivateModifier = rewiredPlayer.GetButtonDown(xButtonInt);
        bool resetEverything = rewiredPlayer.GetButtonDown(yButtonInt);

        float skillInputDelayMax = 0.2f;
        skillInputDelay += Time.deltaTime;

        // A 0.5 axis threshold acts as a dead zone. Each branch resets the shared delay, so at
        // most one of the four moves happens per frame.
        if (verticalInput > 0.5f && skillInputDelay > skillInputDelayMax && skillIndexY > 0)
        {

            skillIndexY--;
            skillInputDelay = 0;
        }

        if (verticalInput < -0.5f && skillInputDelay > skillInputDelayMax && skillIndexY < skillRows.Length - 1)
        {

            skillIndexY++;
            skillInputDelay = 0;
        }

        if (horizontalInput > 0.5f && skillInputDelay > skillInputDelayMax && skillIndexX < skillRows[skillIndexY].horizontalDots.Length - 1)
        {

            skillIndexX++;
            skillInputDelay = 0;
        }

        if (horizontalInput < -0.5f && skillInputDelay > skillInputDelayMax && skillIndexX > 0)
        {

            skillIndexX--;
            skillInputDelay = 0;
        }



        // Changing rows can leave X past the end of a shorter row. For example, X = 3 moving into
        // a row of 2 dots becomes X = 1.
        if (skillIndexX > skillRows[skillIndexY].horizontalDots.Length-1)
        {
            skillIndexX = skillRows[skillIndexY].horizontalDots.Length-1;
        }



        skillMarker.transform.position = new Vector2(skillRows[skillIndexY].horizontalDots[skillIndexX].transform.position.x, skillRows[skillIndexY].horizontalDots[skillIndexX].transform.position.y);

    

        // Unavailable items show no description.
        if (skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myState != SkillItem.SkillStates.unavailable)
        {
            skillDescText.text = skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().skillDescription;
        }
        else skillDescText.text = string.Empty;

        skillCostText.text = skillCostLabel.translatedText + ": " + skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().orbCost;
        // The state branches run in order and later ones overwrite the texts, re-reading state
        // after any action. Locked and ableToUnlock lets A unlock; locked otherwise shows
        // translation 3; unlocked lets Y refund. Unavailable and noRefund clear the unlock text,
        // and noRefund then shows the item's own text.
        if (skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myState == SkillItem.SkillStates.locked && skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().ableToUnlock)
        {
            unlockText.text = myLabel.multipleTranslations[1];
            enoughOrbText.text = skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myLabelLocalization.multipleTranslations[0];

            if (menuSelect)
            {
                skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().BeingPressed();
                // Every state is rebuilt right after BeingPressed, so the branches below already
                // see the new states.
                ChangeUnlockStatus();
                SoundEffectManager.instance.PlaySound(placeUpgradeAudio, SettingsManager.instance.soundEffectVolume);

               // Achievements are checked only after an unlock, not after a refund.
               AchievementCheck();
            }
        }

       if (skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myState == SkillItem.SkillStates.locked &&
            !skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().ableToUnlock)
        { enoughOrbText.text = myLabel.multipleTranslations[3]; unlockText.text = string.Empty; }

        if (skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myState == SkillItem.SkillStates.unlocked)
        {
            unlockText.text = myLabel.multipleTranslations[1];
            enoughOrbText.text = skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myLabelLocalization.multipleTranslations[0];

            if (resetEverything)
            {
                skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().BeingPressed();
                ChangeUnlockStatus();
                SoundEffectManager.instance.PlaySound(removeUpgradeAudio, SettingsManager.instance.soundEffectVolume);
            }
        }

        if (skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myState == SkillItem.SkillStates.unavailable || skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myState == SkillItem.SkillStates.noRefund)
        {
            enoughOrbText.text = myLabel.multipleTranslations[2]; unlockText.text = string.Empty;
        }

        if (skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myState == SkillItem.SkillStates.noRefund)
        { enoughOrbText.text = skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myLabelLocalization.multipleTranslations[0]; unlockText.text = string.Empty; }





        // X refunds every unlocked and noRefund item through ResetMySkill, then rebuilds all
        // states once.
        if (deactivateModifier)
        {
            List<SkillItem> reset = new List<SkillItem>();

            for (int i = 0; i < allSkills.Count; i++)
            {
                if (allSkills[i].myState == SkillItem.SkillStates.unlocked ||
                    allSkills[i].myState == SkillItem.SkillStates.noRefund)
                {
                    allSkills[i].ResetMySkill();
                }
            }


            SoundEffectManager.instance.PlaySound(removeUpgradeAudio, SettingsManager.instance.soundEffectVolume);

            ChangeUnlockStatus();
        }

        

        //ChangeOrbCount
        if (InventoryManager.instance.totalOrbCount < 10) orbCountText.text = "0" + InventoryManager.instance.totalOrbCount.ToString() + "/99";
        else orbCountText.text = InventoryManager.instance.totalOrbCount.ToString() + "/99";

        if (InventoryManager.instance.availableOrbsToSpend < 10) availableOrbCountText.text = "0" + InventoryManager.instance.availableOrbsToSpend.ToString();
        else availableOrbCountText.text = InventoryManager.instance.availableOrbsToSpend.ToString();


        // The hint is shown only while the pause menu reports that an orb upgrade can be unlocked.
        // CustomStart reruns every frame while it is shown.
        canUpgradeOrb = PauseManager.instance.CanUnlockOrbUpgrade();

        if (canUpgradeOrb)
        {
            enoughOrbsForUpgradeText.enabled = true;
            enoughOrbsForUpgradeText.GetComponent<LabelLocalization>().CustomStart();
        }
        else enoughOrbsForUpgradeText.enabled = false;

        //Always Flashing

        enoughOrbsForUpgradeText.color = Color.Lerp(PauseManager.instance.enoughOrbsWhite, PauseManager.instance.enoughOrbsGrey, Mathf.PingPong(Time.unscaledTime, 0.5f));
    }

    /// <summary>
    /// Rebuilds every state from the inventory flags, where only a value of 1 counts. All items
    /// start unavailable. The magic flag makes item 0 locked. Each owned tier makes itself
    /// unlocked, the tier before it noRefund, and the next tier locked. Later tiers overwrite
    /// earlier ones: with tiers one and two owned, a row reads noRefund, unlocked, locked,
    /// unavailable. Only the highest owned tier is therefore refundable.
    /// </summary>
    public void ChangeUnlockStatus()
    {
        for (int i = 0; i < allSkills.Count; i++)
        {
            allSkills[i].myState = SkillItem.SkillStates.unavailable;
        }



        if (InventoryManager.instance.blockMagic == 1) blockRow[0].myState = SkillItem.SkillStates.locked;

        if (InventoryManager.instance.skillBlockOne == 1)
        {
            blockRow[0].myState = SkillItem.SkillStates.unlocked;
            blockRow[1].myState = SkillItem.SkillStates.locked;
        }
        if (InventoryManager.instance.skillBlockTwo == 1)
        {
            blockRow[0].myState = SkillItem.SkillStates.noRefund;
            blockRow[1].myState = SkillItem.SkillStates.unlocked;
            blockRow[2].myState = SkillItem.SkillStates.locked;
        }

        if (InventoryManager.instance.skillBlockThree == 1)
        {
            blockRow[1].myState = SkillItem.SkillStates.noRefund;
            blockRow[2].myState = SkillItem.SkillStates.unlocked;
            blockRow[3].myState = SkillItem.SkillStates.locked;
        }

        if (InventoryManager.instance.skillBlockFour == 1)
        {
            blockRow[2].myState = SkillItem.SkillStates.noRefund;
            blockRow[3].myState = SkillItem.SkillStates.unlocked;
        }



        if (InventoryManager.instance.bubbleMagic == 1) bubbleRow[0].myState = SkillItem.SkillStates.locked;

        if (InventoryManager.instance.skillBubbleOne == 1)
        {
            bubbleRow[0].myState = SkillItem.SkillStates.unlocked;
            bubbleRow[1].myState = SkillItem.SkillStates.locked;
        }
        if (InventoryManager.instance.skillBubbleTwo == 1)
        {
            bubbleRow[0].myState = SkillItem.SkillStates.noRefund;
            bubbleRow[1].myState = SkillItem.SkillStates.unlocked;
            bubbleRow[2].myState = SkillItem.SkillStates.locked;
        }

        if (InventoryManager.instance.skillBubbleThree == 1)
        {
            bubbleRow[1].myState = SkillItem.SkillStates.noRefund;
            bubbleRow[2].myState = SkillItem.SkillStates.unlocked;
            bubbleRow[3].myState = SkillItem.SkillStates.locked;
        }

        if (InventoryManager.instance.skillBubbleFour == 1)
        {
            bubbleRow[2].myState = SkillItem.SkillStates.noRefund;
            bubbleRow[3].myState = SkillItem.SkillStates.unlocked;
        }



        if (InventoryManager.instance.lightningMagic == 1) lightningRow[0].myState = SkillItem.SkillStates.locked;

        if (InventoryManager.instance.skillLightningOne == 1)
        {
            lightningRow[0].myState = SkillItem.SkillStates.unlocked;
            lightningRow[1].myState = SkillItem.SkillStates.locked;
        }
        if (InventoryManager.instance.skillLightningTwo == 1)
        {
            lightningRow[0].myState = SkillItem.SkillStates.noRefund;
            lightningRow[1].myState = SkillItem.SkillStates.unlocked;
            lightningRow[2].myState = SkillItem.SkillStates.locked;
        }

        if (InventoryManager.instance.skillLightningThree == 1)
        {
            lightningRow[1].myState = SkillItem.SkillStates.noRefund;
            lightningRow[2].myState = SkillItem.SkillStates.unlocked;
            lightningRow[3].myState = SkillItem.SkillStates.locked;
        }

        if (InventoryManager.instance.skillLightningFour == 1)
        {
            lightningRow[2].myState = SkillItem.SkillStates.noRefund;
            lightningRow[3].myState = SkillItem.SkillStates.unlocked;
        }



        // Collectible achievements are re-evaluated after every rebuild.
        PauseManager.instance.CollectibleAchievementCheck();
    }

   /// <summary>
   /// Called after each unlock. It grants the achievement once tier four is owned in all three
   /// rows, and records that a skill point has been placed.
   /// </summary>
   void AchievementCheck()
    {
        if (InventoryManager.instance.skillBlockFour == 1  &&
            InventoryManager.instance.skillBubbleFour == 1 &&
            InventoryManager.instance.skillLightningFour == 1)

            PlatformScript.instance.RewardAchievement("AllOrbsUpgrades");

        if (SaveManager.instance.placedSkillPoint == 0) SaveManager.instance.placedSkillPoint = 1;


        PauseManager.instance.CollectibleAchievementCheck();
    }

}
