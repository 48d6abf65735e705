/*
 * Detaches an object on Start and then copies a target's position every frame, optionally with a
 * fixed z. In lerp mode it instead eases toward the target once the camera's lerp has finished.
 */
using UnityEngine;

public class UnparentAndFollow : MonoBehaviour
{
    public Transform parentToFollow;
    public bool setScaleToOne;
    public bool allowUniqueZPosition;
    public float zPos;
    public bool lerpToTarget;
    public float lerpSpeed = 10f;

    // Start is called before the first frame update
    void Start()
    {
        transform.parent = null;
        if (setScaleToOne)
        {
            transform.localScale = Vector3.one;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!lerpToTarget)
        {
            if (!allowUniqueZPosition)
            {
                transform.position = parentToFollow.transform.position;
            }
            else
            {
                transform.position = new Vector3(parentToFollow.transform.position.x, parentToFollow.transform.position.y, zPos);
            }
        }
        else
        {
            // Waits until the camera's curLerp reaches lerpTime. Lerp with lerpSpeed × deltaTime
            // closes that fraction of the gap each frame, for example 10 × 0.016 = 16%. The
            // Vector2 result sets z to 0.
            if(CameraScript.instance.curLerp >= CameraScript.instance.lerpTime)
            {
                transform.position = Vector2.Lerp(transform.position, parentToFollow.transform.position, lerpSpeed * Time.deltaTime);
            }
           
        }
    }
}
