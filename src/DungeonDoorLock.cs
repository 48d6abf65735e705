using UnityEngine;

/// <summary>
/// Lock on a dungeon door, opened by EventOpenDungeonLock. Its puzzle id is saved in
/// savedPuzzleVariables, as LockedKeyDoorScript keeps its own, so the lock stays open on later
/// loads.
/// </summary>
public class DungeonDoorLock : MonoBehaviour
{
    public int puzzleId;

    void Start()
    {
        if (SaveManager.instance.savedPuzzleVariables.Contains(puzzleId))
        {
            gameObject.SetActive(false);
        }
    }

    public void UnlockDoor()
    {
        SaveManager.instance.savedPuzzleVariables.Add(puzzleId);
        gameObject.SetActive(false);
    }
}
