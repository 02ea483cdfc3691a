/*
 * Draws a helper plane with OpenGL: a yellow line along its normal and a translucent square with a
 * red outline. Model coordinates are Z-up, so every vertex is sent with Y and Z swapped. The axes
 * code picks a rotation that stands the square in the XY, XZ or YZ model plane.
 */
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

    /// <summary>
    /// Normal and position are copied into new vectors, so later changes to the caller's vectors
    /// don't reach the plane.
    /// </summary>
    public Plane(Vector3 norm, Vector3 pos, uint axes)
    {
        Normal = new Vector3(norm.X, norm.Y, norm.Z);
        Position = new Vector3(pos.X, pos.Y, pos.Z);
        AxesAlignment = axes;  //use AxesAlignment property here
    }
    /// <summary>
    /// axesAlignment stays 0 here, which matches no code, so Draw uses the unrotated layout.
    /// </summary>
    public Plane()
    {
        Normal = Vector3.Zero();
        Position = Vector3.Zero();
    }
    /// <summary>
    /// The line runs from Position to Position + 10 × Normal, so its length grows with the normal's
    /// length. Lighting and texturing are off while it is drawn and switched back on afterwards.
    /// </summary>
    public void DrawNormal()
    {
        Module1.glDisable(Module1.GL_LIGHTING);
        Module1.glEnable(Module1.GL_LINE_SMOOTH);
        Module1.glDisable(Module1.GL_TEXTURE_2D);
        Module1.glLineWidth(2.0f);
        Module1.glBegin(Module1.GL_LINES);
        Module1.glColor3f(1.0f, 1.0f, 0.0f);
        Module1.glVertex3f(Position.X, Position.Z, Position.Y);
        Module1.glVertex3f((float)(Normal.X * 10.0 + Position.X), (float)(Normal.Z * 10.0 + Position.Z), (float)(Normal.Y * 10.0 + Position.Y));
        Module1.glEnd();
        Module1.glEnable(Module1.GL_LIGHTING);
        Module1.glDisable(Module1.GL_LINE_SMOOTH);
        Module1.glEnable(Module1.GL_TEXTURE_2D);
    }
    public void Draw()
    {
        Module1.glDisable(Module1.GL_LIGHTING);
        Module1.glEnable(Module1.GL_LINE_SMOOTH);
        Module1.glDisable(Module1.GL_TEXTURE_2D);
        Module1.glEnable(Module1.GL_COLOR_MATERIAL);
        Module1.glLineWidth(1.0f);
        float halfSize = 5.0f;
           
        float y;
        float z;
        float x = Position.X;
        y = Position.Z;
        z = Position.Y;

        // Push and pop keep the rotation below from affecting anything drawn after this square.
        Module1.glPushMatrix();

        if (axesAlignment == AXES_XYZ)
        {
            x = Position.X;
            y = Position.Z;
            z = Position.Y;
        }
        else if (axesAlignment == AXES_XZY)
        {
            Module1.glRotatef(90.0f, 1.0f, 0.0f, 0.0f);
            x = Position.X;
            y = Position.Y;
            z = -Position.Z;
        }
        else if (axesAlignment == AXES_YZX)
        {
            Module1.glRotatef(-90.0f, 0.0f, 0.0f, 1.0f);
            x = -Position.Z;
            y = Position.X;
            z = Position.Y;
        }
              
        // Alpha 0.2 with standard alpha blending lets the scene show through the 10 by 10 square.
        Module1.glEnable(Module1.GL_BLEND);
        Module1.glBlendFunc(Module1.GL_SRC_ALPHA, Module1.GL_ONE_MINUS_SRC_ALPHA);
        Module1.glColor4f(1, 0, 1, 0.2f);
        Module1.glBegin(Module1.GL_QUADS);
        Module1.glVertex3f(x - halfSize, y, z - halfSize);
        Module1.glVertex3f(x - halfSize, y, z + halfSize);
        Module1.glVertex3f(x + halfSize, y, z + halfSize);
        Module1.glVertex3f(x + halfSize, y, z - halfSize);
        Module1.glEnd();
        Module1.glDisable(Module1.GL_BLEND);
        Module1.glColor3f(1.0f, 0.0f, 0.0f);
        //# draw lines: boundary of plane 
        Module1.glBegin(Module1.GL_LINES);
        Module1.glVertex3f(x - halfSize, y, z - halfSize);
        Module1.glVertex3f(x - halfSize, y, z + halfSize);
        Module1.glVertex3f(x + halfSize, y, z - halfSize);
        Module1.glVertex3f(x + halfSize, y, z + halfSize);
        Module1.glVertex3f(x - halfSize, y, z - halfSize);
        Module1.glVertex3f(x + halfSize, y, z - halfSize);
        Module1.glVertex3f(x - halfSize, y, z + halfSize);
        Module1.glVertex3f(x + halfSize, y, z + halfSize);
        Module1.glEnd();
        Module1.glPopMatrix();
        Module1.glEnable(Module1.GL_LIGHTING);
        Module1.glDisable(Module1.GL_LINE_SMOOTH);
        Module1.glEnable(Module1.GL_TEXTURE_2D);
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
