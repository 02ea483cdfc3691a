/// <summary>
/// Chunk header whose ID defaults to "CHNK"; the numeric fields start at zero.
/// </summary>
internal class CHNK_Header
{
    public string strCHNKChunkID;

    public uint dwChunkSize;

    public uint dwVersion;

    public uint dwNeighbourID;

    public CHNK_Header()
    {
        strCHNKChunkID = "CHNK";
    }
}
