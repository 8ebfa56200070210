/*
 * Evaluates, differentiates and draws a cubic Bezier curve defined by a start point, an end point
 * and two control points.
 */
using UnityEngine;

public static class CubicBez
{
    /// <summary>
    /// Uses the Bernstein form: t=0 gives st, t=1 gives en, and t=0.5 gives (st + 3*ctrl1 + 3*ctrl2
    /// + en)/8.
    /// </summary>
    public static Vector3 Interp(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2, float t)
    {
        float it = 1 - t;
        return it * it * it * st + 3 * it * it * t * ctrl1 +
            3 * it * t * t * ctrl2 + t * t * t * en;
    }

    /// <summary>
    /// This is the derivative of Interp; at t=0 it reduces to 3*(ctrl1-st), and at t=1 it reduces
    /// to 3*(en-ctrl2).
    /// </summary>
    public static Vector3 Velocity(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2, float t)
    {
        return (-3 * st + 9 * ctrl1 - 9 * ctrl2 + 3 * en) * t * t + (6 * st - 12 * ctrl1 + 6 * ctrl2) * t - 3 * st + 3 * ctrl1;
    }

    public static void GizmoDraw(Vector3 st, Vector3 en, Vector3 ctrl1, Vector3 ctrl2, float t)
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(st, ctrl1);
        Gizmos.DrawLine(ctrl2, en);

        Gizmos.color = Color.white;
        Vector3 prev = st;
        // The white curve is approximated by 20 straight segments, and the blue line shows the
        // tangent at t.
        for (int i = 1; i <= 20; i++)
        {
            float ct = i / 20f;
            Vector3 pos = Interp(st, en, ctrl1, ctrl2, ct);

            Gizmos.DrawLine(pos, prev);
            prev = pos;
        }

        Gizmos.color = Color.blue;
        Vector3 p = Interp(st, en, ctrl1, ctrl2, t);
        Gizmos.DrawLine(p, p + Velocity(st, en, ctrl1, ctrl2, t));
    }
}
