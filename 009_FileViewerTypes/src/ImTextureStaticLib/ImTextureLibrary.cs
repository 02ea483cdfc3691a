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
				char c = _reader.ReadChar() ;
				char ch = c;
				strb.Append(ch.ToString()) ;
			}
			_bytesread += 4;

			if (bReadSize)
			{
				*chunkSize = (int)_reader.ReadInt32();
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
		//	Create a destination bitmap for use with IMA/GIM
		//--------------------------
		public Bitmap Load(string fileName)
		{
			throw new NotImplementedException("issue 6: .texture images");
		}

		public void CreateDestBitmap()
		{
			BitmapData bitmapData =null;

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
