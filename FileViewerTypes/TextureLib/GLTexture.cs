using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
namespace TextureLib
{
	public partial class GLTexture : GeometryInterface.ITexture
	{
		#region class variables
		private BitmapData m_bitmapData;
		private int gltextureID;
		private unsafe void* m_data;

		// Path of the original texture file
		private string m_fullfilepath;
		private string m_name;
		private uint  m_type;
		private Single m_amount;
		private Bitmap m_Bitmap;  // Copy of texture bitmap.

		private bool m_hasAlphaChannel;
		// Handle to an alpha texture
		private GeometryInterface.ITexture m_alphaTexture;
		#endregion

		#region class properties
		public virtual Bitmap TextureBitmap
		{
			get
			{
				Bitmap result = this.m_Bitmap;
				return result;
			}
			set
			{
				this.m_Bitmap = value;
			}
		}

		public virtual BitmapData TextureBitmapData
		{
			get
			{
				BitmapData result = this.m_bitmapData;
				return result;
			}
		}

		public virtual GeometryInterface.ITexture AlphaTexture
		{
			get
			{
				GeometryInterface.ITexture result = this.m_alphaTexture;
				return result;
			}
			set
			{
				this.m_alphaTexture = value;
			}
		}

		public virtual bool HasAlphaChannel
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get
			{
				bool result = this.m_hasAlphaChannel;
				return result;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				this.m_hasAlphaChannel = value;
			}
		}
		public virtual string GetTxtPath()
		{
			StringBuilder temp = null;
			temp = new StringBuilder(this.m_fullfilepath);
			temp.Append(".txt");
			string result = temp.ToString();
			return result;
		}
		#endregion

		public GLTexture()
		{
			this.m_hasAlphaChannel = false;
			this.m_alphaTexture = null;
			GLTextureID = uint.MaxValue;
			return;
		}

		public void Init()
		{
			return;
		}

		public virtual string Name
		{
			get
			{
				FileInfo fi = null;
				if (m_name == null)
				{
					fi = new FileInfo(m_fullfilepath);
					m_name = fi.Name;
				}
				string result = this.m_name;
				return result;
			}
			set
			{
				this.m_name = value;
			}
		}

		public virtual string FullFilePath
		{
			get
			{
				string result = this.m_fullfilepath;
				return result;
			}
			set
			{
				this.m_fullfilepath = value;
			}
		}


		public virtual uint Type
		{
			get
			{
				uint result = this.m_type;
				return result;
			}
			set
			{
				this.m_type = value;
			}
		}


		public virtual float Amount
		{
			get
			{
				float result = this.m_amount;
				return result;
			}
			set
			{
				this.m_amount = value;
			}
		}


		public virtual uint GLTextureID
		{
			get
			{
				uint result = (uint)gltextureID;
				return result;
			}
			set
			{
				gltextureID = (int)value;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public bool LoadTexture()
		{
			bool result = Load(m_fullfilepath);
			return result;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Load(string fileName)
		{
			bool result, result2;
			FileInfo fi = null;

			fi = null;
			result = true;
			if (File.Exists(fileName) == false)
			{
				result2 = false;
			}
			else
			{
				bool unsupported = false;
				try 
				{
					// System.Drawing opens the file itself: give it this system's separators (the plug-ins join with a backslash)
					m_Bitmap = new Bitmap(fileName.Replace('\\', Path.DirectorySeparatorChar));
				}
				catch (Exception)
				{
					fileName = fileName.ToLower();
					fi = new FileInfo(fileName);
					if (fi.Extension.Equals(".tga"))
					{
						m_Bitmap = LoadTga(fileName);
					}
					else if (fi.Extension.Equals(".texture"))
					{
						m_Bitmap = LoadImTexture(fileName);
					}
					else
					{
						MessageBox.Show("file extension not supported: " + fi.Extension, "Texture::Load() Error");
						m_bitmapData = null;
						m_Bitmap = null;
						m_data = null;
						result2 = false;
						result = result2;
						unsupported = true;
					}
				}
				if (unsupported)
				{
					result2 = result;
				}
				else if (m_Bitmap == null)
				{
					MessageBox.Show("Could not Bitmap load:\n " + fileName, "Texture::Load() Error");
					m_bitmapData = null;
					m_Bitmap = null;
					m_data = null;
					result2 = false;
					result = result2;
				}
				else
				{
					// For any texture that needs to be used at runtime
					// we need to generate an openGL texture object
					if (glRenderer.Glb.BlendAlphaChannel == false)
					{
						GenerateOpenglTexture();
					}
					// Cleanup the data
					m_bitmapData = null;
					m_Bitmap.Dispose();
					m_Bitmap = null;
					m_data = null;
					result2 = result;
				}
			}
			return result2;
		}

		public Bitmap LoadTga(string filename)
		{
			TgaStaticLib.TgaLibrary tgaLib = null;
			Bitmap tga = null;
			tgaLib = new TgaStaticLib.TgaLibrary();
			tga = tgaLib.Load(filename);
			this.HasAlphaChannel = tgaLib.BlendAlphaChannel;
			return tga;
		}

		public Bitmap LoadImTexture(string filename)
		{
			ImTextureStaticLib.ImTextureLibrary texLib = null;
			Bitmap tex = null;
			texLib = new ImTextureStaticLib.ImTextureLibrary();
			tex = texLib.Load(filename);
			this.HasAlphaChannel = texLib.BlendAlphaChannel;
			return tex;
		}

		public void Convert8To24bpp()
		{
			int iPixel;
			Bitmap texture;
			byte[] texBytes;
			int iData;
			int texBytesSize;
			byte[] data;
			BitmapData texData;
			int srcDataSize;
			BitmapData srcData;
			System.Drawing.Imaging.ColorPalette palette = null;
			Color[] color_entries;

			color_entries = null;
			texture = null;
			texData = null;
			srcData = null;
			data = null;
			texBytes = null;

			palette = m_Bitmap.Palette;
			color_entries = palette.Entries;

			// Get texture data
			System.Drawing.Rectangle srcRect;
			IntPtr srcPtr;
			IntPtr texPtr;
			System.Drawing.Rectangle texRect;

			PixelFormat texFormat = System.Drawing.Imaging.PixelFormat.Format24bppRgb;
			// Lock the bitmap
			texture = new Bitmap(m_Bitmap.Width, m_Bitmap.Height, texFormat);
			texRect = new Rectangle(0, 0, m_Bitmap.Width, m_Bitmap.Height);
			texData = texture.LockBits(texRect, ImageLockMode.ReadWrite, texture.PixelFormat);
			texPtr = texData.Scan0;
			srcRect = new Rectangle(0, 0, m_Bitmap.Width, m_Bitmap.Height);
			srcData = m_Bitmap.LockBits(srcRect, ImageLockMode.ReadOnly, m_Bitmap.PixelFormat);
			srcPtr = srcData.Scan0;
			srcDataSize = m_Bitmap.Width * m_Bitmap.Height;
			// Copy srcData from bitmap into a byte array, row by row (the bitmap's rows are padded to 4 bytes)
			data = new byte[srcDataSize];
			for (int y = 0; y < m_Bitmap.Height; y++)
				Marshal.Copy(srcPtr + y * srcData.Stride, data, y * m_Bitmap.Width, m_Bitmap.Width);
			// Allocate enough memory to hold new array
			texBytesSize = texture.Width * texture.Height * 3;
			texBytes = new byte[texBytesSize];
			iData = 0;
			iPixel = 0;
			for (iPixel = 0; iPixel < texBytesSize; iPixel += 3)
			{
				// Lookup the color index from the array
				// Set 24 bpp color to the palette color
				byte palette_index =data[iData];
				iData++;
				Color color = color_entries[palette_index];
				texBytes[iPixel] = color.B;
				texBytes[iPixel + 1] = color.G;
				texBytes[iPixel + 2] = color.R;
			}

			// Copy back srcData to tex intptr, row by row
			for (int y = 0; y < texture.Height; y++)
				Marshal.Copy(texBytes, y * texture.Width * 3, texPtr + y * texData.Stride, texture.Width * 3);

			// Clean up reference to the source so  that new  bitmap object is active
			m_Bitmap.UnlockBits(srcData);
			m_Bitmap.Dispose();
			m_Bitmap = texture;
			m_bitmapData = texData;
			m_Bitmap.UnlockBits(m_bitmapData);
			return;
		}

		public void Convert8To32Bpp()
		{
			int iPixel;
			byte[] texBytes;
			Bitmap texture;
			int iData;
			int texBytesSize;
			byte[] data;
			BitmapData texData;
			int srcDataSize;
			BitmapData srcData;
			System.Drawing.Imaging.ColorPalette palette = null;
			Color[] color_entries;

			color_entries = null;
			texture = null;
			texData = null;
			srcData = null;
			data = null;
			texBytes = null;

			palette = m_Bitmap.Palette;
			color_entries = palette.Entries;

			// Get texture data
			System.Drawing.Rectangle srcRect;
			IntPtr srcPtr;
			IntPtr texPtr;
			System.Drawing.Rectangle texRect;

			PixelFormat texFormat = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
			// Lock the bitmap
			texture = new Bitmap(m_Bitmap.Width, m_Bitmap.Height, texFormat);
			texRect = new Rectangle(0, 0, m_Bitmap.Width, m_Bitmap.Height);
			texData = texture.LockBits(texRect, ImageLockMode.ReadWrite, texture.PixelFormat);
			texPtr = texData.Scan0;
			srcRect = new Rectangle(0, 0, m_Bitmap.Width, m_Bitmap.Height);
			srcData = m_Bitmap.LockBits(srcRect, ImageLockMode.ReadOnly, m_Bitmap.PixelFormat);
			srcPtr = srcData.Scan0;
			srcDataSize = m_Bitmap.Width * m_Bitmap.Height;
			// Copy srcData from bitmap into a byte array, row by row (the bitmap's rows are padded to 4 bytes)
			data = new byte[srcDataSize];
			for (int y = 0; y < m_Bitmap.Height; y++)
				Marshal.Copy(srcPtr + y * srcData.Stride, data, y * m_Bitmap.Width, m_Bitmap.Width);
			// Allocate enough memory to hold new array
			texBytesSize = texture.Width * texture.Height * 4;
			texBytes = new byte[texBytesSize];
			iData = 0;
			iPixel = 0;
			for (iPixel = 0; iPixel < texBytesSize; iPixel += 4)
			{
				// Lookup the color index from the array
				// Set 32 bpp color to the palette color
				byte palette_index = data[iData];
				iData++;
				Color color = color_entries[palette_index];
				texBytes[iPixel] = color.R;
				texBytes[iPixel + 1] = color.G;
				texBytes[iPixel + 2] = color.B;
				texBytes[iPixel + 3] = color.A;
			}

			// Copy back srcData to tex intptr
			Marshal.Copy(texBytes, 0, texPtr, texBytesSize);

			// Clean up reference to the source so  that new  bitmap object is active
			m_Bitmap.UnlockBits(srcData);
			m_Bitmap.Dispose();
			m_Bitmap = null;
			m_Bitmap = texture;
			m_bitmapData = texData;
			m_Bitmap.UnlockBits(m_bitmapData);
			return;
		}

		public void ConvertTo32Bpp()
		{
			byte[] texBytes = null;
			int alpha_data_size;
			Bitmap texture;
			BitmapData texData = null;
			int iPixel;
			int srcDataSize;
			BitmapData srcData;
			byte[] srcBytes;
			int iData;
			System.Drawing.Imaging.ColorPalette palette = null;
			Color[] color_entries;
			byte palette_index;

			texture = null;
			srcData = null;
			srcBytes = null;
			palette = null;
			color_entries = null;

			srcDataSize = 0;
			int bitsPerPixel = System.Drawing.Image.GetPixelFormatSize(m_Bitmap.PixelFormat);
			int bytesPerPixel = bitsPerPixel / 8;
			srcDataSize = m_Bitmap.Width * m_Bitmap.Height * bytesPerPixel;
			srcBytes = new byte[srcDataSize];
			// Get texture data
			System.Drawing.Rectangle texRect, srcRect;
			IntPtr srcPtr, texPtr;
			int texBytesSize;
			srcRect = new Rectangle(0, 0, m_Bitmap.Width, m_Bitmap.Height);
			srcData = m_Bitmap.LockBits(srcRect, ImageLockMode.ReadOnly, m_Bitmap.PixelFormat);
			srcPtr = srcData.Scan0;
			// row by row: the bitmap's rows are padded to 4 bytes
			for (int y = 0; y < m_Bitmap.Height; y++)
				Marshal.Copy(srcPtr + y * srcData.Stride, srcBytes, y * m_Bitmap.Width * bytesPerPixel, m_Bitmap.Width * bytesPerPixel);
			// Lock the bitmap
			PixelFormat texFormat = System.Drawing.Imaging.PixelFormat.Format32bppArgb;
			texture = new Bitmap(m_Bitmap.Width, m_Bitmap.Height, texFormat);
			texRect = new Rectangle(0, 0, m_Bitmap.Width, m_Bitmap.Height);
			texData = texture.LockBits(texRect, ImageLockMode.ReadWrite, texture.PixelFormat);
			texPtr = texData.Scan0;
			texBytesSize = texture.Width * texture.Height * 4;
			// Allocate enough memory to hold new array
			texBytes = new byte[texBytesSize];
			if (PixelFormat.Format8bppIndexed == m_Bitmap.PixelFormat)
			{
				palette = m_Bitmap.Palette;
				color_entries = palette.Entries;
				iData = 0;
				iPixel = 0;

				for (iPixel = 0; iPixel < texBytesSize; iPixel = iPixel + 4)
				{
					// Lookup the color index from the array
					// Set 32 bpp color to the palette color
					palette_index = srcBytes[iData];
					iData++;
					Color color = color_entries[palette_index];
					texBytes[iPixel] = color.R;
					texBytes[iPixel + 1] = color.G;
					texBytes[iPixel + 2] = color.B;
					texBytes[iPixel + 3] = color.A;
				}
			}
			else if (PixelFormat.Format24bppRgb == m_Bitmap.PixelFormat || PixelFormat.Format32bppRgb == m_Bitmap.PixelFormat)
			{
				iData = 0;
				iPixel = 0;
				for (iPixel = 0; iPixel < texBytesSize; iPixel = iPixel + 4)
				{
					texBytes[iPixel] = srcBytes[iData + 2];
					texBytes[iPixel + 1] = srcBytes[iData + 1];
					texBytes[iPixel + 2] = srcBytes[iData];
					texBytes[iPixel + 3] = 255;
					iData += bytesPerPixel;
				}
			}
			// Copy back srcData to tex intptr
			Marshal.Copy(texBytes, 0, texPtr, texBytesSize);
			// Clean up reference to the source so  that new  bitmap object is active
			m_Bitmap.UnlockBits(srcData);
			m_Bitmap.Dispose();
			m_Bitmap = null;
			m_Bitmap = texture;
			m_bitmapData = texData;
			m_Bitmap.UnlockBits(m_bitmapData);

			return;
		}
	}
}
