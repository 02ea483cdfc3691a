/*
 * Builds named attachment points from a three-float position and a nine-float orientation, and
 * collects them in a list through AddAtchPt. The setters copy the values into arrays the point
 * owns, so later edits to the caller's arrays do not reach it.
 */
using System.Collections.Generic;

public class AttachmentPoint
{
    public string _name;
    public float[] f9orientation;
    public float[] f3position;	
    public float[] f3Color;

    public AttachmentPoint()
    {
        // Color starts as 1, 0, 0, while position and orientation stay null until set.
        f3Color = new float[3];
        f3Color[0] = 1.0f;
        f3Color[1] = 0;
        f3Color[2] = 0;
    }

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }
    public float[] Position
    {
        get { return f3position; }
        set 
		{
            // The array is allocated on the first set and overwritten after that. A shorter input
            // throws, and extra elements are ignored.
            if (f3position == null) f3position = new float[3];
            f3position[0] = value[0];
            f3position[1] = value[1];
            f3position[2] = value[2];
        }
    }
    public float[] Orientation
    {
        // Returns the internal array, so edits through it change the point.
        get { return f9orientation; }
        set
        {
            // Same copy rule as Position, over nine elements.
            if (f9orientation == null) f9orientation = new float[9];
            f9orientation[0] = value[0];
            f9orientation[1] = value[1];
            f9orientation[2] = value[2];
            f9orientation[3] = value[3];
            f9orientation[4] = value[4];
            f9orientation[5] = value[5];
            f9orientation[6] = value[6];
            f9orientation[7] = value[7];
            f9orientation[8] = value[8];
        }
    }

}

public class Attachments
{
    public List<AttachmentPoint> AttachmentPointList;

    public Attachments()
    {
        AttachmentPointList = new List<AttachmentPoint>();
    }

    public void AddAtchPt(string name, float[] af9orientation, float[] af3position)
    {
        AttachmentPoint atchpt = null;

        atchpt = new AttachmentPoint();
        atchpt.Name = name;
        // A null or short array throws here, before anything is added.
        atchpt.Position = af3position;
        atchpt.Orientation = af9orientation;

        // Names are not checked, so duplicates are kept in insertion order.
        AttachmentPointList.Add(atchpt);

    }
}
