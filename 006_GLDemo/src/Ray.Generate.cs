using FileViewerTypes;

public partial class Ray
{
    // The ray through a screen point, from the near to the far plane.
    public void Generate3DRay(int x2D, int y2D)
    {
        double x, y, z;
        double[] model = new double[16], proj = new double[16];
        int[] view = new int[4];
        Module1.glGetDoublev(0x0BA6 /* GL_MODELVIEW_MATRIX */, model);
        Module1.glGetDoublev(0x0BA7 /* GL_PROJECTION_MATRIX */, proj);
        Module1.glGetIntegerv(0x0BA2 /* GL_VIEWPORT */, view);
        double winY = view[3] - y2D - 1;   // window y runs up from the bottom

        Module1.gluUnProject(x2D, winY, 0.0, model, proj, view, out x, out y, out z);
        p0.X = (float)x;
        p0.Y = (float)y;
        p0.Z = (float)z;
        Module1.gluUnProject(x2D, winY, 1.0, model, proj, view, out x, out y, out z);
        p1.X = (float)x;
        p1.Y = (float)y;
        p1.Z = (float)z;
    }
}
