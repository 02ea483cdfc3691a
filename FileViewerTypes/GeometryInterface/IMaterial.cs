/*
 * Declares what an importer sets on a material: its name, ambient, diffuse, specular and emissive
 * colours, and textures it creates or clears.
 */
namespace GeometryInterface
{
    // Material interface (C#)
    public interface IMaterial
    {
        string Name { get; set; }
        int TextureCount { get; set; }
        ITexture CreateTexture();
        void ClearTextures();
        void SetAmbientColor(float r, float g, float b);
        void SetDiffuseColor(float r, float g, float b);
        void SetSpecularColor(float r, float g, float b);
        void SetEmissiveColor(float r, float g, float b);
    }
}
