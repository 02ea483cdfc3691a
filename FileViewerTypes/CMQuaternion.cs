using System.Windows.Forms;

 
 
 

public class CMQuaternion
{

    public float x;
    public float y;	// x, y, and z represents the vector component of the Quatern
    public float z;	// w is the angle component of the quaternion
    public float w;


    public void Init(float ax, float ay, float az)
    {
        x = ax;
        y = ay;
        z = az;
        w = 1.0f;


    }
    public CMQuaternion()
    {
        z = 0.0f;
        y = 0.0f;
        x = 0.0f;
        w = 1.0f;
    }

    public unsafe void CreateMatrix(float* pMatrix)
  {
      if (pMatrix == null)
          return;

      // matrix[16]

      // First row
      *(pMatrix + 0) = 1.0f - 2.0f * (y * y + z * z);
      *(pMatrix + 1) = 2.0f * (x * y - z * w);
      *(pMatrix + 2) = 2.0f * (z * x + y * w);
      *(pMatrix + 3) = 0.0f;

      // Second row
      *(pMatrix + 4) = 2.0f * (x * y + z * w);
      *(pMatrix + 5) = 1.0f - 2.0f * (z * z + x * x);
      *(pMatrix + 6) = 2.0f * (y * z - x * w);
      *(pMatrix + 7) = 0.0f;

      // Third row
      *(pMatrix + 8) = 2.0f * (z * x - y *w);
      *(pMatrix + 9) = 2.0f * (y * z + x * w);
      *(pMatrix + 10) = 1.0f - 2.0f * (y * y + x * x);
      *(pMatrix + 11) = 0.0f;

      // fourth row
      *(pMatrix + 12) = 0.0f;
      *(pMatrix + 13) = 0.0f;
      *(pMatrix + 14) = 0.0f;
      *(pMatrix + 15) = 1.0f;
  }
}
