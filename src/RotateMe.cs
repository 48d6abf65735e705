/*
 * Spins the object about Z by rotateSpeed degrees per real-time second.
 */
using UnityEngine;

public class RotateMe : MonoBehaviour
{
    public float rotateSpeed = 1;

    void LateUpdate()
    {
        transform.Rotate(0, 0, rotateSpeed * Time.unscaledDeltaTime);
    }
}
