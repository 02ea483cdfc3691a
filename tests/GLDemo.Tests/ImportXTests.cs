using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace GLDemo.Tests
{
    public class ImportXTests
    {
        // Two quads on six vertices, texture coordinates, and a textured material inside a frame.
        static string XFile(string frameOpen, string matrixZ, string meshOpen, string materialOpen)
        {
            return "xof 0303txt 0032\n\nFrame Root {\n " + frameOpen + "\n"
                + "  1.0,0.0,0.0,0.0,\n  0.0,1.0,0.0,0.0,\n  0.0,0.0,1.0,0.0,\n  0.0,0.0," + matrixZ + ",1.0;;\n }\n"
                + " " + meshOpen + "\n  6;\n  0.0;0.0;0.0;,\n  1.0;2.0;3.0;,\n  1.0;0.0;0.0;,\n"
                + "  0.0;1.0;0.0;,\n  2.0;0.0;0.0;,\n  2.0;1.0;0.0;;\n"
                + "  2;\n  4;0,1,2,3;,\n  4;2,4,5,1;;\n"
                + "  MeshMaterialList {\n   1;\n   2;\n   0,\n   0;;\n   " + materialOpen + "\n"
                + "    1.0;0.5;0.25;1.0;;\n    8.0;\n    0.1;0.2;0.3;;\n    0.4;0.5;0.6;;\n"
                + "    TextureFilename {\n     \"tex.png\";\n    }\n   }\n  }\n"
                + "  MeshTextureCoords {\n   6;\n   0.0;0.25;,\n   1.0;0.25;,\n   1.0;1.0;,\n"
                + "   0.0;1.0;,\n   0.5;0.0;,\n   0.5;0.5;;\n  }\n }\n}\n";
        }

        // As Form1 finds it: the plug-in for ".x" among those in the Plugins folder beside GLDemo.exe.
        static PluginInterface.IPlugin XPlugin()
        {
            PluginServices plugins = new PluginServices();
            Assert.Equal(1, plugins.LoadPlugins(Path.GetDirectoryName(typeof(Form1).Assembly.Location) + "\\Plugins"));
            return plugins.AvailablePlugins.FindByExtSupport(".x").Instance;
        }

        static Model Import(string text, out string path)
        {
            string dir = Path.Combine(Path.GetTempPath(), "ImportXTests");
            Directory.CreateDirectory(dir);
            path = Path.Combine(dir, "quads.x");
            File.WriteAllText(path, text);
            Model model = new Model();
            Assert.True(XPlugin().DoImport(path, model));
            return model;
        }

        [Fact]
        public void TextXImportsFramedMeshQuadsTexCoordsAndMaterial()
        {
            string path;
            Model model = Import(XFile("FrameTransformMatrix {", "0.0", "Mesh Quads {", "Material Red {"), out path);

            Assert.Equal(1, model.MeshCount);
            Mesh mesh = (Mesh)model.GetMesh("Quads");
            Assert.Equal(6, model.VertexCount);
            // the reader's (x, -z, y) and the model's swap back give the file's own coordinates
            Assert.Equal(new float[] { 1.0f, 2.0f, 3.0f }, model.GetVertex(1));
            Assert.Equal(4, model.TriangleCount);
            Assert.Equal(4, mesh.TriangleCount);
            Assert.Equal(new[] { 0, 1, 2 }, mesh.GetTriangleVIndices(0));
            Assert.Equal(new[] { 0, 2, 3 }, mesh.GetTriangleVIndices(1));
            Assert.Equal(new[] { 2, 5, 1 }, mesh.GetTriangleVIndices(3));
            Assert.Equal(0.5f, model.UVWTexList[4].X);
            Assert.Equal(-1.0f, model.UVWTexList[4].Y);

            Material mat = (Material)mesh.MeshMaterial;
            Assert.Equal("Red", mat.Name);
            Assert.Equal(new[] { 1.0f, 0.5f, 0.25f }, new[] { mat.DiffuseColor.X, mat.DiffuseColor.Y, mat.DiffuseColor.Z });
            Assert.Equal(new[] { 1.0f, 0.5f, 0.25f }, new[] { mat.AmbientColor.X, mat.AmbientColor.Y, mat.AmbientColor.Z });
            Assert.Equal(new[] { 0.1f, 0.2f, 0.3f }, new[] { mat.SpecularColor.X, mat.SpecularColor.Y, mat.SpecularColor.Z });
            Assert.Equal(new[] { 0.4f, 0.5f, 0.6f }, new[] { mat.EmissiveColor.X, mat.EmissiveColor.Y, mat.EmissiveColor.Z });
            Assert.Equal(1, mat.TextureCount);
            Assert.Equal(Path.GetDirectoryName(path) + "\\tex.png", mat.TextureList[0].FullFilePath);
        }

        // Mesh and Material lines without a name, or with the brace on the next line; a FrameTransformMatrix
        // whose "{" ends its line or stands on the next. Its translation z of -49.5 marks a mirror transform:
        // texture v is then kept as -v, else it becomes v - 1.
        [Theory]
        [InlineData("FrameTransformMatrix {", "Mesh {", "Material {", "NoName")]
        [InlineData("FrameTransformMatrix\n {", "Mesh Quads\n {", "Material\n {", "Quads")]
        public void HeaderLinesWithAndWithoutNames(string frameOpen, string meshOpen, string materialOpen, string meshName)
        {
            string path;
            Model model = Import(XFile(frameOpen, "-49.5", meshOpen, materialOpen), out path);

            Mesh mesh = (Mesh)model.GetMesh(0);
            Assert.Equal(meshName, mesh.Name);
            Assert.Equal(4, mesh.TriangleCount);
            Assert.Equal(-0.25f, model.UVWTexList[0].Y);
            Material mat = (Material)mesh.MeshMaterial;
            Assert.StartsWith("NoMatName", mat.Name);
            Assert.Equal(0.5f, mat.DiffuseColor.Y);
            Assert.Equal(1, mat.TextureCount);
        }

        // The header line is read whole: a Mesh on the very next line is not cut short.
        [Fact]
        public void AMeshRightAfterTheHeaderIsRead()
        {
            string path;
            Model model = Import("xof 0303txt 0032\nMesh Tri {\n 3;\n 0.0;0.0;0.0;,\n 1.0;0.0;0.0;,\n 0.0;1.0;0.0;;\n 1;\n 3;0,1,2;;\n}\n", out path);
            Assert.Equal(1, model.MeshCount);
            Assert.Equal(1, model.GetMesh("Tri").TriangleCount);
        }

        // The file's dot decimals read the same where the culture writes a decimal comma.
        [Fact]
        public void DotDecimalsUnderACommaCulture()
        {
            Gui.Run(() =>
            {
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                try
                {
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    string path;
                    Model model = Import(XFile("FrameTransformMatrix {", "-49.5", "Mesh Quads {", "Material Red {"), out path);
                    Assert.Equal(new float[] { 1.0f, 2.0f, 3.0f }, model.GetVertex(1));
                    Assert.Equal(0.5f, model.UVWTexList[4].X);
                    Assert.Equal(-0.25f, model.UVWTexList[0].Y);
                    Assert.Equal(0.25f, ((Material)model.GetMesh(0).MeshMaterial).DiffuseColor.Z);
                }
                finally { Thread.CurrentThread.CurrentCulture = culture; }
            });
        }

        // A header out of format (float size 0016) stops the import after its message: nothing read, false.
        [Fact]
        public void AHeaderOutOfFormatAbortsTheImport()
        {
            string path = Path.Combine(Path.GetTempPath(), "ImportXTests", "badheader.x");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "xof 0303txt 0016" + XFile("FrameTransformMatrix {", "0.0", "Mesh Quads {", "Material Red {").Substring(16));
            Gui.Run(() =>
            {
                Model model = new Model();
                using (System.Windows.Forms.Timer ok = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    ok.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.Close(); };
                    ok.Start();
                    Assert.False(XPlugin().DoImport(path, model));
                }
                Assert.Equal(0, model.MeshCount);
            });
        }

        // A binary .x is told apart by its header, before the reader says it is not supported.
        [Theory]
        [InlineData("xof 0303txt 0032", false)]
        [InlineData("xof 0303bin 0032", true)]
        public void HeaderTellsTextFromBinary(string header, bool binary)
        {
            PluginInterface.IPlugin x = XPlugin();
            x.GetType().GetField("_reader").SetValue(x, new StreamReader(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(header + "\n"))));
            Assert.Equal(true, Gui.Call(x, "ReadXFileHeader"));
            Assert.Equal(binary, Gui.Field<bool>(x, "m_bIsBinFile"));
        }
    }
}
