/*
 * Models an orbit-style camera (pan offsets, a zoom distance and three rotation angles, plus
 * clip-plane bounds) and turns that state into fixed-function OpenGL projection and modelview
 * matrices in GLCamera. The mouse handlers RotateView, ZoomView and PanView compare the current
 * mouse coordinates with the previous ones in m_lastMouseX/Y, where -1 means no previous sample,
 * and adjust the angles or offsets. The frustum methods recompute left, right, top and bottom from
 * zoom, pan and the viewport aspect ratio. ApplyViewProjection then loads the projection and
 * translates and rotates the modelview, so the projection choice and frustum must be up to date
 * before it runs.
 */
using System;
using System.Collections.Generic;
using FileViewerTypes;

/// <summary>
/// Base type holding the shared camera state; many virtual members here have empty bodies, and
/// GLCamera overrides the ones it uses.
/// </summary>
public abstract class Camera
{
    protected string m_Label;
    /// <summary>
    /// Multiplier that turns mouse pixel deltas into zoom and pan distances in GLCamera.
    /// </summary>
    protected float worldScale;

    /// <summary>
    /// Frustum bounds passed straight to glOrtho or glFrustum; in orthographic mode top and bottom
    /// also carry the vertical pan offset.
    /// </summary>
    protected double leftClipPlane;
    protected double rightClipPlane;
    protected double topClipPlane;
    protected double botClipPlane;
    protected double zNearClipPlane;
    protected double zFarClipPlane;
    /// <summary>
    /// Limits that UpdateOrthoNearFarClipPlanes uses to clamp the near and far planes after
    /// scaling.
    /// </summary>
    protected double zNearClipPlaneMax;
    protected double zNearClipPlaneMin;
    protected double zFarClipPlaneMax;
    protected double zFarClipPlaneMin;

    protected int viewportWidth;
    protected int viewportHeight;

    protected float camzoom;    // internal storage for camera zoom
    protected float xpos;       // internal storage for camera x-pos                       
    protected float ypos;       // internal storage for camera y-pos  

    protected float xrot;       // internal storage for camera x-rotation                
    protected float yrot;       // internal storage for camera y-rotation            
    protected float zrot;       // internal storage for camera z-rotation            
    protected float rotateVelocity; // internal storage for camera rotate speed


    /// <summary>
    /// Previous mouse position for drag deltas; -1 means no drag is in progress, so the first event
    /// of a drag only records the position.
    /// </summary>
    protected int m_lastMouseY;
    protected int m_lastMouseX;
    
    protected ViewportProjection m_Projection; // internal storage for camera projection type
    protected float m_ratio;
    protected float m_angle;

    /// <summary>
    /// 4x4 matrices kept as flat lists of 16 doubles, and the viewport as four ints; GLCamera
    /// creates them zero-filled.
    /// </summary>
    public List<Double> m_ModelViewMatrix;
    public List<Double> m_ProjectionMatrix;
    public List<Int32> m_Viewport;
    public List<Double> m_inverseModelMatrix;
    public List<Double> m_inverseProjMatrix;

    public Vertex ntl;                // near top left frustum point
    public Vertex ntr;                // near top right frustum point
    public Vertex nbl;                // near bottom left frustum point
    public Vertex nbr;                // near bottom right frustum point
    public Vertex ftl;                // far top left frustum point
    public Vertex ftr;                // far top right frustum point
    public Vertex fbl;                // far bottom left frustum point
    public Vertex fbr;                // far bottom right frustum point

    public abstract void Reset(int width, int height);
    public abstract void ResetPosition();
    public abstract void ResetProjection();
    public abstract void ApplyViewProjection(int width, int height);
    public virtual void StoreMatrices() { }
    /// <summary>
    /// The base version leaves inverse untouched and reports success.
    /// </summary>
    public virtual bool InvertMatrix(List <double> src, List <double> inverse)
    {
        bool inv = true;

        return inv;
    }
    public virtual void identity(List<double> m) { }
    public virtual void DrawAxes() { }
    public virtual Vector3 DrawPosition() { Vector3 vv = Vector3.Zero(); return vv; }

    /// <summary>
    /// Sets no fields; GLCamera's constructors call the parameterless base constructor and
    /// initialise everything themselves.
    /// </summary>
    public Camera(int width, int height)
    {
    }
    protected Camera()
    {
    }

    /// <summary>
    /// Recentres on (x, y) and rebuilds the vertical bounds around the new y, keeping the
    /// half-height equal to camzoom. GLCamera overrides this with an empty body.
    /// </summary>
    public virtual void ZoomExtents(float x, float y)
    {
        xpos = x;
        ypos = y;

        topClipPlane = camzoom + ypos;
        botClipPlane = -camzoom + ypos;
    }
    public virtual void RotateView(bool brotate, int XmouseMovement, int YmouseMovement)
    {

    }
    public virtual void ZoomView(bool bzoom, int YmouseMovement)
    {

    }
    public virtual void PanView(bool bpan, int XmouseMovement, int YmouseMovement)
    {

    }

    /// <summary>
    /// Returns early in perspective mode. The far plane is scaled by scale * 0.005 and the near
    /// plane by scale, and each is then clamped by its two limits. Example: zFar 1000 with scale
    /// 100 becomes 1000 * 0.5 = 500 before clamping.
    /// </summary>
    public virtual void UpdateOrthoNearFarClipPlanes(float scale)
    {
        if (this.Projection == ViewportProjection.Perspective) return;
        this.zFarClipPlane *= (double)scale * 0.005f;
        if (this.zFarClipPlane < zFarClipPlaneMin)
        {
            this.zFarClipPlane = zFarClipPlaneMin;
        }
        if (this.zFarClipPlane > zFarClipPlaneMax)
        {
            this.zFarClipPlane = zFarClipPlaneMax;
        }
        this.zNearClipPlane *= (double)scale;
        // The Max check runs first and the Min check last, so if the two limits overlap the Min
        // value wins.
        if (this.zNearClipPlane < this.zNearClipPlaneMax)
        {
            this.zNearClipPlane = zNearClipPlaneMax;
        }
        if (this.zNearClipPlane > this.zNearClipPlaneMin)
        {
            this.zNearClipPlane = zNearClipPlaneMin;
        }
    }
    public virtual void ApplyRotation()
    {
    }
    public virtual void ApplyMovement()
    {
    }
    public virtual void ApplyOrthoProjection(int width, int height)
    {
    }
    public virtual void ApplyPerspProjection(int width, int height)
    {
    }
    public virtual void CalcWorldScaleOrtho(int width, int height)
    {
    }
    public virtual void SelfRotate()
    {
    }
    public virtual void DrawCameraModel()
    {
    }
    public virtual void DrawCamMesh()
    {
    }
    /// <summary>
    /// In GLCamera camzoom is the distance the scene is pushed along -Z and, in orthographic mode,
    /// also the half-height of the view box.
    /// </summary>
    public virtual float Zoom
    {
        get {return this.camzoom;}
        set{ this.camzoom = value;}
    }

    public virtual int ViewportHeight
    {
        get { return this.viewportHeight; }
        set { this.viewportHeight = value; }
    }

    public virtual int ViewportWidth
    {
        get { return this.viewportWidth; }
        set { this.viewportWidth = value; }
    }

    /// <summary>
    /// The getter builds a new Vector3 from the three angles, so changing the returned object does
    /// not rotate the camera; assign the property to do that.
    /// </summary>
    public virtual Vector3 Orientation
    {
        get { Vector3 v = null;
        v = new Vector3(this.xrot, this.yrot, this.zrot);
        return v; }
        set
        {
            this.xrot = ((Vector3)value).X;
            this.yrot = ((Vector3)value).Y;
            this.zrot = ((Vector3)value).Z;
        }
    }

    public virtual double FarClipPlane
    {
        get { return this.zFarClipPlane; }
        set { this.zFarClipPlane = value; }
    }
    public virtual double NearClipPlane
    {
        get { return this.zNearClipPlane; }
        set { this.zNearClipPlane = value; }
    }

    /// <summary>
    /// GLCamera overrides only the setter, which also rebuilds the frustum for the new mode.
    /// </summary>
    public virtual ViewportProjection Projection
    {
        get { return this.m_Projection; }
        set { this.m_Projection = (ViewportProjection)value; }
    }

    public virtual float WorldScale
    {
        get { return this.worldScale;}
        set { this.worldScale = (float)value; }
    }
    public virtual string Label
    {
        get { return this.m_Label; }
        set { this.m_Label = value; }
    }
}

/// <summary>
/// Camera that drives the OpenGL fixed-function pipeline through Module1 wrappers, in orthographic
/// or perspective projection.
/// </summary>
public class GLCamera : Camera
{
    /// <summary>
    /// Filled lazily by the WorldPosition getter from CalcWorldPosition.
    /// </summary>
    private Vector3 m_worldPosition;
    /// <summary>
    /// Extra multiplier on zoom and pan deltas in perspective mode; the constructor sets it to 20.
    /// </summary>
    private float perspScale;
    private float perspViewScale;

    /// <summary>
    /// Sets the same starting state as Reset, minus Reset's perspective tilt, builds the frustum
    /// for the current projection, then allocates the four 16-element matrix lists and the
    /// 4-element viewport list. It calls glMatrixMode, so an OpenGL context must be current.
    /// </summary>
    public GLCamera(int width, int height)
    {
        worldScale = Module1.WORLDSCALE;
        viewportWidth = width;
        viewportHeight = height;
        xpos = 0.0f;
        ypos = 0.0f;
        camzoom = Module1.CAMZOOMINITIAL;
        xrot = 0.0f;
        yrot = 0.0f;
        zrot = 0.0f;

        topClipPlane = camzoom + ypos;
        botClipPlane = -camzoom + ypos;

        // Both SetOrthoFustrum and SetPerspFustrum below overwrite these near and far values.
        zNearClipPlane = -200.0f;
        zFarClipPlane = 1000.0f;

        m_lastMouseY = -1;
        m_lastMouseX = -1;
        rotateVelocity = Module1.ROTATEVELOCITYINIT;

        Module1.glMatrixMode((UInt32)Module1.GLMATRIXMODE.GL_MODELVIEW);

        // Nothing has assigned m_Projection yet, so this branch follows the enum's default value.
        if (m_Projection == ViewportProjection.Orthographic)
        {
            SetOrthoFustrum();
        }
        else
        {
            SetPerspFustrum();
        }
        // Set after the frustum is built; the frustum methods do not read it.
        PerspectiveScale = 20.0f;
        zNearClipPlaneMax = Module1.ZNEARCLIPPLANEMAX;
        zNearClipPlaneMin = Module1.ZNEARCLIPPLANEMIN;
        zFarClipPlaneMax = Module1.ZFARCLIPPLANEMAX;
        zFarClipPlaneMin = Module1.ZFARCLIPPLANEMIN;

        m_ModelViewMatrix = new List<Double>();
        m_ProjectionMatrix = new List<Double>();
        m_inverseModelMatrix = new List<Double>();
        m_inverseProjMatrix = new List<Double>();

        // Zero-filled to 16 entries so that index-based writers such as identity can assign m[0]
        // to m[15] without adding elements.
        for (int i = 0; i < 16; i++)
        {
            m_ModelViewMatrix.Add(0.0f);
            m_ProjectionMatrix.Add(0.0f);
            m_inverseModelMatrix.Add(0.0f);
            m_inverseProjMatrix.Add(0.0f);
        }
        m_Viewport = new List<Int32>();
        m_Viewport.Add(0);
        m_Viewport.Add(0);
        m_Viewport.Add(0);
        m_Viewport.Add(0);
    }
    /// <summary>
    /// Leaves every field at its default, so the matrix lists are null and no frustum is set.
    /// </summary>
    public GLCamera()
    {
    }

    /// <summary>
    /// Computed on the first read while unset and then cached; assigning null makes the next read
    /// compute it again. The cast to object compares references directly, bypassing any == operator
    /// Vector3 defines.
    /// </summary>
    public Vector3 WorldPosition
    {
        get
        {
            if((object)m_worldPosition == null){
            m_worldPosition = CalcWorldPosition();
            return m_worldPosition;
            }
            else
                return m_worldPosition;

        }
        set { this.m_worldPosition = value; }
    }

    /// <summary>
    /// Packs the pan offsets and the zoom as X, Y and Z; Z is the zoom distance, not a world
    /// coordinate.
    /// </summary>
    public Vector3 Position
    {
        get { return new Vector3(this.xpos, this.ypos, this.camzoom); }
        set
        {
            this.xpos = value.X;
            this.ypos = value.Y;
            this.camzoom = value.Z;
        }
    }
    
    public Vector3 Rotation
    {
        get { return new Vector3(this.xrot, this.yrot, this.zrot); }
        set
        {
            this.xrot = value.X;
            this.yrot = value.Y;
            this.zrot = value.Z;
        }
    }
    public float PerspectiveScale
    {
        get { return this.perspScale; }
        set { this.perspScale = value; }
    }
    public float PerspectiveViewScale
    {
        get { return this.perspViewScale; }
        set { this.perspViewScale = value; }
    }


    /// <summary>
    /// Builds a 45-degree vertical field of view at a near distance of 0.1: top = tan(22.5°) * 0.1
    /// ≈ 0.0414 and bottom is its negative. The 0.1 matches the fixed near value glFrustum receives
    /// in SetProjectionPersp3D.
    /// </summary>
    public void SetPerspFustrum()
    {
        double fFov = 45.0;
        zNearClipPlane = Module1.PERSP_ZNEAR;
        zFarClipPlane = Module1.PERSP_ZFAR;
        topClipPlane = Math.Tan(fFov * 3.14159f / 360.0) * 0.1f;
        botClipPlane = -topClipPlane;
        UpdatePerspFustrum();
    }

    /// <summary>
    /// Widens left and right by the aspect ratio. Example: an 800x600 viewport with top 0.0414
    /// gives right ≈ 1.333 * 0.0414 ≈ 0.0552. The division is done in double, so a zero height
    /// yields infinity or NaN instead of an exception; Resize replaces zero with 1 first.
    /// </summary>
    public void UpdatePerspFustrum()
    {
        leftClipPlane = (double)(float)viewportWidth / (double)(float)viewportHeight * botClipPlane;
        rightClipPlane = (double)(float)viewportWidth / (double)(float)viewportHeight * topClipPlane;
    }
    public void SetOrthoFustrum()
    {
        zNearClipPlane = Module1.ORTHO_ZNEAR;
        zFarClipPlane = Module1.ORTHO_ZFAR;

        UpdateOrthoFustrum();
    }

    /// <summary>
    /// Centres the box on the pan offsets, with half-height camzoom and half-width camzoom times
    /// the aspect ratio. Example: camzoom 10, ypos 2, xpos 3 and 800x600 give top 12, bottom -8,
    /// right 13.33 - 3 = 10.33 and left -13.33 - 3 = -16.33.
    /// </summary>
    public void UpdateOrthoFustrum()
    {
        topClipPlane = camzoom + ypos;
        botClipPlane = -camzoom + ypos;
        rightClipPlane = (double)(float)viewportWidth / (double)(float)viewportHeight * camzoom - xpos;
        leftClipPlane = (double)(float)viewportWidth / (double)(float)viewportHeight * -camzoom - xpos;
    }

    /// <summary>
    /// Switching the projection rebuilds the frustum and replaces near and far with that mode's
    /// constants; reads still go to the base getter.
    /// </summary>
    public override ViewportProjection Projection
    {
        set
        {
            m_Projection = (ViewportProjection)value;
            if (m_Projection == ViewportProjection.Perspective)
            {
                SetPerspFustrum();
            }
            else
            {
                SetOrthoFustrum();
            }
        }
    }

    /// <summary>
    /// A zero height becomes 1 before the viewport call and the aspect division. Only the frustum
    /// values are updated here; the GL projection matrix changes on the next ApplyViewProjection.
    /// </summary>
    public void Resize(int w, int h)
    {
        viewportWidth = w;
        viewportHeight = h;
        if (viewportHeight == 0)
        {
            viewportHeight = 1;
        }
        Module1.glViewport(0, 0, (int)viewportWidth, (int)viewportHeight);

        if (m_Projection == ViewportProjection.Perspective)
        {
            UpdatePerspFustrum();
        }
        else
        {
            UpdateOrthoFustrum();
        }
    }

    /// <summary>
    /// Restores the constructor's starting values but keeps m_Projection and the matrix lists. In
    /// perspective mode xrot is then set to 3 degrees, which tilts the initial view slightly.
    /// </summary>
    public override void Reset(int width, int height)
    {
        worldScale = Module1.WORLDSCALE;
        viewportWidth = width;
        viewportHeight = height;
        xpos = 0.0f;
        ypos = 0.0f;
        camzoom = Module1.CAMZOOMINITIAL;
        xrot = 0.0f;
        yrot = 0.0f;
        zrot = 0.0f;

        topClipPlane = camzoom + ypos;
        botClipPlane = -camzoom + ypos;

        zNearClipPlane = -200.0f;
        zFarClipPlane = 1000.0f;

        m_lastMouseY = -1;
        m_lastMouseX = -1;
        rotateVelocity = Module1.ROTATEVELOCITYINIT;

        Module1.glMatrixMode((UInt32)Module1.GLMATRIXMODE.GL_MODELVIEW);

        if (m_Projection == ViewportProjection.Orthographic)
        {
            SetOrthoFustrum();
        }
        else
        {
            xrot = 3.0f;
            SetPerspFustrum();
        }

    }

    public override void ResetPosition()
    {
    }

    public override void ResetProjection()
    {
    }

    public override void ZoomExtents(float a, float b)
    {
    }

    /// <summary>
    /// While brotate is true, each call adds (current - previous) * rotateVelocity to the angles:
    /// mouse Y drives rotation about X and mouse X rotation about Y. Example: rotateVelocity 0.5
    /// and Y moving from 100 to 110 add 5 degrees to xrot. The first call of a drag only stores the
    /// position.
    /// </summary>
    public override void RotateView(bool brotate, int XmouseMovement, int YmouseMovement)
    {
        if (brotate == true)
        {
            if (m_lastMouseY != -1)
            {
                xrot = xrot + (float)((YmouseMovement - m_lastMouseY) * rotateVelocity);
                yrot = yrot + (float)((XmouseMovement - m_lastMouseX) * rotateVelocity);

                // Orthographic vertical bounds are recomputed from zoom and pan; the rotation
                // itself does not change them.
                if (m_Projection == ViewportProjection.Orthographic)
                {
                    topClipPlane = camzoom + ypos;
                    botClipPlane = -camzoom + ypos;
                }
            }
            m_lastMouseY = YmouseMovement;
            m_lastMouseX = XmouseMovement;
        }
        else
        {
            // Releasing the button clears both previous coordinates, so the next drag does not
            // jump by the distance moved while released.
            m_lastMouseY = -1;
            m_lastMouseX = -1;
        }
    }

    /// <summary>
    /// Uses only the vertical mouse delta. Perspective zoom is scaled by worldScale * perspScale
    /// and moves the far plane to 1000 + 2 * camzoom; orthographic zoom resizes the box through
    /// UpdateOrthoFustrum. Example: worldScale 0.1, perspScale 20 and a delta of 5 in perspective
    /// add 10 to camzoom.
    /// </summary>
    public override void ZoomView(bool bzoom, int YmouseMovement)
    {
        if (bzoom == true)
        {
            if (m_lastMouseY != -1)
            {
                if (this.m_Projection == ViewportProjection.Perspective)
                {
                    camzoom = (float)(camzoom + ((YmouseMovement - m_lastMouseY) * worldScale * perspScale));
                    zFarClipPlane = 1000 + camzoom + camzoom;
                }
                else
                {
                    camzoom = (float)(camzoom + ((YmouseMovement - m_lastMouseY) * worldScale));

                    UpdateOrthoFustrum();
                }
            }
            // Only Y is tracked here, so m_lastMouseX keeps whatever value a rotate or pan left in
            // it.
            m_lastMouseY = YmouseMovement;
        }
        else
        {
            m_lastMouseY = -1;
        }
    }
    /// <summary>
    /// Gated on m_lastMouseX but uses both previous coordinates. Each delta is damped by 0.35 and
    /// scaled by worldScale, and also by perspScale in perspective. Example: orthographic mode with
    /// worldScale 1 and an X delta of 20 moves xpos by 7.
    /// </summary>
    public override void PanView(bool bpan, int XmouseMovement, int YmouseMovement)
    {
        bool a = true;
        if (bpan == a)
        {
            if (m_lastMouseX != -1)
            {
                // Perspective panning takes effect only through the translation in ApplyMovement;
                // orthographic panning also shifts the box bounds through UpdateOrthoFustrum.
                if (m_Projection == ViewportProjection.Perspective)
                {
                    xpos = (float)(xpos + ((XmouseMovement - m_lastMouseX) * worldScale * 0.35f * perspScale));
                    ypos = (float)(ypos + ((YmouseMovement - m_lastMouseY) * worldScale * 0.35f * perspScale));
                  }
                else
                {
                    xpos = (float)(xpos + ((XmouseMovement - m_lastMouseX) * 0.35f * worldScale));
                    ypos = (float)(ypos + ((YmouseMovement - m_lastMouseY) * 0.35f * worldScale));
                    UpdateOrthoFustrum();
                }
            }
            m_lastMouseX = XmouseMovement;
            m_lastMouseY = YmouseMovement;
        }
        else
        {
            m_lastMouseY = -1;
            m_lastMouseX = -1;
        }
    }

    public override void UpdateOrthoNearFarClipPlanes(float scale)
    {
        base.UpdateOrthoNearFarClipPlanes(scale);
    }
    /// <summary>
    /// The order matters: both projection setters end with GL_MODELVIEW active and identity loaded,
    /// so the translate and rotate calls that follow build a fresh view. If m_Projection matches
    /// neither branch, no projection is loaded and the modelview is not reset before the
    /// translation.
    /// </summary>
    public override void ApplyViewProjection(int width, int height)
    {
        if (m_Projection == ViewportProjection.Orthographic)
        {
            SetProjectionOrtho3D();
        }
        else if (m_Projection == ViewportProjection.Perspective)
        {
            SetProjectionPersp3D();
        }
        CalcWorldScaleOrtho(width, height);
        ApplyMovement();
        ApplyRotation();

        //Store View and Projection Matricies for later use
		StoreMatrices();
    }

    /// <summary>
    /// Ignores its three arguments and translates only by the zoom distance along -Z.
    /// </summary>
    public void ApplyZoomlessMovement(float x, float y, float z)
    {
        Module1.glTranslatef(-0.0f, -0.0f, -this.camzoom);
    }

    /// <summary>
    /// Translates by pan only; y is negated, as in ApplyMovement, so a positive ypos moves the
    /// scene down.
    /// </summary>
    public void ApplyXYMovement()
    {
        Module1.glTranslatef(xpos, -ypos, 0.0f);
    }
    /// <summary>
    /// OpenGL post-multiplies, so issuing X, then Y, then Z means each vertex is rotated about Z
    /// first, then Y, then X.
    /// </summary>
    public override void ApplyRotation()
    {
        Module1.glRotatef(xrot, 1.0f, 0.0f, 0.0f);
        Module1.glRotatef(yrot, 0.0f, 1.0f, 0.0f);
        Module1.glRotatef(zrot, 0.0f, 0.0f, 1.0f);
    }
    /// <summary>
    /// Runs before ApplyRotation in ApplyViewProjection, so the scene is rotated about its own
    /// origin and then moved right by xpos, down by ypos and away by camzoom.
    /// </summary>
    public override void ApplyMovement()
    {
        Module1.glTranslatef((float)xpos, (float)-ypos, (float)-camzoom);
    }

    /// <summary>
    /// Ignores zNearClipPlane and always passes 0.1 as the near distance, the same distance
    /// SetPerspFustrum used to size top and bottom.
    /// </summary>
    public void SetProjectionPersp3D()
    {
        Module1.glMatrixMode((uint)Module1.GLMATRIXMODE.GL_PROJECTION);
        Module1.glLoadIdentity();              // Reset the projection matrix
        Module1.glFrustum(leftClipPlane, rightClipPlane, botClipPlane, topClipPlane, 0.1f, zFarClipPlane);

        Module1.glMatrixMode((uint)Module1.GLMATRIXMODE.GL_MODELVIEW);
        Module1.glLoadIdentity();
    }

    /// <summary>
    /// Uses the stored near and far values directly, which the orthographic constants set through
    /// SetOrthoFustrum.
    /// </summary>
    public void SetProjectionOrtho3D()
    {
        Module1.glMatrixMode((uint)Module1.GLMATRIXMODE.GL_PROJECTION);

        Module1.glLoadIdentity();
        Module1.glOrtho(leftClipPlane, rightClipPlane, botClipPlane, topClipPlane, zNearClipPlane, zFarClipPlane);

        Module1.glMatrixMode((uint)Module1.GLMATRIXMODE.GL_MODELVIEW);
        Module1.glLoadIdentity();
    }

    /// <summary>
    /// Matrix setup identical to SetProjectionOrtho3D; width and height are not used.
    /// </summary>
    public override void ApplyOrthoProjection(int width, int height)
    {
        Module1.glMatrixMode((uint)Module1.GLMATRIXMODE.GL_PROJECTION);
        Module1.glLoadIdentity();
        Module1.glOrtho(leftClipPlane, rightClipPlane, botClipPlane, topClipPlane, zNearClipPlane, zFarClipPlane);

        Module1.glMatrixMode((uint)Module1.GLMATRIXMODE.GL_MODELVIEW);
        Module1.glLoadIdentity();
    }
    /// <summary>
    /// Stores 1 in place of a zero viewportHeight for later aspect calculations; the frustum sent
    /// uses the left, right, top and bottom values computed earlier.
    /// </summary>
    public override void ApplyPerspProjection(int width, int height)
    {
        if (height == 0)
        {
            height = 1;
        }
        if (viewportHeight == 0)
        {
            viewportHeight = 1;
        }

        Module1.glMatrixMode((uint)Module1.GLMATRIXMODE.GL_PROJECTION);
        Module1.glLoadIdentity();              // Reset the projection matrix
        Module1.glFrustum(leftClipPlane, rightClipPlane, botClipPlane, topClipPlane, 0.1f, zFarClipPlane);

        Module1.glMatrixMode((uint)Module1.GLMATRIXMODE.GL_MODELVIEW);
        Module1.glLoadIdentity();
    }
    /// <summary>
    /// Indexes up to 15, so m must already hold at least 16 entries or the List indexer throws
    /// ArgumentOutOfRangeException; the lists from the parameterless constructor are null.
    /// </summary>
    public override void identity(List<Double> m)
    {
        m[0] = 1.0f;
        m[4] = 0.0f;
        m[8] = 0.0f;
        m[12] = 0.0f;

        m[1] = 0.0f;
        m[5] = 1.0f;
        m[9] = 0.0f;
        m[13] = 0.0f;

        m[2] = 0.0f;
        m[6] = 0.0f;
        m[10] = 1.0f;
        m[14] = 0.0f;

        m[3] = 0.0f;
        m[7] = 0.0f;
        m[11] = 0.0f;
        m[15] = 1.0f;
    }
    /// <summary>
    /// Draws unit axes at the current modelview origin, X red and Y blue. Each line strip returns
    /// to the tip twice, giving two triangular arrowheads in perpendicular planes. The current
    /// colour is left green afterwards.
    /// </summary>
    public override void DrawAxes()
    {
        // red axis x:
        Module1.glColor3f(1.0f, 0.0f, 0.0f);
        Module1.glBegin((uint)Module1.GLMETA.GL_LINE_STRIP);
        Module1.glVertex3f(0.0f, 0.0f, 0.0f);    // start of x-axis
        Module1.glVertex3f(1.0f, 0.0f, 0.0f);    // end of x-axis
        Module1.glVertex3f(0.75f, 0.25f, 0.0f);    // part of the arrow
        Module1.glVertex3f(0.75f, -0.25f, 0.0f);    // part of the arrow
        Module1.glVertex3f(1.0f, 0.0f, 0.0f);    // end of x-axis
        Module1.glVertex3f(0.75f, 0.0f, 0.25f);    // part of the arrow
        Module1.glVertex3f(0.75f, 0.0f, -0.25f);    // part of the arrow
        Module1.glVertex3f(1.0f, 0.0f, 0.0f);    // end of x-axis
        Module1.glEnd();
        // blue axis y:
        Module1.glColor3f(0.0f, 0.0f, 1.0f);
        Module1.glBegin((uint)Module1.GLMETA.GL_LINE_STRIP);
        Module1.glVertex3f(0.0f, 0.0f, 0.0f);    // start of y-axis
        Module1.glVertex3f(0.0f, 1.0f, 0.0f);    // end of y-axis
        Module1.glVertex3f(0.0f, 0.75f, 0.25f);    // part of the arrow
        Module1.glVertex3f(0.0f, 0.75f, -0.25f);    // part of the arrow
        Module1.glVertex3f(0.0f, 1.0f, 0.0f);    // end of y-axis
        Module1.glVertex3f(0.25f, 0.75f, 0.0f);    // part of the arrow
        Module1.glVertex3f(-0.25f, 0.75f, 0.0f);    // part of the arrow
        Module1.glVertex3f(0.0f, 1.0f, 0.0f);    // end of y-axis
        Module1.glEnd();
        // Z axis in green, drawn with the same arrowhead pattern.
        Module1.glColor3f(0.0f, 1.0f, 0.0f);
        Module1.glBegin((uint)Module1.GLMETA.GL_LINE_STRIP);
        Module1.glVertex3f(0.0f, 0.0f, 0.0f);    // start of z-axis
        Module1.glVertex3f(0.0f, 0.0f, 1.0f);    // end of z-axis
        Module1.glVertex3f(0.25f, 0.0f, 0.75f);    // part of the arrow
        Module1.glVertex3f(-0.25f, 0.0f, 0.75f);    // part of the arrow
        Module1.glVertex3f(0.0f, 0.0f, 1.0f);    // end of z-axis
        Module1.glVertex3f(0.0f, 0.25f, 0.75f);    // part of the arrow
        Module1.glVertex3f(0.0f, -0.25f, 0.75f);    // part of the arrow
        Module1.glVertex3f(0.0f, 0.0f, 1.0f);    // end of z-axis
        Module1.glEnd();
    }

    /// <summary>
    /// Returns a new zero vector regardless of camera state.
    /// </summary>
    public Vector3 CalcWorldPosition()
    {
        Vector3 v = null;
        v = Vector3.Zero();
        Vector3 r = v;
        return r;
    }

    /// <summary>
    /// Moves to (-xpos, ypos, camzoom), rotates there and moves back, so the rotation pivots about
    /// that point. Once ApplyMovement's translation is in the modelview, that point is the eye.
    /// </summary>
    public override void SelfRotate()
    {
        Module1.glTranslatef(-xpos, ypos, camzoom);
        Module1.glRotatef(xrot, 1.0f, 0.0f, 0.0f);
        Module1.glRotatef(yrot, 0.0f, 1.0f, 0.0f);
        Module1.glRotatef(zrot, 0.0f, 0.0f, 1.0f);
        Module1.glTranslatef(xpos, -ypos, -camzoom);
    }
    
    /// <summary>
    /// Draws a camera glyph around v1: a blue point, a red line one unit along +Z, a yellow unit
    /// square at the near plane with a half-size square behind it whose corners join the origin
    /// like a lens, and a red box reaching one unit along +Z. Point size 3 and line width 1 stay
    /// set afterwards.
    /// </summary>
    public override void DrawCamMesh()
    {
        Vertex v1 = null;
        v1 = new Vertex(0, 0, 0);

        unsafe
        {
            Module1.glPointSize(3.0f);
            Module1.glBegin((uint)Module1.GLMETA.GL_POINTS);
            Module1.glColor3f(0.0f, 0.0f, 1.0f);
            Module1.glVertex3fv(v1.PosXYZ);
            Module1.glEnd();

            Module1.glBegin((uint)Module1.GLMETA.GL_LINES);
            Module1.glColor3f(1.0f, 0.0f, 0.0f);
            Module1.glVertex3f(v1.position.X, v1.position.Y, v1.position.Z);
            Module1.glVertex3f(v1.position.X, v1.position.Y, v1.position.Z + 1.0f);
            Module1.glEnd();


            float cl, cr, ct, cb, cn, cf;
            cl = (float)v1.position.X - 0.5f;                     // Left clipping plane (as a point value)
            cr = (float)v1.position.X + 0.5f;                     // Right clipping plane (as a point value)
            ct = (float)v1.position.Y - 0.5f;                     // Top clipping plane (as a point value)
            cb = (float)v1.position.Y + 0.5f;                     // Bottom clipping plane (as a point value)
            cn = v1.position.Z;                          // Near clipping plane (as a point value)
            cf = v1.position.Z + 1.0f;                          // Far clipping plane (as a point value)

            Module1.glLineWidth(1.0f);
            Module1.glColor3f(1.0f, 1.0f, 0.0f);
            Module1.glBegin((uint)Module1.GLMETA.GL_LINE_LOOP);
            Module1.glVertex3f(cl, ct, cn);
            Module1.glVertex3f(cr, ct, cn);
            Module1.glVertex3f(cr, cb, cn);
            Module1.glVertex3f(cl, cb, cn);
            Module1.glEnd();

            // The back square lies half a unit behind the near square and scales the corner values
            // by 0.5 about the origin, not about v1.
            float newZ = cn - 0.5f;
            Module1.glBegin((uint)Module1.GLMETA.GL_LINE_LOOP);
            Module1.glVertex3f((float)(cl * 0.5f), (float)(ct * 0.5f), newZ);
            Module1.glVertex3f((float)(cr * 0.5f), (float)(ct * 0.5f), newZ);
            Module1.glVertex3f((float)(cr * 0.5f), (float)(cb * 0.5f), newZ);
            Module1.glVertex3f((float)(cl * 0.5f), (float)(cb * 0.5f), newZ);
            Module1.glEnd();

            // Each pair of vertices joins one back-square corner to the origin, forming a pyramid.
            Module1.glBegin((uint)Module1.GLMETA.GL_LINES);
            Module1.glVertex3f((float)(cl * 0.5f), (float)(ct * 0.5f), newZ);
            Module1.glVertex3f((float)0, (float)0, (float)cn);
            Module1.glVertex3f((float)(cr * 0.5f), (float)(ct * 0.5f), newZ);
            Module1.glVertex3f((float)0, (float)0, (float)cn);
            Module1.glVertex3f((float)(cr * 0.5f), (float)(cb * 0.5f), newZ);
            Module1.glVertex3f((float)0, (float)0, (float)cn);
            Module1.glVertex3f((float)(cl * 0.5f), (float)(cb * 0.5f), newZ);
            Module1.glVertex3f((float)0, (float)0, (float)cn);
            Module1.glEnd();

            // Far square in red, followed by the four edges joining near and far corners into a
            // box.
            Module1.glColor3f(1.0f, 0.0f, 0.0f);
            Module1.glBegin((uint)Module1.GLMETA.GL_LINE_LOOP);
            Module1.glVertex3f(cl, ct, cf);
            Module1.glVertex3f(cr, ct, cf);
            Module1.glVertex3f(cr, cb, cf);
            Module1.glVertex3f(cl, cb, cf);
            Module1.glEnd();

            Module1.glBegin((uint)Module1.GLMETA.GL_LINES);
            Module1.glVertex3f(cl, ct, cn);
            Module1.glVertex3f(cl, ct, cf);
            Module1.glVertex3f(cl, cb, cn);
            Module1.glVertex3f(cl, cb, cf);
            Module1.glVertex3f(cr, ct, cn);
            Module1.glVertex3f(cr, ct, cf);
            Module1.glVertex3f(cr, cb, cn);
            Module1.glVertex3f(cr, cb, cf);
            Module1.glEnd();
        }
    }

    /// <summary>
    /// Returns a new zero vector regardless of camera state.
    /// </summary>
    public override Vector3 DrawPosition()
    {
        Vector3 v = null;
        v = (Vector3.Zero());

        return v;
    }

    public Vector3 DrawBillBoardPosition(float x, float y, float z)
    {
        Vector3 v = null;
        v = Vector3.Zero();
        return v;
    }

    /// <summary>
    /// Discards the result of DrawBillBoardPosition and makes no GL calls.
    /// </summary>
    public void ApplyBillboard()
    {
        DrawBillBoardPosition(0.0f, 0.0f, 0.0f);
    }

    /// <summary>
    /// Writes the 16 floats at m as a column-major rotation of theta degrees about (x, y, z), using
    /// the Rodrigues form: axis outer product + c * (identity - outer product) + s * the axis
    /// cross-product matrix. m must point to 16 writable floats. Example: theta 90 about (0,0,1)
    /// gives m[1] = 1 and m[4] = -1, which maps the X axis onto Y.
    /// </summary>
    public unsafe void buildRot(float theta, float x, float y, float z, float* m)
    {
        float c, s;
        float magnitude = x * x + y * y + z * z;

        c = (float)Math.Cos(theta * 3.14159265 / 180.0);
        s = (float)Math.Sin(theta * 3.14159265 / 180.0);
        // A zero axis skips normalisation; every axis term is then zero, and the upper 3x3 block
        // keeps only c on its diagonal.
        if (magnitude > 0.0f)
        {
            magnitude = (float)(1.0 / Math.Sqrt(magnitude));
            x = (float)(x * magnitude);
            y = (float)(y * magnitude);
            z = (float)(z * magnitude);
        }
        *m = 1.0f;
        *(m + 1) = 0.0f;
        *(m + 2) = 0.0f;
        *(m + 3) = 0.0f;
        *(m + 4) = 0.0f;
        *(m + 5) = 1.0f;
        *(m + 6) = 0.0f;
        *(m + 7) = 0.0f;
        *(m + 8) = 0.0f;
        *(m + 9) = 0.0f;
        *(m + 10) = 1.0f;
        *(m + 11) = 0.0f;
        *(m + 12) = 0.0f;
        *(m + 13) = 0.0f;
        *(m + 14) = 0.0f;
        *(m + 15) = 1.0f;

        *m = (float)(x * x + c * (1.0 - x * x) + s * 0.0);
        *(m + 4) = (float)(x * y + c * (0.0 - x * y) + s * (-z));
        *(m + 8) = (float)(x * z + c * (0.0 - x * z) + s * (y));

        *(m + 1) = (float)(y * x + c * (0.0 - y * x) + s * (z));
        *(m + 5) = (float)(y * y + c * (1.0 - y * y) + s * 0.0);
        *(m + 9) = (float)(y * z + c * (0.0 - y * z) + s * (-x));

        *(m + 2) = (float)(z * x + c * (0.0 - z * x) + s * (-y));
        *(m + 6) = (float)(z * y + c * (0.0 - z * y) + s * (x));
        *(m + 10) = (float)(z * z + c * (1.0 - z * z) + s * 0.0);
    }
}
