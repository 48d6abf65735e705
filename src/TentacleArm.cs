using UnityEngine;
using Random = UnityEngine.Random;

public class TentacleArm : MonoBehaviour
{
    public TentacleSpike spike;
    public GameObject[] armGFX;
    
    public bool slithering;
    public bool raised;
    public float maxReach;

    [Header("Tweak Values")]
    public float slitherAmount;
    public float slitherSpeed;
    public float timer;
    public Transform[] point = new Transform[4];

    private void Awake()
    {
        // The spike is taken from the last graphic, so the tip segment of armGFX must carry a
        // TentacleSpike.
        spike = armGFX[armGFX.Length - 1].GetComponent<TentacleSpike>();
    }

    // Update is called once per frame
    // Increment the timer value for animation
    private void Update()
    {
        // Scaled by the global slowdown so the sway pauses or slows with the rest of the fight.
        timer += Time.deltaTime * pl_MagicCircle.instance.slowdownGlobalTimer * slitherSpeed;
    }

    // Late udpate is called once per frame after Update
    // Perform animations for the tentacle on this script
    private void LateUpdate()
    {
        // Middle points are reset on the straight line every frame before any offset, so the
        // offsets of slither or raise never build up across frames.
        PositionMiddlePoints();
        if (slithering) {
            LimitSlitherAmount();
            SlitherArm();
        } else if (raised) {
            SetRaisedPositions();
        }
        
        MoveArmGraphics();
        RotateArmGraphics();
    }

    // Sets the position of the middle two points for the bezier curve
    // Places points in the middle of the two points
    private void PositionMiddlePoints()
    {
        // At 0.33 and 0.66 the two control points split the straight arm into even thirds, giving
        // a plain line before bending.
        point[1].position = BezierCurves.LinearBezierPoint(0.33f, point[0].position, point[3].position);
        point[2].position = BezierCurves.LinearBezierPoint(0.66f, point[0].position, point[3].position);

    }

    // Makes sure the slither amount is within reason
    // Checks the distance that the arm has reached and lowers the chance for it to go over the max
    private void LimitSlitherAmount()
    {
        float reachDistance = Vector2.Distance(point[0].position, point[3].position);

        // Sway shrinks as the arm stretches; with maxReach 6 and a reach of 4 the offset is 2, and
        // at or past full reach it is 0.
        slitherAmount = maxReach - reachDistance;
        if (slitherAmount < 0) {
            slitherAmount = 0;
        }
    }

    // Offsets the two middle points in the opposite directions of one another
    // Makes a wave ovement with slither full of back and forth
    private void SlitherArm()
    {
        Vector2 directionVector = point[0].position - point[3].position;
        directionVector.Normalize();
        directionVector = Vector2.Perpendicular(directionVector);
        // Sine and cosine are a quarter turn apart, so the two control points swing out of step
        // and the curve ripples like a wave.
        point[1].Translate(directionVector * Mathf.Sin(timer) * slitherAmount);
        point[2].Translate(directionVector * Mathf.Cos(timer) * slitherAmount);
    }

    // Offsets the two middle points in the same direction, away from the arm
    // Makes the arm bend into a raised pose
    private void SetRaisedPositions()
    {
        Vector2 directionVector = point[0].position - point[3].position;
        directionVector.Normalize();
        directionVector = Vector2.Perpendicular(directionVector);
        // Taking absolute values always pushes the bend up and to the right, whichever way the arm
        // points.
        directionVector.y = Mathf.Abs(directionVector.y);
        directionVector.x = Mathf.Abs(directionVector.x);
        point[1].Translate(directionVector * 1f);
        point[2].Translate(directionVector * 1f);
    }

    // Sets the position of the arm graphics on this game object
    // Places the graphics in each point of the array along the calculated bezier curve
    private void MoveArmGraphics()
    {
        for (int i = 0; i < armGFX.Length; i++) {
            // t runs from 0 to 1 over the segments; with 5 graphics they sit at 0, 0.25, 0.5, 0.75
            // and 1. A single graphic gives 0/0 and no valid position.
            Vector2 newPos = BezierCurves.CubicBezierCurve(i / (armGFX.Length - 1f),
                                                           point[0].position,
                                                           point[1].position,
                                                           point[2].position,
                                                           point[3].position);

            armGFX[i].transform.position = newPos;

        }
    }

    // Sets the rotation of the arm graphics on this game object
    // Points each graphic away from the next one along the arm
    private void RotateArmGraphics()
    {
        // The last graphic is skipped since it has no next segment; the spike sets its own facing.
        for (int i = 0; i < armGFX.Length - 1; i++) {
            armGFX[i].transform.right = armGFX[i].transform.position - armGFX[i + 1].transform.position;
        }
    }
}
