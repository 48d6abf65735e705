/*
 * Asks PlatformScript to reward the achievement named by achievementId, then advances.
 */
using UnityEngine;

public class EventTriggerAchievement : EventBase 
{
    public string achievementId;

    public override void Trigger()
    {
        PlatformScript.instance.RewardAchievement(achievementId);
        NextInLine();
    }

}
