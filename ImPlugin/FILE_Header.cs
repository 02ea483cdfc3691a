/// <summary>
/// File header whose two ID strings default to "JIRF" and "IDXM"; the block size starts at zero.
/// </summary>
internal class FILE_Header
{
    public string strJetResourceHeaderID;

    public uint dwIMBlockSize;

    public string strIMBlockID;

    public FILE_Header()
    {
        strJetResourceHeaderID = "JIRF";
        strIMBlockID = "IDXM";
    }
}
