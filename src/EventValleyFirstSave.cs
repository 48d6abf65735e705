/*
 * Writes a first checkpoint save from the live scene: parallax, camera and player positions, the
 * scene name, staff ownership and event id 1179. It then saves and continues.
 */
using UnityEngine;

public class EventValleyFirstSave : EventBase
{
    public override void Trigger()
    {
        Debug.Log("First save triggered");
        // Each of the five parallax layers is saved only if CameraScript has it. Layers it lacks
        // keep their earlier saved values.
        if (CameraScript.instance.parallaxObject != null)
        {
            SaveManager.instance.parallaxX = CameraScript.instance.parallaxObject.transform.position.x;
            SaveManager.instance.parallaxY = CameraScript.instance.parallaxObject.transform.position.y;
        }

        if (CameraScript.instance.secondParallaxObject != null)
        {
            SaveManager.instance.secondParallaxX = CameraScript.instance.secondParallaxObject.transform.position.x;
            SaveManager.instance.secondParallaxY = CameraScript.instance.secondParallaxObject.transform.position.y;
        }

        if (CameraScript.instance.thirdParallaxObject != null)
        {
            SaveManager.instance.thirdParallaxX = CameraScript.instance.thirdParallaxObject.transform.position.x;
            SaveManager.instance.thirdParallaxY = CameraScript.instance.thirdParallaxObject.transform.position.y;
        }

        if (CameraScript.instance.fourthParallaxObject != null)
        {
            SaveManager.instance.fourthParallaxX = CameraScript.instance.fourthParallaxObject.transform.position.x;
            SaveManager.instance.fourthParallaxY = CameraScript.instance.fourthParallaxObject.transform.position.y;
        }

        if (CameraScript.instance.fiveParallaxObject != null)
        {
            SaveManager.instance.fifthParallaxX = CameraScript.instance.fiveParallaxObject.transform.position.x;
            SaveManager.instance.fifthParallaxY = CameraScript.instance.fiveParallaxObject.transform.position.y;
        }

        // Camera and player start positions come from their live transforms, so this must run
        // while both are in place.
        SaveManager.instance.cameraStartX = CameraScript.instance.transform.position.x;
        SaveManager.instance.cameraStartY = CameraScript.instance.transform.position.y;
        // The staff is set in both the save data and the live inventory so the two agree before
        // Save.
        SaveManager.instance.staff = 1;
        InventoryManager.instance.staff = 1;

        SaveManager.instance.playerStartX = pl_Movement.instance.transform.position.x;
        SaveManager.instance.playerStartY = pl_Movement.instance.transform.position.y;
        SaveManager.instance.cp_area = GameOverManager.instance.sceneName;

        // The facing direction is always saved as 1.
        SaveManager.instance.playerDirection = 1;
        SaveManager.instance.savedEventVariables.Add(1179);
        // Save runs after every value above is set, so the save holds all of them.
        SaveManager.instance.Save();
        NextInLine();

    }
}//class
