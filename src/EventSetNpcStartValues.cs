using UnityEngine;

/// <summary>
/// Records the NPC's current position and scale as its start values, can set its player placement
/// target, then continues.
/// </summary>
public class EventSetNpcStartValues : EventBase
{
    public NpcScript npc;
    public Transform playerPlacementPosition;
    public override void Trigger()
    {
        npc.startPos = new Vector2(npc.transform.position.x, npc.transform.position.y);
        npc.startScale = new Vector2(npc.transform.localScale.x, npc.transform.localScale.y);
        // Without a placement position, the NPC keeps the one it already has.
        if (playerPlacementPosition != null)
        {
            npc.playerPlacementPosition = playerPlacementPosition;
        }

        NextInLine();
    }
}//class
