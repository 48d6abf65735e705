/*
 * Static helpers evaluate linear, quadratic and cubic Bézier curves at parameter t from Bernstein
 * weights; t = 0 returns p0 and t = 1 returns the last point.
 */
using UnityEngine;

public class BezierCurves
{
    public static Vector2 LinearBezierPoint(float t, Vector2 p0, Vector2 p1)
    {
        Vector2 result = p0 + t * (p1 - p0);
        return result;
    }

    /// <summary>
    /// The Vector2 sum converts to a Vector3 with z = 0.
    /// </summary>
    public static Vector3 QuadraticBezierCurve(float t, Vector2 p0, Vector2 p1, Vector2 p2)
    {
        Vector2 result = Mathf.Pow(1 - t, 2) * p0;
        result += 2 * (1 - t) * t * p1;
        result += Mathf.Pow(t, 2) * p2;
        return result;
    }

    public static Vector2 CubicBezierCurve(float t, Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3)
    {
        Vector2 result = Mathf.Pow(1 - t, 3) * p0;
        result += 3 * Mathf.Pow(1 - t, 2) * t * p1;
        result += 3 * (1 - t) * Mathf.Pow(t, 2) * p2;
        result += Mathf.Pow(t, 3) * p3;
        return result;
    }
}
