/*
 * Completes pacifist mode only once: when the mode is enabled, the rose is unbroken and the run is
 * not yet marked complete, it shows the popup, awards the achievement and sets pacifistComplete so
 * it cannot repeat.
 */
using UnityEngine;

public class EventFinishPacifistTrigger : EventBase
{
    public override void Trigger()
    {
        if (SaveManager.instance.pacifistModeEnabled == 1 && SaveManager.instance.brokenRose == 0 && SaveManager.instance.pacifistComplete == 0)
        {
            InfoPopup.instance.ShowMessage("InfoPopupBig_BeatPacifistMode", 2, 2);
            PlatformScript.instance.RewardAchievement("FinishedPacifist");
            SaveManager.instance.pacifistComplete = 1;
        }
        NextInLine();
    }
}
