using System;

public partial class Ray
{
    // The ray through a screen point, from the near to the far plane.
    public void Generate3DRay(int x2D, int y2D)
    {
        throw new NotImplementedException("issue 8: select and move in the viewport");
    }
}
