/*
 * Draws a three-axis orientation marker with immediate-mode OpenGL calls made through P/Invoke,
 * and keeps track of which axis or plane is highlighted. Callers choose a style with SetColor (0
 * is grey, anything else is coloured) and can mark a picked part with SetAxisColor. They then call
 * Draw, DrawGL or DrawGLIcon with the marker's position. Each draw call stores the position and
 * pick names, turns off depth, texture and lighting, and draws each axis inside its own push/pop,
 * rotated about that position. It then adds the plane corner marks and turns those three states
 * back on. Each instance keeps its own tip and colour arrays.
 */
using System.Windows.Forms;
using FileViewerTypes;

using System.Runtime.InteropServices;
using static AxisIconAssembly.OpenGL;


namespace AxisIconAssembly 	
{
    public partial class AxisTripod
    {
        /// <summary>
        /// SetAxisColor writes this highlight colour into whichever axis and corner slots the hit
        /// type names.
        /// </summary>
        static Vector3 GLSELECTED_AXIS_COLOR  = new Vector3(1.0f,1.0f,0.0f);
        /// <summary>
        /// These are the default axis colours for the coloured style; SetColor and SetAxisColor
        /// copy them into m_tripodColor slots 1 (X), 2 (Z colour) and 3 (Y colour) and into the
        /// plane-corner pairs.
        /// </summary>
        static Vector3 GLSELECTED_XTRIPOD_COLOR=new Vector3(1.0f,0.0f,0.0f);
        static Vector3 GLSELECTED_YTRIPOD_COLOR=new Vector3(0.0f,1.0f,0.0f);
        static Vector3 GLSELECTED_ZTRIPOD_COLOR=new Vector3(0.0f,0.0f,1.0f);

        static Vector3 GLSELECTED_XARROW_SHADOW=new Vector3(0.8f,0.0f,0.0f);
        static Vector3 GLSELECTED_YARROW_SHADOW=new Vector3(0.0f,0.8f,0.0f);
        static Vector3 GLSELECTED_ZARROW_SHADOW=new Vector3(0.0f,0.0f,0.8f);

        /// <summary>
        /// Mode 0 puts this grey in every slot; DrawAxisColor and DrawCornerColor also use the same
        /// grey as literals whenever m_mode is 0.
        /// </summary>
        static Vector3 GLUNSELECTED_TRIPOD_COLOR=new Vector3(0.5f,0.5f,0.5f);


        /// <summary>
        /// The constructors and Init restore this length, and SetFeatures scales every arrowhead,
        /// corner and hit size from whatever length is current.
        /// </summary>
        static double DEFAULT_AXIS_LENGTH = 100.0;


        /// <summary>
        /// DrawAxisColor reads this flag for the first axis instead of m_tripodColor[1];
        /// SetAxisColor sets it true only for hit types 2, 5 and 6, the ones that highlight that
        /// slot.
        /// </summary>
        bool m_bXSelected;

        /// <summary>
        /// 0 selects grey, lined arrowheads and no corner marks; any other value selects cones and
        /// coloured corner marks, even a value SetColor has no colours for.
        /// </summary>
        int m_mode;
        int m_ActiveAxis;
        /// <summary>
        /// Each draw call sets this; when it is true, every part loads its pick name just before it
        /// is drawn.
        /// </summary>
        bool m_bHitTestMode;
    
       
        /// <summary>
        /// Only the planes and arrow flags are read by the drawing code here; the labels and
        /// centre-box flags are only stored and returned.
        /// </summary>
        bool m_bShowLabels;
        bool m_bShowCenterBox;
        bool m_bShowPlanes;
        bool m_bShowArrow;

        /// <summary>
        /// These pick names stay -1 until a draw call in hit-test mode assigns six consecutive
        /// values starting at the caller's ID.
        /// </summary>
        int m_XAxisID;
        int m_YAxisID;
        int m_ZAxisID;
        int m_XYPlaneID;
        int m_XZPlaneID;
        int m_YZPlaneID;


        static float LINE_WIDTH = 1f;
        /// <summary>
        /// SetFeatures uses this hit-geometry size for axes of length 10 or more.
        /// </summary>
        static float MAX_AXIS_HIT_AREA = 4;

        /// <summary>
        /// SelfRotate and SelfRotateGL pivot on this point; the draw methods overwrite it from
        /// their position argument on every call.
        /// </summary>
        Vector3 m_Position;
        Vector3 m_WorldPosition;
        /// <summary>
        /// Tip slot 0 is the origin and slots 1 to 3 are the X, Y and negative-Z tips. Colour slot
        /// 1 is X, 2 the Z colour and 3 the Y colour. The six corner colours form pairs for the
        /// X-Z, X-Y and Y-Z marks.
        /// </summary>
        Vector3[] m_axisTripod = new Vector3[4];
        Vector3[] m_tripodColor = new Vector3[4];
        Vector3[] m_PlaneCornerColor = new Vector3[6];
        /// <summary>
        /// SetTripod puts the line start 0.5 along X from the origin, while Draw and DrawGL
        /// overwrite it with the draw position.
        /// </summary>
        Vector3 m_axislinestart;

        /// <summary>
        /// SetFeatures recomputes all of these sizes from m_axislen.
        /// </summary>
        double m_axislen;
        double m_linedarrowheadlen;
        double m_planecornerlen;
        float m_coneheadlen;
        float m_coneheadheight;
        float m_coneheadwidth;
        float m_hitgeomsize;

        /// <summary>
        /// Sets up the arrays, the style from mode, every part visible, pick names at -1 and
        /// default sizes.
        /// </summary>
        public AxisTripod(int mode,Vector3 aPos)
        {
            SetColor(mode);
            m_axislen = DEFAULT_AXIS_LENGTH;
            m_axisTripod[0]  = new Vector3(0, 0, 0);
            m_axisTripod[1]   = new Vector3(0, 0, 0);
            m_axisTripod[2]   = new Vector3(0, 0, 0);
            m_axisTripod[3]   = new Vector3(0, 0, 0);
            m_tripodColor[0]  = new Vector3(0, 0, 0);
		    m_tripodColor[1]  = new Vector3(0, 0, 0);
		    m_tripodColor[2]  = new Vector3(0, 0, 0);
		    m_tripodColor[3]  = new Vector3(0, 0, 0);
            m_PlaneCornerColor[0] = new Vector3(0, 0, 0);
            m_PlaneCornerColor[1] = new Vector3(0, 0, 0);
            m_PlaneCornerColor[2] = new Vector3(0, 0, 0);
            m_PlaneCornerColor[3] = new Vector3(0, 0, 0);
            m_PlaneCornerColor[4] = new Vector3(0, 0, 0);
            m_PlaneCornerColor[5] = new Vector3(0, 0, 0);
            // This second call is needed because the zero fill just above replaced the colours
            // written by the first SetColor call.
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
            m_WorldPosition = Vector3.Zero();
            m_Position = aPos;
            m_axislinestart = Vector3.Zero();
            m_axislen = DEFAULT_AXIS_LENGTH;
            SetFeatures();
            m_bXSelected = false;
        }

        /// <summary>
        /// Does the same setup without a position.
        /// </summary>
        public AxisTripod(int mode)
        {
            m_axisTripod[0]  = new Vector3(0, 0, 0);
            m_axisTripod[1]   = new Vector3(0, 0, 0);
            m_axisTripod[2]   = new Vector3(0, 0, 0);
            m_axisTripod[3]   = new Vector3(0, 0, 0);
            m_tripodColor[0]  = new Vector3(0, 0, 0);
		    m_tripodColor[1]  = new Vector3(0, 0, 0);
		    m_tripodColor[2]  = new Vector3(0, 0, 0);
		    m_tripodColor[3]  = new Vector3(0, 0, 0);
            m_PlaneCornerColor[0] = new Vector3(0, 0, 0);
            m_PlaneCornerColor[1] = new Vector3(0, 0, 0);
            m_PlaneCornerColor[2] = new Vector3(0, 0, 0);
            m_PlaneCornerColor[3] = new Vector3(0, 0, 0);
            m_PlaneCornerColor[4] = new Vector3(0, 0, 0);
            m_PlaneCornerColor[5] = new Vector3(0, 0, 0);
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
            m_WorldPosition = Vector3.Zero();
            m_Position = Vector3.Zero();
            m_axislinestart = Vector3.Zero();
            m_axislen = DEFAULT_AXIS_LENGTH;
            // With DEFAULT_AXIS_LENGTH of 100 this makes the cone 30 long and the hit size 4.
            SetFeatures();
            m_bXSelected = false;
        }

        /// <summary>
        /// Returns to the grey style and the default length but does not rerun SetFeatures, so the
        /// derived sizes keep their last values until SetFeatures or SetTripod runs.
        /// </summary>
        public void Init()
        {
            SetColor(0);
            m_axislen = DEFAULT_AXIS_LENGTH;
        }

        /// <summary>
        /// Mode 0 fills every axis and corner slot with grey. Mode 1 keeps slot 0 grey and makes
        /// slot 1 red, 2 blue and 3 green, with corner pairs red-blue, red-green and green-blue.
        /// Any other mode updates m_mode only and leaves the colours unchanged.
        /// </summary>
        public void SetColor(int mode)
        {
             m_mode = mode;
            if( mode == 0 )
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
            }
            else
                if( mode == 1 )
                {

		            // Slot 0 stays grey here; DrawAxisColor never reads it.
		            m_tripodColor[0] = GLUNSELECTED_TRIPOD_COLOR;

                    m_tripodColor[1] = GLSELECTED_XTRIPOD_COLOR;
		            m_tripodColor[2] = GLSELECTED_ZTRIPOD_COLOR;
		            m_tripodColor[3] = GLSELECTED_YTRIPOD_COLOR;
		

                    //planes
		            m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;
		            m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;

		            m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;
		            m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;

		            m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
		            m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;
   		        }
        }

        
        /// <summary>
        /// Rebuilds the tips relative to the origin, not m_Position. With length 100 the X tip is
        /// (100,0,0), Y is (0,100,0) and Z is (0,0,-100). Z is negative, the direction a 90° turn
        /// about Y gives +X in Draw's Z block. Ends by refreshing the derived sizes.
        /// </summary>
        public void SetTripod()
        {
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

            m_axislinestart.X = m_axisTripod[0].X + 0.5f;
            m_axislinestart.Y = m_axisTripod[0].Y;
            m_axislinestart.Z = m_axisTripod[0].Z;
            SetFeatures();
        }

        /// <summary>
        /// At length 100 the lined arrowhead is 5, the corner length 80, the cone 30 long, 4.5 high
        /// and 2.25 wide. The hit size is 4 from length 10 up and length × 0.005 below it, so a
        /// length of 8 gives 0.04.
        /// </summary>
        public void SetFeatures()
        {
            m_linedarrowheadlen = m_axislen * 0.05f;
            m_planecornerlen = m_axislen * 0.8f;

	        m_coneheadlen = (float)m_axislen * 0.3f;
            m_coneheadheight = m_coneheadlen * 0.15f;
            m_coneheadwidth = m_coneheadheight * 0.50f;

            m_hitgeomsize = MAX_AXIS_HIT_AREA;
            if( m_axislen < 10 )
            {
                m_hitgeomsize = (float)m_axislen * 0.005f;
            }
            else
            {
                m_hitgeomsize = MAX_AXIS_HIT_AREA;
            }
        }


        /// <summary>
        /// Hit types 2, 3 and 4 turn slot 1, 2 or 3 yellow. Types 5, 6 and 7 turn two slots and one
        /// corner pair yellow: 1 and 2 with the X-Z pair, 1 and 3 with X-Y, 2 and 3 with Y-Z. Any
        /// other value restores the coloured defaults. It ignores m_mode, so mode 0 still draws
        /// grey.
        /// </summary>
        public void SetAxisColor(int theAxisHitTypeID)
        {
            if( theAxisHitTypeID == (int)SelectionState.GL_HITTYPE_XAXIS )
            {
                m_tripodColor[1] = GLSELECTED_AXIS_COLOR;
                m_tripodColor[2] = GLSELECTED_ZTRIPOD_COLOR;
		        m_tripodColor[3] = GLSELECTED_YTRIPOD_COLOR;

                //planes
                m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;
                m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;

                m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;
                m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;

                m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;
                // For the first axis, only this flag changes what is drawn, since DrawAxisColor
                // never reads slot 1.
                m_bXSelected = true;
            }
            else
                if( theAxisHitTypeID == (int)SelectionState.GL_HITTYPE_YAXIS )
                {
                    m_tripodColor[1] = GLSELECTED_XTRIPOD_COLOR;
                    m_tripodColor[2] = GLSELECTED_AXIS_COLOR;
		            m_tripodColor[3] = GLSELECTED_YTRIPOD_COLOR;

                    //planes
                    m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;
                    m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;

                    m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;
                    m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;

                    m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                    m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;
                    m_bXSelected = false;
                }
                else
                    if( theAxisHitTypeID == (int)SelectionState.GL_HITTYPE_ZAXIS )
                    {
                        m_tripodColor[1] = GLSELECTED_XTRIPOD_COLOR;
                        m_tripodColor[2] = GLSELECTED_ZTRIPOD_COLOR;
		                m_tripodColor[3] = GLSELECTED_AXIS_COLOR;

                        //planes
                        m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;
                        m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;

                        m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;
                        m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;

                        m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                        m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;
                        m_bXSelected = false;
                    }
                    else
                        if (theAxisHitTypeID == (int)SelectionState.GL_HITTYPE_XZPLANE)
                        {
                            m_tripodColor[1] = GLSELECTED_AXIS_COLOR;
                            m_tripodColor[2] = GLSELECTED_AXIS_COLOR;
                            m_tripodColor[3] = GLSELECTED_YTRIPOD_COLOR;

                            m_bXSelected = true;
                            
                            //planes
                            m_PlaneCornerColor[0] = GLSELECTED_AXIS_COLOR;
                            m_PlaneCornerColor[1] = GLSELECTED_AXIS_COLOR;

                            m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;
                            m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;

                            m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                            m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;
                            
                        }
                        else
                            if (theAxisHitTypeID == (int)SelectionState.GL_HITTYPE_XYPLANE)
                            {
                                m_tripodColor[1] = GLSELECTED_AXIS_COLOR;
                                m_tripodColor[2] = GLSELECTED_ZTRIPOD_COLOR;
                                m_tripodColor[3] = GLSELECTED_AXIS_COLOR;
                                m_bXSelected = true;
                                    
                                    //planes
                                m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;
                                m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;

                                m_PlaneCornerColor[2] = GLSELECTED_AXIS_COLOR;
                                m_PlaneCornerColor[3] = GLSELECTED_AXIS_COLOR;

                                m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                                m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;
                                    
                            }
                            else
                                if (theAxisHitTypeID == (int)SelectionState.GL_HITTYPE_YZPLANE)
                                {
                                    m_tripodColor[1] = GLSELECTED_XTRIPOD_COLOR;
                                    m_tripodColor[2] = GLSELECTED_AXIS_COLOR;
                                    m_tripodColor[3] = GLSELECTED_AXIS_COLOR;
                                    m_bXSelected = false;
                                            
                                            //planes
                                    m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;
                                    m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;

                                    m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;
                                    m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;

                                    m_PlaneCornerColor[4] = GLSELECTED_AXIS_COLOR;
                                    m_PlaneCornerColor[5] = GLSELECTED_AXIS_COLOR;
                                            
                                }
                                else
                                {

                                    m_tripodColor[1] = GLSELECTED_XTRIPOD_COLOR;
                                    m_tripodColor[2] = GLSELECTED_ZTRIPOD_COLOR;
                                    m_tripodColor[3] = GLSELECTED_YTRIPOD_COLOR;
                                    m_bXSelected = false;
                                            //planes
                                    m_PlaneCornerColor[0] = GLSELECTED_XTRIPOD_COLOR;
                                    m_PlaneCornerColor[1] = GLSELECTED_ZTRIPOD_COLOR;

                                    m_PlaneCornerColor[2] = GLSELECTED_XTRIPOD_COLOR;
                                    m_PlaneCornerColor[3] = GLSELECTED_YTRIPOD_COLOR;

                                    m_PlaneCornerColor[4] = GLSELECTED_YTRIPOD_COLOR;
                                    m_PlaneCornerColor[5] = GLSELECTED_ZTRIPOD_COLOR;
                                }
        }

        /// <summary>
        /// Returns the X tip built by SetTripod, relative to the origin; it stays zero until
        /// SetTripod or the Position setter has run.
        /// </summary>
        public Vector3 GetLabelPosition()
        {
            return m_axisTripod[1];
        }


        /// <summary>
        /// Setting stores the point and calls SetTripod, which rebuilds the tips and derived sizes;
        /// the draw methods write m_Position directly and skip that rebuild.
        /// </summary>
        public Vector3 Position
        {
            set
            {

                    m_Position = value;
                    SetTripod();
            

            }
            get
            {
                return m_Position;
            }
        }

        /// <summary>
        /// Setting only stores the length; call SetTripod or SetFeatures, or set Position,
        /// afterwards so the arrowhead, corner and hit sizes follow it.
        /// </summary>
        public double AxisLength
        {
            set
            {
                m_axislen = value;
            }
            get
            {
                return (m_axislen);
            }
        }

        public bool LabelsVis
        {
            set
            {

                m_bShowLabels = value;
            }
            get
            {
                return ( m_bShowLabels );
            }
        }

        public bool CenterBoxVis
        {
            set
            {

                m_bShowCenterBox = value;
            }
            get
            {
                return ( m_bShowCenterBox );
            }
        }

        /// <summary>
        /// All three draw methods check this before DrawPlaneCornerMarks; in mode 0 that method
        /// draws nothing anyway.
        /// </summary>
        public bool PlanesVis
        {
            set
            {

                m_bShowPlanes = value;
            }
            get
            {
                return ( m_bShowPlanes );
            }
        }

        /// <summary>
        /// DrawAxis and DrawAxisGL check this; when it is false, only the axis lines are drawn.
        /// </summary>
        public bool ArrowVis
        {
            set
            {

                m_bShowArrow = value;
            }
            get
            {
                return ( m_bShowArrow );
            }
        }


        public int ActiveAxis
        {
            set
            {
                m_ActiveAxis = value;
            }
            get
            {
                return ( m_ActiveAxis );
            }
        }

         public int GetHitAxis(int aHitAxisID)
        {
            return 1;
        }

#region OpenGL Display

        /// <summary>
        /// Needs a current OpenGL context. In hit-test mode it also needs a name already on the
        /// selection name stack, because glLoadName replaces the top entry so each following part
        /// reports under that name. Uses DrawAxis and SelfRotate, where DrawGL uses their GL
        /// variants.
        /// </summary>
        public void Draw(Vector3 aPos, bool ahitTestMode, int ahitTestID)
        {
            m_Position = aPos;
            m_Position = new Vector3(aPos.X,aPos.Y,aPos.Z);
            m_axislinestart = m_Position;
            m_bHitTestMode = ahitTestMode;

            if (m_bHitTestMode)
            {

                // Assigns six consecutive names; with ahitTestID 10 these are X 10, Y 11, Z 12,
                // X-Y plane 13, X-Z plane 14 and Y-Z plane 15. Outside hit-test mode the names
                // from the last hit-test draw remain.
                m_XAxisID = ahitTestID;
                m_YAxisID = ahitTestID + 1;
                m_ZAxisID = ahitTestID + 2;
                m_XYPlaneID = ahitTestID + 3;
                m_XZPlaneID = ahitTestID + 4;
                m_YZPlaneID = ahitTestID + 5;
            }
            glPolygonMode(GL_FRONT_AND_BACK, GL_FILL);
            glShadeModel(GL_SMOOTH);
            // With depth testing off the marker draws over the scene whatever its depth; with
            // lighting and texturing off, glColor3f alone decides the colour.
            glDisable(GL_DEPTH_TEST);
            glDisable(GL_TEXTURE_2D);
            glDisable(GL_LIGHTING);


            glLineWidth(LINE_WIDTH);


                //draw the x axis

                DrawAxisColor(1);

                // Each axis has its own push/pop so one axis's rotation does not carry into the
                // next.
                glPushMatrix();

                if (m_bHitTestMode)
                {
                    glLoadName((uint)m_XAxisID);
                }

                DrawAxis(1);

                glPopMatrix();

                //draw the z axis

                DrawAxisColor(2);

                glPushMatrix();
                // Turns 90° about Y around m_Position, carrying +X onto -Z; this block loads the Z
                // pick name and gets slot 3's colour through DrawAxisColor(2).
                SelfRotate(0, 90, 0);

                if (m_bHitTestMode)
                {
                    glLoadName((uint)m_ZAxisID);
                }
                DrawAxis(2);
                glPopMatrix();

                //draw the y axis

                DrawAxisColor(3);

                glPushMatrix();

                // Turns 90° about Z around m_Position, carrying +X onto +Y; this block gets slot
                // 2's colour through DrawAxisColor(3).
                SelfRotate(0, 0, 90);

                if (m_bHitTestMode)
                {
                    glLoadName((uint)m_YAxisID);
                }

                DrawAxis(3);

                glPopMatrix();

                //draw the plane corners

                if ( m_bShowPlanes )
                {
                    DrawPlaneCornerMarks();
                }


            // These three states are turned on whatever they were before the call.
            glEnable(GL_TEXTURE_2D);
            glEnable(GL_DEPTH_TEST);
            glEnable(GL_LIGHTING);

        }
#endregion
 
#region OpenGL Display

        /// <summary>
        /// Follows the same sequence as Draw, drawing through DrawAxisGL and SelfRotateGL.
        /// </summary>
        public void DrawGL(Vector3 aPos, bool ahitTestMode, int ahitTestID)
        {
            m_Position = new Vector3(aPos.X,aPos.Y,aPos.Z);
            m_axislinestart = m_Position;
            m_bHitTestMode = ahitTestMode;

            if (m_bHitTestMode)
            {

                m_XAxisID = ahitTestID;
                m_YAxisID = ahitTestID + 1;
                m_ZAxisID = ahitTestID + 2;
                m_XYPlaneID = ahitTestID + 3;
                m_XZPlaneID = ahitTestID + 4;
                m_YZPlaneID = ahitTestID + 5;
            }
            glPolygonMode(GL_FRONT_AND_BACK, GL_FILL);
            glShadeModel(GL_SMOOTH);
            glDisable(GL_DEPTH_TEST);
            glDisable(GL_TEXTURE_2D);
            glDisable(GL_LIGHTING);


            glLineWidth(LINE_WIDTH);


            //draw the x axis

            DrawAxisColor(1);

            glPushMatrix();

            if (m_bHitTestMode)
            {
                glLoadName((uint)m_XAxisID);
            }

            DrawAxisGL(1);

            glPopMatrix();

            //draw the z axis

            DrawAxisColor(2);

            glPushMatrix();
            SelfRotateGL(0, 90, 0);

            if (m_bHitTestMode)
            {
                glLoadName((uint)m_ZAxisID);
            }
            DrawAxisGL(2);
            glPopMatrix();

            //draw the y axis

            DrawAxisColor(3);

            glPushMatrix();

            SelfRotateGL(0, 0, 90);

            if (m_bHitTestMode)
            {
                glLoadName((uint)m_YAxisID);
            }

            DrawAxisGL(3);

            glPopMatrix();

            //draw the plane corners

            if (m_bShowPlanes)
            {
                DrawPlaneCornerMarks();
            }


            glEnable(GL_TEXTURE_2D);
            glEnable(GL_DEPTH_TEST);
            glEnable(GL_LIGHTING);

        }
#endregion
 
#region OpenGL Display

        /// <summary>
        /// Same as DrawGL except that m_axislinestart keeps its earlier value, such as the 0.5 X
        /// offset set by SetTripod.
        /// </summary>
        public void DrawGLIcon(Vector3 aPos, bool ahitTestMode, int ahitTestID)
        {
            m_Position = aPos;
            m_bHitTestMode = ahitTestMode;

            if (m_bHitTestMode)
            {

                m_XAxisID = ahitTestID;
                m_YAxisID = ahitTestID + 1;
                m_ZAxisID = ahitTestID + 2;
                m_XYPlaneID = ahitTestID + 3;
                m_XZPlaneID = ahitTestID + 4;
                m_YZPlaneID = ahitTestID + 5;
            }
            glPolygonMode(GL_FRONT_AND_BACK, GL_FILL);
            glShadeModel(GL_SMOOTH);
            glDisable(GL_DEPTH_TEST);
            glDisable(GL_TEXTURE_2D);
            glDisable(GL_LIGHTING);


            glLineWidth(LINE_WIDTH);


            //draw the x axis

            DrawAxisColor(1);

            glPushMatrix();

            if (m_bHitTestMode)
            {
                glLoadName((uint)m_XAxisID);
            }

            DrawAxisGL(1);


            glPopMatrix();

            //draw the z axis

            DrawAxisColor(2);

            glPushMatrix();
            SelfRotateGL(0, 90, 0);

            if (m_bHitTestMode)
            {
                glLoadName((uint)m_ZAxisID);
            }
            DrawAxisGL(2);
            glPopMatrix();

            //draw the y axis

            DrawAxisColor(3);

            glPushMatrix();

            SelfRotateGL(0, 0, 90);

            if (m_bHitTestMode)
            {
                glLoadName((uint)m_YAxisID);
            }

            DrawAxisGL(3);

            glPopMatrix();

            //draw the plane corners

            if (m_bShowPlanes)
            {
                DrawPlaneCornerMarks();
            }


            glEnable(GL_TEXTURE_2D);
            glEnable(GL_DEPTH_TEST);
            glEnable(GL_LIGHTING);

        }
#endregion
 


        /// <summary>
        /// Draws the line every time and the arrowhead only when ArrowVis is true.
        /// </summary>
        public void DrawAxisGL(int aAxis)
        {
            DrawAxisLineGL();

            if (m_bShowArrow)
            {
                DrawArrowHeadGL(aAxis);
            }

        }


        /// <summary>
        /// Mode 0 gets the lined arrowhead; any other mode gets the cone, which also receives the
        /// axis number.
        /// </summary>
        public void DrawArrowHeadGL(int aAxis)
        {
            if (m_mode == 0)
            {
                DrawArrowHeadLinedGL();
            }
            else
            {
                DrawArrowHeadConeGL(aAxis);
            }

        }

        /// <summary>
        /// Translate, rotate, translate back makes the rotation pivot on m_Position. OpenGL applies
        /// the last call first, so a vertex is shifted by minus the position, turned about Z, then
        /// Y, then X, and moved back. It changes the current matrix, so callers wrap it in
        /// push/pop.
        /// </summary>
        public void SelfRotateGL(float x, float y, float z)
        {

            glTranslatef(m_Position.X, m_Position.Y, m_Position.Z);
            glRotatef(x, 1, 0, 0);
            glRotatef(y, 0, 1, 0);
            glRotatef(z, 0, 0, 1);
            glTranslatef(-m_Position.X, -m_Position.Y, -m_Position.Z);

        }

        /// <summary>
        /// Performs the same pivoted rotation as SelfRotateGL and is used by Draw and
        /// DrawPlaneCornerMarks.
        /// </summary>
        public void SelfRotate(float x, float y, float z)
        {

            glTranslatef(m_Position.X, m_Position.Y, m_Position.Z);
            glRotatef(x, 1, 0, 0);
            glRotatef(y, 0, 1, 0);
            glRotatef(z, 0, 0, 1);
            glTranslatef(-m_Position.X, -m_Position.Y, -m_Position.Z);


        }


        /// <summary>
        /// Pivots on m_Position when bSelfRotate is true and on aPivotPt otherwise, in the same Z,
        /// Y, X order; it does not push or pop the matrix itself.
        /// </summary>
        public void Rotate(Vector3 aRot, Vector3 aPivotPt, bool bSelfRotate)
        {
            if (bSelfRotate)
            {
                SelfRotate(aRot.X, aRot.Y, aRot.Z);
            }
            else
            {
                glTranslatef(aPivotPt.X, aPivotPt.Y, aPivotPt.Z);
                glRotatef(aRot.X, 1, 0, 0);
                glRotatef(aRot.Y, 0, 1, 0);
                glRotatef(aRot.Z, 0, 0, 1);
                glTranslatef(-aPivotPt.X, -aPivotPt.Y, -aPivotPt.Z);
            }


        }

        /// <summary>
        /// Mode 0 is always grey. Otherwise axis 1 is yellow when m_bXSelected is set and red when
        /// it is not, axis 3 takes slot 2, and any other value takes slot 3.
        /// </summary>
        public void DrawAxisColor(int aAxis)
        {
            if (m_mode == 0)
            {
                glColor3f(0.5f, 0.5f, 0.5f);

            }
            else
            if (aAxis == 1)
            {
                if (m_bXSelected)
                {
                    glColor3f(1, 1, 0);
                }
                else
                {
                    glColor3f(1, 0, 0);
                }
            }
            else
                if (aAxis == 3)
                {
                    glColor3f(m_tripodColor[2].X, m_tripodColor[2].Y, m_tripodColor[2].Z);
                }
                else
                {
                    glColor3f(m_tripodColor[3].X, m_tripodColor[3].Y, m_tripodColor[3].Z);
                }

        }

        /// <summary>
        /// Draws the line every time and the arrowhead only when ArrowVis is true, routing through
        /// DrawArrowHead.
        /// </summary>
        public void DrawAxis(int aAxis)
        {

            DrawAxisLine();

            if (m_bShowArrow)
            {
                DrawArrowHead(aAxis);
            }
        }

        /// <summary>
        /// Mode 0 gets the lined arrowhead; any other mode gets the cone for that axis.
        /// </summary>
        public void DrawArrowHead(int aAxis)
        {
            if (m_mode == 0)
            {
                DrawArrowHeadLined();
            }
            else
            {
                DrawArrowHeadCone(aAxis);
            }

        }

        /// <summary>
        /// Mode 0 draws no corners. Otherwise it draws three corner pairs, each inside its own
        /// push/pop with its pick name: 9 and 10 after -90° about X for X-Y, 7 and 8 unrotated for
        /// X-Z, and 11 and 12 after 90° about Y for Y-Z.
        /// </summary>
        public void DrawPlaneCornerMarks()
        {

            if (m_mode == 0)
            {
            }
            else
            {
                //draw the x-y plane corners

                glPushMatrix();
                SelfRotate(-90, 0, 0);

                if (m_bHitTestMode)
                {
                    glLoadName((uint)m_XYPlaneID);
                }

                DrawPlaneCorner(9, 10);
                glPopMatrix();

                //draw the x-z plane corners


                glPushMatrix();
                if (m_bHitTestMode)
                {
                    glLoadName((uint)m_XZPlaneID);
                }

                DrawPlaneCorner(7, 8);
                glPopMatrix();

                //draw the y-z plane corners

                glPushMatrix();
                SelfRotate(0, 90, 0);

                if (m_bHitTestMode)
                {
                    glLoadName((uint)m_YZPlaneID);
                }

                DrawPlaneCorner(11, 12);
                glPopMatrix();
            }

        }

        /// <summary>
        /// Subtracts 7 to index the corner colours, so corners 7 and 8 use slots 0 and 1, 9 and 10
        /// use 2 and 3, and 11 and 12 use 4 and 5. A number outside 7 to 12 sets no colour, leaving
        /// the last glColor3f in effect.
        /// </summary>
        public void DrawCornerColor(int aPlaneCorner)
        {

            if (m_mode == 0)
            {
                glColor3f(0.5f, 0.5f, 0.5f);

                return;
            }
            switch (aPlaneCorner - 7)
            {

                case 0:
                    glColor3f(m_PlaneCornerColor[0].X, m_PlaneCornerColor[0].Y, m_PlaneCornerColor[0].Z);
                    break;
                case 1:
                    glColor3f(m_PlaneCornerColor[1].X, m_PlaneCornerColor[1].Y, m_PlaneCornerColor[1].Z);
                    break;
                case 2:
                    glColor3f(m_PlaneCornerColor[2].X, m_PlaneCornerColor[2].Y, m_PlaneCornerColor[2].Z);
                    break;
                case 3:
                    glColor3f(m_PlaneCornerColor[3].X, m_PlaneCornerColor[3].Y, m_PlaneCornerColor[3].Z);
                    break;
                case 4:
                    glColor3f(m_PlaneCornerColor[4].X, m_PlaneCornerColor[4].Y, m_PlaneCornerColor[4].Z);
                    break;
                case 5:
                    glColor3f(m_PlaneCornerColor[5].X, m_PlaneCornerColor[5].Y, m_PlaneCornerColor[5].Z);
                    break;
            }

        }
    }	// AxisTripod


}

#region GL STUFF

namespace AxisIconAssembly 	
{	

        /// <summary>
        /// Binds legacy OpenGL 1.x calls by name from opengl32; each call acts on the context
        /// current on the calling thread. The constants are the standard GL enum values these calls
        /// take.
        /// </summary>
        public static class OpenGL
        {
            public const uint GL_TEXTURE_2D = 0x0DE1;
            public const uint GL_FRONT_AND_BACK = 0x0408;
            public const uint GL_FILL = 0x1B02;
            public const uint GL_SMOOTH = 0x1D01;
            public const uint GL_DEPTH_TEST = 0x0B71;
            public const uint GL_LIGHTING = 0x0B50;

            //// OpenGL functions 

            [DllImport("opengl32", EntryPoint = "glColor3f")]
            public static extern void glColor3f(float red, float green, float blue);
            [DllImport("opengl32", EntryPoint = "glDisable")]
            public static extern void glDisable(uint cap);
            [DllImport("opengl32", EntryPoint = "glEnable")]
            public static extern void glEnable(uint cap);
            [DllImport("opengl32", EntryPoint = "glLineWidth")]
            public static extern void glLineWidth(float width);
            [DllImport("opengl32", EntryPoint = "glLoadName")]
            public static extern void glLoadName(uint name);
            [DllImport("opengl32", EntryPoint = "glPolygonMode")]
            public static extern void glPolygonMode(uint face, uint mode);
            [DllImport("opengl32", EntryPoint = "glPopMatrix")]
            public static extern void glPopMatrix();
            [DllImport("opengl32", EntryPoint = "glPushMatrix")]
            public static extern void glPushMatrix();
            [DllImport("opengl32", EntryPoint = "glRotatef")]
            public static extern void glRotatef(float angle, float x, float y, float z);
            [DllImport("opengl32", EntryPoint = "glShadeModel")]
            public static extern void glShadeModel(uint mode);
            [DllImport("opengl32", EntryPoint = "glTranslatef")]
            public static extern void glTranslatef(float x, float y, float z);
        }
}

#endregion GL STUFF
