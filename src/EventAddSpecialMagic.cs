using UnityEngine;
public class EventAddSpecialMagic : EventBase
{
    public string magicToAdd;

    public override void Trigger() // this method will be excecuted when the main script (EventManager) calls it 
    {
        // The magic is passed by name as a string.
        HudManager.instance.AddSpecialMagicSprite(magicToAdd);

        NextInLine();
    }
}
