/*
 * Runs a list of events and then its own chain the first time the chosen key is pressed.
 */
using UnityEngine;

public class EventStartOnGetKey : EventBase
{
    [SerializeField] private KeyCode keyToPress = KeyCode.I;

    private bool hasBeenPressed;

    [SerializeField] private EventBase[] otherEventsToTrigger;
    private void Update()
    {
        if (Input.GetKeyDown(keyToPress) && hasBeenPressed == false)
        {
            // The flag blocks later key presses; a direct Trigger call is not blocked.
            hasBeenPressed = true;

            Trigger();
        }
    }

    public override void Trigger()
    {
        for(int i =0; i < otherEventsToTrigger.Length; i++)
        {
            // The listed events run before this event's own chain continues.
            otherEventsToTrigger[i].Trigger();
        }


        NextInLine();
    }
}
