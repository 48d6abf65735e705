using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Held by each level scene with the level's entrances. At the level's start it places the player
/// (position and facing), the camera and CameraScript's parallax layers from what the last scene
/// wrote to SaveManager: the entrance a door or area exit named, else the assist snapshot of the
/// last room, else the checkpoint when this is its scene, else the entrance at nextAreaIndex.
/// </summary>
public class LevelStartScript : MonoBehaviour
{
    /// <summary>
    /// Indexed by SaveManager.nextAreaIndex.
    /// </summary>
    public List<Entrances> entrances = new List<Entrances>();

    void Start()
    {
        SaveManager save = SaveManager.instance;
        string sceneName = SceneManager.GetActiveScene().name;
        // comingFromMenu is set by Continue and read only here.
        bool fromMenu = save.comingFromMenu == 1;
        save.comingFromMenu = 0;

        if (save.nextArea == sceneName)
        {
            // Cleared so a later death or Continue in this scene does not take the entrance again.
            save.nextArea = string.Empty;
            PlaceAtEntrance(entrances[save.nextAreaIndex]);
            if (entrances[save.nextAreaIndex].saveGameWhenEntering)
            {
                save.Save();
            }
        }
        else if (SystemSaveSettings.instance.assistModeRespawn == 1 && save.assistArea == sceneName)
        {
            Place(new Vector2(save.assistPlayerStartX, save.assistPlayerStartY), save.assistDirection,
                new Vector2(save.assistCameraStartX, save.assistCameraStartY),
                new Vector2(save.assistParallaxX, save.assistParallaxY),
                new Vector2(save.assistSecondParallaxX, save.assistSecondParallaxY),
                new Vector2(save.assistThirdParallaxX, save.assistThirdParallaxY),
                new Vector2(save.assistFourthParallaxX, save.assistFourthParallaxY),
                new Vector2(save.assistFifthParallaxX, save.assistFifthParallaxY));

            pl_Movement.instance.upsideDown = save.assistGravity == 1;
            if (save.assistBubble)
            {
                pl_AttackMagic.instance.SpawnAssistBubble();
            }
            if (save.assistBlock)
            {
                pl_AttackMagic.instance.SpawnAssistBlock();
            }
            if (save.assistClimbing)
            {
                pl_Movement.instance.StartCoroutine(pl_Movement.instance.DelayedPutZoeOnLadder());
            }
        }
        else if (fromMenu || save.cp_area == sceneName)
        {
            Place(new Vector2(save.playerStartX, save.playerStartY), save.playerDirection,
                new Vector2(save.cameraStartX, save.cameraStartY),
                new Vector2(save.parallaxX, save.parallaxY),
                new Vector2(save.secondParallaxX, save.secondParallaxY),
                new Vector2(save.thirdParallaxX, save.thirdParallaxY),
                new Vector2(save.fourthParallaxX, save.fourthParallaxY),
                new Vector2(save.fifthParallaxX, save.fifthParallaxY));
        }
        else
        {
            PlaceAtEntrance(entrances[save.nextAreaIndex]);
        }
    }

    void PlaceAtEntrance(Entrances entrance)
    {
        Place(entrance.playerPosition, entrance.startDirection, entrance.cameraPosition, entrance.parallaxPosition,
            entrance.secondParallaxPosition, entrance.thirdParallaxPosition, entrance.fourthParallaxPosition,
            entrance.fifthParallaxPosition);
    }

    /// <summary>
    /// The facing is the sign of the player's x scale, as CameraScript and CheckpointScript save it.
    /// CameraScript.Start takes its layers' slide start and end from where they stand; both are set
    /// here as well, for when it has already run, so the next swipe slides on from the new place.
    /// </summary>
    void Place(Vector2 player, int direction, Vector2 camera, Vector2 first, Vector2 second, Vector2 third,
        Vector2 fourth, Vector2 fifth)
    {
        Transform zoe = pl_Movement.instance.transform;
        zoe.position = player;
        zoe.localScale = new Vector2(direction, zoe.localScale.y);

        CameraScript cam = CameraScript.instance;
        cam.InstantlyMoveCamera(camera.x, camera.y);

        MoveLayer(cam.parallaxObject, first);
        cam.parStart = cam.parEnd = first;
        MoveLayer(cam.secondParallaxObject, second);
        cam.secondParStart = cam.secondParEnd = second;
        MoveLayer(cam.thirdParallaxObject, third);
        cam.thirdParStart = cam.thirdParEnd = third;
        MoveLayer(cam.fourthParallaxObject, fourth);
        cam.fourthParStart = cam.fourthParEnd = fourth;
        MoveLayer(cam.fiveParallaxObject, fifth);
        cam.fiveParStart = cam.fiveParEnd = fifth;
    }

    static void MoveLayer(GameObject layer, Vector2 position)
    {
        if (layer != null)
        {
            layer.transform.position = position;
        }
    }
}
