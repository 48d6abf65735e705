using UnityEngine;
public class EventActivatePopupLadder : EventBase
{
    public PopupLadder popupLadder;

    public override void Trigger() // this method will be excecuted when the main script (EventManager) calls it 
    {
        // The ladder is extended before the chain continues.
        popupLadder.ExtendLadder();

        NextInLine();
    }
}
