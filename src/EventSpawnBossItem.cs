/*
 * Asks the boss to start its boss item spawn coroutine, then continues the chain.
 */
using UnityEngine;

public class EventSpawnBossItem : EventBase
{
    [SerializeField] private BossBaseManager boss;
    public override void Trigger()
    {
        boss.StartSpawnBossItemCoroutine();

        NextInLine();
    }
}
