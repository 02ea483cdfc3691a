using System;

namespace BitmapFontStaticLib
{
    // BitmapFont: the font texture and its glyph display lists.
    public partial class BitmapFont
    {
        private static bool LoadGLTexture()
        {
            throw new NotImplementedException("issue 10: bitmap font");
        }

        private static void BuildFont()
        {
            throw new NotImplementedException("issue 10: bitmap font");
        }
    }
}
