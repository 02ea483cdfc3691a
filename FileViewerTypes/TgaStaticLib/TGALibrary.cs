using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices ;
using System.Windows.Forms;

namespace TgaStaticLib
{
	public class TgaLibrary
	{
		private long	_lLength;
		private int		_bytesread;
		private int _version ;
		private BinaryReader _reader = null;
		private FileStream _inStream = null;
		private Bitmap	m_bmpDest32;
		private uint	m_BytesPerPixel;
		private uint	m_width;
		private uint	m_height ;
		private bool	m_bBlendAlpha ;
		private string m_fname ;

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

		//--------------------------
		//	Load a Targa file into a 32 bit bitmap, or null when it cannot be decoded
		//--------------------------
		public unsafe Bitmap Load(string fileName)
		{
			tagTARGAINFOHEADER targa_info_header;
			int status;

			_inStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			_reader = new BinaryReader(_inStream);

			ReadTargaFileHeader(&targa_info_header);

			switch (targa_info_header.datatypecode)
			{
				case 1:		// uncompressed colour mapped
					status = ReadUncompressedColorMappedImage(&targa_info_header, 1.0f);
				break;

				case 2:		// uncompressed true colour
					status = ReadUncompressedTrueColorImage(&targa_info_header, 1.0f);
				break;

				case 10:	// Rle true colour
					status = ReadRleTrueColorImage(&targa_info_header, 1.0f);
				break;

				default:
					status = -1;
				break;
			}

			_reader.Close();
			_inStream.Close();

			if (status == -1)
			{
				return null;
			}
			FlipImage(targa_info_header.descriptor);
			return m_bmpDest32;
		}

		unsafe private void* Load(sbyte* fileName){
			void *v = null;

			return v;
		}


		//--------------------------
		//	Read a Targa file header.  No check for Targa version
		//--------------------------
		[return: MarshalAs(UnmanagedType.U1)]
		unsafe private bool ReadTargaFileHeader(tagTARGAINFOHEADER * targa_info_header)
		{

			targa_info_header->idlength = 0 ;
			targa_info_header->colourmaptype = 0;
			targa_info_header->datatypecode = 0;
			targa_info_header->colourmaporigin = 0;
			targa_info_header->colourmaplength = 0;
			targa_info_header->colormapdepth    = 0;
			targa_info_header->x_origin = 0;
			targa_info_header->y_origin = 0;
			targa_info_header->width = 0;
			targa_info_header->height = 0;
			targa_info_header->bits = 0;
			targa_info_header->descriptor = 0;

				targa_info_header->idlength = _reader.ReadByte();

				targa_info_header->colourmaptype  = _reader.ReadByte();

				targa_info_header->datatypecode  = _reader.ReadByte();

				targa_info_header->colourmaporigin = _reader.ReadInt16();

				targa_info_header->colourmaplength = _reader.ReadInt16();

				targa_info_header->colormapdepth = _reader.ReadByte();

				targa_info_header->x_origin = _reader.ReadInt16();

				targa_info_header->y_origin = _reader.ReadInt16();

				targa_info_header->width = _reader.ReadInt16();

				targa_info_header->height = _reader.ReadInt16();

				targa_info_header->bits = _reader.ReadByte();

				targa_info_header->descriptor = _reader.ReadByte();
			
			return true;
		}

		//--------------------------
		//  Color mapped images	in this implementation are assumed to be 32 bit
		//--------------------------


		//--------------------------
		//	Decode a 24 or 32 bit Rle Targa image from a file
		//--------------------------
		unsafe private int ReadRleTrueColorImage(tagTARGAINFOHEADER * targa_info_header, float opacity)
		{
			int status;
			int pixelCount;
			int runCount;
			int i;
			int j;
			uint runBits ;
			uint bytes2Skip;
			byte[] pTempImagg32 = null;
			byte[] tgaBuff = null;

			BitmapData bitmapData =null;

			pTempImagg32 = null;
			tgaBuff = null ;

			int bits = targa_info_header->bits;
			int BytesPerPixel = bits >> 3 ;


			m_BytesPerPixel = (uint)(32 /8);

			m_width = (uint)targa_info_header->width;
			m_height = (uint)targa_info_header->height;

			if ((m_width <= 0) || (m_height <= 0))
			{
				status = -1 ;
				return status;
			}
				
			else
			{

				// Define the target bitmap pixelformat
				PixelFormat destformat = PixelFormat.Format32bppArgb;

				// It has 32bpp color depth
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
					
				try
				{
					pixelCount = m_bmpDest32.Width*m_bmpDest32.Height*(int)m_BytesPerPixel;

					pTempImagg32 = new byte [pixelCount];
					byte alpha = 255; 

					bytes2Skip = targa_info_header->idlength;

					_reader.ReadBytes((int)bytes2Skip);
					int numpixels = (int)(m_width*m_height);

					int pixels2Grab = numpixels*BytesPerPixel;

					if (bits == 24)
					{
						tgaBuff = new byte[3] ;
						int bmpptrPos = 0;

						for (i = 0; i < pixels2Grab;  )
						{
							byte ch = _reader.ReadByte();
							runBits = (byte)(ch & 0x7f);
							runCount = (int)(runBits + 1);
							if (ch >= 128)
							{
								_reader.Read(tgaBuff, 0, 3);
								
								for (j = 0 ; j < runCount && bmpptrPos + 3 < pixelCount; j++)
								{
									pTempImagg32[bmpptrPos] = tgaBuff[2];
									pTempImagg32[bmpptrPos + 1] = tgaBuff[1];
									pTempImagg32[bmpptrPos + 2] = tgaBuff[0];
									pTempImagg32[bmpptrPos + 3] = alpha;
									i = i +3 ;
									bmpptrPos += 4;
								}
							}
							else
							{
								for (j = 0 ; j < runCount && bmpptrPos + 3 < pixelCount; j++)
								{
									pTempImagg32[bmpptrPos + 2] = _reader.ReadByte();
									pTempImagg32[bmpptrPos + 1] = _reader.ReadByte();
									pTempImagg32[bmpptrPos + 0] = _reader.ReadByte();
									pTempImagg32[bmpptrPos + 3] = alpha;

									i = i +3;
									bmpptrPos += 4;
								}
							}
						}
					}	

					else if (bits == 32)
					{
						BlendAlphaChannel = true;

						tgaBuff = new byte[4] ;
						int bmpptrPos = 0;

						for (i = 0; i < pixels2Grab; )
						{
							byte ch = _reader.ReadByte();
							runBits = (byte)(ch & 0x7f);
							runCount = (int)(runBits + 1);

							if (ch >= 128)
							{
								
								_reader.Read(tgaBuff, 0, 4);
									// copy from tgaBuff [0-3] runCount times
									for (j = 0 ; j < runCount && bmpptrPos + 3 < pixelCount; j++)
									{
										pTempImagg32[bmpptrPos] = tgaBuff[2];
										pTempImagg32[bmpptrPos + 1] = tgaBuff[1];
										pTempImagg32[bmpptrPos + 2] = tgaBuff[0];
										pTempImagg32[bmpptrPos + 3] = tgaBuff[3];

										i = i +4 ;
										bmpptrPos += 4;
									}
							}
							else
							{
								for (j = 0 ; j < runCount && bmpptrPos + 3 < pixelCount; j++)
								{
									pTempImagg32[bmpptrPos + 2] = _reader.ReadByte();
									pTempImagg32[bmpptrPos + 1] = _reader.ReadByte();
									pTempImagg32[bmpptrPos + 0] = _reader.ReadByte();
									pTempImagg32[bmpptrPos + 3] = _reader.ReadByte();
									i = i +4;
									bmpptrPos += 4;
								}
							}
						}
					}	// end if 32 bits
					// copy our temporary image to the unmanaged memory location as 
					// specified by the destMB.
					System.Runtime.InteropServices.Marshal.Copy(pTempImagg32,0,destMB,pixelCount );
				}
				finally
				{
					m_bmpDest32.UnlockBits(bitmapData);
				}

				status = 1;

			}	// end else
			return status;
		}

		//--------------------------
		// Decode an uncompressed colour mapped Targa image from a file
		//--------------------------
		unsafe private int ReadUncompressedColorMappedImage(tagTARGAINFOHEADER * targa_info_header, float opacity)
		{
			int status;
			int	pixelCount;
			int i;
			uint bytes2Skip;
			byte[]	tgaData=null;

			int bitsPerClrMapEntry;
			byte bytesPerClrMapEntry;
			int N;
			byte[] clrMapPtr=null; // point to the colour map
			int clrMapOffset;
			int indexOffset;
			byte alpha;
			BitmapData bitmapData =null;

			m_BytesPerPixel = (uint)(32 /8);

			m_width = (uint)targa_info_header->width;
			m_height = (uint)targa_info_header->height;

			if ((m_width <= 0) || (m_height <= 0))
			{
				status = -1;
				return status;
			}

			else		// State Else
			{

				PixelFormat destformat = PixelFormat.Format32bppArgb;


				// It has 32bpp color depth
				m_bmpDest32 = new Bitmap((int)m_width, (int)m_height,destformat);

				Rectangle lockrect = new Rectangle(0, 0, (int)m_width, (int)m_height);
				Rectangle destRect = lockrect;
						
			
				// Locking this bitmap for write access.
				bitmapData = m_bmpDest32.LockBits(destRect,
					ImageLockMode.ReadWrite,
					m_bmpDest32.PixelFormat);
			
				// I am pretty sure that the memory location of our bitmap is
				// returned in Scan0 since we passed in 8.8.8.8 format.
				IntPtr destMB = bitmapData.Scan0;

				pixelCount = m_bmpDest32.Width*m_bmpDest32.Height*(int)m_BytesPerPixel;

				tgaData = new byte [pixelCount];
				alpha = 255;

				bytes2Skip = targa_info_header->idlength;
				_reader.ReadBytes((int)bytes2Skip);

				bitsPerClrMapEntry = targa_info_header->colormapdepth/3;
	
				// Lets limit this to 8 for the moment
				if (bitsPerClrMapEntry > 8)
					bitsPerClrMapEntry = 8;

			
				N =  targa_info_header->colormapdepth + 7; //  whole bytes: 2 for 15 and 16 bit entries, 3 for 24, 4 for 32
				bytesPerClrMapEntry = (byte) (N>>3);  // divide by 8
				int length =  targa_info_header->colourmaplength * bytesPerClrMapEntry;
						
				//  Read the colour map.   If we cannot read it. Exit
				if (length < 0)
				{
					m_bmpDest32.UnlockBits(bitmapData);
					status = -1;
					return status;
				}
				clrMapPtr = new byte[length];
				if (clrMapPtr == null || _reader.Read(clrMapPtr, 0, length) != length) 
				{
					m_bmpDest32.UnlockBits(bitmapData);
					status = -1;
					return status;
				}

				int numpixels = (int)(m_width*m_height);
					
				// Set out iterator to 0
				clrMapOffset = 0;

				// This is a little different as we have to load and scan the Targa file indices
				for (i = 0; i < numpixels; i++)
				{

					indexOffset = _reader.ReadByte();
					indexOffset -= targa_info_header->colourmaporigin ;

					int entryOffset = indexOffset*bytesPerClrMapEntry;
					if (indexOffset < 0 || entryOffset + bytesPerClrMapEntry > length)
					{
						m_bmpDest32.UnlockBits(bitmapData);
						status = -1;
						return status;
					}

					if (bitsPerClrMapEntry < 8)	// 15 or 16 bit entry: ARRRRRGG GGGBBBBB, low byte first
					{
						tgaData[clrMapOffset] = (byte)((clrMapPtr[entryOffset + 1] & 0x7c) << 1);
						tgaData[clrMapOffset + 1] = (byte)((clrMapPtr[entryOffset + 1] & 0x03) << 6 | (clrMapPtr[entryOffset] & 0xE0) >> 2);
						tgaData[clrMapOffset + 2] = (byte)((clrMapPtr[entryOffset] & 0x1F) << 3);
					}
					else
					{
						tgaData[clrMapOffset + 2] = clrMapPtr[entryOffset];
						tgaData[clrMapOffset + 1] = clrMapPtr[entryOffset + 1];
						tgaData[clrMapOffset] = clrMapPtr[entryOffset + 2];
					}
					tgaData[clrMapOffset + 3] = alpha;

				
					clrMapOffset +=(int)m_BytesPerPixel;		// we pass it 4 time N is 32 bits

				} 		// end for loop

				// copy our temporary image to the unmanaged memory location as 
				// specified by the destMB.
				System.Runtime.InteropServices.Marshal.Copy(tgaData,0,destMB,pixelCount);

				m_bmpDest32.UnlockBits(bitmapData);

				status = 1;
			}	// end else state

			return status;
		}

		//--------------------------
		//	Decode a 16, 24 or 32 bit uncompressed Targa image from a file
		//--------------------------
		unsafe private int ReadUncompressedTrueColorImage(tagTARGAINFOHEADER * targa_info_header, float opacity)
		 {
			 int status;
	
			m_width = (uint)targa_info_header->width;
			m_height = (uint)targa_info_header->height;

			if ((m_width <= 0) || (m_height <= 0))
			{
				status = -1;
				return status;
			}
			else
			{

				int bits = targa_info_header->bits;

				switch (bits)
				{
					case 16:
						bits = 32;
						m_BytesPerPixel = (uint)(bits / 8);

						int tgaReadResult16 = ReadTGA16(targa_info_header->idlength);
						if (tgaReadResult16 == -1)
						{
							MessageBox.Show("TgaLib: 16 bit UncompressedTrueColorImage unsupported","Msg");
							status = -1;
						}
						else
						{
							status = 1;
						}
					break;
				
					case 24:
						int tgaReadResult24 = ReadTGA24(targa_info_header->idlength, opacity);
						if (tgaReadResult24 == -1)
						{
							status = -1;
						}
						else
						{
							status = 1;
						}
					break;

					case 32:
						int tgaReadResult32 = ReadTGA32(targa_info_header->idlength, opacity);

						if (tgaReadResult32 == -1)
						{
							status = -1;
						}
						else
						{
							status = 1;
						}
					break;

					default:
						status = -1;
					break;

				}	// switch 

			}	// state else

			return status;
		}

		//--------------------------
		// Read and decode a 32 bit Targa image
		//--------------------------
		private int ReadTGA32(byte bytes2Skip, float opacity)
		{
			int status;
			int	pixelCount;
			int i;
			byte[] tgaData=null;

			BlendAlphaChannel = true;
			BitmapData bitmapData =null;

			m_BytesPerPixel = (uint)(32 /8);

			PixelFormat destformat = PixelFormat.Format32bppArgb;


			// It has 32bpp color depth
			m_bmpDest32 = new Bitmap((int)m_width, (int)m_height,destformat);

			Rectangle lockrect = new Rectangle(0, 0, (int)m_width, (int)m_height);
			Rectangle destRect = lockrect;
						
			
			// Locking this bitmap for write access.
			bitmapData = m_bmpDest32.LockBits(destRect,
				ImageLockMode.ReadWrite,
				m_bmpDest32.PixelFormat);
			
			// I am pretty sure that the memory location of our bitmap is
			// returned in Scan0 since we passed in 8.8.8.8 format.
			IntPtr destMB = bitmapData.Scan0;

			pixelCount = m_bmpDest32.Width*m_bmpDest32.Height*(int)m_BytesPerPixel;

			tgaData = new byte [pixelCount];
			i = 0;

			_reader.ReadBytes((int)bytes2Skip);
			while (i < pixelCount)
			{

				tgaData[i + 2] = _reader.ReadByte();
				tgaData[i + 1] = _reader.ReadByte();
				tgaData[i] = _reader.ReadByte();
				tgaData[i + 3] = _reader.ReadByte();
				i = i+ (int)m_BytesPerPixel;
			}

			// copy our temporary image to the unmanaged memory location as 
			// specified by the destMB.
			System.Runtime.InteropServices.Marshal.Copy(tgaData,0,destMB, pixelCount);

			m_bmpDest32.UnlockBits(bitmapData);

			status = 1;

			return status;
		}

		//--------------------------
		//	Read and decode a 24 bit Targa image
		//--------------------------
		private int ReadTGA24(byte bytes2Skip, float opacity)
		{
			int status;
			int	pixelCount;
			int i;
			byte[] tgaData=null;
			BitmapData bitmapData =null;

			m_BytesPerPixel = 4;

			PixelFormat destFormat = PixelFormat.Format32bppArgb;

			m_bmpDest32 = new Bitmap((int)m_width, (int)m_height,destFormat);

			Rectangle lockrect = new Rectangle(0, 0, (int)m_width, (int)m_height);
			Rectangle destRect = lockrect;
						
			
			// Locking this bitmap for write access.
			bitmapData = m_bmpDest32.LockBits(destRect,
				ImageLockMode.ReadWrite,
				m_bmpDest32.PixelFormat);
			
			// I am pretty sure that the memory location of our bitmap is
			// returned in Scan0 since we passed in 8.8.8.8 format.
			IntPtr destMB = bitmapData.Scan0;

			pixelCount = m_bmpDest32.Width*m_bmpDest32.Height*(int)m_BytesPerPixel;

			tgaData = new byte [pixelCount];

			i = 0;

			_reader.ReadBytes((int)bytes2Skip);

			while (i < pixelCount)
			{

				tgaData[i + 2] = _reader.ReadByte();
				tgaData[i + 1] = _reader.ReadByte();
				tgaData[i] = _reader.ReadByte();
				tgaData[i + 3] = 255;

				i = i+ (int)m_BytesPerPixel;

			}

			// copy our temporary image to the unmanaged memory location as 
			// specified by the destMB.
			System.Runtime.InteropServices.Marshal.Copy(tgaData,0,destMB,pixelCount);

			m_bmpDest32.UnlockBits(bitmapData);

			status = 1;

			return status;
		}

		//--------------------------
		// Read and decode a 16 bit Targa image
		//--------------------------
		private int ReadTGA16(byte bytes2Skip)
		{
			int status;
			byte[] RGB = null;

			int	pixelCount;

			int i = 0;
			byte[] tgaData=null;
			BitmapData bitmapData =null;

			m_BytesPerPixel = 4; 

			PixelFormat destformat = PixelFormat.Format32bppArgb;
			m_bmpDest32 = new Bitmap((int)m_width, (int)m_height,destformat);

			Rectangle lockrect = new Rectangle(0, 0, (int)m_width, (int)m_height);
			Rectangle destRect = lockrect;
						
			// Locking this bitmap for write access.
			bitmapData = m_bmpDest32.LockBits(destRect,
				ImageLockMode.ReadWrite,
				m_bmpDest32.PixelFormat);
			
			// I am pretty sure that the memory location of our bitmap is
			// returned in Scan0 since we passed in 8.8.8.8 format.
			IntPtr destMB = bitmapData.Scan0;

			pixelCount = m_bmpDest32.Width* m_bmpDest32.Height*(int)m_BytesPerPixel;

			tgaData = new byte [pixelCount];

			int retVal ;
			_reader.ReadBytes((int)bytes2Skip);

			while (i < pixelCount) 
			{
				RGB = new byte[2]  ;
				RGB = _reader.ReadBytes(2);

				tgaData[i]= (byte)((RGB[1] & 0x7c) << 1);
				tgaData[i + 1] = (byte)((RGB[1] & 0x03) << 6 | (RGB[0] & 0xE0) >> 2);
				tgaData[i + 2] = (byte)((RGB[0] & 0x1F) << 3);

				if ((RGB[1] & 0x80) == 0) 
				{
					retVal=1;
				}
				else
				{
					retVal=0;
				}

				uint N =  (uint)retVal ;
				tgaData[i + 3] = (byte)((uint)(255.0f*(N)) & 0xff);

				i = i+ (int)m_BytesPerPixel;		
			}

			// copy our temporary image to the unmanaged memory location as 
			// specified by the destMB.
			System.Runtime.InteropServices.Marshal.Copy(tgaData,0,destMB, pixelCount);

			m_bmpDest32.UnlockBits(bitmapData);

			status = 1;

			return status;
		}

		//--------------------------
		// This is in place to rotate 
		//
		// by the descriptor's bits 4 and 5 (the corner of the first pixel)
		//--------------------------
		private void FlipImage(int ImageDesc)
		{
			if (ImageDesc < 0x10) 
			{
				m_bmpDest32.RotateFlip(RotateFlipType.Rotate180FlipX);
			} 
			else if ((ImageDesc & 0x30) == 0x10) 
			{
				m_bmpDest32.RotateFlip(RotateFlipType.Rotate180FlipNone);
			}
			else if ((ImageDesc & 0x30) == 0x20) 
			{
				// leave as is
			} 
			else if ((ImageDesc & 0x30) != 0) 
			{
				// horizontal flip
				m_bmpDest32.RotateFlip(RotateFlipType.RotateNoneFlipX);
			}
		}

	}
}
