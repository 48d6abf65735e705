using UnityEngine;

/// <summary>
/// This component causes the boss to move in a sinewave pattern
/// </summary>
public class SinewaveMovement : MonoBehaviour
{
    public float waveHeight;
    public float waveSpeed;
    public float timer;

    /// <summary>
    /// Called once per frame
    /// </summary>
    void Update()
    {
        // Update the timer and calculate the new object position.
        timer += Time.deltaTime * waveSpeed;
        // The y is set outright each frame, so only this component decides the vertical position.
        Vector3 newPosition = new Vector3(transform.localPosition.x, Mathf.Sin(timer) * waveHeight, transform.localPosition.z);
        transform.localPosition = newPosition;
    }
}
