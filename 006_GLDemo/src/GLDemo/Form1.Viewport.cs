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

        private byte[] GetPixelColorAnd3DPosition(Vector3 pick3DPos, int x2D, int y2D)
        {
            throw new NotImplementedException("issue 8: select and move in the viewport");
        }
    }
}
