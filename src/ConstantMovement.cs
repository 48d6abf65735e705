/*
 * Moves the object along direction at speed each frame, scaled by the global slowdown factor.
 */
using UnityEngine;

public class ConstantMovement : MonoBehaviour
{
    public float speed;
    public Vector3 direction;
    
    void Update()
    {
        transform.position += direction * speed * Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer;
    }
}
