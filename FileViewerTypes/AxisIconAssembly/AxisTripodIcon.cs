/*
 * Keeps the state for an axis marker made of three arrows from one origin plus three plane-corner
 * marks, and issues the fixed-function OpenGL calls that draw it. A constructor or SetColor picks
 * grey mode 0 or coloured mode 1. SetFeatures derives arrow, cone and corner sizes from the axis
 * length, and SetAxisColor recolours the parts after a pick. Each Draw variant stores the position
 * and, when hit testing, hands out six consecutive pick names; it then draws X unrotated and Z and
 * Y rotated about the position, each inside its own matrix push. Each instance keeps its own tripod
 * and colour arrays.
 */
using System.Runtime.InteropServices;

namespace AxisIconAssembly
{
	public partial class AxisTripodIcon
	{
		// Constructor
		public AxisTripodIcon([MarshalAs(UnmanagedType.I4)] int mode, FileViewerTypes.Vector3 aPos /* aPos = Axis Position) */) {
             // Yellow: FF FF 00
             // Red: FF 00 00
             // Blue:  00 00 FF

            SetColor(mode);
                
            // SetFeatures at the end of the constructor reads m_axislen, so the length has to be
            // in place before that call.
            m_axislen = DEFAULT_AXIS_LENGTH;			
            // Each instance has its own tripod and colour arrays; they start from zero here.
            m_axisTripod[0] = new FileViewerTypes.Vector3(0,0,0);
            m_axisTripod[1] = new FileViewerTypes.Vector3(0,0,0);
            m_axisTripod[2] = new FileViewerTypes.Vector3(0,0,0);
            m_axisTripod[3] = new FileViewerTypes.Vector3(0,0,0);

            m_tripodColor[0] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_tripodColor[1] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_tripodColor[2] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_tripodColor[3] = new FileViewerTypes.Vector3(0f,0f,0f);

            m_PlaneCornerColor[0] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_PlaneCornerColor[1] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_PlaneCornerColor[2] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_PlaneCornerColor[3] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_PlaneCornerColor[4] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_PlaneCornerColor[5] = new FileViewerTypes.Vector3(0f,0f,0f);
            
            // SetColor runs after the arrays hold zero vectors, so mode 0 or 1 overwrites them;
            // for any other mode the colours stay at the zeros just assigned.
            SetColor(mode);
            m_ActiveAxis = 0;
            m_bHitTestMode = false;
            m_bShowCenterBox = true;

            m_bShowPlanes = true;
            m_bShowArrow = true;
            m_bShowLabels = true;

            // -1 marks pick names not yet assigned. They get real values the first time a Draw
            // variant runs in hit-test mode, and glLoadName is only reached in that mode, so -1 is
            // never passed to OpenGL.
            m_XAxisID = -1;
            m_YAxisID = -1;
            m_ZAxisID = -1;

            m_XYPlaneID = -1;
            m_XZPlaneID = -1;
            m_YZPlaneID = -1;

             // Each Draw variant overwrites m_Position with its own argument, so this position only
             // lasts until the first draw.
             m_WorldPosition = FileViewerTypes.Vector3.Zero();
             m_Position = aPos;
             m_axislinestart = FileViewerTypes.Vector3.Zero();

            m_axislen = DEFAULT_AXIS_LENGTH;
            
            // With the default length of 100, this gives a lined arrowhead of 5, plane corners of
            // 80, a cone 30 long, 4.5 high and 2.25 wide, and a hit size of 4.
            SetFeatures();
            m_bXSelected = false;
		}
        // Constructor
		public AxisTripodIcon([MarshalAs(UnmanagedType.I4)] int mode) {
             // Yellow: FF FF 00
             // Red: FF 00 00
             // Blue:  00 00 FF
            m_axisTripod[0] = new FileViewerTypes.Vector3(0,0,0);
            m_axisTripod[1] = new FileViewerTypes.Vector3(0,0,0);
            m_axisTripod[2] = new FileViewerTypes.Vector3(0,0,0);
            m_axisTripod[3] = new FileViewerTypes.Vector3(0,0,0);

            m_tripodColor[0] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_tripodColor[1] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_tripodColor[2] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_tripodColor[3] = new FileViewerTypes.Vector3(0f,0f,0f);

            m_PlaneCornerColor[0] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_PlaneCornerColor[1] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_PlaneCornerColor[2] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_PlaneCornerColor[3] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_PlaneCornerColor[4] = new FileViewerTypes.Vector3(0f,0f,0f);
            m_PlaneCornerColor[5] = new FileViewerTypes.Vector3(0f,0f,0f);
            
            SetColor(mode);
            m_ActiveAxis = 0;
            m_bHitTestMode = false;
            m_bShowCenterBox = true;

            m_bShowPlanes = true;
            m_bShowArrow = true;
            m_bShowLabels = true;

            m_XAxisID = -1;
            m_YAxisID = -1;
            m_ZAxisID = -1;

            m_XYPlaneID = -1;
            m_XZPlaneID = -1;
            m_YZPlaneID = -1;

             m_WorldPosition = FileViewerTypes.Vector3.Zero();
             m_Position = FileViewerTypes.Vector3.Zero();
             m_axislinestart = FileViewerTypes.Vector3.Zero();

            m_axislen = DEFAULT_AXIS_LENGTH;
            
            SetFeatures();
            m_bXSelected = false;
		}
        
        // Initializer
        public void Init(){
            // Init restores grey mode and the default length but calls neither SetFeatures nor
            // SetTripod. The derived sizes and tripod points keep their previous values until one
            // of those runs.
            SetColor(0);
            m_axislen = DEFAULT_AXIS_LENGTH;			
        }
        
        /// <summary>
        /// Mode 0 paints every axis and corner entry grey. Mode 1 sets index 1 red, 2 blue and 3
        /// green, and gives the six corners the colours of their axes. Any other value only stores
        /// the mode and leaves the arrays untouched, while drawing still takes the coloured
        /// branches because m_mode is not 0.
        /// </summary>
        public void SetColor([MarshalAs(UnmanagedType.I4)] int mode) {
            m_mode = mode;
            if (mode == 0) /* default unselected color (gray)*/
            {   
                m_tripodColor[0] = GLUNSELECTED_TRIPOD_COLOR;
                m_tripodColor[1] = GLUNSELECTED_TRIPOD_COLOR;
                m_tripodColor[2] = GLUNSELECTED_TRIPOD_COLOR;
                m_tripodColor[3] = GLUNSELECTED_TRIPOD_COLOR;

                m_PlaneCornerColor[0] = GLUNSELECTED_TRIPOD_COLOR;
                m_PlaneCornerColor[1] = GLUNSELECTED_TRIPOD_COLOR;
                m_PlaneCornerColor[2] = GLUNSELECTED_TRIPOD_COLOR;
                m_PlaneCornerColor[3] = GLUNSELECTED_TRIPOD_COLOR;
                m_PlaneCornerColor[4] = GLUNSELECTED_TRIPOD_COLOR;
                m_PlaneCornerColor[5] = GLUNSELECTED_TRIPOD_COLOR;
            } else if (mode == 1) {
                // Index 0 stays grey even in coloured mode.
                m_tripodColor[0] = GLUNSELECTED_TRIPOD_COLOR;
                
                m_tripodColor[1] = GLSELECTED_XTRIPOD_COLOR;	
                m_tripodColor[2] = GLSELECTED_ZTRIPOD_COLOR;
                m_tripodColor[3] = GLSELECTED_YTRIPOD_COLOR;
                
                m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;	
                m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;
                m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;	
                m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;
            }		
        }
        
        /// <summary>
        /// SetTripod builds the four tripod points from the origin rather than from m_Position.
        /// With length 100 they become (0,0,0), (100,0,0), (0,100,0) and (0,0,-100), so the Z point
        /// lies on negative Z.
        /// </summary>
        public void SetTripod() {
            m_axisTripod[0].X = 0;
            m_axisTripod[0].Y = 0;
            m_axisTripod[0].Z = 0;

            m_axisTripod[1].X = m_axisTripod[0].X + (float)m_axislen;
            m_axisTripod[1].Y = m_axisTripod[0].Y;
            m_axisTripod[1].Z = m_axisTripod[0].Z;

            m_axisTripod[2].X = m_axisTripod[0].X;
            m_axisTripod[2].Y = m_axisTripod[0].Y + (float)m_axislen;
            m_axisTripod[2].Z = m_axisTripod[0].Z;

            m_axisTripod[3].X = m_axisTripod[0].X;
            m_axisTripod[3].Y = m_axisTripod[0].Y;
            m_axisTripod[3].Z = m_axisTripod[0].Z - (float)m_axislen;
            
            // The line start sits half a unit along X from the origin; Draw and DrawGL later
            // replace it with the drawing position.
            m_axislinestart.X = (float)(m_axisTripod[0].X + 0.5);
            m_axislinestart.Y = m_axisTripod[0].Y;
            m_axislinestart.Z = m_axisTripod[0].Z;
    
            // Called last so the cone, corner and hit sizes follow the current m_axislen.
            SetFeatures();
        }
        
        /// <summary>
        /// Each size is a fixed fraction of m_axislen, and the cone height and width chain from the
        /// cone length. For example, length 50 gives a cone length of 15, then a height of 2.25,
        /// then a width of 1.125.
        /// </summary>
        public void SetFeatures() {
            m_linedarrowheadlen = m_axislen * .05f;
            
            m_planecornerlen = m_axislen * .80f;
                                    
            m_coneheadlen = (float)m_axislen * .30f;
            m_coneheadheight = m_coneheadlen * .15f;
            m_coneheadwidth = (float)(m_coneheadheight * .5);
    
            m_hitgeomsize = MAX_AXIS_HIT_AREA;

            // Short axes get a hit size proportional to their length, so 8 gives 0.04 and 0 gives
            // 0. From 10 upward the size is fixed at MAX_AXIS_HIT_AREA.
            if (m_axislen < 10) {
                m_hitgeomsize = (float)m_axislen * 0.005f;
            } else {
                m_hitgeomsize = MAX_AXIS_HIT_AREA;
            }
        }

        /// <summary>
        /// Hit types 2 to 4 pick an axis and 5 to 7 pick a plane. The picked parts switch to the
        /// yellow selection colour and everything else returns to its mode 1 colour. Only tripod
        /// indices 1 to 3 are touched, and the X arrow's drawn colour comes from m_bXSelected
        /// rather than index 1. In mode 0 the colour methods ignore these arrays, so the call shows
        /// no effect until the mode changes.
        /// </summary>
        public void SetAxisColor([MarshalAs(UnmanagedType.I4)] int theAxisHitTypeID) {
            if (theAxisHitTypeID == (int)SelectionState.GL_HITTYPE_XAXIS) { // X-Axis selected
                m_tripodColor[1] = GLSELECTED_AXIS_COLOR;
                m_tripodColor[2] = GLSELECTED_ZTRIPOD_COLOR;
                m_tripodColor[3] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;
                m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;
                m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;
                m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;
                m_bXSelected = true;
            } else if (theAxisHitTypeID == (int)SelectionState.GL_HITTYPE_YAXIS) { // Y-Axis selected
                m_tripodColor[1] = GLSELECTED_XTRIPOD_COLOR;	
                m_tripodColor[2] = GLSELECTED_AXIS_COLOR;
                m_tripodColor[3] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;	
                m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;
                m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;	
                m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;

                m_bXSelected = false;
            } else if (theAxisHitTypeID == (int)SelectionState.GL_HITTYPE_ZAXIS) { // Z-Axis selected
                m_tripodColor[1] = GLSELECTED_XTRIPOD_COLOR;	
                m_tripodColor[2] = GLSELECTED_ZTRIPOD_COLOR;
                m_tripodColor[3] = GLSELECTED_AXIS_COLOR;
                m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;	
                m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;
                m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;	
                m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;

                m_bXSelected = false;
            } else if (theAxisHitTypeID == (int)SelectionState.GL_HITTYPE_XZPLANE) { // XZPlane was selected
                // A plane pick lights both bounding axes: X and tripod index 2 turn yellow, along
                // with corner entries 0 and 1. DrawCornerColor uses those entries for corner IDs 7
                // and 8, the pair drawn for the unrotated XZ mark.
                m_tripodColor[1] = GLSELECTED_AXIS_COLOR;	
                m_tripodColor[2] = GLSELECTED_AXIS_COLOR;
                m_tripodColor[3] = GLSELECTED_YTRIPOD_COLOR;
                m_bXSelected = true;
                m_PlaneCornerColor[0] = GLSELECTED_AXIS_COLOR;	
                m_PlaneCornerColor[1] = GLSELECTED_AXIS_COLOR;
                m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;	
                m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;
            } else if (theAxisHitTypeID == (int)SelectionState.GL_HITTYPE_XYPLANE) { // XYPlane was selected
                // Corner entries 2 and 3 are the ones DrawCornerColor uses for corner IDs 9 and
                // 10.
                m_tripodColor[1] = GLSELECTED_AXIS_COLOR;	
                m_tripodColor[2] = GLSELECTED_ZTRIPOD_COLOR;
                m_tripodColor[3] = GLSELECTED_AXIS_COLOR;
                m_bXSelected = true;
                m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;	
                m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;
                m_PlaneCornerColor[2] = GLSELECTED_AXIS_COLOR;	
                m_PlaneCornerColor[3] = GLSELECTED_AXIS_COLOR;
                m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;
            } else if (theAxisHitTypeID == (int)SelectionState.GL_HITTYPE_YZPLANE) { // YZPlane was selected
                // Corner entries 4 and 5 serve corner IDs 11 and 12 in DrawCornerColor.
                m_tripodColor[1] = GLSELECTED_XTRIPOD_COLOR;	
                m_tripodColor[2] = GLSELECTED_AXIS_COLOR;
                m_tripodColor[3] = GLSELECTED_AXIS_COLOR;
                m_bXSelected = false;
                m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;	
                m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;
                m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;	
                m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[4] = GLSELECTED_AXIS_COLOR;
                m_PlaneCornerColor[5] = GLSELECTED_AXIS_COLOR;
            } else {
                // Any other type, including 0 and 1, clears the X selection and restores the plain
                // red, blue and green set.
                m_tripodColor[1] = GLSELECTED_XTRIPOD_COLOR;	
                m_tripodColor[2] = GLSELECTED_ZTRIPOD_COLOR;
                m_tripodColor[3] = GLSELECTED_YTRIPOD_COLOR;
                m_bXSelected = false;
                m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;	
                m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;
                m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;	
                m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;
            }
        }
        
        /// <summary>
        /// The label sits at the X tripod point, which SetTripod places at (m_axislen, 0, 0)
        /// whatever m_Position holds.
        /// </summary>
        public FileViewerTypes.Vector3 GetLabelPosition() {
            return m_axisTripod[1];
        }
        
        // label Visibility
        public bool LabelsVis {
            // U1 marshals the bool as a single byte across interop, matching the other visibility
            // properties.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_bShowLabels; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_bShowLabels = value; }
        }

        // centerbox Visibility        
        public bool CenterBoxVis {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_bShowCenterBox; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_bShowCenterBox = value; }
        }
        
        // plane corners Visibility
        public bool PlanesVis {
            // The Draw variants check this flag before calling DrawPlaneCornerMarks, which draws
            // nothing in mode 0 whatever the flag says.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_bShowPlanes; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_bShowPlanes = value; }
        }

        // arrow Visibility
        public bool ArrowVis {
            // When false, DrawAxis and DrawAxisGL draw only the axis line, with no arrowhead.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_bShowArrow; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_bShowArrow = value; }
        }

        // postition
        
        public FileViewerTypes.Vector3 Position {
            get { return m_Position; }
            set { m_Position = value;
                  // Setting the position rebuilds the tripod and the derived sizes, although
                  // SetTripod places the tripod at the origin and each Draw variant overwrites
                  // m_Position again.
                  SetTripod();
            }
        }
        // axislength
        public double AxisLength
        {
            get { return m_axislen; }
            // The setter only stores the length. Call SetFeatures, or set Position, afterwards so
            // the arrow, cone, corner and hit sizes follow it.
            set { m_axislen = value; }
        }              

        public int ActiveAxis {
            get { return m_ActiveAxis; }
            set { m_ActiveAxis = value; }
        }        

        public int GetHitAxis(int aHitAxisID) {
            return 1;
        }

        /// <summary>
        /// Draws the marker at aPos with SelfRotate and DrawAxis. DrawGL runs the same sequence
        /// with the GL-suffixed helpers, and DrawGLIcon also leaves lighting and m_axislinestart
        /// alone.
        /// </summary>
        public void Draw(FileViewerTypes.Vector3 aPos, [MarshalAs(UnmanagedType.U1)] bool ahitTestMode, int ahitTestID) {
            m_Position = aPos;
            m_Position = new FileViewerTypes.Vector3(aPos.X,aPos.Y,aPos.Z);
            m_axislinestart = m_Position;
    
            m_bHitTestMode = ahitTestMode;
            if (m_bHitTestMode) {
                // Pick names are consecutive from ahitTestID: 100 gives X 100, Y 101, Z 102, XY
                // plane 103, XZ 104 and YZ 105. Outside hit-test mode, the names from the last
                // hit-test draw are kept but not loaded.
                m_XAxisID = ahitTestID;
                m_YAxisID = ahitTestID + 1;
                m_ZAxisID = ahitTestID + 2;

                m_XYPlaneID = ahitTestID + 3;
                m_XZPlaneID = ahitTestID + 4;
                m_YZPlaneID = ahitTestID + 5;
                
            }

            Module1.glPolygonMode(GL_FRONT_AND_BACK,GL_FILL);
            Module1.glShadeModel(GL_SMOOTH);

            // Depth testing, texturing and lighting are switched off so the marker draws on top in
            // plain vertex colours. All three are switched back on at the end, regardless of their
            // state before the call.
            Module1.glDisable(GL_DEPTH_TEST);
            Module1.glDisable(GL_TEXTURE_2D);
            Module1.glDisable(GL_LIGHTING); // added to avoid highlight

            Module1.glLineWidth(LINE_WIDTH);

            // x-Axis
            DrawAxisColor(1); // x
            // Each axis is drawn inside its own push and pop, so one axis's rotation does not
            // carry into the next.
            Module1.glPushMatrix();
                if (m_bHitTestMode) {
                    // glLoadName replaces the top entry of the selection name stack, so the caller
                    // must already have a name pushed while in selection mode.
                    Module1.glLoadName((uint)m_XAxisID);
                }
                DrawAxis(1);
            Module1.glPopMatrix();

            // z-Axis
             DrawAxisColor(2); // z
            Module1.glPushMatrix();
                // A 90 degree turn about Y, pivoting on m_Position, carries the +X direction onto
                // -Z, matching the negative Z tripod point.
                SelfRotate(0,90,0);
                if (m_bHitTestMode) {
                   Module1.glLoadName((uint)m_ZAxisID);
                }
                DrawAxis(2);
            Module1.glPopMatrix();
 
            // y-Axis
            DrawAxisColor(3); // y
            Module1.glPushMatrix();
                // A 90 degree turn about Z, pivoting on m_Position, carries the +X direction onto
                // +Y.
                SelfRotate(0,0,90);
                if (m_bHitTestMode) {
                    Module1.glLoadName((uint)m_YAxisID);
                }
                DrawAxis(3);
            Module1.glPopMatrix();

            if (m_bShowPlanes) {
                DrawPlaneCornerMarks();
            }
            Module1.glEnable(GL_TEXTURE_2D);
            Module1.glEnable(GL_DEPTH_TEST);
            Module1.glEnable(GL_LIGHTING);
        }
        
        public void DrawGL(FileViewerTypes.Vector3 aPos, [MarshalAs(UnmanagedType.U1)] bool ahitTestMode, int ahitTestID) {
            m_Position = new FileViewerTypes.Vector3(aPos.X,aPos.Y,aPos.Z);
            m_axislinestart = m_Position;
    
            m_bHitTestMode = ahitTestMode;
            if (m_bHitTestMode) {
                m_XAxisID = ahitTestID;
                m_YAxisID = ahitTestID + 1;
                m_ZAxisID = ahitTestID + 2;

                m_XYPlaneID = ahitTestID + 3;
                m_XZPlaneID = ahitTestID + 4;
                m_YZPlaneID = ahitTestID + 5;
                
            }

            Module1.glPolygonMode(GL_FRONT_AND_BACK,GL_FILL);
            Module1.glShadeModel(GL_SMOOTH);

            Module1.glDisable(GL_DEPTH_TEST);
            Module1.glDisable(GL_TEXTURE_2D);
            Module1.glDisable(GL_LIGHTING); // added to avoid highlight

            Module1.glLineWidth(LINE_WIDTH);

            // x-Axis
            DrawAxisColor(1); // x
            Module1.glPushMatrix();
                if (m_bHitTestMode) {
                    Module1.glLoadName((uint)m_XAxisID);
                }
                DrawAxisGL(1);
            Module1.glPopMatrix();

            // z-Axis
             DrawAxisColor(2); // z
            Module1.glPushMatrix();
                // SelfRotateGL applies the same pivot rotation as SelfRotate, so this Z arrow
                // lands where Draw's does.
                SelfRotateGL(0,90,0);
                if (m_bHitTestMode) {
                   Module1.glLoadName((uint)m_ZAxisID);
                }
                DrawAxisGL(2);
            Module1.glPopMatrix();
 
            // y-Axis
            DrawAxisColor(3); // y
            Module1.glPushMatrix();
                SelfRotateGL(0,0,90);
                if (m_bHitTestMode) {
                    Module1.glLoadName((uint)m_YAxisID);
                }
                DrawAxisGL(3);
            Module1.glPopMatrix();

            if (m_bShowPlanes) {
                DrawPlaneCornerMarks();
            }
            Module1.glEnable(GL_TEXTURE_2D);
            Module1.glEnable(GL_DEPTH_TEST);
            Module1.glEnable(GL_LIGHTING);
        }
        
        public void DrawGLIcon(FileViewerTypes.Vector3 aPos, [MarshalAs(UnmanagedType.U1)] bool ahitTestMode, int ahitTestID) {
            // Unlike Draw and DrawGL, m_axislinestart is not updated here and keeps its earlier
            // value.
            m_Position = aPos;

            m_bHitTestMode = ahitTestMode;
            if (m_bHitTestMode) {
                m_XAxisID = ahitTestID;
                m_YAxisID = ahitTestID + 1;
                m_ZAxisID = ahitTestID + 2;

                m_XYPlaneID = ahitTestID + 3;
                m_XZPlaneID = ahitTestID + 4;
                m_YZPlaneID = ahitTestID + 5;
            }

            Module1.glPolygonMode(GL_FRONT_AND_BACK,GL_FILL);
            Module1.glShadeModel(GL_SMOOTH);

            // Lighting is neither disabled nor re-enabled in this variant, so the marker is drawn
            // under whatever lighting state the caller set. Only texturing and depth testing are
            // restored at the end.
            Module1.glDisable(GL_DEPTH_TEST);
            Module1.glDisable(GL_TEXTURE_2D);
            Module1.glLineWidth(LINE_WIDTH);

            // x-Axis
            DrawAxisColor(1); // x
            Module1.glPushMatrix();
                if (m_bHitTestMode) {
                    Module1.glLoadName((uint)m_XAxisID);
                }
                DrawAxisGL(1);
            Module1.glPopMatrix();

            // z-Axis
            DrawAxisColor(2); // z
            Module1.glPushMatrix();
                SelfRotateGL(0,90,0);
                if (m_bHitTestMode) {
                   Module1.glLoadName((uint)m_ZAxisID);
                }
                DrawAxisGL(2);
            Module1.glPopMatrix();
 
            // y-Axis
            DrawAxisColor(3); // y
            Module1.glPushMatrix();
                SelfRotateGL(0,0,90);
                if (m_bHitTestMode) {
                    Module1.glLoadName((uint)m_YAxisID);
                }
                DrawAxisGL(3);
            Module1.glPopMatrix();

            if (m_bShowPlanes) {
                DrawPlaneCornerMarks();
            }
            
            Module1.glEnable(GL_TEXTURE_2D);
            Module1.glEnable(GL_DEPTH_TEST);
        }
        
        public void DrawAxisGL(int aAxis) {
            DrawAxisLineGL();
            if(m_bShowArrow){
                DrawArrowHeadGL(aAxis);
            }
        }
        
        public void DrawArrowHeadGL(int aAxis) {
            // Mode 0 draws the lined arrowhead; any other mode draws a cone for the given axis.
            if (m_mode == 0) {
                DrawArrowHeadLinedGL();
            } else {
                DrawArrowHeadConeGL(aAxis);
            }
        }
        
        public void SelfRotateGL(float x, float y, float z) {
            // Translating to m_Position, rotating and translating back makes the rotation pivot on
            // the marker's position instead of the current origin. Because OpenGL post-multiplies,
            // vertices are turned about Z first, then Y, then X, with angles in degrees.
            Module1.glTranslatef(m_Position.X,m_Position.Y,m_Position.Z);
            Module1.glRotatef(x,1f,0f,0f);
            Module1.glRotatef(y,0f,1f,0f);
            Module1.glRotatef(z,0f,0f,1f);
            Module1.glTranslatef(-m_Position.X,-m_Position.Y,-m_Position.Z);
        }
        
        public void SelfRotate(float x, float y, float z) {
            Module1.glTranslatef(m_Position.X,m_Position.Y,m_Position.Z);
            Module1.glRotatef(x,1f,0f,0f);
            Module1.glRotatef(y,0f,1f,0f);
            Module1.glRotatef(z,0f,0f,1f);
            Module1.glTranslatef(-m_Position.X,-m_Position.Y,-m_Position.Z);
        }
        
        public void Rotate(FileViewerTypes.Vector3 aRot, FileViewerTypes.Vector3 aPivotPt, [MarshalAs(UnmanagedType.U1)] bool bSelfRotate) {
            // With bSelfRotate the pivot is m_Position; otherwise the same X, Y and Z rotations
            // pivot on aPivotPt. Nothing is pushed, so the caller must wrap the call in
            // glPushMatrix and glPopMatrix if the change should not persist.
            if (bSelfRotate) {
                SelfRotate(aRot.X, aRot.Y, aRot.Z);
            } else {
                Module1.glTranslatef(aPivotPt.X,aPivotPt.Y,aPivotPt.Z);
                Module1.glRotatef(aRot.X,1f,0f,0f);
                Module1.glRotatef(aRot.Y,0f,1f,0f);
                Module1.glRotatef(aRot.Z,0f,0f,1f);
                Module1.glTranslatef(-aPivotPt.X,-aPivotPt.Y,-aPivotPt.Z);
            }
        }

        public void DrawAxisColor(int aAxis) {
            // In mode 0 every axis is grey. Otherwise axis 1 is yellow when m_bXSelected is set
            // and red when not, axis 3 takes tripod index 2, and every other axis number takes
            // index 3. That is how the Draw calls with 2 and 3 pick up SetAxisColor's changes.
            if (m_mode == 0) {
                Module1.glColor3f(.5f, .5f, .5f); // gray
            } else if (aAxis == 1) {
                if( m_bXSelected ) {
                    Module1.glColor3f(1,1,0);
                } else {
                    Module1.glColor3f(1,0,0);
                }
            } else if (aAxis == 3) {
                Module1.glColor3f(m_tripodColor[2].X, m_tripodColor[2].Y, m_tripodColor[2].Z);
            } else {
                Module1.glColor3f(m_tripodColor[3].X, m_tripodColor[3].Y, m_tripodColor[3].Z);
            }
        }

        public void DrawAxis(int aAxis) {
            DrawAxisLine();
            if(m_bShowArrow) {
                DrawArrowHead(aAxis);
            }
        }

        public void DrawArrowHead(int aAxis) {
            if (m_mode == 0) {
                DrawArrowHeadLined();
            } else {
                DrawArrowHeadCone(aAxis);
            }
        }

        public void DrawPlaneCornerMarks() {
            // Mode 0 draws no corners and loads no plane names. In coloured mode each mark gets
            // its own push and pick name: the XY mark is tilted -90 degrees about X, the XZ mark
            // is unrotated, and the YZ mark is turned 90 degrees about Y, all pivoting on
            // m_Position.
            if (m_mode == 0) {

            } else {
                // XYPlane
                Module1.glPushMatrix();
                SelfRotate(-90,0,0);
                if (m_bHitTestMode) {
                    Module1.glLoadName((uint)m_XYPlaneID);
                }
                // The corner pairs 9/10, 7/8 and 11/12 match the IDs that DrawCornerColor maps to
                // corner colour entries 2-3, 0-1 and 4-5.
                DrawPlaneCorner(9, 10);
                Module1.glPopMatrix();
                // XZPlane
                Module1.glPushMatrix();
                if (m_bHitTestMode) {
                    Module1.glLoadName((uint)m_XZPlaneID);
                }
                DrawPlaneCorner(7, 8);
                Module1.glPopMatrix();

                // YZAxis
                Module1.glPushMatrix();
                SelfRotate(0,90,0);
                if (m_bHitTestMode) {
                    Module1.glLoadName((uint)m_YZPlaneID);
                }
                DrawPlaneCorner(11, 12);
                Module1.glPopMatrix();
            }
        }

        public void DrawCornerColor(int aPlaneCorner) {
            if (m_mode == 0) {
	            Module1.glColor3f(.5f, .5f, .5f); // gray
            } else {
                // IDs 7 to 12 map in order to corner colour entries 0 to 5. In coloured mode any
                // other ID sets no colour, leaving the previous GL colour in effect.
                switch (aPlaneCorner) {
                    case 7:
                        Module1.glColor3f(m_PlaneCornerColor[0].X, m_PlaneCornerColor[0].Y, m_PlaneCornerColor[0].Z);
                        break;
                    case 8:
                        Module1.glColor3f( m_PlaneCornerColor[1].X, m_PlaneCornerColor[1].Y, m_PlaneCornerColor[1].Z);
                        break;
                    case 9:
                        Module1.glColor3f( m_PlaneCornerColor[2].X, m_PlaneCornerColor[2].Y, m_PlaneCornerColor[2].Z);
                        break;
                    case 10:
                        Module1.glColor3f(m_PlaneCornerColor[3].X, m_PlaneCornerColor[3].Y, m_PlaneCornerColor[3].Z);
                        break;
                    case 11:
                        Module1.glColor3f( m_PlaneCornerColor[4].X, m_PlaneCornerColor[4].Y, m_PlaneCornerColor[4].Z);
                        break;
                    case 12:
                        Module1.glColor3f(m_PlaneCornerColor[5].X, m_PlaneCornerColor[5].Y, m_PlaneCornerColor[5].Z);
                        break;
                }
            }
        }
    
        // PRIVATE DATA
        private bool m_bXSelected;
        /// <summary>
        /// 0 selects the grey look with lined arrowheads and no plane marks; any other value
        /// selects coloured axes, cone arrowheads and plane marks.
        /// </summary>
        private int m_mode;
        private int m_ActiveAxis;
        /// <summary>
        /// Only the constructors and the Draw variants write this flag; while it is true, each part
        /// loads its pick name before drawing.
        /// </summary>
        private bool m_bHitTestMode;
        private bool m_bShowLabels;
        private bool m_bShowCenterBox;
        private bool m_bShowPlanes;
        private bool m_bShowArrow;
        private int m_XAxisID;
        private int m_YAxisID;
        private int m_ZAxisID;
        private int m_XYPlaneID;
        private int m_XZPlaneID;
        private int m_YZPlaneID;
        private FileViewerTypes.Vector3 m_Position;
        private FileViewerTypes.Vector3 m_WorldPosition;
        private FileViewerTypes.Vector3 m_axislinestart;
        private double m_axislen;
        private double m_linedarrowheadlen;
        private double m_planecornerlen;
        private float m_coneheadlen;
        private float m_coneheadheight;
        private float m_coneheadwidth;
        private float m_hitgeomsize;

        /// <summary>
        /// Index 0 is the origin, and 1 to 3 are the X, Y and Z endpoints written by SetTripod.
        /// </summary>
        private FileViewerTypes.Vector3[] m_axisTripod = new FileViewerTypes.Vector3[4];
        /// <summary>
        /// SetColor, SetAxisColor and the constructors write these entries.
        /// </summary>
        private FileViewerTypes.Vector3[] m_tripodColor = new FileViewerTypes.Vector3[4];
        /// <summary>
        /// Six entries, one for each corner ID from 7 to 12 in DrawCornerColor.
        /// </summary>
        private FileViewerTypes.Vector3[] m_PlaneCornerColor = new FileViewerTypes.Vector3[6];

        /// <summary>
        /// Highlight colour for picked axes and plane corners; DrawAxisColor gives the picked X
        /// arrow the same yellow through literal components.
        /// </summary>
        private static FileViewerTypes.Vector3 GLSELECTED_AXIS_COLOR = new FileViewerTypes.Vector3(1.0f, 1.0f, 0.0f);
        private static FileViewerTypes.Vector3 GLSELECTED_XTRIPOD_COLOR = new FileViewerTypes.Vector3(1.0f,0.0f,0.0f);
        private static FileViewerTypes.Vector3 GLSELECTED_YTRIPOD_COLOR = new FileViewerTypes.Vector3(0.0f,1.0f,0.0f);
        private static FileViewerTypes.Vector3 GLSELECTED_ZTRIPOD_COLOR = new FileViewerTypes.Vector3(0.0f,0.0f,1.0f);

        private static FileViewerTypes.Vector3 GLSELECTED_XARROW_SHADOW = new FileViewerTypes.Vector3(0.8f,0.0f,0.0f);
        private static FileViewerTypes.Vector3 GLSELECTED_YARROW_SHADOW = new FileViewerTypes.Vector3(0.0f,0.8f,0.0f);
        private static FileViewerTypes.Vector3 GLSELECTED_ZARROW_SHADOW = new FileViewerTypes.Vector3(0.0f,0.0f,0.8f);

        private static FileViewerTypes.Vector3 GLUNSELECTED_TRIPOD_COLOR = new FileViewerTypes.Vector3(0.5f, 0.5f, 0.5f);

        /// <summary>
        /// Every constructor and Init start from this length, and SetFeatures scales all arrow,
        /// corner and hit sizes from it.
        /// </summary>
        private static double DEFAULT_AXIS_LENGTH = 100;
        private static float LINE_WIDTH = 1.0f;
        private static float MAX_AXIS_HIT_AREA = 4.0f;

        private const uint GL_FRONT_AND_BACK = 0x0408;
        private const uint GL_FILL = 0x1B02;
        private const uint GL_SMOOTH = 0x1D01;
        private const uint GL_DEPTH_TEST = 0x0B71;
        private const uint GL_TEXTURE_2D = 0x0DE1;
        private const uint GL_LIGHTING = 0x0B50;
        
    }
}
