/*
 * Asks the NPC to set the player placement position in front of it, then continues the chain.
 */
using UnityEngine;

public class EventSetNewPlayerPosInFrontOfNPC : EventBase
{
    [SerializeField] private NpcScript npcScript;
    public override void Trigger()
    {
        Debug.Log("Triggered SetNewPlayerPosInFrontOfNPC");
        npcScript.SetPlayerPlacementPositionToInFrontOfNPC();
        
        NextInLine();
    }
}
