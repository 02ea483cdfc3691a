using FileViewerTypes;

namespace AxisIconAssembly
{
    /// <summary>
    /// The parts of a tripod axis, drawn along +X (callers rotate for the other axes): the axis line,
    /// the lined or cone arrowhead at the tip, and an L-shaped plane-corner mark in the X-Z plane.
    /// Shared by AxisTripod and AxisTripodIcon.
    /// </summary>
    internal static class TripodParts
    {
        public static void AxisLine(Vector3 start, Vector3 tip)
        {
            Module1.glBegin(Module1.GL_LINES);
            Module1.glVertex3f(start.X, start.Y, start.Z);
            Module1.glVertex3f(tip.X, tip.Y, tip.Z);
            Module1.glEnd();
        }

        public static void ArrowHeadLined(Vector3 tip, double len)
        {
            float l = (float)len;
            Module1.glBegin(Module1.GL_LINES);
            Module1.glVertex3f(tip.X, tip.Y, tip.Z);
            Module1.glVertex3f(tip.X - l, tip.Y + l * 0.5f, tip.Z);
            Module1.glVertex3f(tip.X, tip.Y, tip.Z);
            Module1.glVertex3f(tip.X - l, tip.Y - l * 0.5f, tip.Z);
            Module1.glEnd();
        }

        // A four-sided cone with its apex at the tip; its sides alternate the axis colour and its shadow.
        public static void ArrowHeadCone(Vector3 tip, float height, float width, Vector3 color, Vector3 shadow)
        {
            float bx = tip.X - height * 2.0f;
            float[,] corners = { { width, width }, { -width, width }, { -width, -width }, { width, -width }, { width, width } };
            Module1.glBegin((uint)Module1.PrimitiveType.GL_TRIANGLES);
            for (int i = 0; i < 4; i++)
            {
                Vector3 c = (i % 2 == 0) ? color : shadow;
                Module1.glColor3f(c.X, c.Y, c.Z);
                Module1.glVertex3f(tip.X, tip.Y, tip.Z);
                Module1.glVertex3f(bx, tip.Y + corners[i, 0], tip.Z + corners[i, 1]);
                Module1.glVertex3f(bx, tip.Y + corners[i + 1, 0], tip.Z + corners[i + 1, 1]);
            }
            Module1.glEnd();
        }

        // One leg along X at z = -len, one leg along Z at x = len; each leg is coloured by its caller.
        public static void PlaneCornerLeg(bool alongX, double len)
        {
            float l = (float)len;
            Module1.glBegin(Module1.GL_LINES);
            if (alongX)
            {
                Module1.glVertex3f(0.0f, 0.0f, -l);
                Module1.glVertex3f(l, 0.0f, -l);
            }
            else
            {
                Module1.glVertex3f(l, 0.0f, 0.0f);
                Module1.glVertex3f(l, 0.0f, -l);
            }
            Module1.glEnd();
        }

        // The colour slot DrawAxisColor gives an axis: axis 2 is drawn onto the scene's Y (slot 3), axis 3 onto its Z (slot 2).
        public static int ColorSlotOf(int aAxis)
        {
            return aAxis == 1 ? 1 : 5 - aAxis;
        }

        public static Vector3 ShadowOf(int slot, Vector3 x, Vector3 z, Vector3 y)
        {
            return slot == 1 ? x : (slot == 2 ? z : y);
        }
    }
}
