using System;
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
        float* m = stackalloc float[16];
        m_RotationQuat.CreateMatrix(m);
        Module1.glTranslatef(pivot.X, pivot.Y, pivot.Z);
        Module1.glMultMatrixf(m);
        Module1.glTranslatef(-pivot.X, -pivot.Y, -pivot.Z);
    }

    public bool LoadGLBuffersServerSide()
    {
        throw new NotImplementedException("issue 3: Open, show and clear a model");
    }

    private void DrawGLArraysServerside(uint renderMode)
    {
        throw new NotImplementedException("issue 3: Open, show and clear a model");
    }

    public virtual void ReleaseGLBuffersServerside()
    {
    }
}
