/*
 * Keeps a map connection's child images hidden until both endpoint images are enabled, then shows
 * them once and leaves them shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElevatorMapConnection : MonoBehaviour
{
    public Image firstPoint;
    public Image secondPoint;

    bool visible;

    private void Awake()
    {
        ShowConnectionPieces(false);
    }

    private void Update()
    {
        if(!visible && firstPoint.enabled && secondPoint.enabled)
        {
            ShowConnectionPieces(true);
            visible = true;
        }
    }

    /// <summary>
    /// Each direct child must carry an Image component.
    /// </summary>
    void ShowConnectionPieces(bool value)
    {
        foreach (Transform child in transform)
        {
            child.GetComponent<Image>().enabled = value;
        }
    }
}
