/*
 * Drives File > Open, File > New and the OBJ plug-in's import and export, the plug-in being found
 * by extension in the Plugins folder beside the program. Every model is written to a fresh
 * temporary folder by Write and read back through Import or Form1's private LoadFile. Form tests
 * run in Gui.Run with an open Form1, read the scene's model list through private fields and
 * compare rendered frames from Gui.Frame. Exports are checked by importing them again and
 * comparing vertices, mesh names and triangle indices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using FileViewerTypes;
using GeometryInterface;
using glRenderer;
using Types;
using Xunit;

namespace GLDemo.Tests
{
    // Jobs 2, 3, 8 and 15: File > Open, OBJ import, File > New, OBJ export.
    public class OpenModelTests
    {
        /// <summary>
        /// Five vertices; group front holds the quad 1-2-3-4 as two triangles and group side one
        /// triangle, with the file's 1-based indices read as 0-based.
        /// </summary>
        const string TwoGroups = "v 0 0 0\nv 1 0 0\nv 1 1 0\nv 0 1 0\nv 0 0 1\n" +
                                 "g front\nf 1 2 3\nf 1 3 4\ng side\nf 1 2 5\n";

        // LoadFile lower-cases the path: the folder is lower case.
        static string Write(string text)
        {
            // A new folder per call keeps exports and imports of one test apart; the "n" format
            // gives 32 lower-case hex digits.
            string dir = Path.Combine(Path.GetTempPath(), "gldemo-" + Guid.NewGuid().ToString("n"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "model.obj");
            File.WriteAllText(path, text);
            return path;
        }

        static AvailablePlugins Plugins()
        {
            PluginServices plugins = new PluginServices();
            string dir = Path.GetDirectoryName(typeof(Form1).Assembly.Location);
            // Exactly one plug-in must load from the Plugins folder.
            Assert.Equal(1, plugins.LoadPlugins(dir + "\\Plugins"));
            return plugins.AvailablePlugins;
        }

        static Model Import(string path)
        {
            Model model = new Model();
            Assert.True(Plugins().FindByExtSupport(".obj").Instance.DoImport(path, model));
            return model;
        }

        static int[][] Triangles(IMesh mesh)
        {
            // Each triangle's vertex-index triple in order, so meshes compare by value.
            return Enumerable.Range(0, mesh.TriangleCount).Select(mesh.GetTriangleVIndices).ToArray();
        }

        static List<IModel> SceneModels(Form1 form)
        {
            // The scene and its drawable model list are both private fields.
            return Gui.Field<List<IModel>>(Gui.Field<Scene>(form, "m_scene"), "drawableObjects");
        }

        [Theory]
        [InlineData(true)]      // vertex buffer objects, as Mesa gives
        [InlineData(false)]     // client-side arrays
        public void FileOpenBuildsTheModelAndDrawsIt(bool vbo)
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    // The context must report vertex buffers; the flag is static, so it is forced
                    // here and set back to true in finally.
                    Assert.True(Module1.IS_VERTEX_BUFFER_SUPPORTED);
                    try
                    {
                        Module1.IS_VERTEX_BUFFER_SUPPORTED = vbo;
                        // The frame before loading, compared at the end to show the model was
                        // drawn.
                        byte[] empty = Gui.Frame(form);
                        Gui.Call(form, "LoadFile", Write(TwoGroups));

                        Model model = (Model)SceneModels(form).Single();
                        Assert.Equal(new[] { "front", "side" }, model.MeshList.Select(m => m.Name));
                        Assert.All(model.MeshList, m => Assert.Equal(vbo, m.GLVBO));
                        Assert.Equal(new float[] { 0, 1, 0, 1, -1, 0 }, model.BoundingBox);
                        Vector3 n = model.VertexList[3].normal;   // only in the front face, which looks at the camera
                        Assert.Equal(new float[] { 0, 0, 1 }, new[] { n.X, n.Y, n.Z });
                        Assert.NotEqual(empty, Gui.Frame(form));
                    }
                    finally { Module1.IS_VERTEX_BUFFER_SUPPORTED = true; }
                }
            });
        }

        [Fact]
        public void FileNewEmptiesTheSceneAndFreesTheBuffers()
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    byte[] empty = Gui.Frame(form);
                    Gui.Call(form, "LoadFile", Write(TwoGroups));
                    Model model = (Model)SceneModels(form).Single();
                    Mesh mesh = model.MeshList[0];
                    Assert.True(mesh.GLVBO);
                    Scene scene = Gui.Field<Scene>(form, "m_scene");
                    // Picking the model first means New must also clear the picked model.
                    scene.SelectPickedModelByColor(model.PickColor, Gui.Field<OpenglViewport>(form, "m_OpenglView").TranformGadget);
                    Assert.Same(model, scene.PickedModel);

                    // The menu handler is invoked directly with a null sender.
                    Gui.Call(form, "newToolStripMenuItem_Click", null, EventArgs.Empty);
                    Assert.Empty(SceneModels(form));
                    Assert.Null(scene.PickedModel);   // nor is its gadget drawn
                    // New frees the mesh's GL buffers: the flag goes false and the buffer name
                    // goes back to zero.
                    Assert.False(mesh.GLVBO);
                    Assert.Equal(0u, Gui.Field<uint>(mesh, "m_nVBOVertices"));
                    Assert.Equal(empty, Gui.Frame(form));
                }
            });
        }

        [Fact]
        public void ObjImportThroughThePluginForItsExtension()
        {
            Model model = Import(Write(TwoGroups));
            // Five v lines and three faces; vertex 2 is the file's third v line.
            Assert.Equal(5, model.VertexCount);
            Assert.Equal(3, model.TriangleCount);
            Assert.Equal(new float[] { 1, 1, 0 }, model.GetVertex(2));
            Assert.Equal(new[] { new[] { 0, 1, 2 }, new[] { 0, 2, 3 } }, Triangles(model.GetMesh("front")));
            Assert.Equal(new[] { new[] { 0, 1, 4 } }, Triangles(model.GetMesh("side")));
        }

        [Theory]
        [InlineData("", "f 3 1 2")]
        [InlineData("vt 0 0\nvt 1 0\nvt 1 1\n", "f 3/1 1/2 2/3")]
        [InlineData("vn 0 0 1\n", "f 3//1 1//1 2//1")]
        [InlineData("vn 0 0 1\n", "f 3//1 1//1 2//1 ")]
        [InlineData("vt 0 0\nvt 1 0\nvt 1 1\nvn 0 0 1\n", "f 3/1/1 1/2/1 2/3/1")]
        public void EachFaceFormGivesItsVertexIndices(string lines, string face)
        {
            // Faces with no g line before them go into a mesh named default00, and every face form
            // must give the same indices 2, 0, 1.
            Model model = Import(Write("v 0 0 0\nv 1 0 0\nv 1 1 0\n" + lines + face + "\n"));
            Assert.Equal(new[] { new[] { 2, 0, 1 } }, Triangles(model.GetMesh("default00")));
        }

        [Fact]
        public void APolygonOfFiveCornersIsFannedIntoThreeTriangles()
        {
            // Fanned from the first corner, five corners give 5 − 2 = 3 triangles.
            Model model = Import(Write("v 0 0 0\nv 1 0 0\nv 2 1 0\nv 1 2 0\nv 0 1 0\nf 1 2 3 4 5\n"));
            Assert.Equal(3, model.TriangleCount);
            Assert.Equal(new[] { new[] { 0, 1, 2 }, new[] { 0, 2, 3 }, new[] { 0, 3, 4 } }, Triangles(model.GetMesh(0)));
        }

        [Fact]
        public void GroupsBecomeMeshesAndAGroupNamedAgainGoesOn()
        {
            // Meshes follow first appearance; the second g a adds its face to the existing mesh a,
            // giving it two triangles.
            Model model = Import(Write("v 0 0 0\nv 1 0 0\nv 1 1 0\nf 1 2 3\ng a\nf 1 2 3\ng b\nf 1 2 3\ng a\nf 3 2 1\n"));
            Assert.Equal(new[] { "default00", "a", "b" }, model.MeshList.Select(m => m.Name));
            Assert.Equal(new[] { 1, 2, 1 }, model.MeshList.Select(m => m.TriangleCount));
        }

        [Fact]
        public void AnExtensionWithNoPluginFindsNone()
        {
            AvailablePlugins plugins = Plugins();
            // No plug-in handles .stl, and .OBJ finds the OBJ plug-in whatever the letter case.
            Assert.Null(plugins.FindByExtSupport(".stl"));
            Assert.NotNull(plugins.FindByExtSupport(".OBJ"));
        }

        [Fact]
        public void ObjExportIsReadBackAsTheSameModel()
        {
            Model model = Import(Write(TwoGroups));
            string path = Write("");
            // Export, import again, then compare all five vertices, mesh names and each mesh's
            // triangles.
            Assert.True(Plugins().FindByExtSupport(".obj").Instance.DoExport(path, model));
            Model back = Import(path);
            Assert.Equal(Enumerable.Range(0, 5).Select(model.GetVertex), Enumerable.Range(0, 5).Select(back.GetVertex));
            Assert.Equal(new[] { "front", "side" }, back.MeshList.Select(m => m.Name));
            Assert.Equal(Triangles(model.GetMesh(0)), Triangles(back.GetMesh(0)));
            Assert.Equal(Triangles(model.GetMesh(1)), Triangles(back.GetMesh(1)));
        }

        // OBJ's dot decimals are written where the culture writes a decimal comma.
        [Fact]
        public void ExportWritesDotDecimalsUnderACommaCulture()
        {
            Model model = Import(Write("v 0.5 0 0.25\nv 1 0 0\nv 1 1 0\nf 1 2 3\n"));
            string one = Write(""), two = Write("");
            Gui.Run(() =>
            {
                CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                try
                {
                    // The export runs under a culture with a decimal comma; the files are imported
                    // again after the culture is restored.
                    Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                    PluginInterface.IPlugin obj = Plugins().FindByExtSupport(".obj").Instance;
                    Assert.True(obj.DoExport(one, model));
                    Assert.True(obj.DoExport(two, new List<IModel> { model, model }));
                }
                finally { Thread.CurrentThread.CurrentCulture = culture; }
            });
            Assert.Equal(model.GetVertex(0), Import(one).GetVertex(0));
            // The first copy has three vertices, so vertex 0 of the second copy lands at index 3.
            Assert.Equal(model.GetVertex(0), Import(two).GetVertex(3));
        }

        [Fact]
        public void ExportOfSeveralModelsOffsetsIndicesAndRenamesGroups()
        {
            Model model = Import(Write(TwoGroups));
            string path = Write("");
            Assert.True(Plugins().FindByExtSupport(".obj").Instance.DoExport(path, new List<IModel> { model, model }));
            Model back = Import(path);
            // Two copies of five vertices each give 10.
            Assert.Equal(10, back.VertexCount);
            // Group names are made distinct, so two models of two groups give four meshes.
            Assert.Equal(4, back.MeshList.Select(m => m.Name).Distinct().Count());
            // Mesh 3 is the second copy's side: its face 0, 1, 4 is offset by the first copy's
            // five vertices to 5, 6, 9.
            Assert.Equal(new[] { new[] { 5, 6, 9 } }, Triangles(back.GetMesh(3)));
        }
    }
}
