/*
 * Tests the .im/.pm import and the .texture image loader by writing files chunk by chunk into a
 * fresh temp folder for each test, which Dispose deletes with its contents. Import writes a full
 * model file and runs it through the plug-in chosen by its extension. That file holds optional
 * unknown XTRA chunks, an INFO header, one CHNK per texture name and an ATCH attachment point. The
 * facts assert on the meshes, materials, texture paths and attachment point that come back. The
 * last two tests load a .texture file into a Bitmap and compare Vector3.Rotate with the skeleton's
 * matrix maths.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using PluginInterface;
using Xunit;

namespace GLDemo.Tests
{
    // .im / .pm import and .texture images; the files are written by the layout at the top of implugin.cs.
    public class ImportImTests : IDisposable
    {
        /// <summary>
        /// A random name for each test-class instance, so each test gets an empty folder of its
        /// own.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ImportImTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        // the plug-in GLDemo would choose for the extension, from the Plugins folder beside GLDemo.exe
        static IPlugin Plugin(string ext)
        {
            PluginServices plugins = new PluginServices();
            plugins.LoadPlugins(Path.GetDirectoryName(typeof(GLDemo.Form1).Assembly.Location) + "\\Plugins");
            return plugins.AvailablePlugins.FindByExtSupport(ext).Instance;
        }

        // a chunk: its 4-char ID, the size of what follows, then what body writes
        static void Chunk(BinaryWriter w, string id, Action<BinaryWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            body(new BinaryWriter(ms));
            w.Write(Encoding.ASCII.GetBytes(id));
            // The size counts only the body, not the 8-byte ID and size fields.
            w.Write((int)ms.Length);
            w.Write(ms.ToArray());
        }

        static void Str(BinaryWriter w, string s)
        {
            // Strings are a 32-bit length and then the bytes, with no terminator.
            w.Write((uint)s.Length);
            w.Write(Encoding.ASCII.GetBytes(s));
        }

        // one CHNK per texture name, each a triangle with that texture; an attachment point (1, 2, 3)
        static Model Import(string path, bool unknownChunks, params string[] textures)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
                Chunk(w, "JIRF", f =>
                {
                    // IDXM follows JIRF's size directly, with no size of its own.
                    f.Write(Encoding.ASCII.GetBytes("IDXM"));
                    if (unknownChunks) Chunk(f, "XTRA", x => x.Write(new byte[7]));
                    Chunk(f, "INFO", i =>
                    {
                        // Version, seven zero floats for position and rotation, then the chunk
                        // count and two zero influence counts: 44 bytes.
                        i.Write(1u);
                        for (int k = 0; k < 7; k++) i.Write(0f);
                        i.Write((uint)textures.Length); i.Write(0u); i.Write(0u);
                    });
                    foreach (string tex in textures)
                        Chunk(f, "CHNK", c =>
                        {
                            c.Write(1u); c.Write(0u);
                            Chunk(c, "MATL", m =>
                            {
                                // Version, name, one property as a key/value pair, then TwoSided 1
                                // and opacity 1. The twelve 0.5 values are the four colours,
                                // followed by shininess 8 and a texture count of 1.
                                m.Write(1u); Str(m, "mat"); m.Write(1u); Str(m, "key"); Str(m, "value");
                                m.Write(1u); m.Write(1f);
                                for (int k = 0; k < 12; k++) m.Write(0.5f);
                                m.Write(8f); m.Write(1u);
                                // The one texture entry, with tex as its file name.
                                m.Write(0u); Str(m, tex); m.Write(1f);
                            });
                            if (unknownChunks) Chunk(c, "XTRA", x => x.Write(new byte[5]));
                            Chunk(c, "GEOM", g =>
                            {
                                g.Write(1u); g.Write(0u); g.Write(0.5f);
                                // Three vertices, one triangle, three indices, one face normal and
                                // no influences, with bone name "bone".
                                g.Write(3u); g.Write(1u); g.Write(3u); g.Write(1u); g.Write(0u); Str(g, "bone");
                                for (int v = 0; v < 3; v++)
                                    foreach (float x in new[] { v == 1 ? 1f : 0f, v == 2 ? 1f : 0f, 0f, 0f, 0f, 1f, v * 0.5f, 0f })
                                        g.Write(x);
                                g.Write((ushort)0); g.Write((ushort)1); g.Write((ushort)2);
                                // The face normal, which the reader leaves to Skip.
                                g.Write(0f); g.Write(0f); g.Write(1f);
                            });
                            Chunk(c, "NINF", n => { n.Write(1u); for (int k = 0; k < 6; k++) n.Write((ushort)0xFFFF); });
                        });
                    Chunk(f, "ATCH", a =>
                    {
                        a.Write(1); a.Write(1); Str(a, "a.door");
                        // Floats 0, 4 and 8 are 1, giving an identity 3 × 3 rotation.
                        for (int k = 0; k < 9; k++) a.Write(k % 4 == 0 ? 1f : 0f);
                        // Written as 1, 3, 2. The tests expect Position to read (1, 2, 3), with
                        // the last two swapped.
                        a.Write(1f); a.Write(3f); a.Write(2f);
                    });
                });
            Model model = new Model();
            Assert.True(Plugin(Path.GetExtension(path)).DoImport(path, model));
            return model;
        }

        static Material MaterialOf(Model model, int mesh)
        {
            return (Material)((Mesh)model.GetMesh(mesh)).MeshMaterial;
        }

        [Fact]
        public void ImFileGivesMeshesMaterialsTexturesAndAttachmentPoint()
        {
            File.WriteAllText(Path.Combine(dir, "wood.bmp"), "");
            File.WriteAllText(Path.Combine(dir, "glass.bmp"), "");
            File.WriteAllText(Path.Combine(dir, "glass.texture.txt"), "Primary=glass.bmp\r\nAlpha=glass_a.bmp\r\n");

            // The first texture name is a path into a folder that does not exist. The expected
            // path shows only its file name is used, found beside model.im.
            Model model = Import(Path.Combine(dir, "model.im"), false, Path.Combine(dir, "art", "wood.bmp"), "glass.texture");

            Assert.Equal(2, model.MeshCount);
            Assert.Equal(6, model.VertexCount);
            // The second CHNK's triangle 0,1,2 follows the first CHNK's three vertices.
            Assert.Equal(new[] { 3, 4, 5 }, model.GetMesh(1).GetTriangleVIndices(0));
            Assert.Equal("bone", model.GetMesh(1).BoneName);
            // Vertex 4 is the second mesh's vertex 1, with u = 1 × 0.5.
            Assert.Equal(0.5f, model.UVWTexList[4].X);
            Material wood = MaterialOf(model, 0);
            Assert.Equal("mat", wood.Name);
            Assert.Equal(8f, wood.Shininess);
            Assert.Equal(dir + "\\wood.bmp", wood.TextureList[0].FullFilePath);
            Material glass = MaterialOf(model, 1);
            Assert.Equal(dir + "\\glass.bmp", glass.TextureList[0].FullFilePath);
            // glass.texture is resolved through glass.texture.txt: Primary gives the texture and
            // Alpha its alpha image.
            Assert.Equal(dir + "\\glass_a.bmp", glass.TextureList[0].AlphaTexture.FullFilePath);
            AttachmentPoint point = model.AttatchmentCollection.AttachmentPointList[0];
            Assert.Equal("a.door", point.Name);
            Assert.Equal(new[] { 1f, 2f, 3f }, point.Position);
        }

        [Theory]
        [InlineData("none", null, 0, false)]
        [InlineData("glass.texture", "Primary=glass.bmp\nAlpha=glass.bmp\n", 1, true)]
        public void TextureNoneIsClearedAndPrimaryAsAlphaMakesAlphaChannel(string texture, string txt, int count, bool alpha)
        {
            File.WriteAllText(Path.Combine(dir, "glass.bmp"), "");
            if (txt != null)
                File.WriteAllText(Path.Combine(dir, texture + ".txt"), txt);

            Material matl = MaterialOf(Import(Path.Combine(dir, "model.im"), false, texture), 0);

            // "none" gives no texture. A .txt whose Alpha names the same file as Primary gives one
            // texture flagged with an alpha channel instead of a separate alpha image.
            Assert.Equal(count, matl.TextureCount);
            if (count > 0)
            {
                Assert.Equal(alpha, matl.TextureList[0].HasAlphaChannel);
                Assert.Null(matl.TextureList[0].AlphaTexture);
            }
        }

        [Fact]
        public void PmGoesThroughTheSameReaderAndUnknownChunksAreSkipped()
        {
            // The XTRA chunks are at the top level and inside the CHNK. Reading still ends with
            // one mesh and the attachment point.
            Model model = Import(Path.Combine(dir, "model.pm"), true, "none");

            Assert.Equal(1, model.MeshCount);
            Assert.Equal(1, model.TriangleCount);
            Assert.Equal("a.door", model.AttatchmentCollection.AttachmentPointList[0].Name);
        }

        [Theory]
        [InlineData(3, false)]
        [InlineData(4, true)]
        public void TextureFileGivesBitmapAndAlpha(int bytesPerPixel, bool alpha)
        {
            string path = Path.Combine(dir, "t.texture");
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
                Chunk(w, "JIRF", f =>
                {
                    f.Write(Encoding.ASCII.GetBytes("MMTF"));
                    // Version 1, then 2 and 1, and the bytes per pixel; Width is expected to come
                    // out as 2.
                    Chunk(f, "INFO", i => { i.Write(1u); i.Write(2u); i.Write(1u); i.Write((uint)bytesPerPixel); });
                    // Pixel bytes 10, 20, 30 and so on, bpp bytes per pixel.
                    Chunk(f, "CHNK", c => { for (int k = 0; k < 2 * bytesPerPixel; k++) c.Write((byte)(10 * k + 10)); });
                });

            ImTextureStaticLib.ImTextureLibrary lib = new ImTextureStaticLib.ImTextureLibrary();
            Bitmap bmp = lib.Load(path);

            Assert.Equal(2, bmp.Width);
            Assert.Equal(alpha, lib.BlendAlphaChannel);
            int b = 10 * bytesPerPixel + 10;
            // Pixel 1 starts at byte bpp, whose value is b. With 3 bytes (b = 40), the bytes 40,
            // 50, 60 read as blue 40, green 50, red 60 and alpha 255. With 4 bytes, the fourth
            // byte is the alpha.
            Assert.Equal(Color.FromArgb(alpha ? b + 30 : 255, b + 20, b + 10, b), bmp.GetPixel(1, 0));
        }

        // A vertex turned by a 4 x 4 matrix laid out as the skeleton's (column-major, translation in 12-14).
        [Fact]
        public unsafe void VertexRotateTakesRotationAndTranslationFromTheSkeletonMatrix()
        {
            SMatrix m = new SMatrix();
            m.setRotationRadians(0, 0, (float)Math.PI / 2);
            m.setTranslation(1, 2, 3);
            Vec v = new Vec { x = 1, y = 2, z = 3, w = 1 };
            v.transform(m);
            FileViewerTypes.Vector3 p = new FileViewerTypes.Vector3(1, 2, 3);
            // Rotate takes doubles, so the float matrix is copied into a double array and pinned
            // for the call.
            fixed (double* d = Array.ConvertAll(m.getMatrix(), f => (double)f))
                p.Rotate(d);
            // Rounded to four places, since the float and double paths differ in their last
            // digits.
            Assert.Equal(new[] { Math.Round(v.x, 4), Math.Round(v.y, 4), Math.Round(v.z, 4) },
                         new[] { Math.Round(p.X, 4), Math.Round(p.Y, 4), Math.Round(p.Z, 4) });
        }
    }
}
