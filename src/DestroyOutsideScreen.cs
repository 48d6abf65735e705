/*
 * Destroys the object on the first frame IsInsideCamera reports it as outside; subclasses can
 * override that check.
 */
using UnityEngine;

public class DestroyOutsideScreen : MonoBehaviour
{
    protected Vector2 myScreenPos;

    void Update()
    {
        if (!IsInsideCamera())
        {
            Destroy(gameObject);
        }
    }
    /// <summary>
    /// Checks if the game object is inside the camera.
    /// </summary>
    public virtual bool IsInsideCamera ()
    {
        myScreenPos = Camera.main.WorldToScreenPoint(transform.position);

        float screenMaxDynamicX = Screen.width;
        float screenMaxDynamicY = Screen.height;
        float screenMinDynamicX = 0;
        float screenMinDynamicY = 0;

        // Without a CameraScript the object counts as outside and is destroyed at once.
        if (CameraScript.instance == null)
        { return false; }

        switch (CameraScript.instance.cameraState)
        {
            // With a static camera the screen position must fall within 0..Screen.width and
            // 0..Screen.height pixels.
            case CameraScript.cameraStates.camStatic:
                myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
                screenMaxDynamicX = Screen.width;
                screenMaxDynamicY = Screen.height;
                break;
            // In the horizontal state x is compared in world units against the camera's scroll
            // range widened by 20, while y stays a screen pixel coordinate checked against
            // 0..Screen.height. The vertical state swaps the axes and uses a margin of 11.
            case CameraScript.cameraStates.camHorizontal:
                myScreenPos.x = transform.position.x;
                screenMinDynamicX = CameraScript.instance.minX - 20;
                screenMaxDynamicX = (CameraScript.instance.maxX) + 20 ;
                break;
            case CameraScript.cameraStates.camVertical:
                myScreenPos.y = transform.position.y;
                screenMinDynamicY = CameraScript.instance.minY - 11 ;
                screenMaxDynamicY = CameraScript.instance.maxY + 11 ;
                break;
            default:
                screenMaxDynamicX = Screen.width;
                screenMaxDynamicY = Screen.height;
                break;
        }

        if (myScreenPos.x < screenMinDynamicX || myScreenPos.x > screenMaxDynamicX ||
            myScreenPos.y < screenMinDynamicY || myScreenPos.y > screenMaxDynamicY)
        {
            return false;
        }
        return true;
    }
}
