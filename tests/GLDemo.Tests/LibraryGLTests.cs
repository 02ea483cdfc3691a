/*
 * Runs library code that needs a live OpenGL context: bitmap font setup, texture creation,
 * extension-name matching, material texture loading, mesh drawing, bounding volumes, sub-mesh
 * spawning and bitmap lookup. Most tests run their body through Gui.Run with a Form1 opened by
 * Gui.OpenForm, so a context is current for the GL calls. Results are read back from the driver,
 * through Module1 or the two functions imported straight from libGL. Private members are reached
 * by reflection through Gui.Field and Gui.Call. Process-wide state that a test changes, such as
 * the current directory or glRenderer.Glb.BlendAlphaChannel, is put back in a finally block.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using BitmapFontStaticLib;
using GeometryInterface;
using OpenTK.Graphics.OpenGL;
using Xunit;

namespace GLDemo.Tests
{
    public class LibraryGLTests
    {
        /// <summary>
        /// Imported from the system libGL directly; like every GL call here, it only answers while
        /// a context is current.
        /// </summary>
        [DllImport("libGL.so.1")] static extern byte glIsList(uint list);
        /// <summary>
        /// Reads a parameter of one mip level of the bound texture; used below to check the height
        /// and internal format that Create gave.
        /// </summary>
        [DllImport("libGL.so.1")] static extern void glGetTexLevelParameteriv(uint target, int level, uint pname, out int param);

        [Fact]
        public void BitmapFontInitializeBuildsGlyphListsFromShippedFont()
        {
            Gui.Run(() =>
            {
                string cwd = Directory.GetCurrentDirectory();
                using (Form1 form = Gui.OpenForm())
                {
                    try
                    {
                        // Initialize looks up Data/Font.bmp relative to the current directory, so
                        // the directory is moved to the assembly folder where the shipped font
                        // lies; the finally block restores it.
                        Directory.SetCurrentDirectory(Path.GetDirectoryName(typeof(Form1).Assembly.Location));
                        Assert.True(File.Exists(Path.Combine("Data", "Font.bmp")));     // else a message box
                        BitmapFont.Initialize(640, 480);
                        // fontbase is a private static field; display list fontbase + 255 existing
                        // shows the range of glyph lists was built up to its 256th entry.
                        int fontbase = Gui.Field<int>(typeof(BitmapFont), "fontbase");
                        Assert.True(fontbase > 0);
                        Assert.NotEqual(0, glIsList((uint)fontbase + 255));
                        Assert.NotEqual(0, Module1.glIsTexture(Gui.Field<uint>(typeof(BitmapFont), "texture")));
                    }
                    finally
                    {
                        Directory.SetCurrentDirectory(cwd);
                    }
                }
            });
        }

        [Fact]
        public void CGLTextureCreateMakesATextureOfTheGivenFormat()
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    // 32 bytes is exactly width 2 × height 4 × 4 bytes per Rgba8 texel; the checks
                    // below rely on Create leaving its new texture bound.
                    Assert.True(new CGLTexture().Create(new byte[2 * 4 * 4], 2, 4, SizedInternalFormat.Rgba8,
                        OpenTK.Graphics.OpenGL.PixelFormat.Rgba, PixelType.UnsignedByte));
                    int[] bound = new int[1];
                    // Reads back the 2D texture binding Create left behind, to get its name.
                    Module1.glGetIntegerv(0x8069 /* GL_TEXTURE_BINDING_2D */, bound);
                    Assert.NotEqual(0, Module1.glIsTexture((uint)bound[0]));
                    int height, format;
                    glGetTexLevelParameteriv(Module1.GL_TEXTURE_2D, 0, 0x1001 /* GL_TEXTURE_HEIGHT */, out height);
                    glGetTexLevelParameteriv(Module1.GL_TEXTURE_2D, 0, 0x1003 /* GL_TEXTURE_INTERNAL_FORMAT */, out format);
                    // A height of 4 rather than 2 shows width and height reach GL in the order
                    // given.
                    Assert.Equal(4, height);
                    Assert.Equal((int)SizedInternalFormat.Rgba8, format);
                }
            });
        }

        // GLDemo decides vertex buffer use at start; both engines read the current context's list.
        [Fact]
        public unsafe void ExtensionCheckFindsNamesTheContextLists()
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    // The context's extension string split into names; the last name is passed on
                    // so a match at the very end of the list, with no space after it, is tested
                    // too.
                    string[] names = Marshal.PtrToStringAnsi((IntPtr)Module1.glGetString(Module1.GL_EXTENSIONS))
                        .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    Assert.Contains("GL_ARB_vertex_buffer_object", names);
                    // Form start-up sets this flag because the context lists
                    // GL_ARB_vertex_buffer_object.
                    Assert.True(Module1.IS_VERTEX_BUFFER_SUPPORTED);
                    Assert.True(Supported(new glengine(), null, names[names.Length - 1]));
                    Assert.True(Supported(new gldemoengine(), null, names[names.Length - 1]));
                }
            });
        }

        /// <summary>
        /// Only an exact, whole space-separated word counts: a prefix, a tail, a string holding a
        /// space or an empty name must not match.
        /// </summary>
        [Theory]
        [InlineData("GL_ARB_foo", "GL_ARB_foobar GL_EXT_bar", false)]       // prefix of a listed name
        [InlineData("GL_ARB_foo", "GL_ARB_foobar GL_ARB_foo", true)]        // listed after such a prefix
        [InlineData("ARB_foo", "GL_ARB_foo", false)]                        // tail of a listed name
        [InlineData("GL_ARB_foo GL_EXT_bar", "GL_ARB_foo GL_EXT_bar", false)] // holds a space
        [InlineData("", "GL_ARB_foo", false)]
        public void ExtensionNameMatchesAWholeListedWordOnly(string name, string extensions, bool expected)
        {
            // Both engines must give the same answer for each case.
            Assert.Equal(expected, Supported(new glengine(), extensions, name));
            Assert.Equal(expected, Supported(new gldemoengine(), extensions, name));
        }

        /// <summary>
        /// The engines take raw NUL-terminated byte pointers, so both strings are encoded as ASCII
        /// with a trailing zero; a null list array gives a null pointer under fixed, which makes
        /// the engine read the current context's list.
        /// </summary>
        static unsafe bool Supported(object engine, string extensions, string name)
        {
            byte[] list = extensions == null ? null : Encoding.ASCII.GetBytes(extensions + "\0");
            byte[] target = Encoding.ASCII.GetBytes(name + "\0");
            fixed (byte* e = list)
            fixed (byte* t = target)
            {
                // Any engine that is not a glengine is cast to gldemoengine, so another type
                // throws InvalidCastException.
                glengine lib = engine as glengine;
                return lib != null ? lib.IsOpenGLExtensionSupported(e, (sbyte*)t)
                                   : ((gldemoengine)engine).IsOpenGLExtensionSupported(e, (sbyte*)t);
            }
        }

        // Of three textures the middle one's file is missing: only it is dropped, the others are loaded.
        [Fact]
        public void LoadTexturesDropsOnlyTheTextureThatFailsToLoad()
        {
            // A real 2×2 bitmap; the middle texture below points at file + ".none", which does not
            // exist.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".bmp");
            using (Bitmap b = new Bitmap(2, 2))
                b.Save(file, ImageFormat.Bmp);
            Gui.Run(() =>
            {
                using (Gui.OpenForm())
                {
                    Material material = new Material();
                    // With BlendAlphaChannel at false, CreateTexture returns a new texture already
                    // listed in the material, so only its path is set here.
                    foreach (string path in new[] { file, file + ".none", file })
                        material.CreateTexture().FullFilePath = path;
                    material.LoadTextures();

                    // Three listed, the missing one dropped: the two loads of the same file both
                    // stay.
                    Assert.Equal(2, material.TextureCount);
                    // Each texture kept must hold a live GL texture name.
                    Assert.All(material.TextureList, t => Assert.NotEqual(0, Module1.glIsTexture(((TextureLib.GLTexture)t).GLTextureID)));
                }
            });
            File.Delete(file);
        }

        [Fact]
        public void CreateTextureListsNoTextureWhileMaterialsMakeNone()
        {
            // A static setting shared by every test; the finally block puts it back to false.
            glRenderer.Glb.BlendAlphaChannel = true;
            try
            {
                Material material = new Material();
                // With the flag set, CreateTexture makes and lists nothing, and the current
                // texture stays at -1.
                Assert.Null(material.CreateTexture());
                Assert.Equal(0, material.TextureCount);
                Assert.Equal(-1, material.CurTextureID);
            }
            finally
            {
                glRenderer.Glb.BlendAlphaChannel = false;
            }
        }

        [Fact]
        public void MeshDrawnWireHighLeavesTheMatrixStackAsItWas()
        {
            Gui.Run(() =>
            {
                using (Gui.OpenForm())
                {
                    Model model = new Model();
                    IMesh mesh = Triangle(model, 0);
                    model.CalcBoundingVolumes();
                    model.CreateMeshBuffersGL(false);
                    int[] depth = new int[1];
                    Module1.glMatrixMode(Module1.GL_MODELVIEW);
                    // One extra matrix is pushed so the depth is above the base before drawing;
                    // equal depths after Draw show it pops all it pushes.
                    Module1.glPushMatrix();
                    Module1.glGetIntegerv(0x0BA3 /* GL_MODELVIEW_STACK_DEPTH */, depth);
                    ((Mesh)mesh).Draw(0x0002 /* WIRE */ | 0x2000 /* WIRE_HIGH */);
                    int[] after = new int[1];
                    Module1.glGetIntegerv(0x0BA3, after);
                    // The test's own push is undone before asserting, so the stack is even
                    // whatever the outcome.
                    Module1.glPopMatrix();
                    Assert.Equal(depth[0], after[0]);
                }
            });
        }

        // A triangle from (0,0,z) over x and y 0..1 and z to z+2.
        static IMesh Triangle(Model model, float z)
        {
            // The triangle's indices 0, 1 and 2 are absolute positions in the model's vertex list,
            // so this assumes the list was empty.
            model.VertexList.Add(new FileViewerTypes.Vertex(0, 0, z));
            model.VertexList.Add(new FileViewerTypes.Vertex(1, 0, z + 2));
            model.VertexList.Add(new FileViewerTypes.Vertex(0, 1, z + 2));
            IMesh mesh = model.CreateMesh();
            model.AddMesh(mesh);
            mesh.AddTriangle(-1, 0, 1, 2);
            return mesh;
        }

        // A model at z 1..3: the sphere is round its centre, and the box is drawn where the geometry is
        // (seen along x, turned a quarter about y: z to the right, so the box on the right half only).
        [Fact]
        public unsafe void BoundingVolumesOfAModelOffTheOriginAlongZ()
        {
            Gui.Run(() =>
            {
                using (Gui.OpenForm())
                {
                    Model model = new Model();
                    Triangle(model, 1);
                    model.CalcBoundingVolumes();
                    // Vertices at z 1, 3 and 3 give a box from z 1 to 3, whose centre is at z 2.
                    Assert.Equal(2f, model.Position.Z);
                    // The radius is the box's half diagonal: half extents 0.5, 0.5 and 1 give
                    // sqrt(0.25 + 0.25 + 1) = sqrt(1.5).
                    Assert.Equal(Math.Sqrt(1.5), model.BoundingSphereRadius, 5);

                    Module1.glMatrixMode(Module1.GL_PROJECTION);
                    Module1.glLoadIdentity();
                    Module1.glMatrixMode(Module1.GL_MODELVIEW);
                    Module1.glLoadIdentity();
                    // A 90° turn about y sends z to screen x, and the 0.25 scale maps z 1..3 to x
                    // 0.25..0.75, the right half of clip space under the identity projection.
                    Module1.glRotatef(90, 0, 1, 0);
                    Module1.glScalef(0.25f, 0.25f, 0.25f);
                    Module1.glClearColor(0, 0, 0, 1);
                    Module1.glClear(Module1.GL_COLOR_BUFFER_BIT | Module1.GL_DEPTH_BUFFER_BIT);
                    model.Draw((uint)Module1.GLModelTypes.GLM_BoundingBox);

                    int[] vp = new int[4];
                    Module1.glGetIntegerv(0x0BA2 /* GL_VIEWPORT */, vp);
                    // Four bytes per pixel for the RGBA read-back of the whole viewport.
                    byte[] rgba = new byte[vp[2] * vp[3] * 4];
                    fixed (byte* p = rgba)
                        Module1.glReadPixels(vp[0], vp[1], vp[2], vp[3], 0x1908 /* GL_RGBA */, 0x1401 /* GL_UNSIGNED_BYTE */, p);
                    // On the black clear, only the box's lines have red above 128; each lit pixel
                    // index is reduced to its column, index modulo the viewport width.
                    int[] columns = Enumerable.Range(0, vp[2] * vp[3]).Where(i => rgba[4 * i] > 128).Select(i => i % vp[2]).ToArray();
                    Assert.NotEmpty(columns);
                    // Every lit column lies right of the centre, so the box is drawn where the
                    // geometry is and not around the origin.
                    Assert.True(columns.Min() > vp[2] / 2);
                }
            });
        }

        [Fact]
        public void SpawnSubMeshRenumbersTheTrianglesOfItsVertices()
        {
            // Triangle 0 is vertices 0, 1, 2; vertices 3 and 4 are added and triangle 1 is 2, 3,
            // 4, so vertex 2 is shared by both.
            Model model = new Model();
            IMesh mesh = Triangle(model, 0);
            for (int i = 0; i < 2; i++)
                model.VertexList.Add(new FileViewerTypes.Vertex(i, 2, 0));
            mesh.AddTriangle(-1, 2, 3, 4);
            for (int t = 0; t < 2; t++)
                ((Mesh)mesh).SetDuplicateVert(-1, t);

            // Triangle 1 moves into the new mesh "sub", where it becomes triangle 0.
            model.SpawnSubMesh(mesh, "sub", new System.Collections.Generic.List<int> { 1 }, true);

            // Vertex 2 keeps triangle 0 of the first mesh and gains triangle 0 of "sub", so both
            // entries read 0.
            Assert.Equal(new[] { 0, 0 }, model.VertexList[2].triIndices);
            // Vertex 3 was only in triangle 1, now renumbered 0.
            Assert.Equal(new[] { 0 }, model.VertexList[3].triIndices);
        }

        // The bitmap is searched as named, then under Data/, then under ../../../Data/; each case
        // leaves it only in its place and the ones after it.
        [Theory]
        [InlineData(0, 1)]
        [InlineData(1, 2)]
        [InlineData(2, 3)]
        public void LoadBMPLooksAsNamedThenInDataThenThreeFoldersUp(int first, int width)
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Three folders below root, so ../../../Data from cwd is root/Data, the third place in
            // the list.
            string cwd = Path.Combine(root, "a", "b", "c");
            string[] places = { cwd, Path.Combine(cwd, "Data"), Path.Combine(root, "Data") };
            string saved = Directory.GetCurrentDirectory();
            try
            {
                Directory.CreateDirectory(cwd);
                // Each place holds a bitmap i + 1 pixels wide, so the width found tells which
                // place LoadBMP took; places before first get none.
                for (int i = first; i < places.Length; i++)
                {
                    Directory.CreateDirectory(places[i]);
                    using (Bitmap b = new Bitmap(i + 1, 1))
                        b.Save(Path.Combine(places[i], "font.bmp"), ImageFormat.Bmp);
                }
                Directory.SetCurrentDirectory(cwd);
                MethodInfo load = typeof(BitmapFont).GetMethod("LoadBMP", BindingFlags.Static | BindingFlags.NonPublic);
                Bitmap found = null;
                // The private static LoadBMP runs on a background thread with a 20 second wait, so
                // a message box on failure cannot block the run or keep the process alive.
                Thread t = new Thread(() => found = (Bitmap)load.Invoke(null, new object[] { "font.bmp" }));
                t.IsBackground = true;
                t.Start();
                Assert.True(t.Join(20000), "not found: LoadBMP shows a message box");
                using (Bitmap b = found)
                    Assert.Equal(width, b.Width);
            }
            finally
            {
                // The directory is moved out of root before root is deleted with all it holds.
                Directory.SetCurrentDirectory(saved);
                Directory.Delete(root, true);
            }
        }
    }
}
