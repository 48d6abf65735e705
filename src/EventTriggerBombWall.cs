/*
 * Runs bombWall's ExplosionDelay coroutine on this component, then advances without waiting.
 */
using UnityEngine;

public class EventTriggerBombWall : EventBase 
{

    public BombWallSetup bombWall;

    public override void Trigger()
    {
        StartCoroutine(bombWall.ExplosionDelay());
        NextInLine();
    }


}
