using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This script controls the movement of the serpent head
/// </summary>
public class SerpentWaveMovement : MonoBehaviour
{
    public float height;
    public float length;
    public float gapSize;
    public float targetY = 1f;
    public float targetX = 1f;

    private float centerX, centerY;

    public List<GameObject> bodyParts = new List<GameObject>();

    /// <summary>
    /// Invoked on the first frame
    /// </summary>
    void Start()
    {
        // Initialize body part positions.
        int i = 0;
        foreach (GameObject body in bodyParts)
        {
            // Each part starts one unit further left and one unit deeper than the first, which
            // sets the draw order.
            body.transform.localPosition = bodyParts[0].transform.localPosition + Vector3.left * i + Vector3.forward * i;
            i++;
        }

        // Calculate the center position of the parent object.
        centerX = transform.parent.transform.position.x;
        centerY = transform.parent.transform.position.y;
    }

    /// <summary>
    /// Invoked every frame
    /// </summary>
    void Update()
    {
        // Adjust height and length based on the target position.
        if (Mathf.Abs(targetX) < 3.1f)
        {
            // Targets within 3.1 units on x give a shallower wave of height 1, all others height
            // 3.
            height = 1f;
        }
        else
        {
            height = 3f;
        }

        // Length takes the sign of targetX so the wave faces toward the target.
        if (targetX > 0)
        {
            length = Mathf.Abs(length);
        }
        else
        {
            length = -Mathf.Abs(length);
        }

        // Calculate the positions of the body parts.
        float _posX = targetX + length;
        float _posY = targetY + height;
        float _posX2 = centerX - length;
        float _posY2 = centerY - height;
        int i = 0;
        foreach (GameObject body in bodyParts)
        {
            body.transform.localPosition = bodyParts[0].transform.localPosition + Vector3.left * i * gapSize + Vector3.forward * i;
            i++;
        }

        // Adjust the y position of each body part.
        foreach (GameObject body in bodyParts)
        {
            // The period term is _posX / Mathf.PI * 2, which is zero when targetX equals -length,
            // leaving a division by zero there.
            body.transform.position = new Vector3(body.transform.position.x, _posY * Mathf.Cos((body.transform.position.x - _posX2) / (_posX / Mathf.PI * 2)) + _posY2, body.transform.position.z);
        }
    }
}
