using System;
using System.Windows.Forms;
using System.Drawing;
using FileViewerTypes;
using AxisIconAssembly;
using System.Runtime.InteropServices;

namespace glRenderer
{
/// <summary>
    /// Override class model for 3d Viewport inherits from Panel class
    /// -- made this a user class to get a different structure
    // Viewports need to support different rendering modes and may have different projection modes
    /// 
    /// </summary>
	public partial class OpenglViewport : System.Windows.Forms.Panel
	{
			// direct draw, GL, whatever is the render mode
		public unsafe HDC__* m_hDC;		// allocated from m_hWnd
        public unsafe HGLRC__* m_hglrc;				// OpenGL Rendering Context
		public bool m_bSetGLPixelFormat;		// TRUE if SetPixelFormat is successful

		public Vector3 m_Mouse2DPos; 
		public Vector3 m_Mouse3DPos;
		public uint m_dwCurRenderMode;							// Possible values listed by SceneRenderModes

		public string m_Label;					// For Caption
        public ViewportProjection m_Projection; // Should be able to be globally overriden in the scene or in the viewport
		// Represents the location in the grid
        /// <summary>
        ///  LEFT MOUSE DOWN
        /// </summary>
        public bool bPickSelection;
        /// <summary>
        /// MIDDLE MOUSE DOWN
        /// </summary>
		public bool bMoveSelection; 
        public uint m_viewPosition = 0;


		// Viewport has a camera
		public GLCamera m_camera;
		// Viewport has a default light0 -- point light
        public GLLight m_Cameralight0;

        // Viewport has an icon to display user directions
        public AxisIcon m_axisIcon;

        /// <summary>
        ///  Viewport has an axis tripod for transformations and other illustrations
        /// </summary>
        public AxisIconAssembly.AxisTripod m_TransformGadget;

		// Each viewport has a grid
		// -- is tied to the camera for ortho world settings
		// -- handled separate for persp since you don't need snapping to grid points.
		public Grid m_Grid;
        static public bool m_bZoomCam = false;
        static public bool m_bRotateCam = false;
        static public bool m_bPanCam = false;

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool InitializeViewComponent(int x, int y, int w, int h)
        {
            Location = new Point(x, y);
            Size = new Size(w, h);
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            base.AutoSize = false;           // Mono's layout does not stretch an AutoSize control by its anchors
            BackColor = SystemColors.InactiveCaptionText;
            BorderStyle = BorderStyle.FixedSingle;
            TabIndex = 0;

            bPickSelection = false;
            bMoveSelection = false;

            m_dwCurRenderMode = (uint) (SceneRenderMode.WireModel | SceneRenderMode.ShowAxisIcon | 
                                        SceneRenderMode.ShowGrid | SceneRenderMode.ShowViewportLabel);

            m_Mouse2DPos = Vector3.Zero();
            m_Mouse3DPos = Vector3.Zero();

            InitGL();                       // Create and use Renderer

            m_camera = new GLCamera(w, h); // Create Camera that is then using the same size as the viewport

            m_Grid = new Grid();                    // Create the viewport grid I'm using the veiwport as the scene viewing space 
            InitAxisIcon();
            InitTransformGadget();

            m_Cameralight0 = new GLLight();// Create a default light for this viewport - the camera light

            SetContext(m_hglrc);           // Moving this here since the m_hglrc does not exist until after the initGL/wglCreateContext m_hglrc inits to 0

            Module1.glClearColor(.7f, .7f, .7f, 0.0f);	            // Grey Background 
            Module1.glShadeModel(Module1.GL_SMOOTH);			    // Enables Smooth Color Shading 
            Module1.glClearDepth(1);								// Depth Buffer Setup 
            Module1.glEnable(Module1.GL_DEPTH_TEST);				// Enables Depth Testing 

            m_Cameralight0.TurnOn();                                // Turn light on - it is then positioned/updated by the camera view. 

            Module1.glLightModeli(Module1.GL_LIGHT_MODEL_TWO_SIDE, 1);        //  LIGHT MODELS - not sure i need it
            Module1.glEnable(Module1.GL_POLYGON_OFFSET_FILL);            // Enables polygon offset for filled polygons

            Module1.glPolygonOffset(1.0f, 1.0f);                    // Currently the only thing I want to offset is the mesh wireframe over the textures... may have other uses too.

            return true;
        }

        //
        //  Setup GL on a window
        //
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool InitGL()
        {
            System.IntPtr h = this.Handle;
            m_hDC = Module1.GetDC((HWND__*)h.ToPointer());
            
            if (m_hDC == null)
            {
                MessageBox.Show("GetDC Failed");
            }
            else
            {
                if (SetGLPixelFormat(m_hDC) == 1)
		        {
                    m_bSetGLPixelFormat = true;
		        }
                else
                {
                    return false;
                }
            }

            return true;
        }

        //
        //  Set Current GL Render Context
        //
        unsafe public void SetContext(HGLRC__* hglrc)
        {
            if (hglrc != null)
            {
                m_hglrc = null;
                m_hglrc = hglrc;
            }

            Module1.wglMakeCurrent(m_hDC, m_hglrc);
        }

        //
        //  Creates the axis icon
        //
        public void InitAxisIcon()
        {
            m_axisIcon = new AxisIcon();
        }

		//
		//	Initialize the transform gadget 
		//
		public void InitTransformGadget()
		{
            m_TransformGadget = new AxisIconAssembly.AxisTripod( 1, Vector3.Zero() ); // Zero is the focus point for transformations -- Is at 0,0,0 the origin of the local Axis

            if (this.m_TransformGadget == null)
			{
				return;
			}

            m_TransformGadget.AxisLength = (double)Module1.GadgetAxisLength;
			m_TransformGadget.SetTripod();
            m_TransformGadget.PlanesVis = false;
            m_TransformGadget.ArrowVis = true;

			UpdateTransformGadgetScale();
		}

		//
		//	Resizes the transform gadget based on the camera zoom
		// 
		public void UpdateTransformGadgetScale()
		{
            if( m_TransformGadget == null)
            {
                return;
            }
            // Can use the World Scale too - but this should work.
            float renderScale = 1.0f;
            if( Projection == ViewportProjection.Perspective )
            {
                renderScale = (float)(this.m_camera.Zoom * .2); // Had to apply scale with a divide  -- zoom value is lower than in the scene camera
            }
            else
            {
                renderScale = (float)(this.m_camera.Zoom * .4 ); // Applying the zoom to the magnitude of the axis that is drawn
            }

            m_TransformGadget.AxisLength = (double)renderScale; // Setting the dial to the tripod
            m_TransformGadget.SetTripod();  // Resetting the drawings for the tripod since we only have x,y,z handles
		}

        public void DrawFPS()
        {

        }

        public void DrawTransformGadgets( Vector3 translation )
		{
            if (this.m_TransformGadget == null)
            {
                return;
            }
            // Translate Transform Gadget element to position
            Module1.glPushMatrix();
            Module1.glTranslated(translation.X, translation.Y, translation.Z);

            Module1.glDisable(Module1.GL_LIGHTING);
			// Need to present this at a persistant position	
            m_TransformGadget.DrawGL( Vector3.Zero(), false, -1);
            Module1.glEnable(Module1.GL_LIGHTING);

            Module1.glPopMatrix();
		}

        public void DrawModelGadgets()
        {
            
        }

        //
        //	Calls the grid functions that can scale the grid
        //
        public void ScaleGrid()
        {
            if (Projection == ViewportProjection.Orthographic)
            {
                ScaleGridOrtho();
            }
            else
            {
                ScaleGridPersp();
            }
        }

        //
        //	Grid calculations for an orthographic view.
        //
        public void ScaleGridOrtho()
        {
            double xPixelMajor = 0, yPixelMajor = 0, zPixelMajor = 0;

            Vector3 axisMajor = new Vector3(0f, 0f, 0f);
            Vector3 axisEndMajor = null;

            Get2DPositionGL(ref xPixelMajor, ref yPixelMajor, ref zPixelMajor,  axisMajor );

            double width = m_Grid.MajorGridSize;
            double xPixel = 0, yPixel = 0, zPixel = 0;
            int iMajorPix;

            axisEndMajor = new Vector3( (float)width, 0f, 0f );
        
            Module1.glPushMatrix();
        
            Module1.glRotatef( -m_camera.Orientation.Z, 0.0f, 0.0f, 1.0f );    //  World Space
            Module1.glRotatef( -m_camera.Orientation.Y, 0.0f, 1.0f, 0.0f );
            Module1.glRotatef( -m_camera.Orientation.X, 1.0f, 0.0f, 0.0f );

            Get2DPositionGL( ref xPixel, ref yPixel, ref zPixel, axisEndMajor );

            iMajorPix = (int)(xPixel - xPixelMajor);

            Module1.glPopMatrix();

        
            m_Grid.ScaleGridOrtho( (float)(m_camera.WorldScale * Width) );  // WorldScale setup in viewportwindow for the active viewport
        
            m_camera.UpdateOrthoNearFarClipPlanes(m_Grid.GridSize);
        }

        //
        //	Calculates the camera's scaling factors for the viewport and the entire 3D world.
        //
        public void ScaleGridPersp()
        {
            int iMajorPix, iMaxPixX, iMaxPixY;
            float worldScale;

            double xPixelMajor = 0, yPixelMajor = 0, zPixelMajor = 0;

            Vector3 axisMajor = new Vector3(0f, 0f, 0f);
            Vector3 axisEndMajor = null; 

            Get2DPositionGL(ref xPixelMajor, ref yPixelMajor, ref zPixelMajor, axisMajor );

            double width = m_Grid.MajorGridSize;

            double xPixel = 0, yPixel = 0, zPixel = 0;

            axisEndMajor = new Vector3( (float)width, 0f, 0f );

            // Rotate so its always down the 0,0,1 vector, relative to the viewport
            Module1.glPushMatrix();
            Module1.glRotatef( -m_camera.Orientation.Z, 0.0f, 0.0f, 1.0f );	// World Space
            Module1.glRotatef( -m_camera.Orientation.Y, 0.0f, 1.0f, 0.0f );
            Module1.glRotatef( -m_camera.Orientation.X, 1.0f, 0.0f, 0.0f );

            Get2DPositionGL( ref xPixel, ref yPixel, ref zPixel, axisEndMajor );

            iMajorPix = (int)(xPixel - xPixelMajor);

            Module1.glPopMatrix();

            iMajorPix = Module1.abs( iMajorPix );

            iMaxPixY = iMajorPix * 6;
            iMaxPixX = Width;  // Width of the viewport in OGL has been cleared to this part of the wold

            // PerspectiveScale is max pix / min pix ( 100 * 100/x )
            worldScale						= (float)(float)(iMaxPixX*100.0/(float)iMaxPixY);
            m_camera.PerspectiveViewScale	= worldScale;
            m_camera.PerspectiveScale		= (float)( worldScale*width );

            m_Grid.ScaleGridPersp( iMaxPixX, iMaxPixY );  // Extends the grid to the edge of the viewport in both directions.

        }

        //
        //	Draws the grid
        //
        public void DrawGrid()
        {
            if ((m_dwCurRenderMode & (uint)SceneRenderMode.ShowGrid) != 0)
            {
                m_Grid.DrawGrid(1);
            }
        }

        public  OpenglViewport(int x, int y, int w, int h)
        {
            
            bool initialized = false;
            try
            {
                InitializeViewComponent( x, y, w, h );
                initialized = true; // on failure, i clean up
            }
            finally
            {
                if (!initialized)
                {
                    base.Dispose(true);
                }
            }
        }
        
        unsafe public void ReleaseResources()
        {
            //
            //  Clean up RenderContext and Device Context
            //
            if (m_hglrc != null)
            {
                Module1.wglDeleteContext(m_hglrc);
                m_hglrc = null;
            }

            if (m_hDC != null)
            {
                System.IntPtr h = this.Handle;
                Module1.ReleaseDC((HWND__*)h.ToPointer(), m_hDC);
                m_hDC = null;
            }
        }

        //
	    //	draw the contents of the view
		//  If we wanted to paint and Image we could do it here.
		//
		//	This just does some basic clean up in the render framework and paints the OGL buffer 
		//
         unsafe public void Draw()
         {
             SetContext(null);

             // GL Clear Buffer - Using Depth, Stencil and Color Buffer

             Module1.glClear(Module1.GL_DEPTH_BUFFER_BIT | Module1.GL_STENCIL_BUFFER_BIT | Module1.GL_COLOR_BUFFER_BIT);

             m_camera.ApplyViewProjection(this.Width, this.Height);

             DrawAxisIcon();

            SwapOpenGLBuffers();
        }


         /// <summary>
         /// Draw a single frame
         /// -- Set Context the the viewport
         /// -- Clear the framebuffell 
         /// -- Set/Scale the camera elements for the immediate frame
         /// -- Draw the grid
         /// </summary>
         unsafe public void DrawFrame()
         {
             SetContext(null);

             Module1.glClear(Module1.GL_DEPTH_BUFFER_BIT | Module1.GL_STENCIL_BUFFER_BIT | Module1.GL_COLOR_BUFFER_BIT);

             m_camera.ApplyViewProjection(this.Width, this.Height);

             if (m_bZoomCam == true )// camera zooming
             {
                 ScaleGrid();
             }

             // Grid - move to the scene draw area
             Module1.glDisable(Module1.GL_DEPTH_TEST);
             DrawGrid();
             Module1.glEnable(Module1.GL_DEPTH_TEST);
         }

        public void Zoom(int YmouseMovement)
        {
            m_camera.ZoomView(OpenglViewport.m_bZoomCam, YmouseMovement);
            UpdateTransformGadgetScale();
        }

        public void Rotate(int XmouseMovement, int YmouseMovement)
        {
            m_camera.RotateView( OpenglViewport.m_bRotateCam, XmouseMovement, YmouseMovement);
        }

        public void Pan(int XmouseMovement, int YmouseMovement)
        {
            m_camera.PanView(OpenglViewport.m_bPanCam, XmouseMovement, YmouseMovement);
        }

        public void UpdateMousePos(int xMouse, int yMouse, Vector3 __unnamed002 )
        {
            m_Mouse2DPos = new Vector3( (float)xMouse, (float)yMouse, 0.0f );
        }

        /// <summary>
        /// Draw singular axis icon
        /// </summary>
        unsafe public void DrawAxisIcon()
        {
            m_axisIcon.Draw( m_camera.Orientation , (double)m_camera.ViewportWidth, (double)m_camera.ViewportHeight, m_camera.NearClipPlane, m_camera.FarClipPlane); 
        }

        //
        //	Swap the back and front buffers
        //
        unsafe public void SwapOpenGLBuffers()
        {
            if (m_bSetGLPixelFormat)	// The pixel format _must_ be set before bltiing bitmaps, otherwise
				// we get access violation errors caused by the bogus HDC being used to
				// reference a device context.
            {
                Module1.SwapBuffers( m_hDC );
            }
        }

        //
        //	Resize the camera to the size of the view.
        //
        unsafe public void ReSize()
        {
            SetContext(m_hglrc);
            m_camera.Resize( this.Width, this.Height );	// update the camera's aspect ratios
        }
        //
        //
        //						Accessors and Mutators
        //
        //
        public AxisIconAssembly.AxisTripod TranformGadget
        {
            get
            {
                return m_TransformGadget;
            }

            set
            {
                m_TransformGadget = value;
            }
        }
        /// <summary>
        ///  - Not perfected for screen/window/2d overlay/plane/respectively - may eventually need 3 funcs
        ///     The viewport position is the position of the viewport in the scene (2d-space)
        /// </summary>
        public Vector3 Mouse2DPosition
        {
            get
            {
                return m_Mouse2DPos;

            }

            set
            {
                this.m_Mouse2DPos.X = value.X;
                this.m_Mouse2DPos.Y = value.Y;
                this.m_Mouse2DPos.Z = value.Z;
            }
        }

        public Vector3 Mouse3DPosition
        {
            get
            {
                return m_Mouse3DPos;

            }

            set
            {
                this.m_Mouse3DPos.X = value.X;
                this.m_Mouse3DPos.Y = value.Y;
                this.m_Mouse3DPos.Z = value.Z;
            }
        }

        public ViewportPosition ViewPosition
        {
            get
            {
                return (ViewportPosition)m_viewPosition;
            }

            set
            {
                m_viewPosition = (uint)value;

                if (m_viewPosition == (uint)ViewportPosition.Front)
                {
                    Label = "Front";
                }
                else if (m_viewPosition == (uint)ViewportPosition.Back)
                {
                    Label = "Back";
                }
                else if (m_viewPosition == (uint)ViewportPosition.Left)
                {
                    Label = "Left";
                }
                else if (m_viewPosition == (uint)ViewportPosition.Right)
                {
                    Label = "Right";
                }
                else if (m_viewPosition == (uint)ViewportPosition.Top)
                {
                    Label = "Top";
                }
                else if (m_viewPosition == (uint)ViewportPosition.Bottom)
                {
                    Label = "Bottom";
                }
                else if (m_viewPosition == (uint)ViewportPosition.Perspective)
                {
                    Label = "Perspective";
                }
                else if (m_viewPosition == (uint)ViewportPosition.User)
                {
                    Label = "User";
                }
            }
        }

        public Vector3 CameraOrientation
        {
            get
            {
				if (m_camera != null)
				{
					return m_camera.Orientation;
				}
				else
				{
					return Vector3.Zero();
				}

            }

            set
            {
                if (m_camera != null)
                    m_camera.Orientation = value;
            }
        }

        public Vector3 CameraPosition
        {
            get
            {
                if (m_camera != null)
                    return m_camera.Position;
                else
                    return Vector3.Zero();
            }

            set
            {
                if (m_camera != null)
                    m_camera.Position = value;
            }
        }

        public string Label
        {
            get
            {
                return m_Label;
            }

            set
            {
                m_Label = value;
            }
        }

        public uint RenderMode
        {
            get
            {
                return m_dwCurRenderMode;
            }

            set
            {
                m_dwCurRenderMode = value;
            }
        }

        public ViewportProjection Projection
        {
            get
            {
                if (m_camera != null)
                {
                    return m_camera.Projection;
                }
                else
                {
                    return ViewportProjection.Orthographic;
                }
            }

            set
            {
                if (m_camera != null)
                {
                    m_camera.Projection = value;
                }

                m_Projection = value;
            }
        }

        public float GridSize
        {
            get
            {
                if (m_Grid != null)
                {
                    return m_Grid.GridSize;
                }
                else
                {
                    return 0.0f;
                }
            }

            set
            {
                if (m_Grid != null)
                {
                    m_Grid.GridSize = value;
                }
            }
        }

        public float GridSizeTotal
        {
            get
            {
                if (m_Grid != null)
                {
                    return (float)m_Grid.m_fTotalGridWidth;
                }
                else
                {
                    return 0.0f;
                }
            }
        }

        public bool PickSelection
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return bPickSelection;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                bPickSelection = value;
            }
        }

        public bool MoveSelection
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return bMoveSelection;
            }

            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                bMoveSelection = value;
            }
        }
        /// <summary>
        /// Put camera in zoom state - will likely move into EvMouseDown / EvMouse up
        /// </summary>
        /// <param name="bMouse"></param>
        public void ZoomCameraOn( [MarshalAs(UnmanagedType.U1)] bool bMouse)
        {
            m_bZoomCam = bMouse;
        }

        public void RotateCameraOn([MarshalAs(UnmanagedType.U1)] bool bMouse)
        {
            m_bRotateCam = bMouse;
        }

        public void PanCameraOn([MarshalAs(UnmanagedType.U1)] bool bMouse)
        {
            m_bPanCam = bMouse;
        }

        /// <summary>
        /// ViewportPosition viewPos  - three base camera options--- Screen View, frustum View, and A Grid here
        /// </summary>
        /// <param name="viewPos"></param>
        public void Reset(ViewportPosition viewPos)
        {
            ViewPosition = viewPos;
            
            if (m_viewPosition == (uint)ViewportPosition.Front)
            {
                Label = "Front";
                CameraOrientation = new Vector3(0, 0, 0);
                Projection = ViewportProjection.Orthographic;
            }
            else if (m_viewPosition == (uint)ViewportPosition.Back)
            {
                Label = "Back";
                CameraOrientation = new Vector3(0, 180, 0);
                Projection = ViewportProjection.Orthographic;
            }
            else if (m_viewPosition == (uint)ViewportPosition.Left)
            {
                Label = "Left";
                CameraOrientation = new Vector3(0, -90, 0);
                Projection = ViewportProjection.Orthographic;
            }
            else if (m_viewPosition == (uint)ViewportPosition.Right)
            {
                Label = "Right";
                CameraOrientation = new Vector3(0, 90, 0);
                Projection = ViewportProjection.Orthographic;
            }
            else if (m_viewPosition == (uint)ViewportPosition.Top)
            {
                Label = "Top";
                CameraOrientation = new Vector3(90, 0, 0);
                Projection = ViewportProjection.Orthographic;
            }
            else if (m_viewPosition == (uint)ViewportPosition.Bottom)
            {
                Label = "Bottom";
                CameraOrientation = new Vector3(-90, 0, 0);
                Projection = ViewportProjection.Orthographic;
            }
            else if (m_viewPosition == (uint)ViewportPosition.Perspective)
            {
                Label = "Perspective";
                Projection = ViewportProjection.Perspective;// could make an apply funcion here.

                if (CameraOrientation.X < .3f && CameraOrientation.X > -.3f)
                {
                    CameraOrientation = new Vector3(3, CameraOrientation.Y, CameraOrientation.Z);
                }
            }
            else if (m_viewPosition == (uint)ViewportPosition.User)
            {
                Label = "User";
            }
        }
	}
}
