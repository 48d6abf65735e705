/*
 * Registers the object in CameraScript's worldObjects list at Start and records its spawn
 * position. ResetObject moves the object back there and reactivates it, but only when
 * CheckIfInsideCamera says the spawn point is outside the view. That test changes with the camera
 * state.
 */
using UnityEngine;

public class WorldObject : MonoBehaviour, IResetObject
{

    //this class will find out from whjere the object is spawning and added to the
    //the list that CameraScript can call upon
    [HideInInspector]
    public Vector3 startPos;
    // Start is called before the first frame update
    void Start()
    {
        AddSelfToList(transform.position);
    }

    public void AddSelfToList(Vector3 startPosition)
    {
        startPos = startPosition;

        CameraScript.instance.worldObjects.Add(gameObject);
    }

    public void ResetObject()
    {
        if (!CheckIfInsideCamera())
        {
            transform.position = startPos;
            gameObject.SetActive(true);
        }
    }

    public virtual bool CheckIfInsideCamera ()
    {
        
        Vector3 screenPosition = Camera.main.WorldToScreenPoint(startPos);

        float screenWidth = Screen.width;
        float screenHeight = Screen.height;

        float screenOffsetX = 0f;
        float screenOffsetY = 0f;


        // A static camera projects the spawn point to screen pixels and checks it against the
        // screen size. The horizontal and vertical states instead put the raw world coordinate on
        // one axis and compare it with the camera's min and max, widened by 20 or 11 units, while
        // the other axis stays in screen pixels.
        switch (CameraScript.instance.cameraState)
        {
            case CameraScript.cameraStates.camStatic:
                screenPosition = Camera.main.WorldToScreenPoint(startPos);
                screenWidth = Screen.width;
                screenHeight = Screen.height;
                break;
            case CameraScript.cameraStates.camHorizontal:
                screenPosition.x = startPos.x;
                screenOffsetX = CameraScript.instance.minX - 20;
                screenWidth = CameraScript.instance.maxX + 20;
                break;
            case CameraScript.cameraStates.camVertical:
                screenPosition.y = startPos.y;
                screenOffsetY = CameraScript.instance.minY - 11;
                screenHeight = CameraScript.instance.maxY + 11;
                break;
            default:
                screenWidth = Screen.width;
                screenHeight = Screen.height;
                break;
        }


        // The bounds are inclusive, so a point exactly on an edge counts as inside.
        if (screenPosition.x < screenOffsetX || screenPosition.x > screenWidth || screenPosition.y < screenOffsetY || screenPosition.y > screenHeight)
        {
            return false;
        }
        else
        {
            return true;
        }
    }
}
