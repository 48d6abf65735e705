/*
 * Configures the saga NPC before its intro dialog: it may clear eventAfterDialog and may set
 * delayPlayerStateAfterDialog. It then starts the dialog and advances the chain immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventTriggerDialogSagaIntro : EventBase 
{
    public NpcScriptSaga npc;
    public bool adjustPlayerPosition;
    public bool removeEventFromNPC;
    public bool delayPlStateSetToNavigation;
    public bool changePlayerStateToEventAfterDialouge;


    public override void Trigger()
    {
        Debug.Log("Triggered");
        if (removeEventFromNPC)
        {
            npc.eventAfterDialog = null;
        }
        if (delayPlStateSetToNavigation)
        {
            npc.delayPlayerStateAfterDialog = true;
        }

        // adjustPlayerPosition is passed through, so the NPC decides whether to reposition the
        // player.
        npc.StartDialog(adjustPlayerPosition);
        NextInLine();
    }

    IEnumerator StartDialouge()
    {
        yield return new WaitForEndOfFrame();
    }

}
