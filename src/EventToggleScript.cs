/*
 * Sets the assigned MonoBehaviour's enabled flag to the enable field, then advances.
 */
using UnityEngine;

public class EventToggleScript : EventBase 
{
    [SerializeField] private bool enable = false;
    [SerializeField] private MonoBehaviour scriptToToggle;

    public override void Trigger()
    {
        scriptToToggle.enabled = enable;
        NextInLine();
    }
}
