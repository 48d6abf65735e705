/*
 * Branches on whether bossOne is exactly 1, triggering one of two events instead of continuing its
 * own chain.
 */
using UnityEngine;

public class EventCheckOrbInventory : EventBase
{
    public EventBase ifEnough;
    public EventBase ifNotEnough;
    public override void Trigger()
    {
        if (InventoryManager.instance.bossOne == 1)
        {
            ifEnough.Trigger();
        }
        else
        {
            ifNotEnough.Trigger();
        }
    }
}
