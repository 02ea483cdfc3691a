/*
 * Shows an OpenGL viewport in a Windows Forms window, loads 3D model files through import plugins
 * matched by file extension, and lets the user steer the camera or pick and drag models with the
 * mouse. A 1 ms timer calls DrawView, which renders each frame; when a mouse press has asked for
 * it, DrawView first runs a colour-coded pick and starts the translation controller at the picked
 * point. Mouse handlers send input either to the camera or to the current edit mode. Toolbar
 * buttons that exclude one another choose these by setting the shared m_CamState and m_EditMode.
 * The right-click context menu and the Views submenu toggle bits of the viewport's RenderMode and
 * choose its ViewPosition; their check marks are re-synced from the viewport before they are
 * shown. Plugins must be loaded in Form1_Load before the Open dialog's filter string can list
 * their extensions.
 */
using System;
using System.Windows.Forms;
using OpenGLDemo;
using FileViewerTypes;
using glRenderer;
using AxisIconAssembly;
using AnimationInterface;
using TranslationControllerDemo;

namespace GLDemo
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        private AxisTripod m_TransformGadget;
        private MouseTranslationController translationController;
        /// <summary>
        /// Static, so every Form1 instance shares it. The context menu toggles it, and DrawView
        /// reads it to decide whether the translation controller draws its plane.
        /// </summary>
        private static bool ShowPlane = false;
        /// <summary>
        /// Current camera tool, set by the three camera toolbar buttons. While it is not None, left
        /// presses and mouse moves go to the camera and the edit mode is ignored.
        /// </summary>
        private static CameraState m_CamState = CameraState.None;
        /// <summary>
        /// Current object tool from the Objects toolbar. The mouse handlers consult it only while
        /// m_CamState is None.
        /// </summary>
        private static EditMode m_EditMode = EditMode.Off;
        /// <summary>
        /// Index of the chosen item in the axis drop-down, in the order InitializeComponent adds
        /// the items: 0 X, 1 Y, 2 Z, 3 XY, 4 ZX, 5 YZ. The start value 3 matches the XY item, which
        /// is also the split button's initial text.
        /// </summary>
        private static uint m_CurTransformationAxes = 3u;
        /// <summary>
        /// Holds the loaded models and the selection set. DrawView uses it, and timer ticks arrive
        /// through the message loop, so they come only after the constructor has created it.
        /// </summary>
        private Scene m_scene;
        /// <summary>
        /// Child control that draws the frame and holds the camera, the render-mode bits and the
        /// view position. Created in InitializeOpenGLComponent.
        /// </summary>
        private OpenglViewport m_OpenglView;
        /// <summary>
        /// Last mouse position in viewport pixels, with Z set to 0. It serves as the pick point and
        /// as input to the translation controller.
        /// </summary>
        private Vector3 m_Mouse2DPos;
        /// <summary>
        /// The setter writes X, Y and Z into the existing field one at a time instead of assigning
        /// the whole value.
        /// </summary>
        private Vector3 Mouse2DPosition
        {
            get { return m_Mouse2DPos; }
            set
            {
                m_Mouse2DPos.X = value.X;
                m_Mouse2DPos.Y = value.Y;
                m_Mouse2DPos.Z = value.Z;
            }
        }
        /// <summary>
        /// Passed to GetPixelColorAnd3DPosition during a pick, then handed to the translation
        /// controller as its starting 3D position.
        /// </summary>
        private Vector3 m_Mouse3DPickPos;
        /// <summary>
        /// The setter stores a new Vector3 built from the incoming components.
        /// </summary>
        private Vector3 Mouse3DPickPosition
        {
            get { return m_Mouse3DPickPos; }
            set
            {
                m_Mouse3DPickPos = new Vector3(value.X, value.Y, value.Z);
            }
        }
        /// <summary>
        /// True while the left button is held in SelectAndMove mode. It gates dragging in
        /// EditModeMouseMove and drawing the plane in DrawView.
        /// </summary>
        private bool MoveSelection = false;
        /// <summary>
        /// Static plugin registry shared by all forms. Form1_Load fills it from the Plugins folder
        /// beside the executable.
        /// </summary>
        private static PluginServices Plugins = new PluginServices();
        /// <summary>
        /// One-shot request set by SetEditMode on a left press. DrawView acts on it at its next
        /// call and then clears it.
        /// </summary>
        private bool PickSelection = false;
        /// <summary>
        /// Plugin that the last LoadFile call found for the file's extension; null when no plugin
        /// claimed it.
        /// </summary>
        private Types.AvailablePlugin m_selectedPlugin;
        /// <summary>
        /// Open-dialog filter, built in Form1_Load after the plugins are loaded.
        /// </summary>
        private string fileImportFilter;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStripCamera;
        private System.Windows.Forms.ToolStripLabel toolStripCameraLabel;
        private System.Windows.Forms.ToolStripButton toolStripCamZoomButton;
        private System.Windows.Forms.ToolStripButton toolStripCamRotateButton;
        private System.Windows.Forms.ToolStripButton toolStripCamPanButton;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton toolStripSelectButton;
        private System.Windows.Forms.ToolStripButton toolStripMoveButton;
        private System.Windows.Forms.ToolStripButton toolStripRotateButton;
        private System.Windows.Forms.ToolStripSplitButton toolStripAxisSelectButton;
        private System.Windows.Forms.ToolStripMenuItem ToolStripXYMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripXMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripYMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripZMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusXLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusYLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusZLabel;
        private System.Windows.Forms.ContextMenuStrip viewContextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem smoothHighlightsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem wireframeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem vertexPointsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem viewsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem frontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem backToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem leftToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem topToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bottomToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem perspectiveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem userToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem showGridToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripZXMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripYZMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showPlaneToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripMenuItem pickingColorCodeToolStripMenuItem;
        /// <summary>
        /// Ticks every 1 ms, as set in InitializeComponent, and drives continuous redraw through
        /// DrawView.
        /// </summary>
        private System.Windows.Forms.Timer timer1;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Renders one frame, and on a pending pick first uses the frame for picking. The normal
        /// pass draws grid, meshes, axis icon and the optional drag plane, then swaps buffers and
        /// refreshes the status bar.
        /// </summary>
        void DrawView()
        {
            m_OpenglView.DrawFrame();

            // The pick must run before InitTranslationController, which tests the PickedModel the
            // pick sets. Clearing the flag makes the pick happen once per press rather than on
            // every tick.
            if (PickSelection)
            {
                PickAnObject();
                InitTranslationController();
                PickSelection = false;
                // XOR is zero only when RenderMode equals PickGLModel exactly, so for any other
                // mode, such as Textured plus ShowGrid, this pick frame ends here without swapping
                // buffers or updating the status bar.
                if ((m_OpenglView.RenderMode ^ (uint)SceneRenderMode.PickGLModel) != 0)
                    return;
            }

            m_OpenglView.DrawGrid();
            m_scene.DrawSceneMeshes(m_OpenglView.RenderMode);
            m_OpenglView.DrawAxisIcon();

            // The plane is drawn only with the option on, a non-empty selection set and a move
            // drag in progress.
            if (ShowPlane && m_scene.SelectionSetSize > 0 && MoveSelection == true)
            {
                translationController.DrawPlane();
            }
            // Buffers are swapped after every layer has been drawn, so the frame appears complete.
            m_OpenglView.SwapOpenGLBuffers();
            UpdateStatusBar();
        }
        /// <summary>
        /// Feeds the current mouse pixel, truncated to int, to the controller so that Displacement
        /// reflects the drag so far. Only EditModeMouseMove calls it.
        /// </summary>
        void UpdateTranslationController()
        {
            translationController.Update((int)Mouse2DPosition.X, (int)Mouse2DPosition.Y);
        }
        /// <summary>
        /// Starts a drag at the current mouse pixel, along the axis or plane index in
        /// m_CurTransformationAxes, from Mouse3DPickPosition. It is skipped when the pick found no
        /// model, and the controller then keeps its previous state.
        /// </summary>
        void InitTranslationController()
        {
            if (m_scene.PickedModel != null)
            {
                translationController.Initialize((int)Mouse2DPosition.X, (int)Mouse2DPosition.Y, m_CurTransformationAxes
                                            , Mouse3DPickPosition);
            }
        }
        /// <summary>
        /// The scene redraws its objects in pick mode and the pixel under the mouse is read back.
        /// The bytes go to SelectPickedModelByColor along with the viewport's transform gadget.
        /// </summary>
        void PickAnObject()
        {
            byte[] Pixel = null;

            m_scene.DrawObjectsInPickMode();
            Pixel = GetPixelColorAnd3DPosition(Mouse3DPickPosition, (int)Mouse2DPosition.X, (int)Mouse2DPosition.Y);
            m_scene.SelectPickedModelByColor(Pixel, m_OpenglView.TranformGadget);
        }
        /// <summary>
        /// Writes the three components of the controller's current Displacement to the status
        /// labels on every fully drawn frame.
        /// </summary>
        void UpdateStatusBar()
        {
            toolStripStatusXLabel.Text = "X: " + translationController.Displacement.X;
            toolStripStatusYLabel.Text = "Y: " + translationController.Displacement.Y;
            toolStripStatusZLabel.Text = "Z: " + translationController.Displacement.Z;
        }

        /// <summary>
        /// The order matters. Designer controls come first, then the viewport, whose mouse events
        /// are wired there, then the scene and the controller. The GL capability query runs last,
        /// after the viewport exists.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            m_Mouse2DPos = Vector3.Zero();
            m_Mouse3DPickPos = Vector3.Zero();
            PickSelection = false;
            MoveSelection = false;
            InitializeOpenGLComponent();
            m_scene = new Scene();
            translationController = new MouseTranslationController();
            Global.GLEngine.InitialiseGLCAPS();
        }

        public void InitializeOpenGLComponent()
        {
            // The viewport sits at 10,10 and is sized from the form's outer Width and Height minus
            // fixed margins: 35 pixels across and 77 down.
            m_OpenglView = new OpenglViewport(10, 10, Width - 35, Height - 55 - 22);
            m_OpenglView.Projection = ViewportProjection.Perspective;
            m_OpenglView.CameraOrientation = new Vector3(3.0f, 0.0f, 0.0f);
            m_OpenglView.CameraPosition = new Vector3(0.0f, 0.0f, 10.0f);
            m_OpenglView.ViewPosition = ViewportPosition.Perspective;

            m_OpenglView.MouseDown += new MouseEventHandler(view1_MouseDown);
            m_OpenglView.MouseMove += new MouseEventHandler(view1_MouseMove);
            m_OpenglView.MouseUp += new MouseEventHandler(view1_MouseUp);

            // Adding the viewport as a child control lets it receive mouse events and resize with
            // the form.
            Controls.Add(m_OpenglView);
        }

        /// <summary>
        /// Releases the designer components, the viewport's resources and the scene's models.
        /// Dispose calls it only on the managed path.
        /// </summary>
        private void ReleaseFormResources()
        {
            if (components != null)
                components.Dispose();

            m_OpenglView.ReleaseResources();
            m_scene.ClearModels();
        }

        /// <summary>
        /// On the managed path the form's own resources are released first; the finally block makes
        /// the base class dispose even if that throws. The finalizer path goes straight to the
        /// base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    ReleaseFormResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Designer-generated layout of menus, toolbars, status bar and context menu, including the
        /// 1 ms timer and the wiring of every handler below. The axis drop-down handler depends on
        /// the item order set here, because it maps item index to m_CurTransformationAxes.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripCamera = new System.Windows.Forms.ToolStrip();
            this.toolStripCameraLabel = new System.Windows.Forms.ToolStripLabel();
            this.toolStripCamZoomButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripCamRotateButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripCamPanButton = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSelectButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripMoveButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripRotateButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripAxisSelectButton = new System.Windows.Forms.ToolStripSplitButton();
            this.ToolStripXMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripYMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripZMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripXYMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripZXMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripYZMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusXLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusYLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusZLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.viewContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.smoothHighlightsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.wireframeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.vertexPointsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pickingColorCodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.viewsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.frontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.backToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.leftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.topToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bottomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.perspectiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.userToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.showGridToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showPlaneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.menuStrip1.SuspendLayout();
            this.toolStripCamera.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.viewContextMenuStrip1.SuspendLayout();
            this.SuspendLayout(); 
            
            // timer1
            this.timer1.Enabled = true;
            this.timer1.Interval = 1;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            
            // menuStrip1
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(704, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            
            // fileToolStripMenuItem
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {this.openToolStripMenuItem, this.newToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
           
            // openToolStripMenuItem
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.openToolStripMenuItem.Text = "&Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            
            // newToolStripMenuItem
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.newToolStripMenuItem.Text = "&New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            
            // toolStripCamera
            this.toolStripCamera.Items.AddRange(new ToolStripItem[] {this.toolStripCameraLabel, this.toolStripCamZoomButton, this.toolStripCamRotateButton, this.toolStripCamPanButton});
            this.toolStripCamera.Location = new System.Drawing.Point(0, 24);
            this.toolStripCamera.Name = "toolStripCamera";
            this.toolStripCamera.Size = new System.Drawing.Size(704, 25);
            this.toolStripCamera.TabIndex = 1;
            this.toolStripCamera.Text = "toolStrip1";
            
            // toolStripCameraLabel
            this.toolStripCameraLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripCameraLabel.Name = "toolStripCameraLabel";
            this.toolStripCameraLabel.Size = new System.Drawing.Size(48, 22);
            this.toolStripCameraLabel.Text = "Camera";
            
            // toolStripCamZoomButton
            this.toolStripCamZoomButton.CheckOnClick = true;
            this.toolStripCamZoomButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripCamZoomButton.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripCamZoomButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCamZoomButton.Image")));
            this.toolStripCamZoomButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCamZoomButton.Name = "toolStripCamZoomButton";
            this.toolStripCamZoomButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripCamZoomButton.Text = "Zoom Camera";
            this.toolStripCamZoomButton.CheckedChanged += new System.EventHandler(this.toolStripCamZoomButton_CheckedChanged);
            
            // toolStripCamRotateButton
            this.toolStripCamRotateButton.CheckOnClick = true;
            this.toolStripCamRotateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripCamRotateButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCamRotateButton.Image")));
            this.toolStripCamRotateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCamRotateButton.Name = "toolStripCamRotateButton";
            this.toolStripCamRotateButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripCamRotateButton.Text = "Rotate Camera";
            this.toolStripCamRotateButton.CheckedChanged += new System.EventHandler(this.toolStripCamRotateButton_CheckedChanged);
            
            // toolStripCamPanButton
            this.toolStripCamPanButton.CheckOnClick = true;
            this.toolStripCamPanButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripCamPanButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripCamPanButton.Image")));
            this.toolStripCamPanButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripCamPanButton.Name = "toolStripCamPanButton";
            this.toolStripCamPanButton.Size = new System.Drawing.Size(23, 22);
            this.toolStripCamPanButton.Text = "Pan Camera";
            this.toolStripCamPanButton.CheckedChanged += new System.EventHandler(this.toolStripCamPanButton_CheckedChanged);
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            
            // toolStrip1
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {this.toolStripLabel1, this.toolStripSelectButton, this.toolStripMoveButton, this.toolStripRotateButton, this.toolStripAxisSelectButton});
            this.toolStrip1.Location = new System.Drawing.Point(0, 49);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(704, 27);
            this.toolStrip1.TabIndex = 2;
            this.toolStrip1.Text = "toolStrip1";
            
            // toolStripLabel1
            this.toolStripLabel1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(47, 24);
            this.toolStripLabel1.Text = "Objects";
            this.toolStripLabel1.ToolTipText = "Objects";
            
            // toolStripSelectButton
            this.toolStripSelectButton.CheckOnClick = true;
            this.toolStripSelectButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSelectButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSelectButton.Image")));
            this.toolStripSelectButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSelectButton.Name = "toolStripSelectButton";
            this.toolStripSelectButton.Size = new System.Drawing.Size(24, 24);
            this.toolStripSelectButton.Text = "Select Object";
            this.toolStripSelectButton.CheckedChanged += new System.EventHandler(this.toolStripSelectButton_CheckedChanged);
            
            // toolStripMoveButton
            this.toolStripMoveButton.CheckOnClick = true;
            this.toolStripMoveButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripMoveButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMoveButton.Image")));
            this.toolStripMoveButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripMoveButton.Name = "toolStripMoveButton";
            this.toolStripMoveButton.Size = new System.Drawing.Size(24, 24);
            this.toolStripMoveButton.Text = "Move Object";
            this.toolStripMoveButton.CheckedChanged += new System.EventHandler(this.toolStripMoveButton_CheckedChanged);
            
            // toolStripRotateButton
            this.toolStripRotateButton.CheckOnClick = true;
            this.toolStripRotateButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripRotateButton.Enabled = false;
            this.toolStripRotateButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripRotateButton.Image")));
            this.toolStripRotateButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripRotateButton.Name = "toolStripRotateButton";
            this.toolStripRotateButton.Size = new System.Drawing.Size(24, 24);
            this.toolStripRotateButton.Text = "Rotate";
            this.toolStripRotateButton.CheckedChanged += new System.EventHandler(this.toolStripRotateButton_CheckedChanged);  
            
            // toolStripAxisSelectButton
            this.toolStripAxisSelectButton.DropDownItems.AddRange(new ToolStripItem[] {this.ToolStripXMenuItem, this.ToolStripYMenuItem, this.ToolStripZMenuItem, this.ToolStripXYMenuItem, this.toolStripZXMenuItem, this.toolStripYZMenuItem});
            this.toolStripAxisSelectButton.Image = ((System.Drawing.Image)(resources.GetObject("toolStripAxisSelectButton.Image")));
            this.toolStripAxisSelectButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripAxisSelectButton.Name = "toolStripAxisSelectButton";
            this.toolStripAxisSelectButton.Size = new System.Drawing.Size(160, 24);
            this.toolStripAxisSelectButton.Text = "Transform In XY Plane";
            this.toolStripAxisSelectButton.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripAxisSelectButton_DropDownItemClicked);
            
            // ToolStripXMenuItem
            this.ToolStripXMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripXMenuItem.Image")));
            this.ToolStripXMenuItem.Name = "ToolStripXMenuItem";
            this.ToolStripXMenuItem.Size = new System.Drawing.Size(191, 22);
            this.ToolStripXMenuItem.Text = "Transform in X Axis";
            
            // ToolStripYMenuItem
            this.ToolStripYMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripYMenuItem.Image")));
            this.ToolStripYMenuItem.Name = "ToolStripYMenuItem";
            this.ToolStripYMenuItem.Size = new System.Drawing.Size(191, 22);
            this.ToolStripYMenuItem.Text = "Transform in Y Axis";
            
            // ToolStripZMenuItem
            this.ToolStripZMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripZMenuItem.Image")));
            this.ToolStripZMenuItem.Name = "ToolStripZMenuItem";
            this.ToolStripZMenuItem.Size = new System.Drawing.Size(191, 22);
            this.ToolStripZMenuItem.Text = "Transform in Z Axis";
            
            // ToolStripXYMenuItem
            this.ToolStripXYMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("ToolStripXYMenuItem.Image")));
            this.ToolStripXYMenuItem.Name = "ToolStripXYMenuItem";
            this.ToolStripXYMenuItem.Size = new System.Drawing.Size(191, 22);
            this.ToolStripXYMenuItem.Text = "Transform in XY Plane";
            
            // toolStripZXMenuItem
            this.toolStripZXMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("toolStripZXMenuItem.Image")));
            this.toolStripZXMenuItem.Name = "toolStripZXMenuItem";
            this.toolStripZXMenuItem.Size = new System.Drawing.Size(191, 22);
            this.toolStripZXMenuItem.Text = "Transform in ZX Plane";
            
            // toolStripYZMenuItem
            this.toolStripYZMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("toolStripYZMenuItem.Image")));
            this.toolStripYZMenuItem.Name = "toolStripYZMenuItem";
            this.toolStripYZMenuItem.Size = new System.Drawing.Size(191, 22);
            this.toolStripYZMenuItem.Text = "Transform in YZ Plane";

            // statusStrip1
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {this.toolStripStatusLabel1, this.toolStripStatusXLabel, this.toolStripStatusYLabel, this.toolStripStatusZLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 562);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(704, 22);
            this.statusStrip1.TabIndex = 3;
            this.statusStrip1.Text = "statusStrip1";
            
            // toolStripStatusLabel1
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(157, 17);
            this.toolStripStatusLabel1.Text = "Ray Plane Intersection Point:";
            
            // toolStripStatusXLabel
            this.toolStripStatusXLabel.Name = "toolStripStatusXLabel";
            this.toolStripStatusXLabel.Size = new System.Drawing.Size(44, 17);
            this.toolStripStatusXLabel.Text = "X:    0.0";
            
            // toolStripStatusYLabel
            this.toolStripStatusYLabel.Name = "toolStripStatusYLabel";
            this.toolStripStatusYLabel.Size = new System.Drawing.Size(44, 17);
            this.toolStripStatusYLabel.Text = "Y:    0.0";
            
            // toolStripStatusZLabel
            this.toolStripStatusZLabel.Name = "toolStripStatusZLabel";
            this.toolStripStatusZLabel.Size = new System.Drawing.Size(44, 17);
            this.toolStripStatusZLabel.Text = "Z:    0.0";
            
            // viewContextMenuStrip1
            this.viewContextMenuStrip1.Items.AddRange(new ToolStripItem[] {this.smoothHighlightsToolStripMenuItem, this.wireframeToolStripMenuItem, this.vertexPointsToolStripMenuItem, this.pickingColorCodeToolStripMenuItem, this.toolStripSeparator1, this.viewsToolStripMenuItem, this.toolStripSeparator2, this.showGridToolStripMenuItem, this.showPlaneToolStripMenuItem});
            this.viewContextMenuStrip1.Name = "contextMenuStrip1";
            this.viewContextMenuStrip1.ShowCheckMargin = true;
            this.viewContextMenuStrip1.ShowImageMargin = false;
            this.viewContextMenuStrip1.Size = new System.Drawing.Size(186, 170);
            this.viewContextMenuStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.viewContextMenuStrip1_ItemClicked);
            
            // smoothHighlightsToolStripMenuItem
            this.smoothHighlightsToolStripMenuItem.CheckOnClick = true;
            this.smoothHighlightsToolStripMenuItem.Name = "smoothHighlightsToolStripMenuItem";
            this.smoothHighlightsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.smoothHighlightsToolStripMenuItem.Text = "&Smooth + Highlights";
            
            // wireframeToolStripMenuItem
            this.wireframeToolStripMenuItem.CheckOnClick = true;
            this.wireframeToolStripMenuItem.Name = "wireframeToolStripMenuItem";
            this.wireframeToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.wireframeToolStripMenuItem.Text = "&Wireframe";
            
            // vertexPointsToolStripMenuItem
            this.vertexPointsToolStripMenuItem.CheckOnClick = true;
            this.vertexPointsToolStripMenuItem.Name = "vertexPointsToolStripMenuItem";
            this.vertexPointsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.vertexPointsToolStripMenuItem.Text = "&Vertex Points";
            
            // pickingColorCodeToolStripMenuItem
            this.pickingColorCodeToolStripMenuItem.CheckOnClick = true;
            this.pickingColorCodeToolStripMenuItem.Name = "pickingColorCodeToolStripMenuItem";
            this.pickingColorCodeToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.pickingColorCodeToolStripMenuItem.Text = "&Picking Color Code";
            
            // toolStripSeparator1
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(182, 6);
            
            // viewsToolStripMenuItem
            this.viewsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {this.frontToolStripMenuItem, this.backToolStripMenuItem, this.leftToolStripMenuItem, this.rightToolStripMenuItem, this.topToolStripMenuItem, this.bottomToolStripMenuItem, this.perspectiveToolStripMenuItem, this.userToolStripMenuItem});
            this.viewsToolStripMenuItem.Name = "viewsToolStripMenuItem";
            this.viewsToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.viewsToolStripMenuItem.Text = "&Views";
            this.viewsToolStripMenuItem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.viewsToolStripMenuItem_DropDownItemClicked);
            this.viewsToolStripMenuItem.DropDownOpening += new System.EventHandler(this.viewsToolStripMenuItem_DropDownOpening);
            
            // frontToolStripMenuItem
            this.frontToolStripMenuItem.Name = "frontToolStripMenuItem";
            this.frontToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.frontToolStripMenuItem.Text = "&Front";
            
            // backToolStripMenuItem
            this.backToolStripMenuItem.Name = "backToolStripMenuItem";
            this.backToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.backToolStripMenuItem.Text = "&Back";
            
            // leftToolStripMenuItem
            this.leftToolStripMenuItem.Name = "leftToolStripMenuItem";
            this.leftToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.leftToolStripMenuItem.Text = "&Left";
            
            // rightToolStripMenuItem
            this.rightToolStripMenuItem.Name = "rightToolStripMenuItem";
            this.rightToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.rightToolStripMenuItem.Text = "&Right";
            
            // topToolStripMenuItem
            this.topToolStripMenuItem.Name = "topToolStripMenuItem";
            this.topToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.topToolStripMenuItem.Text = "&Top";
            
            // bottomToolStripMenuItem
            this.bottomToolStripMenuItem.Name = "bottomToolStripMenuItem";
            this.bottomToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.bottomToolStripMenuItem.Text = "Bo&ttom";
            
            // perspectiveToolStripMenuItem
            this.perspectiveToolStripMenuItem.Name = "perspectiveToolStripMenuItem";
            this.perspectiveToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.perspectiveToolStripMenuItem.Text = "&Perspective";
            
            // userToolStripMenuItem
            this.userToolStripMenuItem.Name = "userToolStripMenuItem";
            this.userToolStripMenuItem.Size = new System.Drawing.Size(134, 22);
            this.userToolStripMenuItem.Text = "&User";
            
            // toolStripSeparator2
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(182, 6);
            
            // showGridToolStripMenuItem
            this.showGridToolStripMenuItem.CheckOnClick = true;
            this.showGridToolStripMenuItem.Name = "showGridToolStripMenuItem";
            this.showGridToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.showGridToolStripMenuItem.Text = "Show &Grid";
            
            // showPlaneToolStripMenuItem
            this.showPlaneToolStripMenuItem.Name = "showPlaneToolStripMenuItem";
            this.showPlaneToolStripMenuItem.Size = new System.Drawing.Size(185, 22);
            this.showPlaneToolStripMenuItem.Text = "Show &Plane";
            
            // Form1
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(704, 584);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.toolStripCamera);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "GLDemo";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.toolStripCamera.ResumeLayout(false);
            this.toolStripCamera.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.viewContextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion
        /// <summary>
        /// Lower-cases the whole path, checks that the file exists, then picks an import plugin by
        /// the file's extension. A missing file or an unclaimed extension is reported in a message
        /// box and nothing is loaded. Exceptions from deeper calls reach the caller, which shows
        /// them.
        /// </summary>
        private void LoadFile(String path)
        {
            path = path.ToLower();
            System.IO.FileInfo info = new System.IO.FileInfo(path);

            // does file exist?
            if (!info.Exists)
            {

                System.Windows.Forms.MessageBox.Show("File doesn't exist " + path, "LoadFile MSG");
                return;
            }

            // FileInfo.Extension includes the leading dot, so the plugin lookup receives a value
            // such as ".obj".
            m_selectedPlugin = Plugins.AvailablePlugins.FindByExtSupport(info.Extension);
            if (m_selectedPlugin != null)
            {
                LoadFileUsingPlugin(path, m_selectedPlugin);
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Plugin not available for" + path, "LoadFile MSG");
            }
    
             
        }

        /// <summary>
        /// Runs the plugin's import into a fresh Model, then readies it for display. The steps are
        /// normals, bounding volumes, materials and GL mesh buffers (vertex buffers only when
        /// supported), and finally the model is added to the scene.
        /// </summary>
        private void LoadFileUsingPlugin(String path, Types.AvailablePlugin selectedPlugin)
        {
            Model model = null;
            System.Windows.Forms.Cursor cursor = this.Cursor;
            // Shows the wait cursor while the import and buffer creation run on the UI thread.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            System.Collections.Generic.List<GeometryInterface.IModel> models = new System.Collections.Generic.List<GeometryInterface.IModel>();
            Model newModel = new Model();

            models.Add(newModel);
            // The plugin fills newModel in place; the list holds that same reference.
            selectedPlugin.Instance.DoImport(path, newModel);

            for (int i = 0; i < models.Count; i++)
            {
                model = (Model)models[i];
                // A model with no meshes is reported and dropped. One with meshes but an empty
                // vertex list is skipped silently and never reaches the scene.
                if (model.MeshCount <= 0)
                {
                    System.Windows.Forms.MessageBox.Show("No mesh in model", "LoadFile MSG");
                    models.Remove(model);
                    continue;
                }

                if (model.VertexList.Count <= 0)
                {
                    continue;
                }
                // Normals and bounds are computed before the GL buffers are created from the mesh
                // data.
                model.ComputeNormals();
                model.CalcBoundingVolumes();
                model.LoadMaterials();
                model.CreateMeshBuffersGL(Module1.IS_VERTEX_BUFFER_SUPPORTED);
                if (m_scene != null)
                {
                    m_scene.LoadModel(model);
                }
            }

            // The list only stages the import locally; it is emptied once the model has been
            // handed on.
            models.Clear();
            this.UseWaitCursor = false;
        }

        /// <summary>
        /// Each tick redraws, so the view refreshes continuously rather than only on input.
        /// </summary>
        private void timer1_Tick(System.Object sender, System.EventArgs e)
        {
            DrawView();
        }

        private void view1_MouseDown(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ProcessMouseDown(e);
        }

        private void view1_MouseUp(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ProcessMouseUp(e);
        }

        private void view1_MouseMove(System.Object sender, System.Windows.Forms.MouseEventArgs e)
        {
            ProcessMouseMove(e);
        }
        /// <summary>
        /// Records the press position first, because SetEditMode and DrawView's pick both use it. A
        /// left press goes to the camera tool when one is active, otherwise to the edit mode.
        /// DrawView is then called at once, so a pick requested by SetEditMode(true) runs within
        /// this press rather than at the next timer tick.
        /// </summary>
        private void ProcessMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            Mouse2DPosition = new Vector3(e.X, e.Y, 0);

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (m_CamState != CameraState.None)
                {
                    SetCamState(true);
                }
                else if (m_EditMode != EditMode.Off)
                {
                    SetEditMode(true);
                }
            }
            //=================================
            //	Right mouse button, show context menu
            //=================================
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                viewContextMenuStrip1_UpdateCheckedItems(m_OpenglView.RenderMode);
                // The check marks are synced from RenderMode before the menu is attached, so the
                // menu shows the viewport's current bits.
                m_OpenglView.ContextMenuStrip = viewContextMenuStrip1;
            }
            DrawView();
        }

        /// <summary>
        /// A left release ends both camera and edit actions, whichever was active. In SelectAndMove
        /// this clears MoveSelection, so later moves no longer drag.
        /// </summary>
        private void ProcessMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                SetCamState(false);
                SetEditMode(false);
            }
        }
        /// <summary>
        /// Same priority as ProcessMouseDown: camera tool first, edit mode only when no camera tool
        /// is set. No button test is made here, so each mode's handler is called on every move.
        /// </summary>
        private void ProcessMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            int x = e.X;
            int y = e.Y;
            Mouse2DPosition = new Vector3(e.X, e.Y, 0);

            if (m_CamState != CameraState.None)
            {
                CameraModeMouseMove(x, y);
            }
            else if (m_EditMode != EditMode.Off)
            {
                EditModeMouseMove(x, y);
            }
        }
        /// <summary>
        /// Only SelectAndMove reacts to movement, and only while a left press has set
        /// MoveSelection.
        /// </summary>
        private void EditModeMouseMove(int x, int y)
        {
            switch (m_EditMode)
            {
                case EditMode.SelectAndMove:
                    if (MoveSelection)
                    {
                        UpdateTranslationController();
                        // The controller is updated first, so the Displacement applied to the
                        // selection set matches the current mouse position.
                        m_scene.MoveSelectionSetDelta(translationController.Displacement);
                    }
                    break;
            }
        }

        /// <summary>
        /// Uses the filter built at load. An exception from loading is caught and shown with its
        /// message and full text, and the application keeps running.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.Filter = fileImportFilter;
            dlg.FilterIndex = 0;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    LoadFile(dlg.FileName);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message + "\r\n\r\n" + ex.ToString(), "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// A LoadPlugins result of -1 counts as no plugins loaded and brings up a hint. The filter
        /// is built afterwards either way; with no import plugin it falls back to the All Files
        /// entry alone.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            int pluginsCount = -1;
            pluginsCount = Plugins.LoadPlugins(System.Windows.Forms.Application.StartupPath + "\\Plugins");
            if (pluginsCount == -1)
            {
                System.Windows.Forms.MessageBox.Show("No 3D Model File Import Plugins loaded.\n" +
												"Move the Plugins folder to the same directory as the GLDemo.exe executable then shutdown and restart the application."
												, "No Plugins loaded");
            }
            fileImportFilter = CreateFilenameFilterString("import");
        }

        /// <summary>
        /// Applies a press (true) or release (false) to the current edit mode. Select toggles the
        /// scene's select state and the pick request; SelectAndMove also toggles MoveSelection.
        /// Rotate and Off change nothing.
        /// </summary>
        private void SetEditMode(bool on)
        {
            switch (m_EditMode)
            {
                case EditMode.Select:
                    m_scene.SetEditModeSelectOn(on);
                    PickSelection = on;
                    break;
                case EditMode.SelectAndMove:
                    m_scene.SetEditModeMoveOn(on);
                    PickSelection = on;
                    MoveSelection = on;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds an OpenFileDialog filter from every plugin whose Type() equals the lower-cased
        /// type, visiting its extensions by 1-based index. For one extension ".obj" described as
        /// "mesh" the result is "All Model Types (*.obj; )|*.obj; |mesh(*.obj)|*.obj| All Files
        /// (*.*)|*.*||". With no matching extension only the All Files tail is returned.
        /// </summary>
        private string CreateFilenameFilterString(string type)
        {
            string DividerStr = "|";
            string SeperatorStr = "; ";
            string LWildCardStr = "*";
            string LWildCardBraceStr = "(";
            string RWildCardBraceStr = ")";
            string FileTypeWildCardStr;
            string OdbStr = "All Model Types (";
            string OdbTail = " All Files (*.*)|*.*||";
            System.Text.StringBuilder AllTypesBldr;
            System.Text.StringBuilder SingleExtBldr;
            System.Text.StringBuilder AllTypesBuilder;
            System.Text.StringBuilder ExtBuilder;
            System.Text.StringBuilder TypeBuilder;
            int typeCount;
            string existingExt;
            string newAllExts, newAllExt;
            string curName;
            string newType;
            string newExt;
            string retStr;
            AllTypesBuilder = new System.Text.StringBuilder();
            SingleExtBldr = new System.Text.StringBuilder();
            AllTypesBldr = new System.Text.StringBuilder();
            AllTypesBldr.Append(OdbStr);
            TypeBuilder = new System.Text.StringBuilder();
            ExtBuilder = new System.Text.StringBuilder();
            typeCount = 0;
            foreach (Types.AvailablePlugin plugin in Plugins.AvailablePlugins)
            {
                existingExt = plugin.Instance.Type();
                // The comparison is case-sensitive, so a plugin's Type() must already be lower
                // case to match.
                if (existingExt.Equals(type.ToLower()))
                {
                    int extCount;
                    for (extCount = 1; extCount <= plugin.Instance.ExtensionCount(); extCount++)
                    {
                        newExt = plugin.Instance.Extension(extCount).ToLower();
                        curName = plugin.Instance.Description(extCount).ToLower();
                        // Each extension gets only a "*" prefix, so any dot in the pattern must
                        // come from the extension string itself.
                        newAllExts = LWildCardStr + newExt + SeperatorStr;
                        newAllExt = LWildCardStr + newExt;
                        AllTypesBuilder.Append(newAllExts);
                        SingleExtBldr.Append(newAllExt);
                        AllTypesBldr.Append(newAllExts);
                        ExtBuilder.Append(newAllExts);
                        // One filter pair per extension: display text "description(*ext)", then
                        // the pattern "*ext".
                        newType = curName + LWildCardBraceStr + newAllExt + RWildCardBraceStr + DividerStr + newAllExt + DividerStr;
                        TypeBuilder.Append(newType);
                        typeCount++;
                    }
                }
            }
            if (typeCount > 0)
            {
                // The combined entry comes first, its pattern listing every extension joined by ";
                // ". The single-extension pairs follow, then All Files.
                retStr = AllTypesBldr + RWildCardBraceStr + DividerStr + ExtBuilder + DividerStr + TypeBuilder + OdbTail;
            }
            else
            {
                retStr = OdbTail;
            }

            FileTypeWildCardStr = retStr.ToString();
            return FileTypeWildCardStr;
        }

        /// <summary>
        /// Checking zoom unchecks the other camera and object buttons. Each uncheck fires that
        /// button's own handler, which resets m_CamState or m_EditMode, so the assignment here
        /// comes after the unchecks to take effect. m_EditMode ends Off whether zoom was checked or
        /// unchecked.
        /// </summary>
        private void toolStripCamZoomButton_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckState.Checked == toolStripCamZoomButton.CheckState)
            {
                toolStripCamRotateButton.CheckState = CheckState.Unchecked;
                toolStripCamPanButton.CheckState = CheckState.Unchecked;

                toolStripMoveButton.CheckState = CheckState.Unchecked;
                toolStripRotateButton.CheckState = CheckState.Unchecked;
                toolStripSelectButton.CheckState = CheckState.Unchecked;
                m_CamState = CameraState.Zoom;
            }
            else
            {
                m_CamState = CameraState.None;
            }
            m_EditMode = EditMode.Off;
            
        }

        /// <summary>
        /// Same pattern as the zoom handler, with Rotate as the camera state.
        /// </summary>
        private void toolStripCamRotateButton_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckState.Checked == toolStripCamRotateButton.CheckState)
            {
                toolStripCamZoomButton.CheckState = CheckState.Unchecked;
                toolStripCamPanButton.CheckState = CheckState.Unchecked;
                
                toolStripMoveButton.CheckState = CheckState.Unchecked;
                toolStripRotateButton.CheckState = CheckState.Unchecked;
                toolStripSelectButton.CheckState = CheckState.Unchecked;
                m_CamState = CameraState.Rotate;
            }
            else
            {
                m_CamState = CameraState.None;
            }
            m_EditMode = EditMode.Off;
        }

        /// <summary>
        /// Same pattern as the zoom handler, with Pan as the camera state.
        /// </summary>
        private void toolStripCamPanButton_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckState.Checked == toolStripCamPanButton.CheckState)
            {
                toolStripCamRotateButton.CheckState = CheckState.Unchecked;
                toolStripCamZoomButton.CheckState = CheckState.Unchecked;
                                
                toolStripMoveButton.CheckState = CheckState.Unchecked;
                toolStripRotateButton.CheckState = CheckState.Unchecked;
                toolStripSelectButton.CheckState = CheckState.Unchecked;
                m_CamState = CameraState.Pan;
            }
            else
            {
                m_CamState = CameraState.None;
            }
            m_EditMode = EditMode.Off;
        }

        /// <summary>
        /// Checking Select unchecks the other tools. The handlers fired by those unchecks set
        /// m_CamState to None and m_EditMode to Off, so Select is assigned afterwards. Unchecking
        /// leaves m_CamState unchanged.
        /// </summary>
        private void toolStripSelectButton_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckState.Checked == toolStripSelectButton.CheckState)
            {
                toolStripMoveButton.CheckState = CheckState.Unchecked;
                toolStripRotateButton.CheckState = CheckState.Unchecked;
                toolStripCamRotateButton.CheckState = CheckState.Unchecked;
                toolStripCamZoomButton.CheckState = CheckState.Unchecked;
                toolStripCamPanButton.CheckState = CheckState.Unchecked;

                m_EditMode = EditMode.Select;
                m_CamState = CameraState.None;
            }
            else
            {
                m_EditMode = EditMode.Off;
            }
        }

        /// <summary>
        /// Like Select, but sets SelectAndMove, the only mode that drags the selection.
        /// </summary>
        private void toolStripMoveButton_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckState.Checked == toolStripMoveButton.CheckState)
            {
                toolStripRotateButton.CheckState = CheckState.Unchecked;
                toolStripSelectButton.CheckState = CheckState.Unchecked;
                toolStripCamRotateButton.CheckState = CheckState.Unchecked;
                toolStripCamZoomButton.CheckState = CheckState.Unchecked;
                toolStripCamPanButton.CheckState = CheckState.Unchecked;


                m_EditMode = EditMode.SelectAndMove;
                m_CamState = CameraState.None;
            }
            else
            {
                m_EditMode = EditMode.Off;
            }

        }

        /// <summary>
        /// Like Select, but sets Rotate. The designer creates this button disabled, and neither
        /// SetEditMode nor EditModeMouseMove has a Rotate case.
        /// </summary>
        private void toolStripRotateButton_CheckedChanged(object sender, EventArgs e)
        {
            if (CheckState.Checked == toolStripRotateButton.CheckState)
            {
                toolStripMoveButton.CheckState = CheckState.Unchecked;
                toolStripSelectButton.CheckState = CheckState.Unchecked;
                toolStripCamRotateButton.CheckState = CheckState.Unchecked;
                toolStripCamZoomButton.CheckState = CheckState.Unchecked;
                toolStripCamPanButton.CheckState = CheckState.Unchecked;

                m_EditMode = EditMode.Rotate;
                m_CamState = CameraState.None;
            }
            else
            {
                m_EditMode = EditMode.Off;
            }
        }

        /// <summary>
        /// Stores the clicked item's index as the axis choice and copies its text and image onto
        /// the split button. For example, the ZX item at index 4 gives m_CurTransformationAxes 4,
        /// used from the next InitTranslationController on.
        /// </summary>
        private void toolStripAxisSelectButton_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripItem item = null;
            item = e.ClickedItem;

            m_CurTransformationAxes = (uint)toolStripAxisSelectButton.DropDownItems.IndexOf(item);
            toolStripAxisSelectButton.Text = item.Text;
            toolStripAxisSelectButton.Image = item.Image;
        }

        private void Form1_Resize(System.Object sender, EventArgs e)
        {
            if (m_OpenglView != null)   // Mono's auto-scaling resizes the form inside InitializeComponent
                m_OpenglView.ReSize();
        }

        /// <summary>
        /// Syncs check marks from render-mode bits. Items are matched by reference and cast only
        /// inside their branch, so separators and the Views submenu are left alone. Wireframe
        /// counts as checked when either wire bit is set.
        /// </summary>
        public void viewContextMenuStrip1_UpdateCheckedItems(uint renderModeState)
        {
            ToolStripItem menuItem = null;
            ToolStripItemCollection items = viewContextMenuStrip1.Items;
            int itemCount;
            for (itemCount = 0; itemCount < items.Count; itemCount++)
            {
                menuItem = items[itemCount];
                if (menuItem.Equals(smoothHighlightsToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if ((renderModeState & (uint)SceneRenderMode.Textured) != 0)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                else if (menuItem.Equals(wireframeToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if ((renderModeState & (uint)SceneRenderMode.WireModel) != 0 || (renderModeState & (uint)SceneRenderMode.WireMesh) != 0)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                else if (menuItem.Equals(vertexPointsToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if ((renderModeState & (uint)SceneRenderMode.Points) != 0)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                else if (menuItem.Equals(showGridToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if ((renderModeState & (uint)SceneRenderMode.ShowGrid) != 0)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                else if (menuItem.Equals(showPlaneToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    // Show Plane reflects the ShowPlane flag, not a render bit.
                    if (ShowPlane == true)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                else if (menuItem.Equals(pickingColorCodeToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if ((renderModeState & (uint)SceneRenderMode.PickGLModel) != 0)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
            }
        }

        /// <summary>
        /// Maps each check item to one RenderMode bit. When the item reads as checked, XOR flips
        /// the bit off, relying on the check having been synced from a set bit; when unchecked, OR
        /// sets it. Show Plane flips the ShowPlane flag instead. The Views entry matches no branch
        /// here; its own DropDownItemClicked handles it.
        /// </summary>
        private void viewContextMenuStrip1_ItemClicked(System.Object sender, ToolStripItemClickedEventArgs e)
        {
            uint OldMode;
            ToolStripItem item = null;
            item = e.ClickedItem;
            ToolStripMenuItem menuItem = (ToolStripMenuItem)item;
            if (item.Equals(smoothHighlightsToolStripMenuItem))
            {
                OldMode = m_OpenglView.RenderMode;
                if (menuItem.Checked)
                {
                    m_OpenglView.RenderMode = OldMode ^ (uint)SceneRenderMode.Textured;
                }
                else
                {
                    m_OpenglView.RenderMode = OldMode | (uint)SceneRenderMode.Textured;
                }
            }
            else if (item.Equals(wireframeToolStripMenuItem))
            {
                OldMode = m_OpenglView.RenderMode;
                if (menuItem.Checked)
                {
                    m_OpenglView.RenderMode = OldMode ^ (uint)SceneRenderMode.WireModel;
                }
                else
                {
                    m_OpenglView.RenderMode = OldMode | (uint)SceneRenderMode.WireModel;
                }
            }
            else if (item.Equals(vertexPointsToolStripMenuItem))
            {
                OldMode = m_OpenglView.RenderMode;
                if (menuItem.Checked)
                {
                    m_OpenglView.RenderMode = OldMode ^ (uint)SceneRenderMode.Points;
                }
                else
                {
                    m_OpenglView.RenderMode = OldMode | (uint)SceneRenderMode.Points;
                }
            }
            else if (item.Equals(pickingColorCodeToolStripMenuItem))
            {
                OldMode = m_OpenglView.RenderMode;
                if (menuItem.Checked)
                {
                    m_OpenglView.RenderMode = OldMode ^ (uint)SceneRenderMode.PickGLModel;
                }
                else
                {
                    m_OpenglView.RenderMode = OldMode | (uint)SceneRenderMode.PickGLModel;
                }
            }
            else if (item.Equals(showGridToolStripMenuItem))
            {
                OldMode = m_OpenglView.RenderMode;
                if (menuItem.Checked)
                {
                    m_OpenglView.RenderMode = OldMode ^ (uint)SceneRenderMode.ShowGrid;
                }
                else
                {
                    m_OpenglView.RenderMode = OldMode | (uint)SceneRenderMode.ShowGrid;
                }
            }
            else if (item.Equals(showPlaneToolStripMenuItem))
            {
                if (menuItem.Checked)
                {
                    ShowPlane = false;
                }
                else
                {
                    ShowPlane = true;
                }
            }
        }

        /// <summary>
        /// Checks the View item whose position equals viewportPosition; Bottom is tested with a
        /// bitwise AND instead. Separate if blocks mean every item is compared on each pass.
        /// </summary>
        private void viewsToolStripMenuItem_UpdateCheckedItems(uint viewportPosition)
        {
            ToolStripItem menuItem = null;
            ToolStripItemCollection items = viewsToolStripMenuItem.DropDownItems;
            int itemCount;
            for (itemCount = 0; itemCount < items.Count; itemCount++)
            {
                menuItem = items[itemCount];
                if (menuItem.Equals(frontToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if (viewportPosition == (uint)ViewportPosition.Front)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                if (menuItem.Equals(backToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if (viewportPosition == (uint)ViewportPosition.Back)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                if (menuItem.Equals(leftToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if (viewportPosition == (uint)ViewportPosition.Left)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                if (menuItem.Equals(rightToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if (viewportPosition == (uint)ViewportPosition.Right)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                if (menuItem.Equals(bottomToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if ((viewportPosition & (uint)ViewportPosition.Bottom) != 0)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                if (menuItem.Equals(topToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if (viewportPosition == (uint)ViewportPosition.Top)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                if (menuItem.Equals(perspectiveToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if (viewportPosition == (uint)ViewportPosition.Perspective)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
                if (menuItem.Equals(userToolStripMenuItem))
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)menuItem;
                    if (viewportPosition == (uint)ViewportPosition.User)
                    {
                        menu.CheckState = CheckState.Checked;
                    }
                    else
                    {
                        menu.CheckState = CheckState.Unchecked;
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the Views checks from the viewport each time the submenu opens.
        /// </summary>
        private void viewsToolStripMenuItem_DropDownOpening(System.Object sender, System.EventArgs e)
        {
            viewsToolStripMenuItem_UpdateCheckedItems((uint)m_OpenglView.ViewPosition);
        }

        /// <summary>
        /// Choosing the view that is already checked does nothing. Otherwise the viewport's
        /// ViewPosition is set and Reset is called with it. The checks are then re-synced so only
        /// the new view is marked.
        /// </summary>
        private void viewsToolStripMenuItem_DropDownItemClicked(System.Object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripMenuItem menuItem = null;
            ToolStripItem item = null;
            menuItem = null;
            item = e.ClickedItem;
            menuItem = (ToolStripMenuItem)item;
            if (menuItem.Checked == true)
            {
                return;
            }
            if (item.Equals(frontToolStripMenuItem))
            {
                m_OpenglView.ViewPosition = ViewportPosition.Front;
            }
            else if (item.Equals(backToolStripMenuItem))
            {
                m_OpenglView.ViewPosition = ViewportPosition.Back;
            }
            else if (item.Equals(leftToolStripMenuItem))
            {
                m_OpenglView.ViewPosition = ViewportPosition.Left;
            }
            else if (item.Equals(rightToolStripMenuItem))
            {
                m_OpenglView.ViewPosition = ViewportPosition.Right;
            }
            else if (item.Equals(topToolStripMenuItem))
            {
                m_OpenglView.ViewPosition = ViewportPosition.Top;
            }
            else if (item.Equals(bottomToolStripMenuItem))
            {
                m_OpenglView.ViewPosition = ViewportPosition.Bottom;
            }
            else if (item.Equals(perspectiveToolStripMenuItem))
            {
                m_OpenglView.ViewPosition = ViewportPosition.Perspective;
            }
            else if (item.Equals(userToolStripMenuItem))
            {
                m_OpenglView.ViewPosition = ViewportPosition.User;
            }

            m_OpenglView.Reset(m_OpenglView.ViewPosition);
            viewsToolStripMenuItem_UpdateCheckedItems((uint)m_OpenglView.ViewPosition);
        }

        /// <summary>
        /// Clears every model from the scene, leaving render mode, camera and tool states as they
        /// are.
        /// </summary>
        private void newToolStripMenuItem_Click(System.Object sender, EventArgs e)
        {
            m_scene.ClearModels();
        }
    }
}
