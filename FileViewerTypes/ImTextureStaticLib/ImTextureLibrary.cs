using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices ;

namespace ImTextureStaticLib
{
	public class ImTextureLibrary
	{

		private long  _lLength;
		private int _bytesread;
		private int _version ;
		private BinaryReader _reader = null;
		private FileStream _inStream = null;
		private Bitmap	m_bmpDest32;
		private uint	m_BytesPerPixel;
		private uint	m_width;
		private uint	m_height ;
		private bool	m_bBlendAlpha ;

		// Fourcc codes
		private static string JIRF = "JIRF";
		private static string IDXM = "IDXM";
		private static string INFO = "INFO";
		private static string CHNK = "CHNK";
		private static string MATL = "MATL";
		private static string GEOM = "GEOM";
		private static string NINF = "NINF";
		private static string INFL = "INFL";
		private static string ATCH = "ATCH";
		private static string MMTF = "MMTF";

		public virtual bool BlendAlphaChannel{
			[return: MarshalAs(UnmanagedType.U1)] 
			get{
				return m_bBlendAlpha;
			}
			[param: MarshalAs(UnmanagedType.U1)] 
			set{
				m_bBlendAlpha = value;
			}
		}

		// void Test() dummy code
		public void Test() 
		{ 
			MessageBox.Show("ImTextureLibrary test","Msg");
		}

		//--------------------------
		//	Read the chunk ID and set the number of bytes read.
		//--------------------------
		public unsafe string ReadChunkID(BinaryReader _reader, 
										 [MarshalAs(UnmanagedType.U1)] bool bReadSize,
										 int* chunkSize)
		{
			int ichar;
			StringBuilder strb = null;
			strb = new StringBuilder() ;

			for (ichar = 0; ichar < 4; ichar ++)
			{
				char ch = _reader.ReadChar() ;
				strb.Append(ch.ToString()) ;
			}
			_bytesread += 4;

			if (bReadSize)
			{
				*chunkSize = _reader.ReadInt32();
				_bytesread += 4;
			}
			else
			{
				*chunkSize -= 4;
			}

			string tmp = strb.ToString() ;
			return tmp;
		}

		//--------------------------
		//	Read a .texture file into a 32-bit bitmap.
		//	The .texture file: "JIRF" int32 size "MMTF" (the size counts "MMTF" and the chunks after it), then
		//	"INFO" int32 size: uint version, uint width, uint height, uint bytes per pixel (3, or 4 with alpha);
		//	"CHNK" int32 size: the pixels, rows from the top, each R, G, B (, A) as GL takes them (the bitmap keeps
		//	the bytes as they are, as the Targa decoders do). Other chunks are skipped by size.
		//--------------------------
		public unsafe Bitmap Load(string fileName)
		{
			int blockSize = 0;
			int chunkSize = 0;
			int i, j;
			string chunkID = null;
			byte[] pixels = null;

			_inStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			_reader = new BinaryReader(_inStream);
			_lLength = _inStream.Length;
			_bytesread = 0;
			m_bmpDest32 = null;

			if (ReadChunkID(_reader, true, &blockSize) != JIRF || ReadChunkID(_reader, false, &blockSize) != MMTF)
				blockSize = 0;

			while (blockSize > 0)
			{
				chunkID = ReadChunkID(_reader, true, &chunkSize);
				blockSize -= 8 + chunkSize;

				if (chunkID == INFO)
				{
					_version = _reader.ReadInt32();
					m_width = _reader.ReadUInt32();
					m_height = _reader.ReadUInt32();
					m_BytesPerPixel = _reader.ReadUInt32();
					BlendAlphaChannel = (m_BytesPerPixel == 4);
					chunkSize -= 16;
				}
				else if (chunkID == CHNK)
				{
					CreateDestBitmap();
					pixels = new byte[m_width * m_height * 4];
					for (i = 0; i < pixels.Length; i += 4)
					{
						for (j = 0; j < m_BytesPerPixel; j++)
							pixels[i + j] = _reader.ReadByte();
						if (!BlendAlphaChannel)
							pixels[i + 3] = 255;
					}
					Marshal.Copy(pixels, 0, bitmapData.Scan0, pixels.Length);
					m_bmpDest32.UnlockBits(bitmapData);
					chunkSize -= (int)(m_width * m_height * m_BytesPerPixel);
				}
				_reader.ReadBytes(chunkSize);
				_bytesread += chunkSize;
			}

			_reader.Close();
			return m_bmpDest32;
		}

		// the bits of m_bmpDest32 that CreateDestBitmap locks for writing
		private BitmapData bitmapData = null;

		//--------------------------
		//	Create a destination bitmap for use with IMA/GIM
		//--------------------------
		public void CreateDestBitmap()
		{
			PixelFormat destformat = PixelFormat.Format32bppArgb;
			m_bmpDest32 = new Bitmap((int)m_width, (int)m_height,destformat);

			Rectangle lockrect = new Rectangle(0, 0, (int)m_width, (int)m_height);
			Rectangle destRect = lockrect;

			//  Locking this bitmap for write access.
			bitmapData = m_bmpDest32.LockBits (destRect,
				ImageLockMode.ReadWrite,
				m_bmpDest32.PixelFormat);
			
			// I am pretty sure that the memory location of our bitmap is
			// returned in Scan0 since we passed in 8.8.8.8 format.
			IntPtr destMB = bitmapData.Scan0;
		}
	}
}
