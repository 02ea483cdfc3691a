/*
 * Tests the skeleton code in Model. SetUpSkeleton binds each mesh's vertices to the bone of the
 * same name and places child bones from their parents; the tests then cover the animation clock,
 * rendering a key frame, and drawing attachment points. TwoBoneModel builds the shared fixture,
 * and Translation reads a bone's final translation. Tests that touch GL or a form run their bodies
 * inside Gui.Run with a window open, because those calls need the thread that Gui keeps.
 */
using System;
using System.Linq;
using AnimationInterface;
using GeometryInterface;
using Xunit;

namespace GLDemo.Tests
{
    public class AnimationTests
    {
        // Meshes "root" (vertices 0-2) and "arm" (3-5) of a skeleton: root at (1,0,0), arm at (0,2,0) under it;
        // root's position keys go from (0,0,0) at 0 to (2,0,0) at 1.
        static unsafe Model TwoBoneModel()
        {
            Model model = new Model();
            string[] names = { "root", "arm" };
            // Each pass adds three vertices and then the mesh whose one triangle uses them. Mesh m
            // therefore owns vertices 3m to 3m+2.
            for (int m = 0; m < 2; m++)
            {
                for (int i = 0; i < 3; i++)
                    model.AddVertex(-1, (float)i, 0f, 0f);
                IMesh mesh = model.CreateMesh();
                model.AddMesh(mesh);
                mesh.Name = names[m];
                mesh.AddTriangle(-1, 3 * m, 3 * m + 1, 3 * m + 2);
            }
            // Makes SetUpSkeleton give every vertex of a mesh the index of the bone whose name
            // matches the mesh name. That is why the first test expects bone indices 0,0,0,1,1,1.
            model.LinkMeshByBoneName = true;

            ISkeleton skeleton = model.CreateSkeleton();
            skeleton.CreateBone().AddName("root");
            IBone arm = skeleton.CreateBone();
            arm.AddName("arm");
            arm.AddParentName("root");
            float* pos = stackalloc float[] { 1, 0, 0, 0, 2, 0 };
            float* zero = stackalloc float[] { 0, 0, 0 };
            for (int b = 0; b < 2; b++)
            {
                // pos + 3 * b points at bone b's triple: (1,0,0) for root and (0,2,0) for arm.
                skeleton.AddBonePos(b, pos + 3 * b);
                skeleton.AddBoneRotAngles(b, zero);
            }
            // Bone 0 gets keys at times 0 and 1 moving it from x = 0 to x = 2. The rotation keys
            // stay at zero, so only translation changes.
            skeleton.AddPosKey(0, 0, 0f, 0, 0, 0);
            skeleton.AddPosKey(0, 1, 1f, 2, 0, 0);
            skeleton.AddRotKey(0, 0, 0f, 0, 0, 0);
            skeleton.AddRotKey(0, 1, 1f, 0, 0, 0);
            skeleton.AnimationTime = 1f;
            return model;
        }

        static float[] Translation(Model model, int bone)
        {
            // The final matrix is column-major, so elements 12 to 14 are the translation column.
            float[] m = ((Bone)model.m_skeleton.GetBone(bone)).FinalMatrix.getMatrix();
            return new[] { m[12], m[13], m[14] };
        }

        [Fact]
        public void SetUpSkeletonBindsMeshesAndHangsTheChildFromItsParent()
        {
            Model model = TwoBoneModel();
            model.SetUpSkeleton();

            Assert.Equal(new[] { 0, 0, 0, 1, 1, 1 }, model.VertexList.Select(v => v.boneIndex));
            Bone arm = (Bone)model.m_skeleton.GetBone(1);
            // The arm's offset (0,2,0) is added to its parent's (1,0,0), giving (1,2,0).
            Assert.Equal(new[] { 1f, 2f, 0f }, new[] { arm.GetFinalPositionX(), arm.GetFinalPositionY(), arm.GetFinalPositionZ() });
        }

        // The clock runs up to AnimationTime and, past it, starts again at 0; the skin follows the root bone.
        [Theory]
        [InlineData(new[] { 0.5f }, 1f)]
        [InlineData(new[] { 0.5f, 0.5f }, 2f)]
        [InlineData(new[] { 0.5f, 0.5f, 0.5f }, 0f)]
        public void AdvanceAnimationGLMovesBonesAndSkinByTheClock(float[] steps, float rootX)
        {
            Gui.Run(() =>
            {
                using (Gui.OpenForm())
                {
                    Model model = TwoBoneModel();
                    model.SetUpSkeleton();
                    // Steps add up on the clock. For example, 0.5 is halfway between the keys,
                    // giving x = 1, and 1.0 reaches the second key, giving 2. At 1.5 the clock is
                    // past AnimationTime, so it starts again at 0 and gives 0.
                    foreach (float dt in steps)
                        model.AdvanceAnimationGL(dt);

                    Assert.Equal(new[] { rootX, 0f, 0f }, Translation(model, 0));
                    // Vertex 0 sits at x = -1 and moves with the root bone, so it ends at rootX -
                    // 1.
                    Assert.Equal(rootX - 1, model.VertexList[0].position.X, 5);
                }
            });
        }

        [Fact]
        public void RenderAnimationFrameMovesToAKey()
        {
            Gui.Run(() =>
            {
                using (Gui.OpenForm())
                {
                    Model model = TwoBoneModel();
                    model.SetUpSkeleton();
                    // Frame 1 is the second key, which puts root at (2,0,0). Vertex 0 moves from
                    // -1 to 1.
                    model.RenderAnimationFrame(1);

                    Assert.Equal(new[] { 2f, 0f, 0f }, Translation(model, 0));
                    Assert.Equal(new[] { 2f, 0f, 0f }, Translation(model, 1));
                    Assert.Equal(1f, model.VertexList[0].position.X, 5);
                }
            });
        }

        [Fact]
        public unsafe void DrawWithAttachmentPointFlagDrawsThePoints()
        {
            Gui.Run(() =>
            {
                using (Gui.OpenForm())
                {
                    Model model = new Model();
                    // One point at the origin. The test expects that drawing only the
                    // attachment-point type puts a red pixel there.
                    model.AddAttatchmentPoint("hand", new float[9], new float[] { 0, 0, 0 });
                    model.GLVBOSupport = true;
                    // Identity projection and modelview map the origin to the viewport centre.
                    // Clearing to black makes the red pixel the only colour there.
                    Module1.glMatrixMode(Module1.GL_PROJECTION);
                    Module1.glLoadIdentity();
                    Module1.glMatrixMode(Module1.GL_MODELVIEW);
                    Module1.glLoadIdentity();
                    Module1.glClearColor(0, 0, 0, 1);
                    Module1.glClear(Module1.GL_COLOR_BUFFER_BIT | Module1.GL_DEPTH_BUFFER_BIT);

                    model.Draw((uint)Module1.GLModelTypes.GLM_AtchPts);

                    int[] vp = new int[4];
                    Module1.glGetIntegerv(0x0BA2 /* GL_VIEWPORT */, vp);
                    byte* rgb = stackalloc byte[4];
                    // Reads the single pixel at the viewport's centre.
                    Module1.glReadPixels(vp[0] + vp[2] / 2, vp[1] + vp[3] / 2, 1, 1, 0x1908 /* GL_RGBA */, 0x1401 /* GL_UNSIGNED_BYTE */, rgb);
                    Assert.Equal(new byte[] { 255, 0, 0 }, new[] { rgb[0], rgb[1], rgb[2] });
                }
            });
        }

        // A bone without a name beside a named one: linking by parent name passes over it.
        [Fact]
        public unsafe void SetUpSkeletonTakesABoneWithoutAName()
        {
            Model model = new Model();
            ISkeleton skeleton = model.CreateSkeleton();
            skeleton.CreateBone().AddName("root");
            skeleton.CreateBone();
            float* pos = stackalloc float[] { 0, 0, 0, 0, 3, 0 };
            for (int b = 0; b < 2; b++)
            {
                skeleton.AddBonePos(b, pos + 3 * b);
                // Both bones get pos itself, whose first triple is zero, as their rotation angles.
                skeleton.AddBoneRotAngles(b, pos);
            }
            model.SetUpSkeleton();

            Assert.Null(((Bone)skeleton.GetBone(0)).Parent);
            // With no parent, the unnamed bone keeps its own offset (0,3,0) as its final
            // translation.
            Assert.Equal(3f, Translation(model, 1)[1]);
        }

        // A parent turned a quarter about z, given as angles or as a matrix (column by column), carries its child's
        // offset (1,0,0) round to (0,1,0): the child's final matrix is the parent's times its own.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public unsafe void ChildOffsetIsTurnedByItsParent(bool rotationAsMatrix)
        {
            Model model = new Model();
            ISkeleton skeleton = model.CreateSkeleton();
            skeleton.CreateBone().AddName("root");
            skeleton.CreateBone().AddName("arm");
            skeleton.GetBone(1).AddParentName("root");
            float* pos = stackalloc float[] { 0, 0, 0, 1, 0, 0 };
            float* angles = stackalloc float[] { 0, 0, (float)(Math.PI / 2), 0, 0, 0 };
            // The first column (0,1,0) is where the x axis goes: a quarter turn about z, the same
            // as angles (0,0,π/2).
            float* matrix = stackalloc float[] { 0, 1, 0, -1, 0, 0, 0, 0, 1 };
            skeleton.AddBonePos(0, pos);
            skeleton.AddBonePos(1, pos + 3);
            // The child's own angles are the zero triple at angles + 3, so any turn it shows comes
            // from the parent.
            skeleton.AddBoneRotAngles(1, angles + 3);
            if (rotationAsMatrix)
                skeleton.AddBoneRotMatrix(0, matrix);
            else
                skeleton.AddBoneRotAngles(0, angles);
            model.SetUpSkeleton();

            float[] t = Translation(model, 1);
            // Compared to five places, since the float results of a quarter turn come out only
            // near 0 and 1.
            Assert.Equal(0f, t[0], 5);
            Assert.Equal(1f, t[1], 5);
            Assert.Equal(0f, t[2], 5);
        }
    }
}
