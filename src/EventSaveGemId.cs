/*
 * Adds the gem's id to the saved destroyed gems, skipping it if already present, then continues.
 */
using UnityEngine;


public class EventSaveGemId : EventBase
{
    public GemScript gem;

    public override void Trigger()
    {

        if (!SaveManager.instance.destroyedGems.Contains(gem.gemId))
        {
            SaveManager.instance.destroyedGems.Add(gem.gemId);
        }

        NextInLine();
    }
}
