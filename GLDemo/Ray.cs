/*
 * Holds a segment from p0 to p1 and finds where it crosses a Plane.
 */
using System;
using FileViewerTypes;

public partial class Ray
{
    public Vector3 p0, p1;

    public Ray(int x2D, int y2D)
    {
        p0 = Vector3.Zero();
        p1 = Vector3.Zero();
        Generate3DRay(x2D, y2D);  //convert 2D mouse point to a 3D ray
    }
    /// <summary>
    /// Components are copied, so the ray never shares the caller's vectors.
    /// </summary>
    public Ray(Vector3 P0, Vector3 P1)
    {
        p0 = Vector3.Zero();
        p1 = Vector3.Zero();
        p0.X = P0.X;
        p0.Y = P0.Y;
        p0.Z = P0.Z;
        p1.X = P1.X;
        p1.Y = P1.Y;
        p1.Z = P1.Z;
    }
    public Ray()
    {
        p0 = Vector3.Zero();
        p1 = Vector3.Zero();
    }
    public int Intersects(Plane p, Vector3 I)
    {
        Vector3 dir = p1 - p0;
        Vector3 diff = p0 - p.Position;
        float den = p.Normal.Dot(dir);
        float num = -(p.Normal.Dot(diff));
        if (Math.Abs(den) < 2.5e-8)
        {
            if (num == 0.0f)
                // The segment is parallel to plane and lies  
                // in it 
                return (2);
            else
                // otherwise no intersection. 
                return (0);
        }
    
        float t = num / den;
        if (t < 0 || t > 1)
            return (0);
    
        Vector3 pos = p0 + dir * (t);
        I.X = pos.X;
        I.Y = pos.Y;
        I.Z = pos.Z;
        return (1);
    }
}
