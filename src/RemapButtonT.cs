/*
 * Drives one remap row for a Rewired action, using player 0 and the default map category. SetUp
 * stores the manager, the action and the axis pole this row binds, and fills in its labels.
 * Refresh looks up player 0's joystick map, creating an empty one if none exists, and shows the
 * bound element's name in primaryLabel while remembering that element map's id. OnActivateMe takes
 * the manager's lock and passes RemapStart a change built from the current controller and that id.
 * Clear deletes the remembered element map.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Rewired;

public class RemapButtonT : MonoBehaviour
{
    public Text actionLabel;
    public Text primaryLabel;
    public RemapIcon myRemapIcon;
    private Text myText;
    public Vector2 remapIconStartPos;
    [SerializeField]
    private Text altLabel;
    /// <summary>
    /// An id of -1 means nothing is bound; Clear and GetElementAssignmentChange both check or pass
    /// this value.
    /// </summary>
    private int altControlElementID = -1;

    private InputAction buttonAction;
    public string descriptiveId;
    public string positiveId;
    public string negativeId;
    private int primaryControlElementID = -1;

    private Selectable primarySelectable;
    private Selectable altSelectable;

    private int currentPlayer;
    private Pole actionAxisContribution;
    private bool assignFullAxis;

    private RemapManagerT manager;
    private Player player;

    /// <summary>
    /// Only the joystick at index 0 and map category 0 are ever looked up.
    /// </summary>
    private int currentJoystickId = 0;//get current Joystick at index 0 in Rewired
    private Joystick currentJoystick;//store here
    private int currentMapCategoryId = 0; //get Default map category
    private InputCategory currentMapCategory;//store here
    private Keyboard currentKeyboard; //no number

    void Awake()
    {
        myText = GetComponent<Text>();
    }

    void Start()
    {
        player = ReInput.players.GetPlayer(0); //get single player

        // If the row sits at x 0 before Start, moving it to 350 and shifting each child by -350
        // leaves the children where they were, measured in the parent's units.
        transform.localPosition = new Vector2(350f, transform.localPosition.y);
        primaryLabel.transform.localPosition = new Vector2(primaryLabel.transform.localPosition.x - 350f, primaryLabel.transform.localPosition.y);
        actionLabel.transform.localPosition = new Vector2(actionLabel.transform.localPosition.x - 350f, actionLabel.transform.localPosition.y);
        myRemapIcon.gameObject.transform.localPosition = new Vector2(myRemapIcon.gameObject.transform.localPosition.x - 350f, myRemapIcon.gameObject.transform.localPosition.y);
        // Recorded after the shift, so it holds the icon's adjusted position.
        remapIconStartPos = myRemapIcon.gameObject.transform.localPosition;
    }

    void Update()
    {
        // Runs every frame, so any change to this object's Text color is copied to actionLabel.
        actionLabel.color = myText.color;
    }
    public void SetUp(RemapManagerT manager, InputAction action, Pole actionAxisContribution, bool assignFullAxis, int selectableIndex, int yPosition)
    {

        this.manager = manager;


        primarySelectable = primaryLabel.GetComponent<Selectable>();
        altSelectable = altLabel.GetComponent<Selectable>();
        buttonAction = action;
        this.actionAxisContribution = actionAxisContribution;
        this.assignFullAxis = assignFullAxis;

        // Button actions show their descriptive name. Axis actions show the name of the pole this
        // row binds, so each pole of one axis can have its own row.
        if (action.type == InputActionType.Button)
        {
            actionLabel.text = action.descriptiveName;
            myText.text = actionLabel.text;
        }
        else
        {
            if (actionAxisContribution == Pole.Positive)
            {
                actionLabel.text = action.positiveDescriptiveName;
            }
            myText.text = actionLabel.text;

            if (actionAxisContribution == Pole.Negative)
            {
                actionLabel.text = action.negativeDescriptiveName;
            }
            myText.text = actionLabel.text;
        }

        // All three names are stored whatever the action type.
        descriptiveId = buttonAction.descriptiveName;
        positiveId = buttonAction.positiveDescriptiveName;
        negativeId = buttonAction.negativeDescriptiveName;
    }

    /// <summary>
    /// Labels are rebuilt only when player 0 owns at least one joystick; otherwise they are left as
    /// they are. InitializeFields looks up the joystick map itself.
    /// </summary>
    public void Refresh(int value, ControllerMap primaryMap)
    {
        currentMapCategory = ReInput.mapping.GetMapCategory(currentMapCategoryId); //get default map category
        currentJoystick = ReInput.controllers.GetJoystick(currentJoystickId); //get current joystick

        currentPlayer = 0;

        if (currentPlayer > 3 || (ReInput.players.Players[currentPlayer].controllers.Joysticks != null && ReInput.players.Players[currentPlayer].controllers.Joysticks.Count > 0))
        {
            InitializeFields(primaryMap, primaryLabel, RemapManagerT.BindState.Primary);
        }
    }

    /// <summary>
    /// Returns player 0's first map of the given type for that controller in the default category.
    /// Mouse uses controller id 0. Joystick returns null when the player owns no joystick or none
    /// exists at index 0. Any other type throws.
    /// </summary>
    private ControllerMap GetControllerMap(ControllerType type)
    {
        int controllerId = 0;

        switch (type)
        {
            case ControllerType.Keyboard:
                player = ReInput.players.GetPlayer(0); //get single player
                currentKeyboard = ReInput.controllers.Keyboard;
                controllerId = currentKeyboard.id;
                break;
            case ControllerType.Mouse:
                break;
            case ControllerType.Joystick:
                player = ReInput.players.GetPlayer(0); //get single player
                currentJoystick = ReInput.controllers.GetJoystick(currentJoystickId); //get current joystick
                Debug.LogWarning("current joystick " + currentJoystick);


                if (player.controllers.joystickCount > 0 && currentJoystick != null)
                {
                    controllerId = currentJoystick.id;
                }
                else
                {
                    return null;
                }
                break;
            default:
                throw new NotImplementedException();
        }

        return player.controllers.maps.GetFirstMapInCategory(type, controllerId, currentMapCategoryId);
    }

    /// <summary>
    /// A joystick map that is missing at index 0 is looked up again under the player's first owned
    /// joystick. If it is still missing, an empty map is added and then fetched with the same type,
    /// id, category and layout.
    /// </summary>
    private ControllerMap GetControllerMapOrCreateNew(ControllerType controllerType, int controllerId, int layoutId)
    {
        ControllerMap controllerMap = GetControllerMap(controllerType);
        if (controllerMap == null && controllerType == ControllerType.Joystick && player.controllers.joystickCount > 0)
        {
            // Use the id of the joystick the player actually owns, which need not be 0.
            controllerId = player.controllers.Joysticks[0].id;
            controllerMap = player.controllers.maps.GetFirstMapInCategory(controllerType, controllerId, currentMapCategoryId);
        }
        if (controllerMap == null)
        {
            player.controllers.maps.AddEmptyMap(controllerType, controllerId, currentMapCategoryId, layoutId);
            controllerMap = player.controllers.maps.GetMap(controllerType, controllerId, currentMapCategoryId, layoutId);
        }
        return controllerMap;
    }
    private void InitializeFields(ControllerMap map, Text label, RemapManagerT.BindState bindState)
    {
        // Storing the map on the manager lets the manager work on the same map this row reads.
        map = GetControllerMapOrCreateNew(ControllerType.Joystick, currentJoystickId, 0);
        manager.currentControllerMap = map;

        // An action with no element maps is shown as "None" and stored as id -1.
        var elementMaps = map.GetElementMapsWithAction(buttonAction.id);
        if (elementMaps == null || elementMaps.Length == 0)
        {
            SetElementId(bindState, -1);
            label.text = "None";

            Debug.Log("1.Just changed " + gameObject.name + " to None");
            return;
        }

        // Button actions take the first element map. Axis actions take the first one whose
        // axisContribution matches this row's pole. For example, a Negative row with maps
        // [Positive, Negative] picks the second.
        for (int i = 0; i < elementMaps.Length; i++)
        {
            if (buttonAction.type == InputActionType.Button)
            {
                label.text = elementMaps[i].elementIdentifierName;

                SetElementId(bindState, elementMaps[i].id);
                return;
            }
            else
            {
                if (elementMaps[i].axisContribution == actionAxisContribution)
                {
                    label.text = elementMaps[i].elementIdentifierName;
                    SetElementId(bindState, elementMaps[i].id);
                    return;
                }
            }
        }
        // Reached only for axis actions when no map matches the pole.
        SetElementId(bindState, -1);
        label.text = "None";

        Debug.Log("2.Just changed " + gameObject.name + " to None");
    }

    /// <summary>
    /// Proceeds only when GetLock returns true. If no change can be built, the lock is handed back
    /// before returning.
    /// </summary>
    public void OnActivateMe(RemapManagerT.BindState bindState)
    {
        if (manager.GetLock())
        {
            RemapManagerT.ElementAssignmentChange assignmentChange = GetElementAssignmentChange(bindState);
            if (assignmentChange == null)
            {
                manager.ReturnLock();
                return;
            }

            manager.RemapStart(this, assignmentChange);
        }
    }
    private void SetElementId(RemapManagerT.BindState bindState, int elementId)
    {

        switch (bindState)
        {
            case RemapManagerT.BindState.Primary:
                primaryControlElementID = elementId;
                break;
            case RemapManagerT.BindState.Alt:
                altControlElementID = elementId;
                break;
        }

    }

    /// <summary>
    /// Does nothing while the chosen id is negative, that is, unbound.
    /// </summary>
    public void Clear(bool isAlt, ControllerMap map)
    {
        if ((isAlt ? altControlElementID : primaryControlElementID) < 0) return;

        map.DeleteElementMap(isAlt ? altControlElementID : primaryControlElementID);
    }

    private RemapManagerT.ElementAssignmentChange GetElementAssignmentChange(RemapManagerT.BindState bindState)
    {
        ControllerType currentController = manager.GetCurrentControllerType();

        Controller controller = null;

        if (currentController == ControllerType.Joystick)
        {
            // Only the first joystick the player owns is used.
            foreach (Joystick j in ReInput.players.GetPlayer(currentPlayer).controllers.Joysticks)
            {
                controller = j;
                break;
            }
        }

        if (currentController == ControllerType.Keyboard)
        {
            controller = ReInput.players.GetPlayer(currentPlayer).controllers.Keyboard;
        }

        // Mouse or any other controller type, or a player with no joystick, leaves controller
        // null, and OnActivateMe then returns the lock.
        if (controller == null)
        {
            return null;
        }

        // The primary bind state picks the primary id, anything else the alt id.
        return new RemapManagerT.ElementAssignmentChange(currentPlayer, controller.id, currentController,
                manager.GetBindMap(bindState), bindState == RemapManagerT.BindState.Primary ? primaryControlElementID : altControlElementID,
                buttonAction.id, actionAxisContribution, buttonAction.type, assignFullAxis, false);
    }
}
