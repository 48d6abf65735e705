/*
 * Applies the saved resolution and fullscreen choice, turns off running in the background, then
 * continues the chain.
 */
using UnityEngine;

public class EventCheckResolution : EventBase
{
    public override void Trigger()
    {
        // Only a fullscreenIndex of 1 means windowed; every other value stays fullscreen.
        bool fullscreen = true;
        if(SystemSaveSettings.instance.fullscreenIndex == 1)
        {            
            fullscreen = false;
        }        

        // Indices 0 to 4 map to resolutions from 640x360 up to 3840x2160. Any other index leaves
        // the resolution as it is, though the background setting below still applies.
        if (SystemSaveSettings.instance.resolutionIndex == 0)
        {
            Screen.SetResolution(640, 360, fullscreen);
        }
        if (SystemSaveSettings.instance.resolutionIndex == 1)
        {
            Screen.SetResolution(1280, 720, fullscreen);
        }
        if (SystemSaveSettings.instance.resolutionIndex == 2)
        {
            Screen.SetResolution(1920, 1080, fullscreen);
        }
        if (SystemSaveSettings.instance.resolutionIndex == 3)
        {
            Screen.SetResolution(2560, 1440, fullscreen);
        }
        if (SystemSaveSettings.instance.resolutionIndex == 4)
        {
            Screen.SetResolution(3840, 2160, fullscreen);
        }
        Application.runInBackground = false;
        NextInLine();
    }
}
