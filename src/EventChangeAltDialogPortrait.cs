/*
 * Swaps the dialog GUI's alternate portrait to newSprite and continues the chain.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventChangeAltDialogPortrait : EventBase
{
    public Sprite newSprite;

    public override void Trigger()
    {
        DialogGui.instance.altPortrait.sprite = newSprite;
        NextInLine();
    }
}
