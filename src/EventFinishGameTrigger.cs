/*
 * Awards the finished-game achievement on every trigger, marks the first finish in the system
 * settings, and awards NoMagicUpgrade when no skill point was placed.
 */
using UnityEngine;

public class EventFinishGameTrigger : EventBase
{
    public override void Trigger()
    {
        CheckFirstTimeFinishedGame();

        NextInLine();
    }

    void CheckFirstTimeFinishedGame()
    {
        // Moving the popup to the last sibling draws it above the other UI under the same parent.
        InfoPopup.instance.gameObject.transform.SetAsLastSibling();
        PlatformScript.instance.RewardAchievement("FinishedGame");

        if (SystemSaveSettings.instance.firstTimeFinishedGame == 0)
        {
            SystemSaveSettings.instance.firstTimeFinishedGame = 1;
        }

        if (SaveManager.instance.placedSkillPoint == 0)
        {
            PlatformScript.instance.RewardAchievement("NoMagicUpgrade");
        }
    }
}
