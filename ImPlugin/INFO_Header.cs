/*
 * Plain header holding a chunk ID, size, version, position, four-component rotation and count
 * fields; it sets no defaults.
 */
using FileViewerTypes;

public class INFO_Header
{
    public string strInfoChunkID;

    public uint dwChunkSize;

    public uint dwVersion;

    public Vector3 afPosition;

    public Vector4 afRotation;

    public uint dwChunkCount;

    public uint dwMaxInflPerVertex;

    public uint dwMaxInflPerChunk;
}
