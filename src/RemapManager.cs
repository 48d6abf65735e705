using System.Collections.Generic;
using Rewired;
using UnityEngine;

/// <summary>
/// What the keyboard and the controller remap managers share: the bind states, the description of one rebind, the
/// keys or buttons bound in this remap session, and the lock that lets one row rebind at a time.
/// </summary>
public class RemapManager : MonoBehaviour
{
    /// <summary>
    /// Keys or elements bound during this remap session; they are not taken again until SettingsManager clears the
    /// list after the last row.
    /// </summary>
    public List<string> pressedButtons = new List<string>();
    public ControllerMap currentControllerMap;

    protected Player player;
    private bool locked;

    public enum BindState
    {
        Primary,
        Alt
    }

    /// <summary>
    /// One rebind: which controller and map, the element map to replace (-1 for none) and the action with its side.
    /// </summary>
    public class ElementAssignmentChange
    {
        public int playerId;
        public int controllerId;
        public ControllerType controllerType;
        public ControllerMap controllerMap;
        public int actionElementMapId;
        public int actionId;
        public Pole actionAxisContribution;
        public InputActionType actionType;
        public bool assignFullAxis;
        public bool invert;

        public ElementAssignmentChange(int playerId, int controllerId, ControllerType controllerType, ControllerMap controllerMap, int actionElementMapId, int actionId, Pole actionAxisContribution, InputActionType actionType, bool assignFullAxis, bool invert)
        {
            this.playerId = playerId;
            this.controllerId = controllerId;
            this.controllerType = controllerType;
            this.controllerMap = controllerMap;
            this.actionElementMapId = actionElementMapId;
            this.actionId = actionId;
            this.actionAxisContribution = actionAxisContribution;
            this.actionType = actionType;
            this.assignFullAxis = assignFullAxis;
            this.invert = invert;
        }
    }

    /// <summary>
    /// Only one row rebinds at a time: the row takes the lock before RemapStart and it comes back once the new key
    /// or button is bound.
    /// </summary>
    public bool GetLock()
    {
        if (locked)
        {
            return false;
        }
        locked = true;
        return true;
    }

    public void ReturnLock()
    {
        locked = false;
    }
}
