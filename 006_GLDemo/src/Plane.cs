using FileViewerTypes;
using glRenderer;

public class Plane
{
    public const uint AXES_XYZ = 3;
    public const uint AXES_XZY = 4;
    public const uint AXES_YZX = 5;

    public Vector3 Normal;
    public Vector3 Position;
    public uint axesAlignment;

    public Plane(Vector3 norm, Vector3 pos, uint axes)
    {
        Normal = new Vector3(norm.X, norm.Y, norm.Z);
        Position = new Vector3(pos.X, pos.Y, pos.Z);
        AxesAlignment = axes;  //use AxesAlignment property here
    }
    public Plane()
    {
        Normal = Vector3.Zero();
        Position = Vector3.Zero();
    }
    public void DrawNormal()
    {
        OglDelegates.glDisable(OglCons.GL_LIGHTING);
        OglDelegates.glEnable(OglCons.GL_LINE_SMOOTH);
        OglDelegates.glDisable(OglCons.GL_TEXTURE_2D);
        OglDelegates.glLineWidth(2.0f);
        OglDelegates.glBegin(OglCons.GL_LINES);
        OglDelegates.glColor3f(1.0f, 1.0f, 0.0f);
        OglDelegates.glVertex3f((float)Position.X, (float)Position.Z, (float)Position.Y);
        OglDelegates.glVertex3f((float)(Normal.X * 10.0 + Position.X), (float)(Normal.Z * 10.0 + Position.Z), (float)(Normal.Y * 10.0 + Position.Y));
        OglDelegates.glEnd();
        OglDelegates.glEnable(OglCons.GL_LIGHTING);
        OglDelegates.glDisable(OglCons.GL_LINE_SMOOTH);
        OglDelegates.glEnable(OglCons.GL_TEXTURE_2D);
    }
    public void Draw()
    {
        OglDelegates.glDisable(OglCons.GL_LIGHTING);
        OglDelegates.glEnable(OglCons.GL_LINE_SMOOTH);
        OglDelegates.glDisable(OglCons.GL_TEXTURE_2D);
        OglDelegates.glEnable(OglCons.GL_COLOR_MATERIAL);
        OglDelegates.glLineWidth(1.0f);
        float zoom = 5.0f;
           
        float yarr;
        float zarr;
        float x = Position.X;
        yarr = Position.Z;
        zarr = Position.Y;

        OglDelegates.glPushMatrix();

        if (axesAlignment == AXES_XYZ)
        {
            x = Position.X;
            yarr = Position.Z;
            zarr = Position.Y;
        }
        else if (axesAlignment == AXES_XZY)
        {
            OglDelegates.glRotatef(90.0f, 1.0f, 0.0f, 0.0f);
            x = Position.X;
            yarr = Position.Y;
            zarr = -Position.Z;
        }
        else if (axesAlignment == AXES_YZX)
        {
            OglDelegates.glRotatef(-90.0f, 0.0f, 0.0f, 1.0f);
            x = -Position.Z;
            yarr = Position.X;
            zarr = Position.Y;
        }
              
        OglDelegates.glEnable(OglCons.GL_BLEND);
        OglDelegates.glBlendFunc(OglCons.GL_SRC_ALPHA, OglCons.GL_ONE_MINUS_SRC_ALPHA);
        OglDelegates.glColor4f(1, 0, 1, 0.2f);
        OglDelegates.glBegin(OglCons.GL_QUADS);
        OglDelegates.glVertex3f((float)(x - zoom), yarr, (float)(zarr - zoom));
        OglDelegates.glVertex3f((float)(x - zoom), yarr, (float)(zarr + zoom));
        OglDelegates.glVertex3f((float)(x + zoom), yarr, (float)(zarr + zoom));
        OglDelegates.glVertex3f((float)(x + zoom), yarr, (float)(zarr - zoom));
        OglDelegates.glEnd();
        OglDelegates.glDisable(OglCons.GL_BLEND);
        OglDelegates.glColor3f(1.0f, 0.0f, 0.0f);
        //# draw lines: boundary of plane 
        OglDelegates.glBegin(OglCons.GL_LINES);
        OglDelegates.glVertex3f((float)(x - zoom), yarr, (float)(zarr - zoom));
        OglDelegates.glVertex3f((float)(x - zoom), yarr, (float)(zarr + zoom));
        OglDelegates.glVertex3f((float)(x + zoom), yarr, (float)(zarr - zoom));
        OglDelegates.glVertex3f((float)(x + zoom), yarr, (float)(zarr + zoom));
        OglDelegates.glVertex3f((float)(x - zoom), yarr, (float)(zarr - zoom));
        OglDelegates.glVertex3f((float)(x + zoom), yarr, (float)(zarr - zoom));
        OglDelegates.glVertex3f((float)(x - zoom), yarr, (float)(zarr + zoom));
        OglDelegates.glVertex3f((float)(x + zoom), yarr, (float)(zarr + zoom));
        OglDelegates.glEnd();
        OglDelegates.glPopMatrix();
        OglDelegates.glEnable(OglCons.GL_LIGHTING);
        OglDelegates.glDisable(OglCons.GL_LINE_SMOOTH);
        OglDelegates.glEnable(OglCons.GL_TEXTURE_2D);
    }
    public uint AxesAlignment
    {
        get
        {
            return (axesAlignment);
        }
        set
        {
            axesAlignment = value;
        }
    }
}
