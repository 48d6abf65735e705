/*
 * Hides fortress walls whose ids are in the saved opened list, both at Start and on each Trigger.
 * For the first half second after the component starts, Update repeatedly restores a saved camera,
 * player and five parallax positions. It then clears those saved values once, so a later load
 * starts without them.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventCentralFortressWalls : EventBase
{
    /// <summary>
    /// Counts up from its Inspector value, so a starting value of 0.5 or more skips the restore
    /// window entirely.
    /// </summary>
    public float delay;
    public List<FortressGhostWall> allFortressWalls = new List<FortressGhostWall>();
    bool resetPositions;
    private void Start()
    {
        for (int i = 0; i < allFortressWalls.Count; i ++)
        {
            if (SaveManager.instance.fortressWallsOpened.Contains(allFortressWalls[i].fortressWallId))
            {
                allFortressWalls[i].gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        delay += Time.deltaTime;
        if(delay < 0.5f)
        {
            // A saved x of exactly 0 on either the camera or the player counts as no saved
            // position, so nothing is moved.
            if(SaveManager.instance.centralFortressCamPos.x != 0 && SaveManager.instance.centralFortressPlayerPos.x != 0)
            {
                CameraScript.instance.InstantlyMoveCamera(SaveManager.instance.centralFortressCamPos.x, SaveManager.instance.centralFortressCamPos.y);
                pl_Movement.instance.transform.position = SaveManager.instance.centralFortressPlayerPos;
                CameraScript.instance.parallaxObject.transform.position = SaveManager.instance.parOne;
                CameraScript.instance.secondParallaxObject.transform.position = SaveManager.instance.parTwo;
                CameraScript.instance.thirdParallaxObject.transform.position = SaveManager.instance.parThree;
                CameraScript.instance.fourthParallaxObject.transform.position = SaveManager.instance.parFour;
                CameraScript.instance.fiveParallaxObject.transform.position = SaveManager.instance.parFive;
            }
        }

        // A delay of exactly 0.5 matches neither branch; resetPositions makes the clearing happen
        // only once.
        if(delay > 0.5f && !resetPositions)
        {
            SaveManager.instance.centralFortressPlayerPos = Vector2.zero;
            SaveManager.instance.centralFortressCamPos = Vector3.zero;
            SaveManager.instance.parOne = Vector2.zero;
            SaveManager.instance.parTwo = Vector2.zero;
            SaveManager.instance.parThree = Vector2.zero;
            SaveManager.instance.parFour = Vector2.zero;
            SaveManager.instance.parFive = Vector2.zero;
            resetPositions = true;
        }
    }

    /// <summary>
    /// Repeats the Start check so that walls opened since then are hidden too.
    /// </summary>
    public override void Trigger()
    {
        for (int i = 0; i < allFortressWalls.Count; i++)
        {
            if (SaveManager.instance.fortressWallsOpened.Contains(allFortressWalls[i].fortressWallId))
            {
                allFortressWalls[i].gameObject.SetActive(false);
            }
        }

        NextInLine();
    }
}
