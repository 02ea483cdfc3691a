/// <summary>
/// Name and value string pair with size fields; both strings default to "None".
/// </summary>
internal class MATL_Property
{
    public uint dwPropertyNameSize;

    public string strPropertyName;

    public uint dwPropertyValueSize;

    public string strPropertyValue;

    public MATL_Property()
    {
        strPropertyName = "None";
        strPropertyValue = "None";
    }
}
