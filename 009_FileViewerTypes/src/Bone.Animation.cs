using System;

// Bone: moving to a time or key frame of the animation.
public partial class Bone
{
    public void AdvanceTo(float time)
    {
        throw new NotImplementedException("issue 9: skeletal animation");
    }

    public void AdvanceToFrame(int frame)
    {
        throw new NotImplementedException("issue 9: skeletal animation");
    }
}
