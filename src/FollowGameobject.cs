/*
 * Copies the target's position each Update, or, with useLerp, eases toward it in LateUpdate.
 */
using UnityEngine;

public class FollowGameobject : MonoBehaviour
{
    public Transform myObjectToFollow;
    public bool useLerp = false;

    private void Update()
    {
        if (!useLerp)
        {
            transform.position = myObjectToFollow.position;
        }
    }
    private void LateUpdate()
    {
        if (useLerp)
        {
            // With a factor of 50 times deltaTime, about 0.83 of the gap closes per frame at 60
            // fps, and frames of 0.02 seconds or longer snap to the target. Going through Vector2
            // sets z to 0.
            transform.position = Vector2.Lerp(transform.position, myObjectToFollow.transform.position, 50 * Time.deltaTime);
        }
    }
}
