using System;
using OpenTK.Graphics.OpenGL;

// CGLTexture: a GL texture built from raw bytes.
public partial class CGLTexture
{
    private byte[] m_byteImage;

    private bool DoTheBuild(byte[] data, int width, int height, SizedInternalFormat internalFormat, OpenTK.Graphics.OpenGL.PixelFormat pf, PixelType pt, int mipmapCount)
    {
        throw new NotImplementedException("issue 10: CGLTexture");
    }
}
