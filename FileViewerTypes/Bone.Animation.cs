using System;
using System.Collections.Generic;

// Bone: moving to a time or key frame of the animation.
public partial class Bone
{
    // Interpolates the keys at the given time (before the first key: the first; after the last: the last).
    public void AdvanceTo(float time)
    {
        SetFinalFromKeys(KeyValueAt(PositionKeyFrames, time), KeyValueAt(RotationKeyFrames, time));
    }

    // The keys of the given index (past the last key: the last).
    public void AdvanceToFrame(int frame)
    {
        SetFinalFromKeys(KeyValueOf(PositionKeyFrames, frame), KeyValueOf(RotationKeyFrames, frame));
    }

    private static FileViewerTypes.Vector3 KeyValueAt(List<KeyFrame> keys, float time)
    {
        int i = 0;
        while (i < keys.Count && keys[i].Time < time)
            i++;
        if (i == 0 || i == keys.Count)
            return KeyValueOf(keys, i);

        FileViewerTypes.Vector3 a = keys[i - 1].Value, b = keys[i].Value;
        float s = (time - keys[i - 1].Time) / (keys[i].Time - keys[i - 1].Time);
        return new FileViewerTypes.Vector3(a.X + (b.X - a.X) * s, a.Y + (b.Y - a.Y) * s, a.Z + (b.Z - a.Z) * s);
    }

    private static FileViewerTypes.Vector3 KeyValueOf(List<KeyFrame> keys, int frame)
    {
        if (keys.Count == 0)
            return new FileViewerTypes.Vector3(0.0f, 0.0f, 0.0f);
        return keys[Math.Min(frame, keys.Count - 1)].Value;
    }

    // final = parent's final * relative * key transform, as SetUp builds the start pose.
    private void SetFinalFromKeys(FileViewerTypes.Vector3 pos, FileViewerTypes.Vector3 rot)
    {
        SMatrix transform = new SMatrix();
        transform.setRotationRadians(rot.X, rot.Y, rot.Z);
        transform.setTranslation(pos.X, pos.Y, pos.Z);

        SMatrix relativeFinal = new SMatrix();
        relativeFinal.set(m_relative.getMatrix());
        relativeFinal.postMultiply(transform);

        if (m_parentRef == null)
        {
            m_final.set(relativeFinal.getMatrix());
        }
        else
        {
            m_final.set(((Bone)m_parentRef).m_final.getMatrix());
            m_final.postMultiply(relativeFinal);
        }
    }
}
