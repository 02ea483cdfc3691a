/*
 * Declares the view constants, shared static draw settings, GL enum values and P/Invoke entry
 * points into user32, gdi32, opengl32 and glu32 that the viewer draws with. A window is bound to
 * GL through GetDC, ChoosePixelFormat and SetPixelFormat, followed by wglCreateContext and
 * wglMakeCurrent. wglGetProcAddress resolves extension functions only once a context is current.
 * The static fields hold state shared by all callers.
 */
using System;
using System.Runtime.InteropServices;

// Module1: the GL, GLU and Win32 (GL binding) declarations, constants and settings its callers use
// beside those in Module1.cs.
public partial class Module1 {

	/* Camera and viewport settings: a unit-sized model fills the first view. */
	public const float WORLDSCALE = 0.01f;
	public const float CAMZOOMINITIAL = 2.0f;
	public const float ROTATEVELOCITYINIT = 0.5f;
	/// <summary>
	/// The near-plane limits are negative and the far-plane limits positive, with matching
	/// magnitudes of 10 and 10000.
	/// </summary>
	public const double ZNEARCLIPPLANEMAX = -10000.0;
	public const double ZNEARCLIPPLANEMIN = -10.0;
	public const double ZFARCLIPPLANEMAX = 10000.0;
	public const double ZFARCLIPPLANEMIN = 10.0;
	/// <summary>
	/// glFrustum requires 0 &lt; zNear &lt; zFar, so PERSP_ZNEAR must stay positive. Depth
	/// precision falls as far/near grows, and here that ratio is 1000 / 0.1 = 10000.
	/// </summary>
	public const double PERSP_ZNEAR = 0.1;
	public const double PERSP_ZFAR = 1000.0;
	/// <summary>
	/// glOrtho accepts a negative near plane, so geometry up to 200 units behind the eye is still
	/// kept in the view volume.
	/// </summary>
	public const double ORTHO_ZNEAR = -200.0;
	public const double ORTHO_ZFAR = 1000.0;
	public static float GadgetAxisLength = 1.0f;					// default transform gadget axis length

	public static bool IS_VERTEX_BUFFER_SUPPORTED = false;	// set by gldemoengine.InitialiseGLCAPS
	public static int MaterialNameCounter = 0;						// material name counter
	public static int MeshNameCounter = 0;						// mesh name counter
	/// <summary>
	/// Being static, this one flag set is shared by every view and model.
	/// </summary>
	public static GLModelTypes m_GLDrawMode;

	/// <summary>
	/// Math.Abs throws OverflowException for int.MinValue, because its magnitude does not fit in an
	/// int.
	/// </summary>
	public static int abs(int v) { return Math.Abs(v); }

	/* GL constants */
	public const uint GL_POINTS = 0x0000;
	/// <summary>
	/// These values match the OpenGL 1.1 header. Several are repeated in the enums below, and both
	/// copies must stay equal.
	/// </summary>
	public const uint GL_LINES = 0x0001;
	public const uint GL_LINE_LOOP = 0x0002;
	public const uint GL_QUADS = 0x0007;
	/// <summary>
	/// The three buffer bits are single bits, so they combine into one glClear mask. For example,
	/// GL_COLOR_BUFFER_BIT | GL_DEPTH_BUFFER_BIT is 0x4100.
	/// </summary>
	public const uint GL_DEPTH_BUFFER_BIT = 0x0100;
	public const uint GL_STENCIL_BUFFER_BIT = 0x0400;
	public const uint GL_COLOR_BUFFER_BIT = 0x4000;
	public const uint GL_SRC_ALPHA = 0x0302;
	public const uint GL_ONE_MINUS_SRC_ALPHA = 0x0303;
	public const uint GL_FRONT_AND_BACK = 0x0408;
	public const uint GL_LINE_SMOOTH = 0x0B20;
	public const uint GL_LIGHTING = 0x0B50;
	public const uint GL_LIGHT_MODEL_TWO_SIDE = 0x0B52;
	public const uint GL_COLOR_MATERIAL = 0x0B57;
	public const uint GL_DEPTH_TEST = 0x0B71;
	public const uint GL_BLEND = 0x0BE2;
	public const uint GL_TEXTURE_2D = 0x0DE1;
	public const uint GL_FILL = 0x1B02;
	public const uint GL_SMOOTH = 0x1D01;
	public const uint GL_EXTENSIONS = 0x1F03;
	public const uint GL_POLYGON_OFFSET_FILL = 0x8037;
	public const uint GL_MODELVIEW = 0x1700;
	public const uint GL_PROJECTION = 0x1701;

	/// <summary>
	/// Typed copies of the constants above. Passing one to an import that takes uint needs a cast,
	/// such as (uint)EnableCap.GL_LIGHTING.
	/// </summary>
	public enum GLMATRIXMODE : uint { GL_MODELVIEW = 0x1700, GL_PROJECTION = 0x1701 }
	public enum GLMETA : uint { GL_POINTS = 0, GL_LINES = 1, GL_LINE_LOOP = 2, GL_LINE_STRIP = 3 }
	public enum GLLIGHT : uint { GL_AMBIENT = 0x1200, GL_DIFFUSE = 0x1201, GL_SPECULAR = 0x1202, GL_POSITION = 0x1203 }
	public enum EnableCap : uint { GL_LIGHTING = 0x0B50, GL_TEXTURE_2D = 0x0DE1, GL_COLOR_MATERIAL = 0x0B57, GL_DITHER = 0x0BD0, GL_BLEND = 0x0BE2, GL_CULL_FACE = 0x0B44, GL_DEPTH_TEST = 0x0B71 }
	public enum PrimitiveType : uint { GL_POINTS = 0, GL_LINES = 1, GL_LINE_LOOP = 2, GL_TRIANGLES = 4 }
	public enum BlendEffect : uint { GL_SRC_ALPHA = 0x0302, GL_ONE_MINUS_SRC_ALPHA = 0x0303 }
	public enum CullFaceMode : uint { GL_FRONT = 0x0404, GL_BACK = 0x0405 }
	public enum PolyMode : uint { GL_FRONT_AND_BACK = 0x0408 }
	public enum PolygonMode : uint { GL_FILL = 0x1B02 }
	public enum GLUquadricFlags : uint { GLU_SILHOUETTE = 100013 }

	// Model drawing flags; the same bits as SceneRenderMode and the render-mode tests in mesh.cs.
	[Flags]
	public enum GLModelTypes : uint {
		/// <summary>
		/// Each member is a single bit, so modes combine. For example, GLM_Wireframe |
		/// GLM_SmoothShaded is 6, and a mask test reads each bit back. No member uses 32, 64 or
		/// 0x100 to 0x2000.
		/// </summary>
		GLM_Points = 1, GLM_Wireframe = 2, GLM_SmoothShaded = 4, GLM_BoundingBox = 8, GLM_Skeleton = 16,
		GLM_AtchPts = 128, GLM_PickModeModel = 0x4000, GLM_PickModeMesh = 0x8000, GLM_GLVBOMIM = 0x10000
	}

	/* Win32: binding GL to a window */
	[DllImport("user32")] public extern static unsafe HDC__* GetDC(HWND__* hWnd);
	/// <summary>
	/// Every GetDC must be matched by a ReleaseDC on the same window.
	/// </summary>
	[DllImport("user32")] public extern static unsafe int ReleaseDC(HWND__* hWnd, HDC__* hdc);
	/// <summary>
	/// ChoosePixelFormat returns the closest format index, or 0 on failure. A window's pixel format
	/// can be set only once.
	/// </summary>
	[DllImport("gdi32")] public extern static unsafe int ChoosePixelFormat(HDC__* hdc, PIXELFORMATDESCRIPTOR* ppfd);
	[DllImport("gdi32")] public extern static unsafe int SetPixelFormat(HDC__* hdc, int format, PIXELFORMATDESCRIPTOR* ppfd);
	[DllImport("gdi32")] public extern static unsafe int SwapBuffers(HDC__* hdc);
	/// <summary>
	/// wglCreateContext returns null on failure. gl calls take effect on a thread only after
	/// wglMakeCurrent makes the context current there.
	/// </summary>
	[DllImport("opengl32")] public extern static unsafe HGLRC__* wglCreateContext(HDC__* hdc);
	[DllImport("opengl32")] public extern static unsafe int wglMakeCurrent(HDC__* hdc, HGLRC__* hglrc);
	[DllImport("opengl32")] public extern static unsafe int wglDeleteContext(HGLRC__* hglrc);
	/// <summary>
	/// The name is marshalled as an ANSI string by default, which matches what the function
	/// expects. The returned pointer is valid for the current context.
	/// </summary>
	[DllImport("opengl32")] public extern static IntPtr wglGetProcAddress(string name);

	/* OpenGL 1.1 */
	[DllImport("opengl32")] public extern static void glClear(uint mask);
	[DllImport("opengl32")] public extern static void glClearColor(float r, float g, float b, float a);
	[DllImport("opengl32")] public extern static void glClearDepth(double depth);
	[DllImport("opengl32")] public extern static void glViewport(int x, int y, int width, int height);
	[DllImport("opengl32")] public extern static void glMatrixMode(uint mode);
	[DllImport("opengl32")] public extern static void glLoadIdentity();
	[DllImport("opengl32")] public extern static void glOrtho(double left, double right, double bottom, double top, double zNear, double zFar);
	[DllImport("opengl32")] public extern static void glFrustum(double left, double right, double bottom, double top, double zNear, double zFar);
	[DllImport("opengl32")] public extern static void glTranslated(double x, double y, double z);
	[DllImport("opengl32")] public extern static void glScalef(float x, float y, float z);
	[DllImport("opengl32")] public extern static void glVertex2i(int x, int y);
	[DllImport("opengl32")] public extern static void glLoadName(uint name);
	/// <summary>
	/// For GL_POSITION, GL_AMBIENT, GL_DIFFUSE and GL_SPECULAR, param must hold four floats.
	/// </summary>
	[DllImport("opengl32")] public extern static void glLightfv(uint light, uint pname, float[] param);
	[DllImport("opengl32")] public extern static void glLightModeli(uint pname, int param);
	[DllImport("opengl32")] public extern static void glPolygonOffset(float factor, float units);
	[DllImport("opengl32")] public extern static void glReadBuffer(uint mode);
	/// <summary>
	/// pixels must hold width × height × bytes per pixel. For example, a 4x4 RGBA unsigned-byte
	/// read needs 64 bytes.
	/// </summary>
	[DllImport("opengl32")] public extern static unsafe void glReadPixels(int x, int y, int width, int height, uint format, uint type, void* pixels);
	/// <summary>
	/// The array receives as many values as pname yields, such as 16 doubles for a matrix or 4 ints
	/// for GL_VIEWPORT, so it must be at least that large.
	/// </summary>
	[DllImport("opengl32")] public extern static void glGetDoublev(uint pname, double[] param);
	[DllImport("opengl32")] public extern static void glGetIntegerv(uint pname, int[] param);
	[DllImport("opengl32")] public extern static unsafe void glTexImage2D(uint target, int level, int internalformat, int width, int height, int border, uint format, uint type, void* pixels);
	[DllImport("opengl32")] public extern static unsafe void glGetTexImage(uint target, int level, uint format, uint type, void* pixels);
	/// <summary>
	/// Returns the first of range consecutive display-list names, or 0 on failure.
	/// </summary>
	[DllImport("opengl32")] public extern static uint glGenLists(int range);
	[DllImport("opengl32")] public extern static void glNewList(uint list, uint mode);
	[DllImport("opengl32")] public extern static void glEndList();
	/// <summary>
	/// gluProject and gluUnProject take the 16-element matrices and 4-element viewport read back
	/// with glGetDoublev and glGetIntegerv. Each returns 1 on success.
	/// </summary>
	[DllImport("glu32")] public extern static int gluProject(double objX, double objY, double objZ, double[] model, double[] proj, int[] view, out double winX, out double winY, out double winZ);
	[DllImport("glu32")] public extern static unsafe void gluDeleteQuadric(GLUquadric* quad);
	[DllImport("glu32")] public extern static int gluUnProject(double winX, double winY, double winZ, double[] model, double[] proj, int[] view, out double objX, out double objY, out double objZ);
}
