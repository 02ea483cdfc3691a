using System;
using System.Collections.Generic;
using FileViewerTypes;

// Model: skeletal animation, attachment points and self rotation.
public partial class Model
{
    private float cGLAnim = 0.0f;       // animation clock, seconds into Skeleton.AnimationTime
    private int cGLframeIndex = 0;      // key index RenderAnimationFrame is at

    // Applies the model's rotation quaternion to the current matrix.
    public unsafe void SelfRotateQuat()
    {
        float* m = stackalloc float[16];
        m_RotationQuat.CreateMatrix(m);
        Module1.glMultMatrixf(m);
    }

    // Each vertex in its bone's space at the start pose (AttachSkin); UpdateAnimationSkin moves it by the bone's final matrix.
    private List<Vec> m_skin;

    public void AttachSkin()
    {
        m_skin = new List<Vec>(VertexList.Count);
        for (int i = 0; i < VertexList.Count; i++)
        {
            Vertex v = VertexList[i];
            Bone b = (Bone)m_skeleton.GetBone(v.boneIndex);
            float[] a = (b != null ? b.m_static : new SMatrix()).getMatrix();

            // the start pose is a rotation and a translation: its inverse is the transposed rotation after -translation
            float x = v.position.X - a[12], y = v.position.Y - a[13], z = v.position.Z - a[14];
            Vec s = new Vec();
            s.x = a[0] * x + a[1] * y + a[2] * z;
            s.y = a[4] * x + a[5] * y + a[6] * z;
            s.z = a[8] * x + a[9] * y + a[10] * z;
            s.w = 1;
            s.bone = v.boneIndex;
            m_skin.Add(s);
        }
    }

    public void UpdateAnimationSkin()
    {
        for (int i = 0; i < m_skin.Count; i++)
        {
            Bone b = (Bone)m_skeleton.GetBone(m_skin[i].bone);
            if (b == null)
                continue;
            Vec p = new Vec();
            p.x = m_skin[i].x;
            p.y = m_skin[i].y;
            p.z = m_skin[i].z;
            p.w = 1;
            p.transform(b.m_final);
            VertexList[i].position = new Vector3(p.x, p.y, p.z);
        }
    }

    // The skin at the bones' current frame, as a wire frame.
    public void DrawAnimation()
    {
        UpdateAnimationSkin();
        DrawWireFrame();
    }

    public void DrawAtchPointsGL()
    {
        if (AttatchmentCollection == null)
            return;

        Module1.glDisable(Module1.GL_LIGHTING);
        Module1.glDisable(Module1.GL_TEXTURE_2D);
        Module1.glPointSize(5);
        Module1.glBegin(Module1.GL_POINTS);
        foreach (AttachmentPoint p in AttatchmentCollection.AttachmentPointList)
        {
            Module1.glColor3f(p.f3Color[0], p.f3Color[1], p.f3Color[2]);
            Module1.glVertex3f(p.f3position[0], p.f3position[1], p.f3position[2]);
        }
        Module1.glEnd();
        Module1.glEnable(Module1.GL_TEXTURE_2D);
        Module1.glEnable(Module1.GL_LIGHTING);
    }
}
