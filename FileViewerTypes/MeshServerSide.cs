/*
 * Extends Mesh with a hit-test texture id, rotation about a pivot, and upload of the client-side
 * vertex, normal and texture-coordinate arrays into GL vertex buffer objects.
 * LoadGLBuffersServerSide must run while a GL context is current. It resolves the buffer entry
 * points into static delegates shared by every Mesh, creates one buffer per array and then hands
 * on to the child material meshes. DrawGLArraysServerside points the GL array state at those
 * buffers. ReleaseGLBuffersServerside deletes the buffers and zeroes their names and byte counts.
 */
using System;
using System.Runtime.InteropServices;
using FileViewerTypes;

// Mesh: hit-test texture id, self rotation and the vertex-buffer-object (server side) twin of the client-side arrays.
public partial class Mesh
{
    public virtual int HittestTexID
    {
        get { return hittestTextureID; }
        set { hittestTextureID = value; }
    }

    // Applies the mesh's rotation quaternion to the current matrix, about pivot.
    public unsafe void ApplySelfRotationQuat(Vector3 pivot)
    {
        // CreateMatrix fills these 16 stack floats, which glMultMatrixf then reads as a 4x4
        // matrix.
        float* m = stackalloc float[16];
        m_RotationQuat.CreateMatrix(m);
        // GL post-multiplies each call, so translate, rotate and translate back turns vertices
        // about pivot instead of about the origin. For example, with pivot (1,0,0) the point
        // (1,0,0) stays where it is.
        Module1.glTranslatef(pivot.X, pivot.Y, pivot.Z);
        Module1.glMultMatrixf(m);
        Module1.glTranslatef(-pivot.X, -pivot.Y, -pivot.Z);
    }

    // GL_ARB_vertex_buffer_object entry points, from wglGetProcAddress once a context is current.
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] delegate void GenBuffersProc(int n, ref uint buffer);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] delegate void BindBufferProc(uint target, uint buffer);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] delegate void BufferDataProc(uint target, IntPtr size, IntPtr data, uint usage);
    [UnmanagedFunctionPointer(CallingConvention.StdCall)] delegate void DeleteBuffersProc(int n, ref uint buffer);
    /// <summary>
    /// The delegates are static, so they are resolved once and then used by every Mesh instance.
    /// </summary>
    static GenBuffersProc glGenBuffersARB;
    static BindBufferProc glBindBufferARB;
    static BufferDataProc glBufferDataARB;
    static DeleteBuffersProc glDeleteBuffersARB;

    const uint GL_ARRAY_BUFFER_ARB = 0x8892;
    const uint GL_STATIC_DRAW_ARB = 0x88E4;

    static T GetGLProc<T>(string name) where T : class
    {
        IntPtr p = Module1.wglGetProcAddress(name);
        // wglGetProcAddress returns zero when the entry point is absent or no context is current.
        // That case maps to null, which LoadGLBuffersServerSide reads as failure.
        return p == IntPtr.Zero ? null : (T)(object)Marshal.GetDelegateForFunctionPointer(p, typeof(T));
    }

    // Copies one client-side array into a new buffer object; returns its name.
    unsafe uint LoadGLBuffer(void* data, int bytes)
    {
        uint buffer = 0;
        // The new buffer is left bound after upload, so the caller must unbind it. glBufferDataARB
        // copies the given number of bytes from data during the call.
        glGenBuffersARB(1, ref buffer);
        glBindBufferARB(GL_ARRAY_BUFFER_ARB, buffer);
        glBufferDataARB(GL_ARRAY_BUFFER_ARB, (IntPtr)bytes, (IntPtr)data, GL_STATIC_DRAW_ARB);
        return buffer;
    }

    // Loads the client-side arrays (BuildMeshGLBuffersClientside) into vertex buffer objects.
    public unsafe bool LoadGLBuffersServerSide()
    {
        // Only glGenBuffersARB is tested, so the lookup repeats on each call until that one
        // resolves. After that, later calls go straight to upload.
        if (glGenBuffersARB == null)
        {
            glGenBuffersARB = GetGLProc<GenBuffersProc>("glGenBuffersARB");
            glBindBufferARB = GetGLProc<BindBufferProc>("glBindBufferARB");
            glBufferDataARB = GetGLProc<BufferDataProc>("glBufferDataARB");
            glDeleteBuffersARB = GetGLProc<DeleteBuffersProc>("glDeleteBuffersARB");
        }
        // Returning false here happens before any buffer is created or any byte count is set.
        if (glGenBuffersARB == null)
            return false;

        // Sizes follow the array layouts: 3 floats per position, 3 per normal and 2 per texture
        // coordinate. For example, 100 vertices give 1200, 1200 and 800 bytes.
        m_nVBOVertexBytesAllocated = m_vertexCnt * 3 * sizeof(float);
        m_nVBONormalsBytesAllocated = m_vertexCnt * 3 * sizeof(float);
        m_nVBOTexCoordsBytesAllocated = m_vertexCnt * 2 * sizeof(float);
        m_nVBOVertices = LoadGLBuffer(m_VertexArray, m_nVBOVertexBytesAllocated);
        m_nVBONormals = LoadGLBuffer(m_VNormalArray, m_nVBONormalsBytesAllocated);
        m_nVBOTexCoords = LoadGLBuffer(m_UVArray, m_nVBOTexCoordsBytesAllocated);
        // Unbinding means later gl*Pointer calls take client addresses again instead of offsets
        // into the last buffer.
        glBindBufferARB(GL_ARRAY_BUFFER_ARB, 0);

        LoadChildMatMeshesGLServerside();
        return true;
    }

    // DrawGLArraysClientside with the arrays read from the buffer objects.
    private unsafe void DrawGLArraysServerside(uint renderMode)
    {
        if (m_MaterialMeshList != null)
        {
            // A mesh that has material meshes draws only through them, and its own buffers are not
            // bound.
            DrawChildMatMeshesGLServerside(renderMode);
        }
        else
        {
            Module1.glEnableClientState(0x8074 /*GL_VERTEX_ARRAY */);
            // Each pointer call records the buffer bound at that moment, so every bind must come
            // before its pointer call. The null pointer then means offset 0 into that buffer.
            glBindBufferARB(GL_ARRAY_BUFFER_ARB, m_nVBOVertices);
            Module1.glVertexPointer(3, 0x1406 /*GL_FLOAT*/, 0, null);

            Module1.glEnableClientState(0x8075 /*GL_NORMAL_ARRAY */);
            glBindBufferARB(GL_ARRAY_BUFFER_ARB, m_nVBONormals);
            Module1.glNormalPointer(0x1406 /*GL_FLOAT*/, 0, null);

            Module1.glEnableClientState(0x8078 /*GL_TEXTURE_COORD_ARRAY */);
            glBindBufferARB(GL_ARRAY_BUFFER_ARB, m_nVBOTexCoords);
            Module1.glTexCoordPointer(2, 0x1406 /*GL_FLOAT*/, 0, null);
            // Unbinding leaves the three arrays already set in place, and keeps later client-side
            // pointer calls from being read as offsets.
            glBindBufferARB(GL_ARRAY_BUFFER_ARB, 0);

            GLArraysRender(renderMode);

            Module1.glDisableClientState(0x8074 /* GL_VERTEX_ARRAY */);
            Module1.glDisableClientState(0x8075 /* GL_NORMAL_ARRAY */);
            Module1.glDisableClientState(0x8078 /* GL_TEXTURE_COORD_ARRAY */);
        }
    }

    public virtual void ReleaseGLBuffersServerside()
    {
        // A zero name means no buffer, so a mesh that was never uploaded deletes nothing. The
        // names and sizes are zeroed afterwards, so a repeated release is also a no-op.
        if (m_nVBOVertices != 0)
            glDeleteBuffersARB(1, ref m_nVBOVertices);
        if (m_nVBONormals != 0)
            glDeleteBuffersARB(1, ref m_nVBONormals);
        if (m_nVBOTexCoords != 0)
            glDeleteBuffersARB(1, ref m_nVBOTexCoords);
        m_nVBOVertices = 0;
        m_nVBONormals = 0;
        m_nVBOTexCoords = 0;
        m_nVBOVertexBytesAllocated = 0;
        m_nVBONormalsBytesAllocated = 0;
        m_nVBOTexCoordsBytesAllocated = 0;

        // release buffers in matMeshes
        ReleaseChildMatMeshesGLBuffersServerside();
    }
}
