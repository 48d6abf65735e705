/*
 * Prepares a freshly loaded tiled map by walking every transform under the map's top node. It
 * hands matching background layers to the camera, hides editor and automap nodes, and registers
 * some of them with the debug manager when one exists. It also resets water offsets, and the
 * resolution is reapplied 0.2 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using SuperTiled2Unity;

public class EventLevelSetup : EventBase
{
    public Transform topLevelNode;
    Transform backgroundNode;
    List<Transform> levelGO = new List<Transform>();
    List<MeshRenderer> backgrounds = new List<MeshRenderer>();

    public override void Trigger()
    {
        ManageLevel();
        // Delayed by Invoke, so the chain continues before the resolution changes.
        Invoke("ChangeResolution", 0.2f);
        NextInLine();
    }

    void ChangeResolution()
    {
        if (SettingsManager.instance != null)
        {
            // Skipped when no SettingsManager instance exists.
            SettingsManager.instance.ChangeResolution(SystemSaveSettings.instance.resolutionIndex, false);
        }
    }

    void ManageLevel()
    {
        // Without an assigned node, the first SuperMap in the scene is used; with no SuperMap in
        // the scene this step fails.
        if (topLevelNode == null)
        {
            SuperMap map = (SuperMap)FindObjectOfType(typeof(SuperMap));
            topLevelNode = map.gameObject.transform;
        }
        
        // GetComponentsInChildren includes topLevelNode itself and leaves out inactive children.
        Transform[] allComponents = topLevelNode.GetComponentsInChildren<Transform>();
        for (int i = 0; i < allComponents.Length; i ++)
        {
            levelGO.Add(allComponents[i]);
        }

        // Matches are by exact, case-sensitive object name, and each name belongs to only one
        // group below.
        foreach (Transform targetTransform in levelGO)
        {
            //Update the Camera with the background nodes.
            if (targetTransform.name == "BackgroundGFX3" || targetTransform.name == "Past-BackgroundGFX3" || targetTransform.name == "Present-BackgroundGFX3" || targetTransform.name == "Past-BackgroundGFX4" || targetTransform.name == "Present-BackgroundGFX4" || targetTransform.name == "AM-Present-BackgroundGFX3" || targetTransform.name == "AM-Past-BackgroundGFX3" || targetTransform.name == "BackgroundGFX4" || targetTransform.name == "AM-Shadow" || targetTransform.name == "BackgroundGFX5" || targetTransform.name == "Shadow" || targetTransform.name == "Light")
            {
                CameraScript.instance.backgroundLayers .Add(targetTransform.gameObject);
            }
            //Deactivate sprites & DebugManager automap
            if (targetTransform.name == "Sprites")
            {
            	targetTransform.gameObject.SetActive(false);
            }

            if (targetTransform.name == "Automap")
            {
                // Automap and grid tile nodes are handed to the debug manager before being hidden,
                // and are hidden even when the debug manager is absent.
                if(DebugManager.instance != null)
                {
                    DebugManager.instance.automapNode.Add(targetTransform.gameObject);
                }
                    targetTransform.gameObject.SetActive(false);
            }

            if(targetTransform.name == "GridTiles")
            {  
                if(DebugManager.instance != null)
                {
                    DebugManager.instance.gridTilesNode = targetTransform.gameObject;
                }
                targetTransform.gameObject.SetActive(false);
            }

            if(targetTransform.name == "GridRooms")
            {
                targetTransform.gameObject.SetActive(false);
            }

            if (targetTransform.name == "Path")
            {
                targetTransform.gameObject.SetActive(false);
            }

            if(targetTransform.name == "AM-Sprites" || targetTransform.name == "AM-Past-Sprites" || targetTransform.name == "AM-Present-Sprites")
            {
                targetTransform.gameObject.SetActive(false);
            }

            if(targetTransform.name == "Lush-Water" || targetTransform.name == "Water")
            {
                // Water layers are placed at local (0, -1, -1) relative to their parent.
                targetTransform.gameObject.transform.localPosition = new Vector3(0, -1, -1);
            }
        }
    }
}
