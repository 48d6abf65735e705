/*
 * Sets the NPC's post-dialog behaviour from the inspector flags, then starts its dialog and
 * advances the chain at once.
 */
using UnityEngine;

public class EventTriggerDialog : EventBase
{
    public NpcScript npc;
    public bool adjustPlayerPosition;
    public bool removeEventFromNPC;
    public bool delayPlStateSetToNavigation;
    public bool changePlayerStateToEventAfterDialouge;

    public override void Trigger()
    {
        npc.changePlayerStateToEventAfterDialouge = changePlayerStateToEventAfterDialouge;

        // These two flags only ever set NPC values and never clear them, so false here leaves any
        // earlier setting in place.
        if (removeEventFromNPC)
        {
            npc.eventAfterDialog = null;
        }
        if (delayPlStateSetToNavigation)
        {
            npc.delayPlayerStateAfterDialog = true;
        }

        npc.StartDialog(adjustPlayerPosition);
        NextInLine();
    }
}
