/// <summary>
/// Texture entry whose amount defaults to 1; the two file-name strings start null.
/// </summary>
internal class MATL_Texture
{
    public uint dwType;

    public uint dwFileNameSize;

    public string strFileName;

    public string strTextureFileName;

    public float afAmount;

    public MATL_Texture()
    {
        afAmount = 1f;
    }
}
