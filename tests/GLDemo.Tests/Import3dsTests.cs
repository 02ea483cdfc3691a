/*
 * Tests the .3ds import plug-in against files built byte by byte in a temp folder. Chunk, Str,
 * Shorts and Floats encode the pieces; Material and Object build a material and a one-quad object.
 * Import wraps these in the main and editor blocks, writes test.3ds, and runs the plug-in GLDemo
 * would pick for the extension. The facts then check the meshes, vertex offsets, map coordinates,
 * materials and material sub-meshes found in the returned Model.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace GLDemo.Tests
{
    public class Import3dsTests
    {
        static readonly string dir = Path.Combine(Path.GetTempPath(), "Import3dsTests");

        // id (ushort) + length (uint, with the 6-byte header) + body
        static byte[] Chunk(ushort id, params byte[][] body)
        {
            byte[] b = body.SelectMany(p => p).ToArray();
            // For example, a body of 4 bytes is written with a length of 10.
            return BitConverter.GetBytes(id).Concat(BitConverter.GetBytes(b.Length + 6)).Concat(b).ToArray();
        }
        /// <summary>
        /// Strings in this format end with a zero byte.
        /// </summary>
        static byte[] Str(string s) { return Encoding.ASCII.GetBytes(s + "\0"); }
        static byte[] Shorts(params int[] v) { return v.SelectMany(x => BitConverter.GetBytes((ushort)x)).ToArray(); }
        static byte[] Floats(params float[] v) { return v.SelectMany(x => BitConverter.GetBytes(x)).ToArray(); }

        static byte[] Material(string name, string texture)
        {
            // The three colour chunks are expected back as ambient red, diffuse green and specular
            // blue. The byte colours read 255 as 1, and the middle one is given as floats.
            return Chunk(0xAFFF, Chunk(0xA000, Str(name)),
                Chunk(0xA010, Chunk(0x0011, new byte[] { 255, 0, 0 })),
                Chunk(0xA020, Chunk(0x0010, Floats(0, 1, 0))),
                Chunk(0xA030, Chunk(0x0011, new byte[] { 0, 0, 255 })),
                Chunk(0xA200, Chunk(0x0030, Shorts(100)), Chunk(0xA300, Str(texture))));
        }

        // a unit quad at x: 4 vertices, their map coordinates, 2 faces and the faces' material lists
        static byte[] Object(string name, float x, params byte[][] faceMaterials)
        {
            // Faces are a count, then a, b, c and a flag word per face: (0,1,2) and (0,2,3). The
            // face material lists follow them in the same chunk.
            return Chunk(0x4000, Str(name), Chunk(0x4100,
                Chunk(0x4110, Shorts(4), Floats(x, 0, 0, x + 1, 0, 0, x + 1, 1, 0, x, 1, 0)),
                Chunk(0x4140, Shorts(4), Floats(0, 0, 1, 0, 1, 1, 0, 1)),
                Chunk(0x4120, Shorts(2, 0, 1, 2, 0, 0, 2, 3, 0), faceMaterials.SelectMany(p => p).ToArray())));
        }

        static byte[] FaceMaterial(string name, params int[] faces)
        {
            // The name, the count of face indices, then the indices.
            return Chunk(0x4130, Str(name), Shorts(faces.Length), Shorts(faces));
        }

        // writes main > editor > chunks, imports it through the plug-in GLDemo finds for .3ds
        static Model Import(params byte[][] editor)
        {
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "test.3ds");
            File.WriteAllBytes(path, Chunk(0x4D4D, Chunk(0x0002, BitConverter.GetBytes(3)), Chunk(0x3D3D, editor)));
            PluginServices plugins = new PluginServices();
            Assert.Equal(1, plugins.LoadPlugins(Path.GetDirectoryName(typeof(Form1).Assembly.Location) + "\\Plugins"));
            Model model = new Model();
            // Fails the test if the plug-in reports a failed import.
            Assert.True(plugins.AvailablePlugins.FindByExtSupport(".3ds").Instance.DoImport(path, model));
            Assert.Equal(path, model.FullFilePath);
            return model;
        }

        static Material GetMaterial(Model model, string name, out int index)
        {
            index = -1;
            // index starts at -1 and is set through ref to the found material's position, which
            // the tests compare with MaterialIndex.
            return (Material)model.GetMaterial(name, ref index);
        }

        [Fact]
        public void ImportsObjectsWithMaterialsAndMapCoordinates()
        {
            Model model = Import(Material("Red", "red.bmp"), Material("Blue", "blue.tga"),
                Object("left", 0, FaceMaterial("Red", 1)), Object("right", 5, FaceMaterial("Blue", 0, 1)));

            Assert.Equal(new[] { "left", "right" }, model.MeshList.Select(m => m.Name));
            Assert.Equal(8, model.VertexCount);
            Assert.Equal(4, model.TriangleCount);
            // Vertex 5 is the right quad's second vertex: x + 1 = 6.
            Assert.Equal(new float[] { 6, 0, 0 }, model.GetVertex(5));
            Assert.Equal(8, model.UVWTexList.Count);
            // Vertex 6 has map coordinates (1,1) in the file. The expected (1,-1) shows V is
            // stored negated.
            Assert.Equal(new float[] { 1, -1 }, new[] { model.UVWTexList[6].X, model.UVWTexList[6].Y });

            int index;
            Material blue = GetMaterial(model, "Blue", out index);
            Assert.Equal(new float[] { 1, 0, 0 }, new[] { blue.AmbientColor.X, blue.AmbientColor.Y, blue.AmbientColor.Z });
            Assert.Equal(new float[] { 0, 1, 0 }, new[] { blue.DiffuseColor.X, blue.DiffuseColor.Y, blue.DiffuseColor.Z });
            Assert.Equal(new float[] { 0, 0, 1 }, new[] { blue.SpecularColor.X, blue.SpecularColor.Y, blue.SpecularColor.Z });
            // The texture file name is joined to the folder of the imported file.
            Assert.Equal(dir + "\\blue.tga", blue.TextureList.Single().FullFilePath);
            // Blue lists both faces of "right", so the material is the mesh's own.
            Assert.Equal(index, model.MeshList[1].MaterialIndex);
            // Red lists only face 1 of "left", so it becomes a material sub-mesh.
            Assert.Equal("Red", model.MeshList[0].m_MaterialMeshList.Single().Name);
        }

        [Fact]
        public void SecondObjectFacesIndexPastTheFirstObjectsVertices()
        {
            Model model = Import(Object("left", 0), Object("right", 5));

            Assert.Equal(new[] { 0, 2, 3 }, model.MeshList[0].GetTriangleVIndices(1));
            // The right quad's faces (0,1,2) and (0,2,3) are moved past the left quad's 4
            // vertices.
            Assert.Equal(new[] { 4, 5, 6 }, model.MeshList[1].GetTriangleVIndices(0));
            Assert.Equal(new[] { 4, 6, 7 }, model.MeshList[1].GetTriangleVIndices(1));
        }

        // a list of part of the faces makes a material sub-mesh of them; a list of all the faces is the mesh's material
        [Theory]
        [InlineData(new[] { 1 })]
        [InlineData(new[] { 0, 1 })]
        public void FaceMaterialListMakesSubMeshOrMeshMaterial(int[] faces)
        {
            Model model = Import(Material("Green", "green.bmp"), Object("box", 0, FaceMaterial("Green", faces)));

            int index;
            GetMaterial(model, "Green", out index);
            Mesh box = model.MeshList.Single();
            // With faces {1}, one of the two faces has the material. The sub-mesh then holds face
            // 1, which is (0,2,3).
            if (faces.Length < box.TriangleCount)
            {
                Assert.Equal(-1, box.MaterialIndex);
                MaterialMesh sub = box.m_MaterialMeshList.Single();
                Assert.Equal(index, sub.MaterialIndex);
                Assert.Equal(1, sub.TriangleCount);
                Assert.Equal(new[] { 0, 2, 3 }, sub.GetTriangleVIndices(0));
            }
            else
            {
                Assert.Equal(index, box.MaterialIndex);
                Assert.Equal(0, box.MatMeshCount);
            }
        }

        [Fact]
        public void UnknownChunkIsSkippedWhole()
        {
            // a keyframer block holding what looks like an object
            Model model = Import(Object("left", 0), Chunk(0xB000, Object("ghost", 9)), Object("right", 5));

            // The wrapped "ghost" object would add 4 vertices. The count stays at 8.
            Assert.Equal(new[] { "left", "right" }, model.MeshList.Select(m => m.Name));
            Assert.Equal(8, model.VertexCount);
        }
    }
}
