/*
 * Holds the settings of one fixed-function OpenGL light in managed arrays and sends them to the
 * driver through Module1's glLightfv wrapper. The constructor binds the instance to GL_LIGHT0, and
 * Init fills in defaults before sending them. The colour and position setters only change the
 * arrays, so SetValues must be called again before new values reach OpenGL. TurnOn, TurnOff and
 * Toggle keep m_on_off_state in step with the glEnable and glDisable calls for the same light.
 */
using System;

public partial class GLLight
{
    public int m_Stationary;
    /// <summary>
    /// OpenGL light enum passed as the first argument of every glLightfv, glEnable and glDisable
    /// call made here.
    /// </summary>
    private int m_LIGHT;
    private int m_gllighttype;
    private unsafe float[] m_position;
    private unsafe float[] m_ambient;
    private unsafe float[] m_diffuse;
    private unsafe float[] m_specular;
    private unsafe float[] m_spotDirection;
    private float m_spotExponent;
    private float m_spotCutoff;
    private float m_constantAttenuation;
    private float m_linearAttenuation;
    private float m_quadraticAttenuation;


    /// <summary>
    /// 1 while the light is enabled and 0 while it is disabled; Toggle flips it with 1 - x, which
    /// relies on it only ever holding those two values.
    /// </summary>
    private Int32 m_on_off_state;

    public GLLight()
    {
        m_Stationary = 0;
        m_on_off_state = 0;
        Init(0x4000); //GL_LIGHT0
    }

    /// <summary>
    /// Allocates fresh arrays for every parameter, so arrays held from before no longer feed
    /// SetValues. Only light 0x4000 gets white diffuse and specular colours; any other light id
    /// gets black with alpha 1.
    /// </summary>
    public void Init(int light)
    {
        m_LIGHT = light;
        m_ambient = new float[4];
        m_ambient[0] = 0.0f; m_ambient[1] = 0.0f; m_ambient[2] = 0.0f; m_ambient[3] = 1.0f;

        m_diffuse = new float[4];
        if (light == 0x4000)
        {
            m_diffuse[0] = 1.0f; m_diffuse[1] = 1.0f; m_diffuse[2] = 1.0f; m_diffuse[3] = 1.0f;
        }
        else
        {
            m_diffuse[0] = 0.0f; m_diffuse[1] = 0.0f; m_diffuse[2] = 0.0f; m_diffuse[3] = 1.0f;
        }

        m_specular = new float[4];
        if (light == 0x4000)
        {
            m_specular[0] = 1.0f; m_specular[1] = 1.0f; m_specular[2] = 1.0f; m_specular[3] = 1.0f;
        }
        else
        {
            m_specular[0] = 0.0f; m_specular[1] = 0.0f; m_specular[2] = 0.0f; m_specular[3] = 1.0f;
        }

        m_position = new float[4];
        // With w = 0 this is a directional light coming from the +Z direction, not a point light
        // at the origin.
        m_position[0] = 0.0f; m_position[1] = 0.0f; m_position[2] = 1.0f; m_position[3] = 0.0f;

        m_spotDirection = new float[3];
        m_spotDirection[0] = 0.0f; m_spotDirection[1] = 0.0f; m_spotDirection[2] = -1.0f;

        m_spotExponent = 0.0f;
        m_spotCutoff = 180.0f;
        m_constantAttenuation = 1.0f;
        m_linearAttenuation = 0.0f;
        m_quadraticAttenuation = 0.0f;

        // Sends the defaults at once, so an OpenGL context must be current whenever the
        // constructor or Init runs.
        SetValues();
    }

    /// <summary>
    /// Uploads ambient, diffuse, position and specular. OpenGL transforms the position by the
    /// modelview matrix current at this call, so calling it after the camera transform fixes the
    /// light in world space.
    /// </summary>
    public unsafe void SetValues()
    {
        Module1.glLightfv((uint)m_LIGHT, (uint)Module1.GLLIGHT.GL_AMBIENT, AmbientColor);
        Module1.glLightfv((uint)m_LIGHT, (uint)Module1.GLLIGHT.GL_DIFFUSE, DiffuseColor);
        Module1.glLightfv((uint)m_LIGHT, (uint)Module1.GLLIGHT.GL_POSITION, Position);
        Module1.glLightfv((uint)m_LIGHT, (uint)Module1.GLLIGHT.GL_SPECULAR, SpecularColor);
    }

    public void TurnOn()
    {
        m_on_off_state = 1;
        Module1.glEnable((uint)m_LIGHT);
    }

    public void TurnOff()
    {
        m_on_off_state = 0;
        Module1.glDisable((uint)m_LIGHT);
    }

    public void Toggle()
    {
        // Maps 0 to 1 and 1 to 0, then enables or disables the light to match the new state.
        m_on_off_state = 1 - m_on_off_state;
        if (m_on_off_state != 0)
            Module1.glEnable((uint)m_LIGHT);
        else
            Module1.glDisable((uint)m_LIGHT);
    }

    /// <summary>
    /// Only updates the stored array; SetValues must run before OpenGL sees the change.
    /// </summary>
    public void SetAmbientColor(float r, float g, float b, float a)
    {
        m_ambient[0] = r; m_ambient[1] = g; m_ambient[2] = b; m_ambient[3] = a;
    }
    /// <summary>
    /// Reads exactly four floats through arr, so the caller must supply at least four readable
    /// elements.
    /// </summary>
    public unsafe void SetAmbientColor(float* arr)
    {
        m_ambient[0] = arr[0]; m_ambient[1] = arr[1]; m_ambient[2] = arr[2]; m_ambient[3] = arr[3];
    }

    public void SetDiffuseColor(float r, float g, float b, float a)
    {
        m_diffuse[0] = r; m_diffuse[1] = g; m_diffuse[2] = b; m_diffuse[3] = a;
    }
    public unsafe void SetDiffuseColor(float* arr)
    {
        m_diffuse[0] = arr[0]; m_diffuse[1] = arr[1]; m_diffuse[2] = arr[2]; m_diffuse[3] = arr[3];
    }

    public void SetPosition(float x, float y, float z, float w)
    {
        m_position[0] = x; m_position[1] = y; m_position[2] = z; m_position[3] = w;
    }
    public unsafe void SetPosition(float* arr)
    {
        m_position[0] = arr[0]; m_position[1] = arr[1]; m_position[2] = arr[2]; m_position[3] = arr[3];
    }

    public void SetSpecularColor(float r, float g, float b, float a)
    {
        m_specular[0] = r; m_specular[1] = g; m_specular[2] = b; m_specular[3] = a;
    }
    public unsafe void SetSpecularColor(float* arr)
    {
        m_specular[0] = arr[0]; m_specular[1] = arr[1]; m_specular[2] = arr[2]; m_specular[3] = arr[3];
    }
}
