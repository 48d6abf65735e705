using UnityEngine;
public class EventAdjustDialogPosition : EventBase
{
	public Vector2 newDialogPosition;
	public NpcScript npc;

	public override void Trigger() // this method will be excecuted when the main script (EventManager) calls it 
	{
		// The new position applies to the NPC's later dialogs.
		npc.dialogPositionOnScreen = newDialogPosition;

		NextInLine();
	}
}
