using UnityEngine;

/// <summary>
/// When pacifist mode is still locked and the saved rose value is 1, unlocks it in the system
/// settings. It then saves the settings and flags the unlock for this playthrough. The chain
/// continues either way.
/// </summary>
public class EventUnlockPacifistMode : EventBase
{
    public override void Trigger()
    {
        if (SystemSaveSettings.instance.pacifistModeUnlocked == 0 && SaveManager.instance.rose == 1)
        {
            SystemSaveSettings.instance.pacifistModeUnlocked = 1;
            PlatformScript.instance.SaveSettings();
            StatsScreenEnabler.instance.pacifistModeUnlockedInThisPlayThrough = true;
            Debug.Log("Unlocked pacifist mode");
        }

        else
        {
            Debug.Log("Didn't unlock pacifist-mode");
        }

        NextInLine();
    }
}//class
