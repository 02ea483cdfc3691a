/*
 * Holds a material chunk: name, properties, colours, opacity, shininess and texture entries, with
 * the ID defaulting to "MATL".
 */
using System.Collections.Generic;
using FileViewerTypes;

internal class MATL_CHUNK
{
    public string strMATLChunkID;

    public uint dwChunkSize;

    public uint dwVersion;

    public uint dwNameSize;

    public string strName;

    public uint dwNumProperties;

    public List<MATL_Property> propertyList;

    public uint abTwoSided;

    public float afOpacity;

    public Vector3 rgAmbient;

    public Vector3 rgDiffuse;

    public Vector3 rgSpecular;

    public Vector3 rgEmissive;

    public float afShininess;

    public uint dwNumTextures;

    public List<MATL_Texture> TextureList;

    /// <summary>
    /// Creates only propertyList; TextureList and the four colour vectors stay null until a caller
    /// fills them.
    /// </summary>
    public MATL_CHUNK()
    {
        strMATLChunkID = "MATL";
        propertyList = new List<MATL_Property>();
    }
}
