using UnityEngine;

/// <summary>
/// Raises boss health to 8 and sets the takeDamage state only when health is below 8; the chain
/// continues either way.
/// </summary>
public class EventRefillBossHealth : EventBase
{
    public BossBaseManager boss;
    public override void Trigger()
    {
        if (boss.healthValue < 8)
        {
            boss.healthValue = 8;
            boss.bossState = BossBaseManager.BossStates.takeDamage;
        }
        NextInLine();
    }
}
