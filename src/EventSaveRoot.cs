/*
 * On Start, disables this whole object when its eventId is already saved, so its events cannot
 * fire again; Trigger only passes the chain on.
 */
using UnityEngine;

public class EventSaveRoot : EventBase
{

    public int eventId;

    private void Start()
    {
        if (SaveManager.instance.savedEventVariables.Contains(eventId))
        {
            Debug.Log(this + " event was found in save, removing event children");

            gameObject.SetActive(false);
        }
    }

    public override void Trigger()
    {

        NextInLine();
    }
}
