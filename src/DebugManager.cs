/*
 * Runs an in-game debug menu for a Unity 2D game. It reads controller input through a Rewired
 * player and drives a three-level menu of highlighted Image rows. It applies cheats by writing
 * straight to the game's singleton managers: flight, an invincibility flag, item and progress
 * grants, teleports and a map reveal. Update counts down a shared inputDelay, refreshes the
 * optional FPS, parallax, resolution and timer overlays, and calls NavigateMenus only while
 * debugActive is set, while LateUpdate moves the player when flight is on. NavigateMenus is a
 * state machine over baseNodes, nextNodes and innerNodes, with baseIndex and nextIndex as cursors
 * and nextNodeImages bounding the list being browsed. Start copies action ids and player
 * references once, so InputManager and pl_States must already have their instances set when it
 * runs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine;
using Rewired;
using UnityEngine.SceneManagement;
using SuperTiled2Unity;

public class DebugManager : MonoBehaviour 
{
    /// <summary>
    /// Static handle assigned in Awake; if a second DebugManager wakes up, its Awake overwrites
    /// this reference.
    /// </summary>
    public static DebugManager instance;
    /// <summary>
    /// Cached in Start and used only there, as the source of the Rewired player and the action ids
    /// below.
    /// </summary>
    InputManager inputMng;
    /// <summary>
    /// Rewired action ids copied by value in Start; every GetButton, GetButtonDown and GetAxis call
    /// in this class passes one of these ints, so a change made in InputManager after Start is not
    /// seen here.
    /// </summary>
    int rightTriggerInt, leftTriggerInt, leftJoystickInt, aButtonInt, bButtonInt, verticalInt,
    horizontalInt, rightJoystickInt, rightShoulderInt, leftShoulderInt, startButtonInt;
    /// <summary>
    /// The single Rewired player whose buttons and axes drive both the menu and flight movement.
    /// </summary>
    Player rewiredPlayer;
    bool lightningCameraOn = true;
    /// <summary>
    /// Objects that AutomapMode activates while automap is on and deactivates while it is off;
    /// filled in the Inspector.
    /// </summary>
    [Header("Automap Nodes")]
    public List<GameObject> automapNode = new List<GameObject>();
    /// <summary>
    /// Every Transform found under topLevelNode, appended on each AutomapMode call and then
    /// searched by name for the graphics nodes.
    /// </summary>
    List<Transform> levelGO = new List<Transform>();
    List<string> changeList = new List<string>();
    List<MeshRenderer> backgrounds = new List<MeshRenderer>();
    /// <summary>
    /// Gates NavigateMenus in Update; LeaveDebugManager clears it, and icons and overlays keep
    /// updating whatever its value.
    /// </summary>
    public bool debugActive;
    /// <summary>
    /// Seconds left before gated menu input is accepted again. Update subtracts frame time every
    /// frame, so the value goes negative while idle and every check uses &lt;= 0. Cursor moves set
    /// 0.2, most actions 0.1, SetTeleport 1.1 and the warp branches 5.0.
    /// </summary>
    float inputDelay;
    /// <summary>
    /// Smoothed frame duration in seconds for the FPS overlay, kept across frames by CheckFpsCount.
    /// </summary>
    float deltaTime;
    pl_States plStates;
    GameObject playerGo;
    Rigidbody2D myRigid;
    /// <summary>
    /// Rigidbody gravity scale saved when flight turns on and written back when it turns off.
    /// </summary>
    float gravityValue;
    Color lightningCameraColor;
    /// <summary>
    /// Read by LateUpdate to move the player freely and mirrored by flightModeIcon; flipped by
    /// ChangeFlightMode or CheatButtons.
    /// </summary>
    [Space]
    public bool flyModeActive;
    /// <summary>
    /// Only flipped here and displayed through godModeIcon; this class applies no effect from it
    /// itself.
    /// </summary>
    public bool godModeActive;
    /// <summary>
    /// Chooses which way AutomapMode sets visibility; every caller flips it before calling
    /// AutomapMode.
    /// </summary>
    public bool automapModeActive;
    /// <summary>
    /// Overlay switches: Update sets each overlay node active to match its flag every frame and
    /// refreshes that overlay's text only while the flag is true.
    /// </summary>
    public bool fpsCounterActive;
    public bool parallaxStatsActive;
    public bool resolutionActive;
    public bool timerActive;
    public GameObject flightModeIcon;
    public GameObject godModeIcon;
    public GameObject gridTilesNode;
    public GameObject levelNode;
    /// <summary>
    /// Named nodes under the map root; AutomapMode fills each null one with the first Transform
    /// whose name matches and then keeps that reference.
    /// </summary>
    public GameObject backgroundGfx1, backgroundGfx2, levelGfx1, levelGfx2, amGfx1, amGfx2;
    /// <summary>
    /// Root of the tiled map, found in Start through its SuperMap component; AutomapMode searches
    /// beneath it and needs it to be set.
    /// </summary>
    Transform topLevelNode, backgroundNode;
    /// <summary>
    /// Player state that LeaveDebugManager writes back into pl_States when the menu closes.
    /// </summary>
    pl_States.ZoeStates playerState;
    /// <summary>
    /// Overlay roots and their Text fields, shown and refreshed according to the matching flags
    /// above.
    /// </summary>
    [Header("Debug")]
    public GameObject fpsCounterNode;
    public Text fpsCounterText;
    public GameObject parallaxNode;
    public Text parallaxStartText, parallaxEndText;
    public GameObject resolutionNode;
    public Text resolutionText;
    public GameObject timerNode;
    public Text domkyrkaTimer, ninjaTimer, inGameTimer;
    /// <summary>
    /// Root of the menu UI; InitialStartOfMenus deactivates it when the menu is reset.
    /// </summary>
    [Header("New UI")]
    public GameObject parentNode;
    /// <summary>
    /// baseIndex is the cursor in the top list; nextIndex is shared by the second and third levels
    /// and is reset to 0 whenever a list is entered or left for its parent.
    /// </summary>
    public int baseIndex, nextIndex;
    /// <summary>
    /// Top-level rows; their order fixes what each baseIndex does: 0 flight, 1 teleport, 2
    /// gameplay, 3 global events, 4 debug.
    /// </summary>
    public Image[] baseImages;
    /// <summary>
    /// baseNodes is the current menu depth; nextNodes picks the second-level list and innerNodes
    /// the third-level list.
    /// </summary>
    public BaseNodes baseNodes;
    public NextNodes nextNodes;
    public InnerNodes innerNodes;
    /// <summary>
    /// Row list whose length bounds nextIndex at both the second and third levels.
    /// GeneralFromBaseToNext and GeneralFromNextToInner set it, and each inner list's B branch sets
    /// it back to the parent list so the cursor bound matches again.
    /// </summary>
    Image[] nextNodeImages;
    /// <summary>
    /// Row arrays for each list. Each array's index order matches the nextIndex values tested in
    /// NavigateMenus, so reordering rows in the Inspector changes what each row triggers.
    /// </summary>
    [Space]
    public Image[] flightModeImages;
    /// <summary>
    /// Needs at least four entries, because NavigateMenus writes labels into indices 0 to 3 every
    /// frame while the flight list is open.
    /// </summary>
    public Text[] flightModeTexts;
    public Image[] automapModeImages;
    /// <summary>
    /// Entry 0 shows "Show Graphics" as the inverse of automapModeActive after the debug list
    /// toggles automap.
    /// </summary>
    public Text[] automapModeTexts;
    public Image[] teleportModeImages;
    public Image[] gameplayModeImages;
    public Image[] warpMenuModeImages;
    public Image[] collectiblesImages;
    public Image[] gameImages;
    public Image[] mainWarpImages;
    public Image[] vortexWarpImages;
    public Image[] itemsImages;
    public Image[] abilityImages;
    public Image[] changelogImages;
    /// <summary>
    /// SetUpChangeset fills these in order with the last lines of the changelog, one line per
    /// entry.
    /// </summary>
    public Text[] changelogTexts;
    public Image[] eventsImages;
    public Image[] savedEventImages;
    /// <summary>
    /// Filled with saved event ids when the saved-events list opens; slots beyond the saved count
    /// are left empty.
    /// </summary>
    public Text[] savedEventTexts;
    TextAsset myTextFile;
    public Image[] debugImages;
    /// <summary>
    /// Changelog text split at newline characters by SetUpChangeset.
    /// </summary>
    string[] lines;
    /// <summary>
    /// Found lazily by TimerCheck while the Fortress scene is active, and set back to null in any
    /// other scene.
    /// </summary>
    EventNinjaRaceManager ninjaRaceManager;
    /// <summary>
    /// Publishes the singleton during Awake so that other scripts' Start methods can already reach
    /// it.
    /// </summary>
    private void Awake() 
    {
        instance = this;
    }
    /// <summary>
    /// Copies input ids and player references once, locates the map root and schedules the
    /// lightning camera read.
    /// </summary>
    void Start()
    {
        inputMng = InputManager.instance;
        
        rewiredPlayer = inputMng.rewiredPlayer;
        rightTriggerInt = inputMng.rightTrigger;
        leftTriggerInt = inputMng.leftTrigger;
        leftJoystickInt = inputMng.leftJoystick;
        rightJoystickInt = inputMng.rightJoystick;
        aButtonInt = inputMng.aButton;
        bButtonInt = inputMng.bButton;
        startButtonInt = inputMng.startButton;
        verticalInt = inputMng.verticalInt;
        horizontalInt = inputMng.horizontalInt;
        rightShoulderInt = inputMng.rightShoulder;
        leftShoulderInt = inputMng.leftShoulder;

        // pl_States.instance must already be set; playerGo and myRigid come from its GameObject,
        // and FlyPlayer, ChangeFlightMode and CheatButtons move or constrain that object.
        plStates = pl_States.instance;
        playerGo = plStates.gameObject;        
        myRigid = playerGo.GetComponent<Rigidbody2D>();
        // topLevelNode is private and not serialized, so it is still null here and the first
        // SuperMap found becomes the map root; with no SuperMap in the scene it stays null.
        if (topLevelNode == null)
        {
            SuperMap sm = (SuperMap)FindObjectOfType(typeof(SuperMap));
            if (sm != null)
            {
                topLevelNode = sm.gameObject.transform;
            }
        }
        // Invoke runs StartDelay after one second of scaled game time.
        Invoke("StartDelay", 1);
    }
    /// <summary>
    /// Stores the background colour of a LightningCamera, but only when one exists under the
    /// CameraScript object.
    /// </summary>
    void StartDelay()
    {
        if (CameraScript.instance.gameObject.GetComponentInChildren<LightningCamera>() != null)
        {
            // The check looks under CameraScript's object, but the colour is read from whichever
            // LightningCamera FindObjectOfType returns, which is the same one only when the scene
            // holds just one.
            LightningCamera ltng = (LightningCamera)FindObjectOfType(typeof(LightningCamera));
            lightningCameraColor = ltng.GetComponent<Camera>().backgroundColor;
        }
    }
    /// <summary>
    /// Reads the changelog text from disk and shows its last lines in changelogTexts.
    /// </summary>
    void SetUpChangeset()
    {
        myTextFile = Resources.Load(Application.dataPath + "/changelog.txt") as TextAsset;
        // In the editor Application.dataPath is the project's Assets folder, so the file is read
        // from Assets/Resources/changelog.txt through StreamReader.
        StreamReader r = new StreamReader(Application.dataPath + "/Resources/changelog.txt");
        string line = r.ReadToEnd();
        r.Close();
        // "\n"[0] is the newline character, so Split cuts the text at every newline.
        lines = line.Split("\n"[0]);
        int totLength = lines.Length;
        int textLength = changelogTexts.Length;
        int i = totLength - textLength;
        for (int p = 0; p < changelogTexts.Length; p++)
        {
            changelogTexts[p].text = lines[i];
            i++;
        }
    }
    /// <summary>
    /// Returns the menu to its closed layout: the top level is active, the second- and third-level
    /// row lists are hidden, both cursors are at 0 and the root node is inactive.
    /// </summary>
    void InitialStartOfMenus()
    {
        baseNodes = BaseNodes.baseMode;

        for (int i = 0; i < flightModeImages.Length; i++)
        {
            flightModeImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < teleportModeImages.Length; i++)
        {
            teleportModeImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < gameplayModeImages.Length; i++)
        {
            gameplayModeImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < warpMenuModeImages.Length; i++)
        {
            warpMenuModeImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < changelogImages.Length; i++)
        {
            changelogImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < itemsImages.Length; i++)
        {
            itemsImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < abilityImages.Length; i++)
        {
            abilityImages[i].gameObject.SetActive(false);
        }
        
        for (int i = 0; i < eventsImages.Length; i++)
        {
            eventsImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < savedEventImages.Length; i++)
        {
            savedEventImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < debugImages.Length; i++)
        {
            debugImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < collectiblesImages.Length; i++)
        {
            collectiblesImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < gameImages.Length; i++)
        {
            gameImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < mainWarpImages.Length; i++)
        {
            mainWarpImages[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < vortexWarpImages.Length; i++)
        {
            vortexWarpImages[i].gameObject.SetActive(false);
        }

        baseIndex = 0;
        nextIndex = 0;
        parentNode.SetActive(false);
    }
    /// <summary>
    /// Per-frame driver that runs the delay countdown, icons and overlays, and the menu while it is
    /// open.
    /// </summary>
    void Update()
    {
        // Decremented before any check, so a delay set in the previous frame has already shrunk by
        // this frame's time.
        inputDelay -= Time.deltaTime;
        bool rightTriggerHold = rewiredPlayer.GetButton(rightTriggerInt);
        bool leftTriggerHold = rewiredPlayer.GetButton(leftTriggerInt);
        bool leftShoulderHold = rewiredPlayer.GetButton(leftShoulderInt);
        bool rightShoulderHold = rewiredPlayer.GetButton(rightShoulderInt);
        bool aButtonPress = rewiredPlayer.GetButton(aButtonInt);
        bool bButtonPressed = rewiredPlayer.GetButtonDown(bButtonInt);
        bool startButtonPress = rewiredPlayer.GetButton(startButtonInt);

        // Icons and overlays refresh whether or not the menu is open, so toggles made in the menu
        // keep showing after it closes.
        ManageIcons();
        
        fpsCounterNode.SetActive(fpsCounterActive);
        if (fpsCounterActive)
        {
            CheckFpsCount();
        }

        parallaxNode.SetActive(parallaxStatsActive);
        if (parallaxStatsActive)
        {
            CheckParallaxStats();
        }

        resolutionNode.SetActive(resolutionActive);
        if (resolutionActive)
        {
            ResolutionCheck();
        }

        timerNode.SetActive(timerActive);
        if (timerActive)
        {
            TimerCheck();
        }

        // Menu input is read only while debugActive is true; otherwise the controller acts on the
        // game alone.
        if (debugActive)
        {
            NavigateMenus();
        }
    }
    /// <summary>
    /// Closes the menu and hands control back to the player.
    /// </summary>
    void LeaveDebugManager()
    {
        debugActive = false;
        // If the menu is reopened right away, cursor moves and gated actions wait out the 0.2 s,
        // so a stick still held from closing does not act at once.
        inputDelay = 0.2f;
        InitialStartOfMenus();
        // Restores the state kept in playerState after the menu layout has been reset.
        plStates.state = playerState;
    }
    /// <summary>
    /// State machine for the three menu levels, run once per frame while debugActive is set.
    /// </summary>
    void NavigateMenus()
    {
        // GetButtonDown is true only on the frame a button goes down, so each press triggers a
        // branch once even where no delay is checked.
        bool aButtonPress = rewiredPlayer.GetButtonDown(aButtonInt);
        bool bButtonPress = rewiredPlayer.GetButtonDown(bButtonInt);
        
        // A value above 0.1 moves the cursor toward index 0 and a value below -0.1 moves it toward
        // the end; anything between is ignored.
        float verticalJoy = rewiredPlayer.GetAxis(verticalInt);
        switch (baseNodes)
        {
            // Top level, browsed with baseIndex and bounded by baseImages.
            case BaseNodes.baseMode:
                // Repaints every row each frame: all black first, then the row at baseIndex grey.
                for (int i = 0; i < baseImages.Length; i++)
                {
                    baseImages[i].color = Color.black;
                }
                baseImages[baseIndex].color = Color.gray;
                // Example: holding the stick toward index 0 from row 3 steps to 2, 1 and 0 at one
                // row every 0.2 s, and stops at 0 because of the baseIndex > 0 check.
                if (verticalJoy > 0.1f && inputDelay <= 0 && baseIndex > 0)
                {
                    inputDelay = 0.2f;
                    baseIndex--;
                }
                if (verticalJoy < -0.1f && inputDelay <= 0 && baseIndex < baseImages.Length - 1)
                {
                    inputDelay = 0.2f;
                    baseIndex++;
                }
                // B at the top level closes the menu. If A goes down in the same frame, the checks
                // below see the reset baseIndex of 0.
                if (bButtonPress)
                {
                    LeaveDebugManager();
                }

                // Each branch picks the second-level list through GeneralFromBaseToNext, which
                // also resets nextIndex, records which list it is in nextNodes and shows that
                // list's rows.
                if (baseIndex == 0 && aButtonPress)
                {
                    GeneralFromBaseToNext(flightModeImages);
                    nextNodes = NextNodes.flightMode;
                    for (int i = 0; i < flightModeImages.Length; i++)
                    {
                        flightModeImages[i].gameObject.SetActive(true);
                    }
                }
                if (baseIndex == 1 && aButtonPress)
                {
                    GeneralFromBaseToNext(teleportModeImages);
                    nextNodes = NextNodes.teleport;                    
                    for(int i = 0; i < teleportModeImages.Length; i++)
                    {
                        teleportModeImages[i].gameObject.SetActive(true);
                    }
                }
                if (baseIndex == 2 && aButtonPress)
                {
                    GeneralFromBaseToNext(gameplayModeImages);
                    nextNodes = NextNodes.gameplay;                    
                    for(int i = 0; i < gameplayModeImages.Length; i++)
                    {
                        gameplayModeImages[i].gameObject.SetActive(true);
                    }
                }
                if (baseIndex == 3 && aButtonPress)
                {
                    GeneralFromBaseToNext(eventsImages);
                    nextNodes = NextNodes.globalEvents;                    
                    for(int i = 0; i < eventsImages.Length; i++)
                    {
                        eventsImages[i].gameObject.SetActive(true);
                    }
                }
                if (baseIndex == 4 && aButtonPress)
                {
                    GeneralFromBaseToNext(debugImages);
                    nextNodes = NextNodes.debug;                    
                    for(int i = 0; i < debugImages.Length; i++)
                    {
                        debugImages[i].gameObject.SetActive(true);
                    }
                }
                break;
            // Second level: the list selected from the top, browsed with nextIndex.
            case BaseNodes.nextMode:
                
                // Same stepping rule as the top level, applied to nextIndex.
                if( verticalJoy > 0.1f && inputDelay <= 0 && nextIndex > 0)
                {
                    inputDelay = 0.2f;
                    nextIndex --;
                }
                // nextNodeImages is this level's list, set on entering it or coming back to it from
                // an inner list, and it bounds the cursor.
                if( verticalJoy < -0.1f && inputDelay <= 0 && nextIndex < nextNodeImages.Length - 1)
                {
                    inputDelay = 0.2f;
                    nextIndex ++;
                }
                // Dispatch on the list opened from the top level; settings has no case, so it
                // would do nothing here.
                switch (nextNodes)
                {
                    // Flight list: row 0 flight, row 1 invincibility flag, row 2 magics, row 3
                    // health refill.
                    case NextNodes.flightMode:
                        for (int i = 0; i < flightModeImages.Length; i++)
                        {
                            flightModeImages[i].color = Color.black;
                        }
                        flightModeImages[nextIndex].color = Color.gray;

                        // The labels are rewritten every frame so they always match the current
                        // flags.
                        flightModeTexts[0].text = "Flight Mode: " + flyModeActive.ToString();
                        flightModeTexts[1].text = "Invincibility: " + godModeActive.ToString();
                        flightModeTexts[2].text = "Unlock Magics";
                        flightModeTexts[3].text = "Refill Health";
                        // B returns to the top level with baseIndex unchanged and hides this list;
                        // nextIndex is reset when the next list opens.
                        if (bButtonPress && inputDelay <= 0)
                        {
                            baseNodes = BaseNodes.baseMode;
                            for (int i = 0; i < flightModeImages.Length; i++)
                            {
                                flightModeImages[i].gameObject.SetActive(false);
                            }
                        }
                        // Each action here sets a 0.1 s delay, which also holds off cursor moves
                        // for that time.
                        if (nextIndex == 0 && aButtonPress && inputDelay <= 0)
                        {
                            ChangeFlightMode();
                            inputDelay = 0.1f;
                        }
                        if (nextIndex == 1 && aButtonPress && inputDelay <= 0)
                        {
                            godModeActive = !godModeActive;
                            inputDelay = 0.1f;
                        }
                        if (nextIndex == 2 && aButtonPress && inputDelay <= 0)
                        {
                            UnlockMagics();
                            inputDelay = 0.1f;
                        }
                        if (nextIndex == 3 && aButtonPress && inputDelay <= 0)
                        {
                            AddHealth();
                            inputDelay = 0.1f;
                        }
                        break;
                    // Automap list: B goes back, and row 0 toggles automap.
                    case NextNodes.automapMode:
                        for (int i = 0; i < automapModeImages.Length; i++)
                        {
                            automapModeImages[i].color = Color.black;
                        }
                        automapModeImages[nextIndex].color = Color.gray;

                        if (bButtonPress && inputDelay <= 0)
                        {
                            baseNodes = BaseNodes.baseMode;
                            for (int i = 0; i < automapModeImages.Length; i++)
                            {
                                automapModeImages[i].gameObject.SetActive(false);
                            }
                        }
                        if (nextIndex == 0 && aButtonPress && inputDelay <= 0)
                        {
                            // The flag flips first because AutomapMode reads it to decide which
                            // objects to show or hide.
                            automapModeActive = !automapModeActive;
                            AutomapMode();
                            inputDelay = 0.1f;
                        }
                        break;
                    // Teleport list: row 0 opens the main warp list and row 1 the vortex warp
                    // list.
                    case NextNodes.teleport:
                        for (int i = 0; i < teleportModeImages.Length; i++)
                        {
                            teleportModeImages[i].color = Color.black;
                        }
                        teleportModeImages[nextIndex].color = Color.gray;
                        if (bButtonPress && inputDelay <= 0)
                        {
                            baseNodes = BaseNodes.baseMode;
                            for (int i = 0; i < teleportModeImages.Length; i++)
                            {
                                teleportModeImages[i].gameObject.SetActive(false);
                            }
                        }
                        // GeneralFromNextToInner already sets innerMode; the teleport rows are not
                        // hidden, so they stay visible under the warp list.
                        if (nextIndex == 0 && aButtonPress && inputDelay <= 0)
                        {
                            GeneralFromNextToInner(mainWarpImages);
                            baseNodes = BaseNodes.innerMode;
                            innerNodes = InnerNodes.mainWarp;
                            for (int i = 0; i < mainWarpImages.Length; i++)
                            {
                                mainWarpImages[i].gameObject.SetActive(true);
                            }
                            // Shows only the chosen warp list and hides the other one.
                            for (int i = 0; i < vortexWarpImages.Length; i++)
                            {
                                vortexWarpImages[i].gameObject.SetActive(false);
                            }
                        }
                        if (nextIndex == 1 && aButtonPress && inputDelay <= 0)
                        {
                            GeneralFromNextToInner(vortexWarpImages);
                            baseNodes = BaseNodes.innerMode;
                            innerNodes = InnerNodes.vortexWarp;
                            for (int i = 0; i < mainWarpImages.Length; i++)
                            {
                                mainWarpImages[i].gameObject.SetActive(false);
                            }
                            for (int i = 0; i < vortexWarpImages.Length; i++)
                            {
                                vortexWarpImages[i].gameObject.SetActive(true);
                            }
                        }
                        break;
                    // Debug list: overlay toggles, a dialogue test scene, map reveal and an
                    // automap toggle.
                    case NextNodes.debug:
                        for (int i = 0; i < debugImages.Length; i++)
                        {
                            debugImages[i].color = Color.black;
                        }
                        debugImages[nextIndex].color = Color.gray;
                        if (bButtonPress && inputDelay <= 0)
                        {
                            baseNodes = BaseNodes.baseMode;
                            for (int i = 0; i < debugImages.Length; i++)
                            {
                                debugImages[i].gameObject.SetActive(false);
                            }
                        }
                        // These toggles set no inputDelay; GetButtonDown alone limits each one to
                        // a single flip per press.
                        if (nextIndex == 0 && aButtonPress && inputDelay <= 0)
                        {
                            fpsCounterActive = !fpsCounterActive;
                        }
                        // Empties the saved assistArea and switches to the scene named
                        // DialogueDebug, which must be listed in the build settings.
                        if (nextIndex == 1 && aButtonPress && inputDelay <= 0)
                        {
                            SaveManager.instance.assistArea = string.Empty;
                            UnityEngine.SceneManagement.SceneManager.LoadScene("DialogueDebug");
                        }
                        if (nextIndex == 2 && aButtonPress && inputDelay <= 0)
                        {
                            parallaxStatsActive = !parallaxStatsActive;
                        }
                        if (nextIndex == 3 && aButtonPress && inputDelay <= 0)
                        {
                            RevealMap();
                        }
                        if (nextIndex == 4 && aButtonPress && inputDelay <= 0)
                        {
                            resolutionActive = !resolutionActive;
                        }
                        // Also updates the automap list's label so it shows the inverse of the new
                        // flag.
                        if (nextIndex == 5 && aButtonPress && inputDelay <= 0)
                        {
                            automapModeActive = !automapModeActive;
                            AutomapMode();
                            automapModeTexts[0].text = "Show Graphics: " + (!automapModeActive).ToString();
                        }
                        if (nextIndex == 6 && aButtonPress && inputDelay <= 0)
                        {
                            timerActive = !timerActive;
                        }
                        break;
                    // Global events list: row 0 views saved ids, and rows 1 and 2 apply progress
                    // presets.
                    case NextNodes.globalEvents:
                        for (int i = 0
                            ; i < eventsImages.Length; i++)
                        {
                            eventsImages[i].color = Color.black;
                        }
                        eventsImages[nextIndex].color = Color.gray;
                        if (bButtonPress && inputDelay <= 0)
                        {
                            baseNodes = BaseNodes.baseMode;
                            for (int i = 0; i < eventsImages.Length; i++)
                            {
                                eventsImages[i].gameObject.SetActive(false);
                            }
                        }
                        // Opens the saved-event viewer as a third-level list.
                        if (nextIndex == 0 && aButtonPress && inputDelay <= 0)
                        {
                            GeneralFromNextToInner(savedEventImages);
                            baseNodes = BaseNodes.innerMode;
                            innerNodes = InnerNodes.savedEvents;
                            for(int i = 0; i < savedEventImages.Length; i++)
                            {
                                savedEventImages[i].gameObject.SetActive(true);
                            }
                            // Every slot is cleared first, so ids from an earlier visit don't
                            // linger when fewer are saved now.
                            for (int i = 0; i < savedEventTexts.Length; i++)
                            {
                                savedEventTexts[i].text = string.Empty;
                            }
                            // Fills up to the smaller of the saved count and the slot count.
                            // Example: 3 ids and 8 slots leave slots 3 to 7 empty; 12 ids and 8
                            // slots show only the first 8.
                            for (int i = 0; i < SaveManager.instance.savedEventVariables.Count && i < savedEventTexts.Length; i++)
                            {
                                savedEventTexts[i].text = SaveManager.instance.savedEventVariables[i].ToString();
                            }
                        }
                        // Early-progress preset: it adds event ids and grants the three magics,
                        // the map, ring, book and first boss flags in both inventory and save
                        // data, then loads Town at area index 1. The ids are added without a
                        // Contains check, so pressing again appends them a second time.
                        if (nextIndex == 1 && aButtonPress && inputDelay <= 0)
                        {
                            SaveManager.instance.savedEventVariables.Add(1001);
                            SaveManager.instance.savedEventVariables.Add(1002);
                            SaveManager.instance.savedEventVariables.Add(1003);
                            SaveManager.instance.savedEventVariables.Add(1004);
                            SaveManager.instance.savedEventVariables.Add(1005);
                            SaveManager.instance.savedEventVariables.Add(1006);
                            SaveManager.instance.savedEventVariables.Add(1058);
                            SaveManager.instance.savedEventVariables.Add(1049);
                            InventoryManager.instance.blockMagic = 1;
                            HudManager.instance.PickUpMagic(0);
                            SaveManager.instance.blockMagic = 1;
                            SaveManager.instance.collectedItems.Add(3);
                            InventoryManager.instance.bubbleMagic = 1;
                            HudManager.instance.PickUpMagic(1);
                            SaveManager.instance.bubbleMagic = 1;
                            SaveManager.instance.collectedItems.Add(4);
                            InventoryManager.instance.lightningMagic = 1;
                            HudManager.instance.PickUpMagic(2);
                            SaveManager.instance.lightningMagic = 1;
                            SaveManager.instance.collectedItems.Add(5);
                            InventoryManager.instance.invMap = 1;
                            SaveManager.instance.map = 1;
                            SaveManager.instance.collectedItems.Add(2);
                            InventoryManager.instance.ring = 1;
                            HudManager.instance.AddSpecialMagicSprite("Ring");
                            SaveManager.instance.ring = 1;
                            SaveManager.instance.collectedItems.Add(8);
                            SaveManager.instance.book = 1;
                            InventoryManager.instance.book = 1;
                            InventoryManager.instance.bossOne = 1;
                            SaveManager.instance.bossOne = 1;
                            InventoryManager.instance.bossItemIconOne = 1;
                            SaveManager.instance.bossItemIconOne = 1;
                            SetTeleport("Town", 1);
                        }
                        // Later-progress preset: more event ids, the slowdown and necklace items,
                        // and all four boss flags, then a load of Central at area index 6. It has
                        // the same unchecked Add calls as the row above.
                        if (nextIndex == 2 && aButtonPress && inputDelay <= 0)
                        {
                            SaveManager.instance.savedEventVariables.Add(1001);
                            SaveManager.instance.savedEventVariables.Add(1002);
                            SaveManager.instance.savedEventVariables.Add(1003);
                            SaveManager.instance.savedEventVariables.Add(1004);
                            SaveManager.instance.savedEventVariables.Add(1005);
                            SaveManager.instance.savedEventVariables.Add(1006);
                            SaveManager.instance.savedEventVariables.Add(1007);
                            SaveManager.instance.savedEventVariables.Add(1049);
                            SaveManager.instance.savedEventVariables.Add(1050);
                            SaveManager.instance.savedEventVariables.Add(1058);
                            SaveManager.instance.savedEventVariables.Add(1066);
                            SaveManager.instance.savedEventVariables.Add(1067);
                            SaveManager.instance.savedEventVariables.Add(1072);
                            SaveManager.instance.savedEventVariables.Add(1082);
                            InventoryManager.instance.blockMagic = 1;
                            HudManager.instance.PickUpMagic(0);
                            SaveManager.instance.blockMagic = 1;
                            SaveManager.instance.collectedItems.Add(3);
                            InventoryManager.instance.bubbleMagic = 1;
                            HudManager.instance.PickUpMagic(1);
                            SaveManager.instance.bubbleMagic = 1;
                            SaveManager.instance.collectedItems.Add(4);
                            InventoryManager.instance.lightningMagic = 1;
                            HudManager.instance.PickUpMagic(2);
                            SaveManager.instance.lightningMagic = 1;
                            SaveManager.instance.collectedItems.Add(5);
                            InventoryManager.instance.invMap = 1;
                            SaveManager.instance.map = 1;
                            SaveManager.instance.collectedItems.Add(2);
                            InventoryManager.instance.ring = 1;
                            HudManager.instance.AddSpecialMagicSprite("Ring");
                            SaveManager.instance.ring = 1;
                            SaveManager.instance.collectedItems.Add(8);
                            InventoryManager.instance.slowdown = 1;
                            HudManager.instance.AddSpecialMagicSprite("Item_Slowdown");
                            SaveManager.instance.slowdown = 1;
                            SaveManager.instance.collectedItems.Add(19);
                            InventoryManager.instance.necklace = 1;
                            HudManager.instance.AddSpecialMagicSprite("Item_Necklace");
                            SaveManager.instance.necklace = 1;
                            SaveManager.instance.collectedItems.Add(13);
                            SaveManager.instance.bossOne = 1;
                            SaveManager.instance.bossTwo = 1;
                            SaveManager.instance.bossThree = 1;
                            SaveManager.instance.bossFour = 1;
                            InventoryManager.instance.bossOne = 1;
                            InventoryManager.instance.bossTwo = 1;
                            InventoryManager.instance.bossThree = 1;
                            InventoryManager.instance.bossFour = 1;
                            SetTeleport("Central", 6);
                        }
                        break;
                    // Gameplay list: rows 0 to 3 open the items, abilities, collectibles and game
                    // lists.
                    case NextNodes.gameplay:
                        for (int i = 0; i < gameplayModeImages.Length; i++)
                        {
                            gameplayModeImages[i].color = Color.black;
                        }
                        gameplayModeImages[nextIndex].color = Color.gray;

                        if (bButtonPress && inputDelay <= 0)
                        {
                            baseNodes = BaseNodes.baseMode;
                            for (int i = 0; i < gameplayModeImages.Length; i++)
                            {
                                gameplayModeImages[i].gameObject.SetActive(false);
                            }
                        }
                        // Each row opens one third-level list and hides the other three, so only
                        // one of them shows at a time; the gameplay rows stay visible.
                        if (nextIndex == 0 && aButtonPress && inputDelay <= 0)
                        {
                            GeneralFromNextToInner(itemsImages);
                            baseNodes = BaseNodes.innerMode;
                            innerNodes = InnerNodes.items;
                            for (int i = 0; i < itemsImages.Length; i++)
                            {
                                itemsImages[i].gameObject.SetActive(true);
                            }
                            for (int i = 0; i < abilityImages.Length; i++)
                            {
                                abilityImages[i].gameObject.SetActive(false);
                            }
                            for (int i = 0; i < collectiblesImages.Length; i++)
                            {
                                collectiblesImages[i].gameObject.SetActive(false);
                            }
                            for (int i = 0; i < gameImages.Length; i++)
                            {
                                gameImages[i].gameObject.SetActive(false);
                            }
                        }
                        if (nextIndex == 1 && aButtonPress && inputDelay <= 0)
                        {
                            GeneralFromNextToInner(abilityImages);
                            baseNodes = BaseNodes.innerMode;
                            innerNodes = InnerNodes.abilities;
                            for (int i = 0; i < itemsImages.Length; i++)
                            {
                                itemsImages[i].gameObject.SetActive(false);
                            }
                            for (int i = 0; i < abilityImages.Length; i++)
                            {
                                abilityImages[i].gameObject.SetActive(true);
                            }
                            for (int i = 0; i < collectiblesImages.Length; i++)
                            {
                                collectiblesImages[i].gameObject.SetActive(false);
                            }
                            for (int i = 0; i < gameImages.Length; i++)
                            {
                                gameImages[i].gameObject.SetActive(false);
                            }
                        }
                        if (nextIndex == 2 && aButtonPress && inputDelay <= 0)
                        {
                            GeneralFromNextToInner(collectiblesImages);
                            baseNodes = BaseNodes.innerMode;
                            innerNodes = InnerNodes.collectibles;
                            for (int i = 0; i < itemsImages.Length; i++)
                            {
                                itemsImages[i].gameObject.SetActive(false);
                            }
                            for (int i = 0; i < abilityImages.Length; i++)
                            {
                                abilityImages[i].gameObject.SetActive(false);
                            }
                            for (int i = 0; i < collectiblesImages.Length; i++)
                            {
                                collectiblesImages[i].gameObject.SetActive(true);
                            }
                            for (int i = 0; i < gameImages.Length; i++)
                            {
                                gameImages[i].gameObject.SetActive(false);
                            }
                        }
                        if (nextIndex == 3 && aButtonPress && inputDelay <= 0)
                        {
                            GeneralFromNextToInner(gameImages);
                            baseNodes = BaseNodes.innerMode;
                            innerNodes = InnerNodes.game;
                            for (int i = 0; i < itemsImages.Length; i++)
                            {
                                itemsImages[i].gameObject.SetActive(false);
                            }
                            for (int i = 0; i < abilityImages.Length; i++)
                            {
                                abilityImages[i].gameObject.SetActive(false);
                            }
                            for (int i = 0; i < collectiblesImages.Length; i++)
                            {
                                collectiblesImages[i].gameObject.SetActive(false);
                            }
                            for (int i = 0; i < gameImages.Length; i++)
                            {
                                gameImages[i].gameObject.SetActive(true);
                            }
                        }
                        break;
                    // Changelog list: only B is handled, and there is no cursor highlight.
                    case NextNodes.changelog:
                        if (bButtonPress && inputDelay <= 0)
                        {
                            baseNodes = BaseNodes.baseMode;
                            for (int i = 0; i < changelogImages.Length; i++)
                            {
                                changelogImages[i].gameObject.SetActive(false);
                            }
                        }
                        break;
                }
                break;
            // Third level: the cursor is still nextIndex, now bounded by the inner list held in
            // nextNodeImages.
            case BaseNodes.innerMode:
                if (verticalJoy > 0.1f && inputDelay <= 0 && nextIndex > 0)
                {
                    inputDelay = 0.2f;
                    nextIndex--;
                }
                if (verticalJoy < -0.1f && inputDelay <= 0 && nextIndex < nextNodeImages.Length - 1)
                {
                    inputDelay = 0.2f;
                    nextIndex++;
                }
                switch (innerNodes)
                {
                    // Items list: each row grants one item or a group of items.
                    case InnerNodes.items:
                        for (int i = 0; i < itemsImages.Length; i++)
                        {
                            itemsImages[i].color = Color.black;
                        }
                        itemsImages[nextIndex].color = Color.gray;

                        // B returns to the gameplay list with nextIndex at 0 and resets
                        // nextNodeImages, so the cursor bound matches the gameplay rows again.
                        if (bButtonPress && inputDelay <= 0)
                        {
                            nextIndex = 0;
                            baseNodes = BaseNodes.nextMode;
                            nextNodeImages = gameplayModeImages;
                            for (int i = 0; i < itemsImages.Length; i++)
                            {
                                itemsImages[i].gameObject.SetActive(false);
                            }
                        }
                        if (nextIndex == 0 && aButtonPress && inputDelay <= 0)
                        {
                            UnlockAllItems();
                        }
                        if (nextIndex == 1 && aButtonPress && inputDelay <= 0)
                        {
                            UnlockAllOrbUpgrades();
                        }
                        // Rows 2 to 4 each grant one magic: the inventory flag, HUD slot, save
                        // flag, collected item id and event id.
                        if (nextIndex == 2 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.blockMagic = 1;
                            HudManager.instance.PickUpMagic(0);
                            SaveManager.instance.blockMagic = 1;
                            SaveManager.instance.collectedItems.Add(3);
                            SaveManager.instance.savedEventVariables.Add(1003);
                        }
                        if (nextIndex == 3 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.bubbleMagic = 1;
                            HudManager.instance.PickUpMagic(1);
                            SaveManager.instance.bubbleMagic = 1;
                            SaveManager.instance.collectedItems.Add(4);
                            SaveManager.instance.savedEventVariables.Add(1004);
                        }
                        if (nextIndex == 4 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.lightningMagic = 1;
                            HudManager.instance.PickUpMagic(2);
                            SaveManager.instance.lightningMagic = 1;
                            SaveManager.instance.collectedItems.Add(5);
                            SaveManager.instance.savedEventVariables.Add(1006);
                        }
                        if (nextIndex == 5 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.invMap = 1;
                            SaveManager.instance.map = 1;
                            SaveManager.instance.collectedItems.Add(2);
                        }
                        // Rows 6, 10 and 13 check Contains before adding event ids, so repeated
                        // presses don't duplicate those ids; collectedItems gets no such check.
                        if (nextIndex == 6  && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.goldNugget = 1;
                            SaveManager.instance.goldNugget = 1;
                            if (!SaveManager.instance.savedEventVariables.Contains(1025))
                            {
                                SaveManager.instance.savedEventVariables.Add(1025);
                            }
                            SaveManager.instance.collectedItems.Add(18);
                        }
                        if (nextIndex == 7 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.pendant = 1;
                            SaveManager.instance.pendant = 1;
                            SaveManager.instance.collectedItems.Add(11);
                        }
                        if (nextIndex == 8 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.feather = 1;
                            SaveManager.instance.feather = 1;
                            SaveManager.instance.collectedItems.Add(10);
                        }
                        if (nextIndex == 9 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.lantern = 1;
                            SaveManager.instance.lantern = 1;
                            SaveManager.instance.collectedItems.Add(16);
                        }
                        if (nextIndex == 10 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.realLetter = 1;
                            SaveManager.instance.realLetter = 1;
                            SaveManager.instance.collectedItems.Add(21);
                            if (!SaveManager.instance.savedEventVariables.Contains(1052))
                            {
                                SaveManager.instance.savedEventVariables.Add(1052);
                            }
                            // Row 10 grants both the letter and the catacombs key, each with its
                            // own event id.
                            InventoryManager.instance.catacombsKey = 1;
                            SaveManager.instance.catacombsKey = 1;
                            SaveManager.instance.collectedItems.Add(15);
                            if (!SaveManager.instance.savedEventVariables.Contains(1053))
                            {
                                SaveManager.instance.savedEventVariables.Add(1053);
                            }

                        }
                        if (nextIndex == 11 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.musicBox = 1;
                            SaveManager.instance.musicBox = 1;
                            SaveManager.instance.collectedItems.Add(17);
                        }
                        // Row 12 grants the letter alone and adds event 1052 without a Contains
                        // check.
                        if (nextIndex == 12 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.realLetter = 1;
                            SaveManager.instance.realLetter = 1;
                            SaveManager.instance.collectedItems.Add(21);
                            SaveManager.instance.savedEventVariables.Add(1052);
                        }
                        // The gold bell also sets the gold nugget and records event 1025 once.
                        if (nextIndex == 13 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.goldNugget = 1;
                            InventoryManager.instance.goldBell = 1;
                            SaveManager.instance.goldNugget = 1;
                            SaveManager.instance.goldBell = 1;
                            SaveManager.instance.collectedItems.Add(20);
                            if (!SaveManager.instance.savedEventVariables.Contains(1025))
                            {
                                SaveManager.instance.savedEventVariables.Add(1025);
                            }
                        }

                        // Sets only the two flags; no collected item id is recorded for this item.
                        if (nextIndex == 14 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.underwaterItem = 1;
                            SaveManager.instance.underwaterItem = 1;
                        }
                        // The rose also sets pacifistModeUnlocked in SystemSaveSettings, not only
                        // in the inventory and save data.
                        if (nextIndex == 15 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.rose = 1;
                            SaveManager.instance.rose = 1;
                            SystemSaveSettings.instance.pacifistModeUnlocked = 1;
                            SaveManager.instance.collectedItems.Add(22);
                        }
                        if (nextIndex == 16 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.staffUpgrade = 1;
                            SaveManager.instance.staffUpgrade = 1;
                            SaveManager.instance.collectedItems.Add(23);
                        }
                        break;
                        // Abilities list: each row sets the inventory flag, adds the HUD sprite by
                        // name, sets the save flag and records the collected item id.
                        case InnerNodes.abilities:
                        for (int i = 0; i < abilityImages.Length; i++)
                        {
                            abilityImages[i].color = Color.black;
                        }
                        abilityImages[nextIndex].color = Color.gray;
                        if (bButtonPress && inputDelay <= 0)
                        {
                            nextIndex = 0;
                            baseNodes = BaseNodes.nextMode;
                            nextNodeImages = gameplayModeImages;
                            for (int i = 0; i < abilityImages.Length; i++)
                            {
                                abilityImages[i].gameObject.SetActive(false);
                            }
                        }
                        if (nextIndex == 0 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.ring = 1;
                            HudManager.instance.AddSpecialMagicSprite("Ring");
                            SaveManager.instance.ring = 1;
                            SaveManager.instance.collectedItems.Add(8);
                        }
                        if (nextIndex == 1 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.slowdown = 1;
                            HudManager.instance.AddSpecialMagicSprite("Item_Slowdown");
                            SaveManager.instance.slowdown = 1;
                            SaveManager.instance.collectedItems.Add(19);
                        }
                        if (nextIndex == 2 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.medallion = 1;
                            HudManager.instance.AddSpecialMagicSprite("Item_Medallion");
                            SaveManager.instance.medallion = 1;
                            SaveManager.instance.collectedItems.Add(12);
                        }
                        if (nextIndex == 3 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.necklace = 1;
                            HudManager.instance.AddSpecialMagicSprite("Item_Necklace");
                            SaveManager.instance.necklace = 1;
                            SaveManager.instance.collectedItems.Add(13);
                        }
                        break;
                    // Collectibles list: each press raises one counter and shows an InfoPopup
                    // message for it.
                    case InnerNodes.collectibles:
                        for (int i = 0; i < collectiblesImages.Length; i++)
                        {
                            collectiblesImages[i].color = Color.black;
                            
                        }
                        collectiblesImages[nextIndex].color = Color.gray;
                        if (bButtonPress && inputDelay <= 0)
                        {
                            nextIndex = 0;
                            baseNodes = BaseNodes.nextMode;
                            nextNodeImages = gameplayModeImages;
                            for (int i = 0; i < collectiblesImages.Length; i++)
                            {
                                collectiblesImages[i].gameObject.SetActive(false);
                            }
                        }
                        // Orbs and tears raise both the spendable count and the total count, so
                        // the two stay in step.
                        if (nextIndex == 0 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.availableOrbsToSpend ++;
                            InventoryManager.instance.totalOrbCount ++;
                            InfoPopup.instance.ShowMessage("InfoPopup_Orb", 2.0f, 2);
                        }
                        if (nextIndex == 1 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.availableTearsToSpend ++;
                            InventoryManager.instance.totalTearCount ++;
                            InfoPopup.instance.ShowMessage("InfoPopup_Tear", 2.0f, 2);
                        }
                        if (nextIndex == 2 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.keys ++;
                            InfoPopup.instance.ShowMessage("InfoPopup_KeyPickup", 2.0f, 2);
                        }
                        if (nextIndex == 3 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.petals ++;
                            InfoPopup.instance.ShowMessage("InfoPopup_Petal", 2.0f, 2);
                        }
                        // Sets both orb counts to 99 rather than adding to them.
                        if (nextIndex == 4 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.availableOrbsToSpend = 99;
                            InventoryManager.instance.totalOrbCount = 99;
                            InfoPopup.instance.ShowMessage("InfoPopup_Orb", 2.0f, 2);
                        }
                        break;
                    // Game list: orientation, lights, max health, death and boss flags.
                    case InnerNodes.game:
                        for (int i = 0; i < gameImages.Length; i++)
                        {
                            gameImages[i].color = Color.black;
                        }
                        gameImages[nextIndex].color = Color.gray;

                        if (bButtonPress && inputDelay <= 0)
                        {
                            nextIndex = 0;
                            baseNodes = BaseNodes.nextMode;
                            nextNodeImages = gameplayModeImages;
                            for (int i = 0; i < gameImages.Length; i++)
                            {
                                gameImages[i].gameObject.SetActive(false);
                            }
                        }
                        if (nextIndex == 0 && aButtonPress && inputDelay <= 0)
                        {
                            // Flips the upsideDown flag on the pl_Movement singleton.
                            pl_Movement.instance.upsideDown = !pl_Movement.instance.upsideDown; 
                        }
                        if (nextIndex == 1 && aButtonPress && inputDelay <= 0)
                        {
                            // Skipped in scenes that have no LightSystem instance.
                            if (LightSystem.instance != null)
                            {
                                LightSystem.instance.TurnOffLight();
                            }
                        }
                        // Raises max health by one, capped at 6, then refills. Example: 5 becomes
                        // 6 with full health; at 6 the value goes to 7 and is clamped back to 6,
                        // so only the refill takes effect.
                        if (nextIndex == 2 && aButtonPress && inputDelay <= 0)
                        {
                            SaveManager.instance.maxHealth ++;
                            if (SaveManager.instance.maxHealth >6)
                            {
                                SaveManager.instance.maxHealth = 6;
                            }
                            pl_Health.instance.maxHealthValue = SaveManager.instance.maxHealth;
                            pl_Health.instance.SetHealth(pl_Health.instance.maxHealthValue);
                            SaveManager.instance.currentHealth = pl_Health.instance.maxHealthValue;
                        }
                        // Closes the menu first, which restores the player state, then deals
                        // damage equal to current health through KillPlayer.
                        if (nextIndex == 3 && aButtonPress && inputDelay <= 0)
                        {
                            
                            LeaveDebugManager();
                            KillPlayer();
                        }
                        // Marks all four bosses and their icons as done, and records 1005, 1007,
                        // 1066 and 1067 in both the event list and the collected list.
                        if (nextIndex == 4 && aButtonPress && inputDelay <= 0)
                        {
                            InventoryManager.instance.bossOne = 1;
                            SaveManager.instance.bossOne = 1;
                            InventoryManager.instance.bossItemIconOne = 1;
                            SaveManager.instance.bossItemIconOne = 1;
                            InventoryManager.instance.bossTwo = 1;
                            SaveManager.instance.bossTwo = 1;
                            InventoryManager.instance.bossItemIconTwo = 1;
                            SaveManager.instance.bossItemIconTwo = 1;
                            InventoryManager.instance.bossThree = 1;
                            SaveManager.instance.bossThree = 1;
                            InventoryManager.instance.bossItemIconThree = 1;
                            SaveManager.instance.bossItemIconThree = 1;
                            InventoryManager.instance.bossFour = 1;
                            SaveManager.instance.bossFour = 1;
                            InventoryManager.instance.bossItemIconFour = 1;
                            SaveManager.instance.bossItemIconFour = 1;
                            SaveManager.instance.savedEventVariables.Add(1005);
                            SaveManager.instance.collectedItems.Add(1005);
                            SaveManager.instance.savedEventVariables.Add(1007);
                            SaveManager.instance.collectedItems.Add(1007);
                            SaveManager.instance.savedEventVariables.Add(1066);
                            SaveManager.instance.collectedItems.Add(1066);
                            SaveManager.instance.savedEventVariables.Add(1067);
                            SaveManager.instance.collectedItems.Add(1067);
                        }
                        break;
                    // Saved-event viewer: it has no cursor highlight or actions, and B returns to
                    // the events list.
                    case InnerNodes.savedEvents:
                        if (bButtonPress && inputDelay <= 0)
                        {
                            nextIndex = 0;
                            baseNodes = BaseNodes.nextMode;
                            nextNodeImages = eventsImages;
                            for (int i = 0; i < savedEventImages.Length; i++)
                            {
                                savedEventImages[i].gameObject.SetActive(false);
                            }
                        }
                        break;
                    // Main warp list: A teleports to the scene named on the selected row.
                    case InnerNodes.mainWarp:
                        for (int i = 0; i < mainWarpImages.Length; i++)
                        {
                            mainWarpImages[i].color = Color.black;
                        }
                        mainWarpImages[nextIndex].color = Color.gray;
                        if (bButtonPress && inputDelay <= 0)
                        {
                            nextIndex = 0;
                            baseNodes = BaseNodes.nextMode;
                            nextNodeImages = teleportModeImages;
                            for (int i = 0; i < mainWarpImages.Length; i++)
                            {
                                mainWarpImages[i].gameObject.SetActive(false);
                            }
                        }
                        // The selected row's first child Text is used as the scene name, so labels
                        // must match scene names exactly; the row labelled Tower passes area index
                        // 1 and every other row passes 0.
                        if (aButtonPress && inputDelay <= 0)
                        {
                            if (mainWarpImages[nextIndex].GetComponentInChildren<Text>().text == "Tower")
                            {
                                SetTeleport(mainWarpImages[nextIndex].GetComponentInChildren<Text>().text, 1);
                            }
                            else
                            {
                                SetTeleport(mainWarpImages[nextIndex].GetComponentInChildren<Text>().text, 0);
                            }
                        }
                        if (aButtonPress && inputDelay <= 0)
                        {
                            Text[] childText = mainWarpImages[nextIndex].GetComponentsInChildren<Text>();
                            for (int i = 0; i < childText.Length; i++)
                            {
                                childText[i].color = Color.red;
                            }
                            baseNodes = BaseNodes.nextMode;
                            inputDelay = 5.0f;
                        }
                        break;
                    // Vortex warp list: works like the main warp list, but every row passes area
                    // index 0.
                    case InnerNodes.vortexWarp:
                        for (int i = 0; i < vortexWarpImages.Length; i++)
                        {
                            vortexWarpImages[i].color = Color.black;
                        }
                        vortexWarpImages[nextIndex].color = Color.gray;
                        if (bButtonPress && inputDelay <= 0)
                        {
                            nextIndex = 0;
                            baseNodes = BaseNodes.nextMode;
                            nextNodeImages = teleportModeImages;
                            for (int i = 0; i < vortexWarpImages.Length; i++)
                            {
                                vortexWarpImages[i].gameObject.SetActive(false);
                            }
                        }
                        if (aButtonPress && inputDelay <= 0)
                        {
                            SetTeleport(vortexWarpImages[nextIndex].GetComponentInChildren<Text>().text, 0);
                        }
                        if (aButtonPress && inputDelay <= 0)
                        {
                            Text[] childText = vortexWarpImages[nextIndex].GetComponentsInChildren<Text>();
                            for (int i = 0; i < childText.Length; i++)
                            {
                                childText[i].color = Color.red;
                            }
                            baseNodes = BaseNodes.nextMode;
                            inputDelay = 5.0f;
                        }
                        break;
                }
                break;
        }
    }
    /// <summary>
    /// Sets all twelve skill flags, four for each magic, in the inventory only, and calls
    /// PauseManager.ChangeUnlockStatus once the flags are in place.
    /// </summary>
    void UnlockAllOrbUpgrades()
    {
        InventoryManager.instance.skillBlockOne = 1;
        InventoryManager.instance.skillBlockTwo = 1;
        InventoryManager.instance.skillBlockThree = 1;
        InventoryManager.instance.skillBlockFour = 1;
        InventoryManager.instance.skillBubbleOne = 1;
        InventoryManager.instance.skillBubbleTwo = 1;
        InventoryManager.instance.skillBubbleThree = 1;
        InventoryManager.instance.skillBubbleFour = 1;
        InventoryManager.instance.skillLightningOne = 1;
        InventoryManager.instance.skillLightningTwo = 1;
        InventoryManager.instance.skillLightningThree = 1;
        InventoryManager.instance.skillLightningFour = 1;
        PauseManager.instance.ChangeUnlockStatus();
    }
    /// <summary>
    /// Grants every item and the three magics in inventory and save data, adds the HUD sprites, and
    /// records the collected item ids and magic event ids. All ids are appended without checks, so
    /// a second call adds duplicates.
    /// </summary>
    void UnlockAllItems()
    {
        InventoryManager.instance.ring = 1;
        HudManager.instance.AddSpecialMagicSprite("Ring");
        InventoryManager.instance.necklace = 1;
        HudManager.instance.AddSpecialMagicSprite("Item_Necklace");
        InventoryManager.instance.slowdown = 1;
        HudManager.instance.AddSpecialMagicSprite("Item_Slowdown");
        HudManager.instance.AddSpecialMagicSprite("Item_Medallion");

        InventoryManager.instance.blockMagic = 1;
        HudManager.instance.PickUpMagic(0);
        SaveManager.instance.blockMagic = 1;
        InventoryManager.instance.bubbleMagic = 1;
        HudManager.instance.PickUpMagic(1);
        SaveManager.instance.bubbleMagic = 1;
        InventoryManager.instance.lightningMagic = 1;
        HudManager.instance.PickUpMagic(2);
        SaveManager.instance.lightningMagic = 1;

        InventoryManager.instance.invMap = 1;
        SaveManager.instance.map = 1;

        InventoryManager.instance.goldNugget = 1;
        SaveManager.instance.goldNugget = 1;
        InventoryManager.instance.goldBell = 1;
        SaveManager.instance.goldBell = 1;
        SaveManager.instance.collectedItems.Add(20);
        InventoryManager.instance.pendant = 1;
        SaveManager.instance.pendant = 1;
        InventoryManager.instance.feather = 1;
        SaveManager.instance.feather = 1;
        InventoryManager.instance.bookOfZoe = 1;
        SaveManager.instance.bookOfZoe = 1;
        InventoryManager.instance.lantern = 1;
        SaveManager.instance.lantern = 1;
        InventoryManager.instance.catacombsKey = 1;
        SaveManager.instance.catacombsKey = 1;
        InventoryManager.instance.musicBox = 1;
        SaveManager.instance.musicBox = 1;
        InventoryManager.instance.rose = 1;
        SystemSaveSettings.instance.pacifistModeUnlocked = 1;
        InventoryManager.instance.realLetter = 1;
        SaveManager.instance.realLetter = 1;
        InventoryManager.instance.catacombsKey = 1;
        SaveManager.instance.catacombsKey = 1;
        InventoryManager.instance.underwaterItem = 1;
        SaveManager.instance.underwaterItem = 1;
        InventoryManager.instance.staff = 1;
        SaveManager.instance.staff = 1;
        InventoryManager.instance.staffUpgrade = 1;
        SaveManager.instance.staffUpgrade = 1;
        InventoryManager.instance.book = 1;
        SaveManager.instance.book = 1;

        SaveManager.instance.collectedItems.Add(24);
        SaveManager.instance.collectedItems.Add(25);
        SaveManager.instance.collectedItems.Add(8);
        SaveManager.instance.collectedItems.Add(13);
        SaveManager.instance.collectedItems.Add(19);
        SaveManager.instance.collectedItems.Add(3);
        SaveManager.instance.collectedItems.Add(4);
        SaveManager.instance.collectedItems.Add(18);
        SaveManager.instance.collectedItems.Add(5);
        SaveManager.instance.collectedItems.Add(2);
        SaveManager.instance.collectedItems.Add(11);
        SaveManager.instance.collectedItems.Add(10);
        SaveManager.instance.collectedItems.Add(14);
        SaveManager.instance.collectedItems.Add(16);
        SaveManager.instance.collectedItems.Add(15);
        SaveManager.instance.collectedItems.Add(17);
        SaveManager.instance.collectedItems.Add(22);
        SaveManager.instance.collectedItems.Add(23);

        SaveManager.instance.savedEventVariables.Add(1003);
        SaveManager.instance.savedEventVariables.Add(1004);
        SaveManager.instance.savedEventVariables.Add(1006);
    }

    /// <summary>
    /// Saves current health so it carries into the next scene, records the target area and area
    /// index, then loads the scene named by area. LoadScene finishes on the next frame, so the rest
    /// of this frame still runs. The 1.1 s delay holds off every menu action gated on inputDelay.
    /// </summary>
    void SetTeleport(string area, int areaIndex)
    {
        SaveManager.instance.currentHealth = pl_Health.instance.healthValue;
        inputDelay = 1.1f;
        SaveManager.instance.nextArea = area;
        SaveManager.instance.nextAreaIndex = areaIndex;
        UnityEngine.SceneManagement.SceneManager.LoadScene(area);
    }
    /// <summary>
    /// Refills health to its maximum, both in the health component and in saved data.
    /// </summary>
    void AddHealth()
    {
        pl_Health.instance.SetHealth(pl_Health.instance.maxHealthValue);
        SaveManager.instance.currentHealth = pl_Health.instance.maxHealthValue;
    }
    /// <summary>
    /// Deals damage equal to current health through TakeDamage instead of setting health directly.
    /// </summary>
    void KillPlayer()
    {
        pl_Health.instance.TakeDamage(pl_Health.instance.healthValue);
    }
    /// <summary>
    /// Deals 8 damage tagged "StaffAttack" to the first BossBaseManager found, and does nothing
    /// when the scene has none.
    /// </summary>
    void KillBoss()
    {
        BossBaseManager bossBase = (BossBaseManager)FindObjectOfType(typeof(BossBaseManager));
        if (bossBase != null)
        {
            bossBase.ReceiveDamage(8, "StaffAttack");
        }
    }
    /// <summary>
    /// Grants the three magics with HUD slots 0, 1 and 2, and records event ids 1003, 1004 and 1006
    /// without Contains checks.
    /// </summary>
    void UnlockMagics()
    {
        InventoryManager.instance.blockMagic = 1;
        HudManager.instance.PickUpMagic(0);
        SaveManager.instance.blockMagic = 1;
        InventoryManager.instance.bubbleMagic = 1;
        HudManager.instance.PickUpMagic(1);
        SaveManager.instance.bubbleMagic = 1;
        InventoryManager.instance.lightningMagic = 1;
        HudManager.instance.PickUpMagic(2);
        SaveManager.instance.lightningMagic = 1;
        SaveManager.instance.savedEventVariables.Add(1003);
        SaveManager.instance.savedEventVariables.Add(1004);
        SaveManager.instance.savedEventVariables.Add(1006);
    }
    /// <summary>
    /// Enters the second level: it sets the depth, the list that bounds the cursor, and the cursor
    /// back to 0.
    /// </summary>
    void GeneralFromBaseToNext(Image[] images)
    {
        baseNodes = BaseNodes.nextMode;
        nextNodeImages = images;
        nextIndex = 0;
    }
    /// <summary>
    /// Enters the third level the same way; callers set innerNodes and switch row visibility
    /// themselves.
    /// </summary>
    void GeneralFromNextToInner(Image[] images)
    {
        baseNodes = BaseNodes.innerMode;
        nextNodeImages = images;
        nextIndex = 0;
    }
    /// <summary>
    /// Direct shortcuts from the controller and keyboard, separate from the menu; they use
    /// GetButtonDown and GetKeyDown, so each press toggles once.
    /// </summary>
    void CheatButtons()
    {
        bool leftArrow = rewiredPlayer.GetButtonDown(leftJoystickInt);
        bool aButtonPress = rewiredPlayer.GetButtonDown(aButtonInt);
        bool rightJoystickPress = rewiredPlayer.GetButtonDown(rightJoystickInt);

        if (rightJoystickPress || Input.GetKeyDown(KeyCode.F))
        {
            flyModeActive = !flyModeActive;
            if (flyModeActive)
            {
                // Puts the player into cheatState, disables pl_Movement and freezes the
                // rigidbody's position and rotation, so only FlyPlayer's transform writes move the
                // player.
                plStates.state = pl_States.ZoeStates.cheatState;
                playerGo.GetComponent<pl_Movement>().enabled = false;
                playerGo.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX;
                // The gravity scale is saved here and written back when flight turns off.
                gravityValue = myRigid.gravityScale;
            }
            if (!flyModeActive)
            {
                plStates.state = pl_States.ZoeStates.navigating;
                // Clears every constraint, then freezes rotation alone again, which releases the
                // position freeze.
                playerGo.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                playerGo.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                playerGo.GetComponent<pl_Movement>().enabled = true;
                myRigid.gravityScale = gravityValue;
            }
        }
        // A left-stick click flips the invincibility flag.
        if (leftArrow)
        {
            godModeActive = !godModeActive;
        }
        // Toggles removeBackground between 0 and 1 and turns the parallax off or on to match; any
        // value other than 0 counts as removed and becomes 0.
        if (Input.GetKeyDown(KeyCode.G))
        {
            if (SystemSaveSettings.instance.removeBackground == 0)
            {
                SystemSaveSettings.instance.removeBackground = 1;
                if (CameraScript.instance != null)
                {
                    CameraScript.instance.ManageOnOffParallax(false);
                }
            }
            else
            {
                SystemSaveSettings.instance.removeBackground = 0;
                if (CameraScript.instance != null)
                {
                    CameraScript.instance.ManageOnOffParallax(true);
                }
            }
        }
        // Flips the first ScreenOverlay image effect found. Because it reads isActiveAndEnabled, a
        // component on an inactive object is switched to enabled.
        if (Input.GetKeyDown(KeyCode.H))
        {
            ScreenOverlay sco = GameObject.FindObjectOfType<ScreenOverlay>();
            sco.enabled = !sco.isActiveAndEnabled;
        }
        // A noHudIndex of 1 becomes 0 with ManageHudPositions(true); any other value becomes 1
        // with ManageHudPositions(false).
        if (Input.GetKeyDown(KeyCode.U))// Manages hud buffer area for no_hud
        {
            if (SystemSaveSettings.instance.noHudIndex == 1)
            {
                SystemSaveSettings.instance.noHudIndex = 0;
                HudManager.instance.ManageHudPositions(true);
            }
            else
            {
                SystemSaveSettings.instance.noHudIndex = 1;
                HudManager.instance.ManageHudPositions(false);
            }
        }
    }
    /// <summary>
    /// Same flight toggle as in CheatButtons, but it leaves the player state unchanged.
    /// </summary>
    void ChangeFlightMode()
    {
        flyModeActive = !flyModeActive;
        if (flyModeActive)
        {
            playerGo.GetComponent<pl_Movement>().enabled = false;
            playerGo.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezePositionX;
            gravityValue = myRigid.gravityScale;
        }
        if (!flyModeActive)
        {
            playerGo.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            playerGo.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            playerGo.GetComponent<pl_Movement>().enabled = true;
            myRigid.gravityScale = gravityValue;
        }

    }
    /// <summary>
    /// Flight movement runs in LateUpdate, after all Update calls, and pauses while the player
    /// state is menu.
    /// </summary>
    void LateUpdate()
    {
        if (flyModeActive && plStates.state != pl_States.ZoeStates.menu)
        {
            FlyPlayer();
        }
    }
    /// <summary>
    /// Moves the player transform directly from the stick axes while flight holds the rigidbody
    /// still.
    /// </summary>
    void FlyPlayer()
    {
        float verticalJoy = rewiredPlayer.GetAxis(verticalInt);
        float horizontalJoy = rewiredPlayer.GetAxis(horizontalInt);

        if (horizontalJoy > 0.1f || horizontalJoy < -0.1f)
        {
            // Uses this DebugManager's own right and up axes, not the player's, at 14 units per
            // second at full tilt. Example: an axis of 0.5 at 60 fps moves 0.5 * 14 / 60, about
            // 0.117 units per frame.
            playerGo.transform.position += transform.right * (horizontalJoy * 14.0f) * Time.deltaTime;
        }

        if (verticalJoy > 0.1f || verticalJoy < -0.1f)
        {
            playerGo.transform.position += transform.up * (verticalJoy * 14.0f) * Time.deltaTime;
        }
    }
    /// <summary>
    /// Switches the map between its automap view and its normal graphics.
    /// </summary>
    void AutomapMode()
    {
        // GetComponentsInChildren includes topLevelNode itself and skips inactive objects by
        // default, so nodes hidden by an earlier call are reached only through the cached fields.
        Transform[] allLevels = topLevelNode.GetComponentsInChildren<Transform>();
        for (int i = 0; i < allLevels.Length; i++)
        {
            levelGO.Add(allLevels[i]);
        }
        // Visibility is applied inside the loop for every Transform, so a node cached on any
        // iteration is set in that same iteration.
        foreach (Transform level in levelGO)
        {
            if (levelNode == null && level.name == "AM-Level")
            {
                levelNode = level.gameObject;
            }
            if (backgroundGfx1 == null && level.name == "BackgroundGFX1")
            {
                backgroundGfx1 = level.gameObject;
            }
            if (backgroundGfx2 == null && level.name == "BackgroundGFX2")
            {
                backgroundGfx2 = level.gameObject;
            }
            if (levelGfx1 == null && level.name == "LevelGFX1")
            {
                levelGfx1 = level.gameObject;
            }
            if (levelGfx2 == null && level.name == "LevelGFX2")
            {
                levelGfx2 = level.gameObject;
            }
            if (amGfx1 == null && level.name == "AM-LevelGFX1")
            {
                amGfx1 = level.gameObject;
            }
            if (amGfx2 == null && level.name == "AM-LevelGFX2")
            {
                amGfx2 = level.gameObject;
            }

            // Automap on: show the automap objects and the grid tiles, and hide the level node and
            // every graphics layer, including both AM layers.
            if (automapModeActive)
            {
                for (int i = 0; i < automapNode.Count; i++)
                {
                    automapNode[i].SetActive(true);
                }
                if (gridTilesNode != null)
                {
                    gridTilesNode.SetActive(true);
                }
                if (levelNode != null)
                {
                    levelNode.SetActive(false);
                }
                if (backgroundGfx1 != null)
                {
                    backgroundGfx1.SetActive(false);
                }
                if (backgroundGfx2 != null)
                {
                    backgroundGfx2.SetActive(false);
                }
                if (levelGfx1 != null)
                {
                    levelGfx1.SetActive(false);
                }
                if (levelGfx2 != null)
                {
                    levelGfx2.SetActive(false);
                }
                if (amGfx1 != null)
                {
                    amGfx1.SetActive(false);
                }
                if (amGfx2 != null)
                {
                    amGfx2.SetActive(false);
                }
            }

            else
            {
                // Automap off reverses every step of the branch above.
                for (int i = 0; i < automapNode.Count; i++)
                {
                    automapNode[i].SetActive(false);
                }
                if (gridTilesNode != null)
                {
                    gridTilesNode.SetActive(false);
                }
                if (levelNode != null)
                {
                    levelNode.SetActive(true);
                }
                if (backgroundGfx1 != null)
                {
                    backgroundGfx1.SetActive(true);
                }
                if (backgroundGfx2 != null)
                {
                    backgroundGfx2.SetActive(true);
                }
                if (levelGfx1 != null)
                {
                    levelGfx1.SetActive(true);
                }
                if (levelGfx2 != null)
                {
                    levelGfx2.SetActive(true);
                }
                if (amGfx1 != null)
                {
                    amGfx1.SetActive(true);
                }
                if (amGfx2 != null)
                {
                    amGfx2.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Keeps the flight and invincibility icons in step with their flags every frame.
    /// </summary>
    void ManageIcons()
    {
        flightModeIcon.SetActive(flyModeActive);
        godModeIcon.SetActive(godModeActive);
    }
    /// <summary>
    /// Exponential moving average of the unscaled frame time, so a timeScale of 0 doesn't freeze
    /// it. Example: an average of 0.016 and a frame of 0.026 give 0.016 + 0.001 = 0.017, shown as
    /// "17.0 ms (59 fps)".
    /// </summary>
    void CheckFpsCount()
    {
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        fpsCounterText.text = text;
    }
    /// <summary>
    /// Prints the camera's parallax start and end points as x and y on two lines each.
    /// </summary>
    void CheckParallaxStats()
    {
        parallaxStartText.text = "x" + CameraScript.instance.parStart.x + "\ny" + CameraScript.instance.parStart.y;
        parallaxEndText.text = "x" + CameraScript.instance.parEnd.x + "\ny" + CameraScript.instance.parEnd.y;
    }
    /// <summary>
    /// Screen.currentResolution describes the display mode, which in windowed play is the desktop's
    /// mode, not the window's size.
    /// </summary>
    void ResolutionCheck()
    {
        resolutionText.text = "Resolution " + Screen.currentResolution;
    }
    /// <summary>
    /// Formats the play-time and cathedral timers, and in Fortress the time remaining until the
    /// ninja race finish time.
    /// </summary>
    void TimerCheck()
    {
        inGameTimer.text = FormatTime.instance.FormatGameTimeWithSeconds(SaveManager.instance.gameplayTimer);
        domkyrkaTimer.text = FormatTime.instance.FormatGameTimeWithSeconds(SaveManager.instance.domkyrkanTimer);
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Fortress")
        {
            if (ninjaRaceManager == null)
            {
                ninjaRaceManager = FindObjectOfType<EventNinjaRaceManager>();
            }
            // Example: a finishTime of 300 and a gameplayTimer of 250 give 50 seconds, formatted
            // by FormatTime; Fortress must contain an EventNinjaRaceManager.
            float ninjaFinals = ninjaRaceManager.finishTime - SaveManager.instance.gameplayTimer;
            ninjaTimer.text = FormatTime.instance.FormatGameTimeWithSeconds(ninjaFinals);
        }
        else if (ninjaRaceManager != null)
        {
            ninjaRaceManager = null;
        }
    }
    /// <summary>
    /// Clears both map lists, then marks every map piece as seen and visible.
    /// </summary>
    void RevealMap()
    {
        SaveManager.instance.areasVisited.Clear();
        SaveManager.instance.visibleMapPieces.Clear();
        for (int i = 0; i < PauseManager.instance.mapPieces.Length; i++)
        {
            SaveManager.instance.visibleMapPieces.Add(PauseManager.instance.mapPieces[i].roomId);
            PauseManager.instance.mapPieces[i].ManageVisibility(true, true);
        }
        // Marks area ids 0 through 15 as visited.
        for (int i = 0; i < 16; i++)
        {
            SaveManager.instance.areasVisited.Add(i);
        }
    }
    /// <summary>
    /// Menu depth: the top list, a second-level list, or a third-level list.
    /// </summary>
    public enum BaseNodes
    {
        baseMode, nextMode, innerMode
    }
    /// <summary>
    /// Third-level lists, opened from the gameplay, teleport and events lists.
    /// </summary>
    public enum InnerNodes

    {
        items, collectibles, game, savedEvents, mainWarp, vortexWarp, abilities
    }
    /// <summary>
    /// Second-level lists; NavigateMenus has cases for all of them except settings.
    /// </summary>
    public enum NextNodes
    {
        flightMode, automapMode, teleport, settings, gameplay, globalEvents, changelog, debug
    }
}
