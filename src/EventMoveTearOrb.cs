using UnityEngine;


/// <summary>
/// Teleports an orb, tear or petal to a marker and lets its own script re-snap it vertically.
/// </summary>
public class EventMoveTearOrb : EventBase
{
    public GameObject orbOrTear;
    
    public Transform position;

    public override void Trigger()
    {
        orbOrTear.transform.position = position.position;
        
        //if the object that just got moved has these scripts, veritcal adjustments must be preformed so it will not get stuck in the floor/walls
        if (orbOrTear.GetComponent<OrbScript>()) 
        { 
            orbOrTear.GetComponent<OrbScript>().SetNewVerticalPosition();
        } else if(orbOrTear.GetComponent<TearScript>())
        {
            orbOrTear.GetComponent<TearScript>().SetNewVerticalPosition();

        } else if (orbOrTear.GetComponent<ItemPickup>() && orbOrTear.GetComponent<ItemPickup>().itemType == ItemPickup.ItemTypes.petal)
        {
            orbOrTear.GetComponent<ItemPickup>().SetNewVerticalPosition();
        }

        NextInLine();
    }
}
