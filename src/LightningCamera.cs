/*
 * Makes the attached camera render into a screen-sized render texture with no depth buffer, and
 * recreates the texture whenever the screen size changes. It also keeps the camera's background
 * equal to the light system's overall darkness colour when that system exists.
 */
using UnityEngine;

public class LightningCamera : MonoBehaviour
{
    protected int width;
    protected int height;
    protected RenderTexture target;
    protected Camera camComponent;


    // Use this for initialization
    void Start()
    {
        camComponent = GetComponent<Camera>();

        target = new RenderTexture(Screen.width, Screen.height, 0);
        width = Screen.width;
        height = Screen.height;
        target.name = "TextureFromCamera_" + gameObject.name;
        target.Create();
        camComponent.targetTexture = target;
    }

    // Update is called once per frame
    void Update()
    {
        if (LightSystem.instance != null)
        {
            camComponent.backgroundColor = LightSystem.instance.overallDarknessColor;
        }

        // width and height hold the size the current texture was made for, so comparing them with
        // Screen detects a resize.
        if (width != Screen.width || height != Screen.height)
        {
            target = new RenderTexture(Screen.width, Screen.height, 0);
            width = Screen.width;
            height = Screen.height;
            target.name = "TextureFromCamera_" + gameObject.name;
            target.Create();
            camComponent.targetTexture = target;
        }
    }
}
