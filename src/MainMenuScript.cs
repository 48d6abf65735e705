/*
 * Runs the main menu. Start caches the Rewired bindings from InputManager, parks a spawned
 * settings panel off to the side, builds the visible option list in a coroutine once FileSelect
 * has loaded the save files, and opens either the press-start screen or the menu itself. Update
 * merges Rewired input with the arrow, Enter and Escape keys and wobbles the highlighted entry. It
 * then hands input to the press-start screen, the main list or the Extras submenu, depending on
 * inPressStart, inSettings, FileSelect.fileSelectActive, BrightnessSetting.allowNavigating and
 * extraEnum. Screens are swapped by moving their nodes on or off screen and setting the animator's
 * Speed to 1 or -1, while inputDelay and joystickInput keep one press from acting twice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Rewired;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several menus exist, the last one to wake is kept.
    /// </summary>
    public static MainMenuScript instance;

    private InputManager inputMng;
    private Player rewiredPlayer;
    private int verticalInt, acceptInt, backInt;
    /// <summary>
    /// Position in realMenuTexts; it picks the highlighted entry and, on accept, the action taken
    /// in Update.
    /// </summary>
    private int index;
    private bool inPressStart;
    /// <summary>
    /// Seconds since the last menu step; a step needs more than joystickInputDelay (0.2). It is set
    /// to 1 whenever the axis is at rest, so the next push moves at once while a held stick repeats
    /// every 0.2 seconds.
    /// </summary>
    public float joystickInput;
    public bool saveFilesEmpty;

    /// <summary>
    /// Accept only acts once this is below zero. Entering a screen sets it to 0.1, and it only
    /// counts down while BrightnessSetting.allowNavigating is false.
    /// </summary>
    public float inputDelay = 0.2f;
    /// <summary>
    /// Also the length of the highlight wobble, since textTimer is clamped to it.
    /// </summary>
    private float joystickInputDelay = 0.2f;
    private int removeIndex;
    public GameObject fadeImage;

    public AnimationCurve textWobble;
    private float textTimer, textPerc;

    public Animator anim;

    public GameObject startNode; //Press start!
    /// <summary>
    /// Entries used when a Continue option exists; element 0 is Continue, and whether its
    /// GameObject is active decides which index mapping Update uses on accept.
    /// </summary>
    public List<OrderNode> saveFileMenuTexts = new List<OrderNode>();
    public List<OrderNode> noSaveFileMenuTexts = new List<OrderNode>();
    /// <summary>
    /// Text components of the list in use, cleared and rebuilt by AddMainMenuTexts.
    /// </summary>
    List<Text> realMenuTexts = new List<Text>();

    [Header("File Select")]
    public GameObject mainNode;
    public GameObject fileSelectNode;

    /// <summary>
    /// upPosition (0, 360) holds hidden nodes; downPos brings the main node into view.
    /// </summary>
    Vector2 upPosition = new Vector2(0, 360), downPos = new Vector2(0, 0);

    [Header("Settings")]
    public bool inSettings;
    public GameObject settingsPrefab;
    public Transform settingsParent;

    [Header("Audio Files")]
    public AudioFiles menuNavAudio;
    public AudioFiles startAudio, confirmAudio, backAudio;

    [Header("Extras Menu")]
    public ExtraNodes extraEnum;
    public enum ExtraNodes
    {
        none,
        mainExtra,
        about,
        feats
    }
    public Transform extraNode, aboutNode, mainExtraNode;
    public int extraIndex;
    public List<OrderNode> mainExtraTexts = new List<OrderNode>();
    /// <summary>
    /// Holds only the first two Extras entries, see ExtraTextsSetup.
    /// </summary>
    List<Text> realMenuExtraTexts = new List<Text>();
    FeatsScript featsScript;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        featsScript = FeatsScript.instance;
        Time.timeScale = 1;
        // DelayedStart runs 0.1 seconds after this Start returns.
        Invoke("DelayedStart", 0.1f);

        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        verticalInt = inputMng.verticalInt;
        acceptInt = inputMng.aButton;
        backInt = inputMng.bButton;

        // The settings panel waits at x = 640 until EnterSettings moves it on screen; ExitSettings
        // sends it back here.
        settingsParent.transform.localPosition = new Vector2(640, 0);
        GameObject settings = Instantiate(settingsPrefab, transform.position, Quaternion.identity);
        settings.transform.SetParent(settingsParent);
        Vector3 newPos = new Vector3(0, 15, 0);
        settings.transform.localPosition = newPos;
        settings.transform.localScale = Vector3.one;

        ExtraTextsSetup();
        // firstTime makes the coroutine load the save files and wait 0.2 seconds before reading
        // their area texts.
        StartCoroutine(SetMainMenuTexts(true));

        ResettingAssistMode();

        // A static flag: the first visit shows press-start and sets it, later visits open the menu
        // directly.
        if (GameStatusTracker.hasBeenInMainMenu)
        {
            ExitPressStart();
        }
        else
        {
            EnterPressStart();
            GameStatusTracker.hasBeenInMainMenu = true;
        }
    }
    void DelayedStart()
    {
        // firstEverStart is 0 until this runs; it is set to 1 and saved, so the brightness setup
        // only opens on the very first launch.
        if (SystemSaveSettings.instance.firstEverStart == 0)
        {
            //First ever start
            BrightnessSetting.instance.StartupEnterState();
            SystemSaveSettings.instance.firstEverStart = 1;
            PlatformScript.instance.SaveSettings();
        }
    }

    IEnumerator SetMainMenuTexts(bool firstTime)
    {
        if (firstTime)
        {
            FileSelect.instance.LoadFiles();
            yield return new WaitForSeconds(0.2f);
        }

        realMenuTexts.Clear(); //Reset texts everytime
        // latestSaveFileIndex is one-based with 0 meaning no save; for example 2 maps to
        // areaText[1], while 0 gives -1 and takes the else branch.
        int saveFileIndex = SystemSaveSettings.instance.latestSaveFileIndex - 1;

        if (saveFileIndex >= 0)
        {
            //If you made a save file
            CheckAndSetSaveFilesEmpty();

            // An empty area text marks the latest slot as empty, so Continue is left out.
            if (FileSelect.instance.areaText[saveFileIndex].text == "")
            {
                //Add menu with no continue button
                AddMainMenuTexts(false);
            }
            else
            {
                //Add menu with continue button
                AddMainMenuTexts(true);
            }
        }
        else
        {
            AddMainMenuTexts(false);
            saveFileMenuTexts[0].gameObject.SetActive(false);

            // Set directly without checking the three slots, since no latest save is recorded.
            saveFilesEmpty = true;
        }

        SetNewGameText(); //Based on save file present
        ColorText(); //Text for the menu

        // Waits one frame after the texts are set before the fade image is hidden.
        yield return null;
        fadeImage.SetActive(false);
    }
    void CheckAndSetSaveFilesEmpty()
    {
        saveFilesEmpty = true;
        // Any of the three slots with non-empty area text clears the flag; only all three empty
        // leaves it true.
        for (int x = 0; x < 3; x++)
        {
            if (FileSelect.instance.areaText[x].text != "")
            {
                saveFilesEmpty = false;
            }
        }
    }
    void AddMainMenuTexts(bool addContinueText)
    {
        // Update later reads this active state, not the list, to choose which index mapping
        // applies on accept.
        saveFileMenuTexts[0].gameObject.SetActive(addContinueText);
        List<OrderNode> textsToAdd = new List<OrderNode>();
        if (addContinueText)
        {
            // Text components of the chosen serialized list are added; the list itself is only
            // read.
            textsToAdd = saveFileMenuTexts;
        }
        else
        {
            textsToAdd = noSaveFileMenuTexts;
        }

        for (int x = 0; x < textsToAdd.Count; x++)
        {
            realMenuTexts.Add(textsToAdd[x].GetComponent<Text>());
        }
    }
    void SetNewGameText()
    {
        // Swaps the label text and id of one entry: Game_NewGame takes its second variant when
        // some save exists, Game_FileSelect takes its first when none does. Because the id itself
        // is overwritten, each match only fires while the entry still carries that id.
        if (!saveFilesEmpty)
        {
            //If any save was not empty
            for (int x = 0; x < realMenuTexts.Count; x++)
            {
                if (realMenuTexts[x].GetComponent<LabelLocalization>().id == "Game_NewGame")
                {
                    realMenuTexts[x].GetComponent<Text>().text = realMenuTexts[x].GetComponent<LabelLocalization>().multipleTranslations[1];
                    realMenuTexts[x].GetComponent<LabelLocalization>().id = realMenuTexts[x].GetComponent<LabelLocalization>().multipleStrings[1];
                }
            }
        }
        else
        {
            //If all saves were empty
            for (int x = 0; x < realMenuTexts.Count; x++)
            {
                if (realMenuTexts[x].GetComponent<LabelLocalization>().id == "Game_FileSelect")
                {
                    realMenuTexts[x].GetComponent<Text>().text = realMenuTexts[x].GetComponent<LabelLocalization>().multipleTranslations[0];
                    realMenuTexts[x].GetComponent<LabelLocalization>().id = realMenuTexts[x].GetComponent<LabelLocalization>().multipleStrings[0];
                }
            }
        }
    }

    void ExtraTextsSetup()
    {
        // Only the first two Extras entries get Text references; the third is hidden and dropped,
        // so navigation keeps extraIndex at 0 or 1.
        realMenuExtraTexts.Add(mainExtraTexts[0].GetComponent<Text>());
        realMenuExtraTexts.Add(mainExtraTexts[1].GetComponent<Text>());
        mainExtraTexts[2].gameObject.SetActive(false);
        mainExtraTexts.RemoveAt(2);
    }

    public void SetNoSaveOnMainMenuText()
    {
        // Rebuilds the list without the file load and wait used on the first run.
        realMenuTexts.Clear();
        int saveFileIndex = SystemSaveSettings.instance.latestSaveFileIndex - 1;
        //Continue option appears
        if (FileSelect.instance.areaText[saveFileIndex].text == "")
        {
            AddMainMenuTexts(false);
        }
        else
        {
            AddMainMenuTexts(true);
        }
        ColorText();
        // saveFilesEmpty must be recomputed before SetNewGameText, which reads it.
        CheckAndSetSaveFilesEmpty();
        SetNewGameText();
    }

    void Update()
    {
        // Raw axis where positive means up; the arrow keys override it with exactly 1 or -1 for
        // one frame.
        float direction = rewiredPlayer.GetAxisRaw(verticalInt); //Taking input
        bool acceptInput = rewiredPlayer.GetButtonDown(acceptInt);
        bool cancelInput = rewiredPlayer.GetButtonDown(backInt);
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            direction = 1;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            direction = -1;
        }
        if (Input.GetKeyDown(KeyCode.Return))
        {
            acceptInput = true;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            cancelInput = true;
        }

        // While FileSelect is loading a game, all menu input for this frame is dropped.
        if (FileSelect.instance.triggeredLoadGame)
        {
            direction = 0;
            acceptInput = false;
            cancelInput = false; //The inputs for the MainMenuScript will be invalid here
        }

        // inputDelay only counts down while the brightness screen is not taking input, whereas
        // joystickInput always counts up.
        if (BrightnessSetting.instance.allowNavigating == false)
        {
            inputDelay -= Time.deltaTime;
        }
        joystickInput += Time.deltaTime;

        // textTimer rises to 0.2 and stays there; textPerc is its fraction of that, e.g. 0.1
        // seconds gives 0.5.
        textTimer += Time.deltaTime;
        if (textTimer >= joystickInputDelay)
        {
            textTimer = joystickInputDelay;
        }
        textPerc = textTimer / joystickInputDelay;

        if (realMenuTexts.Count > 0)
        {
            if (textPerc < 1)
            {
                // The curve is sampled at textTimer in seconds (0 to 0.2), not at textPerc; once
                // the timer reaches 0.2 the scale snaps back to 1.
                realMenuTexts[index].transform.localScale = new Vector3(textWobble.Evaluate(textTimer), textWobble.Evaluate(textTimer), 1);
            }
            else
            {
                realMenuTexts[index].transform.localScale = new Vector3(1, 1, 1);
            }
        }

        // On the press-start screen only accept is handled, and the return keeps the menu list
        // from also reading this frame's input.
        if (inPressStart && !inSettings && !FileSelect.instance.fileSelectActive && !BrightnessSetting.instance.allowNavigating && extraEnum == ExtraNodes.none)
        {
            //Enter menu from press start
            if (acceptInput && inputDelay < 0)
            {
                SoundEffectManager.instance.PlaySound(confirmAudio, SettingsManager.instance.soundEffectVolume);
                ExitPressStart();
            }
            return;
        }
        if (!inPressStart && !inSettings && !FileSelect.instance.fileSelectActive && !BrightnessSetting.instance.allowNavigating && extraEnum == ExtraNodes.none && cancelInput && inputDelay < 0)
        {
            if (GameStatusTracker.hasBeenInMainMenu == false)
            {
                //Enter press start
                SoundEffectManager.instance.PlaySound(backAudio, SettingsManager.instance.soundEffectVolume);
                EnterPressStart();
            }
        }
        if (!inSettings && !FileSelect.instance.fileSelectActive && !BrightnessSetting.instance.allowNavigating && extraEnum == ExtraNodes.none)
        {
            //Moving up and down in the menu
            if (direction > 0 && index > 0 && joystickInputDelay < joystickInput)
            {
                index--;
                textTimer = 0;
                joystickInput = 0;
                SoundEffectManager.instance.PlaySound(menuNavAudio, SettingsManager.instance.soundEffectVolume);
                ColorText();
            }
            if (direction < 0 && index < realMenuTexts.Count - 1 && joystickInputDelay < joystickInput)
            {
                index++;
                textTimer = 0;
                joystickInput = 0;
                SoundEffectManager.instance.PlaySound(menuNavAudio, SettingsManager.instance.soundEffectVolume);
                ColorText();
            }
            if (direction == 0)
            {
                joystickInput = 1;
            }

            if (acceptInput && inputDelay < 0)
            {
                Debug.Log("No save files was: " + saveFilesEmpty);
                Debug.Log("index was: " + index);

                SoundEffectManager.instance.PlaySound(confirmAudio, SettingsManager.instance.soundEffectVolume);
                // Without Continue, indices 0 to 3 are File select, Settings, Extra and Exit; with
                // Continue every option shifts down by one and index 0 loads the latest save.
                if (!saveFileMenuTexts[0].gameObject.activeSelf)
                {
                    //If save was empty file select disappears

                    //File select
                    if (index == 0)
                    {
                        EnterFileSelect();
                    }
                    //Settings
                    if (index == 1)
                    {
                        EnterSettings();
                    }
                    //Extra
                    if (index == 2)
                    {
                        EnterExtra();
                    }
                    //Exit
                    if (index == 3)
                    {
                        Application.Quit();
                    }

                }
                else if (saveFileMenuTexts[0].gameObject.activeSelf)
                {
                    //If there was a save file present the "Continue" button appears

                    //Continue playing!
                    if (index == 0)
                    {
                        FileSelect.instance.LoadLatestSave();
                    }
                    //File select
                    if (index == 1)
                    {
                        EnterFileSelect();
                    }
                    //Settings
                    if (index == 2)
                    {
                        EnterSettings();
                    }
                    //Extra
                    if (index == 3)
                    {
                        EnterExtra();
                    }
                    //Exit
                    if (index == 4)
                    {
                        Application.Quit();
                    }
                }
            }
        }

        // Runs after the main list in the same frame, so the 0.1 inputDelay set by EnterExtra is
        // what stops the accept press that opened Extras from also choosing an entry there.
        if (extraEnum != ExtraNodes.none)
        {
            ExtraActive();
        }
    }

    void ColorText()
    {
        // Greys every entry and whitens the selected one; realMenuTexts must hold an element at
        // index.
        for (int a = 0; a < realMenuTexts.Count; a++)
        {
            realMenuTexts[a].color = Color.grey;
        }
        realMenuTexts[index].color = Color.white;
    }

    void EnterSettings()
    {
        // Hides the main node, moves the settings panel to (0, 20) and hands navigation to
        // SettingsManager; the animator plays forward with Speed 1.
        mainNode.transform.localPosition = upPosition;
        SettingsManager.instance.SetInitialStart();
        SettingsManager.instance.settingsInputDelay = 0;
        inSettings = true;
        SettingsManager.instance.navigationActive = true;
        settingsParent.transform.localPosition = new Vector2(0, 20);
        SettingsManager.instance.SetDescriptionText();

        anim.SetFloat("Speed", 1);
    }
    public void ExitSettings()
    {
        // Reverses EnterSettings; Speed -1 plays the animation backward.
        mainNode.transform.localPosition = downPos;
        SettingsManager.instance.navigationActive = false;
        settingsParent.transform.localPosition = new Vector2(640, 0);
        inSettings = false;

        anim.SetFloat("Speed", -1);
    }

    void EnterExtra()
    {
        inputDelay = 0.1f;
        mainNode.transform.localPosition = upPosition;
        extraEnum = ExtraNodes.mainExtra;
        // Opens on the main Extras list with its first entry highlighted.
        mainExtraNode.transform.localPosition = new Vector2(0, 0);
        extraNode.transform.localPosition = new Vector2(0, -10);
        extraIndex = 0;
        ColorExtraText();

        anim.SetFloat("Speed", 1);
    }
    void ExitExtra()
    {
        mainNode.transform.localPosition = downPos;
        extraEnum = ExtraNodes.none;
        extraNode.transform.localPosition = new Vector2(0, 360);

        anim.SetFloat("Speed", -1);
    }

    void EnterFileSelect()
    {
        inputDelay = 0.1f;
        mainNode.transform.localPosition = upPosition;
        // The main node moves away at once, while the file select node moves into view 0.05
        // seconds later.
        Invoke("DelayEnterFileSelect", 0.05f);
        FileSelect.instance.EnterFileSelect();

        anim.SetFloat("Speed", 1);
    }

    void DelayEnterFileSelect()
    {
        fileSelectNode.transform.localPosition = new Vector2(0, -10);
    }

    public void LeaveFileSelect()
    {
        mainNode.transform.localPosition = downPos;
        fileSelectNode.transform.localPosition = upPosition;
        // Accept stays ignored for about 0.1 seconds after returning to the main list.
        inputDelay = 0.1f;

        anim.SetFloat("Speed", -1);
    }

    #region enter/exit main menu with press start
    public void EnterPressStart()
    {
        // Shows the press-start node at (0, -16) and hides the main node; ExitPressStart does the
        // opposite.
        mainNode.transform.localPosition = upPosition;
        startNode.transform.localPosition = new Vector2(0, -16);
        inPressStart = true;
        inputDelay = 0.1f;
    }
    public void ExitPressStart()
    {
        mainNode.transform.localPosition = downPos;
        startNode.transform.localPosition = upPosition;
        inPressStart = false;
        inputDelay = 0.1f;
    }
    #endregion

    void ResettingAssistMode()
    {
        // Cleared each time the menu starts.
        SaveManager.instance.assistArea = "";
    }

    #region Extra Stuff
    void ColorExtraText()
    {
        // The loop runs over mainExtraTexts but indexes realMenuExtraTexts; after ExtraTextsSetup
        // both hold two entries, so they line up.
        for (int a = 0; a < mainExtraTexts.Count; a++)
        {
            realMenuExtraTexts[a].color = Color.grey;
        }
        realMenuExtraTexts[extraIndex].color = Color.white;
    }

    void ExtraActive()
    {
        // Reads input the same way Update does.
        float direction = rewiredPlayer.GetAxisRaw(verticalInt); //Taking input
        bool acceptInput = rewiredPlayer.GetButtonDown(acceptInt);
        bool cancelInput = rewiredPlayer.GetButtonDown(backInt);
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            direction = 1;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            direction = -1;
        }
        if (Input.GetKeyDown(KeyCode.Return))
        {
            acceptInput = true;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            cancelInput = true;
        }

        // Extras navigation runs only on the main Extras list and while the feats screen is not
        // active, sharing the main list's timers.
        if (extraEnum == ExtraNodes.mainExtra && !featsScript.inActiveFeats)
        {
            //Moving up and down in the menu
            if (direction > 0 && extraIndex > 0 && joystickInputDelay < joystickInput)
            {
                extraIndex--;
                textTimer = 0;
                joystickInput = 0;
                SoundEffectManager.instance.PlaySound(menuNavAudio, SettingsManager.instance.soundEffectVolume);
                ColorExtraText();
            }
            if (direction < 0 && extraIndex < realMenuExtraTexts.Count - 1 && joystickInputDelay < joystickInput)
            {
                extraIndex++;
                textTimer = 0;
                joystickInput = 0;
                SoundEffectManager.instance.PlaySound(menuNavAudio, SettingsManager.instance.soundEffectVolume);
                ColorExtraText();
            }
        }
        if (direction == 0)
        {
            joystickInput = 1;
        }

        if (cancelInput)
        {
            // This check comes first: leaving About or Feats sets mainExtra only after it has
            // passed, so one cancel steps back a single level.
            if (extraEnum == ExtraNodes.mainExtra)
            {
                //Escape Extra node
                ExitExtra();
                SoundEffectManager.instance.PlaySound(backAudio, SettingsManager.instance.soundEffectVolume);
            }
            // Feats only closes once its own input delay is below zero; both cases move the About
            // node away and put the Extras list back on screen.
            if (extraEnum == ExtraNodes.about || (extraEnum == ExtraNodes.feats && featsScript.CheckInputDelay() < 0))
            {
                //Escape about node
                if (extraEnum == ExtraNodes.feats)
                {
                    featsScript.ExitFeats();
                }

                SoundEffectManager.instance.PlaySound(backAudio, SettingsManager.instance.soundEffectVolume);
                extraEnum = ExtraNodes.mainExtra;
                aboutNode.transform.localPosition = new Vector2(0, 360);
                mainExtraNode.transform.localPosition = new Vector2(0, 0);
                extraNode.transform.localPosition = new Vector2(0, -10);
            }
        }

        // Accept is not limited to mainExtra, so it also acts on extraIndex from the About screen.
        if (acceptInput && inputDelay < 0 && !featsScript.inActiveFeats)
        {
            SoundEffectManager.instance.PlaySound(confirmAudio, SettingsManager.instance.soundEffectVolume);
            TranslationsManager.instance.FindOutput(SettingsManager.instance.acceptButton.GetComponent<LabelLocalization>().id);
            if (extraIndex == 0)
            {
                //About
                extraEnum = ExtraNodes.about;
                aboutNode.transform.localPosition = new Vector2(0, 0);
                mainExtraNode.transform.localPosition = new Vector2(0, 360);
            }
            if (extraIndex == 1)
            {
                //Credits
                SceneManager.LoadScene("Credits");
            }
            if (extraIndex == 2)
            {
                //Achievements
                extraEnum = ExtraNodes.feats;
                featsScript.EnterFeats();
                extraNode.transform.localPosition = new Vector2(0, 400);
            }
            // Any accept restarts the 0.1 second delay.
            inputDelay = 0.1f;
        }
    }
    #endregion
}
