/*
 * If pacifist mode was unlocked in this playthrough, shows the game-mode message for 2 s. It
 * destroys the StatsScreenEnabler object either way, then continues.
 */
using UnityEngine;

public class EventPacifistModePopup : EventBase
{
    public override void Trigger()
    {
        if (StatsScreenEnabler.instance.pacifistModeUnlockedInThisPlayThrough)
        {
            InfoPopup.instance.ShowMessage("InfoPopup_GameMode", 2f, 2);      
        }
        Destroy(StatsScreenEnabler.instance.gameObject);

        NextInLine();
    }
}//class
