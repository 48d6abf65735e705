using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rewired;

/// <summary>
/// Runs the keyboard rows of the settings screen: gives each RemapButtonKeyboard its action (the assignable actions
/// of the input configuration in order, an axis giving one row per side) and rebinds a row to the next key pressed.
/// </summary>
public class RemapManagerKeyboard : RemapManager
{
    public static RemapManagerKeyboard instance;

    public List<RemapButtonKeyboard> bindButtons = new List<RemapButtonKeyboard>();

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

        RefreshRows();
    }

    private void SetUpRow(int row, InputAction action, Pole pole)
    {
        if (row < bindButtons.Count)
        {
            bindButtons[row].SetUp(this, action, pole, false, row, 0);
        }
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
        return ControllerType.Keyboard;
    }

    /// <summary>
    /// Primary and alternative bindings live in the same map: the keyboard's.
    /// </summary>
    public ControllerMap GetBindMap(BindState state)
    {
        currentControllerMap = player.controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, ReInput.controllers.Keyboard.id, 0);
        return currentControllerMap;
    }

    public void RemapStart(RemapButtonKeyboard button, ElementAssignmentChange change)
    {
        StartCoroutine(WaitForKey(button, change));
    }

    /// <summary>
    /// Takes the next key pressed that is not bound yet in this session, puts it in place of the row's old binding,
    /// shows it on the row and hands the lock back.
    /// </summary>
    IEnumerator WaitForKey(RemapButtonKeyboard button, ElementAssignmentChange change)
    {
        ControllerPollingInfo pressed = new ControllerPollingInfo();
        while (!pressed.success)
        {
            // Waits a frame first, so the key that started the rebind is not taken as the new binding.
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
        assignment.keyboardKey = pressed.keyboardKey;
        assignment.invert = change.invert;
        change.controllerMap.ReplaceOrCreateElementMap(assignment);
        pressedButtons.Add(pressed.elementIdentifierName);
        ReInput.userDataStore.Save();

        button.Refresh(0, change.controllerMap);
        button.myRemapIcon.myPrimaryLabel = button.primaryLabel.text;
        button.myRemapIcon.SetIconAtStart();
        button.myRemapIcon.transform.localPosition = button.remapIconStartPos;

        ReturnLock();
        SettingsManager.instance.NextKeyboardRemap();
    }

    /// <summary>
    /// The keyboard goes back to the default bindings of the input configuration; the caller saves.
    /// </summary>
    public void SetDefault()
    {
        player.controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
        pressedButtons.Clear();
        RefreshRows();
    }
}
