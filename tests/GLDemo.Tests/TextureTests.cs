/*
 * Builds small Targa, BMP and PNG files in a temporary folder and checks two paths for them: the
 * Targa decoder's bitmap, read back byte by byte, and a model material's texture, loaded into GL
 * and read back as texels. WriteTga assembles each header by hand so the tests can vary image
 * type, depth, descriptor and colour map, and Bgr puts test colours into the B, G, R order those
 * files hold. The GL tests run inside Gui.Run with an open form, whose viewport supplies the
 * context. The decoder and conversion tests use no form.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using GeometryInterface;
using TgaStaticLib;
using Xunit;

namespace GLDemo.Tests
{
    public class TextureTests
    {
        static readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "gldemo-texture-tests")).FullName;

        // Four pixels as R, G, B, A; the first two alike, so that RLE has a run to make of them.
        static readonly byte[][] pixels = { new byte[] { 200, 100, 50, 128 }, new byte[] { 200, 100, 50, 128 }, new byte[] { 1, 2, 3, 64 }, new byte[] { 9, 8, 7, 32 } };

        // A Targa file: 18-byte header, a 2-byte image ID, then the colour map and image data given.
        static string WriteTga(string name, byte type, byte bits, byte descriptor, int w, int h, byte[] data, int mapLength = 0, byte mapDepth = 24, byte mapOrigin = 0)
        {
            // Width, height and map length go into the low byte only, with a high byte of 0, so
            // each must stay under 256. The colour map type byte is 1 only when mapLength is
            // positive, and mapOrigin is the index of the first map entry.
            byte[] header = { 2, (byte)(mapLength > 0 ? 1 : 0), type, mapOrigin, 0, (byte)mapLength, 0, (byte)(mapLength > 0 ? mapDepth : 0),
                              0, 0, 0, 0, (byte)w, 0, (byte)h, 0, bits, descriptor, (byte)'I', (byte)'D' };
            string path = Path.Combine(dir, name);
            File.WriteAllBytes(path, header.Concat(data).ToArray());
            return path;
        }

        /// <summary>
        /// With alpha false the fourth byte is dropped, e.g. {200, 100, 50, 128} gives {50, 100,
        /// 200}; with alpha true it gives {50, 100, 200, 128}.
        /// </summary>
        static byte[] Bgr(byte[] p, bool alpha) => alpha ? new[] { p[2], p[1], p[0], p[3] } : new[] { p[2], p[1], p[0] };

        // The bitmap's bytes, row by row from the top: the decoders leave them in R, G, B, A order, ready for GL.
        static byte[] Bytes(Bitmap bmp)
        {
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            // Format32bppArgb rows are exactly Width * 4 bytes, so one copy of this many bytes
            // from Scan0 covers the whole image with no row padding.
            byte[] bytes = new byte[bmp.Width * bmp.Height * 4];
            Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
            bmp.UnlockBits(data);
            return bytes;
        }

        /// <summary>
        /// Builds one mesh with a single triangle at (0, 0, 0), (1, 0, 0) and (0, 1, 0), whose
        /// texture coordinates repeat the x and y of each vertex, and names textureFile as the
        /// texture of the mesh's material.
        /// </summary>
        static Model TexturedTriangle(string textureFile, out IMesh mesh)
        {
            Model model = new Model();
            mesh = model.CreateMesh();
            model.AddMesh(mesh);
            for (int i = 0; i < 3; i++)
            {
                model.AddVertex(i == 1 ? 1f : 0f, i == 2 ? 1f : 0f, 0f, -1);
                model.AddTVertex(-1, i == 1 ? 1 : 0, i == 2 ? 1 : 0, 0);
                model.SetDuplicateVert(i, 0);
            }
            mesh.AddTriangle(0, 0, 1, 2);
            model.AddTriangle(0, 1, 2);
            mesh.CreateMaterial().CreateTexture().FullFilePath = textureFile;
            return model;
        }

        [Theory]
        [InlineData("tex32.tga", true)]
        [InlineData("tex24.bmp", false)]
        [InlineData("tex32.png", false)]    // alpha through System.Drawing: the mesh is not told, the texel keeps it
        public unsafe void MaterialTextureBecomesLiveGLTexture(string file, bool alpha)
        {
            string path = Path.Combine(dir, file);
            bool png = file.EndsWith(".png");
            // The Targa case writes a 2 x 2 image with descriptor 0x28: bit 5 puts the first pixel
            // at the top left, and the low four bits give 8 alpha bits per pixel. The BMP and PNG
            // cases draw a 4 x 4 bitmap in which only pixel (0, 0) is set, and the PNG keeps that
            // pixel's alpha of 128.
            if (alpha)
                WriteTga(file, 2, 32, 0x28, 2, 2, pixels.SelectMany(p => Bgr(p, true)).ToArray());
            else
                using (Bitmap bmp = new Bitmap(4, 4, png ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb))
                {
                    bmp.SetPixel(0, 0, Color.FromArgb(png ? pixels[0][3] : 255, pixels[0][0], pixels[0][1], pixels[0][2]));
                    bmp.Save(path, png ? ImageFormat.Png : ImageFormat.Bmp);
                }

            Gui.Run(() =>
            {
                using (Gui.OpenForm())
                {
                    Model model = TexturedTriangle(path, out IMesh mesh);
                    model.LoadMaterials();
                    // LoadMaterials gives the material a GL texture name in CurTextureID, and
                    // glIsTexture is nonzero only for a name that denotes a live texture.
                    uint id = (uint)((Material)mesh.MeshMaterial).CurTextureID;
                    Assert.NotEqual(0, Module1.glIsTexture(id));
                    Assert.Equal(alpha, ((Mesh)mesh).HasAlphaChannel);

                    // The buffer holds a full 4 x 4 RGBA image, enough for either size written
                    // above; only the first texel, pixel (0, 0) of the image, is compared.
                    byte[] texel = new byte[4 * 4 * 4];
                    Module1.glBindTexture(0x0DE1 /*GL_TEXTURE_2D*/, id);
                    fixed (byte* p = texel)
                        Module1.glGetTexImage(0x0DE1, 0, 0x1908 /*GL_RGBA*/, 0x1401 /*GL_UNSIGNED_BYTE*/, p);
                    // The TGA and PNG must give {200, 100, 50, 128}; the 24-bit BMP gives {200,
                    // 100, 50, 255}, since its image has no alpha to carry.
                    Assert.Equal(alpha || png ? pixels[0] : pixels[0].Take(3).Concat(new byte[] { 255 }), texel.Take(4));

                    // After RemoveTextures the same name must no longer denote a texture, so the
                    // GL texture itself is deleted and not just forgotten.
                    model.RemoveTextures();
                    Assert.Equal(0, Module1.glIsTexture(id));
                }
            });
        }

        [Fact]
        public void MissingTextureFileLeavesMaterialWithoutTexture()
        {
            // No form or GL context is set up here; with the file absent, loading must leave the
            // material with no texture and a texture ID of -1.
            Model model = TexturedTriangle(Path.Combine(dir, "none.tga"), out IMesh mesh);
            model.LoadMaterials();
            Material material = (Material)mesh.MeshMaterial;
            Assert.Equal(0, material.TextureCount);
            Assert.Equal(-1, material.CurTextureID);
        }

        [Theory]
        [InlineData("uncompressed 24", 2, 24)]
        [InlineData("uncompressed 32", 2, 32)]
        [InlineData("rle 24", 10, 24)]
        [InlineData("rle 32", 10, 32)]
        [InlineData("colour mapped", 1, 8)]
        public void TargaDecodesTo32BitRgba(string kind, byte type, byte bits)
        {
            bool alpha = bits == 32;
            byte[] data;
            if (type == 1)      // a map of three entries, the image indexing them
                data = pixels.Skip(1).SelectMany(p => Bgr(p, false)).Concat(new byte[] { 0, 0, 1, 2 }).ToArray();
            else if (type == 10)    // a run packet of two pixels, then a raw packet of two
                data = new byte[] { 0x81 }.Concat(Bgr(pixels[0], alpha)).Concat(new byte[] { 0x01 }).Concat(Bgr(pixels[2], alpha)).Concat(Bgr(pixels[3], alpha)).ToArray();
            else
                data = pixels.SelectMany(p => Bgr(p, alpha)).ToArray();
            // Worked cases: in RLE, 0x81 has the run bit 0x80 set and a count of 1 + 1 = 2, so
            // pixels[0] fills two pixels, then 0x01 is a raw packet of 2 followed by pixels[2] and
            // pixels[3]. In the colour-mapped case, three entries indexed 0, 0, 1, 2 give pixels
            // 1, 1, 2, 3, which match pixels 0 to 3 in R, G, B because the first two pixels share
            // them. Descriptor 0x20 keeps the file's rows in order from the top.
            string path = WriteTga(kind + ".tga", type, bits, 0x20, 2, 2, data, type == 1 ? 3 : 0);

            TgaLibrary tga = new TgaLibrary();
            Bitmap bmp = tga.Load(path);

            // Only 32-bit pixels carry their alpha through; every other depth must decode with
            // alpha 255 and leave BlendAlphaChannel false.
            Assert.Equal(pixels.SelectMany(p => alpha ? p : p.Take(3).Concat(new byte[] { 255 })), Bytes(bmp));
            Assert.Equal(alpha, tga.BlendAlphaChannel);
        }

        // A colour map of 16, 24 or 32 bit entries whose first entry is number 2: the pixels index from there.
        [Theory]
        [InlineData(16)]
        [InlineData(24)]
        [InlineData(32)]
        public void TargaColourMapEntriesOfEachDepth(byte depth)
        {
            byte[][] map = { new byte[] { 200, 96, 48 }, new byte[] { 8, 16, 24 }, new byte[] { 248, 0, 128 } };
            // A 16-bit entry packs 5 bits each of R, G and B below a set high bit, in
            // BitConverter's byte order. All the map colours are multiples of 8, so shifting each
            // channel back by 3 restores it exactly, e.g. 200 >> 3 = 25 and 25 << 3 = 200. The
            // 24-bit and 32-bit entries are B, G, R, with alpha 77 added in the 32-bit case.
            Func<byte[], byte[]> entry = c => depth == 16 ? BitConverter.GetBytes((ushort)(0x8000 | c[0] >> 3 << 10 | c[1] >> 3 << 5 | c[2] >> 3))
                                                          : Bgr(c.Concat(new byte[] { 77 }).ToArray(), depth == 32);
            string path = WriteTga("map" + depth + ".tga", 1, 8, 0x20, 2, 2, map.SelectMany(entry).Concat(new byte[] { 2, 2, 3, 4 }).ToArray(), 3, depth, 2);

            // Every decoded pixel is expected to have alpha 255, including at depth 32, where the
            // map entries carry 77.
            Assert.Equal(new[] { 0, 0, 1, 2 }.SelectMany(i => map[i].Concat(new byte[] { 255 })), Bytes(new TgaLibrary().Load(path)));
        }

        // Rows of a width that is not a multiple of four are padded in the bitmap: each conversion keeps them apart.
        // (The colours have R = B, since the 32 bpp results keep their bytes in GL's R, G, B, A order.)
        [Theory]
        [InlineData("ConvertTo32Bpp", PixelFormat.Format24bppRgb)]
        [InlineData("ConvertTo32Bpp", PixelFormat.Format8bppIndexed)]
        [InlineData("Convert8To32Bpp", PixelFormat.Format8bppIndexed)]
        [InlineData("Convert8To24bpp", PixelFormat.Format8bppIndexed)]
        public void ConversionKeepsPaddedRows(string conversion, PixelFormat format)
        {
            // Colour k has R = B = 40k + 10 and G = 5k, so k from 0 to 5 gives six distinct
            // colours; e.g. k = 2 is (90, 10, 90).
            Color[] colours = Enumerable.Range(0, 6).Select(k => Color.FromArgb(40 * k + 10, 5 * k, 40 * k + 10)).ToArray();
            // A width of 3 leaves padding at the end of each row: 24-bit rows hold 9 bytes in a
            // stride of 12, and 8-bit rows hold 3 in a stride of 4.
            Bitmap bmp = new Bitmap(3, 2, format);
            if (format == PixelFormat.Format24bppRgb)
                for (int k = 0; k < 6; k++)
                    bmp.SetPixel(k % 3, k / 3, colours[k]);
            else
            {
                ColorPalette palette = bmp.Palette;
                colours.CopyTo(palette.Entries, 0);
                bmp.Palette = palette;
                // SetPixel does not work on indexed formats, so the palette takes the six colours
                // and pixel k, at column k % 3 of row k / 3, gets index k through the locked data,
                // stepping rows by Stride.
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, 3, 2), ImageLockMode.WriteOnly, format);
                for (int k = 0; k < 6; k++)
                    Marshal.WriteByte(data.Scan0, k / 3 * data.Stride + k % 3, (byte)k);
                bmp.UnlockBits(data);
            }
            TextureLib.GLTexture texture = new TextureLib.GLTexture { TextureBitmap = bmp };

            // Gui.Call runs the named conversion on the texture; each pixel is then read back by
            // GetPixel at the same column and row it was written to.
            Gui.Call(texture, conversion);

            Assert.Equal(colours, Enumerable.Range(0, 6).Select(k => texture.TextureBitmap.GetPixel(k % 3, k / 3)));
        }

        // The descriptor's bits 4 and 5 tell where the first pixel of the file lies.
        [Theory]
        [InlineData(0x20, new[] { 0, 1, 2, 3 })]    // top left
        [InlineData(0x00, new[] { 2, 3, 0, 1 })]    // bottom left
        [InlineData(0x10, new[] { 3, 2, 1, 0 })]    // bottom right
        [InlineData(0x30, new[] { 1, 0, 3, 2 })]    // top right
        public void TargaIsFlippedByDescriptor(byte descriptor, int[] order)
        {
            // The pixels differ only in red, from 10 to 40, so the red byte of each 4-byte pixel
            // in the result tells which file pixel landed there. For example, descriptor 0x00 puts
            // the file's first row at the bottom, so the top row reads 30, 40.
            byte[][] distinct = { new byte[] { 10, 0, 0 }, new byte[] { 20, 0, 0 }, new byte[] { 30, 0, 0 }, new byte[] { 40, 0, 0 } };
            string path = WriteTga("flip" + descriptor + ".tga", 2, 24, descriptor, 2, 2, distinct.SelectMany(p => Bgr(p, false)).ToArray());

            byte[] bytes = Bytes(new TgaLibrary().Load(path));

            Assert.Equal(order.Select(i => distinct[i][0]), Enumerable.Range(0, 4).Select(i => bytes[i * 4]));
        }
    }
}
