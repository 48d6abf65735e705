/*
 * Runs the pause menu, which shows over a frozen game: a horizontal strip of four pages (map,
 * inventory, skill tree, settings) plus a separate book page. Update watches the start and back
 * buttons, and EnterPause and ExitPause freeze and restore time, the player state and the camera.
 * While the menu is open, PauseActive reads the shoulder buttons to slide the strip 640 units per
 * page and then sends each frame to the handler for the current page. The map page cycles through
 * visited areas, highlights their rooms and shows a completion percentage, built by checking
 * CompletionistData ids against SaveManager lists. Time.timeScale is 0 while paused, so every menu
 * timer here runs on unscaled time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Rewired;

/// <summary>
/// Singleton-style component: Awake stores the newest instance in the static field, and other
/// scripts reach it as PauseManager.instance. Fields are declared throughout the class, next to the
/// methods that use them, and several of them are shared state between the page handlers, the slide
/// coroutine and the book methods.
/// </summary>
public class PauseManager : MonoBehaviour
{
    public static PauseManager instance;
    /// <summary>
    /// Page ids. PauseActive derives one from menuIndex every frame: 0 gives map, 1 inventory, 2
    /// skillTree, 3 settings and 4 book. The enum's own order differs from that index order, so the
    /// index is never cast to this enum; it is always translated through explicit comparisons.
    /// </summary>
    public enum PauseMenuPages { map, inventory, settings, skillTree, book}

    /// <summary>
    /// Replaced in Start by a scene-wide search, so anything assigned in the Inspector is
    /// overwritten. Every lookup by room id in this class scans this array from start to end.
    /// </summary>
    public MapPiece[] mapPieces;
    /// <summary>
    /// Per-area lists of map rectangles. They are read only by MarkSelectedArea, which picks one
    /// list by selectedAreaIndex and copies each entry's local position and image size onto a
    /// highlight square. Repeated entries are allowed because duplicates are removed before use.
    /// </summary>
    public List<Transform> townMapPositions = new List<Transform>();
    public List<Transform> GardenMapPositions = new List<Transform>();
    public List<Transform> DungeonOneMapPositions = new List<Transform>();
    public List<Transform> BridgeMapPositions = new List<Transform>();
    public List<Transform> DungeonTwoMapPositions = new List<Transform>();
    public List<Transform> DungeonThreeMapPositions = new List<Transform>();
    public List<Transform> DungeonFourMapPositions = new List<Transform>();
    public List<Transform> ValleyMapPositions = new List<Transform>();
    public List<Transform> TowerMapPositions = new List<Transform>();
    public List<Transform> CentralMapPositions = new List<Transform>();
    public List<Transform> FarmMapPositions = new List<Transform>();
    public List<Transform> MireMapPositions = new List<Transform>();
    public List<Transform> CatacombsMapPositions = new List<Transform>();
    public List<Transform> fortressMapPositions = new List<Transform>();
    public List<Transform> mountainMapPositions = new List<Transform>();
    public List<Transform> villageMapPositions = new List<Transform>();

    /// <summary>
    /// The subset of mapPieces that have an item image. It is collected once in Start and walked by
    /// ItemOnMapStatus each time the menu opens with the map owned.
    /// </summary>
    public List<MapPiece> mapPiecesWithItems = new List<MapPiece>();
    /// <summary>
    /// Room ids of revealed map pieces. RevealVisibleMap assigns SaveManager's list object itself
    /// to this field, so from then on both names refer to one list and additions made through
    /// SaveManager appear here too.
    /// </summary>
    public List<int> visibleMapPieces = new List<int>();
    /// <summary>
    /// Where the pause root is placed on every frame the menu is closed. It is far outside the
    /// visible canvas, so the menu objects stay active but out of view instead of being disabled.
    /// </summary>
    Vector2 hiddenPos = new Vector2(30000, 10000);
    Vector2 centerOfScreen = new Vector2(0f, 0f);
    /// <summary>
    /// Seconds of real time that one page slide takes in SlideMyPanel; the lerp factor is
    /// slideTimer divided by this value.
    /// </summary>
    float slideRate = 0.3f;
    /// <summary>
    /// Shared lock. It is cleared while a slide runs, while the item info panel is open and while
    /// the book is open. Update will not toggle or close the pause while it is false, the shoulder
    /// tests in PauseActive need it, and inventory cursor movement stops.
    /// </summary>
    public bool allowedToSlide = true;
    /// <summary>
    /// Map pieces that carry a checkpoint image, rebuilt by RevealVisibleMap each time it runs.
    /// </summary>
    public List<MapPiece> checkpointMapList = new List<MapPiece>();
    public GameObject pauseNode;
    /// <summary>
    /// RectTransform of pauseNode, moved between hiddenPos and centerOfScreen by Update and
    /// PauseActive.
    /// </summary>
    RectTransform parentNode;
    /// <summary>
    /// RectTransform of the SlidePanel child found by Pupulate. Its local x stays at -640 times
    /// menuIndex as long as every slide runs to its end, since each slide moves exactly 640 units.
    /// </summary>
    RectTransform slidePanelNode;

    /// <summary>
    /// Prefabs instantiated once in Awake; the copies are kept in myMapNode and mySettingsNode.
    /// </summary>
    public GameObject mapNode;
    public GameObject settingsNode;
    /// <summary>
    /// Strip page roots. HandleSlideOptimization, EnableAllNodesInSettings and ExitPause switch
    /// them on and off depending on which pages are visible.
    /// </summary>
    public GameObject mapSlideNode;
    public GameObject settingSlideNode;
    public GameObject skillSlideNode;
    public GameObject inventorySlideNode;

    public Transform hierarchyMapNode;
    public Transform hierarchySettingsNode;
    /// <summary>
    /// Instantiated copies of the map and settings prefabs. They are set in Awake, so they exist
    /// before any Start method reads them.
    /// </summary>
    [HideInInspector] public GameObject myMapNode;
    [HideInInspector] public GameObject mySettingsNode;
    
    InputManager inputMng;
    /// <summary>
    /// Rewired player and action ids, copied from InputManager in Start. Every input read in this
    /// class goes through these values.
    /// </summary>
    Player rewiredPlayer;
    int verticalInt;
    int horizontalInt;
    int pauseInt;
    int leftShldInt;
    int rightShldInt;
    int aButtonInt;
    int bButtonInt;
    int xButtonInt;
    int yButtonInt;
    pl_States plStates;

	// Use this for initialization
	void Awake () {
        // Set before anything else here, so other components can reach this object during their
        // own Start. A second PauseManager in the scene would replace this reference.
        instance = this;
        // Done in Awake so the map and settings copies exist before Start runs. Start moves the
        // map copy and reads it later.
        SpawnMapAndSettings();
    }

    /// <summary>
    /// Instantiates the map and settings prefabs under their parents in the hierarchy. The map copy
    /// becomes the first sibling and the settings copy the last; Unity UI draws siblings in order,
    /// so the map is drawn behind its siblings and the settings in front of theirs.
    /// </summary>
    void SpawnMapAndSettings()
    {
        GameObject _myMapNode = Instantiate(mapNode, transform.position, Quaternion.identity);
        myMapNode = _myMapNode;
        // Assigning transform.parent keeps the world position, rotation and scale. The local
        // position and scale are therefore set explicitly on the next lines, so the copy fits its
        // new parent.
        _myMapNode.transform.parent = hierarchyMapNode;
        // The map copy first takes pauseNode's local position; Start later moves it to zero.
        _myMapNode.transform.localPosition = pauseNode.transform.localPosition;
        _myMapNode.transform.localScale = Vector3.one;
        _myMapNode.transform.SetAsFirstSibling();

        GameObject _mySettingsNode = Instantiate(settingsNode, transform.position, Quaternion.identity);
        mySettingsNode = _mySettingsNode;
        _mySettingsNode.transform.parent = hierarchySettingsNode;
        _mySettingsNode.transform.localPosition = Vector3.zero;
        // Only this second assignment remains in effect, so the settings copy sits 30 units above
        // its parent's origin.
        _mySettingsNode.transform.localPosition = new Vector2(0f, 30f);
        _mySettingsNode.transform.localScale = Vector3.one;
        _mySettingsNode.transform.SetAsLastSibling();
    }

    // Use this for initialization
    void Start()
    {
        // Other managers' instances are read here, in Start, and each one is dereferenced at once.
        // They must therefore already exist when this Start runs.
        inputMng = InputManager.instance;
        plStates = pl_States.instance;

        // The button and axis ids are copied once; any later change in InputManager is not picked
        // up by this class.
        rewiredPlayer = inputMng.rewiredPlayer;
        horizontalInt = inputMng.horizontalInt;
        verticalInt = inputMng.verticalInt;
        pauseInt = inputMng.startButton;
        leftShldInt = inputMng.leftShoulder;
        rightShldInt = inputMng.rightShoulder;
        aButtonInt = inputMng.aButton;
        bButtonInt = inputMng.bButton;
        xButtonInt = inputMng.xButton;
        yButtonInt = inputMng.yButton;

        // Achievements are checked once per scene load, against the counts already in the
        // inventory.
        CollectibleAchievementCheck();

        // Label component on this object. Its multipleTranslations list supplies the area names at
        // indices 0 to 15 and the percentage prefix at index 20.
        myLabel = GetComponent<LabelLocalization>();
        // Must run before slidePanel is read a few lines below, because Pupulate is what finds
        // that child of pauseNode.
        Pupulate();

        parentNode = pauseNode.GetComponent<RectTransform>();
        slidePanelNode = slidePanel.GetComponent<RectTransform>();

        // World sound sources are found now, and their volume is set 0.3 s later by
        // WorldSoundVolume.
        allworldSounds = FindObjectsOfType<WorldSoundScript>();
        // FindObjectsOfType returns only active objects. Map pieces that are inactive at this
        // moment are left out of the map, out of mapPiecesWithItems and out of every ratio based
        // on this array.
        mapPieces = FindObjectsOfType(typeof(MapPiece)) as MapPiece[];

        // Only pieces with an item image are kept, so ItemOnMapStatus never has to test for it.
        for (int i = 0; i < mapPieces.Length; i++)
        {
            if(mapPieces[i].itemImage != null)
            {
                mapPiecesWithItems.Add(mapPieces[i]);
            }
        }

        // Marks are appended to the list, so entries already assigned in the Inspector stay and a
        // mark assigned there would appear twice.
        ExclamationMark[] marks= FindObjectsOfType<ExclamationMark>();
        for (int i = 0; i < marks.Length; i++)
        {
            exclamationMarks.Add(marks[i]);
        }
        // Skill button prompts start fully transparent.
        for (int i = 0; i < skillBtnPromptTexts.Length; i++)
        {
            skillBtnPromptTexts[i].color = Color.clear;
        }

        // The reveal only runs when the save's map value is 1. It waits 0.2 s through Invoke,
        // which counts scaled time, so the delay stops while time is frozen.
        if (SaveManager.instance.map == 1)
        {
            Invoke("RevealVisibleMap", 0.2f);
        }
        // The map copy was placed at pauseNode's position in Awake; here it is moved to its
        // parent's origin.
        myMapNode.transform.localPosition = Vector2.zero;
        itemNameText.text = string.Empty;
        itemDescText.text = string.Empty;
        enoughOrbsForUpgradeText.text = string.Empty;

        // Translated once and reused whenever ManageSkillTreeTexts shows it after an A press.
        visitWizardString = TranslationsManager.instance.FindOutput("GameExtra_VisitWizard");

        // The book page count is known from scene start, before any OpenBook call recounts it.
        SetUnlockedPages();

        // Volume is applied 0.3 s in through Invoke, so it runs only after the world sound search
        // above has finished.
        Invoke("WorldSoundVolume", 0.3f);
    }

    /// <summary>
    /// For every saved room id, shows each map piece with that id, since several pieces can share
    /// one id, and then rebuilds the list of pieces with a checkpoint image. The nested scan makes
    /// saved ids times pieces comparisons. It relies on mapPieces, so it must run after Start has
    /// filled that array.
    /// </summary>
    public void RevealVisibleMap()
    {
        Debug.Log("There are " + SaveManager.instance.visibleMapPieces.Count + " visible maps in savemanager");

        // From here on this field and SaveManager's list are the same object.
        visibleMapPieces = SaveManager.instance.visibleMapPieces;
        Debug.Log("And now Pause manager got it all, which is " + visibleMapPieces.Count);
        for (int i = 0; i < visibleMapPieces.Count; i++)
        {
            for (int j = 0; j < mapPieces.Length; j++)
            {
                if (mapPieces[j].roomId == visibleMapPieces[i])
                {
                    mapPieces[j].ManageVisibility(true, true);
                }
            }
        }

        // Cleared first so that calling this method again does not add the same pieces twice.
        checkpointMapList.Clear();
        for (int i = 0; i < mapPieces.Length; i++)
        {
            if(mapPieces[i].checkpointImage != null)
            {
                checkpointMapList.Add(mapPieces[i]);
            }
        }
    }

    /// <summary>
    /// Whole-world map ratio: revealed ids over all pieces found in Start, times 100, shown with no
    /// decimals. With 50 of 120 pieces: 50 / 120 = 0.4167, times 100 gives 41.67, shown as "42%".
    /// It counts saved ids, not matched pieces, so an id that has no piece still counts.
    /// </summary>
    void CalculateMapPercentage()
    {
        float _currentVal = (float)SaveManager.instance.visibleMapPieces.Count;
        float _max = (float)mapPieces.Length;
        mapPercentage = _currentVal / _max;
        mapPercentage = mapPercentage * 100f;
        mapPercentageText.text = mapPercentage.ToString("F0") + "%";
    }

    /// <summary>
    /// Moves the marker onto the piece whose room id matches. The loop does not stop at the first
    /// match, so with several matches the last one in the array wins. With no match the marker
    /// stays where it was.
    /// </summary>
    public void SetPlayerPositionOnMap(int roomId)
    {
        for (int i = 0; i < mapPieces.Length; i++)
        {
            if (mapPieces[i].roomId == roomId)
            {
                playerPositionMarker.transform.position = mapPieces[i].transform.position;
            }
        }
    }

    //Because I cant populate directly from editor, so I do it now
    void Pupulate()
    {
        // Finds the BG and SlidePanel children by exact name. Only direct children of pauseNode
        // are searched, and a name that is not found leaves its field null.
        foreach (Transform child in pauseNode.transform)
        {
            if (child.name == "BG")
            {
                bgObject = child;
            }
            if (child.name == "SlidePanel")
            {
                slidePanel = child;
            }
        }

        //Populate allItems list
        for (int i = 0; i < rows.Length; i++)
        {
            for (int j = 0; j < rows[i].horizontalDots.Length; j++)
            {
                // Flattens the inventory grid row by row into allItems. GetComponent returns null
                // when a dot has no InventoryItem, and that null would be added as an entry.
                allItems.Add(rows[i].horizontalDots[j].GetComponent<InventoryItem>());
            }
        }

        for (int i = 0; i < skillRows.Length; i++)
        {
            for (int j = 0; j < skillRows[i].horizontalDots.Length; j++)
            {
                // Same flattening for the skill grid, feeding allSkills, which EnterPause and
                // ChangeUnlockStatus walk.
                allSkills.Add(skillRows[i].horizontalDots[j].GetComponent<SkillItem>());
            }
        }
    }
    
    // Update is called once per frame
    void Update ()
    {
        // GetButtonDown is true only in the frame the button goes down, so holding start toggles
        // the pause once, not every frame.
        bool pauseBtn = rewiredPlayer.GetButtonDown(pauseInt);
        bool bButton = rewiredPlayer.GetButtonDown(bButtonInt);

        // During the two-second window started by OpenBookEvent, start and back presses are
        // dropped, so the press that led to the book cannot also close the menu.
        if(disableInputPause)
        {
            pauseBtn = false;
            bButton = false;
        }
        // Both counters use unscaled time because Time.timeScale is 0 while paused.
        // saveSettingDelay keeps growing until ExitPause spends it. ignorePauseTimer must fall
        // below zero before start can toggle the pause, so setting it to a positive value blocks
        // the toggle for that many real seconds.
        saveSettingDelay += Time.unscaledDeltaTime;
        ignorePauseTimer -= Time.unscaledDeltaTime;
        //Pause or go back to gameplay
        if (pauseBtn && ignorePauseTimer < 0 &&
            allowedToSlide && 
            SettingsManager.instance.nodeOrder != SettingsManager.NodeOrders.confirmState && 
            !DebugManager.instance.debugActive &&
            CheckpointWarpManager.instance.warpState == CheckpointWarpManager.WarpStates.none &&
            SettingsManager.instance.remapCheck == SettingsManager.RemapChecks.none && 
            !AssistModePopup.instance.popupEnabled &&
            !SettingsManager.instance.resetAllSettingsState)
        {
            // Pausing is only allowed from the navigating, climbing or menu state. This keeps the
            // menu from opening mid-action.
            if (plStates.state == pl_States.ZoeStates.navigating || plStates.state == pl_States.ZoeStates.climbing || plStates.state == pl_States.ZoeStates.menu)
            {
                // Toggles rather than sets, so one button both opens and closes the menu. The
                // header is recolored before either branch runs.
                pauseActive = !pauseActive;
                ColorHeader(menuIndex);
                if (pauseActive)
                {
                    EnterPause(true);
                }
                else
                {
                    ExitPause();
                }
            }
        }
        //Exiting pause by pressing circle
        if (bButton && allowedToSlide && pauseActive &&
            SettingsManager.instance.nodeOrder == SettingsManager.NodeOrders.first && 
            !SettingsManager.instance.resetAllSettingsState)
        {
            // Back closes the menu only from the first settings level and only while no slide,
            // info panel or book holds allowedToSlide false. This check runs before PauseActive,
            // so when a back press closes the info panel or the book inside PauseActive, the lock
            // was still held here and the same press does not also leave the pause.
            ExitPause();
        }

        if (pauseActive)
        {
            // Every paused frame runs the page logic. Unpaused frames only park the root at
            // hiddenPos.
            PauseActive();
        }
        else
        {
            parentNode.localPosition = hiddenPos;
        }
    }

    /// <summary>
    /// Collects the images of boss markers whose event id is not yet in the saved event list, then
    /// flashes them for three seconds. The four ids are the same ones SetUnlockedPages counts, one
    /// per boss marker type. Markers of any other type are skipped.
    /// </summary>
    public void FlashBossIcons()
    {
        List<Image> bossIcons = new List<Image>();
        for (int i = 0; i < exclamationMarks.Count; i++)
        {
            switch (exclamationMarks[i].exclamationType)
            {
                case ExclamationMark.Exclamations.dungeonOneBoss:
                    if (SaveManager.instance.savedEventVariables.Contains(1005) == false)
                    {
                        bossIcons.Add(exclamationMarks[i].myImage);
                    }
                    break;
                case ExclamationMark.Exclamations.dungeonTwoBoss:
                    if (SaveManager.instance.savedEventVariables.Contains(1007) == false)
                    {
                        bossIcons.Add(exclamationMarks[i].myImage);
                    }
                    break;
                case ExclamationMark.Exclamations.dungeonThreeBoss:
                    if (SaveManager.instance.savedEventVariables.Contains(1066) == false)
                    {
                        bossIcons.Add(exclamationMarks[i].myImage);
                    }
                    break;
                case ExclamationMark.Exclamations.dungeonFourBoss:
                    if (SaveManager.instance.savedEventVariables.Contains(1067) == false)
                    {
                        bossIcons.Add(exclamationMarks[i].myImage);
                    }
                    break;
            }
        }
        // With no matching marker the list is empty, and the coroutine only runs its three-second
        // timer.
        StartCoroutine(BossColorFlash(bossIcons));
    }
    /// <summary>
    /// PingPong(t * 2, 0.5) goes from 0 to 0.5 and back every half second of real time, so each
    /// icon swings between white and the midpoint toward red and never reaches full red. After
    /// three seconds of unscaled time every icon is set back to white.
    /// </summary>
    IEnumerator BossColorFlash(List<Image> bossIcons)
    {
        float time = 0;
        while(time < 3f)
        {
            foreach (Image icon in bossIcons)
            {
                icon.color = Color.Lerp(Color.white, Color.red, Mathf.PingPong(Time.unscaledTime * 2, 0.5f));
            }
            // Uses unscaled time so the flash also runs while the menu has time frozen.
            time += Time.unscaledDeltaTime;
            yield return null;
        }
        foreach (Image icon in bossIcons)
        {
            icon.color = Color.white;
        }
    }

    /// <summary>
    /// Opens the menu at the request of other code. It skips Update's button checks and
    /// player-state test, forces pauseActive to true instead of toggling it, and always pauses
    /// sounds; the legend marker sound plays only when asked.
    /// </summary>
    public void OpenPauseEvent(bool playMarkerSound)
    {
        pauseActive = true;
        ColorHeader(menuIndex);
        EnterPause(true);
        if(playMarkerSound)
        {
            SoundEffectManager.instance.PlaySound(menuLegendMarkerSfx, SettingsManager.instance.soundEffectVolume);
        }
        // EnterPause has already recorded the previous state and set this one; setting it again
        // keeps that recorded state unchanged.
        plStates.state = pl_States.ZoeStates.menu;
    }

    /// <summary>
    /// Freezes play and refreshes every page before the menu shows: item and skill unlocks,
    /// exclamation marks, the current area with its percentage, map item icons and the
    /// attack-number sprite. Time.timeScale is set to 0 near the end. Sound is paused only when
    /// pauseSounds is true; OpenBookEvent passes false.
    /// </summary>
    void EnterPause(bool pauseSounds)
    {
        if (NintendoManager.instance != null)
        {
            NintendoManager.instance.StopVibrating();
        }
        for (int i = 0; i < allItems.Count; i++)
        {
            allItems[i].CheckUnlockStatus();
        }
        // bossItems and bossItemsAnimator are read at the same index, so the second list must hold
        // at least as many entries as the first.
        for (int i = 0; i < bossItems.Count; i++)
        {
            bossItems[i].CheckUnlockStatus();
            bossItemsAnimator[i].CheckUnlockStatus();
        }

        // Recorded before the state is overwritten on the next lines; DelayStateOnZoe restores
        // exactly this value on exit.
        zoeStateEnteringPause = plStates.state;
        pl_Movement.instance.EnterPause();
        plStates.state = pl_States.ZoeStates.menu;
        // The camera script is off for the whole pause and is turned back on in DelayStateOnZoe.
        Camera.main.GetComponent<CameraScript>().enabled = false;
        // The inventory cursor starts at the top-left dot every time the menu opens.
        invIndexX = 0;
        invIndexY = 0;

        // Order matters here. Magic decorations come first, then ChangeUnlockStatus resets every
        // skill to unavailable and applies the bought tiers, then the upgrade flag is computed,
        // and only after that does each skill run its own CheckUnlockStatus on the new states.
        CheckSkillTreeMagicUnlocks();
        ChangeUnlockStatus();
        canUpgradeOrb = CanUnlockOrbUpgrade();
        for (int i = 0; i < allSkills.Count; i++)
        {
            allSkills[i].CheckUnlockStatus();
        }
        ExclamationCheck();

        // The room camera's areaIndex picks the area shown first, and mapIndex becomes that area's
        // position in the visited list. If the area is not in that list, mapIndex keeps its
        // previous value while selectedAreaIndex still names the current area. An active
        // ScrollCamRoom must be in the scene, since the result is used at once.
        ScrollCamRoom scroll = FindObjectOfType(typeof(ScrollCamRoom)) as ScrollCamRoom;
        selectedAreaIndex = scroll.areaIndex;
        for (int i = 0; i < SaveManager.instance.areasVisited.Count; i++)
        {
            if (selectedAreaIndex == SaveManager.instance.areasVisited[i])
            {
                mapIndex = i;
            }
        }
        mapPercentageText.text = MapPercentageOnSelectedArea();

        // Area highlights, the bottom panel and item icons appear only when the inventory's map
        // value is 1.
        if (InventoryManager.instance.invMap == 1)
        {
            MarkSelectedArea();
            bottomPanel.SetActive(true);
            ItemOnMapStatus();
        }
        else
        {
            bottomPanel.SetActive(false);
        }

        // Chooses the attack number sprite by total orbs: below 25 uses index 0, below 50 index 1,
        // below 75 index 2, below 99 index 3, and 99 or more index 4. With 60 orbs the first two
        // tests fail and 60 < 75 picks index 2. The list needs five sprites.
        if (InventoryManager.instance.medallion == 1)
        {
            attackAbilityNumber.gameObject.SetActive(true);
            if (InventoryManager.instance.totalOrbCount < 25)
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[0];
            }
            else if (InventoryManager.instance.totalOrbCount < 50)
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[1];
            }
            else if (InventoryManager.instance.totalOrbCount < 75)
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[2];
            }
            else if (InventoryManager.instance.totalOrbCount < 99)
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[3];
            }
            else
            {
                attackAbilityNumber.sprite = attackAbilityNumbers[4];
            }
        }
        else
        {
            attackAbilityNumber.gameObject.SetActive(false);
        }

        // Sibling order sets draw order in Unity UI: the map copy goes first, so it is drawn
        // behind, and the marker and the two legend panels go last, so they sit on top of it.
        myMapNode.transform.SetAsFirstSibling();
        playerPositionMarker.transform.SetAsLastSibling();

        legendPanel.transform.SetAsLastSibling();
        legendAssist.transform.SetAsLastSibling();

        // From here on scaled time stops; the menu code uses unscaled time and
        // WaitForSecondsRealtime.
        Time.timeScale = 0;
        if (pauseSounds)
        {
            SoundEffectManager.instance.PauseAllSound();
        }
    }

    /// <summary>
    /// Leaves the menu and resets it to the map page. The strip snaps back to x 0 with no
    /// animation, the header returns to index 0, settings navigation stops, and the strip nodes are
    /// set to map and inventory on, skill and settings off. Player state, camera and time scale
    /// come back through DelayStateOnZoe near the end.
    /// </summary>
    void ExitPause()
    {
        pl_AttackMagic.instance.inputDelay = 0.1f; //So that if you leave pause by pressing B, it doesnt close the spell menu and slaps attack

        pauseActive = false;
        pausePage = PauseMenuPages.map;

        // Setting slideEnd as well keeps the target of the slide state in line with the snapped
        // position.
        slideEnd = new Vector2(0f, 0f);
        menuIndex = 0;
        ColorHeader(menuIndex);
        slidePanelNode.localPosition = slideEnd;

        SettingsManager.instance.navigationActive = false;
        enoughOrbsForUpgradeText.text = string.Empty;

        // Settings are saved only when more than two real seconds have passed since the last save
        // made here, so quick open-and-close cycles do not save every time.
        if(saveSettingDelay > 2f)
        {
            PlatformScript.instance.SaveSettings();
            saveSettingDelay = 0f;
        }
        // If the area-name text is still shown and not faded yet, its fade-down is started as a
        // coroutine on this component.
        if (!EnterAreaScript.instance.fadedDown && EnterAreaScript.instance.dropShadowText.gameObject.activeSelf)
        {
            StopCoroutine(EnterAreaScript.instance.FadeManagement());
            StartCoroutine(EnterAreaScript.instance.FadeDown());
        }

        CameraScript.instance.ResetEnemiesAfterCameraTurnedOn();
        // These node states match what HandleSlideOptimization sets for the map page, so the next
        // right-shoulder slide starts from the expected pair.
        mapSlideNode.SetActive(true);
        inventorySlideNode.SetActive(true);
        skillSlideNode.SetActive(false);
        settingSlideNode.SetActive(false);

        // Restores state, camera and time before sounds resume.
        DelayStateOnZoe();
        SoundEffectManager.instance.UnPauseAllSound();
    }

    /// <summary>
    /// Each mark updates itself; the same pass runs on every EnterPause.
    /// </summary>
    public void ExclamationCheck()
    {
        for (int i = 0; i < exclamationMarks.Count; i++)
        {
            exclamationMarks[i].CheckStatus();
        }
    }

    /// <summary>
    /// For each map piece with an item, the assist icon is first set from the assist setting (1
    /// shows it). Then, if the item id is in the collected list, the real item image is shown and
    /// the assist icon hidden. A collected item therefore always overrides the assist setting, and
    /// an uncollected one leaves itemImage as it was.
    /// </summary>
    public void ItemOnMapStatus()
    {
        for (int j = 0; j < mapPiecesWithItems.Count; j++)
        {
            if (SystemSaveSettings.instance.assistItemOnMap == 1)
            {
                mapPiecesWithItems[j].assistModeItemImage.enabled = true;
            }
            else
            {
                mapPiecesWithItems[j].assistModeItemImage.enabled = false;
            }

            // Each collected id is compared with each piece, so the cost is pieces with items
            // times collected items.
            for (int i = 0; i < SaveManager.instance.collectedItems.Count; i++)
            {
                if (mapPiecesWithItems[j].itemId == SaveManager.instance.collectedItems[i])
                {
                    Debug.Log(mapPiecesWithItems[j].itemId + " item has been taken");
                    mapPiecesWithItems[j].itemImage.enabled = true;
                    mapPiecesWithItems[j].assistModeItemImage.enabled = false;
                }
            }
        }
    }
    
    /// <summary>
    /// Counterpart of EnterPause: restores the player state recorded there, re-enables the camera
    /// script and sets the time scale back to 1.
    /// </summary>
    void DelayStateOnZoe()
    {
        plStates.state = zoeStateEnteringPause;
        Camera.main.GetComponent<CameraScript>().enabled = true;
        Time.timeScale = 1;
    }

    /// <summary>
    /// Per-frame menu driver while paused. It centers the root, handles shoulder slides, maps
    /// menuIndex to pausePage, updates the play-time text and runs the handler for that page.
    /// Settings has no case in the switch below; for that page this class only sets
    /// SettingsManager's navigationActive flag through SetStatusOnSettings.
    /// </summary>
    void PauseActive()
    {
        parentNode.localPosition = centerOfScreen;

        bool leftShoulder = rewiredPlayer.GetButtonDown(leftShldInt);
        bool rightShoulder = rewiredPlayer.GetButtonDown(rightShldInt);

        if (disableInputPause)
        {
            leftShoulder = false;
            rightShoulder = false;
        }
        
        // Right shoulder moves one page to the right, up to index 3. The strip moves 640 units to
        // the left so that the next page comes into view. Example: from the inventory at x -640,
        // menuIndex becomes 2 and slideEnd is (-1280, y).
        if(menuIndex < 3 && 
            rightShoulder && 
            allowedToSlide && 
            SettingsManager.instance.remapCheck == SettingsManager.RemapChecks.none &&
            !SettingsManager.instance.resetAllSettingsState)
        {
            menuIndex++;
            slideEnd = new Vector2(slidePanelNode.localPosition.x - 640f, slidePanelNode.localPosition.y);
            // HandleSlideOptimization reads the already updated menuIndex, so it has to come after
            // the increment.
            HandleSlideOptimization(1);
            // StartCoroutine runs the body up to its first yield at once, so allowedToSlide is
            // already false when the left-shoulder test below runs. Pressing both shoulders in one
            // frame therefore causes only one slide.
            StartCoroutine("SlideMyPanel");

            ColorHeader(menuIndex);
            // This coroutine's first pass runs before pausePage is updated below, so the page
            // change takes effect only from its second pass onward.
            StartCoroutine(SetStatusOnSettings());
            // Any open item info panel is closed on every page change.
            HideMoreInfo();
        }
        if(menuIndex > 0 &&
            leftShoulder && 
            allowedToSlide && 
            SettingsManager.instance.remapCheck == SettingsManager.RemapChecks.none &&
            !SettingsManager.instance.resetAllSettingsState)
        {
            menuIndex--;
            // Mirror of the right slide: menuIndex drops by one and the strip moves 640 units
            // right, so from the skill tree at x -1280 the target becomes -640.
            slideEnd = new Vector2(slidePanelNode.localPosition.x + 640f, slidePanelNode.localPosition.y);
            HandleSlideOptimization(-1);
            StartCoroutine("SlideMyPanel");

            ColorHeader(menuIndex);
            StartCoroutine(SetStatusOnSettings());
            HideMoreInfo();
        }

        //Enable settings if we enter settings tab
        if (menuIndex == 0)
        {
            // pausePage is recomputed from menuIndex every frame. Index 4 is reached only through
            // OpenBook, because the shoulder tests never move menuIndex above 3.
            pausePage = PauseMenuPages.map;
        }
        if (menuIndex == 3)
        {
            pausePage = PauseMenuPages.settings;
        }
        if (menuIndex == 1)
        {
            pausePage = PauseMenuPages.inventory;
        }
        if (menuIndex == 2)
        {
            pausePage = PauseMenuPages.skillTree;
            // Settings navigation is turned off on every frame the skill tree is shown.
            SettingsManager.instance.navigationActive = false;
        }
        if (menuIndex == 4)
        {
            pausePage = PauseMenuPages.book;
        }

        // The play-time text is refreshed every frame; SaveManager's timer is read directly.
        gameplayTimerText.text = FormatTime.instance.FormatGameTimeWithSeconds(SaveManager.instance.gameplayTimer);
        visitWizardTimer -= Time.unscaledDeltaTime;
        switch (pausePage)
        {
            case PauseMenuPages.inventory:
                InventoryNavigating();
                break;
            case PauseMenuPages.skillTree:
                SkillTreeNavigating();
                break;
            case PauseMenuPages.map:
                MapManagement();
                break;
            case PauseMenuPages.book:
                BookManagement();
                break;
        }
    }

    /// <summary>
    /// Turns on only the strip nodes for the page being left and the page being entered, so the
    /// slide shows both and the other pages stay inactive. dir 1 means menuIndex was just raised:
    /// going from 1 to 2 turns on inventory and skill tree and turns off map and settings. dir -1
    /// means it was just lowered: going from 2 to 1 turns on the same two pages. Pages are numbered
    /// map 0, inventory 1, skill 2 and settings 3.
    /// </summary>
    void HandleSlideOptimization(int dir)
    {
        if(dir == 1)
        {
            if(menuIndex == 0)
            {
                mapSlideNode.SetActive(true);
                inventorySlideNode.SetActive(false);
                skillSlideNode.SetActive(false);
                settingSlideNode.SetActive(false);
            }
            if (menuIndex == 1)
            {
                mapSlideNode.SetActive(true);
                inventorySlideNode.SetActive(true);
                skillSlideNode.SetActive(false);
                settingSlideNode.SetActive(false);
            }
            if (menuIndex == 2)
            {
                mapSlideNode.SetActive(false);
                inventorySlideNode.SetActive(true);
                skillSlideNode.SetActive(true);
                settingSlideNode.SetActive(false);
            }
            if (menuIndex == 3)
            {
                mapSlideNode.SetActive(false);
                inventorySlideNode.SetActive(false);
                skillSlideNode.SetActive(true);
                settingSlideNode.SetActive(true);
            }
        }
        if(dir == -1)
        {
            if (menuIndex == 0)
            {
                mapSlideNode.SetActive(true);
                inventorySlideNode.SetActive(true);
                skillSlideNode.SetActive(false);
                settingSlideNode.SetActive(false);
            }
            if (menuIndex == 1)
            {
                mapSlideNode.SetActive(false);
                inventorySlideNode.SetActive(true);
                skillSlideNode.SetActive(true);
                settingSlideNode.SetActive(false);
            }
            if (menuIndex == 2)
            {
                mapSlideNode.SetActive(false);
                inventorySlideNode.SetActive(false);
                skillSlideNode.SetActive(true);
                settingSlideNode.SetActive(true);
            }
            if (menuIndex == 3)
            {
                mapSlideNode.SetActive(false);
                inventorySlideNode.SetActive(false);
                skillSlideNode.SetActive(true);
                settingSlideNode.SetActive(true);
                settingSlideNode.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Applies the settings-page setup on every frame for 0.2 s of real time. The first pass still
    /// sees the page that was left; later passes see the new page. Entering settings therefore
    /// initializes SettingsManager and turns its navigation on, landing on the map turns it off,
    /// and other pages fall through. unscaledTimer is a field, so starting a second copy resets the
    /// clock that both copies check.
    /// </summary>
    IEnumerator SetStatusOnSettings()
    {
        unscaledTimer = 0;

        while (unscaledTimer < 0.2f)
        {
            unscaledTimer += Time.unscaledDeltaTime;

            switch (pausePage)
            {
                case PauseMenuPages.settings:
                    SettingsManager.instance.SetInitialStart();
                    SettingsManager.instance.SetValuesOnEnter();
                    SettingsManager.instance.settingsInputDelay = 0;
                    SettingsManager.instance.navigationActive = true;
                    break;
                case PauseMenuPages.map:
                    SettingsManager.instance.navigationActive = false;
                    break;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Runs when a slide ends on the settings page. It turns the other three strip nodes back on
    /// and leaves the settings node as it was.
    /// </summary>
    void EnableAllNodesInSettings()
    {
        mapSlideNode.SetActive(true);
        inventorySlideNode.SetActive(true);
        skillSlideNode.SetActive(true);
    }

    /// <summary>
    /// Grays every header and then whitens the one at index. The index is used directly, so it must
    /// be below headerTexts.Length.
    /// </summary>
    void ColorHeader(int index)
    {
        for (int i = 0; i < headerTexts.Length; i++)
        {
            headerTexts[i].color = Color.gray;
        }
        headerTexts[index].color = Color.white;
    }

    /// <summary>
    /// Moves the strip from its current position to slideEnd over slideRate seconds of real time,
    /// with 0.05 s pauses before and after. Vector2.Lerp clamps its factor to 0..1, so the frame
    /// where slideTimer passes 0.3 lands exactly on slideEnd. Example: 0.15 s in, perc is 0.5 and
    /// the strip is halfway. allowedToSlide stays false from the first line to the last.
    /// </summary>
    IEnumerator SlideMyPanel()
    {
        allowedToSlide = false;

        yield return new WaitForSecondsRealtime(0.05f);
        SoundEffectManager.instance.PlaySound(slideSfx, SettingsManager.instance.soundEffectVolume);

        // Read after the first wait, so the start point is wherever the strip sits when the motion
        // begins.
        slideStart = slidePanelNode.localPosition;
        slideTimer = 0f;

        while (slideTimer <= slideRate)
        {
            slideTimer += Time.unscaledDeltaTime;
            float perc = slideTimer / slideRate;
            slidePanelNode.localPosition = Vector2.Lerp(slideStart, slideEnd, perc);
            yield return null;
        }

        yield return new WaitForSecondsRealtime(0.05f);
        // Only the settings page needs every node turned back on after arriving.
        if(menuIndex == 3)
        {
            EnableAllNodesInSettings();
        }

        // The skill cursor is reset after every slide, so the tree always opens on its first dot.
        skillIndexX = 0;
        skillIndexY = 0;
        allowedToSlide = true;
    }

    Vector2 slideStart;
    /// <summary>
    /// Target of the running or next slide, set by PauseActive, ExitPause and OpenBookEvent before
    /// SlideMyPanel reads it.
    /// </summary>
    Vector2 slideEnd;
    float slideTimer;

    /// <summary>
    /// Shared clock of SetStatusOnSettings; each new start resets it to zero.
    /// </summary>
    float unscaledTimer = 0;

    public PauseMenuPages pausePage;
    /// <summary>
    /// Values 0 to 3 are the sliding pages and 4 is the book. The value also serves as the header
    /// index for ColorHeader.
    /// </summary>
    int menuIndex = 0;

    Transform bgObject;
    Transform slidePanel;

    [Header("General Variables")]
    public Text gameplayTimerText;
    LabelLocalization myLabel;
    /// <summary>
    /// Player state as it was when the pause opened, written by EnterPause and restored by
    /// DelayStateOnZoe.
    /// </summary>
    pl_States.ZoeStates zoeStateEnteringPause;
    
    /// <summary>
    /// Public countdown on real time; the start button can toggle the pause only while it is below
    /// zero.
    /// </summary>
    public float ignorePauseTimer;
    public AudioFiles slideSfx;

    public bool pauseActive;
    public Text[] headerTexts;

    public WorldSoundScript[] allworldSounds;
    /// <summary>
    /// True only during the two-second window started by OpenBookEvent. Every input read in this
    /// class is zeroed while it holds.
    /// </summary>
    bool disableInputPause;
    /// <summary>
    /// Real seconds since the last settings save made by ExitPause.
    /// </summary>
    float saveSettingDelay;
    public List<ExclamationMark> exclamationMarks = new List<ExclamationMark>();
    /// <summary>
    /// Saves and then loads the scene named MainMenu by name, so a scene with that exact name has
    /// to be in the build.
    /// </summary>
    public void QuitToMenu()
    {
        SaveManager.instance.Save();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }

    [Header("Map Variables")]
    public Image playerPositionMarker;
    public Color playerPosMarkerFadeColor;
    float playerPosTimer;

    public Text coordinateText;
    /// <summary>
    /// Copied into both legend coordinate texts on every map-page frame.
    /// </summary>
    public string currentCoordinate;

    float mapPercentage;
    public Text mapPercentageText;

    public Text selectedAreaText;
    /// <summary>
    /// selectedAreaIndex is an area id from 0 to 15, used for names, highlights and percentages.
    /// mapIndex is a position in SaveManager's visited-area list, and the entry at that position
    /// gives selectedAreaIndex.
    /// </summary>
    public int selectedAreaIndex;
    public int mapIndex;
    /// <summary>
    /// Real seconds since the last area change, used for the repeat delay in MapManagement.
    /// </summary>
    float mapInputDelay;

    /// <summary>
    /// Colors cycled on the highlight squares; entry 0 is also the parked color.
    /// </summary>
    public Color[] transparencyColorOnSquares;
    /// <summary>
    /// Pool of highlight images reused by MarkSelectedArea. It must hold at least as many images as
    /// the largest area list has distinct entries.
    /// </summary>
    public List<Image> selectedAreaSquares = new List<Image>();
    /// <summary>
    /// The squares in use for the selected area, rebuilt by MarkSelectedArea and color-cycled by
    /// MapManagement.
    /// </summary>
    public List<Image> activeSelectAreas = new List<Image>();
    float transparencyTimer;
    int transparencyIndex;

    public GameObject legendPanel;
    public GameObject legendAssist;
    public GameObject legendButton;
    /// <summary>
    /// A y of 360 moves a legend panel out of view; a y of 0 brings it in.
    /// </summary>
    Vector3 legendOutPos = new Vector3(0, 360, 1);
    Vector3 legendInPos = new Vector3(0, 0, 1);
    public Text legendCoordinateText;
    public Text legendAssistCoordinateText;

    public GameObject bottomPanel;
    public CompletionistData completionistData;
    /// <summary>
    /// Scratch lists that every MapPercentageOnSelectedArea call clears and refills.
    /// </summary>
    List<int> currentSecrets = new List<int>();
    List<int> maxSecrets = new List<int>();
    
    [SerializeField] AudioFiles menuLegendMarkerSfx;

    /// <summary>
    /// Map page input and effects: left and right cycle through visited areas with wrap-around,
    /// holding Y shows the legend, the player marker blinks and the highlight squares cycle colors.
    /// Areas change only when at least two have been visited, so a single area never re-runs
    /// MarkSelectedArea from here.
    /// </summary>
    void MapManagement()
    {
        float xValue = rewiredPlayer.GetAxis(horizontalInt);
        float inputDelay = 0.2f;
        bool assistLegend = rewiredPlayer.GetButton(yButtonInt);
        if (disableInputPause)
        {
            xValue = 0;
            assistLegend = false;
        }
        // The inventory cursor is held at the origin while the map is shown, so the inventory
        // opens on its first slot.
        invIndexX = 0;
        invIndexY = 0;
        // A held stick repeats every 0.2 s: the timer grows each frame and each area change resets
        // it. Any nonzero axis value counts here, while the inventory and skill pages require
        // beyond 0.5.
        mapInputDelay += Time.unscaledDeltaTime;
        if (SaveManager.instance.areasVisited.Count > 1)
        {
            if (xValue > 0 && mapInputDelay > inputDelay)
            {
                mapIndex++;
                mapInputDelay = 0;
                // With four visited areas and mapIndex at 3, a right press makes 4, which wraps to
                // 0.
                if (mapIndex >= SaveManager.instance.areasVisited.Count)
                {
                    mapIndex = 0;
                }
                selectedAreaIndex = SaveManager.instance.areasVisited[mapIndex];
                MarkSelectedArea();
                mapPercentageText.text = MapPercentageOnSelectedArea();
            }
            if (xValue < 0 && mapInputDelay > inputDelay)
            {
                mapIndex--;
                mapInputDelay = 0;
                // From 0, a left press gives -1, which wraps to the last visited position.
                if (mapIndex < 0)
                {
                    mapIndex = SaveManager.instance.areasVisited.Count - 1;
                }
                selectedAreaIndex = SaveManager.instance.areasVisited[mapIndex];
                MarkSelectedArea();
                mapPercentageText.text = MapPercentageOnSelectedArea();
            }
        }

        legendCoordinateText.text = currentCoordinate;
        legendAssistCoordinateText.text = currentCoordinate;
        // The legend button is shown only when the inventory's map value is 1.
        if (InventoryManager.instance.invMap != 1)
        {
            legendButton.SetActive(false);
        }
        else
        {
            legendButton.SetActive(true);
        }
        // GetButton rather than GetButtonDown, so the legend stays in only while Y is held. The
        // assist setting picks which of the two panels comes in, and both go out on release.
        if (assistLegend && InventoryManager.instance.invMap == 1)
        {
            if(SystemSaveSettings.instance.assistItemOnMap == 0)
            {
                legendPanel.transform.localPosition = legendInPos;
            }
            else
            {
                legendAssist.transform.localPosition = legendInPos;
            }
        }
        else
        {
            legendPanel.transform.localPosition = legendOutPos;
            legendAssist.transform.localPosition = legendOutPos;
        }

        // The marker is white for the first 0.25 s and in the fade color until 0.5 s, after which
        // the timer restarts, giving a half-second blink on real time.
        playerPosTimer += Time.unscaledDeltaTime;
        if (playerPosTimer < 0.25f)
        {
            playerPositionMarker.color = Color.white;
        }
        else
        {
            playerPositionMarker.color = playerPosMarkerFadeColor;
            if (playerPosTimer >= 0.5f)
            {
                playerPosTimer = 0f; 
            }
        }
        // The area name comes straight from the label's translations, so an entry has to exist at
        // every area id.
        selectedAreaText.text = myLabel.multipleTranslations[selectedAreaIndex];

        // Every 0.1 s of real time the squares step to the next color and wrap at the end; with
        // four colors a full cycle takes 0.4 s.
        if (activeSelectAreas.Count > 0)
        {
            transparencyTimer += Time.unscaledDeltaTime;
            if (transparencyTimer >= 0.1f)
            {
                transparencyIndex++;
                if (transparencyIndex >= transparencyColorOnSquares.Length)
                {
                    transparencyIndex = 0;
                }

                for (int i = 0; i < activeSelectAreas.Count; i++)
                {
                    activeSelectAreas[i].color = transparencyColorOnSquares[transparencyIndex];
                }
                transparencyTimer = 0f;
            }
        }
    }

    /// <summary>
    /// Moves pooled highlight squares onto the rooms of the selected area. The index-to-list
    /// mapping here (4 tower, 7 dungeon two, 14 village, 15 mountain and so on) is the one the area
    /// ids use, not the order in which the fields are declared. An index outside 0 to 15 leaves the
    /// list empty, so every square stays parked.
    /// </summary>
    void MarkSelectedArea()
    {
        List<Transform> currentArea = new List<Transform>();

        if (selectedAreaIndex == 0)
        {
            currentArea = townMapPositions;
        }
        if (selectedAreaIndex == 1)
        {
            currentArea = GardenMapPositions;
        }
        if (selectedAreaIndex == 2)
        {
            currentArea = DungeonOneMapPositions;
        }
        if (selectedAreaIndex == 3)
        {
            currentArea = BridgeMapPositions;
        }
        if (selectedAreaIndex == 4)
        {
            currentArea = TowerMapPositions;
        }
        if (selectedAreaIndex == 5)
        {
            currentArea = CentralMapPositions;
        }
        if (selectedAreaIndex == 6)
        {
            currentArea = FarmMapPositions;
        }
        if (selectedAreaIndex == 7)
        {
            currentArea = DungeonTwoMapPositions;
        }
        if (selectedAreaIndex == 8)
        {
            currentArea = DungeonThreeMapPositions;
        }
        if (selectedAreaIndex == 9)
        {
            currentArea = ValleyMapPositions;
        }
        if (selectedAreaIndex == 10)
        {
            currentArea = CatacombsMapPositions;
        }
        if (selectedAreaIndex == 11)
        {
            currentArea = DungeonFourMapPositions;
        }
        if (selectedAreaIndex == 12)
        {
            currentArea = MireMapPositions;
        }
        if (selectedAreaIndex == 13)
        {
            currentArea = fortressMapPositions;
        }
        if (selectedAreaIndex == 14)
        {
            currentArea = villageMapPositions;
        }
        if (selectedAreaIndex == 15)
        {
            currentArea = mountainMapPositions;
        }

        // Every square is parked below the view in the first color first, so squares from the
        // previously selected area do not linger.
        for (int i = 0; i < selectedAreaSquares.Count; i++)
        {
            selectedAreaSquares[i].transform.localPosition = new Vector2(0, -570);
            selectedAreaSquares[i].color = transparencyColorOnSquares[0];
        }

        // Distinct returns a new list, so the area field itself is not changed. Five entries with
        // one repeated transform yield four squares.
        currentArea = currentArea.Distinct().ToList();
        // Restarts the color cycle so the new area begins on the first color.
        transparencyIndex = 0;
        transparencyTimer = 0;
        activeSelectAreas.Clear();

        for (int i = 0; i < currentArea.Count; i++)
        {
            // Square i takes the position and size of entry i, so the pool must be at least as
            // long as this list.
            selectedAreaSquares[i].transform.localPosition = new Vector2(currentArea[i].localPosition.x, currentArea[i].localPosition.y);
            selectedAreaSquares[i].rectTransform.sizeDelta = currentArea[i].GetComponent<Image>().rectTransform.sizeDelta;
            activeSelectAreas.Add(selectedAreaSquares[i]);
        }
        activeSelectAreas = activeSelectAreas.Distinct().ToList();
        for (int i = 0; i < activeSelectAreas.Count; i++)
        {
            // A square that sits on a scroll room is resized to that room's sprite.
            ChangeSizeOnAreaSquare(activeSelectAreas[i]);
        }
    }

    /// <summary>
    /// Parallel lists filled only through AddScrollRoom. Entry i of scrollImages belongs to the
    /// room at entry i of scrollRooms, so the two lists grow together.
    /// </summary>
    public List<Transform> scrollRooms = new List<Transform>();
    public List<Image> scrollImages = new List<Image>();

    public void AddScrollRoom(Transform roomPos, Image roomImage)
    {
        scrollRooms.Add(roomPos);
        scrollImages.Add(roomImage);
    }

    /// <summary>
    /// If the square lies within 2 units (by local position) of a registered scroll room, it takes
    /// that room image's sprite size in pixels, replacing the size copied from the area list. All
    /// rooms are checked, so the last close one wins; with none, the square keeps its size.
    /// </summary>
    void ChangeSizeOnAreaSquare(Image myImage)
    {
        for (int i = 0; i < scrollRooms.Count; i++)
        {
            float distance = Vector2.Distance(myImage.transform.localPosition, scrollRooms[i].transform.localPosition);
            if (distance < 2f)
            {
                myImage.rectTransform.sizeDelta = new Vector2(scrollImages[i].sprite.rect.width, scrollImages[i].sprite.rect.height);
            }
        }
    }

    /// <summary>
    /// Completion of the selected area. Each id in the area's map piece, collectible, item and
    /// checkpoint lists adds one to the total, and each matching entry in the matching save list
    /// adds one to the found count. Map pieces are matched against visible pieces, collectibles and
    /// items against collected items, and checkpoints against warpable checkpoints. The result is
    /// prefixed with label text 20 and floored.
    /// </summary>
    public string MapPercentageOnSelectedArea()
    {
        // Cleared on each call because the lists are fields shared by every call.
        currentSecrets.Clear();
        maxSecrets.Clear();
        if (selectedAreaIndex == 0)
        {
            for (int i = 0; i < completionistData.townMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.townMapPieces[i]);

                // Every match adds an entry, so an id that appears twice in the save list is
                // counted twice.
                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.townMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.townMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.townCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.townCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.townCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.townCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.townItems.Count; i++)
            {
                maxSecrets.Add(completionistData.townItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.townItems[i])
                    {
                        currentSecrets.Add(completionistData.townItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.townCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.townCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.townCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.townCheckpoints[i]);
                    }
                }
            }
        }
        // Index 1 reads the garden lists with the same four passes.
        if (selectedAreaIndex == 1)
        {
            for (int i = 0; i < completionistData.gardenMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.gardenMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.gardenMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.gardenMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.gardenCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.gardenCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.gardenCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.gardenCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.gardenItems.Count; i++)
            {
                maxSecrets.Add(completionistData.gardenItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.gardenItems[i])
                    {
                        currentSecrets.Add(completionistData.gardenItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.gardenCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.gardenCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.gardenCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.gardenCheckpoints[i]);
                    }
                }
            }
        }
        // Index 2 reads the dungeon-one lists.
        if (selectedAreaIndex == 2)
        {
            for (int i = 0; i < completionistData.dungeonOneMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonOneMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.dungeonOneMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.dungeonOneMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.dungeonOneCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonOneCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.dungeonOneCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.dungeonOneCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.dungeonOneItems.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonOneItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.dungeonOneItems[i])
                    {
                        currentSecrets.Add(completionistData.dungeonOneItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.dungeonOneCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonOneCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.dungeonOneCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.dungeonOneCheckpoints[i]);
                    }
                }
            }
        }
        // Index 3 reads the bridge lists.
        if (selectedAreaIndex == 3)
        {
            for (int i = 0; i < completionistData.bridgeMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.bridgeMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.bridgeMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.bridgeMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.bridgeCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.bridgeCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.bridgeCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.bridgeCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.bridgeItems.Count; i++)
            {
                maxSecrets.Add(completionistData.bridgeItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.bridgeItems[i])
                    {
                        currentSecrets.Add(completionistData.bridgeItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.bridgeCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.bridgeCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.bridgeCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.bridgeCheckpoints[i]);
                    }
                }
            }
        }
        // Index 4 reads the tower lists, matching MarkSelectedArea's pairing of 4 with
        // TowerMapPositions.
        if (selectedAreaIndex == 4)
        {
            for (int i = 0; i < completionistData.towerMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.towerMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.towerMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.towerMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.towerCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.towerCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.towerCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.towerCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.towerItems.Count; i++)
            {
                maxSecrets.Add(completionistData.towerItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.towerItems[i])
                    {
                        currentSecrets.Add(completionistData.towerItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.towerCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.towerCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.towerCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.towerCheckpoints[i]);
                    }
                }
            }
        }
        // Index 5 reads the central lists.
        if (selectedAreaIndex == 5)
        {
            for (int i = 0; i < completionistData.centralMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.centralMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.centralMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.centralMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.centralCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.centralCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.centralCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.centralCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.centralItems.Count; i++)
            {
                maxSecrets.Add(completionistData.centralItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.centralItems[i])
                    {
                        currentSecrets.Add(completionistData.centralItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.centralCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.centralCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.centralCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.centralCheckpoints[i]);
                    }
                }
            }
        }

        // Index 6 reads the farm lists.
        if (selectedAreaIndex == 6)
        {
            for (int i = 0; i < completionistData.farmMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.farmMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.farmMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.farmMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.farmCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.farmCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.farmCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.farmCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.farmItems.Count; i++)
            {
                maxSecrets.Add(completionistData.farmItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.farmItems[i])
                    {
                        currentSecrets.Add(completionistData.farmItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.farmCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.farmCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.farmCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.farmCheckpoints[i]);
                    }
                }
            }
        }
        // Index 7 is dungeon two and index 8 dungeon three. These two areas have only three passes
        // and no checkpoint list, so checkpoints never add to their totals.
        if (selectedAreaIndex == 7)
        {
            for (int i = 0; i < completionistData.dungeonTwoMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonTwoMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.dungeonTwoMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.dungeonTwoMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.dungeonTwoCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonTwoCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.dungeonTwoCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.dungeonTwoCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.dungeonTwoItems.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonTwoItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.dungeonTwoItems[i])
                    {
                        currentSecrets.Add(completionistData.dungeonTwoItems[i]);
                    }
                }
            }
        }
        if (selectedAreaIndex == 8)
        {
            for (int i = 0; i < completionistData.dungeonThreeMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonThreeMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.dungeonThreeMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.dungeonThreeMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.dungeonThreeCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonThreeCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.dungeonThreeCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.dungeonThreeCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.dungeonThreeItems.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonThreeItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.dungeonThreeItems[i])
                    {
                        currentSecrets.Add(completionistData.dungeonThreeItems[i]);
                    }
                }
            }
        }
        // Index 9 reads the valley lists.
        if (selectedAreaIndex == 9)
        {
            for (int i = 0; i < completionistData.valleyMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.valleyMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.valleyMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.valleyMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.valleyCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.valleyCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.valleyCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.valleyCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.valleyItems.Count; i++)
            {
                maxSecrets.Add(completionistData.valleyItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.valleyItems[i])
                    {
                        currentSecrets.Add(completionistData.valleyItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.valleyCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.valleyCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.valleyCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.valleyCheckpoints[i]);
                    }
                }
            }
        }
        // Index 10 reads the catacombs lists.
        if (selectedAreaIndex == 10)
        {
            for (int i = 0; i < completionistData.catacombsMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.catacombsMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.catacombsMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.catacombsMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.catacombsCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.catacombsCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.catacombsCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.catacombsCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.catacombsItems.Count; i++)
            {
                maxSecrets.Add(completionistData.catacombsItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.catacombsItems[i])
                    {
                        currentSecrets.Add(completionistData.catacombsItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.catacombsCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.catacombsCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.catacombsCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.catacombsCheckpoints[i]);
                    }
                }
            }
        }
        // Index 11 reads the dungeon-four lists.
        if (selectedAreaIndex == 11)
        {
            for (int i = 0; i < completionistData.dungeonFourMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonFourMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.dungeonFourMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.dungeonFourMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.dungeonFourCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonFourCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.dungeonFourCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.dungeonFourCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.dungeonFourItems.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonFourItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.dungeonFourItems[i])
                    {
                        currentSecrets.Add(completionistData.dungeonFourItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.dungeonFourCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.dungeonFourCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.dungeonFourCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.dungeonFourCheckpoints[i]);
                    }
                }
            }
        }
        // Index 12 reads the mire lists.
        if (selectedAreaIndex == 12)
        {
            for (int i = 0; i < completionistData.mireMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.mireMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.mireMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.mireMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.mireCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.mireCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.mireCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.mireCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.mireItems.Count; i++)
            {
                maxSecrets.Add(completionistData.mireItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.mireItems[i])
                    {
                        currentSecrets.Add(completionistData.mireItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.mireCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.mireCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.mireCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.mireCheckpoints[i]);
                    }
                }
            }
        }
        // Index 13 reads the fortress lists.
        if (selectedAreaIndex == 13)
        {
            for (int i = 0; i < completionistData.fortressMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.fortressMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.fortressMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.fortressMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.fortressCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.fortressCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.fortressCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.fortressCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.fortressItems.Count; i++)
            {
                maxSecrets.Add(completionistData.fortressItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.fortressItems[i])
                    {
                        currentSecrets.Add(completionistData.fortressItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.fortressCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.fortressCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.fortressCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.fortressCheckpoints[i]);
                    }
                }
            }
        }
        // Index 14 reads the village lists.
        if (selectedAreaIndex == 14)
        {
            for (int i = 0; i < completionistData.villageMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.villageMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.villageMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.villageMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.villageCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.villageCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.villageCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.villageCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.villageItems.Count; i++)
            {
                maxSecrets.Add(completionistData.villageItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.villageItems[i])
                    {
                        currentSecrets.Add(completionistData.villageItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.villageCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.villageCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.villageCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.villageCheckpoints[i]);
                    }
                }
            }
        }
        // Index 15 reads the mountains lists, paired with mountainMapPositions in
        // MarkSelectedArea.
        if (selectedAreaIndex == 15)
        {
            for (int i = 0; i < completionistData.mountainsMapPieces.Count; i++)
            {
                maxSecrets.Add(completionistData.mountainsMapPieces[i]);

                for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
                {
                    if (SaveManager.instance.visibleMapPieces[j] == completionistData.mountainsMapPieces[i])
                    {
                        currentSecrets.Add(completionistData.mountainsMapPieces[i]);
                    }
                }
            }

            for (int i = 0; i < completionistData.mountainsCollectibles.Count; i++)
            {
                maxSecrets.Add(completionistData.mountainsCollectibles[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.mountainsCollectibles[i])
                    {
                        currentSecrets.Add(completionistData.mountainsCollectibles[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.mountainsItems.Count; i++)
            {
                maxSecrets.Add(completionistData.mountainsItems[i]);
                for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
                {
                    if (SaveManager.instance.collectedItems[j] == completionistData.mountainsItems[i])
                    {
                        currentSecrets.Add(completionistData.mountainsItems[i]);
                    }
                }
            }
            for (int i = 0; i < completionistData.mountainsCheckpoints.Count; i++)
            {
                maxSecrets.Add(completionistData.mountainsCheckpoints[i]);
                for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
                {
                    if (SaveManager.instance.warpableCheckpoints[j] == completionistData.mountainsCheckpoints[i])
                    {
                        currentSecrets.Add(completionistData.mountainsCheckpoints[i]);
                    }
                }
            }
        }

        // The percentage is 100 divided by the total, times the found count. With 8 tracked ids
        // and 3 found: 100 / 8 = 12.5, times 3 = 37.5, floored to 37. When nothing is found the
        // division is skipped and 0 is printed, which also covers an area with nothing tracked.
        if (currentSecrets.Count > 0f)
        {
            float max = maxSecrets.Count;
            float equalPart = 100f / max;
            float result = equalPart * (currentSecrets.Count);
            return myLabel.multipleTranslations[20] + " " + Mathf.FloorToInt(result).ToString() + " %";
        }
        else
        {
            return myLabel.multipleTranslations[20] + " " + "0" + " %";
        }
    }

    [Header("Inventory Variables")]
    public InventoryNavigation[] rows;
    public Image invMarker;
    [SerializeField] Image bookMarker;
    /// <summary>
    /// All inventory slots in row order, filled by Pupulate and refreshed on each EnterPause.
    /// </summary>
    List<InventoryItem> allItems = new List<InventoryItem>();
    public List<InventoryItem> bossItems = new List<InventoryItem>();
    public List<InventoryItem> bossItemsAnimator = new List<InventoryItem>();
    /// <summary>
    /// Inventory cursor as row (Y) and column (X) indices into rows.
    /// </summary>
    int invIndexX;
    int invIndexY;
    float invInputDelay;
    public Text itemNameText;
    public Text itemDescText;
    public Text invOrbText;
    public Text invTearText;
    public Text invKeyText;
    public Text invPetalText;
    public Transform itemInfoNode;
    public Text itemInfoText;
    /// <summary>
    /// The info panel sits at y -150 when shown and at y 360, out of view, when hidden.
    /// </summary>
    Vector2 itemInfoInPos = new Vector2(0f, -150f);
    Vector2 itemInfoOutPos = new Vector2(0f, 360f);

    public ItemPickupGui itemPickup;
    public Image attackAbilityNumber;
    /// <summary>
    /// Five sprites are needed, indexed 0 to 4 by the orb thresholds in EnterPause.
    /// </summary>
    public List<Sprite> attackAbilityNumbers = new List<Sprite>();

    public AudioFiles navigationSfx;

    public GameObject book;
    public List<GameObject> bookPages = new List<GameObject>();
    public AudioFiles openBookSfx;
    public AudioFiles flipPageSfx;
    public Text bookLeftArrow;
    public Text bookRightArrow;
    bool bookActive;
    float bookInputDelay;
    /// <summary>
    /// Current book page, kept between 0 and unlockedPages - 1 by BookManagement.
    /// </summary>
    int bookIndex;
    /// <summary>
    /// Number of unlocked book pages, 0 to 4, recounted by SetUnlockedPages.
    /// </summary>
    int unlockedPages;
    [SerializeField] Animator bookAnimator;

    /// <summary>
    /// Inventory page. It refreshes the counters, moves the cursor one slot per 0.2 s while the
    /// stick is past half deflection, places the marker, fills name and description for unlocked
    /// items, and handles A and B. Pushing the stick up gives a positive y and moves to a lower row
    /// index.
    /// </summary>
    void InventoryNavigating()
    {
        float yValue = rewiredPlayer.GetAxis(verticalInt);
        float xValue = rewiredPlayer.GetAxis(horizontalInt);
        bool aButton = rewiredPlayer.GetButtonDown(aButtonInt);
        bool bButton = rewiredPlayer.GetButtonDown(bButtonInt);
        bool assistLegend = rewiredPlayer.GetButton(yButtonInt);
        if (disableInputPause)
        {
            yValue = 0;
            xValue = 0;
            aButton = false;
            bButton = false;
            assistLegend = false;
        }

        float inputDelay = 0.2f;

        invInputDelay += Time.unscaledDeltaTime;

        // Counters are rewritten every frame, so changes made while paused show at once.
        invOrbText.text = InventoryManager.instance.totalOrbCount.ToString();
        invTearText.text = InventoryManager.instance.availableTearsToSpend.ToString();
        invKeyText.text = InventoryManager.instance.keys.ToString();
        invPetalText.text = InventoryManager.instance.petals.ToString();


        // The cursor moves only while nothing holds allowedToSlide, so it stays put while the info
        // panel is open or a slide runs.
        if (allowedToSlide)
        {
            if (yValue > 0.5f && invInputDelay > inputDelay && invIndexY > 0)
            {
                invIndexY--;
                invInputDelay = 0;
                SoundEffectManager.instance.PlaySound(navigationSfx, SettingsManager.instance.soundEffectVolume);
            }
            if (yValue < -0.5f && invInputDelay > inputDelay && invIndexY < rows.Length - 1)
            {
                invIndexY++;
                invInputDelay = 0;
                SoundEffectManager.instance.PlaySound(navigationSfx, SettingsManager.instance.soundEffectVolume);
            }
            if (xValue > 0.5f && invInputDelay > inputDelay && invIndexX < rows[invIndexY].horizontalDots.Length - 1)
            {
                invIndexX++;
                invInputDelay = 0;
                SoundEffectManager.instance.PlaySound(navigationSfx, SettingsManager.instance.soundEffectVolume);
            }
            if (xValue < -0.5f && invInputDelay > inputDelay && invIndexX > 0)
            {
                invIndexX--;
                invInputDelay = 0;
                SoundEffectManager.instance.PlaySound(navigationSfx, SettingsManager.instance.soundEffectVolume);
            }
        }

        // Rows can differ in length: at column 5 of a six-slot row, moving to a four-slot row
        // clamps the column to 3 before any slot is read.
        if (invIndexX > rows[invIndexY].horizontalDots.Length - 1)
        {
            invIndexX = rows[invIndexY].horizontalDots.Length - 1;
        }
        // Only x and y of the slot's world position are copied; the marker's z becomes 0.
        invMarker.transform.position = new Vector2(rows[invIndexY].horizontalDots[invIndexX].transform.position.x,
            rows[invIndexY].horizontalDots[invIndexX].transform.position.y);

        InventoryItem hoverOverItem = rows[invIndexY].horizontalDots[invIndexX].GetComponent<InventoryItem>();

        // A book slot swaps the normal marker for the book marker.
        if(hoverOverItem.itemType == InventoryItem.ItemTypes.book)
        {
            invMarker.enabled = false;
            bookMarker.enabled = true;
        }
        else
        {
            invMarker.enabled = true;
            bookMarker.enabled = false;
        }

        // Strings are translated for the item's upgraded form before being shown, and the pickup
        // panel is filled even while hidden, so ShowMoreInfo only needs to move it in.
        if (hoverOverItem.unlocked)
        {
            hoverOverItem.TranslateItemStrings(hoverOverItem.upgraded);
            itemDescText.text = hoverOverItem.itemDescription;
            itemNameText.text = hoverOverItem.itemName;

            itemPickup.SetUpWithAlreadyTranslatedString(hoverOverItem.itemName, hoverOverItem.itemDescription, hoverOverItem.itemPickup);
            itemPickup.itemImage.sprite = hoverOverItem.unlockedSprite;
        }
        else
        {
            // Locked slots clear all texts and the pickup image.
            itemDescText.text = string.Empty;
            itemNameText.text = string.Empty;

            itemPickup.itemDescriptionText.text = string.Empty;
            itemPickup.itemNameText.text = string.Empty;
            itemPickup.itemImage.sprite = null;
        }

        // A on an unlocked item that is not the book opens the info panel and takes the
        // allowedToSlide lock. The else-if runs only when A did not open the panel, so the closing
        // B press is read in a later frame. Update's back check has already run that frame with
        // the lock held, so B closes the panel without leaving the pause.
        if (aButton && hoverOverItem.unlocked && allowedToSlide && hoverOverItem.itemType != InventoryItem.ItemTypes.book)
        {
            ShowMoreInfo();
            allowedToSlide = false;
        }
        else if (bButton && !allowedToSlide)
        {
            HideMoreInfo();
            allowedToSlide = true;
        }
        // The book opens only when the inventory's book value is 1; this test does not look at
        // allowedToSlide.
        if(aButton && hoverOverItem.itemType == InventoryItem.ItemTypes.book && InventoryManager.instance.book == 1)
        {
            OpenBookWithNormalIndex();
        }
    }

    /// <summary>
    /// Opens the menu on the book at the request of other code. Input is blocked for two real
    /// seconds, the menu is entered without pausing sounds, the strip moves one page left at once
    /// without a slide, and the book animator's OpenBook trigger is set. A running input-delay
    /// coroutine is stopped first, so the two seconds count from this call.
    /// </summary>
    public void OpenBookEvent()
    {
        disableInputPause = true;
        if(inputDelayCoroutine != null)
        {
            StopCoroutine(inputDelayCoroutine);
        }
        inputDelayCoroutine = StartCoroutine(DisableMenuInputDelay());

        pauseActive = true;
        ColorHeader(menuIndex);
        EnterPause(false);
        plStates.state = pl_States.ZoeStates.menu;

        slideEnd = new Vector2(slidePanelNode.localPosition.x - 640f, slidePanelNode.localPosition.y);
        slidePanelNode.localPosition = slideEnd;
        ColorHeader(menuIndex);
        HideMoreInfo();
        bookAnimator.SetTrigger("OpenBook");
    }

    /// <summary>
    /// Real-time wait, since time is frozen while the menu is open.
    /// </summary>
    IEnumerator DisableMenuInputDelay()
    {
        yield return new WaitForSecondsRealtime(2f);

        disableInputPause = false;

        yield return null;
    }

    /// <summary>
    /// Counts how many of four event ids are in the saved event list, giving 0 to 4 unlocked book
    /// pages. Order does not matter: any two of the ids present give 2 pages.
    /// </summary>
    void SetUnlockedPages()
    {
        unlockedPages = 0;

        if(SaveManager.instance.savedEventVariables.Contains(1005))
        {
            unlockedPages++;
        }
        if (SaveManager.instance.savedEventVariables.Contains(1007))
        {
            unlockedPages++;
        }
        if (SaveManager.instance.savedEventVariables.Contains(1066))
        {
            unlockedPages++;
        }
        if (SaveManager.instance.savedEventVariables.Contains(1067))
        {
            unlockedPages++;
        }
    }
    
    /// <summary>
    /// Book page. Left and right flip one page per 0.2 s within 0 to unlockedPages - 1, show only
    /// the new page and update the arrows; B closes the book. With three pages unlocked, index 2 is
    /// the last and a right press there is ignored.
    /// </summary>
    void BookManagement()
    {
        float yValue = rewiredPlayer.GetAxis(verticalInt);
        float xValue = rewiredPlayer.GetAxis(horizontalInt);
        bool aButton = rewiredPlayer.GetButtonDown(aButtonInt);
        bool bButton = rewiredPlayer.GetButtonDown(bButtonInt);
        bool assistLegend = rewiredPlayer.GetButton(yButtonInt);
        if (disableInputPause)
        {
            yValue = 0;
            xValue = 0;
            aButton = false;
            bButton = false;
            assistLegend = false;
        }

        float inputDelay = 0.2f;
        bookInputDelay += Time.unscaledDeltaTime;

        if (xValue > 0.5f && bookInputDelay > inputDelay && bookIndex < unlockedPages - 1)
        {
            HideAllBookPages();
            bookIndex++;
            bookInputDelay = 0;
            bookPages[bookIndex].SetActive(true);
            SoundEffectManager.instance.PlaySound(flipPageSfx, SettingsManager.instance.soundEffectVolume);
            UpdatePageArrows();
        }
        if (xValue < -0.5f && bookInputDelay > inputDelay && bookIndex > 0)
        {
            HideAllBookPages();
            bookIndex--;
            bookInputDelay = 0;
            bookPages[bookIndex].SetActive(true);
            SoundEffectManager.instance.PlaySound(flipPageSfx, SettingsManager.instance.soundEffectVolume);
            UpdatePageArrows();
        }
        // Update's back check ran earlier this frame while the book held allowedToSlide false, so
        // this B closes only the book and not the menu.
        if(bButton)
        {
            CloseBook();
        }
    }

    /// <summary>
    /// The left arrow is hidden on page 0, and the right arrow on the last page or beyond. With 0
    /// or 1 pages unlocked, bookIndex 0 meets both tests and both arrows are hidden.
    /// </summary>
    void UpdatePageArrows()
    {
        bookLeftArrow.color = Color.white;
        bookRightArrow.color = Color.white;

        if (bookIndex == 0)
        {
            bookLeftArrow.color = Color.clear;
        }
        if (bookIndex >= unlockedPages - 1)
        {
            bookRightArrow.color = Color.clear;
        }
    }

    void HideAllBookPages()
    {
        foreach (GameObject page in bookPages)
        {
            page.SetActive(false);
        }
    }

    /// <summary>
    /// Always opens on the first page.
    /// </summary>
    public void OpenBookWithNormalIndex()
    {
        bookIndex = 0;
        OpenBook();
    }

    /// <summary>
    /// Opens on the page of the latest boss item. index starts at -1 and rises by one per unlocked
    /// boss item, so three unlocked items give page 2. It counts unlocked entries, not their
    /// positions in the list.
    /// </summary>
    public void OpenBookFromBossItemPickupEvent()
    {
        int index = -1;
        for (int i = 0; i < bossItems.Count; i++)
        {
            if (bossItems[i].unlocked)
            {
                index++;
            }
        }
        bookIndex = index;
        OpenBook();
    }

    /// <summary>
    /// The caller must pass an index that exists in bookPages.
    /// </summary>
    public void OpenBookFromSpecificPage(int pageIndex)
    {
        bookIndex = pageIndex;
        OpenBook();
    }
    
    /// <summary>
    /// Shared by the three open methods. It switches to the book page (menuIndex 4), recounts
    /// unlocked pages, shows the page at bookIndex when at least one is unlocked, and takes the
    /// allowedToSlide lock, so shoulder slides and back-to-game are blocked while the book is open.
    /// </summary>
    void OpenBook()
    {
        pausePage = PauseMenuPages.book;
        menuIndex = 4;
        HideAllBookPages();
        SetUnlockedPages();
        if(unlockedPages > 0)
        {
            bookPages[bookIndex].SetActive(true);
        }
        UpdatePageArrows();
        allowedToSlide = false;
        book.SetActive(true);
        SoundEffectManager.instance.PlaySound(openBookSfx, SettingsManager.instance.soundEffectVolume);
    }

    /// <summary>
    /// Returns to the inventory page. OpenBook does not move the strip, so only the indices, the
    /// lock and the book object need resetting.
    /// </summary>
    void CloseBook()
    {
        pausePage = PauseMenuPages.inventory;
        menuIndex = 1;
        allowedToSlide = true;
        book.SetActive(false);
    }

    /// <summary>
    /// Brings the info panel in and shows the pickup panel without its input arrow.
    /// </summary>
    void ShowMoreInfo()
    {
        itemInfoNode.transform.localPosition = itemInfoInPos;
        itemPickup.parentNode.SetActive(true);
        itemPickup.inputArrow.SetActive(false);
    }

    /// <summary>
    /// Moves the info panel out of view and hides the pickup panel; also called on every page
    /// slide.
    /// </summary>
    void HideMoreInfo()
    {
        itemInfoNode.transform.localPosition = itemInfoOutPos;
        itemPickup.parentNode.SetActive(false);
    }

    [Header("Skill Tree Variables")]
    public InventoryNavigation[] skillRows;
    /// <summary>
    /// Tier lists of four entries each; CanUnlockOrbUpgrade and ChangeUnlockStatus index them 0 to
    /// 3.
    /// </summary>
    public List<SkillItem> blockRow = new List<SkillItem>();
    public List<SkillItem> bubbleRow = new List<SkillItem>();
    public List<SkillItem> lightningRow = new List<SkillItem>();
    List<SkillItem> allSkills = new List<SkillItem>();
    public Image skillMarker;

    int skillIndexX;
    int skillIndexY;
    float skillInputDelay;
    public Text skillDescText;
    public Text orbCountText;
    public Text availableOrbCountText;
    public Text unlockText;
    public Text enoughOrbText;
    public Text skillCostText;

    LabelLocalization orbCountLabel;
    LabelLocalization availableOrbCountLabel;
    LabelLocalization skillCostLabel;

    public GameObject movableSkillTreeObject;
    public Transform skillTreeNode;

    public Text[] skillBtnPromptTexts;
    /// <summary>
    /// Decorations made clear or white by CheckSkillTreeMagicUnlocks depending on whether the magic
    /// is owned.
    /// </summary>
    public Image[] blockSkillTreeToggleable;
    public Image[] bubbleSkillTreeToggleable;
    public Image[] lightningSkillTreeToggleable;
    public Image[] baseMagicFrames;
    public Sprite baseMagicColorFrame;
    public Image[] baseMagicIcons;
    public Sprite[] baseMagicColorIcons;
    float visitWizardTimer;
    public AudioFiles visitWizardSfx;
    
    /// <summary>
    /// Skill page. It moves the cursor like the inventory does (0.2 s repeat, 0.5 deflection) and
    /// keeps the marker on the current dot. A plays a sound and opens a two-second window in which
    /// the second text line shows visitWizardString. It also shows the upgrade hint when
    /// CanUnlockOrbUpgrade was true at EnterPause, and writes orb counts padded to two digits.
    /// </summary>
    void SkillTreeNavigating()
    {
        float yValue = rewiredPlayer.GetAxis(verticalInt);
        float xValue = rewiredPlayer.GetAxis(horizontalInt);
        bool aButton = rewiredPlayer.GetButtonDown(aButtonInt);
        bool xButton = rewiredPlayer.GetButtonDown(xButtonInt);

        if (disableInputPause)
        {
            yValue = 0;
            xValue = 0;
            aButton = false;
            xButton = false;
        }
        // The inventory cursor is held at the origin while the skill tree is shown.
        invIndexX = 0;
        invIndexY = 0;
        float inputDelay = 0.2f;

        skillInputDelay += Time.unscaledDeltaTime;
        if (yValue > 0.5f && skillInputDelay > inputDelay && skillIndexY > 0)
        {
            skillIndexY--;
            skillInputDelay = 0;
            SoundEffectManager.instance.PlaySound(navigationSfx, SettingsManager.instance.soundEffectVolume);
        }
        if (yValue < -0.5f && skillInputDelay > inputDelay && skillIndexY < skillRows.Length - 1)
        {
            skillIndexY++;
            skillInputDelay = 0;
            SoundEffectManager.instance.PlaySound(navigationSfx, SettingsManager.instance.soundEffectVolume);
        }
        if (xValue > 0.5f && skillInputDelay > inputDelay && skillIndexX < skillRows[skillIndexY].horizontalDots.Length - 1)
        {
            skillIndexX++;
            skillInputDelay = 0;
            SoundEffectManager.instance.PlaySound(navigationSfx, SettingsManager.instance.soundEffectVolume);
        }
        if (xValue < -0.5f && skillInputDelay > inputDelay && skillIndexX > 0)
        {
            skillIndexX--;
            skillInputDelay = 0;
            SoundEffectManager.instance.PlaySound(navigationSfx, SettingsManager.instance.soundEffectVolume);
        }

        // Same clamp as the inventory, for rows of different length.
        if (skillIndexX > skillRows[skillIndexY].horizontalDots.Length - 1)
        {
            skillIndexX = skillRows[skillIndexY].horizontalDots.Length - 1;
        }
        skillMarker.transform.position = new Vector2(
            skillRows[skillIndexY].horizontalDots[skillIndexX].transform.position.x,
            skillRows[skillIndexY].horizontalDots[skillIndexX].transform.position.y);

        // Counts down on real time; while above zero after an A press, the visit text replaces the
        // skill's own line.
        skillTreeClickTimer -= Time.unscaledDeltaTime;
        if (aButton)
        {
            SoundEffectManager.instance.PlaySound(visitWizardSfx, SettingsManager.instance.soundEffectVolume);
            skillTreeClickTimer = 2f;
        }

        ManageSkillTreeTexts();

        // canUpgradeOrb is computed in EnterPause, so it does not change while the menu stays
        // open.
        if (canUpgradeOrb)
        {
            enoughOrbsForUpgradeText.enabled = true;
            // The hint's label setup is re-run on every frame the hint is enabled.
            enoughOrbsForUpgradeText.GetComponent<LabelLocalization>().CustomStart();
        }
        else
        {
            enoughOrbsForUpgradeText.enabled = false;
        }

        // PingPong(time, 0.5) goes from 0 to 0.5 and back once per second, so the hint pulses
        // between white and the midpoint toward grey.
        enoughOrbsForUpgradeText.color = Color.Lerp(enoughOrbsWhite, enoughOrbsGrey, Mathf.PingPong(Time.unscaledTime, 0.5f));
        // Counts below 10 get a leading zero, so 7 orbs show "07/99"; the denominator is fixed at
        // 99.
        if (InventoryManager.instance.totalOrbCount < 10)
        {
            orbCountText.text = "0" + InventoryManager.instance.totalOrbCount.ToString() + "/99";
        }
        else
        {
            orbCountText.text = InventoryManager.instance.totalOrbCount.ToString() + "/99";
        }

        if (InventoryManager.instance.availableOrbsToSpend < 10)
        {
            availableOrbCountText.text = "0" + InventoryManager.instance.availableOrbsToSpend.ToString();
        }
        else
        {
            availableOrbCountText.text = InventoryManager.instance.availableOrbsToSpend.ToString();
        }
    }

    /// <summary>
    /// Shows text only when the magic of the cursor's row is owned (row 0 block, 1 bubble, 2
    /// lightning) and the dot is not unavailable. The description is the skill label's translation
    /// 1, and the second line is translation 0 or, within two seconds of an A press,
    /// visitWizardString. Otherwise both texts are cleared.
    /// </summary>
    void ManageSkillTreeTexts()
    {
        if ((InventoryManager.instance.blockMagic == 1 && skillIndexY == 0) ||
            (InventoryManager.instance.bubbleMagic == 1 && skillIndexY == 1) || 
            (InventoryManager.instance.lightningMagic == 1 && skillIndexY == 2))
        {
            if (skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myState != SkillItem.SkillStates.unavailable)
            {
                skillDescText.text =
                    skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myLabelLocalization.multipleTranslations[1];
                if (skillTreeClickTimer > 0f)
                {
                    enoughOrbText.text = visitWizardString;
                }
                else
                {
                    enoughOrbText.text =
                        skillRows[skillIndexY].horizontalDots[skillIndexX].GetComponent<SkillItem>().myLabelLocalization.multipleTranslations[0];
                }
            }
            else
            {
                skillDescText.text = string.Empty;
                enoughOrbText.text = string.Empty;
            }

        }
        else
        {
            skillDescText.text = string.Empty;
            enoughOrbText.text = string.Empty;
        }
    }

    /// <summary>
    /// For each magic not owned, its tree decorations are made clear and the texts are cleared if
    /// the cursor is on its row; owned magic gets white decorations. It runs at EnterPause, so
    /// changes made while paused show the next time the menu opens.
    /// </summary>
    void CheckSkillTreeMagicUnlocks()
    {
        //Toggle block on or off
        if (InventoryManager.instance.blockMagic == 0)
        {
            for (int i = 0; i < blockSkillTreeToggleable.Length; i++)
            {
                blockSkillTreeToggleable[i].color = Color.clear;
            }

            if (skillIndexY == 0)
            {
                skillDescText.text = string.Empty;
                enoughOrbText.text = string.Empty;
            }
        }
        else
        {
            for (int i = 0; i < blockSkillTreeToggleable.Length; i++)
            {
                blockSkillTreeToggleable[i].color = Color.white;
            }
        }
        if (InventoryManager.instance.bubbleMagic == 0)
        {
            for (int i = 0; i < bubbleSkillTreeToggleable.Length; i++)
            {
                bubbleSkillTreeToggleable[i].color = Color.clear;
            }
            if (skillIndexY == 1)
            {
                skillDescText.text = string.Empty;
                enoughOrbText.text = string.Empty;
            }
            
        }
        else
        {
            for (int i = 0; i < bubbleSkillTreeToggleable.Length; i++)
            {
                bubbleSkillTreeToggleable[i].color = Color.white;
            }
        }
        if (InventoryManager.instance.lightningMagic == 0)
        {
            for (int i = 0; i < lightningSkillTreeToggleable.Length; i++)
            {
                lightningSkillTreeToggleable[i].color = Color.clear;
            }
            
            if (skillIndexY == 2)
            {
                skillDescText.text = string.Empty;
                enoughOrbText.text = string.Empty;
            }
        }
        else
        {
            for (int i = 0; i < lightningSkillTreeToggleable.Length; i++)
            {
                lightningSkillTreeToggleable[i].color = Color.white;
            }
        }
    }

    /// <summary>
    /// Handle kept so OpenBookEvent can stop a previous delay before starting a new one.
    /// </summary>
    Coroutine inputDelayCoroutine;
    float skillTreeClickTimer;

    string visitWizardString;
    bool canUpgradeOrb;
    public Text enoughOrbsForUpgradeText;
    string enoughOrbsForUpgradeString;
    public Color enoughOrbsWhite;
    public Color enoughOrbsGrey;

    bool blockAvailable;
    bool bubbleAvailable;
    bool lightAvailable;

    /// <summary>
    /// True when, for some owned magic, the next tier not yet bought costs no more than
    /// availableOrbsToSpend. Tier n counts only when SaveManager's flags for every lower tier are 1
    /// and its own is 0. Example: block tiers one and two bought, three not, 5 orbs available and a
    /// blockRow[2] cost of 4: the third test passes and the result is true. The result is also
    /// stored in canUpgradeOrb.
    /// </summary>
    public bool CanUnlockOrbUpgrade()
    {
        canUpgradeOrb = false;

        blockAvailable = false;
        bubbleAvailable = false;
        lightAvailable = false;

        if (InventoryManager.instance.blockMagic == 1)
        {
            //At least TIER 1
            if (SaveManager.instance.skillBlockOne == 0 && InventoryManager.instance.availableOrbsToSpend >= blockRow[0].orbCost)
            {
                blockAvailable = true;

            }
            //Or TIER 2
            if (SaveManager.instance.skillBlockOne == 1 && SaveManager.instance.skillBlockTwo == 0 && InventoryManager.instance.availableOrbsToSpend >= blockRow[1].orbCost)
            {
                blockAvailable = true;

            }
            //Or TIER 3
            if (SaveManager.instance.skillBlockOne == 1 && SaveManager.instance.skillBlockTwo == 1 && SaveManager.instance.skillBlockThree == 0 &&
                InventoryManager.instance.availableOrbsToSpend >= blockRow[2].orbCost)
            {
                blockAvailable = true;

            }
            //Or TIER 4
            if (SaveManager.instance.skillBlockOne == 1 && SaveManager.instance.skillBlockTwo == 1 && SaveManager.instance.skillBlockThree == 1 && 
                SaveManager.instance.skillBlockFour == 0 && InventoryManager.instance.availableOrbsToSpend >= blockRow[3].orbCost)
            {
                blockAvailable = true;
            }
        }
        if (InventoryManager.instance.bubbleMagic == 1)
        {
            //At least TIER 1
            if (SaveManager.instance.skillBubbleOne == 0 && InventoryManager.instance.availableOrbsToSpend >= bubbleRow[0].orbCost)
            {
                bubbleAvailable = true;

            }
            //Or TIER 2
            if (SaveManager.instance.skillBubbleOne == 1 && SaveManager.instance.skillBubbleTwo == 0 && InventoryManager.instance.availableOrbsToSpend >= bubbleRow[1].orbCost)
            {
                bubbleAvailable = true;

            }
            //Or TIER 3
            if (SaveManager.instance.skillBubbleOne == 1 && SaveManager.instance.skillBubbleTwo == 1 && SaveManager.instance.skillBubbleThree == 0 && 
                InventoryManager.instance.availableOrbsToSpend >= bubbleRow[2].orbCost)
            {
                bubbleAvailable = true;

            }
            //Or TIER 4
            if (SaveManager.instance.skillBubbleOne == 1 && SaveManager.instance.skillBubbleTwo == 1 && SaveManager.instance.skillBubbleThree == 1 && 
                SaveManager.instance.skillBubbleFour == 0 && InventoryManager.instance.availableOrbsToSpend >= bubbleRow[3].orbCost)
            {
                bubbleAvailable = true;
            }
        }
        if (InventoryManager.instance.lightningMagic == 1)
        {
            //At least TIER 1
            if (SaveManager.instance.skillLightningOne == 0 && InventoryManager.instance.availableOrbsToSpend >= lightningRow[0].orbCost)
            {
                lightAvailable = true;
            }
            //Or TIER 2
            if (SaveManager.instance.skillLightningOne == 1 && SaveManager.instance.skillLightningTwo == 0 && InventoryManager.instance.availableOrbsToSpend >= lightningRow[1].orbCost)
            {
                lightAvailable = true;
            }
            //Or TIER 3
            if (SaveManager.instance.skillLightningOne == 1 && SaveManager.instance.skillLightningTwo == 1 && SaveManager.instance.skillLightningThree == 0 
                && InventoryManager.instance.availableOrbsToSpend >= lightningRow[2].orbCost)
            {
                lightAvailable = true;

            }
            //Or TIER 4
            if (SaveManager.instance.skillLightningOne == 1 && SaveManager.instance.skillLightningTwo == 1 && SaveManager.instance.skillLightningThree == 1 
                && SaveManager.instance.skillLightningFour == 0 && InventoryManager.instance.availableOrbsToSpend >= lightningRow[3].orbCost)
            {
                lightAvailable = true;
            }
        }
        // Any one of the three magics being upgradable is enough.
        if (blockAvailable || bubbleAvailable || lightAvailable)
        {
            canUpgradeOrb = true;
        }
        return canUpgradeOrb;
    }

    /// <summary>
    /// Formats InventoryManager's gameplayTimer as hh:mm:ss with leading zeros. 3725 s gives 5 s,
    /// 62 % 60 = 2 min and 1 h, so 01:02:05. Hours wrap at 24, so 90000 s (25 h) shows as 01:00:00.
    /// </summary>
    void CalculateGameplayTime()
    {
        float time = InventoryManager.instance.gameplayTimer;

        int seconds = (int)(time % 60);
        int minutes = (int)(time / 60) % 60;
        int hours = (int)(time / 3600) % 24;

        string h;
        if (hours < 10)
        {
            h = "0" + hours.ToString();
        }
        else
        {
            h = hours.ToString();
        }

        string m;
        if (minutes < 10)
        {
            m = "0" + minutes.ToString();
        }
        else
        {
            m = minutes.ToString();
        }

        string s;
        if (seconds < 10)
        {
            s = "0" + seconds.ToString();
        }
        else
        {
            s = seconds.ToString();
        }

        gameplayTimerText.text = h + ":" + m + ":" + s;
    }

    void CheckSkillCrosses()
    {
    }

    /// <summary>
    /// Rebuilds every skill state from owned magic and bought tiers. All skills start visible and
    /// unavailable; owned magic colors its base frame and icon and makes tier one locked, while
    /// unowned magic hides its whole row. Each bought tier n marks n unlocked, n + 1 locked and n -
    /// 1 noRefund, and later checks overwrite earlier ones.
    /// </summary>
    public void ChangeUnlockStatus()
    {
        for (int i = 0; i < allSkills.Count; i++)
        {
            allSkills[i].GetComponent<Image>().enabled = true;
            allSkills[i].myState = SkillItem.SkillStates.unavailable;
        }

        if (InventoryManager.instance.blockMagic == 1)
        {
            baseMagicFrames[0].sprite = baseMagicColorFrame;
            baseMagicIcons[0].sprite = baseMagicColorIcons[0];
            blockRow[0].myState = SkillItem.SkillStates.locked;
            Debug.Log("unlocked first block");
        }
        else
        {
            for (int i = 0; i < blockRow.Count; i++)
            {
                blockRow[i].GetComponent<Image>().enabled = false;
            }
        }
        // Tier flags here come from InventoryManager, while CanUnlockOrbUpgrade reads
        // SaveManager's. Example: block tiers one and two bought ends as [noRefund, unlocked,
        // locked, unavailable].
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

        // Same pattern for bubble, at index 1 of the base frames and icons.
        if (InventoryManager.instance.bubbleMagic == 1)
        {
            baseMagicFrames[1].sprite = baseMagicColorFrame;
            baseMagicIcons[1].sprite = baseMagicColorIcons[1];
            bubbleRow[0].myState = SkillItem.SkillStates.locked;
        }
        else
        {
            for (int i = 0; i < bubbleRow.Count; i++)
            {
                bubbleRow[i].GetComponent<Image>().enabled = false;
            }
        }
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

        // Same pattern for lightning, at index 2.
        if (InventoryManager.instance.lightningMagic == 1)
        {
            baseMagicFrames[2].sprite = baseMagicColorFrame;
            baseMagicIcons[2].sprite = baseMagicColorIcons[2];
            lightningRow[0].myState = SkillItem.SkillStates.locked;
        }
        else
        {
            for (int i = 0; i < lightningRow.Count; i++)
            {
                lightningRow[i].GetComponent<Image>().enabled = false;
            }
        }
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
    }

    /// <summary>
    /// Sets each world sound's AudioSource to the sound effect volume; each of those objects needs
    /// an AudioSource.
    /// </summary>
    public void WorldSoundVolume()
    {
        for (int i = 0; i < allworldSounds.Length; i++)
        {
            allworldSounds[i].GetComponent<AudioSource>().volume = SettingsManager.instance.soundEffectVolume;
        }
    }

    /// <summary>
    /// Grants achievements on exact counts: the first needs keys, petals and spendable tears each
    /// equal to 3, and the second needs 28 tears and 12 petals, so higher counts do not match. The
    /// third compares CalculateSecretPercentage's text exactly with "100%".
    /// </summary>
    public void CollectibleAchievementCheck()
    {
        if(InventoryManager.instance.keys == 3 && InventoryManager.instance.petals == 3 &&
            InventoryManager.instance.availableTearsToSpend == 3)
        {
            PlatformScript.instance.RewardAchievement("TenOrbsPetalsTears");
        }
        if(InventoryManager.instance.availableTearsToSpend == 28 && 
            InventoryManager.instance.petals == 12)
        {
            PlatformScript.instance.RewardAchievement("AllPetalsTears");
        }
        
        string percentage = CalculateSecretPercentage.CalculatePercentage(completionistData);
        Debug.Log("Total percentage is: " + percentage);
        if (percentage == "100%") 
        {
            PlatformScript.instance.RewardAchievement("HundredPercentageAllAreas");
        }
    }

    /// <summary>
    /// Whole-world completion, using the same four passes as MapPercentageOnSelectedArea summed
    /// over all sixteen areas; dungeon two and three again have no checkpoint pass. The locals hide
    /// the fields of the same names, so the per-area lists are left untouched. Returns the floored
    /// percentage as a float.
    /// </summary>
    public float CountTotalPercentage()
    {
        List<int> currentSecrets = new List<int>();
        List<int> maxSecrets = new List<int>();
        // Town lists first; the areas then follow in the index order of MarkSelectedArea.
        for (int i = 0; i < completionistData.townMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.townMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.townMapPieces[i])
                {
                    currentSecrets.Add(completionistData.townMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.townCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.townCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.townCollectibles[i])
                {
                    currentSecrets.Add(completionistData.townCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.townItems.Count; i++)
        {
            maxSecrets.Add(completionistData.townItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.townItems[i])
                {
                    currentSecrets.Add(completionistData.townItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.townCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.townCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.townCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.townCheckpoints[i]);
                }
            }
        }
        // Garden lists.
        for (int i = 0; i < completionistData.gardenMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.gardenMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.gardenMapPieces[i])
                {
                    currentSecrets.Add(completionistData.gardenMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.gardenCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.gardenCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.gardenCollectibles[i])
                {
                    currentSecrets.Add(completionistData.gardenCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.gardenItems.Count; i++)
        {
            maxSecrets.Add(completionistData.gardenItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.gardenItems[i])
                {
                    currentSecrets.Add(completionistData.gardenItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.gardenCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.gardenCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.gardenCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.gardenCheckpoints[i]);
                }
            }
        }
        // Dungeon-one lists.
        for (int i = 0; i < completionistData.dungeonOneMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonOneMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.dungeonOneMapPieces[i])
                {
                    currentSecrets.Add(completionistData.dungeonOneMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.dungeonOneCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonOneCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonOneCollectibles[i])
                {
                    currentSecrets.Add(completionistData.dungeonOneCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.dungeonOneItems.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonOneItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonOneItems[i])
                {
                    currentSecrets.Add(completionistData.dungeonOneItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.dungeonOneCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonOneCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.dungeonOneCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.dungeonOneCheckpoints[i]);
                }
            }
        }

        // Bridge lists.
        for (int i = 0; i < completionistData.bridgeMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.bridgeMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.bridgeMapPieces[i])
                {
                    currentSecrets.Add(completionistData.bridgeMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.bridgeCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.bridgeCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.bridgeCollectibles[i])
                {
                    currentSecrets.Add(completionistData.bridgeCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.bridgeItems.Count; i++)
        {
            maxSecrets.Add(completionistData.bridgeItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.bridgeItems[i])
                {
                    currentSecrets.Add(completionistData.bridgeItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.bridgeCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.bridgeCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.bridgeCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.bridgeCheckpoints[i]);
                }
            }
        }

        // Tower lists.
        for (int i = 0; i < completionistData.towerMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.towerMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.towerMapPieces[i])
                {
                    currentSecrets.Add(completionistData.towerMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.towerCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.towerCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.towerCollectibles[i])
                {
                    currentSecrets.Add(completionistData.towerCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.towerItems.Count; i++)
        {
            maxSecrets.Add(completionistData.towerItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.towerItems[i])
                {
                    currentSecrets.Add(completionistData.towerItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.towerCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.towerCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.towerCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.towerCheckpoints[i]);
                }
            }
        }

        // Central lists.
        for (int i = 0; i < completionistData.centralMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.centralMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.centralMapPieces[i])
                {
                    currentSecrets.Add(completionistData.centralMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.centralCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.centralCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.centralCollectibles[i])
                {
                    currentSecrets.Add(completionistData.centralCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.centralItems.Count; i++)
        {
            maxSecrets.Add(completionistData.centralItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.centralItems[i])
                {
                    currentSecrets.Add(completionistData.centralItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.centralCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.centralCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.centralCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.centralCheckpoints[i]);
                }
            }
        }

        // Farm lists.
        for (int i = 0; i < completionistData.farmMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.farmMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.farmMapPieces[i])
                {
                    currentSecrets.Add(completionistData.farmMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.farmCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.farmCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.farmCollectibles[i])
                {
                    currentSecrets.Add(completionistData.farmCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.farmItems.Count; i++)
        {
            maxSecrets.Add(completionistData.farmItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.farmItems[i])
                {
                    currentSecrets.Add(completionistData.farmItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.farmCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.farmCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.farmCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.farmCheckpoints[i]);
                }
            }
        }

        // Dungeon-two lists, with no checkpoint pass.
        for (int i = 0; i < completionistData.dungeonTwoMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonTwoMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.dungeonTwoMapPieces[i])
                {
                    currentSecrets.Add(completionistData.dungeonTwoMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.dungeonTwoCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonTwoCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonTwoCollectibles[i])
                {
                    currentSecrets.Add(completionistData.dungeonTwoCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.dungeonTwoItems.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonTwoItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonTwoItems[i])
                {
                    currentSecrets.Add(completionistData.dungeonTwoItems[i]);
                }
            }
        }

        // Dungeon-three lists, with no checkpoint pass.
        for (int i = 0; i < completionistData.dungeonThreeMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonThreeMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.dungeonThreeMapPieces[i])
                {
                    currentSecrets.Add(completionistData.dungeonThreeMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.dungeonThreeCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonThreeCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonThreeCollectibles[i])
                {
                    currentSecrets.Add(completionistData.dungeonThreeCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.dungeonThreeItems.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonThreeItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonThreeItems[i])
                {
                    currentSecrets.Add(completionistData.dungeonThreeItems[i]);
                }
            }
        }

        // Valley lists.
        for (int i = 0; i < completionistData.valleyMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.valleyMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.valleyMapPieces[i])
                {
                    currentSecrets.Add(completionistData.valleyMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.valleyCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.valleyCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.valleyCollectibles[i])
                {
                    currentSecrets.Add(completionistData.valleyCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.valleyItems.Count; i++)
        {
            maxSecrets.Add(completionistData.valleyItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.valleyItems[i])
                {
                    currentSecrets.Add(completionistData.valleyItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.valleyCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.valleyCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.valleyCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.valleyCheckpoints[i]);
                }
            }
        }

        // Catacombs lists.
        for (int i = 0; i < completionistData.catacombsMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.catacombsMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.catacombsMapPieces[i])
                {
                    currentSecrets.Add(completionistData.catacombsMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.catacombsCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.catacombsCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.catacombsCollectibles[i])
                {
                    currentSecrets.Add(completionistData.catacombsCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.catacombsItems.Count; i++)
        {
            maxSecrets.Add(completionistData.catacombsItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.catacombsItems[i])
                {
                    currentSecrets.Add(completionistData.catacombsItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.catacombsCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.catacombsCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.catacombsCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.catacombsCheckpoints[i]);
                }
            }
        }

        // Dungeon-four lists.
        for (int i = 0; i < completionistData.dungeonFourMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonFourMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.dungeonFourMapPieces[i])
                {
                    currentSecrets.Add(completionistData.dungeonFourMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.dungeonFourCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonFourCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonFourCollectibles[i])
                {
                    currentSecrets.Add(completionistData.dungeonFourCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.dungeonFourItems.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonFourItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.dungeonFourItems[i])
                {
                    currentSecrets.Add(completionistData.dungeonFourItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.dungeonFourCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.dungeonFourCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.dungeonFourCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.dungeonFourCheckpoints[i]);
                }
            }
        }

        // Mire lists.
        for (int i = 0; i < completionistData.mireMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.mireMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.mireMapPieces[i])
                {
                    currentSecrets.Add(completionistData.mireMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.mireCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.mireCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.mireCollectibles[i])
                {
                    currentSecrets.Add(completionistData.mireCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.mireItems.Count; i++)
        {
            maxSecrets.Add(completionistData.mireItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.mireItems[i])
                {
                    currentSecrets.Add(completionistData.mireItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.mireCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.mireCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.mireCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.mireCheckpoints[i]);
                }
            }
        }

        // Fortress lists.
        for (int i = 0; i < completionistData.fortressMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.fortressMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.fortressMapPieces[i])
                {
                    currentSecrets.Add(completionistData.fortressMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.fortressCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.fortressCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.fortressCollectibles[i])
                {
                    currentSecrets.Add(completionistData.fortressCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.fortressItems.Count; i++)
        {
            maxSecrets.Add(completionistData.fortressItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.fortressItems[i])
                {
                    currentSecrets.Add(completionistData.fortressItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.fortressCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.fortressCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.fortressCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.fortressCheckpoints[i]);
                }
            }
        }

        // Village lists.
        for (int i = 0; i < completionistData.villageMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.villageMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.villageMapPieces[i])
                {
                    currentSecrets.Add(completionistData.villageMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.villageCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.villageCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.villageCollectibles[i])
                {
                    currentSecrets.Add(completionistData.villageCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.villageItems.Count; i++)
        {
            maxSecrets.Add(completionistData.villageItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.villageItems[i])
                {
                    currentSecrets.Add(completionistData.villageItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.villageCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.villageCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.villageCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.villageCheckpoints[i]);
                }
            }
        }

        // Mountains lists, the last area.
        for (int i = 0; i < completionistData.mountainsMapPieces.Count; i++)
        {
            maxSecrets.Add(completionistData.mountainsMapPieces[i]);

            for (int j = 0; j < SaveManager.instance.visibleMapPieces.Count; j++)
            {
                if (SaveManager.instance.visibleMapPieces[j] == completionistData.mountainsMapPieces[i])
                {
                    currentSecrets.Add(completionistData.mountainsMapPieces[i]);
                }
            }
        }

        for (int i = 0; i < completionistData.mountainsCollectibles.Count; i++)
        {
            maxSecrets.Add(completionistData.mountainsCollectibles[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.mountainsCollectibles[i])
                {
                    currentSecrets.Add(completionistData.mountainsCollectibles[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.mountainsItems.Count; i++)
        {
            maxSecrets.Add(completionistData.mountainsItems[i]);
            for (int j = 0; j < SaveManager.instance.collectedItems.Count; j++)
            {
                if (SaveManager.instance.collectedItems[j] == completionistData.mountainsItems[i])
                {
                    currentSecrets.Add(completionistData.mountainsItems[i]);
                }
            }
        }
        for (int i = 0; i < completionistData.mountainsCheckpoints.Count; i++)
        {
            maxSecrets.Add(completionistData.mountainsCheckpoints[i]);
            for (int j = 0; j < SaveManager.instance.warpableCheckpoints.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[j] == completionistData.mountainsCheckpoints[i])
                {
                    currentSecrets.Add(completionistData.mountainsCheckpoints[i]);
                }
            }
        }
        // Example: 200 ids tracked and 150 found gives 100 / 200 = 0.5, times 150 = 75. Duplicate
        // save entries add to the found count here too.
        float max = maxSecrets.Count;
        float equalPart = 100f / max;
        float result = equalPart * (currentSecrets.Count);
        return Mathf.FloorToInt(result);
    }
}
