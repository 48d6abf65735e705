/*
 * Converts this UI object's screen position to a world point through the main camera, caches it in
 * worldPosition, and exposes it via a static instance that the last object to wake replaces.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHealthPosition : MonoBehaviour
{
    public static UIHealthPosition instance;

    public Vector2 worldPosition;
    Camera cam;

    private void Awake()
    {
        instance = this;
        cam = Camera.main;
    }

    public Vector2 GetWorldPosition()
    {
        return worldPosition = cam.ScreenToWorldPoint(transform.position); 
    }

}
