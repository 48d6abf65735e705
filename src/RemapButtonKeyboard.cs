/*
 * Backs one row of the keyboard rebinding list for a Rewired action. SetUp stores the manager,
 * action and axis pole and fills in the action name. Refresh then looks up player 0's keyboard map
 * for the category, creating an empty one if needed, records it on the manager and shows the key
 * bound to the action, or "None". OnActivateMe asks the manager for its lock and, when it gets it,
 * passes RemapStart an ElementAssignmentChange built from the stored element id; Clear removes
 * that element map from a given map. Every frame, the row's own Text color is copied onto the
 * action label.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;


public class RemapButtonKeyboard : MonoBehaviour
{
	public Text actionLabel;
	public Text primaryLabel;
	[SerializeField]
	private Text altLabel;

	private Text myText;

	private InputAction buttonAction;
	public string descriptiveId;
    public string positiveId;
    public string negativeId;
    private int primaryControlElementID;
	private Selectable primarySelectable;
	private Selectable altSelectable;
	private int currentPlayer;
	private Pole actionAxisContribution;
	private bool assignFullAxis;
	private RemapManagerKeyboard manager;
	/// <summary>
	/// -1 marks no binding, and Clear skips any negative id; the primary id stays at 0 until
	/// InitializeFields sets it.
	/// </summary>
	private int altControlElementID = -1;

    public RemapIcon myRemapIcon;

    private Player player;

    private int currentJoystickId;
    private int currentKeyboardId;
    private Joystick currentJoystick;
    private int currentMapCategoryId;
    private InputCategory currentMapCategory;
    private Keyboard currentKeyboard;

    public Vector2 remapIconStartPos;


    private void Awake()
    {
        myText = GetComponent<Text>();
    }

    private void Start()
    {
        player = ReInput.players.GetPlayer(0);
        // The row is shifted 350 to the right, and the primary label, the action label and the
        // icon are each shifted 350 to the left.
        transform.localPosition = new Vector2(350f, transform.localPosition.y);
        primaryLabel.transform.localPosition = new Vector2(primaryLabel.transform.localPosition.x - 350f, primaryLabel.transform.localPosition.y);
        actionLabel.transform.localPosition = new Vector2(actionLabel.transform.localPosition.x - 350f, actionLabel.transform.localPosition.y);
        myRemapIcon.gameObject.transform.localPosition = new Vector2(myRemapIcon.gameObject.transform.localPosition.x - 350f, myRemapIcon.gameObject.transform.localPosition.y);
        // Recorded after the shift, so it holds the icon's shifted position.
        remapIconStartPos = myRemapIcon.gameObject.transform.localPosition;
    }

    private void Update()
    {
        // Any color set on this row's Text appears on the action label in the same frame.
        actionLabel.color = myText.color;
    }


	public void SetUp(RemapManagerKeyboard manager, InputAction action, Pole actionAxisContribution, bool assignFullAxis, int selectableIndex, int yPosition)
    {
		this.manager = manager;
		this.primarySelectable = this.primaryLabel.GetComponent<Selectable>();
		this.altSelectable = this.altLabel.GetComponent<Selectable>();
		this.buttonAction = action;
		this.actionAxisContribution = actionAxisContribution;
		this.assignFullAxis = assignFullAxis;
        // Buttons use the descriptive name, and axes use the positive or negative name for the
        // row's pole. Example: an axis row set up with Pole.Negative shows
        // negativeDescriptiveName.
        if (action.type == InputActionType.Button)
        {
            this.actionLabel.text = action.descriptiveName;
            myText.text = this.actionLabel.text;
        }
        else
        {
            if (actionAxisContribution == Pole.Positive)
            {
                this.actionLabel.text = action.positiveDescriptiveName;
            }
            myText.text = actionLabel.text;
            if (actionAxisContribution == Pole.Negative)
            {
                this.actionLabel.text = action.negativeDescriptiveName;
            }
            myText.text = actionLabel.text;
        }
        // All three names are kept whatever the action type, so an axis row also stores the button
        // name.
        descriptiveId = buttonAction.descriptiveName;
        positiveId = buttonAction.positiveDescriptiveName;
        negativeId = buttonAction.negativeDescriptiveName;
    }

    public void Refresh(int value, ControllerMap primaryMap)
    {
        this.currentMapCategory = ReInput.mapping.GetMapCategory(this.currentMapCategoryId);
        this.currentKeyboard = ReInput.controllers.Keyboard;

        // The player index is fixed at 0 for the assignment built later in
        // GetElementAssignmentChange.
        this.currentPlayer = 0;
        this.InitializeFields(primaryMap, this.primaryLabel, RemapManagerKeyboard.BindState.Primary);
    }

    private ControllerMap GetControllerMap(ControllerType type)
    {
        // Only the keyboard case sets player and id; any other type queries with id 0 and the
        // player already held.
        int id = 0;
        switch(type)
        {
            case ControllerType.Keyboard:
                player = ReInput.players.GetPlayer(0);
                this.currentKeyboard = ReInput.controllers.Keyboard;
                id = currentKeyboard.id;
                break;
        }

        return this.player.controllers.maps.GetFirstMapInCategory(type, id, this.currentMapCategoryId);
    }

    private ControllerMap GetControllerMapOrCreateNew(ControllerType controllerType, int controllerId, int layoutId)
    {
        ControllerMap controllerMap;
        controllerMap = GetControllerMap(controllerType);
        if(controllerMap == null)
        {
            // An empty map is added and then fetched with the same type, id, category and layout,
            // so callers get a map to bind into rather than null.
            player.controllers.maps.AddEmptyMap(controllerType, controllerId, currentMapCategoryId, layoutId);
            controllerMap = player.controllers.maps.GetMap(controllerType, controllerId, currentMapCategoryId, layoutId);
        }
        return controllerMap;
    }

	private void InitializeFields(ControllerMap map, Text label, RemapManagerKeyboard.BindState bindState)
    {
        // The map argument is replaced by the keyboard map found or created here, and that map
        // becomes the manager's current map.
        map = GetControllerMapOrCreateNew(ControllerType.Keyboard, currentKeyboardId, 0);
        manager.currentControllerMap = map;
		ActionElementMap[] maps = map.GetElementMapsWithAction(this.buttonAction.id);
		// When the action has no entries, the id becomes -1 and the label shows "None", so Clear
		// has nothing to delete.
		if(maps == null || maps.Length == 0)
		{
			this.SetElementId(bindState, -1);
			label.text = "None";
			return;
		}
		// A button row takes the first entry; an axis row takes the first entry whose contribution
		// matches its pole. Example: with entries [W positive, S negative], a Negative row shows S
		// and stores S's id.
		for(int i = 0; i < maps.Length; i++)
        {
			if(this.buttonAction.type == InputActionType.Button)
            {
                label.text = maps[i].elementIdentifierName;
                this.SetElementId(bindState, maps[i].id);
				return;
            }
            else if(maps[i].axisContribution == this.actionAxisContribution)
            {
                label.text = maps[i].elementIdentifierName;
                this.SetElementId(bindState, maps[i].id);
                return;
            }
        }
		// Reached only by an axis row that has no entry for its pole.
		this.SetElementId(bindState, -1);
        label.text = "None";
    }

	public void OnActivateMe(RemapManagerKeyboard.BindState bindState)
    {
        Debug.Log("On activate on button");
		// When the lock cannot be taken, nothing happens. When no change can be built, the lock is
		// returned, so it stays held only after RemapStart is called.
		if(!this.manager.GetLock())
		{
			return;
		}
		RemapManagerKeyboard.ElementAssignmentChange elementAssignmentChange = this.GetElementAssignmentChange(bindState);
		if(elementAssignmentChange == null)
		{
			this.manager.ReturnLock();
			return;
		}
		this.manager.RemapStart(this, elementAssignmentChange);
    }

	private void SetElementId(RemapManagerKeyboard.BindState bindState, int elementId)
    {
        switch(bindState)
        {
            case RemapManagerKeyboard.BindState.Primary:
                this.primaryControlElementID = elementId;
                break;
            case RemapManagerKeyboard.BindState.Alt:
                this.altControlElementID = elementId;
                break;
        }
    }

	public void Clear(bool isAlt, ControllerMap map)
    {
		// Example: isAlt false with primaryControlElementID -1 returns without touching the map.
		if((!isAlt) ? (this.primaryControlElementID < 0) : (this.altControlElementID < 0))
		{
			return;
		}
		map.DeleteElementMap((!isAlt) ? this.primaryControlElementID : this.altControlElementID);
    }

	private RemapManagerKeyboard.ElementAssignmentChange GetElementAssignmentChange(RemapManagerKeyboard.BindState bindState)
    {
		// Only a keyboard type yields a controller; any other type returns null, and OnActivateMe
		// then returns the lock.
		ControllerType controllerType = this.manager.GetCurrentControllerType();
		Controller controller = null;
		if(controllerType == ControllerType.Keyboard)
		{
            controller = ReInput.players.GetPlayer(this.currentPlayer).controllers.Keyboard;
		}
		if(controller == null)
		{
			return null;
		}
        // The element id sent is the primary id for Primary and the alt id for any other bind
        // state.
        return new RemapManagerKeyboard.ElementAssignmentChange(this.currentPlayer, controller.id, controllerType, manager.GetBindMap(bindState), (bindState != RemapManagerKeyboard.BindState.Primary) ? altControlElementID : primaryControlElementID, this.buttonAction.id, this.actionAxisContribution, this.buttonAction.type, this.assignFullAxis, false);
    }
} 
