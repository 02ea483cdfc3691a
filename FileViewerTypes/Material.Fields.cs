/*
 * Public fields on Material, apart from the private ones its properties use; names are
 * case-sensitive, so m_ambient is not m_Ambient.
 */
using System.Collections.Generic;

using FileViewerTypes;
using GeometryInterface;


public partial class Material : GeometryInterface.IMaterial
{
    public string materialName = "";
    public string textureFilename = "";
    public int textureCount = 0;

    public Vector3 m_ambient = null;
    public Vector3 m_diffuse = null;
    public Vector3 m_specular = null;
    public float m_shininess = 0;

    public List<int> texIDList = null;
}
