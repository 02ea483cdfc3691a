/*
 * Draws the pieces of one tripod axis through the shared TripodParts helpers with this tripod's
 * own sizes and colours. Every piece is laid out along +X ending at the tip m_axisTripod[1].
 */
namespace AxisIconAssembly
{
    // AxisTripod: the axis parts its Draw, DrawGL and DrawGLIcon use.
    public partial class AxisTripod
    {
        /// <summary>
        /// These three plain names only forward to the GL versions below.
        /// </summary>
        public void DrawAxisLine() { DrawAxisLineGL(); }
        public void DrawArrowHeadLined() { DrawArrowHeadLinedGL(); }
        public void DrawArrowHeadCone(int aAxis) { DrawArrowHeadConeGL(aAxis); }

        public void DrawAxisLineGL()
        {
            TripodParts.AxisLine(m_axislinestart, m_axisTripod[1]);
        }

        public void DrawArrowHeadLinedGL()
        {
            TripodParts.ArrowHeadLined(m_axisTripod[1], m_linedarrowheadlen);
        }

        public void DrawArrowHeadConeGL(int aAxis)
        {
            // The colour slot is not the axis number for axes 2 and 3: axis 2 uses slot 3 and axis
            // 3 uses slot 2.
            int slot = TripodParts.ColorSlotOf(aAxis);
            // The cone's shadow colour follows the same slot, so slot 2 takes the Z shadow and
            // slot 3 the Y shadow.
            TripodParts.ArrowHeadCone(m_axisTripod[1], m_coneheadheight, m_coneheadwidth, m_tripodColor[slot],
                TripodParts.ShadowOf(slot, GLSELECTED_XARROW_SHADOW, GLSELECTED_ZARROW_SHADOW, GLSELECTED_YARROW_SHADOW));
        }

        /// <summary>
        /// Each leg gets its colour from DrawCornerColor just before it is drawn, so the two legs
        /// can differ.
        /// </summary>
        public void DrawPlaneCorner(int cornerA, int cornerB)
        {
            DrawCornerColor(cornerA);
            TripodParts.PlaneCornerLeg(true, m_planecornerlen);
            DrawCornerColor(cornerB);
            TripodParts.PlaneCornerLeg(false, m_planecornerlen);
        }
    }
}
