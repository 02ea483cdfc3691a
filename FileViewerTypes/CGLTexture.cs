/*
 * Adds a Create overload to the partial CGLTexture that keeps the raw pixel bytes and builds the
 * texture through DoTheBuild with one mip level.
 */
using OpenTK;
using OpenTK.Platform;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;

using System.Drawing;
using System.Drawing.Imaging;



public partial class CGLTexture
{
    public bool Create(byte[] texdata, int width, int height, SizedInternalFormat internalFormat, OpenTK.Graphics.OpenGL.PixelFormat pf_inValue, OpenTK.Graphics.OpenGL.PixelType pt_inValue)
    {
        // The array reference is kept in m_byteImage before building, whether or not the build
        // succeeds.
        m_byteImage = texdata;
        return DoTheBuild(texdata,
                          width,
                          height,
                          internalFormat,
                          pf_inValue,
                          pt_inValue,
                          1); // no mipmaps supported anyway
    }
}
