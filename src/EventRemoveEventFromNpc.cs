/*
 * Clears the selected event references on an NPC: after dialog, on a yes answer or on a no answer.
 * Unselected ones are left as they are.
 */
using UnityEngine;

public class EventRemoveEventFromNpc : EventBase
{

    public NpcScript npc;
    public bool removeEventAfterDialog;
    public bool removeYesAnswerEvent;
    public bool removeNoAnswerEvent;

    public override void Trigger()
    {
        if(removeEventAfterDialog == true)
        {
            npc.eventAfterDialog = null;
        }

        if (removeYesAnswerEvent == true)
        {
            npc.eventOnYesAnswer=null;
        }

        if(removeNoAnswerEvent==true)
        {
            npc.eventOnNoAnswer=null;
        }

        NextInLine();
    }
}
