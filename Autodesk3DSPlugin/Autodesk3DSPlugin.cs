/*
 * Reads a 3DS file into a host model as a stream of chunks. Each chunk starts with a 2-byte id and
 * a 4-byte size that counts those 6 header bytes. DoImport reads headers in one loop. It steps
 * into container chunks by reading the next header, hands known data chunks to the Read helpers,
 * and skips everything else by its remaining size. The helpers share the reader, the running byte
 * count, the model and the current mesh and material with DoImport. So every byte they read must
 * be added to _bytesread, because the loop stops when that count reaches the file length.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using PluginInterface;
using GeometryInterface;
namespace Autodesk3DSPlugin
{
public class Autodesk3DSPlugin : PluginInterface.IPlugin
{
	#region Variables ------------------------------
	public GeometryInterface.IModel IModelRef;
	/// <summary>
	/// File length in bytes, taken when DoImport opens the file; it is the loop's end mark.
	/// </summary>
	public long _lLength;
	/// <summary>
	/// Running count of bytes consumed. ReadChunkID, ReadCString's callers, the Read helpers and
	/// Skip each add to it.
	/// </summary>
	public int _bytesread;
	public int _version;
	public BinaryReader _reader;
	public FileStream _inStream;
	public bool bSingleHostModel;
	public string myType;
	public string myExtension;
	public int myExtCount;
	public string myName;
	public string myDescription;
	public string myAuthor;
	public string myVersion;
	public IPluginHost myHost;
	#endregion
	#region Member Functions -----------------------
	public virtual IPluginHost GetHost()
	{
		return myHost;
	}
	public virtual void SetHost(IPluginHost host)
	{
		myHost = host;
	}
	public virtual string Type() { return myType; }
	/// <summary>
	/// The index is ignored; the single extension set by Initialize is returned for any index.
	/// </summary>
	public virtual string Extension(int index) { return myExtension; }
	public virtual int ExtensionCount() { return myExtCount;}
	public virtual string Name() { return myName;}
	public virtual string Description(int index) { return myDescription; }
	public virtual string Author() { return myAuthor;}
	public virtual string Version() { return myVersion;}
	public virtual int BytesRead() { return _bytesread;}
	/// <summary>
	/// The long length is cast to int, so a length above int.MaxValue does not survive the cast.
	/// </summary>
	public virtual int FileSizeBytes() { return (int)_lLength; }
	public virtual bool DoImport(string filePath, List<IModel> _IModelList)
	{
		return false;
	}
	public virtual bool DoImport(string filePath, IModel Model)
	{
		ushort chunkID;
		int chunkSize;
		int chunkRemaining;
		ushort colorChunkID = 0;
		int vertIndexOffset = 0;
		float r, g, b;
		StringBuilder strName = null;
		IMesh curMesh = null;
		IMaterial curMaterial = null;
		ITexture tx = null;

		bSingleHostModel = true;
		IModelRef = Model;
		IModelRef.FullFilePath = filePath;
		_bytesread = 0;
		// Shared read access lets other readers keep the file open at the same time.
		_inStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
		_reader = new BinaryReader(_inStream);
		_lLength = _inStream.Length;

		// A container chunk consumes only its 6 header bytes here, so the next pass reads its
		// first sub-chunk.
		while (_bytesread < _lLength)
		{
			// chunkRemaining is the chunk size minus its header, i.e. the payload still unread.
			chunkRemaining = ReadChunkID(_reader, out chunkID, out chunkSize);
			switch (chunkID)
			{
			case 0x4D4D:	// main
			case 0x3D3D:	// editor
			case 0x4100:	// triangle mesh
			case 0xA200:	// texture map
				break;		// their sub-chunks follow
			case 0x4000:	// object: its name, then its sub-chunks
				strName = ReadCString();
				_bytesread += (strName.Length + 1);
				curMesh = IModelRef.CreateMesh();
				IModelRef.AddMesh(curMesh);
				curMesh.Name = strName.ToString();
				// The model's vertex count before this object's vertices arrive. Face indices in
				// the file start at 0 per object, so adding this maps them into the model's shared
				// vertex pool: with 100 vertices already present, local index 3 becomes 103.
				vertIndexOffset = IModelRef.VertexCount;
				break;
			case 0x4110:	// vertex list
				ReadObjectVertices(chunkRemaining);
				break;
			case 0x4120:	// face list, then its sub-chunks
				// Only the face records are read here; the face sub-chunks (such as 0x4130) that
				// follow within this chunk come back through the main loop.
				ReadObjectFaces(curMesh, vertIndexOffset);
				break;
			case 0x4130:	// face material list
				ReadObjectFaceMaterial(chunkRemaining, curMesh);
				break;
			case 0x4140:	// mapping coordinates
				ReadUVs(chunkRemaining);
				break;
			case 0xAFFF:	// material block
				// Later name, colour and texture chunks apply to this material until the next
				// 0xAFFF.
				curMaterial = IModelRef.CreateMaterial();
				break;
			case 0xA000:	// material name
				strName = ReadCString();
				_bytesread += (strName.Length + 1);
				curMaterial.Name = strName.ToString();
				break;
			case 0xA010:	// ambient, diffuse, specular: a colour sub-chunk follows
			case 0xA020:
			case 0xA030:
				// Only the id is remembered; the 0x0010 or 0x0011 colour sub-chunk read next uses
				// it to choose which colour to set.
				colorChunkID = chunkID;
				break;
			case 0x0010:	// colour, floats
			case 0x0011:	// colour, bytes
				if (chunkID == 0x0010)
				{
					r = _reader.ReadSingle();
					g = _reader.ReadSingle();
					b = _reader.ReadSingle();
				}
				else
				{
					// Byte channels are scaled into 0..1: 255 gives 1.0, 128 gives about 0.502.
					r = _reader.ReadByte() / 255.0f;
					g = _reader.ReadByte() / 255.0f;
					b = _reader.ReadByte() / 255.0f;
				}
				// The whole payload is counted as read, though the reads above take exactly 12 or
				// 3 bytes.
				_bytesread += chunkRemaining;
				// Any id other than ambient or diffuse falls to specular, including the initial 0
				// when no property chunk came first.
				if (colorChunkID == 0xA010)
					curMaterial.SetAmbientColor(r, g, b);
				else if (colorChunkID == 0xA020)
					curMaterial.SetDiffuseColor(r, g, b);
				else
					curMaterial.SetSpecularColor(r, g, b);
				break;
			case 0xA300:	// texture map file name, beside the model file
				strName = ReadCString();
				_bytesread += (strName.Length + 1);
				tx = curMaterial.CreateTexture();
				// The texture is looked for in the model file's own folder: the texture name is
				// appended to that directory with a backslash.
				tx.FullFilePath = new FileInfo(filePath).DirectoryName + @"\" + strName.ToString();
				break;
			default:
				Skip(chunkRemaining);
				break;
			}
		}
		// Closing the BinaryReader also closes the FileStream under it.
		_reader.Close();
		_reader = null;
		_inStream = null;
		return true;
	}
	public virtual bool DoExport(string filePath, List<IModel> _IModelList) { return false; }
	public virtual bool DoExport(string filePath, IModel Model)
	{
		System.Windows.Forms.MessageBox.Show("3DS exporter not implemented yet ", "Autodesk3DSPlugin DoExport");
		return true;
	}
	public virtual void Initialize()
	{
		// Resets state and sets the descriptive fields the host reads through the accessor
		// methods. bSingleHostModel starts false; DoImport sets it true.
		_bytesread = 0;
		myType = "import";
		myExtension = ".3ds";
		myExtCount = 1;
		myName = "Autodesk 3DS Plugin";
		myDescription = "Autodesk 3DS file";
		myAuthor = "Alex Sample";
		myVersion = "1.0.1";
		myHost = null;
		bSingleHostModel = false;
	}
	/// <summary>
	/// Reads a 2-byte count, then 12 bytes (three floats) per vertex. Each vertex is appended to
	/// the model with bone id 0. It returns how many were read and returns 0 at once for a zero
	/// count.
	/// </summary>
	private int ReadObjectVertices(int bytesToRead)
	{
		int i;
		float vX, vY, vZ;
		short numberOfObjectVerts = _reader.ReadInt16();
		_bytesread += 2;
		bytesToRead -= 2;
		if (numberOfObjectVerts == 0)
			return 0;
		for (i = 0; i < numberOfObjectVerts; i++)
		{
			vX = _reader.ReadSingle();
			vY = _reader.ReadSingle();
			vZ = _reader.ReadSingle();
			IModelRef.AddVertex(vX, vY, vZ, 0);
		}
		// Counts the rest of the chunk as consumed, assuming it holds exactly the vertex records.
		_bytesread += bytesToRead;
		return (i);
		}
	/// <summary>
	/// Reads a 2-byte count, then u and v floats per texture vertex, passing index -1 and storing v
	/// negated.
	/// </summary>
	private void ReadUVs (int bytesToRead)
	{
		int i;
		float v, u;
		short nrUVs = _reader.ReadInt16();
		_bytesread += 2;
		bytesToRead -= 2;
		for (i = 0; i < nrUVs; i++)
		{
			u = _reader.ReadSingle();
			v = _reader.ReadSingle();
			IModelRef.AddTVertex(-1,u, -v, 0);
		}
		_bytesread += bytesToRead;
	}
	/// <summary>
	/// Each face is four ushorts: three vertex indices and a flags word that is read and dropped, 8
	/// bytes in all.
	/// </summary>
	private void ReadObjectFaces(IMesh aMesh, int vertIndexOffset)
	{
		int i;
		int index1, index2, index3;
		ushort nrFaces = _reader.ReadUInt16();
		_bytesread += 2;
		for (i = 0; i < nrFaces; i++)
		{
			index1 = _reader.ReadUInt16() + vertIndexOffset;
			index2 = _reader.ReadUInt16() + vertIndexOffset;
			index3 = _reader.ReadUInt16() + vertIndexOffset;
			_reader.ReadUInt16();	// face flags
			// TriangleCount here is still the index the face is about to receive, so all three
			// vertices are tied to that triangle before AddTriangle advances it.
			IModelRef.SetDuplicateVert(index1, IModelRef.TriangleCount);
			IModelRef.SetDuplicateVert(index2, IModelRef.TriangleCount);
			IModelRef.SetDuplicateVert(index3, IModelRef.TriangleCount);
			// The same face is added to the mesh and to the model's own triangle list.
			aMesh.AddTriangle(0, index1, index2, index3);
			IModelRef.AddTriangle(index1, index2, index3);
		}
		_bytesread += nrFaces * 8;
	}
	/// <summary>
	/// Reads a material name and a list of face indices. If the list covers fewer faces than the
	/// mesh has, those faces are split into a sub-mesh for the material and the parent's material
	/// index becomes -1. If it covers exactly the mesh's face count, the whole mesh takes the
	/// material by name, when one exists. If it covers more, nothing is assigned. Any bytes not
	/// read are skipped at the end.
	/// </summary>
	private int ReadObjectFaceMaterial(int bytesToRead, IMesh aMesh)
	{
		ushort nrFaces;
		int i = 0;
		StringBuilder strName = null;
		List<int> _facelist = null;
		IMaterial aMaterial = null;

		strName = ReadCString();
		_bytesread += ((strName.Length + 1));
		// The name's byte length plus its terminating NUL leave the chunk budget.
		bytesToRead -= (strName.Length + 1);
		nrFaces = _reader.ReadUInt16();
		_bytesread += 2;
		bytesToRead -= 2;
		if (nrFaces < aMesh.TriangleCount)
		{
			_facelist = new List<int>(nrFaces);
			for (int ii = 0; ii < nrFaces; ii++)
			{
				int FaceMapping = _reader.ReadUInt16();
				_facelist.Add(FaceMapping);
			}
			bool bUseMatMeshParent = true;
			IModelRef.SpawnSubMatMesh(aMesh, strName.ToString(), _facelist, bUseMatMeshParent);
			aMesh.MaterialIndex = -1;
			_bytesread += nrFaces * 2;
			bytesToRead -= nrFaces * 2;
		}
		else if (nrFaces == aMesh.TriangleCount) // this has the same number of faces as mesh
		{
			int matindex = -1;
			// matIndex stays -1 unless a material with this name is found.
			aMaterial = IModelRef.GetMaterial(strName.ToString(), ref matindex);
			if (aMaterial != null)
			{
				aMesh.MaterialIndex = matindex;
			}
		}
		// When the face indices were not read (the equal or larger case), this skips them too, as
		// they are still part of bytesToRead.
		Skip(bytesToRead);
		return (nrFaces);
	}
	/// <summary>
	/// Reads the 6-byte chunk header and returns the payload size. A chunk of size 20 leaves 14
	/// bytes.
	/// </summary>
	private int ReadChunkID(BinaryReader _reader, out ushort currentChunkID, out int chunkSize)
	{
		int chunkRemaining;
		currentChunkID = _reader.ReadUInt16();
		_bytesread += 2;
		chunkSize = _reader.ReadInt32();
		_bytesread += 4;
		chunkRemaining = chunkSize - 6;
		return chunkRemaining;
	}
	/// <summary>
	/// Reads characters up to a NUL and returns them without the NUL; callers add Length + 1 to
	/// their byte counts, which matches the bytes read only when each character takes one byte.
	/// </summary>
	private StringBuilder ReadCString()
	{
		char _tmpChar;
		StringBuilder _str = null;

		_str = new StringBuilder("O");
		_str.EnsureCapacity(55);
		_tmpChar = _reader.ReadChar();
		_str.Replace('O', _tmpChar);
		// An empty string (NUL first) drops the placeholder character and returns length 0.
		if (_tmpChar == '\0') _str.Length = 0;
		while (_tmpChar != '\0')
		{
			_tmpChar = _reader.ReadChar();
			if (_tmpChar == '\0') break;
			_str.Append(_tmpChar.ToString());
		}
		return (_str);
	}
	/// <summary>
	/// Reads and discards the given number of bytes, counting them so the main loop stays in step
	/// with the stream position.
	/// </summary>
	private void Skip(int nrBytesToSkip)
	{
		_reader.ReadBytes(nrBytesToSkip);
		_bytesread += nrBytesToSkip;
	}
	#endregion
}
}
