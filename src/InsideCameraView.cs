/*
 * Reports whether a transform lies inside the area the camera can show, with a test that depends
 * on the camera's state.
 */
using UnityEngine;

public class InsideCameraView
{
    public static bool IsInsideView(Transform transform)
    {
        Vector3 objectPos = Camera.main.WorldToScreenPoint(transform.position);

        float camWidth = Screen.width;
        float camHeight = Screen.height;

        float maxX = 0;
        float maxY = 0;

        // A static camera is checked in screen pixels. For horizontal or vertical cameras one axis
        // is swapped to world coordinates and tested against the camera's scroll limits widened by
        // 20 or 11 units, while the other axis stays in screen pixels.
        switch (CameraScript.instance.cameraState)
        {
            case CameraScript.cameraStates.camStatic:
                objectPos = Camera.main.WorldToScreenPoint(transform.position);

                camWidth = Screen.width;
                camHeight = Screen.height;
                break;
            case CameraScript.cameraStates.camHorizontal:
                objectPos.x = transform.position.x;

                maxX = CameraScript.instance.minX - 20;
                camWidth = CameraScript.instance.maxX + 20;
                break;
            case CameraScript.cameraStates.camVertical:
                objectPos.y = transform.position.y;

                maxY = CameraScript.instance.minY - 11;
                camHeight = CameraScript.instance.maxY + 11;
                break;
        }

        // maxX and maxY act as lower bounds. Example: horizontal with minX 0 and maxX 50 accepts
        // world x from -20 to 70, bounds included.
        if (objectPos.x < maxX || objectPos.x > camWidth || objectPos.y < maxY || objectPos.y > camHeight)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
