/*
 * Drives a paged feats screen in the main menu, showing three achievement slots per page from the
 * pages array. EnterFeats moves the panel into view, shows page 0 and sets inActiveFeats. While
 * that flag is set, Update reads horizontal input and turns pages with a 0.2 second cooldown. Each
 * page turn calls FillPage, which asks CheckUnlockState for each slot's saved flag and picks text,
 * sprites, border and alpha to match. ExitFeats clears the flag and moves the panel back to its
 * parked position.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class FeatsScript : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so the last FeatsScript to wake is the one other scripts reach.
    /// </summary>
    public static FeatsScript instance;

    /// <summary>
    /// Gates all of Update; only EnterFeats and ExitFeats change it.
    /// </summary>
    public bool inActiveFeats;

    public Transform featsNode;

    public Text leftButton;
    public Text rightButton;


    public Sprite unlockedBorder;
    public Sprite lockedBorder;

    /// <summary>
    /// Taken from InputManager.instance in Start, so InputManager must be set up before this Start
    /// runs or the cached player and action ids will fail.
    /// </summary>
    InputManager inputMng;
    Player rewiredPlayer;
    int horizontalInt;
    int bButtonInt;

    /// <summary>
    /// Page-turn cooldown in seconds. It counts down only on active frames, and a turn is allowed
    /// once it drops below zero.
    /// </summary>
    float inputDelay;
    float horMove;

    /// <summary>
    /// Current page. It stays within 0 to pages.Length - 1 because each move is bounds-checked
    /// before it changes the index.
    /// </summary>
    int myPageIndex;

    /// <summary>
    /// Must hold at least one page, since EnterFeats always fills page 0.
    /// </summary>
    public FeatsPages[] pages;

    [Header("Top")]
    public Text topFeatNameText;
    public Text topFeatDescriptionText;
    public Image topFeatImage;
    public Image topFeatBorder;
    /// <summary>
    /// Caches the top slot's latest unlock result; only FillPage reads or writes it, and likewise
    /// midBool and botBool.
    /// </summary>
    bool topBool;

    [Header("Mid")]
    public Text midFeatNameText;
    public Text midFeatDescriptionText;
    public Image midFeatImage;
    public Image midFeatBorder;
    bool midBool;

    [Header("Bot")]
    public Text botFeatNameText;
    public Text botFeatDescriptionText;
    public Image botFeatImage;
    public Image botFeatBorder;
    bool botBool;

    void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        // Parks the panel at y 400 until EnterFeats brings it to y -10.
        featsNode.transform.localPosition = new Vector2(0, 400);
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        horizontalInt = inputMng.horizontalInt;
        bButtonInt = inputMng.bButton;
    }
	
    public void EnterFeats() {
        inActiveFeats = true;
        // Every visit restarts at the first page, whatever page was shown when the screen was last
        // left.
        myPageIndex = 0;
        FillPage(myPageIndex);
        featsNode.transform.localPosition = new Vector2(0, -10);

        UpdateButtonFades();
    }

    public void ExitFeats() {
        // Resets the main menu's stored stick value, so stick input recorded before the screen
        // closed is not reused once the menu takes over again.
        MainMenuScript.instance.joystickInput = 0;
        inActiveFeats = false;
        featsNode.transform.localPosition = new Vector2(0, 400);
    }

	// Update is called once per frame
	void Update () {
        //only do this if active
        if (inActiveFeats) {
            // The cooldown is not reset on entry. After a long pause it is already negative, so
            // the first input turns a page at once.
            inputDelay -= Time.deltaTime;
            horMove = rewiredPlayer.GetAxis(horizontalInt);

            // Arrow keys override the stick only on the frame the key goes down. Holding a key
            // therefore turns one page, while holding the stick past 0.1 turns a page every 0.2
            // seconds.
            if (Input.GetKeyDown(KeyCode.RightArrow)) {
                horMove = 1f;
            } else if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                horMove = -1f;
            }

            //left and right

            #region Left/Right
            if (horMove > .1f && inputDelay < 0 && (myPageIndex < pages.Length - 1)) {
                // Moving right also needs a page to exist beyond this one. With 3 pages, the index
                // stops at 2.
                myPageIndex++;
                inputDelay = .2f;
                FillPage(myPageIndex);
                SoundEffectManager.instance.PlaySound(MainMenuScript.instance.menuNavAudio, SettingsManager.instance.soundEffectVolume);
            }

            // The left check comes after a right move has set the cooldown to 0.2, so at most one
            // page turn can happen in a frame.
            if (horMove < -.1f && inputDelay < 0 && myPageIndex > 0) {
                myPageIndex--;
                inputDelay = .2f;
                FillPage(myPageIndex);
                SoundEffectManager.instance.PlaySound(MainMenuScript.instance.menuNavAudio, SettingsManager.instance.soundEffectVolume);
            }

            #endregion

            // Runs every active frame, not only after a page turn, so the arrow labels always
            // match myPageIndex.
            UpdateButtonFades();
        }
    }

    /// <summary>
    /// Returns the remaining cooldown. A negative value means a page turn is allowed.
    /// </summary>
    public float CheckInputDelay() {
        return inputDelay;
    }

    /// <summary>
    /// Fills all three slots from pages[pageIndex]; the index must be in range. Each slot follows
    /// the same rules, so a change to one branch usually needs repeating in the other two.
    /// </summary>
    void FillPage(int pageIndex) {
        // A locked slot shows its locked sprite, the locked border and text at 0.6 alpha. If its
        // hidden flag is also set, it shows the translated "Ach_Hidden" name with an empty
        // description.
        topBool = CheckUnlockState(pages[pageIndex].topAchievement);

        if (!topBool) {
            if (pages[pageIndex].topHidden) {
                topFeatNameText.text = TranslationsManager.instance.FindOutput("Ach_Hidden");
                topFeatDescriptionText.text = string.Empty;
            } else {
                topFeatNameText.text = TranslationsManager.instance.FindOutput(pages[pageIndex].topFeatNameId);
                topFeatDescriptionText.text = TranslationsManager.instance.FindOutput(pages[pageIndex].topFeatDescriptionId);
            }
            topFeatImage.sprite = pages[pageIndex].topFeatLockedSprite;
            topFeatBorder.sprite = lockedBorder;
            topFeatNameText.color = new Color(1f, 1f, 1f, .6f);
            topFeatDescriptionText.color = new Color(1f, 1f, 1f, .6f);
        }
        else {
            // An unlocked slot always shows its real name and description, whatever the hidden
            // flag says, at full alpha.
            topFeatNameText.text = TranslationsManager.instance.FindOutput(pages[pageIndex].topFeatNameId);
            topFeatDescriptionText.text = TranslationsManager.instance.FindOutput(pages[pageIndex].topFeatDescriptionId);
            topFeatImage.sprite = pages[pageIndex].topFeatUnlockedSprite;
            topFeatBorder.sprite = unlockedBorder;
            topFeatNameText.color = new Color(1f, 1f, 1f, 1f);
            topFeatDescriptionText.color = new Color(1f, 1f, 1f, 1f);
        }



        // The mid slot uses the same locked, hidden and unlocked rules as the top slot.
        midBool = CheckUnlockState(pages[pageIndex].midAchievement);

        if (!midBool) {
            if (pages[pageIndex].midHidden) {
                midFeatNameText.text = TranslationsManager.instance.FindOutput("Ach_Hidden");
                midFeatDescriptionText.text = string.Empty;
            } else {
                midFeatNameText.text = TranslationsManager.instance.FindOutput(pages[pageIndex].midFeatNameId);
                midFeatDescriptionText.text = TranslationsManager.instance.FindOutput(pages[pageIndex].midFeatDescriptionId);
            }
            midFeatImage.sprite = pages[pageIndex].midFeatLockedSprite;
            midFeatBorder.sprite = lockedBorder;
            midFeatNameText.color = new Color(1f, 1f, 1f, .6f);
            midFeatDescriptionText.color = new Color(1f, 1f, 1f, .6f);
        } else {
            midFeatNameText.text = TranslationsManager.instance.FindOutput(pages[pageIndex].midFeatNameId);
            midFeatDescriptionText.text = TranslationsManager.instance.FindOutput(pages[pageIndex].midFeatDescriptionId);
            midFeatImage.sprite = pages[pageIndex].midFeatUnlockedSprite;
            midFeatBorder.sprite = unlockedBorder;
            midFeatNameText.color = new Color(1f, 1f, 1f, 1f);
            midFeatDescriptionText.color = new Color(1f, 1f, 1f, 1f);
        }

        // The bot slot uses the same rules as the top slot.
        botBool = CheckUnlockState(pages[pageIndex].botAchievement);

        if (!botBool) {
            if (pages[pageIndex].botHidden) {
                botFeatNameText.text = TranslationsManager.instance.FindOutput("Ach_Hidden");
                botFeatDescriptionText.text = string.Empty;
            } else {
                botFeatNameText.text = TranslationsManager.instance.FindOutput(pages[pageIndex].botFeatNameId);
                botFeatDescriptionText.text = TranslationsManager.instance.FindOutput(pages[pageIndex].botFeatDescriptionId);
            }
            botFeatImage.sprite = pages[pageIndex].botFeatLockedSprite;
            botFeatBorder.sprite = lockedBorder;
            botFeatNameText.color = new Color(1f, 1f, 1f, .6f);
            botFeatDescriptionText.color = new Color(1f, 1f, 1f, .6f);
        }
        else {
            botFeatNameText.text = TranslationsManager.instance.FindOutput(pages[pageIndex].botFeatNameId);
            botFeatDescriptionText.text = TranslationsManager.instance.FindOutput(pages[pageIndex].botFeatDescriptionId);
            botFeatImage.sprite = pages[pageIndex].botFeatUnlockedSprite;
            botFeatBorder.sprite = unlockedBorder;
            botFeatNameText.color = new Color(1f, 1f, 1f, 1f);
            botFeatDescriptionText.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// A dimmed label is drawn at 0.25 alpha. The first page dims the left label and the last page
    /// dims the right one, and any page in between shows both at full alpha.
    /// </summary>
    void UpdateButtonFades() {
        if (myPageIndex == 0) {
            leftButton.color = new Color(1f, 1f, 1f, .25f);
            rightButton.color = new Color(1f, 1f, 1f, 1f);
        } else if (myPageIndex == pages.Length - 1) {
            leftButton.color = new Color(1f, 1f, 1f, 1f);
            rightButton.color = new Color(1f, 1f, 1f, .25f);
        } else {
            leftButton.color = new Color(1f, 1f, 1f, 1f);
            rightButton.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Maps an achievement to its saved integer flag on SystemSaveSettings.instance, and only a
    /// value of exactly 1 counts as unlocked. Any other value, including 0, leaves the check false.
    /// Each block tests one enum value, so at most one block can match.
    /// </summary>
    public bool CheckUnlockState(FeatsPages.AchievementType achType) {

        if (achType == FeatsPages.AchievementType.killedChainKnight) {
            if (SystemSaveSettings.instance.killedChainKnight == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.killedSerpent) {
            if (SystemSaveSettings.instance.killedSerpent == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.killedStoneFace) {
            // Several save fields are spelled differently from their enum values, for example
            // killedStoneFace reads killedStoneface and reuniteFatherWithSon reads
            // reuniteFatherSon. Match these to the save class by the code, not by the name.
            if (SystemSaveSettings.instance.killedStoneface == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.killedTentacle) {
            if (SystemSaveSettings.instance.killedTentacle == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.hundredPercentageAllAreas) {
            if (SystemSaveSettings.instance.hundredPercentageAllAreas == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.allOrbsUpgrade) {
            if (SystemSaveSettings.instance.allOrbUpgrades == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.finishedPacifist) {
            if (SystemSaveSettings.instance.finishedPacifist == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.finishedGame) {
            if (SystemSaveSettings.instance.finishedGame == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.knightEvent) {
            if (SystemSaveSettings.instance.knightEvent == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.tenOrbsPetalsTears) {
            if (SystemSaveSettings.instance.tenOrbsPetalsTears == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.dieInValleyWater) {
            if (SystemSaveSettings.instance.dieInValleyWater == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.reuniteFatherWithSon) {
            if (SystemSaveSettings.instance.reuniteFatherSon == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.bridgeSneak) {
            if (SystemSaveSettings.instance.bridgeSneak == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.finishChapterThree) {
            if (SystemSaveSettings.instance.finishChapterThree == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.bossAttackAbility) {
            if (SystemSaveSettings.instance.bossAttackAbility == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.notBeingHitBoss) {
            if (SystemSaveSettings.instance.notBeingHitBoss == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.dropBlockOnEnemy) {
            if (SystemSaveSettings.instance.dropBlockOnEnemy == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.catacombsAllLit) {
            if (SystemSaveSettings.instance.catacombsAllLit == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.transformAllWarps) {
            if (SystemSaveSettings.instance.transformAllWarps == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.fullAttackAbility) {
            if (SystemSaveSettings.instance.fullAttackAbility == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.defeatAllGuardians) {
            if (SystemSaveSettings.instance.defeatAllGuardians == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.finishChapterOne) {
            if (SystemSaveSettings.instance.finishChapterOne == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.finishChapterTwo) {
            if (SystemSaveSettings.instance.finishChapterTwo == 1) {
                return true;
            }
        }

        if (achType == FeatsPages.AchievementType.ghostFallThreeTimes) {
            if (SystemSaveSettings.instance.ghostFallThreeTimes == 1) {
                return true;
            }
        }


        // Reached when no flag matched. This includes none, which is never tested above, and any
        // matched achievement whose flag is not 1.
        return false;
    }
}
