/*
 * Drives a settings menu on a Unity canvas. Each frame it reads Rewired and keyboard input, moves
 * a highlight through the current list of OrderNode entries, and passes presses and axis changes
 * to the selected SettPressNode. Settings are read from and written to SystemSaveSettings.instance
 * directly. Changes to volume, vsync, language, fonts and screen resolution take effect at once.
 * Start gathers labels and texts, then two timed Invokes lay out the node lists and afterwards
 * show the main node and refresh everything. A resolution change can enter a ten-second confirm
 * state that reverts if not accepted. Controller and keyboard remapping run as coroutines that
 * step through eleven bindings, advanced by NextRemap or NextKeyboardRemap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingsManager : MonoBehaviour
{
    /// <summary>
    /// Menu depth: first is the top list, second a sub-list, and confirmState the resolution
    /// countdown. remapState is also defined, but Update only does work for confirmState.
    /// </summary>
    public enum NodeOrders
    {
        first,
        second,
        confirmState,
        remapState,
    }

    /// <summary>
    /// Which remap page is open. While it is not none, the X button in Update starts that page's
    /// remap coroutine. On none, the remap prompt text is cleared every frame.
    /// </summary>
    public enum RemapChecks
    {
        none,
        keyboard,
        controller
    }
    /// <summary>
    /// Gates NavigateList in Update. ChangeResolution turns it off during the confirm countdown and
    /// GeneralConfirmValues turns it back on.
    /// </summary>
    public bool navigationActive;
    public NodeOrders nodeOrder;
    public RemapChecks remapCheck;
    public Transform areYouSureNode;
    /// <summary>
    /// While true, NavigateList ignores moves, value changes and ordinary presses. A or B instead
    /// answer the reset question shown on areYouSureNode.
    /// </summary>
    public bool resetAllSettingsState;
   

    [Header("Saved Settings")]
    public int languageIndex;
    public int changedLanguageIndex;
    
    public int resolutionIndex;
    /// <summary>
    /// Resolution picked but not yet confirmed. It differs from
    /// SystemSaveSettings.instance.resolutionIndex only while a change is pending, and is reset to
    /// the saved index when the change is reverted.
    /// </summary>
    public int changedResolutionIndex;
    
    public int fullscreenIndex;
    public int vSyncIndex;

    public int brightnessIndex;
    
    /// <summary>
    /// The default of 10 is the index that ChangeValues turns into a volume of 1.0.
    /// </summary>
    public int soundEffectIndex = 10;
    
    public int musicIndex = 10;
   
    public int ambienceIndex = 10;
 
    public int dialogBeepIndex = 10;
    
    [Header("These should be hidden later")]
    public float soundEffectVolume;
    public float musicVolume;
    public float dialogBeepVolume;
    public float vibrationVolume;
    public float ambienceVolume;



    /// <summary>
    /// Assigned in Awake. SetUpListOrder reads awayPos through it rather than through this.
    /// </summary>
    public static SettingsManager instance;
    InputManager inputMng;
    Rewired.Player rewiredPlayer;
    /// <summary>
    /// Rewired action ids copied from InputManager in Start, which Unity runs before the first
    /// Update that reads them.
    /// </summary>
    int verticalInt;
    int horizontalInt;
    int aButtonInt;
    int bButtonInt;
    int xButtonInt;
    int yButtonInt;
    [Space]
    public UnityEngine.UI.Image navigationMarker;
    /// <summary>
    /// Index into navigationList of the highlighted entry. firstNavIndex, secondNavIndex and
    /// remapNavIndex follow it per menu level so that backing out can restore the earlier row.
    /// </summary>
    public int navigationIndex;
    public int firstNavIndex;
    public int secondNavIndex;
    public int remapNavIndex;
    /// <summary>
    /// Seconds since the last value change or press, compared with inputDelay (0.1), so a held axis
    /// repeats about every 0.1 s. The negative value set after the reset question adds extra wait.
    /// </summary>
    public float settingsInputDelay;
    /// <summary>
    /// Seconds since the last list move, compared with joystickInput (0.2). It is set to 1 while
    /// the stick is centred.
    /// </summary>
    public float joystickInputDelay;
    public AnimationCurve textWobble;
    float textTimer;
    float textPerc;

    [HideInInspector]
    public List<OrderNode> navigationList = new List<OrderNode>();
    List<Text> navigationTextList = new List<Text>();
    /// <summary>
    /// Only y is used: panels are moved to this y to set them aside and to y 0 to show them.
    /// </summary>
    public Vector2 awayPos = new Vector2(0, 720);
    float inputDelay = 0.1f;

    float joystickInput = .2f;
    
    [Header("Nodes")]
    public GameObject[] allNodes;
    public GameObject mainNode;
    public GameObject audioNode;
    public GameObject languageNode;
    public GameObject videoNode;
    public GameObject controllerNode;
    public GameObject remapKeyboardNode;
    public GameObject remapControllerNode;
    public GameObject gameplayNode;

    [Header("List of navigational texts in each node")]
    public List<OrderNode> mainNodeList = new List<OrderNode>();
    public List<OrderNode> audioNodeList = new List<OrderNode>();
    public List<OrderNode> languageNodeList = new List<OrderNode>();
    public List<OrderNode> videoNodeList = new List<OrderNode>();
    public List<OrderNode> gameplayNodeList = new List<OrderNode>();
    public List<OrderNode> controllerNodeList = new List<OrderNode>();
    public List<OrderNode> remapKeyboardNodeList = new List<OrderNode>();
    public List<OrderNode> remapControllerNodeList = new List<OrderNode>();

    [Header("ButtonPrompts")]
    public Text acceptButton;
    public Text remapButtonText;
    /// <summary>
    /// Translation ids given to TranslationsManager.FindOutput for the accept prompt text.
    /// </summary>
    string saveString = "Game_SaveContinue";
    string confirmResolutionString = "Game_Confirm";
    string switchSaveString = "Game_SaveContinueSwitch";
    string switchConfirmResolutionString = "Game_ConfirmSwitch";

    string usingConfirmResolution;

    string usingSave;
   
    public List<SettPressNode> allSettPressNodes = new List<SettPressNode>();

    /// <summary>
    /// Seconds left in the resolution confirm countdown. ChangeResolution sets it to 10 and
    /// WaitingForConfirmation counts it down.
    /// </summary>
    float confirmTimer;

    List<LabelLocalization> allLabelsInScene = new List<LabelLocalization>();
    public List<Text> allTextsInScene = new List<Text>();

    public Text settingsDescriptions;
    public Text switchJoyconText;
    /// <summary>
    /// Counts down in Update, and the joycon text is cleared once it reaches 0.
    /// ShowSwitchJoyConText therefore keeps its message for about one second.
    /// </summary>
    public float switchJoyconTimer;

    [Header("ChangedValues")]
    public string[] resolutionTexts;
    public Text resolutionText;
 
 
    public LanguageFile[] languageFiles;
    public LabelLocalization myLabel;


    [Header("Remap Variables")]
    public bool insideControllerRemap;
    public bool controllerIsPluggedIn;
    public Text remapControllerText;
    bool myCheck;

    [Header("Audio Files")]
    public AudioFiles navigationAudio;
    public AudioFiles confirmAudio;
    public AudioFiles backAudio;

    LabelLocalization[] allLabel;
    Text[] textsInScene;
    OrderNode[] settingNodes;

    /// <summary>
    /// Rebuilt by CheckIfThereAreDuplicateIcons with each distinct icon text it sees.
    /// </summary>
    public List<string> duplicateCheckIconList = new List<string>();

    /// <summary>
    /// Sets the singleton and converts the saved volume indices to scalars. When
    /// SystemSaveSettings.instance is null, the serialized volumes are kept.
    /// </summary>
    void Awake()
    {

        instance = this;
        myLabel = GetComponent<LabelLocalization>();

        if(SystemSaveSettings.instance != null)
        {
            soundEffectVolume = ChangeValues(SystemSaveSettings.instance.soundEffectIndex, soundEffectVolume);
            musicVolume = ChangeValues(SystemSaveSettings.instance.musicIndex, musicVolume);
            ambienceVolume = ChangeValues(SystemSaveSettings.instance.ambienceIndex, ambienceVolume);
            dialogBeepVolume = ChangeValues(SystemSaveSettings.instance.dialogBeepIndex, dialogBeepVolume);
            vibrationVolume = ChangeValues(SystemSaveSettings.instance.vibrationIndex, vibrationVolume);
        }
        

    }

    /// <summary>
    /// Needs InputManager.instance and SystemSaveSettings.instance to exist. The two Invokes set
    /// the order: node lists are laid out at 0.1 s, before SetInitialStart shows the main node at
    /// 0.3 s.
    /// </summary>
    void Start ()
    {
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        horizontalInt = inputMng.horizontalInt;
        verticalInt = inputMng.verticalInt;
        aButtonInt = inputMng.aButton;
        bButtonInt = inputMng.bButton;
        xButtonInt = inputMng.xButton;
        yButtonInt = inputMng.yButton;

        
        // FindObjectsOfType(Type) returns only active objects, so labels on panels inactive at
        // this moment are not gathered. Later language changes refresh only the gathered labels.
        allLabel = FindObjectsOfType(typeof(LabelLocalization)) as LabelLocalization[];
        for (int i = 0; i < allLabel.Length; i++)
        {
   
            allLabelsInScene.Add(allLabel[i]);
        }

        for (int i = 0; i < allLabelsInScene.Count; i++)
        {
            if (allLabelsInScene[i] == null)
            {
                allLabelsInScene.RemoveAt(i);
            }
        }

        // The texts gathered here are the only ones UpdateFontOnTexts later changes the font on.
        textsInScene = FindObjectsOfType(typeof(Text)) as Text[];
        for (int i = 0; i < textsInScene.Length; i++)
        {
            allTextsInScene.Add(textsInScene[i]);
        }

        changedResolutionIndex = SystemSaveSettings.instance.resolutionIndex;
        Invoke("LoopThroughAllChildrenAndRemoveIfRequirementsAreMet", 0.1f);
        Invoke("SetInitialStart", 0.3f);
    }
    bool initialStartDone;

    /// <summary>
    /// Runs once: later calls return at the initialStartDone check.
    /// </summary>
    public void SetInitialStart()
    {
        if (initialStartDone == true)
        {
            return;
        }

        initialStartDone = true;
        navigationList = mainNodeList;
        AcceptPrompt(false);
        remapButtonText.text = string.Empty;
        // Moves every panel aside, then shows allNodes[0]. allNodes must hold at least one entry.
        for (int i = 0; i < allNodes.Length; i++)
        {
            allNodes[i].transform.localPosition = new Vector2(0, awayPos.y);
        }
        allNodes[0].transform.localPosition = new Vector2(0, 0);
        navigationIndex = 0;
        // Rebuilds navigationTextList for mainNodeList and highlights index 0.
        ChangeNavigationText();
        changedResolutionIndex = SystemSaveSettings.instance.resolutionIndex;

        // SettPressNode objects are gathered only here. ResetAllSettings and SetValuesOnEnter
        // refresh this list.
        SettPressNode[] settingsPress = FindObjectsOfType(typeof(SettPressNode)) as SettPressNode[];
        for (int i = 0; i < settingsPress.Length; i++)
        {
            allSettPressNodes.Add(settingsPress[i]);
        }

        nodeOrder = NodeOrders.first;

        UpdateFontOnTexts();
        AdjustVSync();
        CustomStartOnAllLabels();
    }
   

    /// <summary>
    /// Unscaled time keeps these timers running while Time.timeScale is 0.
    /// </summary>
    void Update()
    {
        settingsInputDelay += Time.unscaledDeltaTime;
        joystickInputDelay += Time.unscaledDeltaTime;
        switchJoyconTimer -= Time.unscaledDeltaTime;

        // Menu navigation is skipped while a remap coroutine runs, so presses made while remapping
        // do not also move the menu.
        if (navigationActive && !inRemapRoutine)
        {
            if (navigationList.Count > 0)
            {
                NavigateList();
            }
        }

        // Both remap pages start from the X button. The inRemapRoutine check keeps a repeated
        // press from starting a second coroutine.
        switch (remapCheck)
        {
            case RemapChecks.controller:

                bool controllerPressed = rewiredPlayer.GetButtonDown(xButtonInt);
                if (controllerPressed && !inRemapRoutine)
                {
                    StartCoroutine(RemapControllerRoutine());
                }
                break;
            case RemapChecks.keyboard:

                bool keyboardPressed = rewiredPlayer.GetButtonDown(xButtonInt);
                if (keyboardPressed && !inRemapRoutine)
                {
                    StartCoroutine(RemapKeyboardRoutine());
                }
                break;
            case RemapChecks.none:
                remapButtonText.text = string.Empty;
                break;
        }


        // Only confirmState has per-frame work here, and it runs while navigationActive is false.
        switch (nodeOrder)
        {
            case NodeOrders.first:
                break;
            case NodeOrders.second:
                break;
            case NodeOrders.confirmState:
                WaitingForConfirmation();
                break;
            case NodeOrders.remapState:
                break;
        }


        if(switchJoyconTimer <= 0)
        {
            switchJoyconText.text = string.Empty;
    
        }


    }


    /// <summary>
    /// Step counter shared by both remap routines, from 0 up to 11.
    /// </summary>
    public int remapIndex;
    bool triggerNextRemap;
    bool inRemapRoutine;
    /// <summary>
    /// Greys the menu texts and moves each binding icon to (1000, 1000). Then, each frame, it
    /// activates binding remapIndex once and holds triggerNextRemap true until NextRemap clears it.
    /// After 11 steps, navigation resumes at index 0 and the icons are checked for duplicates.
    /// RemapManagerT.instance must have at least 11 bindButtons.
    /// </summary>
    IEnumerator RemapControllerRoutine()
    {
        inRemapRoutine = true;
        remapButtonText.text = string.Empty;
       
        for (int i = 0; i < RemapManagerT.instance.bindButtons.Count; i++)
        {
            RemapManagerT.instance.bindButtons[i].myRemapIcon.transform.localPosition = new Vector2(1000, 1000);
        }
        for (int i = 0; i < navigationTextList.Count; i++)
        {
            navigationTextList[i].color = Color.grey;
        }

        remapIndex = 0;
        while (true)
        {
            
            if(triggerNextRemap == false && remapIndex < 11)
            {
                triggerNextRemap = true;
                RemapManagerT.instance.bindButtons[remapIndex].OnActivateMe(RemapManagerT.BindState.Primary);

            }


            // Example: after the eleventh NextRemap, remapIndex is 11, so no binding is activated
            // and the loop ends on this frame.
            if (remapIndex >= 11)
            {
                inRemapRoutine = false;
                navigationIndex = 0;
                ColorText();
                break;
                
            }
            

            yield return null;
        }

        CheckIfThereAreDuplicateIcons();
    }

    /// <summary>
    /// Compares the glyph each controller row shows; if any two match, all controller
    /// bindings go back to their defaults and are saved through Rewired's user data store.
    /// </summary>
    void CheckIfThereAreDuplicateIcons()
    {
        duplicateCheckIconList.Clear();
        bool resetRemap = false;
        for (int i = 0; i < RemapManagerT.instance.bindButtons.Count; i++)
        {
            // A text already in the list marks the set for reset, but the loop still visits every
            // binding.
            if (!duplicateCheckIconList.Contains(RemapManagerT.instance.bindButtons[i].myRemapIcon.myText.text))
            {
                duplicateCheckIconList.Add(RemapManagerT.instance.bindButtons[i].myRemapIcon.myText.text);
            }
            else
            {
                Debug.Log("There was a duplicate, so resetting the remap.");
                resetRemap = true;
            }
        }
        if (resetRemap)
        {
            Debug.Log("Resetting remap");
            RemapManagerT.instance.SetDefault();
            Rewired.ReInput.userDataStore.Save();
            // After the defaults are restored, each icon copies its binding's label and rebuilds,
            // so the glyphs shown match the new bindings.
            for (int i = 0; i < RemapManagerT.instance.bindButtons.Count; i++)
            {
                RemapManagerT.instance.bindButtons[i].myRemapIcon.myPrimaryLabel = RemapManagerT.instance.bindButtons[i].primaryLabel.text;
                RemapManagerT.instance.bindButtons[i].myRemapIcon.SetIconAtStart();
            }
        }
    }


    /// <summary>
    /// Uses the same stepping as RemapControllerRoutine on RemapManagerKeyboard's bindings,
    /// advanced by NextKeyboardRemap. No duplicate check follows.
    /// </summary>
    IEnumerator RemapKeyboardRoutine()
    {
        inRemapRoutine = true;
        remapButtonText.text = string.Empty;
        for (int i = 0; i < RemapManagerKeyboard.instance.bindButtons.Count; i++)
        {
            RemapManagerKeyboard.instance.bindButtons[i].myRemapIcon.transform.localPosition = new Vector2(1000, 1000);
        }
        for (int i = 0; i < navigationTextList.Count; i++)
        {
            navigationTextList[i].color = Color.grey;
        }

        remapIndex = 0;
        while (true)
        {
            if (triggerNextRemap == false && remapIndex < 11)
            {
                triggerNextRemap = true;
                RemapManagerKeyboard.instance.bindButtons[remapIndex].OnActivateMe(RemapManagerKeyboard.BindState.Primary);
            }


            if (remapIndex >= 11)
            {
                inRemapRoutine = false;
                navigationIndex = 0;
                ColorText();
                yield break;
            }


            yield return null;
        }
    }

    /// <summary>
    /// Advances the controller remap one step and releases the routine to activate the next
    /// binding. Example: at remapIndex 10 this makes it 11, which clears RemapManagerT's pressed
    /// buttons and ends the routine on its next frame.
    /// </summary>
    public void NextRemap()
    {
        remapIndex++;
        triggerNextRemap = false;

        if (remapIndex >= 11)
        {
            RemapManagerT.instance.pressedButtons.Clear();
            
        }
    }

    /// <summary>
    /// Keyboard counterpart of NextRemap; at 11 it clears RemapManagerKeyboard's pressed buttons.
    /// </summary>
    public void NextKeyboardRemap()
    {
        remapIndex++;
        triggerNextRemap = false;

        if (remapIndex >= 11)
        {
            RemapManagerKeyboard.instance.pressedButtons.Clear();
            
        }
    }

    /// <summary>
    /// Handles one frame of menu input. It covers moving the highlight, changing or pressing the
    /// selected setting, backing out a level, leaving the settings, and answering the reset
    /// question.
    /// </summary>
    void NavigateList()
    {


        // The axis stored as verticalInt drives moving through the list, and the axis stored as
        // horizontalInt drives Increase and Decrease. The local names follow that use.
        float horizontal = rewiredPlayer.GetAxisRaw(verticalInt);
        float vertical = rewiredPlayer.GetAxisRaw(horizontalInt);

        bool aButton = rewiredPlayer.GetButtonDown(aButtonInt);
        bool bButton = rewiredPlayer.GetButtonDown(bButtonInt);

        // Arrow keys, Return and Escape stand in for the axis and the A and B buttons. GetKeyDown
        // is true only on the frame of the press.
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            horizontal = 1;
        }
        else if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            horizontal = -1;
        }

        if (Input.GetKeyDown(KeyCode.Return))
        {
            aButton = true;
        }


        if (Input.GetKeyDown(KeyCode.Escape))
        {
            bButton = true;
        }

        CheckStatusOnRemapController();

        // A positive axis moves toward index 0. Example: at row 2 of the first level, a push above
        // 0.5 sets navigationIndex and firstNavIndex to 1, and the next move waits until
        // joystickInputDelay passes 0.2 s.
        if (horizontal > 0.5f && joystickInputDelay > joystickInput && navigationIndex > 0 && !resetAllSettingsState)
        {
            navigationIndex--;
            joystickInputDelay = 0;
            SoundEffectManager.instance.PlaySound(navigationAudio, soundEffectVolume);
            CheckAcceptPrompt();
            ColorText();
            SetDescriptionText();


            // The per-level index moves with navigationIndex, so backing out can return to this
            // row.
            if (nodeOrder == NodeOrders.first)
            {
                firstNavIndex--;
            }

            if(nodeOrder == NodeOrders.second && remapCheck == RemapChecks.none)
            {
                secondNavIndex--;
            }
            if (nodeOrder == NodeOrders.second && remapCheck != RemapChecks.none)
            {
                remapNavIndex--;
            }
        }

        // Moves toward the end of the list and stops at Count - 1.
        if (horizontal < -0.5f && joystickInputDelay > joystickInput && navigationIndex < navigationList.Count - 1 && !resetAllSettingsState)
        {
            navigationIndex++;
            joystickInputDelay = 0;
            SoundEffectManager.instance.PlaySound(navigationAudio, soundEffectVolume);
            CheckAcceptPrompt();
            ColorText();
            SetDescriptionText();
            if (nodeOrder == NodeOrders.first)
            {
                firstNavIndex++;
            }

            if (nodeOrder == NodeOrders.second && remapCheck == RemapChecks.none)
            {
                secondNavIndex++;
            }
            if (nodeOrder == NodeOrders.second && remapCheck != RemapChecks.none)
            {
                remapNavIndex++;
            }
        }

        // Centring the stick sets the delay above the 0.2 s threshold. Each fresh push then moves
        // at once, while a held stick repeats every 0.2 s.
        if(horizontal > -0.5 && horizontal < 0.5 && !resetAllSettingsState)
        {
            joystickInputDelay = 1;
        }
       


        // Value changes need the selected node to carry a SettPressNode; other nodes ignore this
        // axis.
        if (vertical > 0.5f && settingsInputDelay > inputDelay && navigationList[navigationIndex].GetComponent<SettPressNode>() != null && !resetAllSettingsState)
        {
            navigationList[navigationIndex].GetComponent<SettPressNode>().Increase();
            settingsInputDelay = 0;
        }

        if (vertical < -0.5f && settingsInputDelay > inputDelay && navigationList[navigationIndex].GetComponent<SettPressNode>() != null && !resetAllSettingsState)
        {
            navigationList[navigationIndex].GetComponent<SettPressNode>().Decrease();
            settingsInputDelay = 0;
        }
        // The description is read again after the press.
        if (aButton && settingsInputDelay > inputDelay && navigationList[navigationIndex].GetComponent<SettPressNode>() != null && !resetAllSettingsState)
        {
            navigationList[navigationIndex].GetComponent<SettPressNode>().OnPress();
            settingsInputDelay = 0;
            SetDescriptionText();
        }
        
        // B at the top level leaves the settings and saves. It needs MainMenuScript.instance, and
        // PlatformScript.instance must exist.
        if (bButton && settingsInputDelay > inputDelay && nodeOrder == NodeOrders.first && MainMenuScript.instance != null && !resetAllSettingsState)
        {
            MainMenuScript.instance.ExitSettings();
            PlatformScript.instance.SaveSettings();
            SoundEffectManager.instance.PlaySound(backAudio, soundEffectVolume);
        }
        // B in a sub-list does nothing while any binding on the open remap page still reads None.
        if (bButton && settingsInputDelay > inputDelay && nodeOrder == NodeOrders.second && !resetAllSettingsState)
        {
            myCheck = allowedToLeaveRemap(myCheck);
            if (myCheck)
            {
                remapButtonText.text = string.Empty;
                remapCheck = RemapChecks.none;
                // BackOut runs on the selected node, and that node's own nodeOrder picks which
                // saved index to restore. Returning to the first level also resets secondNavIndex
                // to 0.
                OrderNode backedOutOf = navigationList[navigationIndex].GetComponent<OrderNode>();
                backedOutOf.BackOut();
                if (backedOutOf.nodeOrder == OrderNode.NodeOrders.first)
                {
                    nodeOrder = NodeOrders.first;
                    navigationIndex = firstNavIndex;
                    secondNavIndex = 0;
                  
                }
                else
                {
                    nodeOrder = NodeOrders.second;
                    navigationIndex = secondNavIndex;
                }
                settingsInputDelay = 0;
                SetDescriptionText();
                SoundEffectManager.instance.PlaySound(backAudio, soundEffectVolume);
                ColorText();
            }
        }

        // In the reset question, A confirms and B cancels. Both move areYouSureNode back to y 360.
        if (resetAllSettingsState)
        {
            if (aButton && settingsInputDelay > inputDelay)
            {
                // At -0.5, the next press must wait until the delay passes 0.1, about 0.6 s later.
                settingsInputDelay = -.5f;
                for (int i = 0; i < 2; i++)
                {
                    Debug.Log("Pressed Button: Resetting settings loop");
                    ResetAllSettings();
                }
                SoundEffectManager.instance.PlaySound(navigationAudio, soundEffectVolume);
                resetAllSettingsState = false;
                areYouSureNode.transform.localPosition = new Vector2(0, 360);
                Debug.Log("A button press - reset state");
            }
            if (bButton)
            {

                resetAllSettingsState = false;
                areYouSureNode.transform.localPosition = new Vector2(0, 360);
                settingsInputDelay = -.5f;
                Debug.Log("B button press - reset state");
            }

        }
    }

    /// <summary>
    /// Returns false when any binding on the open remap page has the label text None. The value
    /// passed in is overwritten, and with remapCheck none the result is true.
    /// </summary>
    bool allowedToLeaveRemap(bool check)
    {
        check = true;
        switch (remapCheck)
        {
            case RemapChecks.controller:
                for (int i = 0; i < RemapManagerT.instance.bindButtons.Count; i++)
                {
                    if (RemapManagerT.instance.bindButtons[i].primaryLabel.text == "None")
                    {
                        check = false;
                    }
                }
                break;
            case RemapChecks.keyboard:
                for (int i = 0; i < RemapManagerKeyboard.instance.bindButtons.Count; i++)
                {
                    if (RemapManagerKeyboard.instance.bindButtons[i].primaryLabel.text == "None")
                    {
                        check = false;
                    }
                }
                break;
        }

        return check;
    }

    /// <summary>
    /// Shows the first entry of multipleTranslations when the selected node's label has any
    /// multipleStrings, and clears the text otherwise. multipleTranslations must have an entry
    /// whenever multipleStrings does.
    /// </summary>
    public void SetDescriptionText()
    {

        if (navigationList[navigationIndex].GetComponent<LabelLocalization>() == null)
        {
            settingsDescriptions.text = string.Empty;
            return;
        }

        if (navigationList[navigationIndex].GetComponent<LabelLocalization>().multipleStrings.Length > 0)
        {
            settingsDescriptions.text = navigationList[navigationIndex].GetComponent<LabelLocalization>().multipleTranslations[0];
        }
        else
        {
            settingsDescriptions.text = string.Empty;
        }
    }



    /// <summary>
    /// Shows the translated joycon message; Update clears it after one second.
    /// </summary>
    public void ShowSwitchJoyConText()
    {
        switchJoyconText.text = switchJoyconText.GetComponent<LabelLocalization>().translatedText;
        switchJoyconTimer = 1;
    }

    /// <summary>
    /// Builds navigationTextList in the same order as navigationList so that ColorText can index it
    /// with navigationIndex. Each node must also carry a Text.
    /// </summary>
    public void ChangeNavigationText()
    {
        navigationTextList.Clear();
        for (int i = 0; i < navigationList.Count; i++)
        {
            if (navigationList[i].GetComponent<OrderNode>() != null)
            {
                navigationTextList.Add(navigationList[i].GetComponent<Text>());
            }
        }
        ColorText();
    }

    /// <summary>
    /// Greys every entry and turns the selected one white. navigationIndex must be below
    /// navigationTextList.Count or the indexer throws.
    /// </summary>
    void ColorText()
    {
        for (int i = 0; i < navigationTextList.Count; i++)
        {
            navigationTextList[i].color = Color.grey;
        }
        navigationTextList[navigationIndex].color = Color.white;
    }

    /// <summary>
    /// Writes defaults into SystemSaveSettings.instance: volumes and vibration 10, the other
    /// indices 0. It then applies them in turn: language, vsync, volume scalars and the music
    /// managers, the pressed nodes, and both remaps saved to Rewired's user data store. Icons and
    /// finally the resolution follow, applied without confirmation.
    /// </summary>
    void ResetAllSettings()
    {
        Debug.Log("Inside resetting settings loop");
        SystemSaveSettings.instance.languageIndex = 0;
        SystemSaveSettings.instance.musicIndex = 10;
        SystemSaveSettings.instance.soundEffectIndex = 10;
        SystemSaveSettings.instance.dialogBeepIndex = 10;
        SystemSaveSettings.instance.ambienceIndex = 10;
        SystemSaveSettings.instance.resolutionIndex = 0;
        // Keeps the pending resolution equal to the saved one, so no change remains pending after
        // the reset.
        changedResolutionIndex = SystemSaveSettings.instance.resolutionIndex;
        SystemSaveSettings.instance.fullscreenIndex = 0;
        SystemSaveSettings.instance.vSyncIndex = 0;
        SystemSaveSettings.instance.vibrationIndex = 10;

        SystemSaveSettings.instance.magicIndicatorIndex = 0;

        SystemSaveSettings.instance.noHudIndex = 0;
        if (HudManager.instance != null)
        {
            HudManager.instance.ManageHudPositions(true);
        }
        // ChangeLanguage ends in GeneralConfirmValues, which leaves nodeOrder alone while
        // resetAllSettingsState is still true.
        ChangeLanguage(SystemSaveSettings.instance.languageIndex);
        AdjustVSync();

        soundEffectVolume = ChangeValues(SystemSaveSettings.instance.soundEffectIndex, soundEffectVolume);
        musicVolume = ChangeValues(SystemSaveSettings.instance.musicIndex, musicVolume);
        ambienceVolume = ChangeValues(SystemSaveSettings.instance.ambienceIndex, ambienceVolume);
        dialogBeepVolume = ChangeValues(SystemSaveSettings.instance.dialogBeepIndex, dialogBeepVolume);
        vibrationVolume = ChangeValues(SystemSaveSettings.instance.vibrationIndex, vibrationVolume);
        if (MusicManager.instance != null)
        {
            MusicManager.instance.AdjustVolume(false);

        }
        if (MenuMusicManager.instance != null)
        {
            MenuMusicManager.instance.AdjustVolume(false);
        }
        if (AmbienceManager.instance != null)
        {
            AmbienceManager.instance.AdjustVolume(false);
        }
        for (int i = 0; i < allSettPressNodes.Count; i++)
        {
            allSettPressNodes[i].UpdateValues();
        }

        RemapManagerT.instance.SetDefault();
        RemapManagerKeyboard.instance.SetDefault();
        Rewired.ReInput.userDataStore.Save();

        for (int i = 0; i < RemapManagerT.instance.bindButtons.Count; i++)
        {
            RemapManagerT.instance.bindButtons[i].myRemapIcon.myPrimaryLabel = RemapManagerT.instance.bindButtons[i].primaryLabel.text;
            RemapManagerT.instance.bindButtons[i].myRemapIcon.SetIconAtStart();
        }
        for (int i = 0; i < RemapManagerKeyboard .instance.bindButtons.Count; i++)
        {
            RemapManagerKeyboard.instance.bindButtons[i].myRemapIcon.myPrimaryLabel = RemapManagerKeyboard.instance.bindButtons[i].primaryLabel.text;
            RemapManagerKeyboard.instance.bindButtons[i].myRemapIcon.SetIconAtStart();
        }

        ChangeResolution(SystemSaveSettings.instance.resolutionIndex, false);
    }

    void CheckStatusOnRemapController()
    {

    }

    /// <summary>
    /// Lets each OrderNode apply its settings conditions. It then stacks mainNodeList down from its
    /// first entry's y, and videoNodeList down from y 70, setting the video panel aside afterwards.
    /// Both lists must be non-empty.
    /// </summary>
    public void LoopThroughAllChildrenAndRemoveIfRequirementsAreMet()
    {
        settingNodes = GetComponentsInChildren<OrderNode>();
        for (int i = 0; i < settingNodes.Length; i++)
        {
            if (settingNodes[i].settingsConditions.Length > 0)
            {
                for (int x = 0; x < settingNodes[i].settingsConditions.Length; x++)
                {
                    settingNodes[i].CheckCondition(settingNodes[i].settingsConditions[x].removeIfRequirementMet);
                }
            }
        }

        SetUpListOrder(mainNodeList, mainNode, false, mainNodeList[0].transform.localPosition);
     
        Vector2 videoNodePos = new Vector2(videoNodeList[0].transform.localPosition.x, 70);
        SetUpListOrder(videoNodeList, videoNode, true, videoNodePos);
        
    }

    /// <summary>
    /// Keeps each entry's x and sets its y down from startPos in steps of 15. Example: startPos.y
    /// 70 gives 70, 55, 40, 25. Vector2 is a struct, so the caller's startPos is unchanged.
    /// </summary>
    void SetUpListOrder(List<OrderNode> node, GameObject objectNode, bool awayAfterFinished, Vector2 startPos)
    {
        objectNode.transform.localPosition = new Vector2(0, 0);
        for (int i = 0; i < node.Count; i++)
        {
            node[i].transform.localPosition = new Vector2(node[i].transform.localPosition.x, startPos.y);
            startPos.y -= 15;
        }
        if (awayAfterFinished)
        {
            objectNode.transform.localPosition = new Vector2(0, instance.awayPos.y);
        }
    }

    /// <summary>
    /// Divides the index by 10: 10 gives 1.0 and 7 gives 0.7. The incoming volume is overwritten,
    /// so only value affects the result.
    /// </summary>
    public float ChangeValues(int value, float volume)
    {
        volume = (float)value / 10;
        return volume;
    }

    /// <summary>
    /// Shows the accept prompt only when the selected node has a PressAdjustValues whose
    /// valueNotSaved is true.
    /// </summary>
    void CheckAcceptPrompt()
    {
        if (navigationList[navigationIndex].GetComponent<PressAdjustValues>() != null)
        {
            if (navigationList[navigationIndex].GetComponent<PressAdjustValues>().valueNotSaved)
            {
                AcceptPrompt(true);
            }
            else
            {
                AcceptPrompt(false);
            }
        }
        else
        {
            AcceptPrompt(false);
        }
    }

    /// <summary>
    /// Fetches the text for the label's id on every call, so the prompt follows the current
    /// language even while hidden.
    /// </summary>
    public void AcceptPrompt(bool visible)
    {
        acceptButton.text = TranslationsManager.instance.FindOutput(acceptButton.GetComponent<LabelLocalization>().id);
        acceptButton.gameObject.SetActive(visible);
    }

    /// <summary>
    /// Indices 0 to 4 map to 640x360, 1280x720, 1920x1080, 2560x1440 and 3840x2160; any other index
    /// leaves the resolution as it is. A fullscreenIndex of 1 selects windowed mode.
    /// </summary>
    public void ChangeResolution(int res, bool waitForConfirmation)
    {
        bool fullsc = true;

        if (SystemSaveSettings.instance.fullscreenIndex == 1)
        {
            fullsc = false;

        }
        if (res == 0)
        {
            Screen.SetResolution(640, 360, fullsc);
        }
        if (res == 1)
        {
            Screen.SetResolution(1280, 720, fullsc);
        }
        if (res == 2)
        {
            Screen.SetResolution(1920, 1080, fullsc);
        }
        if (res == 3)
        {
            Screen.SetResolution(2560, 1440, fullsc);
        }
        if (res == 4)
        {
            Screen.SetResolution(3840, 2160, fullsc);
        }


        // The countdown starts only when asked for and when the pending index differs from the
        // saved one. Example: saved 1 and pending 2 gives 10 s with navigation paused.
        if (waitForConfirmation && SystemSaveSettings.instance.resolutionIndex != changedResolutionIndex)
        {
            confirmTimer = 10;
            navigationActive = false;
            usingConfirmResolution = TranslationsManager.instance.FindOutput(confirmResolutionString);
            nodeOrder = NodeOrders.confirmState;
        }
    }

    /// <summary>
    /// A keeps the new resolution by saving the pending index. If the countdown drops below 0, the
    /// pending index is reset to the saved one and that resolution is applied again. F0 rounds the
    /// seconds shown, so 9.6 shows as 10.
    /// </summary>
    void WaitingForConfirmation()
    {
        bool aButton = rewiredPlayer.GetButtonDown(aButtonInt);
        confirmTimer -= Time.unscaledDeltaTime;
        acceptButton.text = usingConfirmResolution + " " + confirmTimer.ToString("F0");

        if (aButton && settingsInputDelay > inputDelay)
        {
            SystemSaveSettings.instance.resolutionIndex = changedResolutionIndex;
            GeneralConfirmValues();
        }

        if (confirmTimer < 0)
        {
            changedResolutionIndex = SystemSaveSettings.instance.resolutionIndex;
            ChangeResolution(SystemSaveSettings.instance.resolutionIndex, false);
            GeneralConfirmValues();
        }
    }

    /// <summary>
    /// Shared return from confirm states: it zeroes the input delay, hides the prompt and sets its
    /// text to the save prompt. It also resumes navigation and refreshes the selected
    /// PressAdjustValues.
    /// </summary>
    void GeneralConfirmValues()
    {
        
        settingsInputDelay = 0;
        AcceptPrompt(false);
        usingSave = TranslationsManager.instance.FindOutput(saveString);
        acceptButton.text = usingSave;
        // During the reset question, nodeOrder stays as it is.
        if (!resetAllSettingsState)
        {
            nodeOrder = NodeOrders.second;
        }
        navigationActive = true;
        if (navigationList[navigationIndex].GetComponent<PressAdjustValues>() != null)
        {
            navigationList[navigationIndex].GetComponent<PressAdjustValues>().UpdateValues();
        }

    }

    /// <summary>
    /// A vSyncCount of 1 waits for every vertical blank; 0 turns vsync off.
    /// </summary>
    public void AdjustVSync()
    {
        //0 is yes, 1 is no
        if (SystemSaveSettings.instance.vSyncIndex == 0)
        {
            QualitySettings.vSyncCount = 1;
        }
        else
        {
            QualitySettings.vSyncCount = 0;
        }
    }

    /// <summary>
    /// Saves the index and reloads translations. It then restarts every gathered label, refreshes
    /// each active SettPressNode, and finishes with GeneralConfirmValues.
    /// </summary>
    public void ChangeLanguage(int newLangIndex)
    {
        SystemSaveSettings.instance.languageIndex = newLangIndex;
        changedLanguageIndex = SystemSaveSettings.instance.languageIndex;
        TranslationsManager.instance.NewLanguage();
        for (int i = 0; i < allLabelsInScene.Count; i++)
        {
            allLabelsInScene[i].CustomStart();
        }
        SettPressNode[] settingsPress = FindObjectsOfType(typeof(SettPressNode)) as SettPressNode[];
        for (int i = 0; i < settingsPress.Length; i++)
        {
            settingsPress[i].UpdateValues();
        }
        GeneralConfirmValues();
    }
    /// <summary>
    /// Runs the same sequence as ChangeLanguage, with the index taken from a LanguageFile.
    /// </summary>
    public void QuickChangeLanguate(LanguageFile langFile)
    {
        SystemSaveSettings.instance.languageIndex = langFile.languageIndex;
        changedLanguageIndex = langFile.languageIndex;
        TranslationsManager.instance.NewLanguage();
        for (int i = 0; i < allLabelsInScene.Count; i++)
        {
            allLabelsInScene[i].CustomStart();
        }
        SettPressNode[] settingsPress = FindObjectsOfType(typeof(SettPressNode)) as SettPressNode[];
        for (int i = 0; i < settingsPress.Length; i++)
        {
            settingsPress[i].UpdateValues();
        }
        GeneralConfirmValues();
    }

    /// <summary>
    /// Drops any pending resolution, applies the saved one again and updates resolutionText.
    /// resolutionTexts needs an entry at the saved index.
    /// </summary>
    public void LeaveVideoNodeReset()
    {
        changedResolutionIndex = SystemSaveSettings.instance.resolutionIndex;
        ChangeResolution(SystemSaveSettings.instance.resolutionIndex, false);
        GeneralConfirmValues();
        resolutionText.text = resolutionTexts[changedResolutionIndex];
    }

    /// <summary>
    /// Runs CustomStart again on every label gathered in Start.
    /// </summary>
    public void CustomStartOnAllLabels()
    {
        for (int i = 0; i < allLabelsInScene.Count; i++)
        {
            allLabelsInScene[i].CustomStart();
        }
    }

    /// <summary>
    /// Same loop as CustomStartOnAllLabels, rerunning CustomStart on every gathered label.
    /// </summary>
    public void UpdateIconsOnTexts()
    {
        for (int i = 0; i < allLabelsInScene.Count; i++)
        {
            allLabelsInScene[i].CustomStart();
        }
    }

    /// <summary>
    /// Applies PlatformScript.instance.currentFont to the gathered texts, skipping any with an
    /// IgnoreFont component.
    /// </summary>
    public void UpdateFontOnTexts()
    {
        for (int i = 0; i < allTextsInScene.Count; i++)
        {
            if(allTextsInScene[i].GetComponent<IgnoreFont>() == null)
            {
                allTextsInScene[i].font = PlatformScript.instance.currentFont;
            }
        }
 
    
    }

  

    /// <summary>
    /// Refreshes each SettPressNode gathered in SetInitialStart, so it is empty until that has run.
    /// </summary>
    public void SetValuesOnEnter()
    {
        for (int i = 0; i < allSettPressNodes.Count; i++)
        {
            allSettPressNodes[i].UpdateValues();
        }
    }

	
}
