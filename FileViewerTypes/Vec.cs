/// <summary>
/// Holds six float vertex components and an int bone field; transform multiplies (x, y, z, w) by a matrix.
/// </summary>
public class Vec
{
	public float x,y,z,w,u,v;
	public int bone;

	// (x, y, z, w) = m * (x, y, z, w), m in column-major order.
	public void transform(SMatrix m)
	{
		float[] a = m.getMatrix();
		float tx = a[0] * x + a[4] * y + a[8] * z + a[12] * w;
		float ty = a[1] * x + a[5] * y + a[9] * z + a[13] * w;
		float tz = a[2] * x + a[6] * y + a[10] * z + a[14] * w;
		float tw = a[3] * x + a[7] * y + a[11] * z + a[15] * w;
		x = tx; y = ty; z = tz; w = tw;
	}
}
