/*
 * Chooses between the real and the fake dungeon door from the saved puzzle state and water height,
 * then continues the chain.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventCheckWaterLevelLowEnough : EventBase
{
    [SerializeField] GameObject doorObject;
    [SerializeField] GameObject fakeDoorObject;    
    int puzzleIDForDungeonDoor;

    [Header("This value should be similair to the height of the door in Dungeon2")]
    [SerializeField] float doorEntranceHeight = 20;

    public override void Trigger()
    {
        puzzleIDForDungeonDoor = GetPuzzleID();

        if (SaveManager.instance.savedEventVariables.Contains(puzzleIDForDungeonDoor))
        {
            // Below the entrance height the real door shows; at or above it the fake door shows.
            if(SaveManager.instance.dTwoWaterHeight < doorEntranceHeight)
            {
                ToggleDoor(true);
            }
            else
            {
                ToggleDoor(false);
            }
        }
        else
        {
            // When the puzzle is not saved, only the fake door is hidden and the real door keeps
            // its scene state.
            fakeDoorObject.SetActive(false);
        }

        NextInLine();
    }

    void ToggleDoor(bool toggle)
    {
        doorObject.SetActive(toggle);
        fakeDoorObject.SetActive(!toggle);
    }

    int GetPuzzleID()
    {
        // Appends the active scene's build index as digits: build index 3 gives 99013, and build
        // index 12 gives 990112.
        int startID = 9901;
        startID = int.Parse(startID.ToString() + SceneManager.GetActiveScene().buildIndex.ToString());

        return startID;
    }
}
