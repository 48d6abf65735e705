using System.Collections;
using UnityEngine;

/// <summary>
/// Lightning door: lightning, fire and energy orbs set it burning, after which it is gone. Its
/// puzzle id is saved in savedPuzzleVariables, as LockedKeyDoorScript keeps its own, so a burned
/// door stays gone on later loads.
/// </summary>
public class BurnableDoor : MonoBehaviour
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

    public void ReceiveDamage(int damage, int type)
    {
        StartCoroutine(StartBurning());
    }

    /// <summary>
    /// Also started by name (ValoProjectile).
    /// </summary>
    public IEnumerator StartBurning()
    {
        // Turning off the collider first lets the player through and keeps later hits from
        // starting the burn again.
        GetComponent<Collider2D>().enabled = false;
        SaveManager.instance.savedPuzzleVariables.Add(puzzleId);

        // The door burns for one second before it disappears.
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
}
