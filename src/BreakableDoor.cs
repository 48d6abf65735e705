using UnityEngine;

/// <summary>
/// Pendant door that breaks when a Torne projectile hits it. Its puzzle id is saved in
/// savedPuzzleVariables, as LockedKeyDoorScript keeps its own, so a broken door stays gone on
/// later loads.
/// </summary>
public class BreakableDoor : MonoBehaviour
{
    public int puzzleId;

    void Start()
    {
        // puzzleId is set by LevelSpawnHolder right after Instantiate, so it is known here.
        if (SaveManager.instance.savedPuzzleVariables.Contains(puzzleId))
        {
            gameObject.SetActive(false);
        }
    }

    public void BreakDoor()
    {
        SaveManager.instance.savedPuzzleVariables.Add(puzzleId);
        gameObject.SetActive(false);
    }
}
