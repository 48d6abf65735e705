using UnityEngine;

/// <summary>
/// Catacombs door: the player opens it by walking into it while holding the catacombs key. The key
/// is kept (it is an item, not a spent key). The puzzle id is saved in savedPuzzleVariables, as
/// LockedKeyDoorScript keeps its own, so the door stays open on later loads.
/// </summary>
public class CatacombsDoorScript : MonoBehaviour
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

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Layer 11 is the player's layer.
        if (collision.gameObject.layer == 11 && InventoryManager.instance.catacombsKey == 1)
        {
            SaveManager.instance.savedPuzzleVariables.Add(puzzleId);
            gameObject.SetActive(false);
        }
    }
}
