/*
 * Declares a texture's file path, type, amount and optional separate alpha texture.
 */
namespace GeometryInterface
{
    // Texture interface (C#)
    public interface ITexture
    {
        string FullFilePath { get; set; }
        uint Type { get; set; }
        float Amount { get; set; }
        bool HasAlphaChannel { get; set; }
        ITexture AlphaTexture { get; set; }
    }
}
