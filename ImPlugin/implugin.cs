// The .im / .pm file (Auran Jet indexed mesh), as DoImport reads it. Little-endian, as BinaryWriter writes:
// uint/int and float are 4 bytes, ushort 2; a string is its size (uint) then that many ASCII bytes (NULs dropped).
// Every chunk is a 4-char ID, an int32 size of what follows, then that many bytes; a chunk the reader does not
// know is skipped by its size, and what a chunk holds beyond what is read of it is skipped too.
//   "JIRF" size "IDXM"   (FILE_Header: the size counts "IDXM" and all chunks after it)
//   "INFO" size  uint version, float[3] position, float[4] rotation, uint chunkCount,
//                uint maxInflPerVertex, uint maxInflPerChunk                        (INFO_Header)
//   chunkCount x "CHNK" size  uint version, uint neighbourID (CHNK_Header), then its chunks, one mesh each:
//       "MATL" size  uint version, name, uint numProperties, numProperties x (name, value),
//                    uint twoSided, float opacity, float[3] ambient, diffuse, specular, emissive,
//                    float shininess, uint numTextures, numTextures x (uint type, fileName, float amount)
//       "GEOM" size  uint version, uint flags, float area, uint vertexCount, uint primitiveCount,
//                    uint indexCount, uint faceNormalCount, uint maxInfluence, boneName,
//                    vertexCount x (float[3] position, float[3] normal, float[2] uv),
//                    indexCount x ushort (primitiveCount triangles of 3 indices into this chunk's vertices),
//                    faceNormalCount x float[3]
//       "NINF" size  uint version, primitiveCount x (ushort[3] primitiveIndex, ushort[3] blockIndex) (Neighbour)
//       "INFL" size  vertexCount x maxInfluence x (uint bone index, float weight); skipped by its size:
//                    meshes are bound to bones by the GEOM bone name
//   "ATCH" size  int nrPoints, int count, count x (name, float[9] orientation, float[3] offset as x, z, y)
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.IO;
using System.Windows.Forms;
using PluginInterface;
using GeometryInterface;
using AnimationInterface;
using ImPlugin;

class NINF_CHUNK
{
    public string m_StrNINFChunkID;
    public uint dwChunkSize;
    public uint dwVersion;

    //vars
    public List<Neighbour> neighbourList;

    public NINF_CHUNK()
    {
        m_StrNINFChunkID = "NINF";
    }

}


namespace ImPlugin
{
    /// <summary>
    /// Description of ImPlugin.
    /// </summary>
    public partial class ImPlugin : IPlugin
    {
        private static String JIRF = "JIRF";
        private static String IDXM = "IDXM";
        private static String INFO = "INFO";
        private static String CHNK = "CHNK";
        private static String MATL = "MATL";
        private static String GEOM = "GEOM";

        // a bunch of chunk names
        private static String NINF = "NINF";
        private static String INFL = "INFL";
        private static String ATCH = "ATCH";

        private static String SKEL = "SKEL";
        private static String BONE = "BONE";

        public IModel IModelRef;

        public long _lLength;
        public int _bytesread;
        public int _version;
        public BinaryReader _reader;
        public FileStream _inStream;
        public bool bSingleHostModel = false;
        public int vertIndexOffset = 0;
        public int triIndexOffset = 0;
        public String myType;
        public String myExtension;
        public int myExtCount;
        public String myName;
        public String myDescription;
        public String myAuthor;
        public String myVersion;
        public IPluginHost myHost;

        public INFO_Header m_InfoHeader;

        public virtual IPluginHost GetHost() { return myHost; }
        public virtual void SetHost(IPluginHost host) { myHost = host; }
        public virtual String Type() { return myType; }

        public virtual String Extension(int i) 
        { 
            if(i == 2) 
                return ".pm";
            else 
                return myExtension;
        }
        
        public virtual int ExtensionCount() { return myExtCount; }
        public virtual String Name() { return myName; }
        public virtual String Description(int i) 
        {
            if(i == 2) 
                return "Auran Jet Progressive Mesh file";
            else 
                return myDescription;
        }

        public virtual String Author() { return myAuthor; }
        public virtual String Version() { return myVersion; }
        public virtual int BytesRead() { return _bytesread; }
        public virtual int FileSizeBytes() { return (int)_lLength; }

        public virtual bool DoImport(String filePath, List<IModel> _IModelList) 
        {
            bool bOK = false;
            return bOK;  
        }

        public virtual bool DoExport(String filePath, List<IModel> _IModelList) 
        {
            bool bOK = false;
            return bOK; 
        }

        public virtual bool DoExport(String filePath, IModel Model) 
        {
            MessageBox.Show("Auran im exporter not implemented yet ", "ImPlugin DoExport");
            return true;
        }

        public virtual void Initialize()
        {
            //bytes already read for the header - reset
            _bytesread = 0;
            myType = "import";
            myExtension = ".im";
			myExtCount = 2;
            myName = "Auran Jet IM Plugin";
            myDescription = "Auran Jet Indexed Mesh file";
            myAuthor = "Alex Marlow";
            myVersion = "1.0.1";
            myHost = null;
            bSingleHostModel = false;
            vertIndexOffset = 0;
            triIndexOffset = 0;
        }

        private String ReadStringTest(int charCount)
        {
            byte[] bChars = null;
            char[] chars = null;
            string s = null;
            Exception e = null;
            bool bComplete = false; ;
            StringBuilder myString;
            long savePos;


            //must use this else othr characters cause a hell of a lot of problems later on,
            //which will make you pull out your hair
            savePos = _inStream.Position;
            myString = new StringBuilder();
            _inStream.Seek(savePos, SeekOrigin.Begin);
            //Read the byte array using Encoding conversion. 

            Encoding sEncode = Encoding.ASCII;
            Encoding dEncode = Encoding.Unicode;

            bChars = _reader.ReadBytes(charCount);
            chars = new char[sEncode.GetCharCount(bChars, 0, bChars.Length)];
            sEncode.GetChars(bChars, 0, bChars.Length, chars, 0);
            s = new string(chars);
            return s;
        }

        /// <summary>
        /// Read file-specified number of chars
        /// </summary>
        private string ReadString(int charCount)
        {    
            StringBuilder myString = null;

            myString = new StringBuilder();

            for (int i = 0; i < charCount; i++)
            {
                char c = _reader.ReadChar();
                if (c != 0)
                    myString.Append(c.ToString());
            }
           
            _bytesread += charCount;

            return myString.ToString();
        }

        /// <summary>
        /// Read an IFF style 4-char chunk ID
        /// bReadSize <-- true if chunk size is to read from file - it is the number of bytes that remain to be read in this chunk (chunks can have sub chunks)
        /// chunkBytesLeft <-- bytes left to read of this chunk. If reading subchunks, this is subtracted appropriately.
        /// </summary>
        private unsafe String ReadChunkID(BinaryReader _reader, bool bReadSize, int* chunkBytesLeft)
        {
            StringBuilder myString = null;
            
            myString = new StringBuilder();

            for(int i=0;i<4;i++)
            {
                char c = _reader.ReadChar();
                myString.Append(c.ToString());
            }

            _bytesread += 4;

            if (bReadSize == true)
            {
                *chunkBytesLeft = _reader.ReadInt32();
                _bytesread += sizeof(Int32);
            }
            else
            {
                *chunkBytesLeft -= sizeof(Int32);
            }

            return myString.ToString();
        }

        private unsafe bool ReadAttribInfoBlocks(int *curChunkSize, List<IModel> aModelList)
        {
            IModelRef = aModelList[0];

            //read each attrib
            for (int i = 0; i < m_InfoHeader.dwChunkCount; i++)
            {
                //read the rest of the sub-chunks
                if (ReadAttribInfoBlock(curChunkSize, IModelRef) == false)
                   return false;
            }

            return true;
        }

        // Returns number of texture bytes read (used for subtraction from parents)
        private int ReadTextureFileInfo(IMaterial matl)
        {
            int totalBytesRead = 0;

            int _textureCount = matl.TextureCount;
            ITexture texture = null;

            for (int i = 0; i < _textureCount; i++)
            {
                texture = matl.CreateTexture();
                texture.Type = (uint)_reader.ReadInt32();
                totalBytesRead += sizeof(Int32);
                int texFileNameLen = _reader.ReadInt32();
                totalBytesRead += sizeof(Int32);
                string sFullPath = ReadString(texFileNameLen);
                texture.FullFilePath = sFullPath;
                totalBytesRead += texFileNameLen;
                texture.Amount = _reader.ReadSingle();
                totalBytesRead += sizeof(float);
                bool b = ValidateTextureFile(matl, texture );
                if (!b)
                    matl.ClearTextures();
            }

            return totalBytesRead;
        }

        //set the full file path to contain primary and alpha textures - only intended as a quick
        //hack for the Jet Animation Tool
        private bool ValidateTextureFile(IMaterial Matl, ITexture aTexture)
        {
            string sFilePath=null;

            string sModelDir;
            string sModelName;

            if(aTexture.FullFilePath.Equals("none"))
                return false;

            sFilePath = aTexture.FullFilePath;

            //add on .txt
            string txtExt = ".txt";
            if (File.Exists(sFilePath))
            {
                return true;
            }
            else
            {
                //try prefixing with directory of the file
                FileInfo fiTex;

                try
                {
                    fiTex = new FileInfo(sFilePath);
                }
                catch (System.Exception)
                { 
                    return false ;
                }

                //Modelpath
                FileInfo fiModel = new FileInfo(IModelRef.FullFilePath);

                //build up a new texture file path from the model dir, and the texture specified in the file
                sModelDir = fiModel.DirectoryName;
                sModelName = fiModel.Name;

                sFilePath = sModelDir + @"\" + fiTex.Name;

                if (File.Exists(sFilePath))
                {
                    aTexture.FullFilePath = sFilePath;
                    return true;
                }

                StringBuilder sbfi = new StringBuilder();
                sbfi.AppendFormat("{0}{1}", sFilePath, txtExt);
                
                if (File.Exists(sbfi.ToString()))
                {
                    //read the txt, and split the filename into the primary and alpha. Assign to te
                    string sContents = ReadTextureDotTxt(sbfi.ToString());
                    
                    StringBuilder sbPrimary = new StringBuilder(sModelDir + @"\");
                    StringBuilder sbAlpha = new StringBuilder(sModelDir + @"\");

                    bool bFoundAlpha = false;

                    // Split on Newline characters.
                    char[] delimiterChars = {'\n'};
                    string[] parts = sContents.Split(delimiterChars);
                    for (int i = 0; i < parts.Length; i++)
                    {
                        string s = parts[i];
                        if (s.Contains("Primary") == true)
                        {
                            //first, trim elements until we reach a '="
                            string FirstPart = "Primary";
                            string trimLeft = s.TrimStart(FirstPart.ToCharArray());
                            string SecondPart = "=";
                            string appendPart = trimLeft.TrimStart(SecondPart.ToCharArray());

                            sbPrimary.Append(appendPart);

                        }
                        else if (s.Contains("Alpha") == true)
                        {
                            //read next part
                            string FirstPart = "Alpha";
                            string trimLeft = s.TrimStart(FirstPart.ToCharArray());
                            string SecondPart = "=";
                            string appendPart = trimLeft.TrimStart(SecondPart.ToCharArray());

                            sbAlpha.Append(appendPart);

                            bFoundAlpha = true;
                        }
                    }

                    aTexture.FullFilePath = sbPrimary.ToString();

                    if ( !File.Exists( sbPrimary.ToString() ) )
                        return false;

                    //--- If alpha was specified, and it was different to the primary, create it
                    if (bFoundAlpha)
                    {
                        if (sbPrimary.ToString() == sbAlpha.ToString())
                        {
                            //alpha is in primary, make it an alpha channel
                            aTexture.HasAlphaChannel = true;
                        }
                        else
                        {
                            //we'll have to make a seperate texture set as the alpha texture

                            GeometryInterface.ITexture alphaTexture = Matl.CreateTexture();

                            alphaTexture.FullFilePath = sbAlpha.ToString();

                            aTexture.AlphaTexture = alphaTexture;

                        }
                    }

                }
                else
                {
                    //can't work out where this texture is
                    return false;
                }

            }

            return true;

        }

        /// <summary>
        /// To be replaced with XML reader
        /// </summary>
        private String ReadTextureDotTxt(String filePath)
        {
            //Create an instance of StreamReader to read from a file passed in as a parameter
            StringBuilder sText = null;

            string sLine = null;
            

            System.IO.StreamReader sr = null;
            sLine = null;
            sText = new StringBuilder();
            sr = File.OpenText(filePath);
            sLine = "";
            //While not at the end of the file, read lines from the file
            while ((sLine = sr.ReadLine()) != null)
            {
                sText.Append(sLine);
                sText.Append("\n"); //replace \r\n with newline char
            }
            sr.Close();

            string ret = sText.ToString();

            return ret;
        }


        private bool ReadATCHBlock(int ChunkBytesToRead)
        {

            int TempBytesToRead = ChunkBytesToRead;

            Int32 nrPoints = _reader.ReadInt32();
            _bytesread += 4; 
            TempBytesToRead -= 4;

            Int32 cnt = _reader.ReadInt32();
            _bytesread += 4;
            TempBytesToRead -= 4;
            
            float[] m;
            float[] offs;
            for (int currAP = 0; currAP < cnt; currAP++)
            {
                // Attachment point name
                Int32 size = _reader.ReadInt32();
                _bytesread += 4;
                TempBytesToRead -= 4;
                string attrName = ReadString(size);
                TempBytesToRead -= size;

                m = new float[9];
                offs = new float[3];

                m[0] = _reader.ReadSingle();
                m[1] = _reader.ReadSingle();
                m[2] = _reader.ReadSingle();
                m[3] = _reader.ReadSingle();
                m[4] = _reader.ReadSingle();
                m[5] = _reader.ReadSingle();
                m[6] = _reader.ReadSingle();
                m[7] = _reader.ReadSingle();
                m[8] = _reader.ReadSingle();
                offs[0] = _reader.ReadSingle();
                offs[2] = _reader.ReadSingle();
                offs[1] = _reader.ReadSingle();

                _bytesread += 48;
                TempBytesToRead -= 48;

                IModelRef.AddAttatchmentPoint(attrName, m, offs);
            }

            //if any bytes are remaining, skip them.
            //bytes read should = ChunkBytesToRead
            Skip(TempBytesToRead);

            return true;
        }


        private void Skip(int nrBytesToSkip)
        {
            if (nrBytesToSkip < 0)
                return;
            _reader.ReadBytes(nrBytesToSkip);
            _bytesread = _bytesread + nrBytesToSkip;
        }
    }
}
//end of namespace
