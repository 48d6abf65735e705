using UnityEngine;

/// <summary>
/// Reports the assigned gem and its id to the chest as destroyed, then continues the chain.
/// </summary>
public class EventRegisterChestGemDestroyed : EventBase
{
    public GemChestScript chest;
    public GemScript gem;
    public override void Trigger()
    {
        chest.RegisterDestroyedGems(gem.gemId, gem);
        NextInLine();
    }
}//class
