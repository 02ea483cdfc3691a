using System;
using FileViewerTypes;
using glRenderer;

namespace GLDemo
{
    // Form1: camera drags and the pick read-back in the viewport.
    public partial class Form1
    {
        // Turns the viewport's zoom, rotate or pan on or off for the camera state the toolbar set.
        private void SetCamState(bool on)
        {
            OpenglViewport.m_bZoomCam = on && m_CamState == CameraState.Zoom;
            OpenglViewport.m_bRotateCam = on && m_CamState == CameraState.Rotate;
            OpenglViewport.m_bPanCam = on && m_CamState == CameraState.Pan;
        }

        private void CameraModeMouseMove(int x, int y)
        {
            switch (m_CamState)
            {
                case CameraState.Zoom:
                    m_OpenglView.Zoom(y);
                    break;
                case CameraState.Rotate:
                    m_OpenglView.Rotate(x, y);
                    break;
                case CameraState.Pan:
                    m_OpenglView.Pan(x, y);
                    break;
            }
        }

        // Reads the pick colour under the mouse from the back buffer and unprojects its depth into pick3DPos.
        private unsafe byte[] GetPixelColorAnd3DPosition(Vector3 pick3DPos, int x2D, int y2D)
        {
            byte[] pixel = new byte[3];
            float depth = 0.0f;
            int[] view = new int[4];
            Module1.glGetIntegerv(0x0BA2 /* GL_VIEWPORT */, view);
            int winY = view[3] - y2D - 1;   // window y runs up from the bottom

            Module1.glReadBuffer(0x0405 /* GL_BACK */);
            fixed (byte* p = pixel)
            {
                Module1.glReadPixels(x2D, winY, 1, 1, 0x1907 /* GL_RGB */, 0x1401 /* GL_UNSIGNED_BYTE */, p);
            }
            Module1.glReadPixels(x2D, winY, 1, 1, 0x1902 /* GL_DEPTH_COMPONENT */, 0x1406 /* GL_FLOAT */, &depth);
            Ray.UnProject(x2D, y2D, depth, pick3DPos);
            return pixel;
        }
    }
}
