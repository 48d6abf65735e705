/*
 * Sets up catacomb lighting from the lantern count: with none, the darkness flag is set and the
 * lantern light is hidden; otherwise the no-lantern light is hidden and the other flag is set.
 */
using UnityEngine;

public class EventCatacombsSettings : EventBase
{
    public Camera lightCamera;
    public Color noLightColor;
    public Color lightColor;
    public GameObject lightSource;
    public GameObject noLanternLightSource;
    LightSystem lightSystem;
    public override void Trigger()
    {        
        lightSystem = FindObjectOfType<LightSystem>();
        if(InventoryManager.instance.lantern == 0)
        {            
            lightSystem.insideCatacombs = true;
            lightSource.SetActive(false);
        }
        else
        {
            noLanternLightSource.SetActive(false);
            lightSystem.catacombsWithNecklace = true;
        }
        // Runs after the flags are set so that darkness is applied with them.
        lightSystem.SetDarkness();
        NextInLine();
    }
}
