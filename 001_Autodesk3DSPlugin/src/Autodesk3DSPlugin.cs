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
	public long _lLength;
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
	public virtual string Extension(int index) { return myExtension; }
	public virtual int ExtensionCount() { return myExtCount;}
	public virtual string Name() { return myName;}
	public virtual string Description(int index) { return myDescription; }
	public virtual string Author() { return myAuthor;}
	public virtual string Version() { return myVersion;}
	public virtual int BytesRead() { return _bytesread;}
	public virtual int FileSizeBytes() { return (int)_lLength; }
	public virtual bool DoImport(string filePath, List<IModel> _IModelList)
	{
		throw new NotImplementedException("issue 4: Import .3ds");
	}
	public virtual bool DoImport(string filePath, IModel Model)
	{
		throw new NotImplementedException("issue 4: Import .3ds");
	}
	public virtual bool DoExport(string filePath, List<IModel> _IModelList) { return false; }
	public virtual bool DoExport(string filePath, IModel Model)
	{
		System.Windows.Forms.MessageBox.Show("3DS exporter not implemented yet ", "Autodesk3DSPlugin DoExport");
		return true;
	}
	public virtual void Initialize()
	{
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
			IModelRef.AddVertex(vX, vY, vZ, (int)0);
		}
		_bytesread += bytesToRead;
		return (i);
		}
	private void ReadUVs (int bytesToRead)
	{
		int i;
		int bytesRemaining = bytesToRead;
		float VV, Vy;
		short nrUVs = _reader.ReadInt16();
		_bytesread += 2;
		bytesToRead -= 2;
		bytesRemaining -= 2;
		for (i = 0; i < nrUVs; i++)
		{
			Vy = _reader.ReadSingle();
			VV = _reader.ReadSingle();
			IModelRef.AddTVertex(-1,Vy, -VV, 0);
		}
		_bytesread += bytesToRead;
	}
	private int ReadObjectFaceMaterial(int bytesToRead, IMesh aMesh)
	{
		ushort nrFaces;
		int i = 0;
		StringBuilder strName = null;
		List<int> _facelist = null;
		IMaterial aMaterial = null;

		strName = ReadCString();
		_bytesread += ((strName.Length + 1));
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
			aMaterial = IModelRef.GetMaterial(strName.ToString(), ref matindex);
			if (aMaterial != null)
			{
				aMesh.MaterialIndex = matindex;
			}
		}
		Skip(bytesToRead);
		return (nrFaces);
	}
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
	private StringBuilder ReadCString()
	{
		char _tmpChar;
		StringBuilder _str = null;

		_str = new StringBuilder("O");
		int stringLength = _str.EnsureCapacity(55);
		_tmpChar = _reader.ReadChar();
		_str.Replace('O', _tmpChar);
		stringLength = 1;
		while (_tmpChar != '\0')
		{
			_tmpChar = _reader.ReadChar();
			stringLength++;
			if (_tmpChar == '\0') break;
			char byTemp = (char)(_tmpChar);
			_str.Append(byTemp.ToString());
		}
		return (_str);
	}
	private void Skip(int nrBytesToSkip)
	{
		_reader.ReadBytes(nrBytesToSkip);
		_bytesread += nrBytesToSkip;
	}
	#endregion
}
}
