/*
 * Lights a CatacombsLight as an event step, either saving that state or not, then continues the
 * chain.
 */
using UnityEngine;

public class EventLitFlames : EventBase
{
    public CatacombsLight lightToBeLit;
    public int lightId;
    [SerializeField] bool saveLightLit = true;

    private void Start()
    {
        // The lookup waits 0.2 seconds. A Trigger before then uses whatever light was set in the
        // inspector, and with none it only continues the chain.
        Invoke("DelayedStart", 0.2f);
    }

    void DelayedStart()
    {
        CatacombsLight[] lights = FindObjectsOfType<CatacombsLight>();
        for (int i = 0; i < lights.Length; i++)
        {
            // If several lights share lightId, the last one found wins; with no match the
            // inspector value is kept.
            if(lights[i].lightId == lightId)
            {
                lightToBeLit = lights[i];
            }
        }
    }
    public override void Trigger()
    {
        if(lightToBeLit != null)
        {
            if(saveLightLit == true)
            {
            lightToBeLit.LitByEvent();
            }
            else
            {
            lightToBeLit.LitByEventDontSave();
            }
        }
        NextInLine();
    }
}
