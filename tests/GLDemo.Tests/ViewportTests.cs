/*
 * Drives the main form's viewport through its mouse handlers and menu items, with the square from
 * WithSquare loaded, and checks how the camera moves, what gets picked and moved, and what is
 * drawn. Screen positions come from projecting world points through the current camera with
 * ScreenOf, so no test depends on the window's size. Mouse events go straight to the form's
 * Process methods. Other tests exercise the ray, plane, translation controller, grid colour and
 * camera rotation directly.
 */
using System;
using System.Drawing;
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
        // Runs body on a shown Form1 with a 2 x 2 square at the origin facing the camera, loaded as
        // Form1.LoadFileUsingPlugin loads a model; the toolbar's (static) states are reset after.
        static void WithSquare(Action<Form1, OpenglViewport, Model> body)
        {
            Gui.Run(() =>
            {
                using (Form1 form = Gui.OpenForm())
                {
                    Model model = new Model();
                    IMesh mesh = model.CreateMesh();
                    model.AddMesh(mesh);
                    foreach (float[] v in new[] { new[] { -1f, -1f }, new[] { 1f, -1f }, new[] { 1f, 1f }, new[] { -1f, 1f } })
                        model.AddVertex(v[0], 0f, v[1], 0);   // (x, y, z) is stored as (x, z, -y)
                    // Two triangles, 0-1-2 and 0-2-3, cover the square; each vertex is tagged with
                    // its triangle's index, read from TriangleCount before that triangle is added.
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
                    try { body(form, Gui.Field<OpenglViewport>(form, "m_OpenglView"), model); }
                    finally
                    {
                        // The mouse is released first, so a drag that a body left open, such as
                        // the plane case of the render mode test, ends before its tool is switched
                        // off; the XY item then sets the move constraint back to XY.
                        Mouse(form, "MouseUp", MouseButtons.Left, 0, 0);
                        foreach (string b in new[] { "toolStripMoveButton", "toolStripSelectButton", "toolStripCamZoomButton", "toolStripCamRotateButton", "toolStripCamPanButton" })
                            Toggle(form, b, false);
                        Gui.Field<ToolStripMenuItem>(form, "ToolStripXYMenuItem").PerformClick();
                    }
                }
            });
        }

        // The point, in the viewport's mouse coordinates, that the world point is drawn at.
        static int[] ScreenOf(Form1 form, float x, float y, float z = 0)
        {
            // DrawView runs first, so the projection reflects the current camera and window size.
            Gui.Call(form, "DrawView");
            double sx = 0, sy = 0, sz = 0;
            Gui.Field<OpenglViewport>(form, "m_OpenglView").Get2DPositionGL(ref sx, ref sy, ref sz, new Vector3(x, y, z));
            // GL counts window y up from the bottom and the mouse counts down from the top, hence
            // the flip within the viewport height: with a height of 400, sy = 100 gives mouse y
            // 299.
            return new[] { (int)sx, Viewport()[3] - 1 - (int)sy };
        }

        static int[] Viewport()
        {
            int[] vp = new int[4];
            Module1.glGetIntegerv(0x0BA2 /* GL_VIEWPORT */, vp);
            return vp;
        }

        static void Mouse(Form1 form, string what, MouseButtons button, int x, int y)
        {
            // Each event is a single click with no wheel delta, passed to the Form1 method named
            // Process plus the event, e.g. ProcessMouseDown.
            Gui.Call(form, "Process" + what, new MouseEventArgs(button, 1, x, y, 0));
        }

        static void Toggle(Form1 form, string button, bool on)
        {
            Gui.Field<ToolStripButton>(form, button).CheckState = on ? CheckState.Checked : CheckState.Unchecked;
        }

        // A right click, then a click on the item: the strip's ItemClicked, then CheckOnClick flips the
        // check (Mono's PerformClick does only the latter for a context menu that is not shown).
        static void ClickMenu(Form1 form, ToolStripMenuItem item)
        {
            // A right press at (5, 5), a spot the square doesn't reach, comes before the item's
            // handler, as it would when the menu is opened by hand; the handler gets the item's
            // own strip as sender.
            Mouse(form, "MouseDown", MouseButtons.Right, 5, 5);
            Gui.Call(form, "viewContextMenuStrip1_ItemClicked", item.Owner, new ToolStripItemClickedEventArgs(item));
            if (item.CheckOnClick)
                item.Checked = !item.Checked;
        }

        [Theory]
        [InlineData("toolStripCamZoomButton", 2)]
        [InlineData("toolStripCamRotateButton", 4)]
        [InlineData("toolStripCamPanButton", 0)]
        public void CameraButtonAndLeftDragMoveTheCamera(string button, int changed)
        {
            // changed is the index into cam's six values that the tool must alter: 2 is position Z
            // for zoom, 4 is orientation Y for rotate, and 0 is position X for pan.
            WithSquare((form, view, model) =>
            {
                Func<float[]> cam = () => new[] { view.CameraPosition.X, view.CameraPosition.Y, view.CameraPosition.Z,
                                                  view.CameraOrientation.X, view.CameraOrientation.Y, view.CameraOrientation.Z };
                Toggle(form, button, true);
                float[] before = cam();
                // The drag is a press, a move at the press point, then a move 20 pixels right and
                // 10 down, and a release there.
                Mouse(form, "MouseDown", MouseButtons.Left, 100, 100);
                Mouse(form, "MouseMove", MouseButtons.Left, 100, 100);
                Mouse(form, "MouseMove", MouseButtons.Left, 120, 110);
                Mouse(form, "MouseUp", MouseButtons.Left, 120, 110);
                float[] dragged = cam();
                Mouse(form, "MouseMove", MouseButtons.None, 150, 150);

                Assert.NotEqual(before[changed], dragged[changed]);
                Assert.Equal(dragged, cam());   // a move with the button up leaves the camera
            });
        }

        [Fact]
        public void SelectClickPicksTheModelAndEmptySpaceUnselects()
        {
            WithSquare((form, view, model) =>
            {
                Scene scene = Gui.Field<Scene>(form, "m_scene");
                // World point (0.5, 0.3) lies inside the square, so a select click there must hit
                // it.
                int[] at = ScreenOf(form, 0.5f, 0.3f);
                Toggle(form, "toolStripSelectButton", true);
                Mouse(form, "MouseDown", MouseButtons.Left, at[0], at[1]);
                Mouse(form, "MouseUp", MouseButtons.Left, at[0], at[1]);
                Assert.Same(model, scene.PickedModel);
                Assert.True(model.Selected && scene.SelectionSetSize == 1);
                Vector3 pick = Gui.Field<Vector3>(form, "m_Mouse3DPickPos");   // in the scene's Z-up axes
                // Rounded to one decimal, the point given as (0.5, 0.3, 0) comes back as (0.5, 0,
                // 0.3).
                Assert.Equal(new[] { 0.5, 0.0, 0.3 }, new double[] { pick.X, pick.Y, pick.Z }.Select(c => Math.Round(c, 1)));

                // A press at (5, 5) falls outside the square, and that press alone must clear the
                // pick and the selection.
                Mouse(form, "MouseDown", MouseButtons.Left, 5, 5);
                Assert.Null(scene.PickedModel);
                Assert.False(model.Selected || scene.SelectionSetSize > 0);
            });
        }

        [Theory]
        [InlineData("ToolStripXMenuItem", 40, 0, "YZ")]
        [InlineData("ToolStripXYMenuItem", 0, 20, "Y")]   // the scene's XY plane is GL's ground plane
        public void MoveDragCarriesTheModelUnderTheMouseWithinItsConstraint(string axes, int dx, int dy, string fixedGL)
        {
            WithSquare((form, view, model) =>
            {
                int[] at = ScreenOf(form, 0.2f, 0.2f);
                Toggle(form, "toolStripMoveButton", true);
                Gui.Field<ToolStripMenuItem>(form, axes).PerformClick();
                Mouse(form, "MouseDown", MouseButtons.Left, at[0], at[1]);
                Mouse(form, "MouseMove", MouseButtons.Left, at[0] + dx, at[1] + dy);
                Vector3 w = model.WorldPosition;
                // The point that started under the mouse is projected again, shifted by the
                // model's new world position; it must land within 2 pixels of the mouse's new
                // place.
                int[] now = ScreenOf(form, 0.2f + w.X, 0.2f + w.Y, w.Z);

                Assert.True(Math.Abs(w.X) + Math.Abs(w.Z) > 0.1f);
                Assert.InRange(now[0], at[0] + dx - 2, at[0] + dx + 2);
                Assert.InRange(now[1], at[1] + dy - 2, at[1] + dy + 2);
                // Lists the GL components that stay exactly 0: the X item must move only along X,
                // and the XY item must leave Y, the axis off the ground plane, at 0.
                Assert.Equal(fixedGL, string.Concat(new[] { w.X, w.Y, w.Z }.Select((c, k) => c == 0 ? "XYZ"[k].ToString() : "")));
                // The status bar shows scene coordinates, so its Y label carries GL's Z and its Z
                // label carries GL's Y, unchanged in sign.
                Assert.Equal(new[] { "X: " + w.X, "Y: " + w.Z, "Z: " + w.Y },
                             new[] { "X", "Y", "Z" }.Select(a => Gui.Field<ToolStripStatusLabel>(form, "toolStripStatus" + a + "Label").Text));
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
            WithSquare((form, view, model) =>
            {
                ToolStripMenuItem menuItem = Gui.Field<ToolStripMenuItem>(form, item);
                if (mode == 0)   // the plane shows while the selection is being moved in the XY plane
                {
                    int[] at = ScreenOf(form, 0.2f, 0.2f);
                    Toggle(form, "toolStripMoveButton", true);
                    Mouse(form, "MouseDown", MouseButtons.Left, at[0], at[1]);
                }
                // The plane is a static flag on Form1 rather than a RenderMode bit, so a mode of 0
                // marks that case and reads ShowPlane instead.
                Func<bool> on = () => mode == 0 ? Gui.Field<bool>(typeof(Form1), "ShowPlane") : (view.RenderMode & mode) != 0;
                uint before = view.RenderMode;
                bool wasOn = on();
                // The first click must change this frame and the second must restore it byte for
                // byte, along with RenderMode and the on state.
                byte[] image = Gui.Frame(form);

                ClickMenu(form, menuItem);
                Assert.NotEqual(wasOn, on());
                // The check mark is compared only after UpdateCheckedItems has run with the mode
                // the click left.
                Gui.Call(form, "viewContextMenuStrip1_UpdateCheckedItems", view.RenderMode);
                Assert.Equal(on(), menuItem.Checked);
                Assert.NotEqual(image, Gui.Frame(form));

                ClickMenu(form, menuItem);
                Assert.Equal(before, view.RenderMode);
                Assert.Equal(wasOn, on());
                Assert.Equal(image, Gui.Frame(form));
            });
        }

        [Theory]
        [InlineData(null, "backToolStripMenuItem", 0f, 180f, ViewportProjection.Orthographic)]
        [InlineData(null, "topToolStripMenuItem", 90f, 0f, ViewportProjection.Orthographic)]
        [InlineData(null, "bottomToolStripMenuItem", -90f, 0f, ViewportProjection.Orthographic)]
        [InlineData("frontToolStripMenuItem", "perspectiveToolStripMenuItem", 3f, 0f, ViewportProjection.Perspective)]
        [InlineData("topToolStripMenuItem", "userToolStripMenuItem", 90f, 0f, ViewportProjection.Orthographic)]
        public void ViewsMenuSetsTheCameraAndItsCheckMark(string from, string item, float xrot, float yrot, ViewportProjection projection)
        {
            WithSquare((form, view, model) =>
            {
                // When from is given, it first puts the camera in a known view: front before
                // perspective, top before user.
                if (from != null)
                    Gui.Field<ToolStripMenuItem>(form, from).PerformClick();
                byte[] image = Gui.Frame(form);
                ToolStripMenuItem menuItem = Gui.Field<ToolStripMenuItem>(form, item);
                menuItem.PerformClick();

                Assert.Equal(xrot, view.CameraOrientation.X);
                Assert.Equal(yrot, view.CameraOrientation.Y);
                Assert.Equal(projection, view.Projection);
                // Exactly one item in the menu, the one clicked, is checked afterwards.
                Assert.Equal(new[] { item }, menuItem.Owner.Items.Cast<ToolStripMenuItem>().Where(i => i.Checked).Select(i => i.Name));
                // Only the user view leaves the drawn frame unchanged: after top it keeps rotation
                // 90, 0 and the orthographic projection, while each other item changes what is
                // drawn.
                Assert.Equal(item == "userToolStripMenuItem", image.SequenceEqual(Gui.Frame(form)));
            });
        }

        [Fact]
        public void ResizedWindowResizesTheViewportAndTheCameraAspect()
        {
            WithSquare((form, view, model) =>
            {
                Size size = view.Size;
                form.Size = new Size(form.Width + 200, form.Height + 40);
                // DoEvents lets the resize reach the viewport before its size and the GL viewport
                // are read.
                Application.DoEvents();

                Assert.Equal(new Size(size.Width + 200, size.Height + 40), view.Size);
                int[] a = ScreenOf(form, -1, -1), b = ScreenOf(form, 1, 1);
                Assert.Equal(new[] { 0, 0, view.Width, view.Height }, Viewport());
                // Screen y grows downward, so the square's height on screen is a[1] - b[1]; its
                // width and height may differ by at most one pixel.
                Assert.InRange(b[0] - a[0] - (a[1] - b[1]), -1, 1);   // the square stays square
            });
        }

        [Theory]
        [InlineData(0f, 2)]     // parallel, in the plane
        [InlineData(1f, 0)]     // parallel, beside it
        public void RayParallelToAPlaneLiesInItOrMissesIt(float z, int expected)
        {
            Plane plane = new Plane(new Vector3(0, 0, 1), Vector3.Zero(), Plane.AXES_XYZ);
            Vector3 hit = new Vector3(7, 7, 7);
            // Both vectors given to the ray share the case's z. The result must be 2 when z is 0
            // and 0 when it is 1, and hit's X stays 7 in both cases, so no point is written to it.
            Assert.Equal(expected, new Ray(new Vector3(-1, 2, z), new Vector3(3, 2, z)).Intersects(plane, hit));
            Assert.Equal(7f, hit.X);
        }

        [Fact]
        public void MoveDragPastTheHorizonLeavesTheModel()
        {
            WithSquare((form, view, model) =>
            {
                int[] at = ScreenOf(form, 0.5f, 0.5f);
                MouseTranslationController controller = new MouseTranslationController();
                // Constraint 3 is the XY constraint, as the cases of
                // TranslationConstraintKeepsTheDragToItsAxes map it.
                controller.Initialize(at[0], at[1], 3u, new Vector3(0.5f, 0.5f, 0));
                controller.Update(at[0], 0);   // the ray from the top edge passes over the ground plane
                Vector3 d = controller.Displacement;
                Assert.Equal(new float[] { 0, 0, 0 }, new[] { d.X, d.Y, d.Z });
            });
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
            WithSquare((form, view, model) =>
            {
                view.CameraOrientation = new Vector3(30, 30, 0);   // no constraint plane seen edge on
                int[] at = ScreenOf(form, 0, 0);
                MouseTranslationController controller = new MouseTranslationController();
                // The drag starts at the origin's screen point and moves 15 pixels right and down;
                // only components above 0.001 count as moved, e.g. constraint 4 must move X and Z
                // only.
                controller.Initialize(at[0], at[1], constraint, Vector3.Zero());
                controller.Update(at[0] + 15, at[1] + 15);
                Vector3 d = controller.Displacement;
                Assert.Equal(free, string.Concat(new[] { d.X, d.Y, d.Z }.Select((c, i) => Math.Abs(c) > 1e-3f ? "XYZ"[i].ToString() : "")));
            });
        }

        [Fact]
        public void GridColorIsTheGridsColourScaledToBytes()
        {
            // The grid's ARGB integer and its colour cast to Color must give the same colour.
            WithSquare((form, view, model) =>
                Assert.Equal(Color.FromArgb((int)view.m_Grid.GetGridColorArgb()), (Color)view.m_Grid.GetGridColor()));
        }

        [Fact]
        public unsafe void CameraRotationMatrixIsGLsForAnAxisOfAnyLength()
        {
            WithSquare((form, view, model) =>
            {
                float[] m = new float[16];
                // The axis (1, 2, 2) has length 3, not 1; glRotatef normalises its axis, so
                // buildRot must produce the same matrix from the same unnormalised axis.
                fixed (float* p = m)
                    view.m_camera.buildRot(30, 1, 2, 2, p);
                double[] gl = new double[16];
                Gui.Call(form, "DrawView");
                Module1.glMatrixMode(0x1700 /* GL_MODELVIEW */);
                // The push and pop leave the modelview matrix as DrawView set it.
                Module1.glPushMatrix();
                Module1.glLoadIdentity();
                Module1.glRotatef(30, 1, 2, 2);
                Module1.glGetDoublev(0x0BA6 /* GL_MODELVIEW_MATRIX */, gl);
                Module1.glPopMatrix();
                // The two matrices are compared element by element in GL's order, each rounded to
                // four decimals.
                Assert.Equal(gl.Select(v => Math.Round(v, 4)), m.Select(v => Math.Round((double)v, 4)));
            });
        }
    }
}
