namespace AxisIconAssembly
{
    public partial class AxisIcon
    {
        // Window coordinates of pos under the current modelview, projection and viewport.
        public void Get2DPosition(ref double x, ref double y, ref double z, FileViewerTypes.Vector3 pos)
        {
            double[] model = new double[16], proj = new double[16];
            int[] view = new int[4];
            Module1.glGetDoublev(0x0BA6 /* GL_MODELVIEW_MATRIX */, model);
            Module1.glGetDoublev(0x0BA7 /* GL_PROJECTION_MATRIX */, proj);
            Module1.glGetIntegerv(0x0BA2 /* GL_VIEWPORT */, view);
            Module1.gluProject(pos.X, pos.Y, pos.Z, model, proj, view, out x, out y, out z);
        }
    }
}
