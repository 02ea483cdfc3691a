namespace glRenderer
{
    // Global render settings.
    public static class Glb
    {
        // When set, materials make no GL textures (CreateTexture, LoadTextures and DeleteTextures skip them).
        public static bool BlendAlphaChannel { get; set; }
    }
}
