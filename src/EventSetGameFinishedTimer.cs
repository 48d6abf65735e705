using UnityEngine;

/// <summary>
/// Stores the current gameplay timer as the game finish time, then continues.
/// </summary>
public class EventSetGameFinishedTimer : EventBase
{
    public override void Trigger()
    {
        SaveManager.instance.gameFinishedTimer = SaveManager.instance.gameplayTimer;
        NextInLine();
    }
}//class
