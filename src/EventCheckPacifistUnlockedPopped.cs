/*
 * Shows the pacifist unlock popup only once. When the mode is unlocked and the popup has not been
 * shown, it marks the popup shown, displays it and continues; otherwise it hands off to another
 * event instead of calling NextInLine.
 */
using UnityEngine;

public class EventCheckPacifistUnlockedPopped : EventBase
{
    [SerializeField] EventBase eventToTriggerIfPacifistPopupHasBeenShown;
    public override void Trigger()
    {
        Debug.Log("Rose item is: " + SystemSaveSettings.instance.pacifistModeUnlocked);
        Debug.Log("Pacifist popup is: " +  SystemSaveSettings.instance.pacifistPopupShown);
        if(SystemSaveSettings.instance.pacifistModeUnlocked == 1 && SystemSaveSettings.instance.pacifistPopupShown == 0)
        {
            // Set before showing, so later triggers take the other branch.
            SystemSaveSettings.instance.pacifistPopupShown = 1;
            InfoPopup.instance.ShowMessage("Pacifist Mode Unlocked!", 3, 0);
            Debug.Log("Popped pacifist mode popup");
            NextInLine();
        }
        else
        {
            eventToTriggerIfPacifistPopupHasBeenShown.Trigger();
            Debug.Log("Triggered other event instead of showing pacifist mode popup");
        }
    }
}
