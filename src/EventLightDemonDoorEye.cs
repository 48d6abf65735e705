/*
 * Lights one DemonDoor eye per trigger. At three or more lit eyes it opens the door after 1 second
 * and continues the chain 2 seconds later; otherwise it continues at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventLightDemonDoorEye : EventBase
{
    public DemonDoor demonDoor;
    Coroutine doorRoutine;

    void Reset()
    {
        demonDoor = FindObjectOfType<DemonDoor>();
    }
    
    /// <summary>
    /// Trigger is called when an event needs to be triggered
    /// </summary>
    public override void Trigger()
    {
        demonDoor.AddLitEye();
        demonDoor.LightEyes();

        if (demonDoor.litEyes >= 3)
        {
            // doorRoutine is never cleared, so any trigger after the one that opens the door still
            // lights an eye but neither reopens the door nor continues the chain.
            if(doorRoutine == null)
            {
                doorRoutine = StartCoroutine(OpenDoor());
            }
        }
        else
        {
            NextInLine();
        }
    }

    IEnumerator OpenDoor()
    {
        yield return new WaitForSeconds(1f);
        demonDoor.OpenDoor();
        yield return new WaitForSeconds(2f);
        NextInLine();
    }
}
