using System;
using OpenTK.Graphics.OpenGL;

// CGLTexture: a GL texture built from raw bytes.
public partial class CGLTexture
{
    private byte[] m_byteImage;

    // The texture is left bound. The OpenTK enums hold GL's own values.
    private unsafe bool DoTheBuild(byte[] data, int width, int height, SizedInternalFormat internalFormat, OpenTK.Graphics.OpenGL.PixelFormat pf, PixelType pt, int mipmapCount)
    {
        uint texID;
        Module1.glGenTextures(1, &texID);
        Module1.glBindTexture(Module1.GL_TEXTURE_2D, texID);
        Module1.glTexParameteri(Module1.GL_TEXTURE_2D, (uint)TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
        Module1.glTexParameteri(Module1.GL_TEXTURE_2D, (uint)TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
        fixed (byte* pixels = data)
        {
            Module1.glTexImage2D(Module1.GL_TEXTURE_2D, 0, (int)internalFormat, width, height, 0, (uint)pf, (uint)pt, pixels);
        }
        return Module1.glIsTexture(texID) != 0;
    }
}
