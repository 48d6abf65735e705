/*
 * Moves the water top to the saved height, skipping this when the height is 0, and continues; z
 * comes from this component's own object, not from the water's.
 */
using UnityEngine;

public class EventDungeonTwoWaterHeight : EventBase
{
    public GameObject waterTop;
    public override void Trigger()
    {        
        if(SaveManager.instance.dTwoWaterHeight != 0)
        {
            waterTop.transform.position = new Vector3(waterTop.transform.position.x, SaveManager.instance.dTwoWaterHeight, transform.position.z);
        }
        NextInLine();
    }
}
