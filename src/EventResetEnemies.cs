/*
 * Tells the camera script to reset enemies, then continues the chain.
 */
using UnityEngine;


public class EventResetEnemies : EventBase
{

    public override void Trigger()
    {

        CameraScript.instance.ResetEnemies();

        NextInLine();
    }
}
