/*
 * Awards speed achievements from gameFinishedTimer: below 14400 with at most five deaths gives
 * both, and below 28800 gives only the second, so a timer of 20000 gives BelowGameplayTimer alone.
 */
using UnityEngine;

public class EventFinishGameTimerAchivementTrigger : EventBase
{
    public override void Trigger()
    {
        if (SaveManager.instance.gameFinishedTimer < 14400 && SaveManager.instance.deathCount <= 5)
        {
            PlatformScript.instance.RewardAchievement("FinishGameTimer");
        }

        if (SaveManager.instance.gameFinishedTimer < 28800)
        {
            PlatformScript.instance.RewardAchievement("BelowGameplayTimer");
        }

        NextInLine();
    }
}
