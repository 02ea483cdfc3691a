// GLLight: the four values SetValues hands to glLightfv.
public partial class GLLight
{
    public float[] AmbientColor { get { return m_ambient; } }
    public float[] DiffuseColor { get { return m_diffuse; } }
    public float[] Position { get { return m_position; } }
    public float[] SpecularColor { get { return m_specular; } }
}
