using System;

namespace TextureLib
{
	// GLTexture: the GL texture object made from the loaded bitmap.
	public partial class GLTexture
	{
		public void GenerateOpenglTexture()
		{
			throw new NotImplementedException("issue 7: textured display");
		}

		public void DeleteTextures()
		{
			throw new NotImplementedException("issue 7: textured display");
		}
	}
}
