using UnityEngine;

public static class CRSpline
{
    //a curve is a series of points, at least 4 points are 
    // needed to draw a curve (end points are extended to draw as a curve).
    //The following function returns the position on the curve based 
    // on an percentage (t) of the length of the curve (pts)
    public static Vector3 Interp(Vector3[] pts, float t)
    {
        // At least 4 points are needed; pts[0] and the last point only shape the ends and are
        // never reached by the curve.
        int numSections = pts.Length - 3; // first and last points are not used to draw the curve
        // The section index is capped at numSections-1, so t=1 uses the last section with u=1
        // instead of reading past the array. With 6 points there are 3 sections, and t=0.5 gives
        // section 1 with u=0.5.
        int currPt = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections - 1);
        float u = t * (float)numSections - (float)currPt; // u used for parametric equation to gain value from 
 
        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        //A curve is draw based on a parametric equation
        return .5f * (
            (-a+3f*b-3f*c+d)*(u*u*u)
            +(2f*a-5f*b+4f*c-d)*(u*u)
            +(-a + c)*u
            +2f*b
            );

    }
    public static Vector3 InterpConstantSpeed(Vector3[] pts, float t)
    {
        //we assume the we have four points here, 2 of which we hold to in the equation form, 2 of which are common denmoninator in a catmull rom.

        //to find the "real" t use the total distance which will go from 0 to our target percentage

        //t*totaldist  = distance(p1,p2) + distance(p2,p3) + distance(p3,p4);

        int numSections = pts.Length - 3; // = pts.length - 4 since we use 4 points for our calculations + 1
        float totalDist = 0f;
        // Chord lengths between neighbouring control points stand in for arc length, so the speed
        // is only roughly constant. Only the drawn sections 1..numSections count towards the total.
        float[] lengths = new float[pts.Length - 1];

        for(int i = 1; i <= numSections;i++){
            totalDist +=  lengths[i] = (pts[i+1] - pts[i]).magnitude;
        }


        //total dist is now complete. we increment the distance until we find our point.
        int currPt = 1;
        float distSoFar = 0f;
        double num, denom, frac;
        // The loop walks the sections from index 1 until t falls inside the section's share of the
        // total chord length; t = 1 ends in the last section with frac 1.
        do{

            num = distSoFar / totalDist;
            denom = (distSoFar + lengths[currPt]) / totalDist;
            frac = (t-num) / (denom-num);
            if(!(frac < 0) && !(frac > 1)){
                break;
            }
            distSoFar += lengths[currPt];
            currPt++;

        }while(currPt < numSections+1);

        frac = Mathf.Clamp01((float)frac);

        Vector3 a = pts[currPt-1];
        Vector3 b = pts[currPt];
        Vector3 c = pts[currPt + 1];
        Vector3 d = pts[currPt + 2];

        //A curve is draw based on a parametric equation
        return .5f * (
            (-a+3f*b-3f*c+d)*((float)(frac*frac*frac))
            +(2f*a-5f*b+4f*c-d)*((float)(frac*frac))
            +(-a + c)*(float)frac
            +2f*b
            );
    }

    // Formula for velocity of the slope along a curve
    public static Vector3 Velocity(Vector3[] pts, float t)
    {
        int numSections = pts.Length - 3;
        int currPt = Mathf.Min(Mathf.FloorToInt(t * (float)numSections), numSections - 1);
        float u = t * (float)numSections - (float)currPt;

        Vector3 a = pts[currPt];
        Vector3 b = pts[currPt + 1];
        Vector3 c = pts[currPt + 2];
        Vector3 d = pts[currPt + 3];

        // This is the derivative of Interp's polynomial with respect to u, not t; scale by
        // numSections to get the rate per unit of t.
        return 1.5f*(-a+3f*b-3f*c+d)*(u*u)
            +(2f*a - 5f*b +4f*c - d) * u
            +.5f*c - .5f*a;
    }

    //Debug Gizmos
    public static void GizmoDraw(Vector3[] pts, float t)
    {

        // Draw the lines between each segment
        Gizmos.color = Color.white;
        Vector3 prev_pt = Interp(pts, 0);
        // The curve is drawn as 20 straight segments at equal t steps.
        for (int i = 1; i <= 20; i++)
        {
            float pm = (float)i / 20f;
            Vector3 curr_pt = Interp(pts, pm);
            Gizmos.DrawLine(curr_pt, prev_pt);
            prev_pt = curr_pt;
        }

        // Draw t-handle at point u along the curve, with its velocity
        Gizmos.color = Color.blue;
        Vector3 I = Interp(pts, t);
        Gizmos.DrawLine(I, I + Velocity(pts, t));

    }
}
