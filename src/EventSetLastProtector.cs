using UnityEngine;

/// <summary>
/// Makes the assigned protector the last one and stops it from ignoring death, then continues.
/// </summary>
public class EventSetLastProtector : EventBase
{
    public ProtectorBoss protector;
    public override void Trigger()
    {
        protector.ignoreDeath = false;
        protector.lastProtector = true;
        NextInLine();
    }
}
