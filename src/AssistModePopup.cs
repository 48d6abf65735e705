/*
 * Shows a two-row assist settings panel that the player changes with controller input. ShowPopup
 * acts only when both assist settings are 0 and event id 1106 is not yet in the saved event list.
 * It then adds that id and schedules DelayedPopup 0.3 s later, which moves the panel in and sets
 * popupEnabled. While popupEnabled is set, Update runs NavigateMenu each frame: it keeps the
 * player in the menu state, redraws the rows from SystemSaveSettings and applies A and B presses.
 * B hides the panel, and the player returns to the navigating state 0.1 s later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AssistModePopup : MonoBehaviour
{
    public Transform parentNode;
    /// <summary>
    /// Panel offset used while the popup is hidden; insidePos is used while it is shown.
    /// </summary>
    private Vector2 outsidePos = new Vector2(0, 360);
    private Vector2 insidePos = new Vector2(0, 0);
    public bool popupEnabled; //Can be accessed from everywhere

    InputManager inputMng;
    Rewired.Player rewiredPlayer;
    private int verticalInt;
    private int aButtonInt;
    private int bButtonInt;
    /// <summary>
    /// Selected row: 0 is the respawn setting and 1 is the item-on-map setting. It also picks the
    /// description translation.
    /// </summary>
    private int navIndex;

    public List<Text> navigationList = new List<Text>();
    public List<Text> valueList = new List<Text>();
    /// <summary>
    /// Filled in Start in the same order as valueList, so index i in each list refers to the same
    /// row.
    /// </summary>
    List<LabelLocalization> valueLabelList = new List<LabelLocalization>();
    public Text descriptionText;
    LabelLocalization descriptionLabel;
    public static AssistModePopup instance;
    private void Awake()
    {
        instance = this;
    }//func

    private void Start()
    {
        for (int i = 0; i < valueList.Count; i++) {
            valueLabelList.Add(valueList[i].GetComponent<LabelLocalization>());
        }

        descriptionLabel = descriptionText.GetComponent<LabelLocalization>();

        //Hiding popup
        parentNode.localPosition = outsidePos;
        inputMng = InputManager.instance;
        rewiredPlayer = inputMng.rewiredPlayer;
        verticalInt = inputMng.verticalInt;
        aButtonInt = inputMng.aButton;
        bButtonInt = inputMng.bButton;
    }//func
    
    public void ShowPopup()
    {
        if(SystemSaveSettings.instance.assistItemOnMap == 0 && SystemSaveSettings.instance.assistModeRespawn == 0 && !SaveManager.instance.savedEventVariables.Contains(1106))
        {
            // The id is added before the delayed call, so later ShowPopup calls do nothing while
            // the id stays saved.
            SaveManager.instance.savedEventVariables.Add(1106);
            Invoke("DelayedPopup", 0.3f);
        }
    }//func

    void DelayedPopup()
    {
        pl_States.instance.ChangeState(pl_States.ZoeStates.menu);
        parentNode.localPosition = insidePos;
        popupEnabled = true;
    }//func
    private void Update()
    {
        if (popupEnabled) {
            NavigateMenu();
        }
    }//func

    void NavigateMenu()
    {
        // Sets the menu state again every frame, so a state change made elsewhere while the popup
        // is open is undone on the next frame.
        if(pl_States.instance.state != pl_States.ZoeStates.menu)
        {
            pl_States.instance.ChangeState(pl_States.ZoeStates.menu);
        }
        float vertical = rewiredPlayer.GetAxis(verticalInt);
        bool aButton = rewiredPlayer.GetButtonDown(aButtonInt);
        bool bButton = rewiredPlayer.GetButtonDown(bButtonInt);

        // Only a tilt beyond ±0.5 changes the row: up selects 0, down selects 1, and a centred
        // stick keeps the current row.
        if (vertical > 0.5f)
        {
            navIndex = 0;
        }

        if (vertical < -0.5f)
        {
            navIndex = 1;
        }

        descriptionText.text = descriptionLabel.multipleTranslations[navIndex];
        for (int i = 0; i < navigationList.Count; i++)
        {
            navigationList[i].color = Color.grey;
        }
        navigationList[navIndex].color = Color.white;

        // Values are redrawn every frame from the settings, so a toggle below shows on the next
        // frame. Translation 0 is shown for a value of 0 and translation 1 for any other value.
        if(SystemSaveSettings.instance.assistModeRespawn == 0)
        {
            valueList[0].text = valueLabelList[0].multipleTranslations[0];

        }

        else
        {
            valueList[0].text = valueLabelList[0].multipleTranslations[1];
        }

        if (SystemSaveSettings.instance.assistItemOnMap == 0)
        {
            valueList[1].text = valueLabelList[1].multipleTranslations[0];

        }

        else
        {
            valueList[1].text = valueLabelList[1].multipleTranslations[1];
        }


        if (navIndex == 0 && aButton)
        {
            if (SystemSaveSettings.instance.assistModeRespawn == 0) {
                SystemSaveSettings.instance.assistModeRespawn = 1;
            } else {
                SystemSaveSettings.instance.assistModeRespawn = 0;
            }

        }


        if (navIndex == 1 && aButton)
        {
            if (SystemSaveSettings.instance.assistItemOnMap == 0) {
                SystemSaveSettings.instance.assistItemOnMap = 1;
            } else {
                SystemSaveSettings.instance.assistItemOnMap = 0;
            }

        }


        if (bButton)
        {
            // popupEnabled is cleared first so NavigateMenu stops from the next frame on. The
            // switch back to navigating follows 0.1 s later in DelayBackOut.
            popupEnabled = false;
            Invoke("DelayBackOut", 0.1f);
            parentNode.localPosition = outsidePos;
        }
    }//func
    void DelayBackOut()
    {
        pl_States.instance.ChangeState(pl_States.ZoeStates.navigating);
    }
}//class
