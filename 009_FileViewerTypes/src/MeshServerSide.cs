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

    public void ApplySelfRotationQuat(Vector3 pivot)
    {
        throw new NotImplementedException("issue 3: Open, show and clear a model");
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
