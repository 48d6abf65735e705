/*
 * Enables or disables the gravity platforms through GravityPlatformManager, chosen by
 * activationType, then continues the event chain.
 */
using UnityEngine;

public class EventToggleGravityPlatforms : EventBase 
{
    public enum ActivationTypes
    {
        activate,
        deactivate,
    }

    public ActivationTypes activationType;

    public override void Trigger()
    {
        switch (activationType)
        {
            case ActivationTypes.activate:
                GravityPlatformManager.instance.EnablePlatforms();
                break;
            case ActivationTypes.deactivate:
                GravityPlatformManager.instance.DisablePlatforms();
                break;
        }

        // NextInLine runs after either case, so the chain advances whichever option is set.
        NextInLine();
    }

}
