/*
 * A floating log. This object is the float point: it rises while water touches its sides and no
 * ground is above, and sinks while no water is below and no ground is under it. Once resting in
 * water, the visible logObject eases 0.3 units down while the player stands on it and back up
 * otherwise. Update refreshes the probe flags and the speed, and LateUpdate applies the motion.
 */
using UnityEngine;

public class FloatableLog : MonoBehaviour
{
    private float savedFloatSpeed;
    public float floatSpeed = 5;
    private float speedUpFloat = 10;

    public GameObject logObject;

    private Vector2 lowerPos;
    private Vector2 topPos;
    private Vector2 camPos;

    public Transform[] waterSideChecks;
    public Transform[] topChecks;
    public Transform[] belowWaterChecks;
    public Transform[] botChecks;
    public Transform[] playerChecks;

    public bool waterBool;
    public bool topBool;
    public bool belowWaterBool;
    public bool botBool;
    public bool playerAbove;

    private float startDelay;
    private Vector3 startPosition;
    private Vector3 previousPosition;
    private bool delayedFromStart = true;

    void Start()
    {
        // With a zero delay, the start delay ends on the first frame with nonzero deltaTime.
        startDelay = 0;
        startPosition = transform.position;
        previousPosition = transform.position;
        savedFloatSpeed = floatSpeed;
    }

    void Update()
    {
        if (delayedFromStart)
        {
            startDelay -= Time.deltaTime;

            if (startDelay < 0)
            {
                delayedFromStart = false;
            }
        }

        playerAbove = false;
        playerAbove |= Physics2D.Linecast(playerChecks[0].transform.position, playerChecks[1].transform.position, 1 << LayerMask.NameToLayer("Player"));
        waterBool = false;
        waterBool |= Physics2D.Linecast(waterSideChecks[0].transform.position, waterSideChecks[1].transform.position, 1 << LayerMask.NameToLayer("Water"));
        belowWaterBool = false;
        belowWaterBool |= Physics2D.Linecast(belowWaterChecks[0].transform.position, belowWaterChecks[1].transform.position, 1 << LayerMask.NameToLayer("Water"));
        topBool = false;
        topBool |= Physics2D.Linecast(topChecks[0].transform.position, topChecks[1].transform.position, 1 << LayerMask.NameToLayer("Ground"));
        botBool = false;
        botBool |= Physics2D.Linecast(botChecks[0].transform.position, botChecks[1].transform.position, 1 << LayerMask.NameToLayer("Ground"));

        topPos = new Vector2(logObject.transform.position.x, transform.position.y);
        lowerPos = new Vector2(logObject.transform.position.x, transform.position.y - 0.3f);
        camPos = CameraScript.instance.gameObject.transform.position;
        // More than 15 units above or below the camera, the log snaps its visual to the float
        // point and moves at speedUpFloat. For example, with the camera at y 0 and the log at y
        // -20, speed is 10. Back within range, it returns to the value saved in Start.
        if (transform.position.y < camPos.y - 15 || transform.position.y > camPos.y + 15)
        {
            logObject.transform.position = transform.position;
            floatSpeed = speedUpFloat;
        }
        else
        {
            floatSpeed = savedFloatSpeed;
        }
    }

    private void LateUpdate()
    {
        if (!delayedFromStart)
        {
            if (waterBool == true && topBool == false)
            {
                transform.position += transform.up * floatSpeed * Time.deltaTime;

                // A fast rise can pass through ground in one frame, so the path from last frame's
                // position is swept for ground other than logObject.
                RaycastHit2D[] hits = Physics2D.LinecastAll(previousPosition, transform.position, 1 << LayerMask.NameToLayer("Ground"));
                RaycastHit2D result = new RaycastHit2D();

                foreach (var c in hits)
                {
                    // A RaycastHit2D converts to true only when it hit a collider.
                    if (c && c.collider.gameObject != logObject)
                    {
                        result = c;
                        break;
                    }
                }

                if (result)
                {
                    // The float point is placed 1 unit below the first qualifying ground hit.
                    transform.position = result.point + new Vector2(0, -1f);
                }
            }
            else if (belowWaterBool == false && botBool == false)
            {
                transform.position -= transform.up * floatSpeed * Time.deltaTime;
            }
            else if (belowWaterBool == true)
            {
                if (playerAbove)
                {
                    // Lerp at 2·deltaTime moves part of the remaining gap each frame. If the
                    // visual is already lower than 0.3 below the float point, it snaps back to the
                    // float point.
                    logObject.transform.position = Vector2.Lerp(logObject.transform.position, lowerPos, 2f * Time.deltaTime);
                    if (logObject.transform.position.y < transform.position.y - 0.3f)
                    {
                        logObject.transform.position = transform.position;
                    }
                }
                else
                {
                    logObject.transform.position = Vector2.Lerp(logObject.transform.position, topPos, 2f * Time.deltaTime);
                    // If the visual rises above the float point, it is snapped onto it.
                    if (logObject.transform.position.y > transform.position.y)
                    {
                        logObject.transform.position = transform.position;
                    }
                }
            }
        }
        // Updated every frame, even during the delay, so the sweep covers only the last frame's
        // motion.
        previousPosition = transform.position;
    }
}
