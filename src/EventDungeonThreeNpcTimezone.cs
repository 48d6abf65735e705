/*
 * Shows or hides one NPC for a time period: setToPresent hides its sprite and disables its
 * NpcScript, otherwise both are enabled, and then the chain continues.
 */
using UnityEngine;

public class EventDungeonThreeNpcTimezone : EventBase
{
    public bool setToPresent;
    public GameObject npc;
    public override void Trigger()
    {        
        if (setToPresent)
        {
            SetDisable();
        }
        else
        {
            SetEnable();
        }
        NextInLine();
    }

    void SetEnable()
    {
        // The NpcScript is optional, but the SpriteRenderer must exist.
        if (npc.GetComponent<NpcScript>() != null)
        {
            npc.GetComponent<NpcScript>().enabled = true;
        }
        npc.GetComponent<SpriteRenderer>().enabled = true;
    }

    void SetDisable()
    {
        if (npc.GetComponent<NpcScript>() != null)
        {
            npc.GetComponent<NpcScript>().enabled = false;
        }
        npc.GetComponent<SpriteRenderer>().enabled = false;
    }
}
