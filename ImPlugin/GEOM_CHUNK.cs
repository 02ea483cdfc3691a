/*
 * Holds a geometry chunk's counts, flags, area and bone name; the ID defaults to "GEOM" and the
 * bone name to "None". Disposal follows the standard dispose pattern.
 */
using System;

internal class GEOM_CHUNK : IDisposable
{
    public string strGEOMChunkID;

    public uint dwChunkSize;

    public uint dwVersion;

    public uint dwFlags;

    public float fArea;

    public uint dwVertexCount;

    public uint dwPrimitiveCount;

    public uint dwIndexCount;

    public uint dwFaceNormalCount;

    public uint dwMaxInfluence;

    public uint dwBoneNameSize;

    public string strBoneName;

    public GEOM_CHUNK()
    {
        strBoneName = "None";
        strGEOMChunkID = "GEOM";
    }

    public void Dispose()
    {
        // Suppresses finalization after the managed release; only a subclass that adds a finalizer
        // is affected.
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Overridable so subclasses can release their own resources; when disposing is false, nothing
    /// runs here.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseResources();
        }
    }

    private void ReleaseResources()
    {
    }
}
