/*
 * A plain data holder for frame size, frame count and rate, on-screen dimensions and raw texture
 * bytes. Every field is public and starts at zero, false or null.
 */
using OpenTK;
using OpenTK.Platform;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

using System.Drawing.Imaging;



namespace FileViewerTypes
{
    public class CSizeAndDuration
    {
        // width height
        public int m_Width = 0;
        public int m_Height = 0;

        // length
        public int m_FrameCount = 0;
        public int m_FramesPerSecond = 0;

        public bool m_LargerWidthAndHeight = false;

        /// <summary>
        /// Stays null unless a caller assigns a list.
        /// </summary>
        public System.Collections.ArrayList m_FPSList = null;

        public int m_BiggerSizeBy = 0;
        public int OnScreenWidth = 0;
        public int OnScreenHeight = 0;

        public byte[] textureData = null;
    }
}
