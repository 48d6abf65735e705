/*
 * Brightness calibration screen, used both at startup and in game. In the startup scene, Start
 * resets brightnessIndex to 5 and enters at once. In game, InGameStart spawns icons and a
 * background around camPos, stores the camera background colour, hides the panel and finds the
 * LightSystem. EnterState stores the brightness, switches off parallax, post-processing and
 * in-game UI, shows the panel and moves the camera to camPos. Update then steps brightnessIndex
 * within 0–9 and moves the dot. On confirm it either loads MainMenu or calls LeaveState(true),
 * which restores the camera and UI and fires latestTrigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class BrightnessSetting : MonoBehaviour
{
    private Vector2 outsidePos = new Vector2(0, 360);
    private Vector2 insidePos = new Vector2(0, 0);

    public Transform parentNode;

    /// <summary>
    /// Indexed by brightnessIndex, which stays within 0–9, so ten entries are needed.
    /// </summary>
    public Transform[] dotPositions;
    public GameObject dotObject;
    public Color darkerIconColor;
    public GameObject[] iconsToSpawn;

    public GameObject backgroundToSpawn;
    /// <summary>
    /// Camera target during calibration; InGameStart also places the icons and background relative
    /// to it.
    /// </summary>
    public Vector3 camPos;
    Vector3 savedCamPos;

    public Transform canvasMoveNode;
    /// <summary>
    /// Set only in InGameStart and restored in LeaveState.
    /// </summary>
    Color savedCamBackground;

    public Text backBtnText;




    LightSystem lightSystem;
    InputManager inputMng;
    Rewired.Player rewiredPlayer;
    private int horizontalInt;
    private int aButtonInt;
    private int bButtonInt;



    /// <summary>
    /// Value taken in EnterState; LeaveState(false) puts it back.
    /// </summary>
    int savedBrightness;
    /// <summary>
    /// Counts down in unscaled time, so stepping still works when the time scale is zero. It keeps
    /// going negative, so the first press acts at once.
    /// </summary>
    float inputDelay;
    public bool allowNavigating;

    public BrightnessScenes brightnessScene;
    public enum BrightnessScenes
    {
        startUp,
        inGame
    }

    public bool noLightInThisArea;
    public bool ignoreCamScript;

    [Header("Central triggers for caves")]
    public EventBase latestTrigger;
    [Space]
    public CentralTypes centralType;
    public enum CentralTypes
    {
        notInCentral,
        outside,
        normalCave,
        darkCave
    }
    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        horizontalInt = inputMng.horizontalInt;
        aButtonInt = inputMng.aButton;
        bButtonInt = inputMng.bButton;

        switch (brightnessScene)
        {
            case BrightnessScenes.startUp:
                // The startup screen always begins at index 5, not at the saved value.
                SystemSaveSettings.instance.brightnessIndex = 5;
                EnterState();
                break;
            case BrightnessScenes.inGame:

                InGameStart();
                break;

        }
    }

    /// <summary>
    /// lightSystem must already be set, because SetDarkness runs here before EnterState looks it
    /// up.
    /// </summary>
    public void StartupEnterState()
    {
        SystemSaveSettings.instance.brightnessIndex = 5;
        lightSystem.SetDarkness();
        EnterState();
    }
    private void Update()
    {
        if (allowNavigating)
        {
            inputDelay -= Time.unscaledDeltaTime;
            float horizontal = rewiredPlayer.GetAxis(horizontalInt);

            // Arrow keys override the stick value.
            if (Input.GetKey(KeyCode.RightArrow))
            {
                horizontal = 1;
            }

            else if(Input.GetKey(KeyCode.LeftArrow))
            {
                horizontal = -1;
            }

            // One step per 0.2 s while held, clamped to 0–9. For example, holding right from 8
            // gives 9 at once; later steps leave it at 9 but still call SetDarkness.
            if (horizontal > 0.5f && inputDelay < 0)
            {
                inputDelay = 0.2f;
                if (SystemSaveSettings.instance.brightnessIndex < 9)
                {
                    SystemSaveSettings.instance.brightnessIndex++;
                }

                lightSystem.SetDarkness();

            }

            if (horizontal < -0.5f && inputDelay < 0)
            {
                inputDelay = 0.2f;
                if (SystemSaveSettings.instance.brightnessIndex > 0)
                {
                    SystemSaveSettings.instance.brightnessIndex--;
                }

                lightSystem.SetDarkness();

            }

            // Only x follows the marker for the current index; y is kept.
            dotObject.transform.localPosition = new Vector2(dotPositions[SystemSaveSettings.instance.brightnessIndex].localPosition.x, dotObject.transform.localPosition.y);
            


            bool aButton = rewiredPlayer.GetButtonDown(aButtonInt);

            if (Input.GetKeyDown(KeyCode.Return))
            {
                aButton = true;
            }

            if (aButton) {

                // At startup, confirming loads MainMenu without calling LeaveState. In game,
                // LeaveState(true) keeps the new value.
                switch (brightnessScene)
                {
                    case BrightnessScenes.startUp:
                        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
                        break;
                    case BrightnessScenes.inGame:
                        LeaveState(true);
                        break;
                }

            }
        }
    }

    void InGameStart()
    {
        for (int i = 0; i < iconsToSpawn.Length; i++)
        {
            // Icons sit 10 units apart, starting 5 left of camPos and 4 above it. Three icons land
            // at x offsets −5, 5 and 15.
            Vector2 pos = new Vector2(camPos.x - 5 + (10 * i), camPos.y + 4);
            GameObject newIcon = Instantiate(iconsToSpawn[i], pos, Quaternion.identity);
        }

        //Spawn background
        Instantiate(backgroundToSpawn, new Vector2(camPos.x, camPos.y), Quaternion.identity);

        //Save cam background color
        savedCamBackground = Camera.main.backgroundColor;

        if(canvasMoveNode == null)
        {
            // Falls back to the parent of PauseManager's object.
            canvasMoveNode = PauseManager.instance.transform.parent.transform;
        }

        //Hiding popup
        parentNode.localPosition = outsidePos;

        if(lightSystem == null)
        {
            lightSystem = FindObjectOfType<LightSystem>();
        }

        // After 0.2 s, areas without light get a white overall darkness colour.
        Invoke("DelayedStartColor", 0.2f);

    }

    void DelayedStartColor()
    {
        if (noLightInThisArea)
        {
            lightSystem.overallDarknessColor = Color.white;
        }
    }

    public void EnterState()
    {
        if(lightSystem == null)
        {
            lightSystem = FindObjectOfType<LightSystem>();
        }

        savedBrightness = SystemSaveSettings.instance.brightnessIndex;

        if(ParallaxSystem.instance != null)
        {
            if(ParallaxSystem.instance.parallaxToParentAtStart != null)
            {
                ParallaxSystem.instance.parallaxToParentAtStart.SetActive(false);
            }
        }

        if(pl_MagicCircle.instance != null)
        {
            // The post-processing volume is switched off only in the slowdown state. LeaveState
            // switches it back on under the same check.
            if(pl_MagicCircle.instance.specialMagicState == pl_MagicCircle.SpecialMagicStates.slowdown)
            {
                pl_MagicCircle.instance.ppv.enabled = false;
            }
        }


        parentNode.localPosition = insidePos;

        lightSystem.SetDarkness();
        Camera.main.backgroundColor = Color.black;

        // In game, settings navigation, the camera script (unless ignoreCamScript is set) and the
        // canvas node stay off until LeaveState.
        if (brightnessScene == BrightnessScenes.inGame)
        {
            if(SettingsManager.instance != null)
            {
                SettingsManager.instance.navigationActive = false;
            }

            if (!ignoreCamScript) {
                CameraScript.instance.enabled = false;
            }

            canvasMoveNode.gameObject.SetActive(false);
        }
        // The saved position is restored in LeaveState only in game with a CameraScript present.
        // Otherwise the camera goes to (0, 0, −10).
        savedCamPos = Camera.main.gameObject.transform.position;
        Camera.main.gameObject.transform.position = camPos;

        allowNavigating = true;
    }

    void LeaveState(bool savingState) {
        Camera.main.backgroundColor = savedCamBackground;
        parentNode.localPosition = outsidePos;

        // Passing false cancels the change: brightness returns to the value saved on entry.
        if (!savingState)
        {
            SystemSaveSettings.instance.brightnessIndex = savedBrightness;
            lightSystem.SetDarkness();
        }

        if (pl_MagicCircle.instance != null)
        {
            if (pl_MagicCircle.instance.specialMagicState == pl_MagicCircle.SpecialMagicStates.slowdown)
            {
                pl_MagicCircle.instance.ppv.enabled = true;
            }
        }

        if(brightnessScene == BrightnessScenes.inGame && CameraScript.instance != null)
        {
            CameraScript.instance.gameObject.transform.position = savedCamPos;

            if (!ignoreCamScript) {
                CameraScript.instance.enabled = true;
            }
            canvasMoveNode.gameObject.SetActive(true);
        }


        if (CameraScript.instance == null)
        {
            if (MainMenuScript.instance != null)
            {
                MainMenuScript.instance.inputDelay = 10.3f;
            }

            Camera.main.transform.position = new Vector3(0, 0, -10);
            canvasMoveNode.gameObject.SetActive(true);
        }

        if (SettingsManager.instance != null)
        {
            SettingsManager.instance.navigationActive = true;
        }

        allowNavigating = false;

        // Sets the white darkness colour again for areas without light, after any SetDarkness call
        // above.
        if (noLightInThisArea)
        {
            lightSystem.overallDarknessColor = Color.white;
        }

        if (ParallaxSystem.instance != null)
        {
            if (ParallaxSystem.instance.parallaxToParentAtStart != null)
            {
                ParallaxSystem.instance.parallaxToParentAtStart.SetActive(true);
            }
        }

        if (latestTrigger != null)
        {
            // Fired last, after the camera, UI and parallax have been restored.
            latestTrigger.Trigger();
        }

        if(MenuMusicManager.instance != null)
        {
            if (!MenuMusicManager.instance.startedMusic)
            {
                MenuMusicManager.instance.DelayStart();
            }
        }
    }

    public static BrightnessSetting instance;
}
