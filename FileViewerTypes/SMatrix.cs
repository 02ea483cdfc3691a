using System;

/// <summary>
/// A 4x4 float matrix in OpenGL's column-major order: element (row r, column c) is m[c*4 + r],
/// the translation is m[12], m[13], m[14].
/// </summary>
public class SMatrix
{
    private float[] m = new float[16];

    public SMatrix()
    {
        m[0] = m[5] = m[10] = m[15] = 1;
    }

    public float[] getMatrix()
    {
        return (float[])m.Clone();
    }

    public void set(float[] values)
    {
        Array.Copy(values, m, 16);
    }

    // this = this * b
    public void postMultiply(SMatrix b)
    {
        float[] r = new float[16];
        for (int c = 0; c < 4; c++)
            for (int row = 0; row < 4; row++)
                r[c * 4 + row] = m[row] * b.m[c * 4] + m[4 + row] * b.m[c * 4 + 1] + m[8 + row] * b.m[c * 4 + 2] + m[12 + row] * b.m[c * 4 + 3];
        m = r;
    }

    public void setTranslation(float x, float y, float z)
    {
        m[12] = x;
        m[13] = y;
        m[14] = z;
    }

    // A rotation given as a 3x3 (9 values) or 4x4 (16 values) matrix, column by column.
    public void setRotation(float[] rot)
    {
        int stride = rot.Length >= 16 ? 4 : 3;
        for (int c = 0; c < 3; c++)
            for (int row = 0; row < 3; row++)
                m[c * 4 + row] = rot[c * stride + row];
    }

    // Rotation about x, then y, then z (R = Rz * Ry * Rx).
    public void setRotationRadians(float x, float y, float z)
    {
        double cr = Math.Cos(x), sr = Math.Sin(x);
        double cp = Math.Cos(y), sp = Math.Sin(y);
        double cy = Math.Cos(z), sy = Math.Sin(z);

        m[0] = (float)(cp * cy);
        m[1] = (float)(cp * sy);
        m[2] = (float)(-sp);
        m[4] = (float)(sr * sp * cy - cr * sy);
        m[5] = (float)(sr * sp * sy + cr * cy);
        m[6] = (float)(sr * cp);
        m[8] = (float)(cr * sp * cy + sr * sy);
        m[9] = (float)(cr * sp * sy - sr * cy);
        m[10] = (float)(cr * cp);
    }
}
