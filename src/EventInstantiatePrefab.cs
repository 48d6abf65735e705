/*
 * Spawns one copy of the assigned prefab, then continues the event chain.
 */
using UnityEngine;

public class EventInstantiatePrefab : EventBase
{
    [SerializeField] GameObject gameObject;
    
    public override void Trigger()
    {
        Instantiate(gameObject);
        NextInLine();
    }
}
