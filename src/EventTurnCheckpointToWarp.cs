/*
 * Registers checkpointId as warpable in SaveManager and sets up its warp point once; a duplicate
 * id skips setup, but the chain still advances.
 */
using UnityEngine;

public class EventTurnCheckpointToWarp : EventBase 
{
    public int checkpointId;
    public CheckpointScript checkpoint;

    public override void Trigger()
    {
        if (!SaveManager.instance.warpableCheckpoints.Contains(checkpointId))
        {
            SaveManager.instance.warpableCheckpoints.Add(checkpointId);
            CheckpointWarpManager.instance.SetUpNewWarpPoint(true, checkpoint);
        }

        NextInLine();
    }
}
