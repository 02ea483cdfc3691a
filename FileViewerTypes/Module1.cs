/*
 * Declares more native entry points from opengl32, glu32, gdi32 and the C runtime, and implements
 * vector, quaternion and trackball helpers that work in place on unmanaged structs through
 * pointers. Many helpers write their result through a pointer argument and return that pointer, so
 * calls can be chained. Float math goes through float overloads that widen to double, call the C
 * runtime sin, cos, asin or sqrt, and narrow the result back. Callers own every struct passed in,
 * and only malloc allocates.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using System.Runtime.ConstrainedExecution;

public partial class Module1 {


	/// <summary>
	/// SetLastError = true lets Marshal.GetLastWin32Error read the error the call left.
	/// SuppressUnmanagedCodeSecurity skips the security stack walk on each call. wglGetCurrentDC
	/// returns null when no context is current on the calling thread.
	/// </summary>
	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "wglGetCurrentDC", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe HDC__ * wglGetCurrentDC();

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glEnable", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glEnable(uint p0);

	/// <summary>
	/// The returned string belongs to GL and must not be freed. For GL_EXTENSIONS it is a
	/// space-separated list of extension names.
	/// </summary>
	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glGetString", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe byte * glGetString(uint p0);

	/// <summary>
	/// This is the C runtime strchr declared under another name, and the strchr wrapper below
	/// forwards to it. It returns null when the character is absent, and searching for 0 finds the
	/// terminator.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, EntryPoint = "strchr", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe sbyte * FindCharacter(sbyte * p0, int p1);

	/// <summary>
	/// Returns the first occurrence of p1 in p0, or null. A shorter name inside a longer one also
	/// matches, so "abc" is found in "xabcd".
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, EntryPoint = "strstr", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe sbyte* FindSubstring(sbyte* p0, sbyte * p1);

	/// <summary>
	/// The sign of the result comes from the first differing byte. Both strings must be
	/// null-terminated.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, EntryPoint = "strcmp", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int strcmp(sbyte * p0, sbyte * p1);

	/// <summary>
	/// Counts the bytes before the null terminator, so p0 must be terminated.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, EntryPoint = "strlen", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe uint strlen(sbyte * p0);

	/// <summary>
	/// p3 receives a pointer to the section's pixel memory. That memory is owned by the bitmap and
	/// released together with it.
	/// </summary>
	[DllImport("gdi32", CallingConvention = CallingConvention.StdCall, EntryPoint = "CreateDIBSection", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe HBITMAP__ * CreateDIBSection(HDC__ * p0, tagBITMAPINFO* p1, uint p2, void** p3, void * p4, uint p5);

	/// <summary>
	/// Copies p1 bytes from p2 into the bitmap and returns the number copied, or 0 on failure.
	/// </summary>
	[DllImport("gdi32", CallingConvention = CallingConvention.StdCall, EntryPoint = "SetBitmapBits", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int SetBitmapBits(HBITMAP__ * p0, uint p1, void * p2);
	/// <summary>
	/// Returns null when allocation fails. Blocks from it must be released with the free below, as
	/// MaterialMesh.ReleaseGLBuffersClientside does.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, EntryPoint = "malloc", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void * malloc(uint p0);
	/// <summary>
	/// Passing null to free does nothing.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, EntryPoint = "free", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void free(void * p0);
	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glCullFace", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glCullFace(uint p0);

	/// <summary>
	/// Takes a GL boolean: 0 turns depth writes off and 1 turns them on.
	/// </summary>
	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glDepthMask", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glDepthMask(byte p0);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glBlendFunc", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glBlendFunc(uint p0, uint p1);

	/// <summary>
	/// Returns 0 on success and a GLU error code otherwise. Images whose sides are not powers of
	/// two are scaled before the mipmap chain is built.
	/// </summary>
	[DllImport("glu32", CallingConvention = CallingConvention.StdCall, EntryPoint = "gluBuild2DMipmaps", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe int gluBuild2DMipmaps(uint p0, int p1, int p2, int p3, uint p4, uint p5, void * p6);
	/// <summary>
	/// Returns a GL boolean: 1 when the capability is on, 0 when it is off.
	/// </summary>
	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glIsEnabled", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static byte glIsEnabled(uint p0);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glColor3ub", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glColor3ub(byte p0, byte p1, byte p2);

	/// <summary>
	/// Draws p2 vertices from the enabled arrays, starting at index p1.
	/// </summary>
	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glDrawArrays", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glDrawArrays(uint p0, int p1, int p2);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glShadeModel", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glShadeModel(uint p0);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glPolygonMode", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glPolygonMode(uint p0, uint p1);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glDisableClientState", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glDisableClientState(uint p0);

	/// <summary>
	/// While an array buffer is bound, the last argument is a byte offset into that buffer;
	/// otherwise it is a client address. DrawGLArraysServerside passes null for offset 0.
	/// </summary>
	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glTexCoordPointer", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glTexCoordPointer(int p0, uint p1, int p2, void * p3);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glNormalPointer", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glNormalPointer(uint p0, int p1, void * p2);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glVertexPointer", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glVertexPointer(int p0, uint p1, int p2, void * p3);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glEnableClientState", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glEnableClientState(uint p0);

	/// <summary>
	/// Push and pop must pair on the same matrix stack. The modelview stack is at least 32 deep.
	/// </summary>
	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glPopMatrix", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glPopMatrix();

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glPushMatrix", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glPushMatrix();

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glVertex3f", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glVertex3f(float p0, float p1, float p2);

	/// <summary>
	/// Reads 16 floats in column-major order and multiplies them onto the current matrix.
	/// </summary>
	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glMultMatrixf", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glMultMatrixf(float* p0);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glRotatef", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glRotatef(float p0, float p1, float p2, float p3);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glTranslatef", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glTranslatef(float p0, float p1, float p2);

	/// <summary>
	/// Copies p2 bytes. The source and destination regions must not overlap.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, EntryPoint = "memcpy", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void * memcpy(void* p0, void * p1, uint p2);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glTexCoord2f", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glTexCoord2f(float p0, float p1);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glNormal3fv", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glNormal3fv(float * p0);

	[DllImport("glu32", CallingConvention = CallingConvention.StdCall, EntryPoint = "gluQuadricDrawStyle", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void gluQuadricDrawStyle(GLUquadric* p0, uint p1);

	[DllImport("glu32", CallingConvention = CallingConvention.StdCall, EntryPoint = "gluNewQuadric", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe GLUquadric* gluNewQuadric();

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glVertex3fv", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glVertex3fv(float * p0);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glBindTexture", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glBindTexture(uint p0, uint p1);

	/// <summary>
	/// Writes p0 unused texture names into the array at p1, which must hold at least p0 entries.
	/// </summary>
	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glGenTextures", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glGenTextures(int p0, uint * p1);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glLineWidth", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glLineWidth(float p0);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glDeleteTextures", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static unsafe void glDeleteTextures(int p0, uint * p1);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glIsTexture", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static byte glIsTexture(uint p0);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glColor4f", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glColor4f(float p0, float p1, float p2, float p3);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glEnd", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glEnd();

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glVertex3d", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glVertex3d(double x, double y, double z);

	/// <summary>
	/// Between glBegin and glEnd only vertex, color, normal and texture-coordinate calls are
	/// allowed. Other GL calls there raise GL_INVALID_OPERATION.
	/// </summary>
	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glBegin", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glBegin(uint p0);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glPointSize", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glPointSize(float p0);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glTexParameteri", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glTexParameteri(uint p0, uint p1, int p2);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glDisable", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glDisable(uint p0);

	[DllImport("opengl32", CallingConvention = CallingConvention.StdCall, EntryPoint = "glColor3f", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static void glColor3f(float p0, float p1, float p2);






	/// <summary>
	/// These are the double-precision C runtime functions. A float argument selects the float
	/// overloads below instead, which widen to double and narrow the result.
	/// </summary>
	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, EntryPoint = "sqrt", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static double sqrt(double p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, EntryPoint = "sin", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static double sin(double p0);

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, EntryPoint = "cos", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static double cos(double p0);

	/// <summary>
	/// Inputs outside [-1, 1] give NaN.
	/// </summary>
	internal static float asinf(float _X) {
		return (float) asin((double) _X);
	}

	internal static float cosf(float _X) {
		return (float) cos((double) _X);
	}

	internal static float sinf(float _X) {
		return (float) sin((double) _X);
	}

	internal static float sqrtf(float _X) {
		return (float) sqrt((double) _X);
	}

	[DllImport("msvcrt", CallingConvention = CallingConvention.Cdecl, EntryPoint = "asin", SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public extern static double asin(double p0);

	/// <summary>
	/// For a float argument C# picks this overload over asin(double). So asin(0.5f) runs asinf,
	/// then the native asin on 0.5, then narrows to about 0.5236.
	/// </summary>
	internal static float asin(float _X) {
		return asinf(_X);
	}

	internal static float cos(float _X) {
		return cosf(_X);
	}

	internal static float sin(float _X) {
		return sinf(_X);
	}

	internal static float sqrt(float _X) {
		return sqrtf(_X);
	}

	/* CQuaternion */
	internal unsafe static CQuaternion *CQuaternionConstruct(CQuaternion *a, float xAxis, float yAxis, float zAxis, float wAxis) {
		// Writes all four components and returns a for chaining.
		a->x = xAxis;
		a->y = yAxis;
		a->z = zAxis;
		a->w = wAxis;

		return a;
	}

	/// <summary>
	/// Builds a rotation of phi radians about axis b as (axis × sin(phi/2), cos(phi/2)). For
	/// example, axis (0,0,2) with phi = pi has half angle pi/2 and unit axis (0,0,1), giving x=0,
	/// y=0, z=1 and w close to 0.
	/// </summary>
	internal unsafe static void CQuaternionFromAxisAngle(CQuaternion *a, CVector4 *b, float phi) {
		float sinHalfPhi = 0;

		phi *= 0.5f;
		// With phi a float, sin and cos resolve to the float overloads, which call the native
		// double functions.
		sinHalfPhi = sin(phi);

		// Normalises b in place, so the caller's axis vector changes, w included. A zero axis
		// stays zero and gives x = y = z = 0.
		CVector4Normalize(b);

		a->x = b->x;
		a->y = b->y;
		a->z = b->z;

		a->x *= sinHalfPhi;
		a->y *= sinHalfPhi;
		a->z *= sinHalfPhi;
		a->w = cos(phi);
	}


	/* CTrackBall */

	internal unsafe static CTrackball *CTrackballConstruct(CTrackball *a) {
		// Only size is initialised here.
		a->size = 0;

		return a;
	}

	internal unsafe static void CTrackballDestroy(CTrackball *a) {
	}

	/// <summary>
	/// Returns the z height of screen point (x, y) on a virtual trackball. Near the centre the
	/// surface is a sphere of the given radius; farther out it is the sheet z = r²/(2·dist), so
	/// outer points still get a finite height that falls off smoothly.
	/// </summary>
	internal unsafe static float CTrackballProjectToSphere(CTrackball *a, float radius, float x, float y) {
		float dist = 0;
		float z = 0;

		dist = sqrt(x * x + y * y);

		// 0.7071 is 1/sqrt(2). At dist = r/sqrt(2) both formulas give z = r/sqrt(2), so the
		// surface has no jump, and inside that bound r² - dist² stays positive for sqrt. For
		// example, with r=1 and (0.3, 0.4), dist is 0.5, which is inside, so z = sqrt(0.75), about
		// 0.866.
		if (dist < radius * 0.7071067690849304f) {
			z = sqrt(radius * radius - dist * dist);
		} else {
			// Dividing radius by sqrt(2) makes radius² equal r²/2. For example, with r=1 and (1,
			// 0), dist is 1, radius becomes 0.7071, and z = 0.5 / 1 = 0.5.
			radius /= 1.4142135381698608f;
			z = radius * radius / dist;
		}

		return z;
	}

	/* CVector4 */

	internal unsafe static CVector4 *CVector4Construct(CVector4 *a) {
		// Zeroes x, y and z only; w keeps its previous value.
		a->z = 0;
		a->y = 0;
		a->x = 0;

		return a;
	}

	/// <summary>
	/// Also leaves w as it was, so the arithmetic helpers that build through this keep the
	/// destination's old w.
	/// </summary>
	internal unsafe static CVector4 *CVector4Construct(CVector4 *a, float X, float Y, float Z) {
		a->x = X;
		a->y = Y;
		a->z = Z;

		return a;
	}


	internal unsafe static CVector4 *CVector4Construct(CVector4 *a, float X, float Y, float Z, float W) {
		a->x = X;
		a->y = Y;
		a->z = Z;
		a->w = W;

		return a;
	}

	/// <summary>
	/// Copies all four components, w included, unlike the three-component arithmetic helpers.
	/// </summary>
	[SpecialName]
	internal unsafe static CVector4 *CVector4Construct(CVector4 *a, CVector4 *v) {
		a->x = v->x;
		a->y = v->y;
		a->z = v->z;
		a->w = v->w;

		return a;
	}

	internal unsafe static void CVector4Assign(CVector4 *a, CVector4 *v) {
		a->x = v->x;
		a->y = v->y;
		a->z = v->z;
		a->w = v->w;
	}

	/// <summary>
	/// Computes b = a - v. For example, a=(5,5,5) and v=(1,2,3) give b=(4,3,2). b may be the same
	/// struct as a or v, because all three arguments are computed before any write.
	/// </summary>
	internal unsafe static CVector4 *CVector4Subtract(CVector4 *a, CVector4 *b, CVector4 *v) {
		CVector4Construct(b, a->x - v->x, a->y - v->y, a->z - v->z);

		return b;
	}

	internal unsafe static CVector4 *CVector4Add(CVector4 *a, CVector4 *b, CVector4 *v) {
		CVector4Construct(b, a->x + v->x, a->y + v->y, a->z + v->z);

		return b;
	}

	internal unsafe static CVector4 *CVector4Multiply(CVector4 *a, CVector4 *b, CVector4 *v) {
		CVector4Construct(b, a->x * v->x, a->y * v->y, a->z * v->z);

		return b;
	}

	/// <summary>
	/// Component-wise division. A zero component of v gives infinity, or NaN when the matching
	/// component of a is also zero.
	/// </summary>
	internal unsafe static CVector4 *CVector4Divide(CVector4 *a, CVector4 *b, CVector4 *v) {
		CVector4Construct(b, a->x / v->x, a->y / v->y, a->z / v->z);

		return b;
	}

	/// <summary>
	/// Adds the scalar to x, y and z only.
	/// </summary>
	internal unsafe static CVector4 *CVector4Add(CVector4 *a, CVector4 *b, float f) {
		CVector4Construct(b, a->x + f, a->y + f, a->z + f);

		return b;
	}

	internal unsafe static CVector4 *CVector4Subtract(CVector4 *a, CVector4 *b, float f) {
		CVector4Construct(b, a->x - f, a->y - f, a->z - f);

		return b;
	}

	internal unsafe static CVector4 *CVector4Multiply(CVector4 *a, CVector4 *b, float f) {
		CVector4Construct(b, a->x * f, a->y * f, a->z * f);

		return b;
	}

	/// <summary>
	/// Multiplies by the reciprocal. With f = 0 the reciprocal is infinite, so nonzero components
	/// become infinite and zero components become NaN.
	/// </summary>
	internal unsafe static CVector4 *CVector4Divide(CVector4 *a, CVector4 *b, float f) {
		f = 1.0f / f;
		CVector4Construct(b, a->x * f, a->y * f, a->z * f);

		return b;
	}

	/// <summary>
	/// The in-place forms change x, y and z and leave w unchanged.
	/// </summary>
	internal unsafe static void CVector4AddAssign(CVector4 *a, CVector4 *v) {
		a->x += v->x;
		a->y += v->y;
		a->z += v->z;
	}

	internal unsafe static void CVector4SubtractAssign(CVector4 *a, CVector4 *v) {
		a->x -= v->x;
		a->y -= v->y;
		a->z -= v->z;
	}

	internal unsafe static void CVector4MultiplyAssign(CVector4 *a, CVector4 *v) {
		a->x *= v->x;
		a->y *= v->y;
		a->z *= v->z;
	}

	internal unsafe static void CVector4DivideAssign(CVector4 *a, CVector4 *v) {
		a->x /= v->x;
		a->y /= v->y;
		a->z /= v->z;
	}

	internal unsafe static void CVector4AddAssign(CVector4 *a, float f) {
		a->x += f;
		a->y += f;
		a->z += f;
	}

	internal unsafe static void CVector4SubtractAssign(CVector4 *a, float f) {
		a->x -= f;
		a->y -= f;
		a->z -= f;
	}

	internal unsafe static void CVector4MultiplyAssign(CVector4 *a, float f) {
		a->x *= f;
		a->y *= f;
		a->z *= f;
	}

	/// <summary>
	/// Same reciprocal step as the Divide with a float, with the same result for f = 0.
	/// </summary>
	internal unsafe static void CVector4DivideAssign(CVector4 *a, float f) {
		f = 1.0f / f;
		a->x *= f;
		a->y *= f;
		a->z *= f;
	}

	/// <summary>
	/// Exact float comparison of x, y and z; w is ignored. A NaN component makes Equals false and
	/// NotEquals true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CVector4Equals(CVector4 *a, CVector4 *v) {
		return a->x == v->x && a->y == v->y && a->z == v->z;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool CVector4NotEquals(CVector4 *a, CVector4 *v) {
		return a->x != v->x || a->y != v->y || a->z != v->z;
	}

	/// <summary>
	/// Writes a = v1 × v2 in x, y and z. a must not be v1 or v2, because a-&gt;x is written before
	/// the y and z lines read v1-&gt;x and v2-&gt;x. For example, (1,0,0) × (0,1,0) = (0,0,1).
	/// </summary>
	internal unsafe static void CVector4Cross(CVector4 *a, CVector4 *v1, CVector4 *v2) {
		a->x = v1->y * v2->z - v1->z * v2->y;
		a->y = v1->z * v2->x - v1->x * v2->z;
		a->z = v1->x * v2->y - v1->y * v2->x;
	}

	/// <summary>
	/// Four-dimensional cross product. Each component is the 3x3 determinant of the other three
	/// coordinates of v1, v2 and v3, with signs +, -, +, - from x to w, so the result is orthogonal
	/// to all three inputs. As with Cross, a must not be one of the inputs.
	/// </summary>
	internal unsafe static void CVector4Cross4(CVector4 *a, CVector4 *v1, CVector4 *v2, CVector4 *v3) {
		a->x = v1->y * v2->z * v3->w + v1->z * v2->w * v3->y + v1->w * v2->y * v3->z - v1->y * v2->w * v3->z - v1->z * v2->y * v3->w - v1->w * v2->z * v3->y;
		a->y = v1->x * v2->w * v3->z + v1->z * v2->x * v3->w + v1->w * v2->z * v3->x - v1->x * v2->z * v3->w - v1->z * v2->w * v3->x - v1->w * v2->x * v3->z;
		a->z = v1->x * v2->y * v3->w + v1->y * v2->w * v3->x + v1->w * v2->x * v3->y - v1->x * v2->w * v3->y - v1->y * v2->x * v3->w - v1->w * v2->y * v3->x;
		a->w = v1->x * v2->z * v3->y + v1->y * v2->x * v3->z + v1->z * v2->y * v3->x - v1->x * v2->y * v3->z - v1->y * v2->z * v3->x - v1->z * v2->x * v3->y;
	}

	/// <summary>
	/// Ignores w; Dot4 below includes it.
	/// </summary>
	internal unsafe static float CVector4Dot3(CVector4 *a, CVector4 *v1) {
		return a->x * v1->x + a->y * v1->y + a->z * v1->z;
	}

	internal unsafe static float CVector4Dot4(CVector4 *a, CVector4 *v1) {
		return a->x * v1->x + a->y * v1->y + a->z * v1->z + a->w * v1->w;
	}

	/// <summary>
	/// Length from x, y and z only.
	/// </summary>
	internal unsafe static float CVector4Magnitude(CVector4 *a) {
		return sqrt(a->x * a->x + a->y * a->y + a->z * a->z);
	}

	/// <summary>
	/// A zero-length vector is divided by 1 and stays zero instead of becoming NaN. w is also
	/// divided by the three-component length, so (3,4,0,1) becomes (0.6, 0.8, 0, 0.2).
	/// </summary>
	internal unsafe static void CVector4Normalize(CVector4 *a) {
		float m = CVector4Magnitude(a);

		if (m == 0) m = 1.0f;

		a->x /= m;
		a->y /= m;
		a->z /= m;
		a->w /= m;
	}

	/// <summary>
	/// angle is in degrees and is converted with pi/180; x and w pass through. For example, (0,1,0)
	/// rotated by 90 gives about (0,0,1).
	/// </summary>
	internal unsafe static CVector4 *CVector4RotateX(CVector4 *a, CVector4 *b, double angle) {
		float sinAngle = (float) sin(3.141592654 * angle / 180.0);
		float cosAngle = (float) cos(3.141592654 * angle / 180.0);

		CVector4Construct(b, a->x, a->y * cosAngle - a->z * sinAngle, a->y * sinAngle + a->z * cosAngle, a->w);

		return b;
	}

	/// <summary>
	/// Rotation about y: (1,0,0) rotated by 90 degrees gives about (0,0,-1).
	/// </summary>
	internal unsafe static CVector4 *CVector4RotateY(CVector4 *a, CVector4 *b, double angle) {
		float sinAngle = (float) sin(3.141592654 * angle / 180.0);
		float cosAngle = (float) cos(3.141592654 * angle / 180.0);

		CVector4Construct(b, a->x * cosAngle + a->z * sinAngle, a->y, -a->x * sinAngle + a->z * cosAngle, a->w);

		return b;
	}

	/// <summary>
	/// Rotation about z: (1,0,0) rotated by 90 degrees gives about (0,1,0).
	/// </summary>
	internal unsafe static CVector4 *CVector4RotateZ(CVector4 *a, CVector4 *b, double angle) {
		float sinAngle = (float) sin(3.141592654 * angle / 180.0);
		float cosAngle = (float) cos(3.141592654 * angle / 180.0);

		CVector4Construct(b, a->x * cosAngle - a->y * sinAngle, a->x * sinAngle + a->y * cosAngle, a->z, a->w);

		return b;
	}

	internal unsafe static sbyte * strchr(sbyte * _Str, int _Ch) {
		return FindCharacter(_Str, _Ch);
	}

	/// <summary>
	/// Forwards to the C runtime strstr declared above as FindSubstring.
	/// </summary>
	internal unsafe static sbyte * strstr(sbyte * _Str, sbyte * _SubStr) {
		return FindSubstring(_Str, _SubStr);
	}

	/* CQuaternion */

	internal unsafe static CQuaternion *CQuaternionConstruct(CQuaternion *a) {
		// The default quaternion is the identity (0,0,0,1), which is no rotation.
		a->z = 0;
		a->y = 0;
		a->x = 0;

		a->w = 1;

		return a;
	}

	/// <summary>
	/// Copies all four components. a and q may be the same struct.
	/// </summary>
	internal unsafe static void CQuaternionAssign(CQuaternion *a, CQuaternion *q) {
		a->w = q->w;
		a->x = q->x;
		a->y = q->y;
		a->z = q->z;
	}
	
};
