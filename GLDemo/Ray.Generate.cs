using FileViewerTypes;

public partial class Ray
{
    // The ray through a screen point, from the near to the far plane.
    public void Generate3DRay(int x2D, int y2D)
    {
        UnProject(x2D, y2D, 0.0, p0);
        UnProject(x2D, y2D, 1.0, p1);
    }

    // The scene point at a screen point and window depth (0 near, 1 far), from the current matrices and viewport.
    public static void UnProject(int x2D, int y2D, double winZ, Vector3 pos)
    {
        double x, y, z;
        double[] model = new double[16], proj = new double[16];
        int[] view = new int[4];
        Module1.glGetDoublev(0x0BA6 /* GL_MODELVIEW_MATRIX */, model);
        Module1.glGetDoublev(0x0BA7 /* GL_PROJECTION_MATRIX */, proj);
        Module1.glGetIntegerv(0x0BA2 /* GL_VIEWPORT */, view);
        Module1.gluUnProject(x2D, view[3] - y2D - 1, winZ, model, proj, view, out x, out y, out z);   // window y runs up from the bottom
        pos.X = (float)x;   // in the scene's Z-up axes (Scene.cs): GL's y is their z
        pos.Y = (float)z;
        pos.Z = (float)y;
    }
}
