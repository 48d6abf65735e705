/*
 * Switches the third dungeon between past and present: a currentState of 1 fires the past event
 * and any other value fires the present event, while FixVisuals shows the matching background
 * layers. Start reads the saved state and always fixes the visuals. Trigger re-fires the event for
 * whatever currentState holds and fixes the visuals only when removeBackground is 0.
 */
using UnityEngine;

public class EventDungeonThreeManager : EventBase
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one kept.
    /// </summary>
    public static EventDungeonThreeManager instance;
    public EventBase triggerPast;
    public EventBase triggerPresent;
    public int currentState = 0;
    public bool fixBackgrounds;
    public GameObject[] pastLayer;
    public GameObject[] presentLayer;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        currentState = SaveManager.instance.dungeonThreeState;
        if(currentState == 1)
        {
            triggerPast.Trigger();
        }
        else
        {
            triggerPresent.Trigger();
        }

        FixVisuals();
    }

    public override void Trigger()
    {
        ManageTrigger();
        if (SystemSaveSettings.instance.removeBackground == 0)
        {
            FixVisuals();
        }
        NextInLine();
    }

    void ManageTrigger()
    {
        if (currentState == 1)
        {
            triggerPast.Trigger();
        }
        else
        {
            triggerPresent.Trigger();
        }
    }

    public void FixVisuals()
    {
        // Only a state of 0 shows the present layers; any other value shows the past ones.
        if (currentState == 0)
        {
            for (int i = 0; i < pastLayer.Length; i++)
            {
                pastLayer[i].SetActive(false);
            }
            for (int i = 0; i < presentLayer.Length; i++)
            {
                presentLayer[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < pastLayer.Length; i++)
            {
                pastLayer[i].SetActive(true);
            }
            for (int i = 0; i < presentLayer.Length; i++)
            {
                presentLayer[i].SetActive(false);
            }
        }
    }
}
