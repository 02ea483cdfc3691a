using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace TextureLib
{
	// GLTexture: the GL texture object made from the loaded bitmap.
	public partial class GLTexture
	{
		public unsafe void GenerateOpenglTexture()
		{
			uint textureID = 0;

			// The Targa and .texture readers give 32 bpp RGBA already; other bitmaps are turned into it
			if (m_Bitmap.PixelFormat != PixelFormat.Format32bppArgb)
			{
				ConvertTo32Bpp();
			}
			// a 32 bpp image System.Drawing decoded (a .png with alpha) keeps its bytes as B, G, R, A
			uint format = m_Bitmap.RawFormat.Equals(ImageFormat.MemoryBmp) ? 0x1908u /*GL_RGBA*/ : 0x80E1u /*GL_BGRA*/;
			Rectangle rect = new Rectangle(0, 0, m_Bitmap.Width, m_Bitmap.Height);
			m_bitmapData = m_Bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			m_data = m_bitmapData.Scan0.ToPointer();

			Module1.glGenTextures(1, &textureID);
			Module1.glBindTexture(Module1.GL_TEXTURE_2D, textureID);
			Module1.glTexParameteri(Module1.GL_TEXTURE_2D, 0x2801 /*GL_TEXTURE_MIN_FILTER*/, 0x2703 /*GL_LINEAR_MIPMAP_LINEAR*/);
			Module1.glTexParameteri(Module1.GL_TEXTURE_2D, 0x2800 /*GL_TEXTURE_MAG_FILTER*/, 0x2601 /*GL_LINEAR*/);
			Module1.gluBuild2DMipmaps(Module1.GL_TEXTURE_2D, 4, m_Bitmap.Width, m_Bitmap.Height, format, 0x1401 /*GL_UNSIGNED_BYTE*/, m_data);

			m_Bitmap.UnlockBits(m_bitmapData);
			GLTextureID = textureID;
		}

		public unsafe void DeleteTextures()
		{
			uint textureID = GLTextureID;
			if (Module1.glIsTexture(textureID) != 0)
			{
				Module1.glDeleteTextures(1, &textureID);
			}
		}
	}
}
