using UnityEngine;

/// <summary>
/// Asks DisBlockManager to update its blocks, then continues.
/// </summary>
public class EventUpdateDisBlocks : EventBase
{
    public override void Trigger()
    {
        DisBlockManager.instance.UpdateBlocks();
        NextInLine();
    }
}//class
