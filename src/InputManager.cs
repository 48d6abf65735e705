/*
 * Publishes itself as a singleton in Awake and resolves Rewired player 0 and the action ids by
 * name, so other scripts such as GhostDuplicate read their input ids from here. Each Update it
 * records whether the vertical axis is above 0.85 this frame and last frame. TryToInteract is true
 * only on the frame the axis first crosses that threshold, and only in the navigating state.
 * TryToInteractAsSaga applies the same rising-edge test with no state check.
 */
using UnityEngine;
using Rewired;

public class InputManager : MonoBehaviour
{
    public static InputManager instance;
    public Player rewiredPlayer;

    //Controllers
    public int horizontalInt;
    public int aButton;
    public int xButton;
    public int bButton;
    public int yButton;
    public int verticalInt;
    public int leftShoulder;
    public int rightShoulder;
    public int rightTrigger;
    public int leftTrigger;
    public int dialogNext;
    public int startButton;
    public int leftJoystick;
    public int rightJoystick;



    bool playerPressedUpThisFrame, playerPressedUpLastFrame;
    /// <summary>
    /// Vertical axis threshold for an interact press: 0.9 counts, 0.8 does not.
    /// </summary>
    float interactDeadZone = .85f;


    void Awake()
    {
        instance = this;
        rewiredPlayer = ReInput.players.GetPlayer(0);
        horizontalInt = ReInput.mapping.GetActionId("Horizontal");
        verticalInt = ReInput.mapping.GetActionId("Vertical");
        aButton = ReInput.mapping.GetActionId("aButton");
        bButton = ReInput.mapping.GetActionId("bButton");
        xButton = ReInput.mapping.GetActionId("xButton");
        yButton = ReInput.mapping.GetActionId("yButton");
        leftShoulder = ReInput.mapping.GetActionId("LeftShoulder");
        rightShoulder = ReInput.mapping.GetActionId("RightShoulder");
        rightTrigger = ReInput.mapping.GetActionId("RightTrigger");
        leftTrigger = ReInput.mapping.GetActionId("LeftTrigger");
        startButton = ReInput.mapping.GetActionId("StartButton");
        leftJoystick = ReInput.mapping.GetActionId("LeftJoystick");
        rightJoystick = ReInput.mapping.GetActionId("RightJoystick");
        // The dialog advance shares the aButton action.
        dialogNext = ReInput.mapping.GetActionId("aButton");


    }

    // Update is called once per frame
    void Update()
    {
        InteractCheck();        
    }

    void InteractCheck()
    {
        float vertical = rewiredPlayer.GetAxis(verticalInt);

        // Copies the previous frame's result before overwriting it; the two flags together give
        // the rising edge the Try methods test.
        playerPressedUpLastFrame = playerPressedUpThisFrame;
        if (vertical > interactDeadZone)
        {
            playerPressedUpThisFrame = true;
        }
        else
        {
            playerPressedUpThisFrame = false;
        }
    }

    public bool TryToInteract()
    {
        if(playerPressedUpLastFrame == false && playerPressedUpThisFrame == true && pl_States.instance.state == pl_States.ZoeStates.navigating)
        {
            return true;
        }

        return false;
    }

    public bool TryToInteractAsSaga()
    {
        if (playerPressedUpLastFrame == false && playerPressedUpThisFrame == true)
        {
            return true;
        }

        return false;
    }
}
