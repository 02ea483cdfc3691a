/*
 * A Mesh subclass that keeps a settable reference to a parent mesh and copies that parent's
 * ParentModel when it is built. Releasing its client-side arrays frees each one with the C runtime
 * free and then nulls the pointer, so a second release skips it.
 */
using System.Collections.Generic;
using GeometryInterface;

public class MaterialMesh : Mesh
{
    private Mesh m_parentRef;
    private List<int> TriangleIndexList;

    public MaterialMesh(IMesh parent)
    {
        // The cast throws InvalidCastException if parent is an IMesh that is not a Mesh. A null
        // parent passes the cast but fails on the next line when ParentModel is read.
        m_parentRef = (Mesh)parent;
        ParentModel = m_parentRef.ParentModel;
        TriangleIndexList = new List<int>();
    }
    public override unsafe void ReleaseGLBuffersClientside()
    {
        if (m_VertexArray != null)
        {
            Module1.free(m_VertexArray);
            m_VertexArray = null;
        }
        if (m_VNormalArray != null)
        {
            Module1.free(m_VNormalArray);
            m_VNormalArray = null;
        }
        if (m_UVArray != null)
        {
            Module1.free(m_UVArray);
            m_UVArray = null;
        }
        if (m_VertexIndexArray != null)
        {
            Module1.free(m_VertexIndexArray);
            m_VertexIndexArray = null;
        }
    }
    public Mesh Parent
    {
        get
        {
            return m_parentRef;
        }
        set
        {
            m_parentRef = value;
        }
    }
}
