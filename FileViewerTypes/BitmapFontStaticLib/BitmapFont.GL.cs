/*
 * Loads a 16 by 16 glyph bitmap into one GL texture and compiles 256 display lists, one per
 * character code, starting at fontbase. Each list draws a 16 unit textured quad cut from the
 * glyph's cell and then moves right for the next character. BuildFont binds the texture
 * LoadGLTexture created, so the load must succeed first. The lists rely on that texture name
 * staying valid.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using OpenTK.Graphics.OpenGL;

namespace BitmapFontStaticLib
{
    // BitmapFont: the font texture and its glyph display lists.
    public partial class BitmapFont
    {
        /// <summary>
        /// GL name of the font texture, shared by LoadGLTexture and BuildFont.
        /// </summary>
        private static uint texture;            // Font Texture

        // Data/Font.bmp: a 16 by 16 grid of glyphs.
        private static unsafe bool LoadGLTexture()
        {
            Bitmap bitmap = LoadBMP("Font.bmp");
            if (bitmap == null)
            {
                // No texture is made when the bitmap cannot be loaded.
                return false;
            }

            // Bitmap rows run top down and GL's first row is the bottom one, so the flip puts the
            // image upright in texture space.
            bitmap.RotateFlip(RotateFlipType.RotateNoneFlipY);     // GL's rows run bottom up
            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // 24bpp GDI+ pixels sit in memory as blue, green, red, which is why the upload below
            // names Bgr; rows padded to 4 bytes match GL's default unpack alignment.
            BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);

            uint id;
            // glGenTextures needs an address, so it writes into a local that is then copied to the
            // static field.
            Module1.glGenTextures(1, &id);
            texture = id;
            Module1.glBindTexture(Module1.GL_TEXTURE_2D, texture);
            // A Linear minification filter makes the single uploaded level complete; the default
            // filter would expect mipmaps that are never built.
            Module1.glTexParameteri(Module1.GL_TEXTURE_2D, (uint)TextureParameterName.TextureMinFilter, (int)TextureMinFilter.Linear);
            Module1.glTexParameteri(Module1.GL_TEXTURE_2D, (uint)TextureParameterName.TextureMagFilter, (int)TextureMagFilter.Linear);
            Module1.glTexImage2D(Module1.GL_TEXTURE_2D, 0, (int)PixelInternalFormat.Rgb, bitmap.Width, bitmap.Height, 0,
                                 (uint)OpenTK.Graphics.OpenGL.PixelFormat.Bgr, (uint)PixelType.UnsignedByte, (void*)data.Scan0);

            // glTexImage2D has copied the pixels into GL, so the bitmap can be released.
            bitmap.UnlockBits(data);
            bitmap.Dispose();
            return true;
        }

        // One list per character: a 16 pixel textured quad, then a step to the right.
        private static void BuildFont()
        {
            float cx, cy;                       // Character X, Y Coord in the texture

            // 256 consecutive list names; character c uses fontbase + c.
            fontbase = (int)Module1.glGenLists(256);
            Module1.glBindTexture(Module1.GL_TEXTURE_2D, texture);
            for (loop = 0; loop < 256; loop++)
            {
                // Cell of the character in the grid: code 65 gives column 1 and row 4, so cx =
                // 0.0625 and cy = 0.25.
                cx = (loop % 16) / 16.0f;
                cy = (loop / 16) / 16.0f;

                Module1.glNewList((uint)(fontbase + loop), (uint)ListMode.Compile);
                Module1.glBegin(Module1.GL_QUADS);
                // Since the image was flipped, grid row 0 sits at the top of texture space. For cy
                // = 0.25 the quad spans v from 0.6875 at its bottom to 0.75 at its top.
                Module1.glTexCoord2f(cx, 1 - cy - 0.0625f);
                Module1.glVertex2i(0, 0);
                Module1.glTexCoord2f(cx + 0.0625f, 1 - cy - 0.0625f);
                Module1.glVertex2i(16, 0);
                Module1.glTexCoord2f(cx + 0.0625f, 1 - cy);
                Module1.glVertex2i(16, 16);
                Module1.glTexCoord2f(cx, 1 - cy);
                Module1.glVertex2i(0, 16);
                Module1.glEnd();
                // The step is 10 units while the quad is 16 wide, so neighbouring glyph quads
                // overlap.
                Module1.glTranslated(10, 0, 0);
                Module1.glEndList();
            }
        }
    }
}
