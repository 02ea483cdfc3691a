/*
 * Draws a small axis tripod in the lower-left corner of the viewport, turned to match the current
 * view, and can label its axes with X, Y and Z letters drawn from line segments. Draw switches to
 * a pixel-unit orthographic projection through PreGadget, draws the tripod and its labels, then
 * restores the projection through PostGadget. PreGadget and PostGadget must be called as a pair,
 * because PostGadget pops the projection matrix that PreGadget pushes.
 */
using System;

namespace AxisIconAssembly
{
    public partial class AxisIcon
    {
        //Member variables
        private AxisTripodIcon m_axisTripod;

        //Methods
        //Creates an axis icon
        public AxisIcon()
        {
            // The tripod is built with a 20-unit axis length and shows its axes only, with planes
            // and arrows hidden.
            m_axisTripod = new AxisTripodIcon(1);
            if (m_axisTripod == null)
            {

            }
            else
            {
                m_axisTripod.AxisLength = 20;
                m_axisTripod.SetTripod();
                m_axisTripod.PlanesVis = false;
                m_axisTripod.ArrowVis = false;
            }
        }

        public void PostGadget()
        {
            // Pops the projection matrix that PreGadget(true, ...) pushed, then turns depth
            // testing and lighting back on for the main scene.
            Module1.glMatrixMode(Module1.GL_PROJECTION);
            Module1.glPopMatrix();
            Module1.glMatrixMode(Module1.GL_MODELVIEW);
            Module1.glEnable(Module1.GL_DEPTH_TEST);
            Module1.glEnable(Module1.GL_LIGHTING);
        }

        //Function draws the icon on the screen==================================================
        public void Draw(FileViewerTypes.Vector3 Orientation, double ViewportWidth, double ViewportHeight, double NearClipPlane, double FarClipPlane)
        {
            // Passing true saves the scene's projection, so PostGadget can restore it at the end
            // of this method.
            PreGadget(true, ViewportWidth, ViewportHeight, NearClipPlane, FarClipPlane);

            //Preps the icon for drawing on the screen
            Module1.glPushMatrix();
            Module1.glLoadIdentity();
            // One unit is one pixel here, so this centres the 20-unit tripod 21 pixels in from the
            // left and bottom edges.
            Module1.glTranslated(21, 21, 0);
            m_axisTripod.SelfRotate(Orientation.X, Orientation.Y, Orientation.Z);

            m_axisTripod.DrawGLIcon(FileViewerTypes.Vector3.Zero(), false, -1);

            if (m_axisTripod.LabelsVis)
            {
                DrawAxisLabels();
            }
            Module1.glPopMatrix();

            PostGadget();

        }

        public void PreGadget([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool abNewProjection, double ViewportWidth, double ViewportHeight, double NearClipPlane, double FarClipPlane)
        {
            // With false, glOrtho is multiplied onto whatever projection is current, and nothing
            // is pushed for PostGadget to pop.
            if (abNewProjection)
            {
                Module1.glMatrixMode(Module1.GL_PROJECTION);
                Module1.glPushMatrix();
                Module1.glLoadIdentity();
            }

            // Maps the viewport one-to-one onto pixels with the origin at the bottom-left, and
            // keeps a depth range of twice the axis length either side so the tripod is not
            // clipped however it is turned.
            Module1.glOrtho(0, ViewportWidth, 0, ViewportHeight, -2 * m_axisTripod.AxisLength,
                             2 * m_axisTripod.AxisLength);
            Module1.glMatrixMode(Module1.GL_MODELVIEW);
            // Turning off depth testing and lighting lets the icon draw over the scene in flat
            // colours.
            Module1.glDisable(Module1.GL_DEPTH_TEST);
            Module1.glDisable(Module1.GL_LIGHTING);
        }

        public void DrawAxisLabels()
        {
            FileViewerTypes.Vector3 labelPos = null;
            double x, y, z;
            FileViewerTypes.Vector3 yPos, zPos;
            FileViewerTypes.Vector3 xPos = null;
            zPos = null;
            yPos = null;
            labelPos = m_axisTripod.GetLabelPosition();
            x = labelPos.X;
            y = labelPos.Y;
            z = labelPos.Z;

            xPos = new FileViewerTypes.Vector3(labelPos.X, labelPos.Y, labelPos.Z);

            // x, y and z are passed by reference and are overwritten, and the new x and y are used
            // as the label's screen position.
            Get2DPosition(ref x, ref y, ref z, xPos);

            // The colour set here is replaced inside glPrintAxisText, which sets its own colour
            // for each letter it knows.
            Module1.glColor3f(1.0f, 0.0f, 0.0f);
            glPrintAxisText((float)x, (float)y, "x");

            Module1.glPushMatrix();
            // The Y and Z labels start from the same label position, rotated 90 degrees about Y
            // and then about Z, and each rotation is wrapped in a push and pop.
            m_axisTripod.SelfRotate(0, 90, 0);

            yPos = new FileViewerTypes.Vector3(labelPos.X, labelPos.Y, labelPos.Z);

            Get2DPosition(ref x, ref y, ref z, yPos);

            Module1.glColor3f(0.0f, 1.0f, 0.0f);
            glPrintAxisText((float)x, (float)y, "y");
            Module1.glPopMatrix();
            Module1.glPushMatrix();
            m_axisTripod.SelfRotate(0, 0, 90);

            zPos = new FileViewerTypes.Vector3(labelPos.X, labelPos.Y, labelPos.Z);

            Get2DPosition(ref x, ref y, ref z, zPos);

            Module1.glColor3f(0.0f, 1.0f, 1.0f);
            glPrintAxisText((float)x, (float)y, "z");
            Module1.glPopMatrix();
        }

        //Methods
        public void glPrintAxisText(float x, float y, string s)
        {
            //sizes about: lx:8  ly:8
            Module1.glPushMatrix();
            // Loading the identity matrix drops the tripod's rotation, so the letters stay upright
            // at their screen position.
            Module1.glLoadIdentity();

            Module1.glTranslated(x, y, 0);
            // Each glyph is laid out in an 8 by 8 cell, so a scale of 1.3 makes it about 10 pixels
            // tall.
            Module1.glScalef(1.3f, 1.3f, 1.3f);

            Module1.glPolygonMode(Module1.GL_FRONT_AND_BACK, Module1.GL_FILL);
            Module1.glShadeModel(Module1.GL_SMOOTH);

            Module1.glDisable(Module1.GL_DEPTH_TEST);
            Module1.glDisable(Module1.GL_TEXTURE_2D);
            Module1.glLineWidth(1.5f);


            // In GL_LINES mode, each pair of vertices makes one segment. The X is two crossing
            // diagonals, the Y is three segments, and the Z is its top, diagonal and bottom
            // strokes.
            Module1.glBegin(Module1.GL_LINES);

            // Letters are matched without regard to case. Any other string draws nothing.
            if (s.Equals("x") || s.Equals("X"))
            {
                //Red
                Module1.glColor3f(1.0f, 0.0f, 0.0f);

                Module1.glVertex2i(3, 8);
                Module1.glVertex2i(7, 0);
                Module1.glVertex2i(7, 8);
                Module1.glVertex2i(3, 0);
            }
            else if (s.Equals("y") || s.Equals("Y"))
            {
                //Green
                Module1.glColor3f(0.0f, 1.0f, 0.0f);

                Module1.glVertex2i(3, 8);
                Module1.glVertex2i(5, 3);
                Module1.glVertex2i(7, 8);
                Module1.glVertex2i(5, 3);
                Module1.glVertex2i(5, 3);
                Module1.glVertex2i(4, 1);
                Module1.glVertex2i(4, 1);
                Module1.glVertex2i(3, 0);
            }
            else if (s.Equals("z") || s.Equals("Z"))
            {
                //Blue
                Module1.glColor3f(0.0f, 0.0f, 1.0f);

                Module1.glVertex2i(3, 7);
                Module1.glVertex2i(7, 7);
                Module1.glVertex2i(7, 7);
                Module1.glVertex2i(3, 0);
                Module1.glVertex2i(3, 0);
                Module1.glVertex2i(7, 0);
            }


            Module1.glEnd();

            // Texturing is turned on here whatever its state was before the call.
            Module1.glEnable(Module1.GL_TEXTURE_2D);
            Module1.glPopMatrix();
        }


    }
}
