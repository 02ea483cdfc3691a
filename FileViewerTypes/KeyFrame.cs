/*
 * Keyframe record; the constructor marks it unset with Index -1, Time 0 and a null Value.
 */
using System;
using FileViewerTypes;

public class KeyFrame
{
	public int Index;
    public float Time;
    public FileViewerTypes.Vector3 Value;

    public KeyFrame()
    {
        Index = -1;
        Time = 0;
        Value = null;
    }
}
