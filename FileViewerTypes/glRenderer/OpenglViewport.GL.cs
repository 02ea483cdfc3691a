using FileViewerTypes;

namespace glRenderer
{
    public partial class OpenglViewport
    {
        // Chooses an RGBA, double-buffered pixel format with a depth buffer for the window's DC, sets it,
        // creates the rendering context into m_hglrc and makes it current. Returns 1 on success.
        public unsafe int SetGLPixelFormat(HDC__* hdc)
        {
            PIXELFORMATDESCRIPTOR pfd = new PIXELFORMATDESCRIPTOR();
            pfd.nSize = (ushort)sizeof(PIXELFORMATDESCRIPTOR);
            pfd.nVersion = 1;
            pfd.dwFlags = 0x4 | 0x20 | 0x1;     // PFD_DRAW_TO_WINDOW | PFD_SUPPORT_OPENGL | PFD_DOUBLEBUFFER
            pfd.iPixelType = 0;                 // PFD_TYPE_RGBA
            pfd.cColorBits = 24;
            pfd.cDepthBits = 24;
            pfd.cStencilBits = 8;

            int format = Module1.ChoosePixelFormat(hdc, &pfd);
            if (format == 0 || Module1.SetPixelFormat(hdc, format, &pfd) == 0)
            {
                return 0;
            }
            m_hglrc = Module1.wglCreateContext(hdc);
            if (m_hglrc == null)
            {
                return 0;
            }
            Module1.wglMakeCurrent(hdc, m_hglrc);
            return 1;
        }

        // Window coordinates of worldPos under the current matrices and viewport.
        public void Get2DPositionGL(ref double x, ref double y, ref double z, Vector3 worldPos)
        {
            m_axisIcon.Get2DPosition(ref x, ref y, ref z, worldPos);
        }
    }
}
