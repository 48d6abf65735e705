using UnityEngine;

/// <summary>
/// Event step that shows one set of background layers and hides another, and registers itself
/// with CameraScript as the latest such step, so that turning the backgrounds back on in the
/// settings puts this choice back through FixParallax (as EventDungeonThreeManager.FixVisuals
/// does for its layers).
/// </summary>
public class EventCentralParallax : EventBase
{
    public GameObject[] layersToShow;
    public GameObject[] layersToHide;

    public override void Trigger()
    {
        CameraScript.instance.latestCentralParallax = this;

        // Layers are set only when the background setting is zero, as EventDungeonThreeManager
        // does.
        if (SystemSaveSettings.instance.removeBackground == 0)
        {
            FixParallax();
        }

        NextInLine();
    }

    public void FixParallax()
    {
        for (int i = 0; i < layersToShow.Length; i++)
        {
            layersToShow[i].SetActive(true);
        }
        for (int i = 0; i < layersToHide.Length; i++)
        {
            layersToHide[i].SetActive(false);
        }
    }
}
