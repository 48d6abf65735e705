using UnityEngine;

/// <summary>
/// Disables the camera script, or enables it when turnOnCamera is set, then continues.
/// </summary>
public class EventTurnOffCameraScript : EventBase
{
    public bool turnOnCamera;
    public override void Trigger()
    {
        if (!turnOnCamera)
        {
            CameraScript.instance.enabled = false;
        }

        else 
        {
            CameraScript.instance.enabled = true;
        }

        NextInLine();
    }
}//class
