/*
 * Hides the cursor and starts its chain from Start, without waiting for a trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventStart : EventBase
{
    void Start()
    { 
        Cursor.visible = false;

        NextInLine();
    }

}
