/*
 * Replays the activation event of the checkpoint whose id matches the saved lit checkpoint, 0.2
 * seconds after Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventDungeonTwoManager : EventBase
{
    public List<CheckpointScript> checkpointList = new List<CheckpointScript>();
    private void Start()
    {
        Invoke("CheckState", 0.2f);
    }
    void CheckState()
    {
        for (int i = 0; i < checkpointList.Count; i++)
        {
            // Every matching checkpoint fires, and a checkpoint without an activation event is
            // skipped.
            if(checkpointList[i].checkpointId == SaveManager.instance.litCheckpointId)
            {
                if (checkpointList[i].eventOnActivation != null)
                {
                    Debug.Log("Activated checkpoint" + checkpointList[i].name);
                    checkpointList[i].eventOnActivation.Trigger();
                }
            }
        }
    }
}
