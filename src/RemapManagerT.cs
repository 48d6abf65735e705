using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;

/// <summary>
/// Runs the controller rows of the settings screen: gives each RemapButtonT its action (the assignable actions of
/// the input configuration in order, an axis giving one row per side), rebinds a row to the next joystick button
/// pressed, and tells the settings and the platform when a controller is plugged in or out.
/// </summary>
public class RemapManagerT : RemapManager
{
    public static RemapManagerT instance;

    public List<RemapButtonT> bindButtons = new List<RemapButtonT>();

    private bool controllerChecked;
    private Joystick pluggedJoystick;

    void Awake()
    {
        instance = this;
        player = ReInput.players.GetPlayer(0);
    }

    void Start()
    {
        int row = 0;
        foreach (InputAction action in ReInput.mapping.UserAssignableActionsInCategory(0))
        {
            if (action.type == InputActionType.Axis)
            {
                SetUpRow(row++, action, Pole.Positive);
                SetUpRow(row++, action, Pole.Negative);
            }
            else
            {
                SetUpRow(row++, action, Pole.Positive);
            }
        }

        CheckController();
    }

    void Update()
    {
        CheckController();
    }

    private void SetUpRow(int row, InputAction action, Pole pole)
    {
        if (row < bindButtons.Count)
        {
            bindButtons[row].SetUp(this, action, pole, false, row, 0);
        }
    }

    /// <summary>
    /// When the first joystick changes (plugged in, out or swapped), the settings learn whether one is plugged in,
    /// the platform picks the glyph font for its name ("Keyboard" without one) and the rows show its bindings.
    /// </summary>
    private void CheckController()
    {
        Joystick joystick = player.controllers.joystickCount > 0 ? player.controllers.Joysticks[0] : null;
        if (controllerChecked && joystick == pluggedJoystick)
        {
            return;
        }
        controllerChecked = true;
        pluggedJoystick = joystick;

        if (SettingsManager.instance != null)
        {
            SettingsManager.instance.controllerIsPluggedIn = joystick != null;
        }
        if (PlatformScript.instance != null)
        {
            PlatformScript.instance.GetFont(joystick != null ? joystick.name : "Keyboard");
        }
        RefreshRows();
    }

    private void RefreshRows()
    {
        for (int i = 0; i < bindButtons.Count; i++)
        {
            bindButtons[i].Refresh(0, currentControllerMap);
            bindButtons[i].myRemapIcon.myPrimaryLabel = bindButtons[i].primaryLabel.text;
            bindButtons[i].myRemapIcon.SetIconAtStart();
        }
    }

    public ControllerType GetCurrentControllerType()
    {
        return ControllerType.Joystick;
    }

    /// <summary>
    /// Primary and alternative bindings live in the same map: the first joystick's.
    /// </summary>
    public ControllerMap GetBindMap(BindState state)
    {
        if (player.controllers.joystickCount > 0)
        {
            currentControllerMap = player.controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, player.controllers.Joysticks[0].id, 0);
        }
        return currentControllerMap;
    }

    public void RemapStart(RemapButtonT button, ElementAssignmentChange change)
    {
        StartCoroutine(WaitForButton(button, change));
    }

    /// <summary>
    /// Takes the next joystick button (or stick side) pressed that is not bound yet in this session, puts it in place
    /// of the row's old binding, shows it on the row and hands the lock back.
    /// </summary>
    IEnumerator WaitForButton(RemapButtonT button, ElementAssignmentChange change)
    {
        ControllerPollingInfo pressed = new ControllerPollingInfo();
        while (!pressed.success)
        {
            // Waits a frame first, so the press that started the rebind is not taken as the new binding.
            yield return null;
            pressed = ReInput.controllers.polling.PollControllerForFirstElementDown(change.controllerType, change.controllerId);
            if (pressed.success && pressedButtons.Contains(pressed.elementIdentifierName))
            {
                pressed.success = false;
            }
        }

        ElementAssignment assignment = new ElementAssignment();
        assignment.type = change.controllerType;
        assignment.elementMapId = change.actionElementMapId;
        assignment.actionId = change.actionId;
        assignment.axisContribution = change.actionAxisContribution;
        assignment.elementIdentifierName = pressed.elementIdentifierName;
        assignment.invert = change.invert;
        change.controllerMap.ReplaceOrCreateElementMap(assignment);
        pressedButtons.Add(pressed.elementIdentifierName);
        ReInput.userDataStore.Save();

        button.Refresh(0, change.controllerMap);
        button.myRemapIcon.myPrimaryLabel = button.primaryLabel.text;
        button.myRemapIcon.SetIconAtStart();
        button.myRemapIcon.transform.localPosition = button.remapIconStartPos;

        ReturnLock();
        SettingsManager.instance.NextRemap();
    }

    /// <summary>
    /// Every joystick goes back to the default bindings of the input configuration; the caller saves.
    /// </summary>
    public void SetDefault()
    {
        player.controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
        pressedButtons.Clear();
        RefreshRows();
    }
}
