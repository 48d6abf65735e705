/*
 * On start, moves this object to depth zPos while keeping x and y, and turns off pixelPerfect on
 * the parent Canvas, which must exist.
 */
using UnityEngine;

public class MoveCanvasOnStart : MonoBehaviour
{
    public float zPos = -1;

    void Start()
    {
        this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, zPos);
        transform.parent.GetComponent<Canvas>().pixelPerfect = false;
    }
}
