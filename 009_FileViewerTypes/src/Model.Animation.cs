using System;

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

    public void AttachSkin()
    {
        throw new NotImplementedException("issue 9: skeletal animation");
    }

    public void UpdateAnimationSkin()
    {
        throw new NotImplementedException("issue 9: skeletal animation");
    }

    public void DrawAnimation()
    {
        throw new NotImplementedException("issue 9: skeletal animation");
    }

    public void DrawAtchPointsGL()
    {
        throw new NotImplementedException("issue 9: attachment points");
    }
}
