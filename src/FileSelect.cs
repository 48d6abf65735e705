/*
 * Drives a three-slot save-file select menu: it reads each slot through SaveManager to fill that
 * slot's row of texts and icons, then lets the player move between slots, start or continue a
 * game, delete a save, copy one into an empty slot, or pick pacifist mode for a new game. Update
 * merges Rewired and keyboard input into per-frame flags and passes them to the handler for the
 * current fileSelectType, so that enum acts as the menu's state. SystemSaveSettings.saveFileIndex
 * is shared state: every load, save, reset or redraw acts on the slot it names, so it is set just
 * before those calls. An empty area text is how every other method decides a slot holds no save.
 * Starting a game sets triggeredLoadGame, which blocks further input while the next scene loads
 * behind the loading screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FileSelect : MonoBehaviour
{
    public enum FileSelectTypes {navigateFiles, deleteFile, copyFile, startingFile, pacifist};

    /// <summary>
    /// Set in Awake to the most recent instance, so other scripts can call LoadLatestSave or
    /// EmptySaveFiles without a reference.
    /// </summary>
    public static FileSelect instance;

    public bool fileSelectActive;
    /// <summary>
    /// Current menu state; Update dispatches on it, and startingFile has no handler, so once a game
    /// starts the menu ignores input.
    /// </summary>
    public FileSelectTypes fileSelectType;
    int navIndex; //Track what file user is selecting with highlighter
    public GameObject navMarker;

    /// <summary>
    /// Counts down every frame; each action needs it below zero, so every mode change that sets it
    /// to 0.1 makes input wait that long.
    /// </summary>
    float inputDelay;
    /// <summary>
    /// Seconds since the last cursor move, compared against joystickInputDelay to limit how fast a
    /// held stick scrolls.
    /// </summary>
    float joystickInput;
    public List<GameObject> navigationList = new List<GameObject>();
    float joystickInputDelay = 0.2f;

    /// <summary>
    /// Per slot, every Image and Text under that slot's navigation entry, cached once so
    /// FadeSelections can change their alpha.
    /// </summary>
    List<Image>[] fileImages = new List<Image>[3];
    List<Text>[] fileTexts = new List<Text>[3];

    public CompletionistData completionistData;
    string percentageString;

    [Header("Texts")]
    public Text[] areaText;
    public Text[] newAdventureText;
    public Text[] orbText;
    public Text[] timeText;
    public Text[] percentageText;

    public Image[] areaImages;
    int maxHealth;
    public Image[] orbImages;
    public Image[] timeImages;
    public Image[] percentageImages;
    public Image[] fileOneHealth;
    public Image[] fileTwoHealth;
    public Image[] fileThreeHealth;
    public Image[] pacifistImages;
    public Image[] heartImages;
    public Text newAdventureReferenceText;

    [Space]
    public Sprite[] areaSprites;
    Sprite newAreaSprite;
    string calculatedGameplayTimer;

    List<int> currentSecrets = new List<int>();
    List<int> maxSecrets = new List<int>();

    string chapterString;
    public Text copytext;
    public Text deleteText;
    /// <summary>
    /// Recounted every frame by ColorCopyAndDelete; NavigateList reads emptyFiles to allow a copy
    /// only when a free slot exists.
    /// </summary>
    int emptyFiles;
    int filledFiles;
    public Color alphaColor;
    InputManager inputMng;
    Rewired.Player rewiredPlayer;
    int verticalInt;
    int acceptInt; //A
    int backInt; //B
    int deleteInt; //X
    int copyInt; //Y

    float verMove;
    bool acceptBtnDwn;
    bool backBtnDwn;
    bool deleteBtnDwn;
    bool copyBtnDwn;

    [Header("Loading Screen")]
    public GameObject loadingScreenNode;
    [SerializeField]
    private float loadTimePadding = 1f;
    public Image loadingIcon;
    public Sprite[] loadingSprites;
    int loadingIndex;
    int frameIndex;


    Vector2 inPos = new Vector2(0f , 0f);
    /// <summary>
    /// Popups are parked at this local position and each Enter method moves its panel back near the
    /// origin to show it.
    /// </summary>
    Vector2 outPos = new Vector2(0f, 400f);

    [Header("Delete Save and Copy Save")]
    public GameObject popupNode;
    public GameObject copyPopupNode;

    public GameObject pacifistNode;
    int pacifistIndex;
    public Text[] pacifistTexts;
    public Text descriptionText;
    LabelLocalization descriptionLabel;

    [Header("Audio Files")]
    public AudioFiles menuNavAudio;
    public AudioFiles startAudio;

    [HideInInspector]
    public bool triggeredLoadGame;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // InputManager must be set up before this Start runs, since its Rewired player and action
        // ids are copied here once.
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;

        verticalInt = inputMng.verticalInt;
        acceptInt = inputMng.aButton;
        backInt = inputMng.bButton;
        deleteInt = inputMng.xButton;
        copyInt = inputMng.yButton;
        // All three popups start parked at outPos until their Enter methods bring them in.
        popupNode.transform.localPosition = outPos;
        copyPopupNode.transform.localPosition = outPos;
        pacifistNode.transform.localPosition = outPos;
        descriptionLabel = descriptionText.GetComponent<LabelLocalization>();

        // Needs navigationList to hold at least three entries, one per save slot, or the loop
        // below goes out of range.
        GetFileRenderers();
    }

    void GetFileRenderers()
    {
        // Every cached element starts at a quarter alpha, so FadeSelections sees the first slot as
        // not yet highlighted and fades it in.
        for (int i = 0; i < 3; i++)
        {
            Image[] imagesChildren = navigationList[i].GetComponentsInChildren<Image>();
            Text[] textsChildren = navigationList[i].GetComponentsInChildren<Text>();
            fileImages[i] = new List<Image>();
            fileTexts[i] = new List<Text>();

            foreach (var item in imagesChildren)
            {
                fileImages[i].Add(item);
                item.color = new Color(1f, 1f, 1f, 0.25f);
            }
            foreach (var item in textsChildren)
            {
                fileTexts[i].Add(item);
                item.color = new Color(1f, 1f, 1f, 0.25f);
            }
        }
    }
        // Update is called once per frame
        void Update()
    {
        // Controller state is read first and the keyboard can only raise the flags afterwards, so
        // either device triggers the same actions.
        verMove = rewiredPlayer.GetAxisRaw(verticalInt);
        acceptBtnDwn = rewiredPlayer.GetButtonDown(acceptInt);
        backBtnDwn = rewiredPlayer.GetButtonDown(backInt);
        deleteBtnDwn = rewiredPlayer.GetButtonDown(deleteInt);
        copyBtnDwn = rewiredPlayer.GetButtonDown(copyInt);

        inputDelay -= Time.deltaTime;
        joystickInput += Time.deltaTime;

        // Arrow keys use GetKeyDown, so a held key moves the cursor once while a held stick keeps
        // repeating.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            verMove = 1f;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            verMove = -1f;
        }
        if (Input.GetKeyDown(KeyCode.Return))
        {
            acceptBtnDwn = true;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            backBtnDwn = true;
        }

        // Once a load starts, every input is cleared here, after both devices are read, so no
        // handler acts on a press during loading.
        if(triggeredLoadGame)
        {
            verMove = 0;
            acceptBtnDwn = false;
            backBtnDwn = false;
            deleteBtnDwn = false;
            copyBtnDwn = false;
        }

        if (fileSelectActive)
        {
            switch (fileSelectType)
            {
                case FileSelectTypes.navigateFiles:
                    NavigateList();
                    break;
                case FileSelectTypes.deleteFile:
                    DeleteSave();
                    break;
                case FileSelectTypes.copyFile:
                    CopySave();
                    break;
                case FileSelectTypes.pacifist:
                    Pacifist();
                    break;
                default:
                    break;
            }
        }
    }

    public void EnterFileSelect()
    {
        // Only when a controller is connected are the remap icons reset and the copy and delete
        // labels translated again.
        if (SettingsManager.instance.controllerIsPluggedIn)
        {
            //set remap icon to the correct type of controller
            for (int i = 0; i < RemapManagerT.instance.bindButtons.Count; i++)
            {
                RemapManagerT.instance.bindButtons[i].myRemapIcon.SetIconAtStart();
            }

            copytext.text = TranslationsManager.instance.FindOutput(copytext.GetComponent<LabelLocalization>().id);
            deleteText.text = TranslationsManager.instance.FindOutput(deleteText.GetComponent<LabelLocalization>().id);
        }

        // Opens on slot 0 with a short input delay, then starts refilling all three slot displays
        // from disk.
        fileSelectActive = true;
        inputDelay = 0.1f;
        navIndex = 0;

        LoadFiles();
    }

    void LeaveFileSelect()
    {
        fileSelectActive = false;
        // Hands control back to the main menu script, which handles what is shown next.
        MainMenuScript.instance.LeaveFileSelect();
    }

    void NavigateList()
    {
        //Navigate visually
        if (verMove > 0 && navIndex > 0 && joystickInputDelay < joystickInput)
        {
            navIndex--;
            joystickInput = 0f;
            SoundEffectManager.instance.PlaySound(menuNavAudio, SettingsManager.instance.soundEffectVolume);
        }
        if (verMove < 0 && navIndex < navigationList.Count - 1 && joystickInputDelay < joystickInput)
        {
            navIndex++;
            joystickInput = 0f;
            SoundEffectManager.instance.PlaySound(menuNavAudio, SettingsManager.instance.soundEffectVolume);
        }
        // Releasing the stick sets the timer above the delay, so the next push moves at once
        // instead of waiting 0.2 s.
        if(verMove == 0)
        {
            joystickInput = 1f;
        }

        // Highlight position, fading and button colours are redone every frame, so they follow the
        // cursor even without input.
        navMarker.transform.localPosition = navigationList[navIndex].transform.localPosition;
        FadeSelections(navIndex);

        ColorCopyAndDelete();

        //User wants to Leave File Select menu
        if (backBtnDwn && inputDelay < 0)
        {
            LeaveFileSelect();
        }
        //User wants to load game
        if (acceptBtnDwn && inputDelay < 0)
        {
            // A filled slot always loads its save. An empty slot starts a new game directly unless
            // pacifist mode is unlocked, in which case the pacifist prompt opens first; any value
            // other than 0 counts as unlocked.
            if(areaText[navIndex].text != string.Empty)
            {
                LoadGame(false);
            }
            else
            {
                if(SystemSaveSettings.instance.pacifistModeUnlocked == 0)
                {
                    LoadGame(false);
                }
                else
                {
                    EnterPacifist();
                }
                
            }
            
        }
        //User wants to delete file
        if (deleteBtnDwn && inputDelay < 0 && areaText[navIndex].text != string.Empty)
        {
            EnterDelete();
        }
        // Copy goes straight to CopyFile from here, without the copy popup, and needs a filled
        // selected slot plus at least one empty slot.
        if (copyBtnDwn && inputDelay < 0 && areaText[navIndex].text != string.Empty && emptyFiles > 0)
        {
            StartCoroutine(CopyFile());
        }
    }

    /// <summary>
    /// Brings the selected slot to full alpha and dims the others to 0.25; it relies on each slot
    /// having at least one Image.
    /// </summary>
    void FadeSelections(int navIndex)
    {
        //Currently Faded, do not fade again
        if (fileImages[navIndex][0].color.a == 1f)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            if(navIndex == i)
            {
                for (int j = 0; j < fileImages[i].Count; j++)
                {
                    fileImages[i][j].color = new Color(1f, 1f, 1f, 1f);
                }
                for (int j = 0; j < fileTexts[i].Count; j++)
                {
                    fileTexts[i][j].color = new Color(1f, 1f, 1f, 1f);
                }
            }
            else
            {
                for (int j = 0; j < fileImages[i].Count; j++)
                {
                    fileImages[i][j].color = new Color(1f, 1f, 1f, 0.25f);
                }
                for (int j = 0; j < fileTexts[i].Count; j++)
                {
                    fileTexts[i][j].color = new Color(1f, 1f, 1f, 0.25f);
                }
            }
        }
    }

    /// <summary>
    /// Greys out the copy and delete labels when they cannot act. Example: with slots filled,
    /// empty, empty and the cursor on slot 0, both are white; on slot 1 both use alphaColor.
    /// </summary>
    void ColorCopyAndDelete()
    {
        emptyFiles = 0;
        filledFiles = 0;

        for (int i = 0; i < areaText.Length; i++)
        {
            if (areaText[i].text != string.Empty)
            {
                filledFiles++;
            }
            else
            {
                emptyFiles++;
            }

        }
        if (filledFiles > 0 && emptyFiles > 0 && areaText[navIndex].text != string.Empty)
        {
            copytext.color = Color.white;
        }
        else
        {
            copytext.color = alphaColor;
        }

        if (areaText[navIndex].text != string.Empty)
        {
            deleteText.color = Color.white;
        }
        else
        {
            deleteText.color = alphaColor;
        }
    }

    /// <summary>
    /// enablePacifistMode only ever sets the pacifist flag; false leaves whatever value the loaded
    /// save already has.
    /// </summary>
    void LoadGame(bool enablePacifistMode)
    {
        if (!triggeredLoadGame)
        {
            triggeredLoadGame = true;

            // Enable the Load Scene 
            loadingScreenNode.transform.localPosition = Vector2.zero;
            fileSelectType = FileSelectTypes.startingFile;
            // Save slots are numbered from 1 while navIndex starts at 0, so slot index 0 is save
            // file 1.
            SystemSaveSettings.instance.saveFileIndex = navIndex + 1;
            SaveManager.instance.Load();
            // The chosen slot is recorded as the latest save and written out with the system
            // settings, which LoadLatestSave later reads.
            SystemSaveSettings.instance.latestSaveFileIndex = SystemSaveSettings.instance.saveFileIndex;

            //Save a "latest save index" into System Save
            PlatformScript.instance.SaveSettings();

            // Every start or continue from this menu resets the player to full health.
            SaveManager.instance.currentHealth = SaveManager.instance.maxHealth;

            if (enablePacifistMode)
            {
                SaveManager.instance.pacifistModeEnabled = 1;
            }

            AddRoseIfPacifistUnlocked();

            MenuMusicManager.instance.StopMenuMusic();
            SoundEffectManager.instance.PlaySound(startAudio, SettingsManager.instance.soundEffectVolume);

            //Starting Game
            if (SaveManager.instance.cp_area == string.Empty)
            {
                SaveManager.instance.nextAreaIndex = 0;
                StartCoroutine(LoadAsyncLevel("IntroSequence"));
            }
            //Continuing Game
            else
            {
                SaveManager.instance.comingFromMenu = 1;
                // Holds input off for ten seconds while the scene loads.
                inputDelay = 10f;

                StartCoroutine(LoadAsyncLevel(SaveManager.instance.cp_area));
            }
        }
    }

    /// <summary>
    /// Once pacifist mode is unlocked in the system settings, any loaded save gets rose set and
    /// item 22 added, once per save since rose is checked first.
    /// </summary>
    void AddRoseIfPacifistUnlocked()
    {
        if(SystemSaveSettings.instance.pacifistModeUnlocked == 1 && SaveManager.instance.rose != 1)
        {
            Debug.Log("Added rose to save");
            SaveManager.instance.rose = 1;
            SaveManager.instance.collectedItems.Add(22);
        }
    }

    IEnumerator LoadAsyncLevel(string levelToLoad)
    {
        Debug.Log("Started load");
        // Timing starts before the first yield so the frame spent waiting counts toward
        // loadTimePadding.
        float loadingStartTime = Time.realtimeSinceStartup;
        Debug.Log("Start time is: " + loadingStartTime);

        // Waits a frame before starting the load, so the loading screen moved into place can be
        // drawn first.
        yield return null;

        AsyncOperation async = SceneManager.LoadSceneAsync(levelToLoad);
        // With activation held off, Unity stops progress at 0.9, so this loop ends when loading is
        // done but the scene is not yet switched in.
        async.allowSceneActivation = false;
        while (async.progress < 0.9f)
        {
            yield return null;
        }

        float durationForLoad = Time.realtimeSinceStartup - loadingStartTime;
        Debug.Log("End time is: " + Time.realtimeSinceStartup);
        Debug.Log("Loading time was: " + durationForLoad);

        // Pads short loads up to loadTimePadding. Example: with padding 1 s and a 0.3 s load, it
        // waits 0.7 s before activating; a 1.5 s load activates at once.
        if (durationForLoad < loadTimePadding)
        {
            Debug.Log("Load delay started");
            yield return new WaitForSeconds(loadTimePadding - durationForLoad);
            async.allowSceneActivation = true;
        }
        else
        {
            async.allowSceneActivation = true;
        }
    }

    /// <summary>
    /// Public entry for continuing the last used slot; it loads cp_area directly and does not
    /// branch to the intro for an empty area.
    /// </summary>
    public void LoadLatestSave()
    {
        if (!triggeredLoadGame)
        {
            triggeredLoadGame = true;

            // Enable the Load Scene 
            loadingScreenNode.transform.localPosition = Vector2.zero;
            SaveManager.instance.comingFromMenu = 1;

            //Load games
            fileSelectType = FileSelectTypes.startingFile;

            //Get correct save
            SystemSaveSettings.instance.saveFileIndex = SystemSaveSettings.instance.latestSaveFileIndex;
            SaveManager.instance.Load();

            AddRoseIfPacifistUnlocked();

            SaveManager.instance.currentHealth = SaveManager.instance.maxHealth;

            MenuMusicManager.instance.StopMenuMusic();
            SoundEffectManager.instance.PlaySound(startAudio, SettingsManager.instance.soundEffectVolume);

            StartCoroutine(LoadAsyncLevel(SaveManager.instance.cp_area));
        }
    }

    public void LoadFiles()
    {
        StartCoroutine(Test());
    }

    /// <summary>
    /// Loads slots 1 to 3 in turn; FillFiles picks the row from saveFileIndex, so the index must
    /// not change between Load and FillFiles.
    /// </summary>
    IEnumerator Test()
    {
        SystemSaveSettings.instance.saveFileIndex = 0;

        //Loop the save files and check its number 
        for (int i = 0; i < 3; i++)
        {
            SystemSaveSettings.instance.saveFileIndex = SystemSaveSettings.instance.saveFileIndex + 1;
            SaveManager.instance.Load();
            // One frame passes after each Load before that slot's row is filled.
            yield return null;
            FillFiles();
            // The in-memory save is reset after each slot is shown, so the next slot starts from
            // reset data.
            SaveManager.instance.ResetCurrentSave();
        }
    }

    void FillFiles()
    {
        // Turns the 1-based save slot into the 0-based index used by all the UI arrays.
        int curFile = SystemSaveSettings.instance.saveFileIndex - 1;

        //Save file exist
        if (SaveManager.instance.cp_area != string.Empty)
        {
            // ChapterCheck always adds a chapter label, so a filled slot's area text is never
            // empty, which the empty checks elsewhere depend on.
            areaText[curFile].text = ChapterCheck();

            // Orb counts below ten get a leading zero: 7 shows as 07/99, 42 as 42/99.
            if (SaveManager.instance.totalOrbCount < 10)
            {
                orbText[curFile].text = 0.ToString() + SaveManager.instance.totalOrbCount.ToString() + "/" + 99.ToString();
            }
            else
            {
                orbText[curFile].text = SaveManager.instance.totalOrbCount.ToString() + "/" + 99.ToString();
            }

            newAdventureText[curFile].text = string.Empty;
            timeText[curFile].text = FormatTime.instance.FormatGameTime(SaveManager.instance.gameplayTimer);
            
            percentageText[curFile].text = CalculateSecretPercentage.CalculatePercentage(completionistData);

            areaImages[curFile].enabled = true;
            areaImages[curFile].sprite = GetAreaSprite(SaveManager.instance.cp_area);

            orbImages[curFile].enabled = true;
            timeImages[curFile].enabled = true;
            percentageImages[curFile].enabled = true;
            heartImages[curFile].enabled = true;

            SetPacifistMode(curFile);
            SetHealthAmount(curFile);
        }
        //Save file is blank
        else
        {
            // An empty slot shows the new-adventure caption and blanks its area text, which marks
            // the slot as free for every other check.
            newAdventureText[curFile].text = newAdventureReferenceText.text;

            //Disable Texts
            areaText[curFile].text = string.Empty;
            orbText[curFile].text = string.Empty;
            timeText[curFile].text = string.Empty;
            percentageText[curFile].text = string.Empty;

            //Disable Images
            areaImages[curFile].enabled = false;
            orbImages[curFile].enabled = false;
            timeImages[curFile].enabled = false;
            percentageImages[curFile].enabled = false;
            pacifistImages[curFile].enabled = false;
            heartImages[curFile].enabled = false;
            EmptyHealth(curFile);

        }
    }

    /// <summary>
    /// The pacifist icon shows only when pacifist mode is on and either brokenRose is 0 or
    /// pacifistComplete is 1.
    /// </summary>
    void SetPacifistMode(int curFile)
    {
        //Show Pacifist icon
        if(SaveManager.instance.pacifistModeEnabled == 1)
        {
            if(SaveManager.instance.brokenRose == 0 || SaveManager.instance.pacifistComplete == 1)
            {
                pacifistImages[curFile].enabled = true;
            }
            else
            {
                pacifistImages[curFile].enabled = false;
            }
            
        }
        else
        {
            pacifistImages[curFile].enabled = false;
        }
    }

    void EnterDelete()
    {
        fileSelectType = FileSelectTypes.deleteFile;
        inputDelay = 0.1f;

        // Moves the delete popup near the origin to show it.
        popupNode.transform.localPosition = Vector2.up;
    }

    void LeaveDelete()
    {
        fileSelectType = FileSelectTypes.navigateFiles;
        inputDelay = 0.1f;
        popupNode.transform.localPosition = outPos;
    }

    /// <summary>
    /// Confirming resets the in-memory save with the index on the selected slot, redraws that row
    /// from the reset data, and then saves it back to that slot.
    /// </summary>
    void DeleteSave()
    {
        //Delete Selected File
        if (acceptBtnDwn && inputDelay < 0)
        {
            SystemSaveSettings.instance.saveFileIndex = navIndex + 1;
            SaveManager.instance.ResetCurrentSave();

            FillFiles();

            SaveManager.instance.Save();
            // Lets the main menu update its own text now that a save may be gone.
            MainMenuScript.instance.SetNoSaveOnMainMenuText();
            LeaveDelete();
        }
        //Go back
        if (backBtnDwn && inputDelay < 0)
        {
            LeaveDelete();
        }
    }
    void EnterCopy()
    {
        fileSelectType = FileSelectTypes.copyFile;
        inputDelay = 0.1f;

        copyPopupNode.transform.localPosition = Vector2.up;
    }

    void LeaveCopy()
    {
        fileSelectType = FileSelectTypes.navigateFiles;
        inputDelay = 0.1f;
        copyPopupNode.transform.localPosition = outPos;
    }

    void CopySave()
    {
        //Copy Selected File
        if (acceptBtnDwn && inputDelay < 0)
        {
            StartCoroutine(CopyFile());
            LeaveCopy();
        }
        //Go back
        if (backBtnDwn && inputDelay < 0)
        {
            LeaveCopy();
        }
    }

    /// <summary>
    /// Loads the source slot, points saveFileIndex at the first slot whose area text is empty, and
    /// saves the loaded data there; if no slot is empty the index stays on the source, so it saves
    /// back over itself.
    /// </summary>
    IEnumerator CopyFile()
    {
        SystemSaveSettings.instance.saveFileIndex = navIndex + 1;
        SaveManager.instance.Load();
        yield return null;

        //Find Empty file slot
        for (int i = 0; i < areaText.Length; i++)
        {

            int value = i;
            if (areaText[i].text == string.Empty)
            {
                SystemSaveSettings.instance.saveFileIndex = value + 1;
                Debug.Log("New Copy is Save File " + SystemSaveSettings.instance.saveFileIndex.ToString());
                break;
            }
        }

        SaveManager.instance.Save();
        // Redraws only the destination row, then resets the in-memory save as LoadFiles does.
        FillFiles();
        SaveManager.instance.ResetCurrentSave();
    }

    void EnterPacifist()
    {
        pacifistIndex = 0;

        fileSelectType = FileSelectTypes.pacifist;
        inputDelay = 0.1f;

        // The pacifist panel sits 20 units above the origin, unlike the other popups.
        pacifistNode.transform.localPosition = Vector2.up * 20f;
    }

    void LeavePacifist()
    {
        pacifistIndex = 0;
        fileSelectType = FileSelectTypes.navigateFiles;
        inputDelay = 0.1f;
        pacifistNode.transform.localPosition = outPos;
    }

    /// <summary>
    /// Up selects option 0 and down option 1; option 0 starts normally and option 1 starts in
    /// pacifist mode.
    /// </summary>
    void Pacifist()
    {
        float vDir = rewiredPlayer.GetAxis(verticalInt);

        if(verMove > 0)
        {
            pacifistIndex = 0;
        }
        if(verMove < 0)
        {
            pacifistIndex = 1;
        }

        for (int i = 0; i < pacifistTexts.Length; i++)
        {
            pacifistTexts[i].color = Color.gray;
        }

        pacifistTexts[pacifistIndex].color = Color.white;
        // Needs descriptionLabel.multipleTranslations to hold at least two entries, one per
        // option.
        descriptionText.text = descriptionLabel.multipleTranslations[pacifistIndex];

        //User wants to load in Pacifist mode
        if (pacifistIndex == 0 && acceptBtnDwn && inputDelay < 0)
        {
            LoadGame(false);
        }
        if (pacifistIndex == 1 && acceptBtnDwn && inputDelay < 0)
        {
            LoadGame(true);
        }

        //Go back
        if (backBtnDwn && inputDelay < 0)
        {
            LeavePacifist();
        }
    }

    /// <summary>
    /// Shows a single health image per slot, picked by maxHealth: maxHealth 3 enables element 2.
    /// maxHealth must be between 1 and the array length.
    /// </summary>
    void SetHealthAmount(int saveFileIndex)
    {
        if (saveFileIndex == 0)
        {
            for (int i = 0; i < fileOneHealth.Length; i++)
            {
                fileOneHealth[i].enabled = false;
            }
            fileOneHealth[SaveManager.instance.maxHealth - 1].enabled = true;
        }
        if (saveFileIndex == 1)
        {
            for (int i = 0; i < fileTwoHealth.Length; i++)
            {
                fileTwoHealth[i].enabled = false;
            }
            fileTwoHealth[SaveManager.instance.maxHealth - 1].enabled = true;
        }
        if (saveFileIndex == 2)
        {
            for (int i = 0; i < fileThreeHealth.Length; i++)
            {
                fileThreeHealth[i].enabled = false;
            }
            fileThreeHealth[SaveManager.instance.maxHealth - 1].enabled = true;
        }
    }

    /// <summary>
    /// Hides every health image of the given slot, used when the slot is blank.
    /// </summary>
    void EmptyHealth(int saveFileIndex)
    {
        if (saveFileIndex == 0)
        {
            for (int i = 0; i < fileOneHealth.Length; i++)
            {
                fileOneHealth[i].enabled = false;
            }
        }
        if (saveFileIndex == 1)
        {
            for (int i = 0; i < fileTwoHealth.Length; i++)
            {
                fileTwoHealth[i].enabled = false;
            }
        }
        if (saveFileIndex == 2)
        {
            for (int i = 0; i < fileThreeHealth.Length; i++)
            {
                fileThreeHealth[i].enabled = false;
            }
        }
    }

    /// <summary>
    /// Reads the displayed rows, not the files, so it is only correct after LoadFiles has filled
    /// them; true only when all area texts are empty.
    /// </summary>
    public bool EmptySaveFiles()
    {
        bool isEmpty = true;

        for (int i = 0; i < areaText.Length; i++)
        {
            if (areaText[i].text != string.Empty)
            {
                isEmpty = false;
            }
        }
        return isEmpty;
    }

    /// <summary>
    /// Maps a checkpoint area name to its sprite; areaSprites needs at least 17 entries in this
    /// order, and Tower and Lydian share one. An unmatched name returns the sprite from the
    /// previous call, or null on the first.
    /// </summary>
    Sprite GetAreaSprite(string areaString)
    {
        if (areaString == "Bridge")
        {
            newAreaSprite = areaSprites[0];
        }
        if (areaString == "Catacombs")
        {
            newAreaSprite = areaSprites[1];
        }
        if (areaString == "Central")
        {
            newAreaSprite = areaSprites[2];
        }
        if (areaString == "Dungeon1")
        {
            newAreaSprite = areaSprites[3];
        }
        if (areaString == "Dungeon2")
        {
            newAreaSprite = areaSprites[4];
        }
        if (areaString == "Dungeon3")
        {
            newAreaSprite = areaSprites[5];
        }
        if (areaString == "Dungeon4")
        {
            newAreaSprite = areaSprites[6];
        }
        if (areaString == "Farm")
        {
            newAreaSprite = areaSprites[7];
        }
        if (areaString == "Fortress")
        {
            newAreaSprite = areaSprites[8];
        }
        if (areaString == "Garden")
        {
            newAreaSprite = areaSprites[9];
        }
        if (areaString == "Mire")
        {
            newAreaSprite = areaSprites[10];
        }
        if (areaString == "Tower" || areaString == "Lydian")
        {
            newAreaSprite = areaSprites[11];
        }
        if (areaString == "Town")
        {
            newAreaSprite = areaSprites[12];
        }
        if (areaString == "Valley")
        {
            newAreaSprite = areaSprites[13];
        }
        if (areaString == "Village")
        {
            newAreaSprite = areaSprites[14];
        }
        if (areaString == "Vortex4")
        {
            newAreaSprite = areaSprites[15];
        }
        if (areaString == "Mountains")
        {
            newAreaSprite = areaSprites[16];
        }
        return newAreaSprite;
    }

    /// <summary>
    /// Builds text such as "&lt;chapter&gt; II - &lt;area&gt;" from translations. Later checks
    /// override earlier ones, so a save holding both 1072 and 1081 shows III.
    /// </summary>
    string ChapterCheck()
    {
        string chapterCheck = TranslationsManager.instance.FindOutput("Game_Chapter");
        string areaStringCheck = TranslationsManager.instance.FindOutput("AreaName_" + SaveManager.instance.cp_area);

        chapterString = chapterCheck + " I - " + areaStringCheck;

        if (SaveManager.instance.savedEventVariables.Contains(1072))
        {
            chapterString = chapterCheck + " II - " + areaStringCheck;
        }
        if (SaveManager.instance.savedEventVariables.Contains(1081))
        {
            chapterString = chapterCheck + " III - " + areaStringCheck;
        }
        if (SaveManager.instance.savedEventVariables.Contains(1051))
        {
            chapterString = chapterCheck + " IV - " + areaStringCheck;
        }

        return chapterString;
    }
}
