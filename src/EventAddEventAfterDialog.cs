using UnityEngine;
public class EventAddEventAfterDialog : EventBase
{
    public EventBase newEventAfterDialog;
    public NpcScript npc;

    public override void Trigger() // this method will be excecuted when the main script (EventManager) calls it 
    {
        // Replaces any event that was set to run after the NPC's dialog.
        npc.eventAfterDialog = newEventAfterDialog;

        NextInLine();
    }
}
