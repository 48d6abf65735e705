/*
 * Runs the checkpoint popup and the warp map. A checkpoint calls CheckStatusOnWarp, which shows
 * the popup and sets warpState to menu; Update then sends each frame's input to NavigatingMenu or
 * NavigateMap according to that state. In the menu the player saves, spends a tear to make the
 * checkpoint warpable, or, if it is already warpable and the map item is held, opens the map
 * through EnterMap. The map borrows PauseManager's map node and moves a marker over the sorted
 * warp icons; on confirm, WarpToPosition writes the chosen CheckPointData into SaveManager and
 * loads its scene. Each way out of the menu or the map goes through LeaveMenu, which resets the
 * shared cursor, icon list and state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;

[System.Serializable]
public class CheckPointData
{
    public int checkpointId;

    public Vector2 cameraPosition;
    public Vector2 playerPosition;

    /// <summary>
    /// Compared with the active scene's name to pick the entries the editor gizmos draw, and passed
    /// to SceneManager.LoadScene on warp.
    /// </summary>
    public string sceneName;
    /// <summary>
    /// areaIndexInt is handed to PauseManager.selectedAreaIndex and areaIndexId to
    /// TranslationsManager.FindOutput for the area label.
    /// </summary>
    public int areaIndexInt;
    public string areaIndexId;

    public int xPosInList;
    /// <summary>
    /// During WarpToPosition each parallax pair is split into separate x and y fields on
    /// SaveManager.
    /// </summary>
    public Vector2 parallaxPosition;

    public Vector2 secondParallaxPosition;
    public Vector2 thirdParallaxPosition;
    public Vector2 fourthParallaxPosition;
    public Vector2 fifthParallaxPosition;

    // to keep track of the checkpoints more easily
    public string description;
}

public class CheckpointWarpManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recent instance to wake overwrites it.
    /// </summary>
    public static CheckpointWarpManager instance;

    /// <summary>
    /// Rewired action ids copied from InputManager in Start; verticalInt drives the menu and
    /// horizontalInt drives the map.
    /// </summary>
    Rewired.Player rewiredPlayer;
    int verticalInt;
    int jumpInt;
    int horizontalInt;
    int backInt;
    int yBtnInt;

    public enum WarpStates
    {
        none, menu, map, warping
    }

    InputManager inputMng;

    /// <summary>
    /// Counts down by Time.deltaTime every frame and may go negative. Navigation needs it below
    /// zero, so a held stick moves one step per 0.1 s in the menu and per 0.2 s on the map.
    /// </summary>
    float inputDelay;

    public Color debugColorForRoomsInArea;
    public Color debugColorForPlayerInArea;

    public CheckPointData[] checkPointDatas;

    [Space]
    public GameObject parentNode;

    public GameObject popupNode;
    public GameObject warpMapNode;

    /// <summary>
    /// The menu and map states choose which handler Update calls; none and warping run neither.
    /// </summary>
    public WarpStates warpState;

    /// <summary>
    /// Off-screen local position used to hide the popup and the warp map; Vector2.zero shows them.
    /// </summary>
    Vector2 awayPos = new Vector2(0, 720f);

    [Header("Map")]
    public List<Image> availableWarpCheckpoints = new List<Image>();

    [Space]
    public bool warpableActiveCheckpoint;
    public CheckpointScript activeCheckpoint;

    /// <summary>
    /// Popups appear only when this is at or below zero. Each rejected press sets it back to 1, so
    /// a message shows only after a full second without another rejected press.
    /// </summary>
    float popupDelay;

    [HideInInspector]
    public bool inWarpMenu;

    [Header("String ID's")]
    public string saveString;
    public string transformToWarpString;
    public string warpString;

    [Space]
    public Text[] allTexts;

    public Text saveText;
    public Text warpText;

    public Text selectedAreaText;
    public Text secretAreaText;

    LabelLocalization myLabel;

    public GameObject navigationMarker;

    public GameObject legendPanel;
    public GameObject assistLegendPanel;

    Vector3 legendOutPos = new Vector3(0, 360f, 1f);
    Vector3 legendInPos = new Vector3(0, 0f, 1f);

    public Text legendCoordinateText;
    public Text legendAssistCoordinateText;

    [Header("Audio Files")]
    public AudioFiles warping;
    public AudioFiles droppingTears;

    /// <summary>
    /// Shared cursor: in the menu it is the highlighted entry of allTexts (0 save, 1 warp); on the
    /// map it is the selected icon. EnterMap and LeaveMenu reset it between modes.
    /// </summary>
    int index;

    /// <summary>
    /// Id of the checkpoint that opened the popup, used by EnterMap to start the cursor on that
    /// checkpoint's own icon.
    /// </summary>
    int currentCheckpointId;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        inputMng = InputManager.instance;
        // Requires InputManager.instance to be assigned by the time Start runs.
        rewiredPlayer = inputMng.rewiredPlayer;

        verticalInt = inputMng.verticalInt;
        horizontalInt = inputMng.horizontalInt;

        jumpInt = inputMng.aButton;

        backInt = inputMng.bButton;

        yBtnInt = inputMng.yButton;

        myLabel = GetComponent<LabelLocalization>();
    }

    /// <summary>
    /// Labels option 1 with multipleTranslations[1] if id is already in
    /// SaveManager.warpableCheckpoints, otherwise with [0]. It then puts the player in the menu
    /// state and moves the popup on screen.
    /// </summary>
    public void CheckStatusOnWarp(int id, CheckpointScript cs)
    {
        activeCheckpoint = cs;

        if (SaveManager.instance.warpableCheckpoints.Contains(id))
        {
            warpText.text = myLabel.multipleTranslations[1];
            warpableActiveCheckpoint = true;
        }
        else
        {
            warpText.text = myLabel.multipleTranslations[0];
            warpableActiveCheckpoint = false;
        }

        warpState = WarpStates.menu;
        pl_States.instance.ChangeState(pl_States.ZoeStates.menu);

        popupNode.transform.localPosition = Vector2.zero;
        currentCheckpointId = id;
    }

    // Update is called once per frame
    void Update()
    {
        inputDelay -= Time.deltaTime;
        popupDelay -= Time.deltaTime;

        switch (warpState)
        {
            case WarpStates.menu:
                NavigatingMenu();
                break;

            case WarpStates.map:
                NavigateMap();
                break;
        }
    }

    void NavigateMap()
    {
        inWarpMenu = true;

        var jumpBtn = rewiredPlayer.GetButtonDown(jumpInt);
        var bBtn = rewiredPlayer.GetButtonDown(backInt);
        var yBtn = rewiredPlayer.GetButton(yBtnInt);

        // The map cursor follows the horizontal axis: a positive value moves to the next icon in
        // the sorted list and a negative value to the previous one, clamped at both ends.
        var vertical = rewiredPlayer.GetAxis(horizontalInt);

        if (vertical > 0 && inputDelay < 0 && index < availableWarpCheckpoints.Count - 1)
        {
            inputDelay = 0.2f;

            index++;
        }

        if (vertical < 0 && inputDelay < 0 && index > 0)
        {
            inputDelay = 0.2f;

            index--;
        }

        navigationMarker.transform.localPosition = availableWarpCheckpoints[index].transform.localPosition;

        GetAreaText();

        if (bBtn)
        {
            inWarpMenu = false;

            // Returns PauseManager's map node to hierarchyMapNode, undoing the reparent done in
            // EnterMap.
            PauseManager.instance.myMapNode.transform.parent = PauseManager.instance.hierarchyMapNode.transform;
            PauseManager.instance.myMapNode.transform.localPosition = Vector3.zero;

            StartCoroutine(LeaveMenu(0.1f));
        }

        if (jumpBtn)
        {
            PauseManager.instance.myMapNode.transform.parent = PauseManager.instance.hierarchyMapNode.transform;
            PauseManager.instance.myMapNode.transform.localPosition = Vector3.zero;

            warpState = WarpStates.warping;

            // The destination id is read here, before LeaveMenu clears availableWarpCheckpoints.
            // LeaveMenu runs up to its first yield at once, so warpState goes from warping to none
            // in this same frame. Its 5.1 s wait delays the return to navigating well past the 1.5
            // s WarpToPosition waits before loading the scene.
            StartCoroutine(WarpToPosition(availableWarpCheckpoints[index].GetComponent<MapPiece>().checkpointId));
            StartCoroutine(LeaveMenu(5.1f));
        }

        // Both legend texts are refreshed every frame, whichever panel is shown.
        legendCoordinateText.text = PauseManager.instance.currentCoordinate;
        legendAssistCoordinateText.text = PauseManager.instance.currentCoordinate;

        // Holding Y slides in the normal legend when assistItemOnMap is 0 and the assist legend
        // otherwise; releasing Y moves both back to legendOutPos.
        if (yBtn)
        {
            if (SystemSaveSettings.instance.assistItemOnMap == 0)
                legendPanel.transform.localPosition = legendInPos;
            else
                assistLegendPanel.transform.localPosition = legendInPos;
        }
        else
        {
            legendPanel.transform.localPosition = legendOutPos;
            assistLegendPanel.transform.localPosition = legendOutPos;
        }
    }

    /// <summary>
    /// Finds the CheckPointData whose checkpointId matches the selected icon's MapPiece, then shows
    /// that entry's translated area name and the map percentage for its area. With no match, both
    /// texts keep what they showed before. NavigateMap calls this every frame.
    /// </summary>
    void GetAreaText()
    {
        MapPiece mp = availableWarpCheckpoints[index].GetComponent<MapPiece>();

        for (int i = 0; i < checkPointDatas.Length; i++)
        {
            if (mp.checkpointId == checkPointDatas[i].checkpointId)
            {
                string t = TranslationsManager.instance.FindOutput(checkPointDatas[i].areaIndexId);
                selectedAreaText.text = t;

                PauseManager.instance.selectedAreaIndex = checkPointDatas[i].areaIndexInt;
                secretAreaText.text = PauseManager.instance.MapPercentageOnSelectedArea();
            }
        }
    }

    /// <summary>
    /// Index 0 saves at activeCheckpoint and closes the popup. Index 1 either buys warp status for
    /// a tear or opens the warp map. A positive vertical value moves the cursor up (index down) and
    /// a negative one moves it down, clamped to allTexts.
    /// </summary>
    void NavigatingMenu()
    {
        var vertical = rewiredPlayer.GetAxis(verticalInt);

        var jumpBtn = rewiredPlayer.GetButtonDown(jumpInt);
        var bBtn = rewiredPlayer.GetButtonDown(backInt);
        var yBtn = rewiredPlayer.GetButton(yBtnInt);

        // All texts are greyed and then the one at index is turned white, so only the current
        // option stands out.
        for (int i = 0; i < allTexts.Length; i++)
        {
            allTexts[i].color = Color.grey;
        }

        allTexts[index].color = Color.white;

        if (vertical > 0 && inputDelay < 0 && index > 0)
        {
            index--;

            inputDelay = 0.1f;
        }

        if (vertical < 0 && inputDelay < 0 && index < (allTexts.Length - 1))
        {
            index++;

            inputDelay = 0.1f;
        }

        // Save function
        if (jumpBtn && index == 0)
        {
            activeCheckpoint.SaveCheckPoint();
            StartCoroutine(LeaveMenu(0.1f));
        }

        legendCoordinateText.text = PauseManager.instance.currentCoordinate;
        legendAssistCoordinateText.text = PauseManager.instance.currentCoordinate;

        // Changing save point to warp point
        if (jumpBtn && index == 1 && warpableActiveCheckpoint == false && inputDelay < 0 && InventoryManager.instance.availableTearsToSpend > 0)
        {
            warpText.text = myLabel.multipleTranslations[1];
            warpableActiveCheckpoint = true;

            // Setting inputDelay here stops the same press from also reaching the open-map branch
            // below, which now sees warpableActiveCheckpoint as true but needs inputDelay below
            // zero.
            inputDelay = 0.1f;

            // Spends one tear and copies the new count into SaveManager. The checkpoint id is
            // added to the warpable list before SetUpNewWarpPoint rebuilds the icons from that
            // list.
            InventoryManager.instance.availableTearsToSpend--;
            SaveManager.instance.availableTearsToSpend = InventoryManager.instance.availableTearsToSpend;

            SaveManager.instance.warpableCheckpoints.Add(activeCheckpoint.checkpointId);

            PauseManager.instance.CollectibleAchievementCheck();

            popupDelay = 1;

            SetUpNewWarpPoint(true);
        }
        else if (jumpBtn && index == 1 && warpableActiveCheckpoint == false && inputDelay < 0 && InventoryManager.instance.availableTearsToSpend == 0)
        {
            if (popupDelay <= 0)
                InfoPopup.instance.ShowMessage("InfoPopup_TearNone", 2f, 1);

            popupDelay = 1;
        }

        // Opening the map needs invMap equal to 1. With 0 a popup explains why; any other value
        // does nothing.
        if (jumpBtn && index == 1 && warpableActiveCheckpoint == true && inputDelay < 0 && InventoryManager.instance.invMap == 1)
        {
            inputDelay = 0.1f;

            // Fills availableWarpCheckpoints without converting the checkpoint again, since
            // EnterMap searches that list.
            SetUpNewWarpPoint(false);

            EnterMap();
        }
        else if (jumpBtn && index == 1 && warpableActiveCheckpoint == true && inputDelay < 0 && InventoryManager.instance.invMap == 0)
        {
            if (popupDelay <= 0)
                InfoPopup.instance.ShowMessage("InfoPopup_NoMap", 2f, 1);

            popupDelay = 1;
        }

        if (bBtn)
        {
            StartCoroutine(LeaveMenu(0.1f));
        }
    }

    /// <summary>
    /// Optionally turns activeCheckpoint into a warp point, then rebuilds the icon list from each
    /// checkpoint map piece whose id is in SaveManager.warpableCheckpoints, switching each matched
    /// piece to its winged icon. A warpable id with no map piece is skipped, and an id listed twice
    /// adds its icon twice.
    /// </summary>
    void SetUpNewWarpPoint(bool changeWarp)
    {
        if (changeWarp)
            activeCheckpoint.ChangeToWarp(true);

        // Built afresh, so a second call before LeaveMenu (transforming, then choosing Warp)
        // lists each warp icon once.
        availableWarpCheckpoints.Clear();
        for (int i = 0; i < SaveManager.instance.warpableCheckpoints.Count; i++)
        {
            for (int j = 0; j < PauseManager.instance.checkpointMapList.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[i] == PauseManager.instance.checkpointMapList[j].checkpointId)
                {
                    availableWarpCheckpoints.Add(PauseManager.instance.checkpointMapList[j].GetComponent<Image>());

                    // The lambda parameter reuses the field's name but stands for one Image.
                    // Because OrderBy is stable, sorting after every add ends in the same order as
                    // a single sort at the end.
                    availableWarpCheckpoints = availableWarpCheckpoints
                        .OrderBy(availableWarpCheckpoints => GridRanking(availableWarpCheckpoints.transform.position)).ToList();

                    PauseManager.instance.checkpointMapList[j].ChangeToWingedIcon();
                }
            }
        }
    }

    /// <summary>
    /// Sort key for map icons. For x = 2 and y = 5 it gives 1002 * 1000 + 995 = 1002995; for x = 2
    /// and y = 8 it gives 1002992, so the higher icon comes first. Icons therefore run left to
    /// right by x, and top to bottom for equal x, as long as y values differ by less than 1000.
    /// </summary>
    float GridRanking(Vector2 pos)
    {
        return (1000f + pos.x) * 1000f + (1000f - pos.y);
    }

    // This is the version when not declaring it as the current checkpoint
    public void SetUpNewWarpPoint(bool changeWarp, CheckpointScript thisCheckpoint)
    {
        // Converts thisCheckpoint rather than activeCheckpoint. The list is not cleared first, so
        // matches are appended to whatever it already holds.
        if (changeWarp)
            thisCheckpoint.ChangeToWarp(true);

        for (int i = 0; i < SaveManager.instance.warpableCheckpoints.Count; i++)
        {
            for (int j = 0; j < PauseManager.instance.checkpointMapList.Count; j++)
            {
                if (SaveManager.instance.warpableCheckpoints[i] == PauseManager.instance.checkpointMapList[j].checkpointId)
                {
                    availableWarpCheckpoints.Add(PauseManager.instance.checkpointMapList[j].GetComponent<Image>());

                    availableWarpCheckpoints = availableWarpCheckpoints
                        .OrderBy(availableWarpCheckpoints => GridRanking(availableWarpCheckpoints.transform.position)).ToList();

                    PauseManager.instance.checkpointMapList[j].ChangeToWingedIcon();
                }
            }
        }
    }

    /// <summary>
    /// Hides the popup and parents PauseManager's map node under warpMapNode at its origin. The
    /// marker is made the last sibling so it draws over the icons, and the map is shown. The cursor
    /// starts on the icon of the checkpoint that opened the menu, or on the first icon if that
    /// checkpoint has none.
    /// </summary>
    void EnterMap()
    {
        warpState = WarpStates.map;

        for (int i = 0; i < allTexts.Length; i++)
        {
            allTexts[i].color = Color.grey;
        }

        index = 0;

        popupNode.transform.localPosition = awayPos;

        PauseManager.instance.myMapNode.transform.parent = warpMapNode.transform;
        PauseManager.instance.myMapNode.transform.localPosition = Vector3.zero;

        PauseManager.instance.ExclamationCheck();
        navigationMarker.transform.SetAsLastSibling();

        warpMapNode.transform.localPosition = Vector2.zero;

        for (int i = 0; i < availableWarpCheckpoints.Count; i++)
        {
            if (availableWarpCheckpoints[i].GetComponent<MapPiece>().checkpointId == currentCheckpointId)
            {
                index = i;
            }
        }
    }

    /// <summary>
    /// Everything before the yield runs as soon as StartCoroutine is called: options greyed, icon
    /// list cleared, state set to none, cursor reset to 0, both panels moved to awayPos and
    /// activeCheckpoint dropped. Only the player's return to the navigating state waits for
    /// waitTime.
    /// </summary>
    IEnumerator LeaveMenu(float waitTime)
    {
        for (int i = 0; i < allTexts.Length; i++)
        {
            allTexts[i].color = Color.grey;
        }

        availableWarpCheckpoints.Clear();

        warpState = WarpStates.none;

        index = 0;

        popupNode.transform.localPosition = awayPos;
        warpMapNode.transform.localPosition = awayPos;

        activeCheckpoint = null;

        yield return new WaitForSeconds(waitTime);

        pl_States.instance.ChangeState(pl_States.ZoeStates.navigating);
    }

    /// <summary>
    /// myIndex is a checkpoint id, not a list position. After the fade the player gets full health,
    /// and the matching CheckPointData's positions, scene and id are copied into SaveManager before
    /// that scene loads.
    /// </summary>
    IEnumerator WarpToPosition(int myIndex)
    {
        SaveManager.instance.Save();

        // Audio stuff 
        FadeDownAudio();
        pl_States.instance.gameObject.GetComponent<Animator>().SetTrigger("Warp");
        SoundEffectManager.instance.PlaySound(warping, SettingsManager.instance.soundEffectVolume);

        // We're resetting the assist items location here, in case we came from a location with it
        SaveManager.instance.assistArea = string.Empty;

        // Waiting for the animation to play
        yield return new WaitForSeconds(0.3f);

        // Fading out
        StartCoroutine(FadeManager.instance.FadeToBlack());
        yield return new WaitForSeconds(1.2f);

        SaveManager.instance.domkyrkanTimer = 0;

        pl_Health.instance.healthValue = pl_Health.instance.maxHealthValue;
        SaveManager.instance.currentHealth = pl_Health.instance.healthValue;

        for (int i = 0; i < checkPointDatas.Length; i++)
        {
            if (myIndex == checkPointDatas[i].checkpointId)
            {
                SaveManager.instance.playerStartX = checkPointDatas[i].playerPosition.x;
                SaveManager.instance.playerStartY = checkPointDatas[i].playerPosition.y;

                SaveManager.instance.cameraStartX = checkPointDatas[i].cameraPosition.x;
                SaveManager.instance.cameraStartY = checkPointDatas[i].cameraPosition.y;

                SaveManager.instance.parallaxX = checkPointDatas[i].parallaxPosition.x;
                SaveManager.instance.parallaxY = checkPointDatas[i].parallaxPosition.y;

                SaveManager.instance.secondParallaxX = checkPointDatas[i].secondParallaxPosition.x;
                SaveManager.instance.secondParallaxY = checkPointDatas[i].secondParallaxPosition.y;

                SaveManager.instance.thirdParallaxX = checkPointDatas[i].thirdParallaxPosition.x;
                SaveManager.instance.thirdParallaxY = checkPointDatas[i].thirdParallaxPosition.y;

                SaveManager.instance.fourthParallaxX = checkPointDatas[i].fourthParallaxPosition.x;
                SaveManager.instance.fourthParallaxY = checkPointDatas[i].fourthParallaxPosition.y;

                SaveManager.instance.fifthParallaxX = checkPointDatas[i].fifthParallaxPosition.x;
                SaveManager.instance.fifthParallaxY = checkPointDatas[i].fifthParallaxPosition.y;

                SaveManager.instance.warpArea = checkPointDatas[i].sceneName;
                SaveManager.instance.litCheckpointId = checkPointDatas[i].checkpointId;

                SaveManager.instance.cp_area = SaveManager.instance.warpArea;

                Debug.Log("adding warp " + checkPointDatas[i].sceneName);
            }
        }

        // If no entry matches myIndex, warpArea keeps its earlier value and that scene loads.
        SceneManager.LoadScene(SaveManager.instance.warpArea);
    }

    void FadeDownAudio()
    {
        StartCoroutine(MusicManager.instance.FadeDownSong());

        // Ambience is faded only when an AmbienceManager instance exists.
        if (AmbienceManager.instance != null) { StartCoroutine(AmbienceManager.instance.FadeDownAmbience()); }
    }

    // Gizmos for debugging purpose
    void OnDrawGizmos()
    {
        // For each entry in the open scene, draws a 40 by 22 box at cameraPosition and a 1.5 by
        // 2.5 box at playerPosition, shifted 0.5 to the left.
        Scene scene = SceneManager.GetActiveScene();

        for (int i = 0; i < checkPointDatas.Length; i++)
        {
            if (checkPointDatas[i].sceneName == scene.name)
            {
                Vector2 c = checkPointDatas[i].cameraPosition;
                Vector2 s = new Vector2(40, 22f);

                Gizmos.color = debugColorForRoomsInArea;
                Gizmos.DrawCube(c, s);

                Vector2 p = checkPointDatas[i].playerPosition;
                Vector2 sp = new Vector2(1.5f, 2.5f);

                Vector2 fixedP = new Vector2(checkPointDatas[i].playerPosition.x - 0.5f, checkPointDatas[i].playerPosition.y);

                Gizmos.color = debugColorForPlayerInArea;
                Gizmos.DrawCube(fixedP, sp);
            }
        }
    }
}
