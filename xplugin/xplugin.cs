/*
 * Imports DirectX .x model files into a host IModel as a plugin. DoImport resets per-import state,
 * opens a StreamReader and checks the header line. Text files then go through ReadTextXFile, which
 * pulls tokenized lines from ReadLineTokens and routes lines starting with F or M to
 * ReadObjectTxt, which calls the mesh, frame matrix, texture coordinate and material readers.
 * These readers share the one reader and pass data along through fields: ReadMesh sets curIMeshRef
 * and vertIndexOffset, which ReadMaterial and ReadMeshTextureCoords rely on later. So a Mesh block
 * must come before its materials and coordinates, and an import succeeds when at least one mesh
 * was created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PluginInterface;
using GeometryInterface;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;
using System.Globalization;

namespace xplugin
{
    public class xplugin : IPlugin
    {
        /// <summary>
        /// Target model for the current import; set by DoImport and written to by the mesh, texture
        /// coordinate and material readers.
        /// </summary>
        public IModel IModelRef;
        /// <summary>
        /// Mesh that the latest Mesh block created or found by name. ReadMaterial attaches
        /// materials to it and refuses to run while it is null, which is the value DoImport resets
        /// it to.
        /// </summary>
        public IMesh curIMeshRef;

        /// <summary>
        /// Counts meshes newly created during this import; a Mesh block whose name already exists
        /// reuses that mesh and is not counted. DoImport returns true only when this is above zero.
        /// </summary>
        private int m_MeshCnt = 0;
        /// <summary>
        /// Counts binary records whose name TokenNameIsTemplateId accepts; ReadBinXFile sets it to
        /// zero after a read error.
        /// </summary>
        private int m_ObjCnt = 0;
        /// <summary>
        /// Byte length of the file opened by ReadBinXFile; it bounds that method's loop and is what
        /// FileSizeBytes reports.
        /// </summary>
        public long _lLength;
        public int _bytesread;
        public int _version;

        /// <summary>
        /// Sixteen values of the last FrameTransformMatrix read, in file order.
        /// ReadMeshTextureCoords checks element 14, and ReadTextXFile clears it after the file so
        /// it cannot carry into a later import on this instance.
        /// </summary>
        public float[] m_Cur4x4Matrix = null;
        /// <summary>
        /// Text reader over the file, shared by the header check and every text reader; created and
        /// disposed in DoImport.
        /// </summary>
        public StreamReader _reader;
        /// <summary>
        /// Binary reader used by ReadBinXFile and the token readers it calls; set back to null when
        /// that method finishes.
        /// </summary>
        public BinaryReader _binreader = null;
        public FileStream _inStream;

        public bool bSingleHostModel;


        /// <summary>
        /// Model vertex count captured when the current Mesh block began. It is added to the file's
        /// mesh-local indices so they address the model-wide vertex list, and it is the base index
        /// for texture coordinates.
        /// </summary>
        public int vertIndexOffset;
        /// <summary>
        /// Model triangle count captured when the current Mesh block began.
        /// </summary>
        public int triIndexOffset;

        // necessary
        public string myType;
        public string myExtension;
        public int myExtCount;
        public string myName;
        public string myDescription;
        public string myAuthor;
        public string myVersion;
        public IPluginHost myHost;

        /// <summary>
        /// Count of bytes consumed from the binary stream. Each binary read adds its size by hand,
        /// and ReadBinXFile stops once this reaches the file length.
        /// </summary>
        private int m_CurBytePosition;
        /// <summary>
        /// Last 16-bit token read from the binary stream; ProcessObject reads it after
        /// ReadRecordBearingTokens returns.
        /// </summary>
        private short curToken;

        public virtual IPluginHost GetHost() { return (this.myHost); }
        public virtual void SetHost(IPluginHost host) { this.myHost = host; }

        public virtual String Type() { return (this.myType); }
        /// <summary>
        /// The index argument is ignored; ExtensionCount reports one extension.
        /// </summary>
        public virtual String Extension(int i) { return (this.myExtension); }
        public virtual int ExtensionCount() { return (this.myExtCount); }
        public virtual String Name() { return (this.myName); }
        public virtual String Description(int i) { return (this.myDescription); }
        public virtual String Author() { return (this.myAuthor); }
        public virtual String Version() { return (this.myVersion); }

        public virtual int BytesRead() { return _bytesread; }

        public virtual int FileSizeBytes() { return (int)_lLength; }

        /// <summary>
        /// Float width, 32 or 64, taken from the last four header characters.
        /// </summary>
        int m_iFloatSize = 0;
        /// <summary>
        /// True when the header format field reads bin. A field other than txt or bin leaves it
        /// false, and the file is then parsed as text.
        /// </summary>
        bool m_bIsBinFile = false;
        bool m_bHeaderRead = false;
        StreamWriter m_DebugFile;
        StringBuilder m_debugStrBuilder;


        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool DoImport(String filePath, List<GeometryInterface.IModel> _IModelList)
        {
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool DoImport(String filePath, GeometryInterface.IModel Model)
        {
            bool bRVal = true;  //(..f this XFILE import function is being called; then it must have been Selected for import manually by user.)

            // Resets every per-import field so the same plugin instance can import several files
            // in turn; counters left over from an earlier call would otherwise decide this call's
            // result.
            m_iFloatSize = 0;
            m_bIsBinFile = false;

            m_bHeaderRead = false;
            m_ObjCnt = 0;
            m_MeshCnt = 0;

            bSingleHostModel = true;

            // The material reader later uses FullFilePath to find texture files next to the model.
            IModelRef = Model;
            IModelRef.FullFilePath = filePath;
            curIMeshRef = null;

            _bytesread = 0;

            // Opened outside the try, so a missing or unreadable file throws from here to the
            // caller instead of returning false.
            _reader = new StreamReader(filePath);

            try
            {
            // The header line is consumed here, so the text readers start at the line after it.
            if (!ReadXFileHeader())
            {
                MessageBox.Show("\n Aborting Operation! Due to x file header not conforming to format specification.", "Corrupt FileHeader XFILE Import MESSAGE",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }

            if (!m_bIsBinFile)
            {
                // Parse errors such as a malformed number throw out of here; the finally block
                // still disposes the reader.
                ReadTextXFile();
                _reader.Close();
            }
            else
            {
                // Binary files are only reported and nothing is read, so m_MeshCnt stays 0 and the
                // import returns false.
                MessageBox.Show("\n Binary X File not fully supported Yet.", "XFILE Import MESSAGE",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                _reader.Close();
            }
            }
            finally
            {
            // Also runs on the early return after a bad header, so that path releases the file
            // too.
            if (_reader != null) _reader.Dispose();
            _reader = null;
            }

            // A file with no Mesh block gives false even when the text parsed without error.
            bRVal = (m_MeshCnt > 0);

            return bRVal;
        }


        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool DoExport(String filePath, List<GeometryInterface.IModel> _IModelList)
        {
            return false;
        }


        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool DoExport(String filePath, GeometryInterface.IModel Model)
        {
            MessageBox.Show("DirectX X file exporter not implemented yet ", "xplugin DoExport");

            return true;
        }


        /// <summary>
        /// Fills the metadata the host reads through Type, Extension, Name and the other getters.
        /// myHost is cleared here and has to be set again through SetHost.
        /// </summary>
        public virtual void Initialize()
        {
            _bytesread = 0;

            myType = "import";

            myExtension = ".x";
            myExtCount = 1;
            myName = "DirectX X Plugin";
            myDescription = "DirectX X file";
            myAuthor = "Belvodex Rentato";
            myVersion = "1.0.1";
            myHost = null;
            bSingleHostModel = false;
        }


    /// <summary>
    /// Reads one 16-bit token and, when it is 1, the name that follows it. A name that
    /// TokenNameIsTemplateId accepts raises m_ObjCnt and goes to ProcessObject. Every path returns
    /// false, and a token other than 1 is consumed without its payload.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    private bool ReadRecordBearingTokens()
        {
            string tokenName = null;

            curToken = (short)(_binreader.ReadUInt16());
            m_CurBytePosition = m_CurBytePosition + 2;

            if (1 == curToken)
            {
                tokenName = GetTokenName();
                if (!string.IsNullOrEmpty(tokenName))
                {
                    if (TokenNameIsTemplateId(tokenName) != 0)
                    {
                        ++m_ObjCnt;
                        ProcessObject(tokenName);
                    }
                }
            }

            return false;
        }


    /// <summary>
    /// Reads a 4-byte length and then that many characters. A length over 255 returns null after
    /// only the length has been consumed, so the caller skips the object.
    /// </summary>
    private string GetTokenName()
        {
            StringBuilder bldr = null;

            // Get the length of token name
            int nameLength = 0;

            nameLength = _binreader.ReadInt32();

            m_CurBytePosition = (int)(m_CurBytePosition + 4);

            if (nameLength > 255)
            {
                return null;
            }

            bldr = new StringBuilder();
            bldr.EnsureCapacity(255 + 1);

            // Read token name
            for (int i = 0; i + 1 < nameLength + 1; ++i)
            {
                // The loop test i + 1 < nameLength + 1 equals i < nameLength: a length of 5 reads
                // five characters, and a zero or negative length reads none and gives an empty
                // string.
                char curChar = _binreader.ReadChar();

                m_CurBytePosition = (int)(m_CurBytePosition + 1);

                bldr.Append(curChar.ToString());
            }
                        
            return bldr.ToString();
        }


    /// <summary>
    /// Returns 1 for the eight template names, matched exactly and case-sensitively, and 0 for
    /// anything else.
    /// </summary>
    int TokenNameIsTemplateId(String token)
        {
            return (token.Equals("Frame") ||
                     token.Equals("FrameTransformMatrix") ||
                     token.Equals("MeshMaterialList") ||
                     token.Equals("MeshNormals") ||
                     token.Equals("MeshTextureCoords") ||
                     token.Equals("TextureFilename") ||
                     token.Equals("Material") ||
                     token.Equals("Mesh")) ? 1 : 0;
        }


        /// <summary>
        /// Only a Mesh object does work. ReadRecordBearingTokens reads the token after the name,
        /// and because it returns false the branch is always entered for Mesh. The token it left in
        /// curToken must be 10 or 2; any other value shows a message and returns false. Other
        /// object IDs return true with nothing read.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool ProcessObject(String ObjectID)
        {
            StringBuilder name  = null;
            String meshName = null;
            StringBuilder defaultName = null;

            name = null;

            if (ObjectID.Equals("Mesh")
                    && !ReadRecordBearingTokens())
            {

                // With MeshNameCounter at 4 the counter becomes 5 and the mesh is named Mesh5; the
                // 2 branch below builds the same kind of name.
                if (curToken == 10)
                {
                    ++Module1.MeshNameCounter;
                    defaultName = new StringBuilder("Mesh");
                    defaultName.Append(Module1.MeshNameCounter);
                    meshName = defaultName.ToString();
                }

                else if (2 == curToken)
                {
                    ++Module1.MeshNameCounter;
                    name = new StringBuilder("Mesh");
                    name.Append(Module1.MeshNameCounter);

                    meshName = name.ToString();
                }
                else
                {
                    MessageBox.Show("Unexpected curToken Processing Mesh = " + curToken, "ProcessObject");
                    return false;
                }

                ReadMeshBin(meshName);
            }

            return true;
        }

        /// <summary>
        /// Reads the vertex list and then the face list that follow a binary Mesh name, in that
        /// order. It uses the same index offset and triangle fan as the text ReadMesh.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool ReadMeshBin(String meshName)
        {
            System.Collections.Generic.List<int> vectorIndices = null;
            int numTris = 0, vertexListCount = 0;
            GeometryInterface.IMesh meshRef = null;

            int index1, index2, index3;

            // Captured before any vertex is added, so this mesh's zero-based indices map onto its
            // own vertices in the model list.
            int vertexOffset = IModelRef.VertexCount;
            int corner = 0;
            int j, k;

            curToken = (short)(_binreader.ReadUInt16());
            m_CurBytePosition = m_CurBytePosition + 2;

            // A mesh with this name is reused; only a new one counts toward m_MeshCnt.
            meshRef = IModelRef.GetMesh(meshName);

            if (meshRef == null)
            {
                meshRef = IModelRef.CreateMesh();
                IModelRef.AddMesh(meshRef);
                meshRef.Name = meshName;
                ++m_MeshCnt;
            }

            curIMeshRef = meshRef;

            // Token 6 is read here as a list count followed by the vertex count. Token 7 then
            // opens the float data: a float count, then numVertices x, y, z triples.
            if (6 == curToken)
            {
                int numVertices = 0;

                vertexListCount = 0;
                vertexListCount = _binreader.ReadInt32();
                m_CurBytePosition = m_CurBytePosition + 4;

                float z, y, x;

                numVertices = _binreader.ReadInt32();
                m_CurBytePosition = m_CurBytePosition + 4;

                curToken = (short)(_binreader.ReadUInt16());
                 m_CurBytePosition = m_CurBytePosition + 2;

                if (7 == curToken)
                {
                    int floatCount = 0;

                    floatCount = _binreader.ReadInt32();

                    m_CurBytePosition = m_CurBytePosition + 4;

                    // Assuming float data
                    for (int m = 0; m < numVertices; ++m)
                    {
                        // Each vertex is three 4-byte floats, 12 bytes per vertex, each counted
                        // into m_CurBytePosition.
                        x = _binreader.ReadSingle();
                            m_CurBytePosition = (int)(m_CurBytePosition + 4);

                        y = _binreader.ReadSingle();
                            m_CurBytePosition = (int)(m_CurBytePosition + 4);

                        z = _binreader.ReadSingle();
                            m_CurBytePosition = (int)(m_CurBytePosition + 4);

                        // convert to left handed coordinates
                        IModelRef.AddVertex(x, -z, y, 0);
                    }
                }
            }

            j = 0;
            k = 0;

            // The face section again starts with token 6, then a list count and a face count. Each
            // face is a corner count followed by that many indices.
            curToken = (short)(_binreader.ReadUInt16());
            m_CurBytePosition = m_CurBytePosition + 2;

            if (6 == curToken)
            {
                int numFaces = 0;
                int faceListCount = 0;

                faceListCount = _binreader.ReadInt32();
                m_CurBytePosition = (int)(m_CurBytePosition + 4);

                numFaces = _binreader.ReadInt32();
                m_CurBytePosition = (int)(m_CurBytePosition + 4);

                for (j = 0; j < numFaces; ++j)
                {
                    int curNumVertices = _binreader.ReadInt32();
                    m_CurBytePosition = (int)(m_CurBytePosition + 4);

                    vectorIndices = new System.Collections.Generic.List<int>();

                    for (k = 0; k < curNumVertices; ++k)
                    {
                        int curIndex = _binreader.ReadInt32();
                        m_CurBytePosition = (int)(m_CurBytePosition + 4);

                        vectorIndices.Add(curIndex);
                    }

                    // Fans the face from its first corner: corners [0,1,2,3] give triangles
                    // (0,1,2) and (0,2,3), each shifted by vertexOffset. A face with fewer than
                    // three corners gives numTris of zero or less and adds nothing.
                    corner = 1;
                    numTris = vectorIndices.Count - 2;

                    for (int n = 0; n < numTris; ++n)
                    {
                        index1 = vectorIndices[0] + vertexOffset;
                        index2 = vectorIndices[corner] + vertexOffset;
                        index3 = vectorIndices[corner + 1] + vertexOffset;

                        // TriangleCount is read before AddTriangle, so all three corners receive
                        // the same value for this triangle.
                        IModelRef.SetDuplicateVert( index1, IModelRef.TriangleCount );
                        IModelRef.SetDuplicateVert( index2, IModelRef.TriangleCount );
                        IModelRef.SetDuplicateVert( index3, IModelRef.TriangleCount );

                        curIMeshRef.AddTriangle(0, index1, index2, index3);
                        IModelRef.AddTriangle(index1, index2, index3);

                        ++corner;
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Checks the first line against the .x header layout, as in 'xof 0303txt 0032'. Characters
        /// 0-3 must be 'xof ', characters 8-11 choose txt or bin, and characters 12-15 must be 0032
        /// or 0064. Characters 4-7 are not checked.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
            private bool ReadXFileHeader()
        {
            String headXLine = null;

            headXLine = _reader.ReadLine();

            // Requiring length 16 makes every index up to 15 below valid.
            if (headXLine == null || headXLine.Length < 16 || headXLine[0] != 'x' || headXLine[1] != 'o' || headXLine[2] != 'f' || headXLine[3] != ' ')
            {
                return false;
            }

            // A format field other than txt or bin is not rejected; m_bIsBinFile keeps the false
            // that DoImport set.
            if (headXLine[8] == 't' && headXLine[9] == 'x' && headXLine[10] == 't' && headXLine[11] == ' ')
            {
                m_bIsBinFile = false;
            }
            else if (headXLine[8] == 'b' && headXLine[9] == 'i' && headXLine[10] == 'n' && headXLine[11] == ' ')
            {
                m_bIsBinFile = true;
            }

            if (headXLine[12] != '0' || headXLine[13] != '0')
            {
                return false;
            }

            // The first test rejects anything but 6 or 3 at character 14. The pair tests then
            // require 64 or 32 exactly, so 0063 or 0034 also fail.
            if (!(headXLine[14] == '6' || headXLine[14] == '3'))
            {
                return false;
            }
            else if (headXLine[14] == '6' && headXLine[15] == '4')
            {
                m_iFloatSize = 64;
                m_bHeaderRead = true;
            }
            else if (headXLine[14] == '3' && headXLine[15] == '2')
            {
                m_iFloatSize = 32;
                m_bHeaderRead = true;
            }
            else return false;

            return true;
        }


        /// <summary>
        /// Opens its own FileStream on the model path and reads records until the byte counter
        /// reaches the file length. Any exception ends the loop and zeroes m_ObjCnt, so the result
        /// is true only when a template object was seen and no error occurred.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool ReadBinXFile()
        {
            bool bRval = false;

            _inStream = new FileStream(IModelRef.FullFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
            _binreader = new BinaryReader(_inStream);

            _lLength = _inStream.Length;

            m_CurBytePosition = 0;
            // Each pass reads at least the 2-byte token, so the counter always grows; reading past
            // the end throws and leaves through the catch.
            while (m_CurBytePosition < _lLength)
            {
                try
                {
                    ReadRecordBearingTokens();
                }
                catch (Exception)
                {
                    m_ObjCnt = 0;
                    break;
                }
                continue;
            }

            _binreader.Close();
            if ( _binreader != null ) _binreader.Dispose();
            _binreader = null;

            if (m_ObjCnt == 0)
                bRval = false;
            else
                bRval = true;

            return bRval;
        }


        /// <summary>
        /// Routes a tokenized line by its first token, matched exactly and case-sensitively. Frame,
        /// MeshNormals and MeshMaterialList are recognized but read nothing, so ReadTextXFile's
        /// loop skips their data lines. Only ReadMesh affects the return value.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool ReadObjectTxt(String[] line)
        {
            bool bRval = true;

            if (line[0].Equals("Frame"))
            {
            }
            else if (line[0].Equals("FrameTransformMatrix"))
            {
                ReadFrameTransformMatrix(line);
            }
            else if (line[0].Equals("template"))
            {
            }
            else if (line[0].Equals("Mesh"))
            {
                bRval = ReadMesh(line);
            }
            else if (line[0].Equals("MeshNormals"))
            {
            }
            else if (line[0].Equals("MeshMaterialList"))
            {
            }
            else if (line[0].Equals("MeshTextureCoords"))
            {
                ReadMeshTextureCoords();
            }
            else if (line[0].Equals("Material"))
            {
                ReadMaterial(line);
            }


            return bRval;
        }



        /// <summary>
        /// Scans the rest of the file line by line. Only lines whose first token starts with F or M
        /// are passed on, so numbers, braces and other blocks are skipped one line at a time. The
        /// readers called from here consume their own data lines from the same reader, so the loop
        /// resumes after the block they read.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool ReadTextXFile()
        {
            String[] line = null;
            String firstStr = null;


            while (!_reader.EndOfStream)
            {
                line = ReadLineTokens();

                // ReadLineTokens gives null at end of stream and for a line made only of
                // delimiters.
                if (line != null)
                {
                    firstStr = line[0];

                    switch (firstStr[0])
                    {
                        case 'F':
                        case 'M':
                            ReadObjectTxt(line);
                            break;
                    }
                }
            }

            if (m_Cur4x4Matrix != null)
            {
                m_Cur4x4Matrix = null;
            }

            return true;
        }


        /// <summary>
        /// Reads one text Mesh block. The header line gives the name; then come a vertex count
        /// line, that many vertex lines, a face count line and that many face lines, all read
        /// through ReadLineTokens. Returns false without reading further when the header shape is
        /// not recognized.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool ReadMesh(String[] line)
        {
            int numVertices = 0;
            int numFaces = 0;
            int numFaceVertices = 0;

            int i = 0, j = 0;

            String[] vertexTokens = null;
            String[] faceTokens = null;

            String meshName = null;
            IMesh rPODMesh;

            int index1, index2, index3;


            meshName = null;
            rPODMesh = null;
            vertexTokens = null;  //data lines
            faceTokens = null;

            // Accepted headers: 'Mesh {' gives NoName, 'Mesh name {' gives name, and 'Mesh name'
            // expects the brace on the next line, which ReadLineTokens consumes below.
            if (line.Length > 3)
            {
                return false;
            }

            if (line.Length == 2)
            {
                if (line[0].Equals("Mesh"))
                {
                    if (line[1].Equals("{"))
                    {
                        meshName = "NoName";
                    }
                    else
                    {
                        meshName = line[1];

                        // Discards the line that holds the opening brace.
                        ReadLineTokens();
                    }
                }
                else
                {
                    return false;
                }
            }

            //..
            //..  Process line of length 3
            if (line.Length == 3)
            {
                if (line[0].Equals("Mesh") && line[2].Equals("{"))
                {
                    meshName = line[1];
                }
                else
                {
                    return false;
                }
            }


            // see if mesh exists
            rPODMesh = IModelRef.GetMesh(meshName);

            // A name already in the model reuses that mesh, and new vertices and triangles are
            // still appended to it; only a new mesh raises m_MeshCnt.
            if (rPODMesh == null)
            {
                rPODMesh = IModelRef.CreateMesh();
                IModelRef.AddMesh(rPODMesh);
                rPODMesh.Name = meshName;
                m_MeshCnt += 1;
            }

            curIMeshRef = rPODMesh;
            // Both offsets are taken before this block adds anything. For example, after a first
            // mesh of 8 vertices, index 0 in this block becomes model vertex 8.
            vertIndexOffset = IModelRef.VertexCount;
            triIndexOffset = IModelRef.TriangleCount;

            //..               VERTICES
            ////////////////////////////////////////////////

            line = ReadLineTokens();        //..read num_vertices

            // A line such as '8;' tokenizes to '8' because ';' is a delimiter.
            numVertices = int.Parse(line[0]);

            for (i = 0; i < numVertices; i++)
            {
                vertexTokens = ReadLineTokens();      //..read vertices

                float x, y, z;
                // For example, '1.0;2.0;3.0;,' yields 1, 2, 3, and AddVertex receives (1, -3, 2).
                // Invariant culture keeps '.' as the decimal mark whatever the system locale.
                x = (float)(double.Parse(vertexTokens[0], CultureInfo.InvariantCulture));
                y = (float)(double.Parse(vertexTokens[1], CultureInfo.InvariantCulture));
                z = (float)(double.Parse(vertexTokens[2], CultureInfo.InvariantCulture));

                //..vertex expected in x y then z

                IModelRef.AddVertex(x, -z, y, 0);   //..convert to left handed coordinates
                // Called once per vertex with first argument -1; ReadMeshTextureCoords later
                // passes real indices starting at vertIndexOffset.
                IModelRef.AddTVertex(-1, 0.5f, 0.5f, 0.5f);     //..initial texture color
            }


            //..               FACES
            ////////////////////////////////////////////////

            line = ReadLineTokens();        //..read num_face_vertices

            numFaces = int.Parse(line[0]);

            // Get faces
            //
            for (i = 0; i < numFaces; i++)
            {
                faceTokens = ReadLineTokens();      //..read faces

                // The face line '4;0,1,2,3;,' gives tokens 4, 0, 1, 2, 3: the corner count, then
                // the corner indices starting at token 1.
                numFaceVertices = int.Parse(faceTokens[0]);

                int numTris = numFaceVertices - 2;

                // j walks the fan. With 4 corners numTris is 2, giving triangles from tokens
                // (1,2,3) and (1,3,4), which are indices (0,1,2) and (0,2,3) before the offset.
                j = 2;
                for (int tri = 0; tri < numTris; tri++)
                {
                    index1 = int.Parse(faceTokens[1]) + vertIndexOffset;  //..vertIndexOffset  = index into vertices array 
                    index2 = int.Parse(faceTokens[j]) + vertIndexOffset;
                    index3 = int.Parse(faceTokens[j + 1]) + vertIndexOffset;

                    // All three calls pass the triangle count from before this triangle is added.
                    IModelRef.SetDuplicateVert(index1, IModelRef.TriangleCount);
                    IModelRef.SetDuplicateVert(index2, IModelRef.TriangleCount);
                    IModelRef.SetDuplicateVert(index3, IModelRef.TriangleCount);                    

                    // Each triangle goes both to the mesh, with first argument 0, and to the
                    // model's own list.
                    curIMeshRef.AddTriangle(0, index1, index2, index3);  //..add tri to Mesh
                    IModelRef.AddTriangle(index1, index2, index3);  //..add tri to Model
                    j += 1;
                }
            }

            return true;
        }

        /// <summary>
        /// Reads a count line and then one u, v pair per line, writing each pair to the texture
        /// vertex at vertIndexOffset + i. It must therefore follow the Mesh block whose vertices it
        /// textures.
        /// </summary>
        private void ReadMeshTextureCoords()
        {
            int i;

            String[] tokens = null;
            String[] line = null;


            line = ReadLineTokens();        //..read number of texture coords
            int numTexCoords = int.Parse(line[0]);

            float u;   //..for xfile vertex floats
            float v;

            for (i = 0; i < numTexCoords; i++)
            {

                tokens = ReadLineTokens();      //..read tex-coords

                u = (float)double.Parse(tokens[0], CultureInfo.InvariantCulture);  //..convert dbl to float
                // v is flipped to 1 - v and then negated when stored: a file v of 0.25 becomes
                // 0.75 and is stored as -0.75.
                v = (float)(1.0 - (float)double.Parse(tokens[1], CultureInfo.InvariantCulture));  //..must convert dbl in x file to float

                if (m_Cur4x4Matrix != null)
                {
                    // When element 14 of the last frame matrix lies strictly between -50 and -49,
                    // the flip is undone, and a file v of 0.25 is stored as -0.25.
                    if (m_Cur4x4Matrix[14] > (-50) && m_Cur4x4Matrix[14] < (-49))  //. mirror transform
                    {
                        v = (float)double.Parse(tokens[1], CultureInfo.InvariantCulture);
                    }
                }

                IModelRef.AddTVertex(vertIndexOffset + i, u, -v, 0);
            }

        }

        /// <summary>
        /// Fills m_Cur4x4Matrix with 16 floats in file order, reading as many lines as needed. A
        /// line may hold one value or several, such as four per row or all 16 at once. The new
        /// array replaces any earlier matrix even when the header shape is rejected, which leaves
        /// it all zeros.
        /// </summary>
        private void ReadFrameTransformMatrix(String[] line)
        {
            int j, i, k;

            String[] braceLine = null;
            String[] rowValues;
            String[] lineValues = null;

            m_Cur4x4Matrix = new float[16];
            i = 0;

            // 'FrameTransformMatrix' alone expects '{' alone on the next line; otherwise nothing
            // is read.
            if (line.Length == 1)
            {
                braceLine = ReadLineTokens();

                if (braceLine.Length == 1 && braceLine[0].Equals("{"))
                {
                    while (i < 16)       //just read the  4X4 matix
                    {
                        rowValues = ReadLineTokens();
                        for (k = 0; k < rowValues.Length; k++)
                        {
                            m_Cur4x4Matrix[i] = (float)(double.Parse(rowValues[k], CultureInfo.InvariantCulture));
                            ++i;
                        }
                    }
                }
            }
            else if (line.Length == 2)
            {
                // 'FrameTransformMatrix {' starts the values on the next line; any other second
                // token reads nothing.
                if (line[1].Equals("{"))
                {
                    while (i < 16)       //just read the  4X4 matix
                    {
                        lineValues = ReadLineTokens();

                        for (j = 0; j < lineValues.Length; j++)
                        {
                            m_Cur4x4Matrix[i] = (float)double.Parse(lineValues[j], CultureInfo.InvariantCulture);   //converting to float
                            ++i;
                        }
                    }
                }
            }
            else
            {
                // A header of three or more tokens only shows a message.
                MessageBox.Show("\n ReadFrameTransformMatrix : !the4x4Matrix->Length == 16 " + line.Length, 
                    "xplugin::ReadFrameTransformMatrix MESSAGE", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Reads a Material block into a new material on curIMeshRef. After the header come the
        /// face color, power, specular and emissive lines in that fixed order, then one more line
        /// that is checked for TextureFilename. Unnamed materials get a generated name.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private bool ReadMaterial(String[] line)
        {
            String matName = null;
            IMaterial podMaterial = null;
            String[] nextLine = null;

            String[] faceColor = null;
            String[] power = null;
            String[] specularColor = null;
            String[] emissiveColor = null;

            String filename = null;
            String[] filenameLine = null;
            String filepath = null;
            System.IO.FileInfo info;
            String podModel;
            String podDirectory;
            String texFilename;

            ITexture tx;

            matName = null;
            podMaterial = null;
            nextLine = null;

            // Materials belong to the current mesh, so a Material block before any Mesh block is
            // refused.
            if (curIMeshRef == null)
            {
                MessageBox.Show("\n DXID_MATERIAL : curIMeshRef == nullptr ", 
                       "xplugin::ReadMaterial MESSAGE", MessageBoxButtons.OK );

                return false;
            }

            if (line == null)
            {
                MessageBox.Show("\n DXID_MATERIAL : line != nullptr ", 
                    "xplugin::ReadMaterial MESSAGE", MessageBoxButtons.OK);

                return false;
            }

            if (line.Length > 3)
            {
                return false;
            }

            // 'Material' alone requires '{' on the next line.
            if (line.Length == 1 && line[0].Equals("Material"))
            {
                nextLine = ReadLineTokens();
                if (!nextLine[0].Equals("{"))
                {
                    return false;
                }

                // Post-increment: with MaterialNameCounter at 3 the name is NoMatName3 and the
                // counter becomes 4.
                matName = "NoMatName" + Module1.MaterialNameCounter++;
            }

            if (line.Length == 2)
            {
                if (line[0].Equals("Material") && line[1].Equals("{"))
                {
                    matName = "NoMatName" + Module1.MaterialNameCounter++;
                }
                else
                {
                    return false;
                }
            }

            if (line.Length == 3)
            {
                if (line[0].Equals("Material") && line[2].Equals("{"))
                {
                    matName = line[1];
                }
                else
                {
                    return false;
                }
            }

            podMaterial = curIMeshRef.CreateMaterial();
            podMaterial.Name = matName;

            faceColor = ReadLineTokens();
            // The power line is read to move past it; its value is not applied to the material.
            power = ReadLineTokens();
            specularColor = ReadLineTokens();
            emissiveColor = ReadLineTokens();

            // The face color feeds both ambient and diffuse. Only its first three values are used,
            // so a fourth alpha value is ignored.
            podMaterial.SetAmbientColor((float)(double.Parse(faceColor[0], CultureInfo.InvariantCulture)), (float)(double.Parse(faceColor[1], CultureInfo.InvariantCulture)), (float)(double.Parse(faceColor[2], CultureInfo.InvariantCulture)));
            podMaterial.SetDiffuseColor((float)(double.Parse(faceColor[0], CultureInfo.InvariantCulture)), (float)(double.Parse(faceColor[1], CultureInfo.InvariantCulture)), (float)(double.Parse(faceColor[2], CultureInfo.InvariantCulture)));
            podMaterial.SetSpecularColor((float)(double.Parse(specularColor[0], CultureInfo.InvariantCulture)), (float)(double.Parse(specularColor[1], CultureInfo.InvariantCulture)), (float)(double.Parse(specularColor[2], CultureInfo.InvariantCulture)));
            podMaterial.SetEmissiveColor((float)(double.Parse(emissiveColor[0], CultureInfo.InvariantCulture)), (float)(double.Parse(emissiveColor[1], CultureInfo.InvariantCulture)), (float)(double.Parse(emissiveColor[2], CultureInfo.InvariantCulture)));

            // This line is consumed whether or not it names a texture; for example, it may be the
            // material's closing brace.
            nextLine = ReadLineTokens();

            // Read texture if it exists as well
            if (nextLine != null && nextLine[0].Equals("TextureFilename"))
            {
                // 'TextureFilename { "tex.png"; }' splits on spaces, quotes and ';' into
                // TextureFilename, {, tex.png, }, so the name is token 2. 'TextureFilename {'
                // alone puts the name on the next line.
                if (nextLine.Length > 2)
                    filename = nextLine[2];
                else if (nextLine.Length == 2)
                {
                    filenameLine = ReadLineTokens();
                    filename = filenameLine[0];
                }

                // Combine with model directory to get full path.
                podModel = IModelRef.FullFilePath;

                info = new System.IO.FileInfo(podModel);
                podDirectory = info.DirectoryName;

                filepath = podDirectory;

                // The texture path is the model file's directory joined by a backslash to the name
                // as written in the file; a model in directory D with tex.png gives D\tex.png.
                texFilename = filepath + @"\" + filename;
                              
                tx = podMaterial.CreateTexture();
                tx.FullFilePath = texFilename;
            }

            return true;
        }


        // Reads the next non-empty line and splits it into tokens
        private String[] ReadLineTokens()
        {
            int i = 0;

            System.Collections.Generic.List<String> tokenList = null;
            String readline = null;
            String[] parts = null;
            String[] tokens = null;

            char[] delim;
            String delims = null;

            readline = null;
            parts = null;
            tokens = null;
            tokenList = null;
            readline = null;

            // Skips zero-length lines only; a line of just spaces passes this loop, splits into
            // nothing and returns null.
            while (string.IsNullOrEmpty(readline))
            {
                readline = _reader.ReadLine();
                if (readline == null)
                {
                    return null;
                }
            }

            tokens = null;

            // Splitting on space, comma, semicolon, tab and double quote strips .x punctuation:
            // '1.0;2.0;3.0;,' gives 1.0, 2.0, 3.0.
            delims = " ,;\t\"";
            delim = delims.ToCharArray();

            parts = readline.Split(delim);

            tokenList = new System.Collections.Generic.List<String>();
            for (i = 0; i < parts.Length; ++i)
            {
                // Split leaves empty strings between adjacent delimiters; they are dropped here.
                if (parts[i] != "")
                {
                    tokenList.Add(parts[i]);
                }
            }

            // An empty token list returns null rather than an empty array.
            if (tokenList.Count > 0)
            {
                tokens = tokenList.ToArray();
            }

            return tokens;
        }

    }
}
