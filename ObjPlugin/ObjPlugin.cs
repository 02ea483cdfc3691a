/*
 * Reads and writes Wavefront OBJ text through the IPlugin interface. Initialize fills the
 * descriptor fields that the accessors return. DoImport streams a file line by line into an
 * IModel: group lines pick or create the current mesh, and face lines go through ReadFaceInfo,
 * which fan-triangulates into both that mesh and the model. A small state machine (SetReadingState
 * and ReadState) tracks where the vertex block starts and ends. IModelRef and curIMeshRef are
 * shared between DoImport and ReadFaceInfo, so faces are read only after DoImport sets them.
 * DoExport writes 1-based face indices, which import turns back into 0-based ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PluginInterface;
using GeometryInterface;
using System.IO;
using System.Windows.Forms;

namespace ObjPlugin
{
    /// <summary>
    /// Allows implementation of an OBJ plugin
    /// </summary>
    ///
    public partial class ObjPlugin : IPlugin
    {
        /// <summary>
        /// Model that the current import writes into; DoImport sets it, and ReadFaceInfo adds
        /// triangles and duplicate-vertex entries to it.
        /// </summary>
        public IModel IModelRef;
        public IModel curIModelRef;
        /// <summary>
        /// Mesh that face lines are added to. DoImport clears it at the start, each group line
        /// replaces it, and the first face read while it is still null sets it to a mesh named
        /// default00.
        /// </summary>
        public IMesh curIMeshRef;
        public long _lLength;
        public int _bytesread; //total number of bytes read
        public int _version;
        public StreamReader _reader;
        public StreamWriter _writer;
        /// <summary>
        /// Set to false by Initialize and to true by each DoImport call, since an OBJ import feeds
        /// a single host model.
        /// </summary>
        public bool bSingleHostModel;
        public int vertIndexOffset;
        public int triIndexOffset;

        //#####################################
        // Plugin definitions
        //#####################################
        public string myType;
        public string myExtension;
        public int myExtCount;
        public string myName;
        public string myDescription;
        public string myAuthor;
        public string myVersion;
        public IPluginHost myHost;

        //#####################################
        // Flags
        //#####################################
        private   int     iReadingState;
        /// <summary>
        /// Zero-based number of the line being processed. DoImport increments it after every line,
        /// blank ones included, and SetReadingState records vertex-block positions with it.
        /// </summary>
        private   int     m_curLineCnt;
        private   int     m_MeshCnt;
        private   int     m_FaceCnt;
        private   int     m_VertexCnt;
        private   int     m_VertexUVCnt;
        private   int     m_VertexNormalCnt;
        /// <summary>
        /// First and last line numbers of the opening vertex block. SetReadingState fills them when
        /// the state enters and leaves the vertex state.
        /// </summary>
        private   int     m_VertexFirstLine;
        private   int     m_VertexLastLine;
        // bools
        private   bool    bVerticesDone;
        /// <summary>
        /// These flags choose the token layout ReadFaceInfo expects. DoImport resets both to false
        /// before reading.
        /// </summary>
        private   bool    m_bObjectHasUV;
        private   bool    m_bObjectHasNormal;
        private   bool    m_AbortLoad;
        private   StreamWriter  m_DebugFile;
        private   StringBuilder m_debugStrBuilder;

        /// <summary>
        /// retrieves plugin host
        /// </summary>
        /// <returns>IPluginHost object</returns>
        public virtual IPluginHost GetHost()
        {
            return myHost;
        } //GetHost

        /// <summary>
        /// sets plugin host
        /// </summary>
        /// <param name="host">IPluginHost Object</param>
        public virtual void SetHost(IPluginHost host)
        {
          myHost     = host;
        }//SetHost

        /// <summary>
        /// retrieves plugin type
        /// </summary>
        /// <returns>string</returns>
        public virtual string Type()
        {
          return myType;
        }//Type

        /// <summary>
        /// retrieves extension supported
        /// </summary>
        /// <param name="i">index to extension</param>
        /// <returns></returns>
        public virtual string Extension(int i)
        {
            // The index is ignored: the single extension set by Initialize is returned for any i,
            // matching an extension count of 1.
            return myExtension;
        }//Extension

        /// <summary>
        /// number of extensions supported
        /// </summary>
        /// <returns>int</returns>
        public virtual int ExtensionCount()
        {
          return myExtCount;
        }//ExtensionCount

        /// <summary>
        /// retrieves name
        /// </summary>
        /// <returns>string</returns>
        public virtual string Name()
        {
          return myName;
        }//Name

        /// <summary>
        /// retrieves plugin description
        /// </summary>
        /// <param name="i"></param>
        /// <returns>string</returns>
        public virtual string Description(int i)
        {
          // The index is ignored, so every i yields the same description string.
          return myDescription;
        }//Description

        /// <summary>
        /// retrieves author
        /// </summary>
        /// <returns>string</returns>
        public virtual string Author()
        {
          return myAuthor;
        }//Author

        /// <summary>
        /// retrieves version number
        /// </summary>
        /// <returns>int</returns>
        public virtual string Version()
        {
          return myVersion;
        }//Version

        /// <summary>
        /// bytes read at any given time
        /// </summary>
        /// <returns>int</returns>
        public virtual int BytesRead()
        {
          return _bytesread;
        }//BytesRead

        /// <summary>
        /// file size of opened file
        /// </summary>
        /// <returns></returns>
        public virtual int FileSizeBytes()
        {
            return ((int)_lLength);
        }
        #region IPPlugin_Considered_OBS_20110323
        /// <summary>
        /// import models
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="_IModelList"></param>
        /// <returns>bool</returns>
        public virtual bool DoImport(string filePath, List<IModel> _IModelList)
        {
            // This overload performs no import. It only releases a reader left open by earlier
            // work and returns false.
            bool bSuccess = true;
            // Get rid of _reader
            bSuccess = false;
            if (_reader != null)
            {
                _reader.Close();
                IDisposable disposable = this._reader;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                this._reader = null;
            }
            return bSuccess;
        }
        #endregion
        //#####################################################################################
        /// <summary>
        /// Import an OBJ Model
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <param name="Model">mesh container: model</param>
        /// <returns></returns>
        public virtual bool DoImport(string filePath, IModel Model)
        {
            string curLine = null;
            IMesh curMesh = null;
            IMesh activeMesh = null;
            string meshName = null;
            string nextMesh = null;

            // Resets every per-import counter and flag, so one plugin instance can import several
            // files in turn.
            m_MeshCnt        = 0;
            m_FaceCnt        = 0;
            m_VertexCnt      = 0;
            m_VertexUVCnt      = 0;
            m_VertexNormalCnt  = 0;
            m_VertexFirstLine  = 0;
            m_VertexLastLine   = 0;
            // bools
            bVerticesDone      = false;

            iReadingState      = 0;    // Unknown
            m_curLineCnt       = 0;
            m_AbortLoad        = false;
            m_bObjectHasUV = false;
            m_bObjectHasNormal = false;

            // only one host model for OBJ for now
            bSingleHostModel = true;
            // The path is stored on the caller's model before any reading, so it is set even if
            // parsing later throws.
            IModelRef = Model;
            IModelRef.FullFilePath = filePath;
            curIMeshRef = null;

            bool bSuccess = true;
            _bytesread = 0;
            // Opening the file happens before the try block, so if StreamReader throws here there
            // is nothing to close.
            _reader = new StreamReader(filePath);

            int numSmoothingLines = 0;
            int numElseExec   = 0;
            int numIgnoreLine = 0;
            try
            {
            // Peek returns -1 at end of stream, so the loop runs until the file is exhausted.
            while (_reader.Peek() >= 0)
            {
                curLine = _reader.ReadLine();

                if (string.IsNullOrEmpty(curLine)) // either null or empty
                {
                    // Blank lines are only counted here, but they still advance m_curLineCnt
                    // below.
                    numIgnoreLine++;
                }
                else
                {
                    // Dispatch uses only the first character. Comment lines, usemtl and other
                    // unknown keywords fall to the final else and are just counted. Any line
                    // starting with v, including vt and vn, goes to ReadVertexInfo.
                    char theChar = curLine[0];

                    if (theChar == 'f')
                    {
                        // The face state is entered only from the group state. Faces that follow
                        // vertices with no group line in between leave the state at vertex.
                        if (ReadState(3))       // we're coming from vertices...
                            SetReadingState(2);
                        m_FaceCnt += 1;

                        // A face read before any group line goes to a mesh named default00. An
                        // existing mesh with that name is reused, so faces always have a current
                        // mesh.
                        if (curIMeshRef == null)
                        {
                            meshName = "default00";
                            curMesh = IModelRef.GetMesh(meshName);
                            if (curMesh == null)
                            {
                                curMesh = IModelRef.CreateMesh();
                                IModelRef.AddMesh(curMesh);
                                curMesh.Name = meshName;
                                m_MeshCnt += 1;
                            }
                            curIMeshRef = curMesh;
                        }

                        // ReadFaceInfo returns true whenever it finishes. Malformed numbers throw
                        // from int.Parse instead, and the finally block still closes the reader in
                        // either case.
                        if (!ReadFaceInfo(curLine, m_bObjectHasUV, m_bObjectHasNormal))
                            return false;
                    }
                    else if (theChar == 'g')
                    {
                        // ReadGroupName yields default for a bare g, otherwise the rest of the
                        // line. An existing mesh with that name is reused, so repeated group names
                        // append to the same mesh.
                        nextMesh = ReadGroupName(curLine);
                        if (nextMesh != null)
                        {
                            activeMesh = IModelRef.GetMesh(nextMesh);
                            if (activeMesh == null)
                            {
                                activeMesh = IModelRef.CreateMesh();
                                IModelRef.AddMesh(activeMesh);
                                activeMesh.Name = nextMesh;
                                m_MeshCnt += 1;
                            }
                            curIMeshRef = activeMesh;

                            // The first group line after the vertex block closes that block: with
                            // the state at vertex, SetReadingState(3) records the last vertex line
                            // and sets bVerticesDone.
                            if (ReadState(1) || ReadState(4))
                                SetReadingState(3);
                            else if (ReadState(2))
                                SetReadingState(3);
                        }
                    }
                    else if (theChar == 'm' && !curLine.StartsWith("mtllib"))
                    {
                        // Any line starting with m, other than mtllib, is shown in a modal error
                        // box. Reading resumes once the user dismisses it.
                        MessageBox.Show(curLine, "OBJ Import MESSAGE", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if (theChar == 's')
                    {
                        numSmoothingLines++;
                    }
                    else if (theChar == 'v') // world coordinates
                    {
                        // SetReadingState(1) is ignored once bVerticesDone is set, so vertex lines
                        // after the first group keep whatever state is current.
                        ReadVertexInfo(curLine);
                        SetReadingState(1);   // Totally Unknown Yet
                        m_VertexCnt += 1;
                    }
                    else
                    {
                        numElseExec++;
                    }
                }
                m_curLineCnt += 1;
            }
            int numTotal = m_VertexCnt + m_FaceCnt + m_MeshCnt + numSmoothingLines + numElseExec;
            }
            finally
            {
            // A finally block runs on normal completion, on the early return after a face, and on
            // exceptions. It releases the file handle and leaves _reader null.
            _reader.Close();
            IDisposable idis = this._reader;
            if (idis != null)
            {
                idis.Dispose();
            }
            this._reader = null;
            }
            return bSuccess;
        }

        #region IPPlugin_Considered_OBS_20110323
        /// <summary>
        /// Writes several models into one OBJ file. All vertices of every model come first, in list
        /// order. Then each model's meshes follow as groups, with face indices shifted past the
        /// vertices of earlier models.
        /// </summary>
        public virtual bool DoExport(string filePath, List<IModel> _IModelList)
        {
            int vertexOffset;
            StringBuilder stringOut;

            _writer = new StreamWriter(filePath);
            FileInfo fileInfo = new FileInfo(filePath);

            string fileName = fileInfo.Name;
            stringOut = new StringBuilder("o ");
            stringOut.Append(fileName);
            _writer.WriteLine(stringOut.ToString());
            _writer.WriteLine(" ");

            int numModels = _IModelList.Count;
            // previousVertexCount[im] holds the running vertex total through model im. Example:
            // models with 8 and 4 vertices give [8, 12], so model 1's local index 0 is written as
            // 0 + 8 + 1 = 9.
            int[] previousVertexCount = new int[numModels];
            List<string> listMeshName = new List<string>();
            int vertexCounter = 0;

            for (int im = 0; im < numModels; im++)
            {
                IModel curModel = _IModelList[im];
                int numVertices = curModel.VertexCount;
                vertexCounter += numVertices;
                previousVertexCount[im] = vertexCounter;
                for (int iv = 0; iv < numVertices; ++iv)
                {
                    stringOut = new StringBuilder("v ");
                    float[] curVertex = curModel.GetVertex(iv);
                    stringOut.Append(" ");
                    // InvariantCulture keeps the decimal separator a period whatever the machine's
                    // locale, so the numbers are written the same everywhere.
                    stringOut.Append(curVertex[0].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    stringOut.Append(" ");
                    stringOut.Append(curVertex[1].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    stringOut.Append(" ");
                    stringOut.Append(curVertex[2].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    _writer.WriteLine(stringOut.ToString());
                }
            }
            _writer.WriteLine(" ");

            for (int im = 0; im < numModels; im++)
            {
                // Model 0 needs no offset. Model im starts right after the cumulative vertex count
                // of the models before it.
                vertexOffset = 0;
                if (im > 0)
                    vertexOffset = previousVertexCount[im - 1];

                IModel curModel = _IModelList[im];
                int numMeshes = curModel.MeshCount;
                for (int i = 0; i < numMeshes; i++)
                {
                    IMesh curMesh = curModel.GetMesh(i);
                    String meshName = curMesh.Name;
                    String tempMeshName = null;
                    // The name is compared in order against group names already written for all
                    // models. On the first match it gets the incremented Module1.MeshNameCounter
                    // appended (body becomes body1 if the counter was 0), and scanning stops.
                    int p = 0;

                    // test to assure group names are always unique
                    while (p < listMeshName.Count)
                    {
                        tempMeshName = listMeshName[p];
                        if (meshName.Equals(tempMeshName)) //same name, change it to something else..., add a number.
                        {
                            Module1.MeshNameCounter += 1;
                            StringBuilder tempStr = new StringBuilder(meshName + Module1.MeshNameCounter);
                            meshName = tempStr.ToString();
                            break;
                        }
                        else
                        {
                            p += 1;
                            continue;
                        }
                    }
                    // The possibly renamed name is recorded, so meshes written later are compared
                    // against it.
                    listMeshName.Add(meshName);
                    StringBuilder stringOut0 = new StringBuilder("g ");
                    stringOut0.Append(meshName);
                    _writer.WriteLine(stringOut0.ToString());

                    int numTriangles = curMesh.TriangleCount;
                    for (int t = 0; t < numTriangles; t++)
                    {
                        // Only the three vertex indices of each triangle are written, with no
                        // texture or normal references.
                        int[] tris = curMesh.GetTriangleVIndices(t);
                        // OBJ always triangles... for now at least
                        StringBuilder stringFace = new StringBuilder("f ");
                        stringFace.Append(" ");
                        // Adding 1 converts the model's 0-based index, after the model offset, to
                        // OBJ's 1-based numbering.
                        stringFace.Append(tris[0] + vertexOffset + 1);
                        stringFace.Append(" ");
                        stringFace.Append(tris[1] + vertexOffset + 1);
                        stringFace.Append(" ");
                        stringFace.Append(tris[2] + vertexOffset + 1);
                        _writer.WriteLine(stringFace.ToString());
                    }
                }
            }

            // The writer is closed and set to null, so a later export opens a fresh one.
            if (_writer != null)
            {
                _writer.Close();
                IDisposable disposable = this._writer;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                this._writer = null;
            }

            return true;
        }
        #endregion

        // NOTE: Explicitly Writes/Exports only World Coordinate Vertices
        /// <summary>
        /// Exports an OBJ Model
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <param name="Model">mesh container: model</param>
        /// <returns></returns>
        public virtual bool DoExport(string filePath, IModel Model)
        {
            StringBuilder stringOut;

            // Writes the header line o followed by the file name without its directory, then a
            // blank line.
            _writer = new StreamWriter(filePath);
            FileInfo fileInfo = new FileInfo(filePath);

            string fileName = fileInfo.Name;
            stringOut = new StringBuilder("o ");
            stringOut.Append(fileName);
            _writer.WriteLine(stringOut.ToString());
            _writer.WriteLine(" ");

            int numVertices = Model.VertexCount;
            for (int iv=0;iv<numVertices;++iv)
            {
                stringOut = new StringBuilder("v ");
                float[] curVertex = Model.GetVertex(iv);
                stringOut.Append(" ");
                stringOut.Append( curVertex[0].ToString(System.Globalization.CultureInfo.InvariantCulture) );
                stringOut.Append(" ");
                stringOut.Append( curVertex[1].ToString(System.Globalization.CultureInfo.InvariantCulture) );
                stringOut.Append(" ");
                stringOut.Append( curVertex[2].ToString(System.Globalization.CultureInfo.InvariantCulture) );
                _writer.WriteLine(stringOut.ToString());
            }
            _writer.WriteLine(" ");

            // All meshes index the model's single vertex list, so faces need no per-mesh offset.
            // Mesh names are written as they stand, without the duplicate check of the list
            // overload.
            int numMeshes = Model.MeshCount; 
            for (int i = 0; i < numMeshes; i++)
            {

                IMesh curMesh = Model.GetMesh(i);
                String meshName = curMesh.Name;
                StringBuilder stringOut0 = new StringBuilder("g ");
                stringOut0.Append(meshName);
                _writer.WriteLine(stringOut0.ToString());

                int numTriangles = curMesh.TriangleCount;
                for (int t = 0; t < numTriangles; t++)     
                {
                    int[] tris = curMesh.GetTriangleVIndices(t);
                    // OBJ always triangles... for now at least
                    StringBuilder stringFace = new StringBuilder("f ");
                    // The extra space produces lines such as "f  1 2 3". On import, ReadFaceInfo
                    // strips "f ", splits on spaces, skips the leading empty token, and gets
                    // 0-based indices 0, 1, 2.
                    stringFace.Append(" ");
                    stringFace.Append(tris[0] + 1);
                    stringFace.Append(" ");
                    stringFace.Append(tris[1] + 1);
                    stringFace.Append(" ");
                    stringFace.Append(tris[2] + 1);
                    _writer.WriteLine(stringFace.ToString());
                }
            }

            if (_writer != null)
            {
                _writer.Close();
                IDisposable disposable = this._writer;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                this._writer = null;
            }

            return true;
        }

        public virtual void Initialize()
        {
            // Must run before the accessors return anything meaningful. It fills the descriptor
            // fields, clears the host, and resets bSingleHostModel, which DoImport later sets to
            // true.
            _bytesread = 0;
          //plugin definitions
          myType          = "import";
          myExtension     = ".obj";
          myExtCount      = 1;
          myName          = "Autodesk OBJ Plugin";
          myDescription   = "Autodesk OBJ Plugin file";
          myAuthor        = "Alex Sample";
          myVersion       = "1.0.1";
          myHost          = null;
          bSingleHostModel   = false;
        }//Initialize

        //#####################
        // Reading OBJ Functions
        //#####################
        /// <summary>
        /// Reads Face
        /// </summary>
        /// <param name="curLine">current line as string reading</param>
        /// <param name="bhasTextureIndex"></param>
        /// <param name="bHasNormalIndex"></param>
        /// <returns>bool</returns> reads The Face from the .obj file
        bool ReadFaceInfo(string curLine, bool bhasTextureIndex, bool bHasNormalIndex)
        {
            // Parses one face line into 0-based vertex indices and adds the face to both
            // curIMeshRef and IModelRef. The two flags choose how each token is split.
            string     workingStr = null;
            string[]   faceInfo    = null;
            List<int>  faceIndices = null;

            // Drops the leading f keyword and its space. Splitting on single spaces can give empty
            // tokens where spaces repeat, and every branch skips those.
            workingStr = curLine.Remove(0, 2);
            char[] spaceChar = { ' ' };
	        faceInfo = workingStr.Split(spaceChar);

	        int numFaceIndices = faceInfo.Length;
	        faceIndices = new List<int>();
	        List<int> normalIndices = new List<int>();
	        List<int> textureIndices = new List<int>();

	        // With texture indices, a token such as 7/3 or 7/3/2 keeps only its first field. Both
	        // inner branches do the same, so texture values are not stored.
	        if (bhasTextureIndex)
            {
                if (bHasNormalIndex)
                {
                    char[] slashChar = { '/' };
                    for (int i = 0; i < numFaceIndices; i++)
                    {
                        string faceVertex = faceInfo[i];
                        string[] individualIndices = faceVertex.Split(slashChar);

                        if (!string.IsNullOrEmpty(individualIndices[0]))
                        {
				            int vertexIndex = int.Parse(individualIndices[0]) - 1;
				            faceIndices.Add(vertexIndex);
                        }
			        }
                }
                else if (bHasNormalIndex == false) // NORMALS NOT USED
                {
                    char[] slashChar = { '/' };
                    for (int i = 0; i < numFaceIndices; i++)
                    {
                        string faceVertex = faceInfo[i];
                        string[] individualIndices = faceVertex.Split(slashChar);

                        if (!string.IsNullOrEmpty(individualIndices[0]))
                        {
                            int vertexIndex = int.Parse(individualIndices[0]) - 1;
				            faceIndices.Add(vertexIndex);
                        }
                    }
                }
            }
            else if (bHasNormalIndex) // VERT INDICES & NORMAL INDICES
            {
                char[] slashChar = { '/' };
                for (int i = 0; i < numFaceIndices; i++)
                {
                    string faceVertex = faceInfo[i];
                    string[] individualIndices = faceVertex.Split(slashChar);

                    if (!string.IsNullOrEmpty(individualIndices[0]))
                    {
                        int vertexIndex = int.Parse(individualIndices[0]) - 1;
				        faceIndices.Add(vertexIndex);
                    }

                    // A token such as 4//2 splits into 4, empty and 2, giving vertex 3 and normal
                    // 1. A normal is kept in normalIndices only when a non-empty third field is
                    // present.
                    if (individualIndices.Length > 2 && !string.IsNullOrEmpty(individualIndices[2]))
                    {
                        int normal = int.Parse(individualIndices[2]) - 1;
                        normalIndices.Add(normal);
                    }
		        }
            }
            else // CURLINE ONLY V F V F V F NUMBERS ONLY IS PRESENT
	        {
                for (int i = 0; i < numFaceIndices; i++)
                {
                    if (!string.IsNullOrEmpty(faceInfo[i]))
                    {
                        // Plain numeric tokens may carry leading or trailing white space such as
                        // tabs. Subtracting 1 turns OBJ's 1-based index into the model's 0-based
                        // one.
                        int vertexIndex = int.Parse(faceInfo[i], System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite) - 1;
				        faceIndices.Add(vertexIndex);
                    }
		        }
	        }

            // Faces with more than three vertices are split as a fan around the first vertex: n
            // vertices give n - 2 triangles (0, k, k+1). Example: a quad a b c d yields (a, b, c)
            // and (a, c, d).
            if (faceIndices.Count > 3) // NGON considered as Polygon
            {
                int k = 1;
		        int numTriangles = faceIndices.Count - 2;
		        for (int t = 0; t < numTriangles; t++)
                {
                    // SetDuplicateVert receives the model's triangle count as read before the
                    // AddTriangle call below. These calls must therefore come before the model's
                    // AddTriangle for the same triangle.
                    IModelRef.SetDuplicateVert(faceIndices[0], IModelRef.TriangleCount);
                    IModelRef.SetDuplicateVert(faceIndices[k], IModelRef.TriangleCount);
                    IModelRef.SetDuplicateVert(faceIndices[k + 1], IModelRef.TriangleCount);

                    curIMeshRef.AddTriangle(-1, faceIndices[0], faceIndices[k], faceIndices[k+1]);

                    IModelRef.AddTriangle(faceIndices[0], faceIndices[k], faceIndices[k+1]);
                    k++;
		        }
            }
            // TRI... Assuming TRI Count == 3
            else if (faceIndices.Count == 3)
	        {
                // A triangle is added once, in the same SetDuplicateVert-before-AddTriangle order.
                // Faces with fewer than three indices add nothing and still return true.
                IModelRef.SetDuplicateVert(faceIndices[0], IModelRef.TriangleCount);
                IModelRef.SetDuplicateVert(faceIndices[1], IModelRef.TriangleCount);
                IModelRef.SetDuplicateVert(faceIndices[2], IModelRef.TriangleCount);
                curIMeshRef.AddTriangle(0, faceIndices[0], faceIndices[1], faceIndices[2]);

                IModelRef.AddTriangle(faceIndices[0], faceIndices[1], faceIndices[2]);
	        }
	        return true;
        }
        /// <summary>
        /// Reads Group Name
        /// </summary>
        /// <param name="curLine">group name line</param>
        /// <returns>string reads Group Name {g}</returns>
        string ReadGroupName(string curLine)
        {
            // Lines of one or two characters (g or "g ") give the name default. Longer lines drop
            // the first two characters and keep the rest, so "g body" gives body and "g a b" gives
            // "a b".
            string pGroupName = null;

	        if (curLine.Length < 3) {
		        pGroupName = "default";
	        } 
            else
            {
                string pStr       = null;
                string[] splitStr = null;
		        pStr = curLine.Remove(0,2);
		        char[] newLineChar = { '\n' };
		        // ReadLine has already removed line breaks, so this split leaves the whole
		        // remainder as the first element.
		        splitStr = pStr.Split(newLineChar);
		        pGroupName = splitStr[0];
            }
            return pGroupName;
        }
        //##############################################################
        // READING STATES
        //##############################################################
        /// <summary>
        /// Tracks and Sets customer defined reader states from
        /// Cook 'n Read Process
        /// </summary>
        /// <param name="rState"></param>
        /// <returns>bool</returns>
        bool SetReadingState(int rState)
        {
            // Returns false only when the vertex state is requested after bVerticesDone is set.
            // DoImport ignores the result.
            bool bSuccess = true;
            switch (rState)
            {
            //#######################################################################
            // SET READING STATE
            //#######################################################################
            //  UNKNOWN--> VERTEX <--SCOPE/GROUP--> FACE --> OTHER -->VERTEX <--SCOPE/GROUP--> FACE
            //  Coming from SCOPE/GROUP                        Coming from SCOPE/GROUP
            //  Going to   VERTEX                              Going to VERTEX
            case 1: // VERTEX
                // Once the first vertex block has closed, a vertex request leaves the state
                // unchanged.
                if (bVerticesDone)
                {
                    bSuccess = false;
                }
                else
                {
                    // Only the transition into vertex records m_VertexFirstLine, so consecutive
                    // vertex lines keep the first line's number.
                    if (iReadingState != 1)
                    {
	                    iReadingState = 1;
	                    m_VertexFirstLine = m_curLineCnt;
                    }
                }
                break;
            case 2: // FACE
                // Face is entered only from group, and only after the vertex block has closed. Any
                // other state is left as it is.
                if (iReadingState != 3)
                    break;
                if (bVerticesDone != true)
                    break;
                iReadingState = 2;
                break;
            case 3:  // SCOPE/GROUP
                if (iReadingState == 1) // Coming from VERTEX
                {
                    iReadingState     = 3;
                    m_VertexLastLine  = m_curLineCnt - 1;
                    bVerticesDone     = true;
                }
                else if (iReadingState == 4) // Coming from OTHER
                {
                    iReadingState     = 3;
                }
                else if (iReadingState == 2) // Coming from FACE
                {
                    iReadingState     = 3;
                }
                // From unknown or group, the state is left unchanged.
                break;
            case 4:  // OTHER
                // Other closes the vertex block the same way group does, but it changes the state
                // only when coming from vertex.
                if (iReadingState == 1) // Coming from VERTEX
                {
                    m_VertexLastLine  = m_curLineCnt - 1;;
                    bVerticesDone     = true;
                    iReadingState     = 4;
                }
                break;
            }
            return bSuccess;
        }
        //#######################################################################
        // CHECK READING STATE
        //#######################################################################
        /// <summary>
        /// checks current reader state
        /// Cook 'n Read Process
        /// </summary>
        /// <param name="rState"></param>
        /// <returns>bool</returns>
        bool ReadState(int rState)
        {
	        // Only compares the current state with rState; it never changes the state.
	        if (iReadingState == rState)
		        return true;
            return false;
        }
    }
}
