using System;
using System.Linq;
using System.Windows.Forms;
using FileViewerTypes;
using GeometryInterface;
using glRenderer;
using Xunit;

namespace GLDemo.Tests
{
    public class ViewportTests
    {
        // A 2 x 2 square at the origin facing the camera, loaded as Form1.LoadFileUsingPlugin loads a model.
        static Model LoadSquare(Form1 form)
        {
            Model model = new Model();
            IMesh mesh = model.CreateMesh();
            model.AddMesh(mesh);
            model.AddVertex(-1f, 0f, -1f, 0);   // (x, y, z) is stored as (x, z, -y)
            model.AddVertex(1f, 0f, -1f, 0);
            model.AddVertex(1f, 0f, 1f, 0);
            model.AddVertex(-1f, 0f, 1f, 0);
            foreach (int[] f in new[] { new[] { 0, 1, 2 }, new[] { 0, 2, 3 } })
            {
                for (int k = 0; k < 3; k++)
                    model.SetDuplicateVert(f[k], model.TriangleCount);
                mesh.AddTriangle(0, f[0], f[1], f[2]);
                model.AddTriangle(f[0], f[1], f[2]);
            }
            model.ComputeNormals();
            model.CalcBoundingVolumes();
            model.CreateMeshBuffersGL(false);
            Gui.Field<Scene>(form, "m_scene").LoadModel(model);
            return model;
        }

        static OpenglViewport View(Form1 form) { return Gui.Field<OpenglViewport>(form, "m_OpenglView"); }

        // The screen point (in the viewport's mouse coordinates) the world point is drawn at.
        static int[] ScreenOf(Form1 form, Vector3 p)
        {
            Gui.Call(form, "DrawView");
            double x = 0, y = 0, z = 0;
            View(form).Get2DPositionGL(ref x, ref y, ref z, p);
            int[] vp = new int[4];
            Module1.glGetIntegerv(0x0BA2 /* GL_VIEWPORT */, vp);
            return new[] { (int)x, vp[3] - 1 - (int)y };
        }

        static void Mouse(Form1 form, string what, MouseButtons button, int x, int y)
        {
            Gui.Call(form, "Process" + what, new MouseEventArgs(button, 1, x, y, 0));
        }

        // A click on a menu item raises the strip's ItemClicked, then CheckOnClick flips its check
        // (Mono's PerformClick does only the latter for a context menu that is not shown).
        static void ClickMenu(Form1 form, ToolStripMenuItem item)
        {
            Gui.Call(form, "viewContextMenuStrip1_ItemClicked", item.Owner, new ToolStripItemClickedEventArgs(item));
            if (item.CheckOnClick)
                item.Checked = !item.Checked;
        }

        static void Toggle(Form1 form, string button, bool on)
        {
            Gui.Field<ToolStripButton>(form, button).CheckState = on ? CheckState.Checked : CheckState.Unchecked;
        }

        // Draws a frame and reads it back (Mesa keeps the back buffer across the swap; the front reads black).
        static unsafe byte[] Frame(Form1 form)
        {
            Gui.Call(form, "DrawView");
            int[] vp = new int[4];
            Module1.glGetIntegerv(0x0BA2 /* GL_VIEWPORT */, vp);
            byte[] pixels = new byte[vp[2] * vp[3] * 4];
            Module1.glReadBuffer(0x0405 /* GL_BACK */);
            fixed (byte* p = pixels)
                Module1.glReadPixels(0, 0, vp[2], vp[3], 0x1908 /* GL_RGBA */, 0x1401 /* GL_UNSIGNED_BYTE */, p);
            return pixels;
        }

        [Theory]
        [InlineData("toolStripCamZoomButton", 2)]
        [InlineData("toolStripCamRotateButton", 4)]
        [InlineData("toolStripCamPanButton", 0)]
        public void CameraButtonAndLeftDragMoveTheCamera(string button, int changed)
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    OpenglViewport view = View(form);
                    Func<float[]> cam = () => new[] { view.CameraPosition.X, view.CameraPosition.Y, view.CameraPosition.Z,
                                                      view.CameraOrientation.X, view.CameraOrientation.Y, view.CameraOrientation.Z };
                    Toggle(form, button, true);
                    float[] before = cam();
                    Mouse(form, "MouseDown", MouseButtons.Left, 100, 100);
                    Mouse(form, "MouseMove", MouseButtons.Left, 100, 100);
                    Mouse(form, "MouseMove", MouseButtons.Left, 120, 110);
                    Mouse(form, "MouseUp", MouseButtons.Left, 120, 110);
                    float[] dragged = cam();
                    Mouse(form, "MouseMove", MouseButtons.None, 150, 150);
                    Toggle(form, button, false);

                    Assert.NotEqual(before[changed], dragged[changed]);
                    Assert.Equal(dragged, cam());   // a move with the button up leaves the camera
                }
            });
        }

        [Fact]
        public void SelectClickPicksTheModelAndEmptySpaceUnselects()
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    Model model = LoadSquare(form);
                    Scene scene = Gui.Field<Scene>(form, "m_scene");
                    int[] at = ScreenOf(form, new Vector3(0.5f, 0.3f, 0));
                    Toggle(form, "toolStripSelectButton", true);
                    try
                    {
                        Mouse(form, "MouseDown", MouseButtons.Left, at[0], at[1]);
                        Mouse(form, "MouseUp", MouseButtons.Left, at[0], at[1]);
                        Assert.Same(model, scene.PickedModel);
                        Assert.True(model.Selected);
                        Assert.Equal(1, scene.SelectionSetSize);
                        Vector3 pick = Gui.Field<Vector3>(form, "m_Mouse3DPickPos");
                        Assert.Equal(0.5, pick.X, 1);
                        Assert.Equal(0.3, pick.Y, 1);
                        Assert.Equal(0.0, pick.Z, 1);

                        Mouse(form, "MouseDown", MouseButtons.Left, 5, 5);
                        Mouse(form, "MouseUp", MouseButtons.Left, 5, 5);
                        Assert.Null(scene.PickedModel);
                        Assert.False(model.Selected);
                        Assert.Equal(0, scene.SelectionSetSize);
                    }
                    finally { Toggle(form, "toolStripSelectButton", false); }
                }
            });
        }

        [Fact]
        public void MoveInXDragMovesTheModelAlongXAndShowsTheDisplacement()
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    Model model = LoadSquare(form);
                    int[] at = ScreenOf(form, new Vector3(0.2f, 0.2f, 0));
                    Toggle(form, "toolStripMoveButton", true);
                    Gui.Field<ToolStripMenuItem>(form, "ToolStripXMenuItem").PerformClick();
                    try
                    {
                        Mouse(form, "MouseDown", MouseButtons.Left, at[0], at[1]);
                        Mouse(form, "MouseMove", MouseButtons.Left, at[0] + 40, at[1] + 25);
                        Gui.Call(form, "DrawView");
                        Mouse(form, "MouseUp", MouseButtons.Left, at[0] + 40, at[1] + 25);

                        Assert.True(model.WorldPosition.X > 0.3f);
                        Assert.Equal(0.0f, model.WorldPosition.Y);
                        Assert.Equal(0.0f, model.WorldPosition.Z);
                        Assert.Equal("X: " + model.WorldPosition.X, Gui.Field<ToolStripStatusLabel>(form, "toolStripStatusXLabel").Text);
                        Assert.Equal("Y: 0", Gui.Field<ToolStripStatusLabel>(form, "toolStripStatusYLabel").Text);
                    }
                    finally
                    {
                        Toggle(form, "toolStripMoveButton", false);
                        Gui.Field<ToolStripMenuItem>(form, "ToolStripXYMenuItem").PerformClick();
                    }
                }
            });
        }

        [Theory]
        [InlineData("smoothHighlightsToolStripMenuItem", 4u)]
        [InlineData("wireframeToolStripMenuItem", 65536u)]
        [InlineData("vertexPointsToolStripMenuItem", 1u)]
        [InlineData("pickingColorCodeToolStripMenuItem", 16384u)]
        [InlineData("showGridToolStripMenuItem", 64u)]
        [InlineData("showPlaneToolStripMenuItem", 0u)]
        public void RenderModeMenuItemTogglesWhatIsDrawnAndItsCheckMark(string item, uint mode)
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    LoadSquare(form);
                    OpenglViewport view = View(form);
                    ToolStripMenuItem menuItem = Gui.Field<ToolStripMenuItem>(form, item);
                    int[] at = ScreenOf(form, new Vector3(0.2f, 0.2f, 0));
                    if (mode == 0)   // the plane shows while a selection is being moved in the XY plane
                    {
                        Toggle(form, "toolStripMoveButton", true);
                        Mouse(form, "MouseDown", MouseButtons.Left, at[0], at[1]);
                    }
                    try
                    {
                        uint before = view.RenderMode;
                        byte[] image = Frame(form);
                        Func<bool> on = () => mode == 0 ? Gui.Field<bool>(typeof(Form1), "ShowPlane") : (view.RenderMode & mode) != 0;
                        bool wasOn = on();

                        Mouse(form, "MouseDown", MouseButtons.Right, 5, 5);
                        ClickMenu(form, menuItem);
                        Assert.NotEqual(wasOn, on());
                        Gui.Call(form, "viewContextMenuStrip1_UpdateCheckedItems", view.RenderMode);
                        Assert.Equal(on(), menuItem.Checked);
                        Assert.NotEqual(image, Frame(form));

                        Mouse(form, "MouseDown", MouseButtons.Right, 5, 5);
                        ClickMenu(form, menuItem);
                        Assert.Equal(before, view.RenderMode);
                        Assert.Equal(wasOn, on());
                        Assert.Equal(image, Frame(form));
                    }
                    finally
                    {
                        Mouse(form, "MouseUp", MouseButtons.Left, at[0], at[1]);
                        Toggle(form, "toolStripMoveButton", false);
                    }
                }
            });
        }

        [Theory]
        [InlineData(null, "frontToolStripMenuItem", 0f, 0f, ViewportProjection.Orthographic)]
        [InlineData(null, "backToolStripMenuItem", 0f, 180f, ViewportProjection.Orthographic)]
        [InlineData(null, "leftToolStripMenuItem", 0f, -90f, ViewportProjection.Orthographic)]
        [InlineData(null, "rightToolStripMenuItem", 0f, 90f, ViewportProjection.Orthographic)]
        [InlineData(null, "topToolStripMenuItem", 90f, 0f, ViewportProjection.Orthographic)]
        [InlineData(null, "bottomToolStripMenuItem", -90f, 0f, ViewportProjection.Orthographic)]
        [InlineData("frontToolStripMenuItem", "perspectiveToolStripMenuItem", 3f, 0f, ViewportProjection.Perspective)]
        [InlineData("topToolStripMenuItem", "userToolStripMenuItem", 90f, 0f, ViewportProjection.Orthographic)]
        public void ViewsMenuSetsTheCameraAndItsCheckMark(string from, string item, float xrot, float yrot, ViewportProjection projection)
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    LoadSquare(form);
                    OpenglViewport view = View(form);
                    if (from != null)
                        Gui.Field<ToolStripMenuItem>(form, from).PerformClick();
                    byte[] image = Frame(form);

                    ToolStripMenuItem menuItem = Gui.Field<ToolStripMenuItem>(form, item);
                    menuItem.PerformClick();

                    Assert.Equal(xrot, view.CameraOrientation.X);
                    Assert.Equal(yrot, view.CameraOrientation.Y);
                    Assert.Equal(projection, view.Projection);
                    Assert.True(menuItem.Checked);
                    Assert.Single(Gui.Field<ToolStripMenuItem>(form, "viewsToolStripMenuItem").DropDownItems.Cast<ToolStripMenuItem>(), i => i.Checked);
                    if (item != "userToolStripMenuItem")
                        Assert.NotEqual(image, Frame(form));
                }
            });
        }

        [Fact]
        public void ResizedWindowResizesTheViewportAndTheCameraAspect()
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    LoadSquare(form);
                    OpenglViewport view = View(form);
                    System.Drawing.Size size = view.Size;
                    form.Size = new System.Drawing.Size(form.Width + 200, form.Height + 40);
                    Application.DoEvents();

                    Assert.Equal(size.Width + 200, view.Width);
                    Assert.Equal(size.Height + 40, view.Height);
                    int[] a = ScreenOf(form, new Vector3(-1, -1, 0)), b = ScreenOf(form, new Vector3(1, 1, 0));
                    int[] vp = new int[4];
                    Module1.glGetIntegerv(0x0BA2 /* GL_VIEWPORT */, vp);
                    Assert.Equal(new[] { 0, 0, view.Width, view.Height }, vp);
                    Assert.InRange(b[0] - a[0] - (a[1] - b[1]), -1, 1);   // the square stays square
                }
            });
        }

        [Theory]
        [InlineData(0f, 2)]     // parallel, in the plane
        [InlineData(1f, 0)]     // parallel, beside it
        public void RayParallelToAPlaneLiesInItOrMissesIt(float z, int expected)
        {
            Plane plane = new Plane(new Vector3(0, 0, 1), Vector3.Zero(), Plane.AXES_XYZ);
            Vector3 hit = new Vector3(7, 7, 7);
            Ray ray = new Ray(new Vector3(-1, 2, z), new Vector3(3, 2, z));
            Assert.Equal(expected, ray.Intersects(plane, hit));
            Assert.Equal(7f, hit.X);
        }

        [Theory]
        [InlineData(0u, "X")]
        [InlineData(1u, "Y")]
        [InlineData(2u, "Z")]
        [InlineData(3u, "XY")]
        [InlineData(4u, "XZ")]
        [InlineData(5u, "YZ")]
        public void TranslationConstraintKeepsTheDragToItsAxes(uint constraint, string free)
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    View(form).CameraOrientation = new Vector3(30, 30, 0);   // no constraint plane seen edge on
                    int[] at = ScreenOf(form, Vector3.Zero());
                    MouseTranslationController controller = new MouseTranslationController();
                    controller.Initialize(at[0], at[1], constraint, Vector3.Zero());
                    controller.Update(at[0] + 15, at[1] + 15);
                    Vector3 d = controller.Displacement;
                    float[] moved = { d.X, d.Y, d.Z };
                    for (int i = 0; i < 3; i++)
                        Assert.True(free.Contains("XYZ"[i].ToString()) == Math.Abs(moved[i]) > 1e-3f, free + ": " + d.X + " " + d.Y + " " + d.Z);
                }
            });
        }
    }
}
