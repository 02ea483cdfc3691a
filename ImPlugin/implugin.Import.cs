/*
 * Reads a .im or .pm file into an IModel. DoImport opens the file, checks the JIRF/IDXM header and
 * walks the top-level chunks, and ReadAttribInfoBlock turns one CHNK into a mesh of that model.
 * Each chunk is a four-character ID followed by a 32-bit size, so every loop subtracts 8 plus that
 * size from the byte count of its enclosing block and stops when the count reaches zero or below.
 * The reader, the stream, the _bytesread tally and IModelRef are fields shared with the other
 * readers called here. What a sub-chunk reader leaves unread is passed over with Skip.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FileViewerTypes;
using GeometryInterface;

namespace ImPlugin
{
    // ImPlugin: the .im / .pm import that drives the chunk readers (the file layout is at the top of implugin.cs).
    public partial class ImPlugin
    {
        /// <summary>
        /// Returns false when the header IDs do not match or when ReadAttribInfoBlocks reports a
        /// failure. The model given is filled in place and is also the only entry of the list
        /// handed on to the CHNK reader.
        /// </summary>
        public virtual unsafe bool DoImport(string filePath, IModel model)
        {
            // Counts the unread bytes of the JIRF body. It is filled by the first ReadChunkID, and
            // each top-level chunk read below subtracts its own size from it.
            int blockSize = 0;
            int chunkSize = 0;
            string chunkID = null;
            bool bOK = true;
            List<IModel> modelList = new List<IModel>();

            // IModelRef and FullFilePath are set before any chunk is read, so the readers called
            // below can reach the model and its folder through the field.
            IModelRef = model;
            IModelRef.FullFilePath = filePath;
            modelList.Add(IModelRef);
            // The tally is a field, so it is reset here and a second import on the same instance
            // does not start from the old count.
            _bytesread = 0;

            _inStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            _reader = new BinaryReader(_inStream);
            // The file length is kept in a field, where it stays available to the other readers.
            _lLength = _inStream.Length;

            // FILE_Header: JIRF, the size of the IDXM block, IDXM
            if (ReadChunkID(_reader, true, &blockSize) != JIRF || ReadChunkID(_reader, false, &blockSize) != IDXM)
                bOK = false;

            // A header mismatch leaves bOK false, so the loop never runs and the reader is closed
            // at once.
            while (bOK && blockSize > 0)
            {
                chunkID = ReadChunkID(_reader, true, &chunkSize);
                // The 8 is the ID and size fields, which are not counted in chunkSize. For
                // example, the tests' INFO chunk takes 8 + 44 = 52 bytes off blockSize.
                blockSize -= 2 * sizeof(Int32) + chunkSize;

                if (chunkID == INFO)
                {
                    m_InfoHeader = new INFO_Header();
                    m_InfoHeader.strInfoChunkID = chunkID;
                    m_InfoHeader.dwChunkSize = (uint)chunkSize;
                    m_InfoHeader.dwVersion = _reader.ReadUInt32();
                    m_InfoHeader.afPosition = new Vector3(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
                    m_InfoHeader.afRotation = new Vector4(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
                    m_InfoHeader.dwChunkCount = _reader.ReadUInt32();
                    m_InfoHeader.dwMaxInflPerVertex = _reader.ReadUInt32();
                    m_InfoHeader.dwMaxInflPerChunk = _reader.ReadUInt32();
                    // 4 (version) + 12 (position) + 16 (rotation) + 3 × 4 (counts) = 44 bytes. The
                    // tests' INFO chunk is exactly 44 bytes, so the Skip below gets 0 and anything
                    // longer is passed over.
                    _bytesread += 44;
                    Skip(chunkSize - 44);

                    // Gets blockSize by pointer, so the CHNK chunks it consumes are taken off the
                    // same count this loop tests. Its result decides whether the loop goes on.
                    bOK = ReadAttribInfoBlocks(&blockSize, modelList);
                }
                else if (chunkID == ATCH)
                    ReadATCHBlock(chunkSize);
                else
                    Skip(chunkSize);
            }

            // Closing the BinaryReader also closes _inStream.
            _reader.Close();
            return bOK;
        }

        // one CHNK: a mesh of the model, with its material (MATL), geometry (GEOM) and neighbours (NINF)
        private unsafe bool ReadAttribInfoBlock(int* curChunkSize, IModel model)
        {
            int chunkSize = 0;
            int subChunkSize = 0;
            int i, j, a, b, c;
            string chunkID = null;
            CHNK_Header chnk = new CHNK_Header();
            MATL_CHUNK matlChunk = new MATL_CHUNK();
            MATL_Property property = null;
            GEOM_CHUNK geom = new GEOM_CHUNK();
            NINF_CHUNK ninf = new NINF_CHUNK();
            Neighbour neighbour = null;
            Material matl = null;
            IMesh mesh = null;

            // A first sub-block with any other ID fails the call before a mesh is created. The
            // pointer lets the caller's block count drop by this whole CHNK.
            if (ReadChunkID(_reader, true, &chunkSize) != chnk.strCHNKChunkID)
                return false;
            *curChunkSize -= 2 * sizeof(Int32) + chunkSize;
            chnk.dwChunkSize = (uint)chunkSize;
            chnk.dwVersion = _reader.ReadUInt32();
            chnk.dwNeighbourID = _reader.ReadUInt32();
            _bytesread += 8;
            // Version and neighbour ID are part of the CHNK body, so they are taken off what is
            // left for the sub-chunks.
            chunkSize -= 8;

            // The mesh is created and added before any sub-chunk is read, so MATL and GEOM fill a
            // mesh the model already holds.
            mesh = model.CreateMesh();
            model.AddMesh(mesh);

            while (chunkSize > 0)
            {
                chunkID = ReadChunkID(_reader, true, &subChunkSize);
                // Counts down this CHNK's body. subChunkSize is then counted down separately by
                // each reader, and whatever remains goes to the Skip below.
                chunkSize -= 2 * sizeof(Int32) + subChunkSize;

                if (chunkID == MATL)
                {
                    matl = (Material)mesh.CreateMaterial();
                    matl.Version = _reader.ReadUInt32();
                    matlChunk.dwNameSize = _reader.ReadUInt32();
                    _bytesread += 8;
                    matl.Name = ReadString((int)matlChunk.dwNameSize);
                    matlChunk.dwNumProperties = _reader.ReadUInt32();
                    _bytesread += 4;
                    // 12 bytes are the version, name size and property count, plus the name bytes.
                    // In the tests' MATL ("mat"), that is 12 + 3 = 15.
                    subChunkSize -= 12 + (int)matlChunk.dwNameSize;

                    for (i = 0; i < matlChunk.dwNumProperties; i++)
                    {
                        property = new MATL_Property();
                        property.dwPropertyNameSize = _reader.ReadUInt32();
                        _bytesread += 4;
                        property.strPropertyName = ReadString((int)property.dwPropertyNameSize);
                        property.dwPropertyValueSize = _reader.ReadUInt32();
                        _bytesread += 4;
                        property.strPropertyValue = ReadString((int)property.dwPropertyValueSize);
                        matlChunk.propertyList.Add(property);
                        // Each property is two length-prefixed strings: 4 + name + 4 + value
                        // bytes. For "key"/"value" that is 8 + 3 + 5 = 16.
                        subChunkSize -= 8 + (int)(property.dwPropertyNameSize + property.dwPropertyValueSize);
                    }

                    matl.TwoSided = _reader.ReadInt32();
                    matl.Opacity = _reader.ReadSingle();
                    matl.SetAmbientColor(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
                    matl.SetDiffuseColor(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
                    matl.SetSpecularColor(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
                    matl.SetEmissiveColor(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle());
                    matl.Shininess = _reader.ReadSingle();
                    matl.TextureCount = _reader.ReadInt32();
                    // TwoSided 4 + opacity 4 + four RGB colours 48 + shininess 4 + texture count 4
                    // = 64 bytes.
                    _bytesread += 64;
                    // ReadTextureFileInfo returns the number of bytes it read for the texture
                    // entries, so the texture part is taken off subChunkSize too.
                    subChunkSize -= 64 + ReadTextureFileInfo(matl);
                }
                else if (chunkID == GEOM)
                {
                    geom.dwChunkSize = (uint)subChunkSize;
                    geom.dwVersion = _reader.ReadUInt32();
                    geom.dwFlags = _reader.ReadUInt32();
                    geom.fArea = _reader.ReadSingle();
                    geom.dwVertexCount = _reader.ReadUInt32();
                    geom.dwPrimitiveCount = _reader.ReadUInt32();
                    geom.dwIndexCount = _reader.ReadUInt32();
                    geom.dwFaceNormalCount = _reader.ReadUInt32();
                    geom.dwMaxInfluence = _reader.ReadUInt32();
                    geom.dwBoneNameSize = _reader.ReadUInt32();
                    // Nine 4-byte fields: version, flags, area and six counts. The bone name
                    // follows them.
                    _bytesread += 36;
                    geom.strBoneName = ReadString((int)geom.dwBoneNameSize);
                    mesh.BoneName = geom.strBoneName;

                    // vertices: position, normal (the model computes its own), texture coordinates
                    vertIndexOffset = model.VertexCount;
                    for (i = 0; i < geom.dwVertexCount; i++)
                    {
                        model.AddVertex(_reader.ReadSingle(), _reader.ReadSingle(), _reader.ReadSingle(), 0);
                        // The stored normal is read past. 12 bytes of position, 12 of normal and 8
                        // of UV make the 32 bytes per vertex counted below.
                        _reader.ReadBytes(3 * sizeof(float));
                        model.AddTVertex(-1, _reader.ReadSingle(), _reader.ReadSingle(), 0);
                    }

                    for (i = 0; i < geom.dwPrimitiveCount; i++)
                    {
                        // Indices in the file count from this chunk's first vertex. For example,
                        // with a first CHNK of 3 vertices, the second CHNK's triangle 0, 1, 2
                        // becomes 3, 4, 5, as the tests expect.
                        a = _reader.ReadUInt16() + vertIndexOffset;
                        b = _reader.ReadUInt16() + vertIndexOffset;
                        c = _reader.ReadUInt16() + vertIndexOffset;

                        // TriangleCount is taken before AddTriangle below, so each corner is tied
                        // to the index of the triangle about to be added.
                        model.SetDuplicateVert(a, model.TriangleCount);
                        model.SetDuplicateVert(b, model.TriangleCount);
                        model.SetDuplicateVert(c, model.TriangleCount);

                        mesh.AddTriangle(0, a, b, c);
                        model.AddTriangle(a, b, c);
                    }

                    _bytesread += (int)(geom.dwVertexCount * 32 + geom.dwPrimitiveCount * 6);
                    // The face normals (dwFaceNormalCount) are not read here. In the tests, the 12
                    // bytes of the one face normal are what Skip passes over after this reader.
                    subChunkSize -= 36 + (int)(geom.dwBoneNameSize + geom.dwVertexCount * 32 + geom.dwPrimitiveCount * 6);
                }
                else if (chunkID == NINF)
                {
                    ninf.dwChunkSize = (uint)subChunkSize;
                    ninf.dwVersion = _reader.ReadUInt32();
                    ninf.neighbourList = new List<Neighbour>();
                    // Uses the primitive count from the GEOM read earlier in this same CHNK, since
                    // geom is new on each call. A NINF that came before its GEOM would read no
                    // entries and be skipped whole.
                    for (i = 0; i < geom.dwPrimitiveCount; i++)
                    {
                        neighbour = new Neighbour();
                        for (j = 0; j < 3; j++)
                            neighbour.primitiveIndex.Add(_reader.ReadUInt16());
                        for (j = 0; j < 3; j++)
                            neighbour.blockIndex.Add(_reader.ReadUInt16());
                        ninf.neighbourList.Add(neighbour);
                    }

                    // Each primitive has three primitive indices and three block indices of 2
                    // bytes each, making 12 bytes. The 4 is the version.
                    _bytesread += 4 + (int)geom.dwPrimitiveCount * 12;
                    subChunkSize -= 4 + (int)geom.dwPrimitiveCount * 12;
                }

                // what is left of this chunk: INFL, a chunk not known here, or more than was read
                Skip(subChunkSize);
            }

            // Sub-chunks of unexpected size are skipped rather than failing, so this method only
            // returns false on a bad CHNK ID.
            return true;
        }
    }
}
