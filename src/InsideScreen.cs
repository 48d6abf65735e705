/*
 * Tells whether a world position lies within a box around the camera: 20 units either side
 * horizontally and 11 vertically. When the camera scrolls, the box is widened along that axis to
 * the CameraScript range, and the optional offsets widen it further.
 */
using UnityEngine;

public class InsideScreen : MonoBehaviour
{

    public static bool IsInsideScreen(Vector2 position)
    {
        return IsInsideScreen(position, 0, 0);
    }

    public static bool IsInsideScreen(Vector2 position, float heightOffset, float widthOffset)
    {
        // With no CameraScript, every position counts as outside.
        if (CameraScript.instance == null)
        { return false; }

        float screenMaxDynamicX = CameraScript.instance.transform.position.x + 20;
        float screenMaxDynamicY = CameraScript.instance.transform.position.y + 11;
        // The minimums start at 0; each camera state below sets its own.
        float screenMinDynamicX = 0;
        float screenMinDynamicY = 0;

        switch (CameraScript.instance.cameraState)
        {
            case CameraScript.cameraStates.camStatic:
                screenMinDynamicX = CameraScript.instance.transform.position.x - 20;
                screenMinDynamicY = CameraScript.instance.transform.position.y - 11;
                break;
            case CameraScript.cameraStates.camHorizontal:
                screenMinDynamicX = CameraScript.instance.minX - 20;
                screenMinDynamicY = CameraScript.instance.transform.position.y - 11;
                screenMaxDynamicX = (CameraScript.instance.maxX) + 20;
                break;
            case CameraScript.cameraStates.camVertical:
                screenMinDynamicY = CameraScript.instance.minY - 11;
                screenMinDynamicX = CameraScript.instance.transform.position.x - 20;
                screenMaxDynamicY = CameraScript.instance.maxY + 11;
                break;
            // Any other state uses Screen.width and Screen.height in pixels as the maximums, with
            // minimums of 0.
            default:
                screenMaxDynamicX = Screen.width;
                screenMaxDynamicY = Screen.height;
                break;
        }
        // A static camera at (0, 0) gives x -20..20 and y -11..11, so a point at x 21 is outside
        // unless widthOffset is at least 1. heightOffset comes before widthOffset in the
        // parameters.
        if (position.x < screenMinDynamicX - widthOffset || position.x > screenMaxDynamicX + widthOffset ||
            position.y < screenMinDynamicY - heightOffset || position.y > screenMaxDynamicY + heightOffset)
        {
            return false;
        }
        return true;
    }
}
