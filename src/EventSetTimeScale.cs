/*
 * Sets the global Time.timeScale, then continues the chain; 0 stops scaled time.
 */
using UnityEngine;


public class EventSetTimeScale : EventBase
{
    [SerializeField] private float newTimeScale;

    public override void Trigger()
    {
        Time.timeScale = newTimeScale;

        NextInLine();
    }
}
