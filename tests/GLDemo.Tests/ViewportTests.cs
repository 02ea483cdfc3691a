using System;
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

        static void Toggle(Form1 form, string button, bool on)
        {
            Gui.Field<ToolStripButton>(form, button).CheckState = on ? CheckState.Checked : CheckState.Unchecked;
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
    }
}
